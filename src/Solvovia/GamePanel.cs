using UnityEngine;
using Utility;
using Public;

namespace Solvovia
{
	// the in-game baccarat panel: the table packets (21-200) in; the dealer, bet area, roads and panels out
	// cards: banker 0-2, player 3-5 (codes 1..52, 0 = no card); bets in units of 500
	public class GamePanel : MonoBehaviour
	{
		public Dealer dealer;
		public BetArea betArea;
		public Controller controller;
		public EarnPanel earnPanel;
		public Upshot upshot;
		public SumPanel sumPanel;
		public RoadPanel roadPanel;
		public BetPanel betPanel;
		public OtherPlayerChipMag otherPlayerChipMag;
		public UISprite wordFlow;
		public GameObject wordShuffling;
		public GameObject wordWaitOthers;
		public GameObject[] flowHints;	// 1 bet now, 2 bets sent
		public UILabel m_txtTableNo;
		public UILabel m_txtTotalBet;
		public UILabel m_txtTotalWin;
		public UILabel m_txtMoney;

		/// <summary>
		/// DealerEvent_DealThirdCardOver reads this to pick the player or banker squeeze.
		/// </summary>
		[HideInInspector]
		public int stepFlag = (int)StepFlag.wait;
		[HideInInspector]
		public bool isCutIn = false;
		[HideInInspector]
		public bool isBet = false;
		[HideInInspector]
		public bool m_bCanBet = false;
		[HideInInspector]
		public bool m_bAutoMode = false;
		[HideInInspector]
		public string m_CheckFlow = string.Empty;
		[HideInInspector]
		public int[] clientPlayerBet = new int[5];
		// [0..4] the others' bets, [5..9] own bets
		[HideInInspector]
		public int[] betMoney = new int[10];
		// the round's bets kept for the result: [0..4] per area, [5..9] own
		[HideInInspector]
		public int[] betMoneyTemp = new int[10];
		// the table's extra odds on tie, banker pair, player pair
		[HideInInspector]
		public int[] tmpPlus = new int[3];
		// 1: banker pays 0.95, 0: banker pays half on 6
		[HideInInspector]
		public int tmpTableFlag = 0;
		// frames per squeeze step
		[HideInInspector]
		public int flowSpeed = 1;

		private int[] m_nCards = new int[6];
		private int m_nTotalBet = 0;
		private bool m_bDelay = false;

		// packets wait while a hand is being shown
		public bool isTotallyDelay
		{
			get { return m_bDelay; }
		}

		// 11: [1] table no, [2] player code, [3] bet limit flag, [4] table flag, [5..7] extra odds
		public void init(ref byte[] data)
		{
			// data needs at least 8 bytes.
			m_txtTableNo.text = data[1].ToString();
			GameCenter.instance.playerCode = data[2];
			betArea.betLimitFlag = data[3];
			tmpTableFlag = data[4];
			for (int i = 0; i < 3; i++)
			{
				tmpPlus[i] = data[5 + i];
			}
			isCutIn = false;
			isBet = false;
			m_bCanBet = false;
			m_bDelay = false;
			stepFlag = (int)StepFlag.wait;
			clearBets();
			earnPanel.init();
			controller.init();
			betArea.init();
			betArea.isEnabled = false;
			betPanel.init();
			roadPanel.init();
			dealer.init();
			dealer.reset();
			otherPlayerChipMag.init();
			upshot.Hide();
			sumPanel.init();
			hideWords();
			setTotalBet(0);
			setCurrentMoneyData();
		}

		// 81: a round opens for bets: [1] seconds
		public bool recvInitBet(ref byte[] data)
		{
			isCutIn = false;
			isBet = false;
			m_bCanBet = true;
			stepFlag = (int)StepFlag.wait;
			clearBets();
			earnPanel.initGameFlow();
			betPanel.Reset();
			otherPlayerChipMag.reset();
			dealer.reset();
			betArea.reset();
			betArea.isEnabled = true;
			betArea.setSelectChipEnable(true);
			betArea.setShowChipUnitEffect(true);
			controller.setEnable(true);
			// A single byte, so at most 255 seconds.
			controller.countDown = data[1];
			betArea.onEnableFinished();
			return true;
		}

		// 200: [1] seconds left; at 0 betting closes
		public bool recvCountDown(ref byte[] data)
		{
			controller.countDown = data[1];
			if (data[1] == 0)
			{
				betArea.checkBet();
				closeBet();
			}
			return true;
		}

