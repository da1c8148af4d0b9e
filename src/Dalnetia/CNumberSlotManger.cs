/*
 * Drives number bars through the base manager: play starts every bar with no targets, and each bar
 * is stopped and scored separately by its index.
 */
using UnityEngine;

namespace Dalnetia{
	public class CNumberSlotManger : Public.CBarManager {
		public void play(){
			base.play(1, null);
		}
		public void stopLine(int index, int iLevel){
			(m_listBarUnit[index] as CNumberSlotBar).setStop(iLevel);
		}
		public int getScoreByIndex(int index){
			return (m_listBarUnit[index] as CNumberSlotBar).getScore();
		}
		public override void onBarStop(){
		
		}
	}
}
