/*
 * Flips a card sprite around its Y axis frame by frame. It turns to about 90 degrees and swaps in
 * the face sprite, then turns back from the other side to 0. At that point it calls CardStop on
 * the Game06Center found at Awake and goes idle. CardStart sets the face sprite name and starts
 * the turn; the DelayTime state waits before turning.
 */
using UnityEngine;

namespace Game06
{
    public class Game06MyAnim : MonoBehaviour
    {
        GameObject MySelf;
        UISprite MySprite;
        Game06Center game06center;
        Quaternion quate;

        public enum Anim_State
        {
            IDLE,
            TurnRight,
            TurnLeft,
            DelayTime,
        };

        public Anim_State m_State;
        public int timeCount;
        public string SpriteName = string.Empty;
        public float Speed;

        void Awake()
        {
            MySelf = gameObject;
            MySprite = MySelf.GetComponent<UISprite>();
            quate = Quaternion.identity;
            game06center = GameObject.Find("Game06/GameRoot").GetComponent<Game06Center>();
        }

        void Update()
        {
            switch (m_State)
            {
                case Anim_State.IDLE:
                    break;
                case Anim_State.TurnRight:
                    
                    timeCount++;
                    // For a pure Y rotation the quaternion's y is the sine of half the angle, so
                    // 0.7 is passed near 89 degrees. With Speed 3 the angle reaches 90 at
                    // timeCount 30, and the sprite swap happens on the next frame.
                    if (MySelf.transform.localRotation.y < 0.7f)
                    {
                        quate.eulerAngles = new Vector3(0f, timeCount * Speed, 0f);
                        MySelf.transform.localRotation = quate;
                    }
                    else
                    {
                        MySprite.spriteName = SpriteName;
                        m_State = Anim_State.TurnLeft;
                    }
                    break;
                case Anim_State.TurnLeft:
                    if (MySelf.transform.localRotation.y > 0.7f)
                    {
                        // Setting a negative angle first makes the y < 0 test below pass, so the
                        // return turn starts from -90 degrees plus one step.
                        quate.eulerAngles = new Vector3(0f, -timeCount * Speed, 0f);
                        MySelf.transform.localRotation = quate;
                        timeCount = 0;
                    }

                    timeCount++;
                    if (MySelf.transform.localRotation.y < 0f)
                    {
                        quate.eulerAngles = new Vector3(0f, -90f + timeCount * Speed, 0f);
                        MySelf.transform.localRotation = quate;
                    }
                    else
                    {
                        timeCount = 0;
                        game06center.CardStop();
                        m_State = Anim_State.IDLE;
                    }
                    break;

                case Anim_State.DelayTime:  //發牌延遲
                    timeCount++;
                    // Waits 31 frames before the flip starts.
                    if (timeCount > 30)
                    {
                        timeCount = 0;
                        MySprite.spriteName = "140";
                        m_State = Anim_State.TurnRight;
                    }
                    break;
            }
        }

        public void CardStart(int CardNum, int StyleNum)
        {
            // Joins the two numbers as text, so CardNum 12 and StyleNum 3 give the sprite name
            // 123.
            SpriteName = CardNum.ToString() + StyleNum.ToString();
            m_State = Anim_State.TurnRight;
        }

        public void CardReset()
        {
            MySprite.spriteName = "140";
        }
    }
}
