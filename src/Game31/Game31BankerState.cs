/*
 * Animates the banker's cards frame by frame in Update. SetSendCardAnim shows a face-down card at
 * SendPoint, and Update slides it to its slot over RunTime frames and then asks its Game31CardAnim
 * to open it. CardAnimOver counts the card, shows the total if asked and notifies Game31Center.
 * SetRecoverCardAnim slides the dealt cards back to SendPoint and hides them. Initial must run
 * before anything else, and Reset clears a round. The other classes wrap Vector3 helpers and
 * toggle bet-ring and insurance-chip objects.
 */
using UnityEngine;

namespace Game31
{
	// the banker's hand: cards dealt from "SendPoint" to their places, opened, the total shown, covered, recovered
	public class Game31BankerState : MonoBehaviour
	{
		public Distance m_Distance = new Distance();

		private UISprite[] BankerCards = new UISprite[8];
		private Game31CardAnim[] Card_Anim = new Game31CardAnim[8];
		private Game31LabelShow BankerLabel;
		private Game31Center GameCenter;
		private Transform SendPoint;
		private Vector3 SetPosition;
		private float Speed;
		/// <summary>
		/// The number of frames a deal lasts; a recovery runs RunTime + 5 frames.
		/// </summary>
		private int RunTime = 10;
		private int TimeCount;
		/// <summary>
		/// Cards opened so far; this sets the next slot and bounds covering and recovery.
		/// </summary>
		private int CardTotalCount;
		private int WhichCard;
		private int CardNum;
		private int CardSum;
		private bool HasAce;
		private bool NumShow;
		private bool bSendCard;
		private bool bRecover;

		private void Update()
		{
			if (bSendCard)
			{
				// Speed is distance / RunTime, so the card reaches its slot on the last move, and
				// the following frame opens it.
				if (TimeCount >= RunTime)
				{
					TimeCount = 0;
					bSendCard = false;
					// WhichCard is 1-based.
					Card_Anim[WhichCard - 1].SetCardOpenAnim(CardNum.ToString(), false);
					return;
				}
				BankerCards[WhichCard - 1].transform.localPosition = m_Distance.MoveTowards(BankerCards[WhichCard - 1].transform.localPosition, SetPosition, Speed);
				TimeCount++;
			}
			else if (bRecover)
			{
				TimeCount++;
				for (int i = 0; i < CardTotalCount; i++)
				{
					BankerCards[i].transform.localPosition = m_Distance.MoveTowards(BankerCards[i].transform.localPosition, SendPoint.localPosition, Speed);
				}
				// All cards share the speed worked out from card 0, so the five extra frames give
				// farther cards more moves before they are hidden.
				if (TimeCount >= RunTime + 5)
				{
					TimeCount = 0;
					bRecover = false;
					for (int i = 0; i < CardTotalCount; i++)
					{
						BankerCards[i].alpha = 0f;
					}
				}
			}
		}

		public void Initial()
		{
			GameCenter = GameObject.Find("Game31/GameRoot").GetComponent<Game31Center>();
			BankerLabel = GetComponent<Game31LabelShow>();
			SendPoint = transform.FindChild("SendPoint");
			for (int i = 0; i < 8; i++)
			{
				// Expects children Cards/Card1 to Cards/Card8, each with a Game31CardAnim that is
				// linked back here.
				BankerCards[i] = transform.FindChild(string.Format("Cards/Card{0}", i + 1)).GetComponent<UISprite>();
				Card_Anim[i] = BankerCards[i].GetComponent<Game31CardAnim>();
				Card_Anim[i].Parent_Banker = this;
			}
		}

		public void Reset()
		{
			for (int i = 0; i < 8; i++)
			{
				BankerCards[i].alpha = 0f;
			}
			ShowCardNum(false);
			CardTotalCount = 0;
			WhichCard = 0;
			CardNum = 0;
			CardSum = 0;
			HasAce = false;
			NumShow = false;
			bSendCard = false;
			bRecover = false;
		}