		// 22: own bets accepted: [1..5] bets
		public bool recvBetStatusSelf(ref byte[] data)
		{
			int total = 0;
			for (int i = 0; i < 5; i++)
			{
				betMoney[5 + i] = data[1 + i];
				total += data[1 + i];
			}
			isBet = true;
			betArea.recvPlayerSelfBet();
			// Bets are in units of 500, so bytes 2,0,1,0,0 take 1500 from Money. The money is
			// deducted here, when the table accepts the bets.
			Lobby.BasicInfo.Money -= total * 500;
			betPanel.updateSelf(betPanel.self.infoName, data[1], data[2], data[3], data[4], data[5]);
			setCurrentMoneyData();
			return true;
		}

		// 31: own bets refused: [1..2] message id
		public bool recvBetFailed(ref byte[] data)
		{
			isBet = false;
			betArea.recvBetFailed();
			Lobby.BasicInfo.BackEnabled = true;
			// High byte first: 1 and 44 give message 300.
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(data[1] * 256 + data[2]), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			return true;
		}

		// 21: another player's bets: [1..5] bets, [6..] name (UTF-16)
		public bool recvBetStatus(ref byte[] data)
		{
			int[] bets = new int[5];
			for (int i = 0; i < 5; i++)
			{
				bets[i] = data[1 + i];
				// betMoney[0..4] accumulates other players' bets over the round until clearBets.
				// onOtherChipFadeFinished shows that running total, not one packet's bets.
				betMoney[i] += bets[i];
			}
			string name = TextTool.safeGetUTF16String(data, 6, data.Length - 6);
			otherPlayerChipMag.addData(name, bets, onOtherChipFadeFinished, null);
			betPanel.updateOther(name, bets[0], bets[1], bets[2], bets[3], bets[4]);
			return true;
		}

		// 90: a player sits down: [1..] name
		public bool recvPlayerIn(ref byte[] data)
		{
			betPanel.updateOther(TextTool.safeGetUTF16String(data, 1, data.Length - 1), 0, 0, 0, 0, 0);
			return true;
		}

		// 91: a player leaves: [1..] name
		public bool recvPlayerOut(ref byte[] data)
		{
			betPanel.remove(TextTool.safeGetUTF16String(data, 1, data.Length - 1));
			return true;
		}

		// 150: the hand: [1] step, [2..7] cards, [8..17] the round's bets, [18..37] own earnings per area (int32, high byte first)
		public bool recvNormalStep(ref byte[] data)
		{
			// Needs at least 8 bytes. Bets are copied as far as present, and earnings only when
			// all 20 of their bytes are there.
			for (int i = 0; i < 6; i++)
			{
				m_nCards[i] = data[2 + i];
			}
			for (int i = 0; i < 10 && 8 + i < data.Length; i++)
			{
				betMoneyTemp[i] = data[8 + i];
			}
			if (data.Length >= 38)
			{
				int[] earn = new int[5];
				for (int i = 0; i < 5; i++)
				{
					int p = 18 + i * 4;
					// Bytes 0,0,3,232 give 1000. A first byte of 128 or more makes the value
					// negative.
					earn[i] = (data[p] << 24) | (data[p + 1] << 16) | (data[p + 2] << 8) | data[p + 3];
				}
				earnPanel.updateEarn(earn[0], earn[1], earn[2], earn[3], earn[4]);
			}
			// Betting is closed before the deal starts.
			closeBet();
			startDeal();
			return true;
		}

		// 80: joined in the middle of a hand: [1] step, [2..7] cards, shown open
		public bool recvForceUpdate(ref byte[] data)
		{
			// isCutIn stays set until DealerEvent_CollectCardsOver clears it.
			isCutIn = true;
			closeBet();
			for (int i = 0; i < 6; i++)
			{
				m_nCards[i] = data[2 + i];
			}
			dealer.reset();
			setCards(true);
			// Taken as is from the packet; see StepFlag.
			stepFlag = data[1];
			return true;
		}

		// 160: the roads on entering: [1..] one byte a round
		public bool recvRoadsEnterGame(ref byte[] data)
		{
			roadPanel.parseAllRoadData(ServiceHardSocketCut(data));
			return true;
		}

		// 161: the roads after a round: [1..] one byte a round
		public bool recvRoadsInGame(ref byte[] data)
		{
			roadPanel.parseAllRoadData(ServiceHardSocketCut(data));
			return true;
		}

		public int getCardRecord(int index)
		{
			return m_nCards[index];
		}

		// the test panel's hand: player 1, 2, 3 then banker 1, 2, 3
		public void setResultTest(int[] cards)
		{
			for (int i = 0; i < 3; i++)
			{
				// Reorders to the banker-first layout: {p1,p2,p3,b1,b2,b3} becomes
				// {b1,b2,b3,p1,p2,p3}.
				m_nCards[3 + i] = cards[i];
				m_nCards[i] = cards[3 + i];
			}
		}

		// deals the hand set by setResultTest (offline / test panel)
		public void recvNormalStep4Test()
		{
			closeBet();
			startDeal();
		}

