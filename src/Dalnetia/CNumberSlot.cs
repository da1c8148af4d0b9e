/*
 * A slot cell that shows its icon index as a number on the attached UILabel, caching its transform
 * in Awake.
 */
using UnityEngine;

namespace Dalnetia{
	public class CNumberSlot : Public.CSlotUnit {
		private UILabel m_label;
		
		void Awake(){
			_Trans = transform;
			m_label = GetComponent<UILabel>();
		}
		
		public override void setIcon(int index){
			m_iIconIndex = index;
			m_label.text = m_iIconIndex.ToString();
		}
	}
}