		// the _WhichCard-th card (1-based), code _CardNum, flies in face down and opens
		public void SetSendCardAnim(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce, bool _NumShow)
		{
			WhichCard = _WhichCard;
			CardNum = _CardNum;
			CardSum = _CardSum;
			HasAce = _HasAce;
			NumShow = _NumShow;

			// "53" is the face-down sprite, the same one SetCoverAllCards uses.
			BankerCards[WhichCard - 1].spriteName = "53";
			BankerCards[WhichCard - 1].alpha = 1f;
			// The slot comes from CardTotalCount, not WhichCard. With two cards open, the next
			// goes to x = -70 + 2*20 = -30, y 193. A card sent before the previous one's
			// CardAnimOver gets the same slot.
			SetPosition.x = -70 + CardTotalCount * 20;
			SetPosition.y = 193f;
			BankerCards[WhichCard - 1].transform.localPosition = SendPoint.localPosition;
			// For example, a card 200 units away moves 20 per frame over 10 frames.
			Speed = m_Distance.getDistance(BankerCards[WhichCard - 1].transform.localPosition, SetPosition) / (float)RunTime;
			TimeCount = 0;
			bSendCard = true;
		}

		public void CardAnimOver()
		{
			CardTotalCount++;
			if (NumShow)
			{
				// CardSum is the total passed in with the deal; nothing is summed here.
				SetCardNum(CardSum);
			}
			GameCenter.CardAnimOver_ALL();
		}

		// the total; a soft ace under 11 shows both values
		public void SetCardNum(int _CardSum)
		{
			// For example, a sum of 7 with an ace passes true; 11 or more, or no ace, passes
			// false.
			BankerLabel.CardNumShow(_CardSum, _CardSum < 11 && HasAce);
			ShowCardNum(true);
		}

		public void ShowCardNum(bool _isShow)
		{
			BankerLabel.ActiveCardNum(_isShow);
		}

		public void SetCoverAllCards()
		{
			// Only the opened cards are turned face down.
			for (int i = 0; i < CardTotalCount; i++)
			{
				BankerCards[i].spriteName = "53";
			}
		}

		public void SetRecoverCardAnim()
		{
			TimeCount = 0;
			// Every card uses one speed, taken from card 0's distance to SendPoint.
			Speed = m_Distance.getDistance(BankerCards[0].transform.localPosition, SendPoint.localPosition) / (float)RunTime;
			bRecover = true;
		}
	}

	// moves a point a step towards a target, the length between two points
	[System.Serializable]
	public class Distance
	{
		public Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			return Vector3.MoveTowards(current, target, maxDistanceDelta);
		}

		public float getDistance(Vector3 a, Vector3 b)
		{
			return Vector3.Distance(a, b);
		}
	}

	// the ring of a bet zone ("PlayBg" / "PlayBgPair"): shines when it can be bet on, blinks, shows its effect
	public class Game31PlayerCircleBGAnim : MonoBehaviour
	{
		public UISprite m_sprCircle;
		public GameObject m_goAnim;
		public GameObject m_goEffect;

		public void BetNormalCircleSprite(bool _isShine)
		{
			m_sprCircle.spriteName = _isShine ? "PlayBg_1" : "PlayBg_0";
		}

		public void BetNormalCircleAnim(bool Active, int _State)
		{
			m_goAnim.SetActive(Active);
		}

		public void BetPairCircleAnim(bool Active)
		{
			m_goAnim.SetActive(Active);
		}

		public void ShowBetNormalEffect(bool Active)
		{
			m_goEffect.SetActive(Active);
		}

		public void ShowBetPairEffect(bool Active)
		{
			m_goEffect.SetActive(Active);
		}
	}

	// the insurance chips: won ones show beside the bet, lost ones go
	public class Game31InsurChipsAnim : MonoBehaviour
	{
		public GameObject m_goInsurChips;
		public GameObject m_goWinChips;

		public void SetInsurranceChipsAnim(bool Win)
		{
			m_goWinChips.SetActive(Win);
			m_goInsurChips.SetActive(Win);
		}
	}
}
