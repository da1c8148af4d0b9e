using UnityEngine;
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game27
{
public class PlayerUnit : MonoBehaviour
{
	public UILabel					m_txtPlayerName;
	public Transform				m_Trans;

	public void Start()
	{
		UIEventListener.Get(this.gameObject).onClick = openInfo;
	}

	public void setName(string playerName)
	{
		m_txtPlayerName.text	= playerName;
	}
	
	public void openInfo(GameObject go)
	{		
		XMain.instance.lobby.OpenPlayerInfo(m_txtPlayerName.text, false);
	}
}
}
