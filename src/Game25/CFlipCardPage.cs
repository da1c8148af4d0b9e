/*
 * Runs rounds of a 36-card flip game on a frame-counted state machine, with m_eStep and
 * m_iTickTime reset by SetStep. A round asks the server for a result, and the reply sets the
 * target and award list and starts either a fresh deal or a fade-out followed by a re-deal. The
 * player, or a random pick in auto mode, opens one card showing the target. After a pause the
 * remaining cards flip to show the awards, a game-end message is sent and the round ends. The
 * cards report finished animations back through the On…Finish callbacks, which count down
 * m_iCardCounter to move the step forward.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game25
{
	public class CFlipCardPage : MonoBehaviour
	{
		public enum enuStep
		{
			Idle,
			FirstGame,
			NewGame,
			Deal,
			Play,
			FlipOne,
			ShowAward,
			FlipAll,
			FadeOut,
			FastMode,
		}
#region field
		public	CFlipCardMgr	m_FlipCardMgr;
		public	CFastFlipMgr	m_FastFlipMgr;
		public	UIButton 		m_btnExchange;
		public	UIButton 		m_btnAutoExchange;
		public	UILabel			m_txtNumber;
		public	UILabel			m_txtAward;
		public	UIAtlas			m_AtlasFlipCard;
		public	UIAtlas			m_AtlasCardItem;
		public	GameObject		m_goCardRoot;
        public  GameObject      p_prefabFlipCardItem;
		
		/// <summary>
		/// The count is stored only in the label text, so each read parses it back and each write
		/// replaces it.
		/// </summary>
		public	int				iFlipCardCount
		{
			get{
				return int.Parse(m_txtNumber.text);
			}
			set{
				m_txtNumber.text = value.ToString();
			}
		}
		
		private	List<CFlipCard> m_FlipCards = new List<CFlipCard>();
		/// <summary>
		/// Award values from the last server result, spread over the unpicked cards during FlipAll.
		/// </summary>
		private	List<int>		m_listAwards = new List<int>();
		private	enuStep			m_eStep;
		private	bool			m_bFirstGame	 = true;
		private	bool			m_bAutoPlay		= false;
		private	bool			m_bBtnAuto 		= false;
		private	int 			m_iTickTime		= 0;
		private	int 			m_iCardCounter 	= 0;
		private	int 			m_iTarget 		= 0;
		private	int				m_iSelectIndex 	= 0;
		/// <summary>
		/// Set while a flip request is outstanding; RxResult clears it, and PlayGame refuses to
		/// send another until then.
		/// </summary>
		private	bool			m_bWaitServer 	= false;
		public	bool			m_bTestMode		= false;
#endregion
		#region Init
		// Use this for initialization
		void Start()
		{
			m_FlipCards.Clear();
			// Builds a 9 × 4 grid; the name i*4+j is later parsed as the card's list index, so
			// column i holds indices 4i to 4i+3.
			for(int i = 0; i < 9; i++)
			{
				for(int j = 0; j < 4; j++)
				{
					GameObject obj 	= NGUITools.AddChild(m_goCardRoot, p_prefabFlipCardItem);
					obj.transform.localPosition = new Vector2(106 * i, -126 * j);
					obj.name 		= ((i * 4)+j).ToString();
					UIEventListener.Get(obj).onClick = OnCardClick;
					CFlipCard flipCard = obj.GetComponent<CFlipCard>();
					flipCard.m_Mother = this;
					m_FlipCards.Add(flipCard);
				}
			}
			
			if(!m_bTestMode)
			{
				SoundManager.GetInstance.PlayBGMusic();
				MusicPlayer.Mute();
			}
			m_txtAward.text	 = string.Empty;
			SetStep(enuStep.FirstGame);

		}

		void Update()
		{
			switch(m_eStep)
			{
			case enuStep.NewGame:
				break;
			case enuStep.Deal:
				// Every third frame one column of four fades in: tick 6 gives iTemp 8, cards 8–11.
				// At tick 27 iTemp is 36 and the guard stops the deal.
				if(m_iTickTime % 3 == 0)
				{
					int iTemp = (m_iTickTime/3)*4;
					if(iTemp + 4 <= m_FlipCards.Count)
					{
						m_FlipCards[iTemp].SetFadeIn();
						m_FlipCards[iTemp+1].SetFadeIn();
						m_FlipCards[iTemp+2].SetFadeIn();
						m_FlipCards[iTemp+3].SetFadeIn();
					}
				}
				m_iTickTime ++;
				break;
			case enuStep.ShowAward:
				// 亮牌一秒
				m_iTickTime ++;
				// 31 frames of display before the other cards flip.
				if(m_iTickTime >= 31)
				{
					SetStep(enuStep.FlipAll);
				}
				break;
			case enuStep.FlipAll:
				m_iTickTime ++;
				// The wait after the reveal is shorter in auto mode.
				if(m_iTickTime >= (m_bAutoPlay ? 46 : 76))
				{
					if(!m_bTestMode)
					{
                        MissionAchieveNetwork.CheckEventStatus();
						TxGameEnd();
					}
					SetStep(enuStep.NewGame);
				}
				break;
			case enuStep.FadeOut:
				if(m_iTickTime % 3 == 0)
				{
					int iTemp = (m_iTickTime/3)*4;
					if(iTemp + 4 <= m_FlipCards.Count)
					{
						m_FlipCards[iTemp].SetFadeOut();
						m_FlipCards[iTemp+1].SetFadeOut();
						m_FlipCards[iTemp+2].SetFadeOut();
						m_FlipCards[iTemp+3].SetFadeOut();
					}
				}
				m_iTickTime ++;
				break;
			}
		}
		
		private void SetStep(enuStep eStep)
		{
			m_eStep = eStep;
			m_iTickTime = 0;
			switch(m_eStep)
			{
			case enuStep.FirstGame:
			case enuStep.NewGame:
				if(!m_bTestMode)
				{
					// Refreshes the count from the item panel at the start of every round.
					iFlipCardCount = Lobby.ItemPanel.getItemNumber(50019);	// Exchange
				}
				m_bAutoPlay		 = false;
				if(!m_bTestMode)Lobby.BasicInfo.BackEnabled = true;
				if(iFlipCardCount > 0)
				{
					m_btnExchange.isEnabled = true;
					m_btnAutoExchange.isEnabled = true;
					// When the auto toggle is on and tickets remain, the next round starts at
					// once; when none remain, the toggle is switched off.
					if(m_bBtnAuto) PlayGame(m_bBtnAuto);
				}
				else 
				{
					m_btnAutoExchange.isEnabled = false;
					m_btnExchange.isEnabled = false;
					if(m_bBtnAuto)SwitchBtnAuto();
				}
				break;
			case enuStep.Deal:
				// Every card must report OnDealFinish before play starts.
				m_iCardCounter = m_FlipCards.Count;
				break;
			case enuStep.Play:
				if(m_bAutoPlay)
				{
					// Auto mode opens a random card; manual mode enables every card's collider so
					// it can be clicked.
					OpenCard(UnityEngine.Random.Range(0, m_FlipCards.Count));
				}
				else
				{
					for(int i = 0; i < m_FlipCards.Count; i++)
					{
						m_FlipCards[i].isCollider = true;
					}
				}
				break;
			case enuStep.FlipAll:
				List<int> iListTemp = new List<int>();
				int iRand;
				// Picks distinct random indices other than the opened card, one per award but at
				// most 35. This cap leaves the loop enough free indices to finish, and an empty
				// award list picks none.
				while(iListTemp.Count < m_listAwards.Count && iListTemp.Count < m_FlipCards.Count - 1)
				{
					iRand = UnityEngine.Random.Range(0, m_FlipCards.Count);
					if(iRand != m_iSelectIndex && !iListTemp.Contains(iRand))
					{
						iListTemp.Add(iRand);
					}
				}
				// Sorting lets one pass over the cards give the n-th award to the n-th smallest
				// chosen index.
				iListTemp.Sort();
				iRand = 0;
				for(int i = 0; i < m_FlipCards.Count; i++)
				{
					if(iListTemp.Count > iRand && iListTemp[iRand] == i)
					{
						m_FlipCards[i].SetFlip(m_listAwards[iRand]);
						iRand ++;
					}
					else
					{
						// The opened card is in Show, not Ready, so its SetFlip(0) is ignored and
						// it keeps its target face.
						m_FlipCards[i].SetFlip(0);
					}
				}
				break;
			case enuStep.FadeOut:
				m_iCardCounter = m_FlipCards.Count;
				break;
			case enuStep.FastMode:
				m_btnAutoExchange.isEnabled = false;
				m_btnExchange.isEnabled = false;
				if(!m_bTestMode)Lobby.BasicInfo.BackEnabled = false;
				break;
			}
		}
		
		public void OnDealFinish()
		{
			m_iCardCounter --;
			if(m_iCardCounter == 0)
			{
				SetStep(enuStep.Play);
			}
		}
		
		public void OnFlipFinish()
		{
			// The flips made in FlipAll also call back here and must not restart the award
			// display.
			if(m_eStep == enuStep.FlipAll)
				return;
			SetTxtAward();
			SetStep(enuStep.ShowAward);
		}
		
		public void OnFadeOutFinish()
		{
			m_iCardCounter --;
			if(m_iCardCounter == 0)
			{
				SetStep(enuStep.Deal);
			}
		}
		
		public void OnFastModeEnd(GameObject go)
		{
            // Ignored unless the current scene name is "Game25".
            if (!XMain._currentLoadSceneName.Equals("Game25"))
            {
                return; 
            }

			// Returns to FirstGame when fast mode began before any deal, so the next result deals
			// instead of fading out.
			if(m_bFirstGame)
			{
				SetStep(enuStep.FirstGame);
			}
			else
			{
				SetStep(enuStep.NewGame);
			}
		}
		#endregion
		public void OnBtnExchangeClick()
		{
			PlayGame(false);
		}
		
		public void OnBtnAutoExchangeClick()
		{
			if(!m_btnAutoExchange.isEnabled)return;
			
			// Remembers whether no cards have been dealt yet, for OnFastModeEnd.
			m_bFirstGame = m_eStep == enuStep.FirstGame;
			SetStep(enuStep.FastMode);
			
			m_FastFlipMgr.OpenFastFlipMsg();
		}

		public void OnClickBack()
		{
			MusicPlayer.Unmute();
			SoundManager.GetInstance.DestroyBGMusic();
			Destroy(this.gameObject);
		}
		
		#region private function
		void OnCardClick(GameObject go)
		{
			OpenCard(int.Parse(go.name));
		}
		
		void PlayGame(bool bAuto)
		{
			if(m_bWaitServer)
			{
				return;
			}
			m_txtAward.text	 = string.Empty;
			if(iFlipCardCount <= 0) // 沒有兌換卷
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(294), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				return;
			}
			m_bAutoPlay = bAuto;
			if(!m_bTestMode)Lobby.BasicInfo.BackEnabled = false;
			m_btnExchange.isEnabled 		= false;
			// In auto mode the auto button stays enabled.
			if(!m_bAutoPlay)	m_btnAutoExchange.isEnabled 	= false;
			if(!m_bTestMode)
			{
				TxFlipCard();
			}
			else 
			{
				// Test mode skips the server and steps the round locally, as RxResult does for
				// result 1.
				iFlipCardCount --;
				if(m_eStep == enuStep.FirstGame)
				{
					SetStep(enuStep.Deal);
				}
				else
				{
					SetStep(enuStep.FadeOut);
				}
			}
		}
		
		void OpenCard(int index)
		{
			m_iSelectIndex = index;
			// The opened card flips to the server's target with its frame shown, and all colliders
			// are disabled so no second card can be picked.
			m_FlipCards[index].SetFlip(m_iTarget, true);
			for(int i = 0; i < m_FlipCards.Count; i++)
			{
				m_FlipCards[i].isCollider = false;
			}
		}
		
		void SwitchBtnAuto()
		{
			m_bBtnAuto = !m_bBtnAuto;
			if(m_bBtnAuto)
			{
				m_btnAutoExchange.normalSprite		= "btn_stop";
				m_btnAutoExchange.hoverSprite		= "btn_stop";
				m_btnAutoExchange.pressedSprite		= "btn_stop2";
				m_btnAutoExchange.disabledSprite	= "btn_stop3";
			}
			else
			{
				m_btnAutoExchange.normalSprite 		= "btn_auto1";
				m_btnAutoExchange.hoverSprite 		= "btn_auto1";
				m_btnAutoExchange.pressedSprite 	= "btn_auto2";
				m_btnAutoExchange.disabledSprite	= "btn_auto3";
			}
			m_btnAutoExchange.SetState(m_btnAutoExchange.state, true);
		}
		
		void SetTxtAward()
		{
			string sTemp = Utility.RentetiaUtility.GetSystemMsg(25037);	// 恭喜獲得
			// Same item range as CFlipCard.ChangeTarget. A listed amount adds its message and the
			// suffix message; any other nonzero value adds only the suffix; zero replaces the
			// whole text.
			if(50000 < m_iTarget && m_iTarget < 70000) 
			{
					sTemp += Lobby.ItemInfo.GetCardName(m_iTarget);
			}
			else if(m_iTarget != 0)
			{
				switch(m_iTarget)
				{
				case 500:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25454);break;
				case 1000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25455);break;
				case 2000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25456);break;
				case 3000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25457);break;
				case 5000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25458);break;
				case 10000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25459);break;
				case 20000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25460);break;
				case 30000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25461);break;
				case 50000:			sTemp += Utility.RentetiaUtility.GetSystemMsg(25462);break;
				case 100000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25463);break;
				case 200000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25464);break;
				case 300000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25465);break;
				case 500000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25466);break;
				case 1000000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25467);break;
				case 2000000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25468);break;
				case 3000000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25469);break;
				case 5000000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25470);break;
				case 10000000:		sTemp += Utility.RentetiaUtility.GetSystemMsg(25471);break;
				}
				sTemp += Utility.RentetiaUtility.GetSystemMsg(252);
			}
			else
			{
				sTemp = Utility.RentetiaUtility.GetSystemMsg(558);
			}
			m_txtAward.text = sTemp;
		}

		void OnDestroy()
		{
			SoundManager.GetInstance.DestroyBGMusic ();
		}
		#endregion
		
		#region Recv Rx
		public void RxResult(ByteArray bt)
		{
			m_bWaitServer = false;
			// Layout: a result byte. For 1, a 4-byte target, a count byte and that many 4-byte
			// awards. For 0, an optional string. For 2, fast-flip data handled by m_FastFlipMgr.
			int iResult = bt.readUnsignedByte();
			if(iResult == 1)			// 開牌
			{
				m_iTarget = bt.readInt(4);
				int iNumber	 	 	= bt.readUnsignedByte();
				m_listAwards.Clear();
				for(int i = 0; i < iNumber; i++)
				{
					m_listAwards.Add(bt.readInt(4));
				}

				// The round starts with a fade-out when cards are already on the table, and a
				// fresh deal otherwise.
				iFlipCardCount --;
				if(m_eStep == enuStep.FirstGame)
				{
					SetStep(enuStep.Deal);
				}
				else
				{
					SetStep(enuStep.FadeOut);
				}
			}
			else if(iResult == 0)		// 訊息
			{
				if(bt.available != 0)
				{
					UIMsgBox.Show(bt.readString(), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
				if(!m_bTestMode)Lobby.BasicInfo.BackEnabled = true;
				// A refusal stops the auto toggle and disables its button.
				if(m_bBtnAuto)
				{
					SwitchBtnAuto();
					m_btnAutoExchange.isEnabled = false;
				}
				XMain.instance.DestroyLoading ();
			}
			else if(iResult == 2)		// 連翻開牌結果
			{
				m_FastFlipMgr.RxResult_FastFlip(bt);
				XMain.instance.DestroyLoading ();
			}
		}
		#endregion
		#region Tx 
		private void TxFlipCard()
		{
			m_bWaitServer = true;
			XMain.instance.send(new byte[]{25, 12});
		}

		
		private void TxGameEnd()
		{
			XMain.instance.send(new byte[]{25, 13});
		}
		#endregion
	}
}
