using UnityEngine;

namespace Game29
{
    // Game29 root: the screen and the control panel, for the bet buttons and boards
    public class GameRoot : MonoBehaviour
    {
        public static GameRoot instance;

        public MainGame m_MainGame;
        public Public.CGameControlMgr m_GameControlMgr;

        void Awake()
        {
            instance = this;
        }
    }
}
