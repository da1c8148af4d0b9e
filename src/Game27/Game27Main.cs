/*
 * Keeps the sic bo round's phase in m_nState and moves it with the table packets. A countdown
 * opens betting, ready-open closes it and the result stores the dice. Each recv method also drives
 * the bet board, dealer, countdown, messages and player list, then refreshes the buttons from the
 * phase. playSiOver later turns the stored dice and win into the shown outcome. onConfirmClick
 * packs the player's own bets into a single packet.
 */
using UnityEngine;

namespace Game27
{
    // the round's phase: bets open, bets closed, dice shown
    public enum GameState
    {
        /// <summary>
        /// These values are cast straight from the state byte in enterGame, so they must match the
        /// server's numbering.
        /// </summary>
        waitBet = 0,
        waitOpen = 1,
        showResult = 2,
    }

    // the in-game sic bo screen: the table packets (22, 23, 26-28, 30, 31, 33) in; bet board, dealer, lists out
    // bets travel as [count], count x (id, money int16) as BetArea reads them
    public class Game27Main : MonoBehaviour
    {
        public Game27 m_Root;
        public BetArea m_BetArea;
        public Dealer m_Dealer;
        public Message m_Message;
        public CountDown m_CountDown;
        public ResultList m_ResultList;
        public PlayerList m_PlayerList;
        public UILabel m_txtTableNo;
        public UILabel m_txtSelfTotalBet;
        public UILabel m_txtTotalBet;
        public UILabel m_txtSelfTotalWin;
        public UIButton m_btnConfirm;
        public UIButton m_btnContinue;
        public UIButton m_btnCancel;
        public GameObject m_goConfirmAni;

        [HideInInspector]
        public GameState m_nState = GameState.waitOpen;
        [HideInInspector]
        public int[] m_nChipValue = new int[] { 100, 500, 1000, 5000, 10000, 50000 };
        [HideInInspector]
        public bool bExitGame = false;

        private int m_nTableNo = 0;
        /// <summary>
        /// The three dice are stored by recvResult and read later by playSiOver.
        /// </summary>
        private int[] m_nSi = new int[3];
        private int m_nWinScore = 0;

        public void init()
        {
            m_BetArea.init(this);
            m_Dealer.init(this);
            m_CountDown.init();
            m_ResultList.init();
            m_PlayerList.init();
        }

        public void setTableNo(int tableNo)
        {
            m_nTableNo = tableNo;
            m_txtTableNo.text = tableNo.ToString();
        }

        // 11: [1] state, [2] seconds left, [3..] the table's bets
        public void enterGame(byte[] data)
        {
            bExitGame = false;
            m_nState = (GameState)data[1];
            m_BetArea.reset();
            m_BetArea.clearRecordBet();
            m_Dealer.reset();
            m_Message.hideAll();
            m_PlayerList.removeAll();
            setSelfTotalWin(0);
            // The table's bets start at offset 3, after the state byte and the seconds byte.
            m_BetArea.recvShowBetChip(new ByteArray(data), 3);
            if (m_nState == GameState.waitBet)
            {
                // The countdown number is set only while bets are open.
                m_CountDown.setNumber(data[2]);
            }
            setButtonState();
        }

        // 22: others' bets
        public bool recvOtherPlayerBet(ref byte[] data)
        {
            // The other players' bets follow directly after the type byte.
            m_BetArea.recvShowBetChip(new ByteArray(data), 1);
            return true;
        }

        // 33: own bets accepted
        public bool recvBetSuccess(ref byte[] data)
        {
            m_BetArea.recvConfirmSelfBet(new ByteArray(data), 1);
            m_BetArea.setRecordBet();
            setButtonState();
            return true;
        }

        // 23: own bets refused: [1..2] message id
        public bool recvBetFail(ref byte[] data)
        {
            m_BetArea.betFail();
            setSelfTotalBet(0);
            setButtonState();
            // The message id is two bytes, high first: 1 and 134 give 256 + 134 = 390.
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(data[1] * 256 + data[2]), null, null, MsgBoxType.MsgBoxType_Ok);
            return true;
        }

        // 26: [1] seconds left to bet; a new round opens when bets were closed
        public bool recvCountDown(ref byte[] data)
        {
            // Only the first countdown of a round resets the board, dealer and messages. Later
            // countdowns in the same round just update the number.
            if (m_nState != GameState.waitBet)
            {
                m_nState = GameState.waitBet;
                m_BetArea.reset();
                m_Dealer.reset();
                m_Message.hideAll();
                m_Message.show(2, 1);
                setSelfTotalWin(0);
                setButtonState();
            }
            m_CountDown.setNumber(data[1]);
            return true;
        }

        // 27: bets close, the dice are shaken
        public bool recvReadyOpen(ref byte[] data)
        {
            m_nState = GameState.waitOpen;
            m_CountDown.hide();
            m_Message.hideAll();
            m_Message.show(2, 5);
            setButtonState();
            return true;
        }

        // 28: [1..3] dice, [4..7] own win (int32)
        public bool recvResult(ref byte[] data)
        {
            ByteArray ba = new ByteArray(data);
            // Position 1 skips the type byte.
            ba.position = 1;
            for (int i = 0; i < 3; i++)
            {
                m_nSi[i] = ba.readUnsignedByte();
            }
            m_nWinScore = ba.readInt(4);
            // The buttons keep the disabled state set by recvReadyOpen, since showResult is not
            // waitBet.
            m_nState = GameState.showResult;
            m_Dealer.setResult(m_nSi[0], m_nSi[1], m_nSi[2]);
            return true;
        }

