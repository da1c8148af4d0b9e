/*
 * Shows one row of the fast-flip results. SetCard fills the picture and caption from an id and a
 * count, then either shows the row at once or hides it and marks it Ready. When CFastFlipList
 * calls FadeIn, Update slides the picture in while fading the row up, then fades in the caption
 * until the row is Idle. The spot transform spins every frame whatever the state.
 */
using UnityEngine;

namespace Game25
{
	public class CFastFlipCard : MonoBehaviour
	{
		public CFlipCardPage m_MainPage;
		public Transform m_tmSpot;
		public UISprite m_picCard;
		public UILabel m_txtInfo;
		public UIAtlas p_atlasFlipCard;

		[HideInInspector] public int m_iListIndex;

		private UISprite m_spMain;
		public enuStep_FastCard m_eStep = enuStep_FastCard.Begin;
		private Vector2 m_v2BasePos_card;
		private Vector2 m_v2TempPos_card;

		private void Awake ()
		{
			m_spMain = GetComponent<UISprite> ();
			m_v2BasePos_card = m_picCard.transform.localPosition;
		}

		private void Update ()
		{
			UpdateSpot ();
			switch (m_eStep)
			{
				// The picture starts 10 units left and moves 2 per frame, and the row alpha rises
				// 0.2 per frame, so both finish in about five frames; isShow then pins alpha at
				// exactly 1.
				case enuStep_FastCard.FadeIn_Card:
					if (m_v2TempPos_card.x < m_v2BasePos_card.x)
					{
						m_v2TempPos_card.x += 2f;
						m_picCard.transform.localPosition = m_v2TempPos_card;
					}
					m_spMain.alpha += 0.2f;
					if (m_spMain.alpha >= 1f)
					{
						isShow = true;
                        m_eStep = enuStep_FastCard.FadeIn_Word;
					}
					break;
                case enuStep_FastCard.FadeIn_Word:
					// Caption alpha goes 0.35, 0.70, 1.05 and is clamped to 1, so it takes three
					// frames to reach Idle, which CFastFlipList waits for before scrolling.
					m_txtInfo.alpha += 0.35f;
					if (m_txtInfo.alpha >= 1f)
					{
						m_txtInfo.alpha = 1f;
						m_eStep = enuStep_FastCard.Idle;
					}
					break;
			}
		}

		public bool	isShow
		{
			get
			{
				// Exact comparison: true only after the setter or the fade has pinned alpha to 1.
				return m_spMain.alpha == 1f;
			}
			set
			{
				m_spMain.alpha = value ? 1 : 0;
			}
		}
		public bool isReady
		{
			get
			{
				return m_eStep == enuStep_FastCard.Ready;
			}
		}
		public bool isIdle
		{
			get
			{
				return m_eStep == enuStep_FastCard.Idle;
			}
		}

		public void SetCard (int iCardID, int iCount, bool bFadeIn)
		{
			string temp = string.Empty;

			// Ids 50001 to 69999 are cards. When XMain.instance exists, the name comes from the
			// item info with dashes turned into line breaks, and the card atlas comes from the
			// main page. The sprite is empty if no item info exists. Other ids use the flip-card
			// atlas with the id itself as the sprite name.
			if (iCardID > 50000 && iCardID < 70000)
			{
				if (XMain.instance != null)
				{
					temp = Lobby.ItemInfo.GetCardName (iCardID);
					temp = temp.Replace ("-", "\n");
					m_picCard.atlas = m_MainPage.m_AtlasCardItem;
				}

				Lobby.ItemInfo ii = Lobby.ItemInfo.getItemInfo (iCardID);
				if (ii != null)
				{
					m_picCard.spriteName = ii.code;
				}
				else
				{
					m_picCard.spriteName = string.Empty;
				}
			}
			else
			{
				if (iCardID != 0)
				{
					temp = "星幣獎\n";
					// Maps the listed amounts to a short label; any other non-zero id keeps only
					// the prefix line.
					switch (iCardID)
					{
                        #region 獎池上限提升
                        case 500: temp += "5百"; break;
                        case 1000: temp += "1仟"; break;
                        case 2000: temp += "2仟"; break;
                        case 3000: temp += "3仟"; break;
                        case 5000: temp += "5仟"; break;
                        case 10000: temp += "1萬"; break;
                        case 20000: temp += "2萬"; break;
                        case 30000: temp += "3萬"; break;
                        case 50000: temp += "5萬"; break;
                        case 100000: temp += "10萬"; break;
                        case 200000: temp += "20萬"; break;
                        case 300000: temp += "30萬"; break;
                        case 500000: temp += "50萬"; break;
                        case 1000000: temp += "100萬"; break;
                        case 2000000: temp += "200萬"; break;
                        case 3000000: temp += "300萬"; break;
                        case 5000000: temp += "500萬"; break;
                        case 10000000: temp += "1000萬"; break;
                            #endregion
					}
				}
				else
				{
					temp = "銘謝惠顧\n";
				}
				m_picCard.atlas = p_atlasFlipCard;
				m_picCard.spriteName = iCardID.ToString ();
			}

			temp = temp + " x" + iCount.ToString ();
			m_txtInfo.text = temp;

			// Rows not yet revealed are hidden and Ready for FadeIn. Rows whose entry has bFadeIn
			// set are shown at once as Idle, so recycled rows do not replay the animation.
			if (!bFadeIn)
			{
				isShow = false;
				m_txtInfo.alpha = 0;
				m_eStep = enuStep_FastCard.Ready;
			}
			else
			{
				isShow = true;
				m_txtInfo.alpha = 1;
				m_eStep = enuStep_FastCard.Idle;
			}
		}

		public void FadeIn ()
		{
			// Only a Ready row animates; calls on a revealed row are ignored.
			if (m_eStep != enuStep_FastCard.Ready)
			{
				return;
			}

			m_v2TempPos_card = new Vector2 (m_v2BasePos_card.x - 10f, m_v2BasePos_card.y);
			m_picCard.transform.localPosition = m_v2TempPos_card;
			m_eStep = enuStep_FastCard.FadeIn_Card;
		}

		private void UpdateSpot ()
		{
			m_tmSpot.Rotate (0, 0, -5);
		}

		#region Enum
		/// <summary>
		/// Begin is the state before SetCard, Idle means fully shown, and Ready means hidden and
		/// waiting for FadeIn.
		/// </summary>
		public enum enuStep_FastCard
		{
			Begin,
			Idle,
			Ready,
			FadeIn_Card,
			FadeIn_Word,
		}
		#endregion
	}
}
