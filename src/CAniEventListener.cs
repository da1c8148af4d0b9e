/*
 * Forwards the string passed to onAniEvent to every subscribed handler, and does nothing when no
 * handler is subscribed.
 */
using UnityEngine;

public class CAniEventListener : MonoBehaviour {
	public delegate void FUNDEF_AniEvent(string str);

	public event FUNDEF_AniEvent m_funAniEvent;

	public void onAniEvent(string str){
		if(m_funAniEvent != null){
			m_funAniEvent(str);
		}
	}
}