        // 30: [1..] a player's name (UTF-16) sat down
        public bool recvPlayerInTable(ref byte[] data)
        {
            m_PlayerList.add(Public.TextTool.safeGetUTF16String(data, 1, data.Length - 1));
            return true;
        }

        // 31: [1..] a player's name left
        public bool recvPlayerOutTable(ref byte[] data)
        {
            m_PlayerList.remove(Public.TextTool.safeGetUTF16String(data, 1, data.Length - 1));
            return true;
        }

        // the dice have landed: wins, the message, the history
        public void playSiOver()
        {
            int total = m_nSi[0] + m_nSi[1] + m_nSi[2];
            // The result is 2 for any triple, 1 for big (a total of 11 to 18) and 0 for small. For
            // example, 4, 5, 6 totals 15 and gives 1, 1, 2, 3 totals 6 and gives 0, and 3, 3, 3
            // gives 2.
            int result = (m_nSi[0] == m_nSi[1] && m_nSi[1] == m_nSi[2]) ? 2 : (total >= 11 ? 1 : 0);
            m_BetArea.calculateWinItem(m_nSi[0], m_nSi[1], m_nSi[2], m_nWinScore);
            m_BetArea.m_BalanceResult.show();
            m_BetArea.showWinItem();
            m_BetArea.playWinFlyChip();
            // Message shows the leopard for 18: any triple is one
            m_Message.show(1, result == 2 ? 18 : total);
            m_ResultList.add(m_nSi[0], m_nSi[1], m_nSi[2], total, result);
        }

        // OK: the confirmed bets go to the table: [32][count] count x (id, money int16)
        public void onConfirmClick()
        {
            int count = 0;
            // Bet areas 0 to 49 are scanned twice, first to size the packet and then to fill it,
            // so m_nSelfBets needs at least 50 entries.
            for (int i = 0; i < 50; i++)
            {
                if (m_BetArea.m_nSelfBets[i] > 0)
                {
                    count++;
                }
            }
            if (count == 0)
            {
                return;
            }
            // Each bet takes 3 bytes, so two bets make a packet of 2 + 6 = 8 bytes.
            byte[] data = new byte[2 + count * 3];
            data[0] = 32;
            data[1] = (byte)count;
            int p = 2;
            for (int i = 0; i < 50; i++)
            {
                int money = m_BetArea.m_nSelfBets[i];
                if (money > 0)
                {
                    data[p] = (byte)i;
                    // The amount is sent high byte first: 1500 goes out as 5 and 220.
                    data[p + 1] = (byte)(money >> 8);
                    data[p + 2] = (byte)money;
                    p += 3;
                }
            }
            m_BetArea.onConfirmClick();
            m_Root.SendMsg(data);
        }

        public void setSelfTotalBet(int value)
        {
            m_txtSelfTotalBet.text = value.ToString();
            setBtnConfirmAni();
        }

        public void setTotalBet(int value)
        {
            m_txtTotalBet.text = value.ToString();
        }

        public void setSelfTotalWin(int value)
        {
            m_txtSelfTotalWin.text = value.ToString();
        }

        // the OK button glows while there are bets not yet confirmed
        public void setBtnConfirmAni()
        {
            m_goConfirmAni.SetActive(m_nState == GameState.waitBet && !m_BetArea.isConfirmBet() && m_BetArea.getSelfTotalBet() > 0);
        }

        public void setButtonState()
        {
            // Betting is possible only while bets are open and nothing has been confirmed yet.
            // After recvBetSuccess, the three buttons and chip selection stay off until
            // isConfirmBet turns false again.
            bool canBet = m_nState == GameState.waitBet && !m_BetArea.isConfirmBet();
            m_btnConfirm.isEnabled = canBet;
            m_btnContinue.isEnabled = canBet;
            m_btnCancel.isEnabled = canBet;
            m_BetArea.m_MyBetArea.setCanSelectChip(canBet);
            setBtnConfirmAni();
        }
    }

    // a light that fades in and out while playing
    public class LightAndShadeAni : MonoBehaviour
    {
        public UISprite m_sprLight;
        public float m_fSpeed = 0.05f;

        private bool m_bPlay = false;
        private float m_fStep;

        void Update()
        {
            if (!m_bPlay)
            {
                return;
            }
            // Alpha moves by m_fStep each frame and the step flips sign at either end. With speed
            // 0.05, the sprite fades from 1 to 0 in 20 frames and then brightens again.
            m_sprLight.alpha += m_fStep;
            if (m_sprLight.alpha >= 1f || m_sprLight.alpha <= 0f)
            {
                m_fStep = -m_fStep;
            }
        }

        public void play()
        {
            m_bPlay = true;
            // The light starts at full brightness with a negative step, so it fades first.
            m_fStep = -m_fSpeed;
            m_sprLight.alpha = 1f;
        }

        public void stop()
        {
            m_bPlay = false;
            // Stopping leaves the light fully transparent rather than where the fade stood.
            m_sprLight.alpha = 0f;
        }
    }
}
