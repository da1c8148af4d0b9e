using UnityEngine;
using Public;

namespace Dalnetia
{
	public class CBarManager : Public.CBarManager
	{
		public string [] m_arySLineName;						// 보석 라인 이름
		public Transform m_tmEffectPanel;						// 라인 이펙트 패널
		public GameObject m_prefabSlotEffect;					// 슬롯 보석 위치에 붙일 이펙트
		private CSlotBarMachine m_slotBarMachine;				// 상위 클래스

		[HideInInspector]public bool m_bTurbo;					// 터보 모드 상태

		public CBarManager()
		{}

		// 초기화
		public void init(CSlotBarMachine slotBarMachine)
		{
			m_slotBarMachine = slotBarMachine;
		}
		
		// 무조건 랜덤 값 선정
		public void resetRandom()
		{
			for (int i=0;i<m_listBarUnit.Count;i++)
			{
				((CBarUnit)m_listBarUnit[i]).resetRandom();
			}
		}
		
		// 정해진 스톱 위치 선정
		public void resetAssign(int [] aryITarget)
		{	
			int j = 0;
			for (int i=0;i<m_listLineTarget.Count;i++)
			{
				for (int k=0;k<m_listLineTarget[i].Length;k++)
				{
					m_listLineTarget[i][k] = aryITarget[j];
					j++;	
				}
				((CBarUnit)m_listBarUnit[i]).resetAssign(m_listLineTarget[i]);
			}
		}
		
		// 스톱 위치 대입 및 스핀 시작
		public void setTarget(int [] aryITarget)
		{
			int j = 0;
			for (int i=0;i<m_listLineTarget.Count;i++)
			{
				for (int k=0;k<m_listLineTarget[i].Length;k++)
				{
					// Same flat layout as in resetAssign.
					m_listLineTarget[i][k] = aryITarget[j];
					j++;	
				}
				((CBarUnit)m_listBarUnit[i]).setTarget(m_listLineTarget[i]);
			}
			
			// Set only after every bar unit has its targets.
			m_bTargetFlag = true;
		}
		
		// 한 개 Bar Unit만 와일드 적용
		public void setSingleWild(int iBarIndex, int iUnitIndex)
		{
			((CBarUnit)m_listBarUnit[iBarIndex]).setSlotUnitWild( iUnitIndex );
		}
		
		// 왼쪽 와일드가 끝났을 때
		public void onLeftWildEnd(string sName)
		{
			// Only the last character of sName is parsed, so the name must end in a single digit:
			// "Line3" gives 3, "Line12" gives 2, and a name ending in a letter throws.
			m_slotBarMachine.setRightWild( int.Parse( sName.Substring( sName.Length - 1 ) ) );
		}

		// 왼쪽 와일드가 시작될 때
		public void onLeftWildStart(string sName)
		{
			m_slotBarMachine.initRightWild( int.Parse( sName.Substring( sName.Length - 1 ) ) );
		}

		// 프리 게임 일러스트 적용
		public void setFreeGameEffect()
		{
			for (int i=0;i<m_listBarUnit.Count;i++)
			{
				((CBarUnit)m_listBarUnit[i]).setFreeGameIcon();
			}
		}
		
		// 보너스 게임 일러스트 적용
		public void setBonusGameEffect()
		{
			for (int i=0;i<m_listBarUnit.Count;i++)
			{
				((CBarUnit)m_listBarUnit[i]).setBonusGameIcon();
			}
		}

		// 기본 슬롯으로 리셋
		public void resetSlot()
		{
			for (int i=0;i<m_listBarUnit.Count;i++)
			{
				((CBarUnit)m_listBarUnit[i]).resetAllSlotUnit();
			}
		}

		// 와일드 종료 상태로 재설정
		public void resetWildOver()
		{
			// 와일드 카운트 리셋
			m_iDoneCount = 0;

			for (int i=0;i<m_listBarUnit.Count;i++)
			{
				((CBarUnit)m_listBarUnit[i]).resetWildOver();
			}
		}

		// 프리 게임 확인
		public bool isFreeMode()
		{
			// Before init this reports false instead of throwing.
			if ( m_slotBarMachine != null)
				return m_slotBarMachine.m_bFreeMode;
			return false;
		}
	}
}
