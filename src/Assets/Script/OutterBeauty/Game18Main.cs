using UnityEngine;
using System.Collections.Generic;
using Communication;
using Public;

namespace Game18
{
    // draw poker's main (the "Game18/Game18Main" object): the prefabs and sounds that its machines use,
    // the round's stage and state that they read, and the help page's info
    public class Game18Main : GameInstance
    {
        public GameObject m_PrefabCard;
        public GameObject m_prefabCardLight;
        public GameObject m_prefabKeepCard;
        public AudioClip[] m_Sounds;
        public CGameControlMgr m_GameControl;
        public CInfo m_Info;
        public UISprite m_InfoSprite;
        public UIPanel m_InfoPanel;

        // 1: the cards fly in from the deck, 2: the unheld cards are revealed
        public int m_iFinishState;
        public int m_iCurrentStage;
        public bool bCheck;
        public bool m_bTestMode;
        public bool m_bRevealDone;

        public bool getTestMode
        {
            get { return m_bTestMode; }
        }

        public AudioSource playSound(int index, bool loop = false)
        {
            return SoundPlayer.PlaySound(m_Sounds[index], loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        // the winning cards of a partial hand: those whose point (code 1..52, point = (code-1)/4+1) another card shares
        public List<bool> judgeRemainCard(List<int> cards)
        {
            List<bool> win = new List<bool>();
            for (int i = 0; i < cards.Count; i++)
            {
                int same = 0;
                for (int j = 0; j < cards.Count; j++)
                {
                    if ((cards[i] - 1) / 4 == (cards[j] - 1) / 4)
                        same++;
                }
                win.Add(same > 1);
            }
            return win;
        }

        public void slowCardRevealDone()
        {
            m_bRevealDone = true;
        }

        // the help page was laid out again: its info is shown
        public void resetHelpCallBack()
        {
            m_InfoSprite.gameObject.SetActive(true);
            m_InfoPanel.gameObject.SetActive(true);
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.machineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            m_iCurrentStage = 0;
            m_iFinishState = 0;
        }

        public override void backToSelector()
        {
        }

        // the round's packets are not in the first commit
        public override void NetworkHandle(ref byte[] data)
        {
        }
    }
}
