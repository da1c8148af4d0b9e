using UnityEngine;

namespace Public
{
    /// <summary>
    /// Sprite button that broadcasts through Messenger using EventNamePrefix plus "Button_Click",
    /// "Button_KeepPress" or "Button_StopPress"; a prefix "Spin" gives "SpinButton_Click".
    /// Listeners must take as many string arguments as PassEventType says; others are not called.
    /// </summary>
    public class SimpleButton : MonoBehaviour
    {
        // the type of event
        public enum EVENT_TYPE
        {
            /// <summary>
            /// Each member's numeric value is the number of Parameter entries passed, 0 to 3.
            /// </summary>
            WITHOUT_PARAMETER,
            WITH_ONE_PARAMETER,
            WITH_TWO_PARAMETER,
            WITH_THREE_PARAMETER
        };

        public EVENT_TYPE PassEventType;

        // the sprite of different status
        public Sprite NormalSprite;
        public Sprite HoverSprite;
        public Sprite PressedSprite;
        public Sprite DisableSprite;
        public string disableEvent;
        public string enableEvent;

        // the prefix of all event name
        public string EventNamePrefix;
        // the passed parameters
        public string[] Parameter;
        // threshold of keeping press the button
        public float PressThrohold = 1f;

        // events that would fire
        private string clickEvent;
        private string keepPressEvent;
        private string StopPressEvent;
        // render object
        private SpriteRenderer spRender;

        // control the status
        private bool mousePressed;
        private bool pressEventRaised;
        private float pressTime;

        private void Awake()
        {
            // check if collider2D component existing between objects
            if (gameObject.GetComponent<BoxCollider2D>() == null)
            {
                // The OnMouse callbacks only fire for objects that have a collider.
                gameObject.AddComponent<BoxCollider2D>();
            }
            // if prefix is none, assign it to the object name
            if (string.IsNullOrEmpty(EventNamePrefix))
            {
                EventNamePrefix = gameObject.name;
            }
            // initialized events that would fire
            clickEvent = "Button_Click";
            keepPressEvent = "Button_KeepPress";
            StopPressEvent = "Button_StopPress";
            // flags
            mousePressed = false;
            pressEventRaised = false;
            // to change the sprite
            spRender = GetComponent<SpriteRenderer>();
            // Needs a SpriteRenderer. The sprite it shows at start becomes the normal sprite,
            // overriding the inspector value.
            NormalSprite = spRender.sprite;
            if (HoverSprite == null)
            {
                HoverSprite = NormalSprite;
            }
            // set the default threshold to 0.2 second
            if (PressThrohold == 0)
            {
                PressThrohold = 0.2f;
            }

            pressTime = 0;

            int paramNumber = (int)PassEventType;
            // if the length of the parameters not equals to passing parameters, resize it
            if (paramNumber > Parameter.Length)
            {
                // Grows the array to the needed length. A longer array is kept, and its extra
                // entries are never sent.
                var tmp = new string[(int)PassEventType];
                Parameter.CopyTo(tmp, 0);
                Parameter = tmp;
            }

            // if some parameter is none, assign it to the object name
            for (var i = 0; i < paramNumber; i++)
                if (Parameter[i] == null || Parameter[i] == string.Empty)
                {
                    Parameter[i] = gameObject.name;
                }


            // 增加globalEvent 開啟與關閉
            Messenger.AddListener(enableEvent, OnEnable);
            // Both enableEvent and disableEvent must be set, since a null event name throws.
            // Broadcasting them calls OnEnable/OnDisable directly, switching collider and sprite
            // without changing the active state.
            Messenger.AddListener(disableEvent, OnDisable);
        }

        private void OnMouseDown()
        {
            spRender.sprite = PressedSprite;
            mousePressed = true;
        }

        private void OnMouseUp()
        {
            spRender.sprite = NormalSprite;
            mousePressed = false;
            pressTime = 0;

            // A press that passed the threshold ends with StopPress and never also sends Click.
            if (pressEventRaised)
            {
                // broadcast stop press event
                BrocastEvent(EventNamePrefix + StopPressEvent);
                pressEventRaised = false;
            }
            else
            {
                // broadcast click event
                BrocastEvent(EventNamePrefix + clickEvent);
            }
        }

        private void OnMouseOver()
        {
            if (!mousePressed)
            {
                spRender.sprite = HoverSprite;
            }
        }

        private void OnMouseExit()
        {
            spRender.sprite = NormalSprite;
        }

        private void OnEnable()
        {
            GetComponent<Collider2D>().enabled = true;
            spRender.sprite = NormalSprite;
        }

        private void OnDisable()
        {
            GetComponent<Collider2D>().enabled = false;
            spRender.sprite = DisableSprite;
        }

        private void Update()
        {
            // if it's pressed
            if (mousePressed)
            {
                // add press time when it's pressed
                pressTime += Time.deltaTime;
                // when exceed the threshold, broadcast keep press event
                if ((pressTime > PressThrohold) && (!pressEventRaised))
                {
                    // Fires once per press; pressEventRaised is only cleared on mouse up.
                    BrocastEvent(EventNamePrefix + keepPressEvent);
                    pressEventRaised = true;
                }
            }
        }

        /// <summary>
        ///     broadcast the event with different number of parameters
        /// </summary>
        private void BrocastEvent(string eventName)
        {
            switch (PassEventType)
            {
                case EVENT_TYPE.WITHOUT_PARAMETER:
                    Messenger.Broadcast(eventName);
                    break;
                case EVENT_TYPE.WITH_ONE_PARAMETER:
                    Messenger.Broadcast(eventName, Parameter[0]);
                    break;
                case EVENT_TYPE.WITH_TWO_PARAMETER:
                    Messenger.Broadcast(eventName, Parameter[0], Parameter[1]);
                    break;
                case EVENT_TYPE.WITH_THREE_PARAMETER:
                    Messenger.Broadcast(eventName, Parameter[0], Parameter[1], Parameter[2]);
                    break;
            }
        }
    }
}
