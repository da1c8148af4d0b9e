/*
 * Shows one of eight help sections at a time: each button switches which content object is active,
 * and the first section is shown on start. Button names "button1" to "button8" select sections 0
 * to 7.
 */
using UnityEngine;

namespace Game27
{
    public class Game27HelpBetArea : MonoBehaviour
    {
        public GameObject[] m_goContents = new GameObject[8];
        public GameObject[] m_goButtons = new GameObject[8];
        public AudioClip[] Sounds;

        void Start()
        {
            // 设置按钮点击事件
            for (int i = 0; i < m_goButtons.Length; i++)
            {
                // All buttons share one handler, which tells them apart by object name.
                UIEventListener.Get(m_goButtons[i]).onClick = this.onButtonsClick;
            }

            // 默认内容
            this.openContent(0);
        }

        void onButtonsClick(GameObject go)
        {
            switch (go.name)
            {
                case "button1":
                    this.openContent(0);
                    break;
                case "button2":
                    this.openContent(1);
                    break;
                case "button3":
                    this.openContent(2);
                    break;
                case "button4":
                    this.openContent(3);
                    break;
                case "button5":
                    this.openContent(4);
                    break;
                case "button6":
                    this.openContent(5);
                    break;
                case "button7":
                    this.openContent(6);
                    break;
                case "button8":
                    this.openContent(7);
                    break;
                default:
                    break;
            }
            // The click sound plays for any button, including names that match no section.
            SoundPlayer.PlaySound(Sounds[0], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        private void openContent(int index)
        {
            if (index < 0 || index >= m_goContents.Length)
            {
                return;
            }
            // Hiding every section before showing one leaves only the chosen section active; an
            // out-of-range index changes nothing.
            for (int i = 0; i < m_goContents.Length; i++)
            {
                m_goContents[i].SetActive(false);
            }
            m_goContents[index].SetActive(true);
        }
    }
}
