/*
 * Animates one vertical reel of m_iUnitConut+1 CSlotUnit sprites, the extra one wrapping from
 * bottom to top. m_aryIndex maps display positions to slots, and m_fCurrentHead is the shared
 * scroll offset that fixPositioning applies to them. tick steps through Idle, Run, ReadyToStop,
 * Stop, Shock and back to Idle. Each wrap rotates the mapping and repaints the new top slot,
 * randomly while running and from the target while stopping, and finishing notifies the
 * CBarManager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Public
{
	public class CBarUnit : MonoBehaviour 
	{

		public enum enuStep
		{
			Idle=0,
			Run,
			ReadyToStop,
			Stop,
			Shock,
		};

		public GameObject m_prefabsSlotUnit;

		// setting
		public int m_iUnitConut;
		public int m_iWidth;
		public int m_iHeight;
		public int m_iAutoStopTick;

		// animation setting
		public float m_fRunSpeed;
		public float m_fSpeedUp;
		public float m_fSlowDown;
		public float m_fPowerDown;

		// run
		protected enuStep m_eStep;
		private float m_fCurrentSpeed = 1.0f;

		// unit step control
		private float m_fCurrentHead;
		protected int[] m_aryIndex;
		protected CBarManager m_mother;

		protected int[] m_aryiTarget;
		protected List<CSlotUnit> m_listSlotUnit = new List<CSlotUnit>();

		private Vector3 m_v3FixPos = Vector3.zero;
		protected int m_iEndCount;

		// shock animation data
		private float m_fStopDegree;

		protected int m_iTickTime;

		/// <summary>
		/// Creates the slots at y = -height*i with an identity mapping, then randomises them; init
		/// must run before tick or any icon call.
		/// </summary>
		public virtual void init(CBarManager mother, UIAtlas atlas, string[] arySName)
		{
			// initial
			m_mother = mother;

			// adjust view region
			UIPanel panel = GetComponent<UIPanel>();
			if(panel!=null)
			{			
				panel.baseClipRegion = new Vector4(0f, 0f, m_iWidth, m_iHeight*m_iUnitConut);
				panel.clipOffset = new Vector2(0f, -panel.baseClipRegion.w/2);
			}

			// initial unit sprite
			m_aryIndex = new int[ m_iUnitConut+1 ];
			for (int i = 0; i < m_iUnitConut + 1; i++)
			{
				CSlotUnit clsSlotUnit = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<CSlotUnit>();
				
				clsSlotUnit.init(m_iWidth, m_iHeight, atlas, arySName);
				clsSlotUnit._Trans.parent = transform;
				clsSlotUnit._Trans.localPosition = new Vector3(0, m_iHeight*-i, 0);
				clsSlotUnit.name = i.ToString();
				m_listSlotUnit.Add(clsSlotUnit);
				m_aryIndex[i] = i;
			}

			// initial random
			setRandom();
		}

		public virtual void setRun(int[] aryITarget)
		{
			if(aryITarget!=null) m_aryiTarget = aryITarget;

			// Only an idle reel starts; calls made during a spin only swap the target.
			if(m_eStep == enuStep.Idle)
			{
				setStep(enuStep.Run);
			}
		}

		public virtual void setStop()
		{
			if(m_eStep == enuStep.Run)
			{
				setStep(enuStep.ReadyToStop);
			}
		}

		public virtual void setStrongStop()
		{
			// Skips ReadyToStop, so no target icons are written.
			if(m_eStep==enuStep.Run || m_eStep==enuStep.ReadyToStop)
			{
				setStep(enuStep.Stop);
			}
		}

		public bool isRun()
		{
			return(m_eStep != enuStep.Idle);
		}

		public void setRandom()
		{
			for(int i=0; i<m_listSlotUnit.Count; ++i)
				m_listSlotUnit[i].setIcon( getRandomPic() );
		}

		public void setDisable(int index)
		{
			m_listSlotUnit[getIndex(index)].setEnable(false);
		}

		public virtual void ResetAssign(int[] aryITarget)
		{
			m_iEndCount = 0;
			m_aryiTarget = aryITarget;

			// Writes the target straight onto positions 0 to m_iUnitConut-1, reading from the last
			// entry backwards, so with 4 units position 0 gets entry 3.
			for(int i=0; i<m_iUnitConut; ++i)
				changeIcon(i, true);
		}

		public int getIndex(int index)
		{
			return Mathf.Clamp(m_aryIndex[index], 0, m_iUnitConut);	
		}

		public virtual void tick()
		{
			switch(m_eStep)
			{
			case enuStep.Idle:
				break;
			case enuStep.Run:
				updateRun();
				break;
			case enuStep.ReadyToStop:
				updateReadyToStop();
				break;
			case enuStep.Stop:
				updateStop();
				break;
			case enuStep.Shock:
				updateShock();
				break;
			default:
				break;
			}
		}

		protected void setStep(enuStep eStep)
		{
			m_eStep = eStep;
			m_iTickTime = 0;

			switch(m_eStep)
			{
			case enuStep.Idle:
				break;
			case enuStep.Run:
				m_fCurrentSpeed = 1.0f;
				break;
			case enuStep.ReadyToStop:
				m_iEndCount = 0;
				break;
			case enuStep.Stop:
				playStopSound();
				break;
			case enuStep.Shock:
				m_fStopDegree = 0;
				break;
			default:
				break;
			}
		}

		private void updateRun()
		{
			// Speed grows geometrically up to m_fRunSpeed; with m_fSpeedUp 1.2 it goes 1.2, 1.44,
			// 1.73 and so on.
			m_fCurrentSpeed *= m_fSpeedUp;
			if(m_fCurrentSpeed > m_fRunSpeed) m_fCurrentSpeed = m_fRunSpeed;

			m_fCurrentHead -= m_fCurrentSpeed;
			// On a wrap the head rises one unit height while every slot moves down one position,
			// which keeps the motion continuous; the slot leaving the bottom becomes position 0
			// and gets a new random icon.
			if(m_fCurrentHead <= 0)
			{
				m_fCurrentHead += m_iHeight;

				fixListIndex();
				changeIcon(0, false);
			}
			fixPositioning();

			// A negative m_iAutoStopTick disables the automatic stop.
			if(m_iAutoStopTick >= 0)
			{
				++m_iTickTime;
				if(m_iTickTime >= m_iAutoStopTick)
					setStop();
			}
		}

		private void updateReadyToStop()
		{
			m_fCurrentHead -= m_fCurrentSpeed;
			if(m_fCurrentHead <= 0)
			{
				m_fCurrentHead += m_iHeight;

				fixListIndex();
				changeIcon(0, true);

				// Targets are read from the last entry backwards, and each one moves down a
				// position per wrap; with 4 units, after four wraps entry 0 sits at position 0 and
				// entry 3 at position 3.
				if(m_iEndCount >= (m_aryiTarget != null ? m_aryiTarget.Length : m_iUnitConut))
					setStep(enuStep.Stop);
			}
			fixPositioning();
		}

		private void updateStop()
		{
			m_fCurrentHead -= m_fCurrentSpeed;
			// No wrap here: the reel slides on until the head reaches zero.
			if(m_fCurrentHead <= 0)
			{
				setStep(enuStep.Shock);
			}
			fixPositioning();
		}

		private void updateShock()
		{
			// Damped cosine bounce around zero; e.g. speed 20 with m_fSlowDown 0.8 drops below 1
			// after 14 ticks, then the head snaps to 0 and the reel finishes.
			m_fCurrentSpeed *= m_fSlowDown;
			if(m_fCurrentSpeed < 1.0f)
			{
				m_fCurrentHead = 0;
				fixPositioning();
				onFinish();
				return;
			}
			m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
			m_fStopDegree += m_fPowerDown;
			fixPositioning();
		}

		private void fixPositioning()
		{
			for(int i=0; i<m_listSlotUnit.Count; ++i)
			{
				m_v3FixPos.y = m_fCurrentHead - i*m_iHeight;
				m_listSlotUnit[getIndex(i)]._Trans.localPosition = m_v3FixPos;
			}
		}

		private void fixListIndex()
		{
			for(int i=0; i<m_aryIndex.Length; ++i)
			{
				if(m_aryIndex[i] <= 0)
					m_aryIndex[i] =  m_iUnitConut;
				else
					--m_aryIndex[i];
			}
		}

		protected virtual int getRandomPic()
		{
			return Random.Range(0, m_mother.m_arySName.Length);
		}

		protected virtual void changeIcon(int iUnitIndex, bool bEnd)
		{
			if(!bEnd)
			{
				m_listSlotUnit[getIndex(iUnitIndex)].setIcon( getRandomPic() );
			}
			else
			{
				m_listSlotUnit[getIndex(iUnitIndex)].setIcon( m_aryiTarget != null ? m_aryiTarget[ m_iUnitConut-m_iEndCount-1 ] : getRandomPic() );
				++m_iEndCount;
			}
		}

		// function event
		protected virtual void playStopSound()
		{
		}

		protected virtual void onFinish()
		{
			// Idle is set before notifying, so a finish handler can start this reel again.
			setStep(enuStep.Idle);

			m_mother.onBarStop();
		}
	}

}
