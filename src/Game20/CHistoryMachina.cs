/*
 * Keeps a scrolling list of past result rows and a status label. inithistoryMachina must run
 * first: it finds the label, tween and scroll view, and remembers where the scroll view starts.
 * pushRecord adds a row, restacks all rows 70 units apart, slides the tween up one row and adds
 * the row's money to the controller's score. clearAllRecord destroys every row and returns the
 * scroll view and tween to their start, and setText calls it before showing a message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Game20
{
	public class CHistoryMachina : MonoBehaviour 
	{
		public Game20Main m_root;
		private int m_iAnimateName;
		private UILabel m_txtHistoryStatus;
		private UISprite m_SpritUnit;
		private TweenPosition m_tween;
		private UIScrollView m_ScrollView;
		private Public.SystemLabel m_systemLabel;
		private Vector3 m_vechistoryScroll = Vector3.zero;
		public GameObject m_SpriteGroup;
		private List<GameObject> m_listDisplayer;
		public void inithistoryMachina(GameObject game20Main)
		{
			m_root = game20Main.GetComponentInChildren<Game20Main>();
			m_listDisplayer = new List<GameObject>();
			m_txtHistoryStatus = transform.root.FindChild("Game20Main/Main/labHistory").GetComponent<UILabel>();
			m_txtHistoryStatus.text = string.Empty;
			m_tween = gameObject.transform.Find("historyScroll/historyTween").GetComponent<TweenPosition>();
			m_tween.SetOnFinished(onFinish);
			m_ScrollView = gameObject.transform.Find("historyScroll").GetComponent<UIScrollView>();

			m_vechistoryScroll = m_ScrollView.transform.localPosition;
			// Reuses an existing SystemLabel, so calling init again does not add a second one.
			if(m_txtHistoryStatus.gameObject.GetComponent<Public.SystemLabel>() == null)
			{
				m_systemLabel = m_txtHistoryStatus.gameObject.AddComponent<Public.SystemLabel>();
			}
			else
			{
				m_systemLabel = m_txtHistoryStatus.gameObject.GetComponent<Public.SystemLabel>();
			}
		}

		/// <summary>
		/// Other values still clear the rows but leave the label text unchanged. The message code
		/// is stored on the SystemLabel as well as used to fetch the text.
		/// </summary>
		public void setText(int iMessige)
		{
			clearAllRecord();
			if(iMessige == 0)
			{
				if(!m_txtHistoryStatus.isVisible)
				{
					m_txtHistoryStatus.transform.gameObject.SetActive(true);
				}
				m_systemLabel.systemCode = 120001;
				m_txtHistoryStatus.text = Utility.RentetiaUtility.GetSystemMsg(120001);
			}
			else if(iMessige == 1)
			{
				if(!m_txtHistoryStatus.isVisible)
				{
					m_txtHistoryStatus.transform.gameObject.SetActive(true);
				}
				m_systemLabel.systemCode = 120002;
				m_txtHistoryStatus.text = Utility.RentetiaUtility.GetSystemMsg(120002);
			}
			else if(iMessige == 2)
			{
				if(!m_txtHistoryStatus.isVisible)
				{
					m_txtHistoryStatus.transform.gameObject.SetActive(true);
				}
				m_systemLabel.systemCode = 120003;
				m_txtHistoryStatus.text = Utility.RentetiaUtility.GetSystemMsg(120003);
			}
		}
		public void clearText()
		{
			m_txtHistoryStatus.text = string.Empty;
		}

		/// <summary>
		/// Runs when the tween ends. It pins both tween endpoints to where the tween stopped and
		/// rewinds, so the list stays at its new height.
		/// </summary>
		private void onFinish()
		{
			m_tween.SetStartToCurrentValue();
			m_tween.SetEndToCurrentValue();
			m_tween.ResetToBeginning();
			m_ScrollView.Press(true);
		}
		public void pushRecord(int type,int quantity,int money,int rate)
		{

			GameObject _SpriteUnit = NGUITools.AddChild(m_tween.gameObject,m_SpriteGroup);
			_SpriteUnit.GetComponent<UISprite>().depth = 0;
			_SpriteUnit.name = "m_SpritUnit"+(m_listDisplayer.Count+1);
			CHistoryUnit _historyUnit = _SpriteUnit.GetComponent<CHistoryUnit>();
			_historyUnit.setStyle(type,quantity,money,rate);

			m_listDisplayer.Add(_SpriteUnit);
			// Row i is placed at y = -70*i, so the newest row is lowest.
			for(int i = 0; i < m_listDisplayer.Count; i++)
			{
				if(m_listDisplayer[i]!=null)
				{
					m_listDisplayer[i].transform.localPosition = new Vector3(0,-70*i,0);
				}
			}
			// Beyond four rows, it refreshes the collider and moves the scroll view and its clip
			// offset back to the start.
			if(m_listDisplayer.Count > 4)
			{
				NGUITools.UpdateWidgetCollider(m_tween.gameObject);
				m_ScrollView.SetDragAmount(1f, 1f, false);

				m_ScrollView.transform.localPosition = m_vechistoryScroll;
				m_ScrollView.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			}

			// Each row moves the container up by 70 from its previous rest; with 3 rows it slides
			// from y -140 to -70, with x fixed at 10.
			m_tween.from = new Vector3(10,-280 + 70 * (m_listDisplayer.Count - 1));
			m_tween.to = new Vector3(10,-210 + 70 * (m_listDisplayer.Count - 1));
			m_tween.duration =0.8f;
			m_tween.style = UITweener.Style.Once;
			m_tween.method = UITweener.Method.Linear;
			m_tween.PlayForward();
			m_root.m_GameControler.scoreValue += money;
		}
		/// <summary>
		/// Leaves the tween container at (10, -280), which is where the first pushRecord starts its
		/// slide.
		/// </summary>
		public void clearAllRecord()
		{
			for(int i=0; i<m_listDisplayer.Count; i++)
			{
				Destroy(m_listDisplayer[i]);
			}
			m_listDisplayer.Clear();
			m_ScrollView.transform.localPosition = m_vechistoryScroll;
			m_ScrollView.gameObject.GetComponent<UIPanel>().clipOffset = Vector2.zero;
			m_ScrollView.Press(true);
			m_tween.gameObject.transform.localPosition =new Vector2(10,-280);
			NGUITools.UpdateWidgetCollider(m_tween.gameObject);

		}

	}
}
