/*
 * Shows the round result panel with a tie, player-win or banker-win marker and both scores as
 * number sprites. Awake looks up any unassigned sprites under Game/UpShotPanel. Start relies on
 * those lookups to resize the result sprite and place the score sprites relative to it.
 */
using UnityEngine;



namespace Solvovia{
	public class Upshot : MonoBehaviour {
		
		public GameObject panel;
		
		public GameObject tie;
		public GameObject playerWin;
		public GameObject bankerWin;
		
		public UISprite playerPoint;
		public UISprite bankerPoint;
		
		UISprite m_sprUpShot;
		float m_fBankerMorePos = 20;
		float m_fPlayerMorePos = 50;
		
		void Awake()
		{
			Transform PanelUpShot = GameObject.Find("Game/UpShotPanel").transform;
			if( null == m_sprUpShot )
			{
				m_sprUpShot = PanelUpShot.FindChild("upshot").GetComponent<UISprite>();
			}
			if( null == playerPoint )
			{
				playerPoint = PanelUpShot.FindChild("upshot/playerPoint").GetComponent<UISprite>();
			}
			if( null == bankerPoint )
			{
				bankerPoint = PanelUpShot.FindChild("upshot/bankerPoint").GetComponent<UISprite>();
			}
		}
		
		void Start() {
			ReSetUpShot();
		}
		
		public void Show() {
			int PScore = GameCenter.instance.gamePanel.dealer.player.point;
			int BScore = GameCenter.instance.gamePanel.dealer.banker.point;
			
			panel.SetActive( true );
			
			tie.SetActive(PScore == BScore);
			playerWin.SetActive(PScore > BScore);
			bankerWin.SetActive(BScore > PScore);
			
			// Sprite names are the score plus one, zero-padded: a score of 0 shows no_01 and 9
			// shows no_10.
			playerPoint.spriteName = "no_" + (PScore+1).ToString("D2");
			bankerPoint.spriteName = "no_" + (BScore+1).ToString("D2");
		}
		
		public void Hide() {
			panel.SetActive( false );
		}
		
		private void ReSetUpShot ()
		{
			// Only x changes: the player score sits 50 to the right of the result sprite, and the
			// banker score sits half the sprite's width plus 20 to the right of it.
			m_sprUpShot.MakePixelPerfect();
			Vector3 vTmp = playerPoint.transform.localPosition;
			vTmp.x = m_sprUpShot.transform.localPosition.x + m_fPlayerMorePos;
			playerPoint.transform.localPosition = vTmp;
			vTmp = bankerPoint.transform.localPosition;
			vTmp.x = m_sprUpShot.transform.localPosition.x +
				m_sprUpShot.localSize.x * 0.5f + m_fBankerMorePos;
			bankerPoint.transform.localPosition = vTmp;
		}

	}
}