		// squeeze of the first two cards: 1 player, 2 banker
		public void PlayPeepCard(int flag1)
		{
			// flag1 is set after init, which leaves it alone. It must be set before the fade-in
			// ends, where it chooses the player's or banker's cards.
			GameCenter.instance.animPeepCard.init();
			GameCenter.instance.animPeepCard.flag1 = flag1;
			GameCenter.instance.animPeepCard.Play();
		}

		// squeeze of a third card: 1 player, 2 banker
		public void PlayPeepThirdCard(int flag1)
		{
			GameCenter.instance.animPeepThirdCard.init();
			GameCenter.instance.animPeepThirdCard.flag1 = flag1;
			GameCenter.instance.animPeepThirdCard.Play();
		}

		public void hideWords()
		{
			wordFlow.gameObject.SetActive(false);
			wordWaitOthers.SetActive(false);
		}

		public void doFlowHintEffect(int hint)
		{
			for (int i = 0; i < flowHints.Length; i++)
			{
				// hint 1 shows flowHints[0] only. 0 or an out-of-range hint hides them all.
				flowHints[i].SetActive(i == hint - 1);
			}
		}

		public void setTotalBet(int money)
		{
			m_nTotalBet = money;
			m_txtTotalBet.text = money.ToString();
		}

		public int getTotalBet()
		{
			return m_nTotalBet;
		}

		// own winnings of the round
		public void showTotalWin()
		{
			int win = 0;
			for (int i = 0; i < 5; i++)
			{
				if (earnPanel.singleEarn[i] > 0)
				{
					// Only winning areas count, and the stake is added back: an earning of 950 on
					// a bet byte of 2 shows 950 + 1000 = 1950.
					win += earnPanel.singleEarn[i] + betMoney[5 + i] * 500;
				}
			}
			m_txtTotalWin.text = win.ToString();
		}

		public void startRunScore()
		{
			earnPanel.updatePanel();
			setCurrentMoneyData();
		}

		public void setCurrentMoneyData()
		{
			m_txtMoney.text = Lobby.BasicInfo.Money.ToString();
		}

		public void refreshRemainCardNumber()
		{
			roadPanel.remainCardNumber.text = roadPanel.tmpRemainCardNumber.ToString();
		}

		// the cards are swept: the table is told the hand is shown
		public void DealerEvent_CollectCardsOver()
		{
			// Clears the hold set by startDeal, so packets are handled again.
			m_bDelay = false;
			isCutIn = false;
			GameCenter.instance.flowControl.Play(5);
		}

		// the dealer's third-card deal is done (a frame event of its DealThirdCard anim): that card's squeeze starts as startDeal starts the first two's
		public void DealerEvent_DealThirdCardOver()
		{
			GameCenter.instance.voices.Play(stepFlag == (int)StepFlag.addPlayer ? (int)Flag.PlayerPeepCard : (int)Flag.BankerPeepCard);
		}

		private void onOtherChipFadeFinished(int area, int bet)
		{
			betArea.betChipsOthers[area].bet = betMoney[area];
		}

		private void startDeal()
		{
			// isTotallyDelay reports true from here until the cards are collected.
			m_bDelay = true;
			stepFlag = (int)StepFlag.firstFlip;
			dealer.deal();
			setCards(false);
			GameCenter.instance.voices.Play((int)Flag.PlayerPeepCard);
		}

		private void setCards(bool open)
		{
			for (int i = 0; i < 3; i++)
			{
				// Code 0 means no card, and such a slot is never opened.
				dealer.banker.Cards[i].open = open && m_nCards[i] > 0;
				dealer.banker.Cards[i].result = m_nCards[i];
				dealer.player.Cards[i].open = open && m_nCards[3 + i] > 0;
				dealer.player.Cards[i].result = m_nCards[3 + i];
			}
			// A third card is dealt only where its slot (2 banker, 5 player) is non-zero.
			dealer.banker.stepToThirdCard = m_nCards[2] > 0;
			dealer.player.stepToThirdCard = m_nCards[5] > 0;
		}

		private void closeBet()
		{
			m_bCanBet = false;
			betArea.isEnabled = false;
			controller.setEnable(false);
		}

		private void clearBets()
		{
			for (int i = 0; i < 10; i++)
			{
				betMoney[i] = 0;
				betMoneyTemp[i] = 0;
			}
			for (int i = 0; i < 5; i++)
			{
				clientPlayerBet[i] = 0;
			}
		}

		private static byte[] ServiceHardSocketCut(byte[] data)
		{
			// Drops byte 0, leaving one byte a round.
			return Communication.ServiceHardSocket.cutArray(data, 1, data.Length - 1);
		}
	}
}
