/*
 * A reel bar whose cells show numbers equal to a power of two times m_iBASE_BONUS. init builds
 * m_iUnitConut+1 cells stacked downward one m_iHeight apart and fills them with random values.
 * setRun starts spinning with no targets. setStop picks the stop values, forcing the second cell
 * to 2^level times the bonus, and getScore reads that value back.
 */
using UnityEngine;

namespace Dalnetia{
	public class CNumberSlotBar : Public.CBarUnit {
		public int m_iBASE_BONUS;
		
		#region Override Function
		public override void init(Public.CBarManager mother, UIAtlas atlas, string[] arySName)
		{
			m_mother = mother;
			UIPanel panel = GetComponent<UIPanel>();
			if(panel != null){
				panel.baseClipRegion = new Vector4(0f, 0f, m_iWidth, m_iHeight * (m_iUnitConut-1));
				panel.clipOffset = new Vector2(0f, -panel.baseClipRegion.w/2);
			}
			
			#region Slot
			m_aryIndex = new int[m_iUnitConut+1];
			for(int i=0; i < m_iUnitConut+1; ++i)
			{
				Public.CSlotUnit go = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<Public.CSlotUnit>();

				///////////////////////////Local Position//////////////////////////
				go._Trans.parent = transform;
				go._Trans.localPosition = new Vector3(0f, m_iHeight*-i,0f);
				go.name = i.ToString();
				///////////////////////////Local Position//////////////////////////

				m_listSlotUnit.Add(go);
				m_aryIndex[i] = i;
			}
			#endregion
			
			m_aryiTarget = new int[m_iUnitConut];
			
			for(int i=0; i < m_listSlotUnit.Count; ++i){
				m_listSlotUnit[i].setIcon(getRandomPic());
			}
		}
		
		public override void setRun(int[] aryITarget)
		{
			base.setRun(null);
		}
		#endregion

		#region New Function
		public void setStop(int iLevel){
			if(m_eStep != enuStep.Run){
				return;
			}
			for(int i=0; i<m_aryiTarget.Length; ++i)
			{
				if(i==1){
					// Example: with iLevel 3 and m_iBASE_BONUS 10, this gives 8 * 10 = 80, which
					// getScore later returns.
					m_aryiTarget[i] = (int)Mathf.Pow(2, iLevel) * m_iBASE_BONUS;
				}
				else
					m_aryiTarget[i] = getRandomPic();
			}
			
			base.setStop();
		}
		
		/// <summary>
		/// Meaningful only after setStop has filled m_aryiTarget, and it needs m_iUnitConut of at
		/// least 2 so that index 1 exists.
		/// </summary>
		public int getScore(){
			return m_aryiTarget[1];
		}
		#endregion
		
		protected override int getRandomPic()
		{
			// The integer Random.Range excludes its upper bound, so the exponent is 0 to 4 and
			// values run from 1x to 16x the base.
			return (int)Mathf.Pow(2, Random.Range(0, 5)) * m_iBASE_BONUS;
		}
	}
}
