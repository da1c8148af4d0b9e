using UnityEngine;

namespace Game20
{
	public class CLineShower : MonoBehaviour 
	{
		private GameObject m_tmpLine;
		/// <summary>
		/// Stays hidden until setLine is called.
		/// </summary>
		public void initLineShower(GameObject line)
		{
			m_tmpLine=(GameObject)Instantiate(line);
			m_tmpLine.transform.parent=gameObject.transform;	
			m_tmpLine.transform.localScale =new Vector3(1,1,1);
			m_tmpLine.transform.localPosition = new Vector3(0,0,0);
			UISprite _s = m_tmpLine.GetComponentInChildren<UISprite>();
			_s.depth = 5;
			_s.spriteName =  "1";
			gameObject.SetActive(false);
		}
		
		public void setLine(int lineCount,int locationx,int locationy)
		{
			gameObject.SetActive(true);
			UISprite _s = m_tmpLine.GetComponentInChildren<UISprite>();
			_s.spriteName = ""+(lineCount+1);
			_s.transform.localPosition = new Vector3(locationx,locationy,0);
			_s.MakePixelPerfect();
			
		}
	}
}
