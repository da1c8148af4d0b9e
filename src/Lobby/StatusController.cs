/*
 * Toggles a group of objects from one UIButton. Start records the button's normal and pressed
 * sprites, registers the click handler and forces the off state. Each toggle swaps the normal
 * sprite and sets every controlled object's active flag to match.
 */
using UnityEngine;
namespace Lobby
{
    public class StatusController : MonoBehaviour
    {
        public UIButton toogleButton;
        public GameObject[] ControlledObject;
        protected bool mActive;
        public bool activeStatus
        {
            get
            {
                return mActive;
            }
        }
        protected string mInactiveSpriteName;
        protected string mActiveSpriteName;
        void Start()
        {
            mInactiveSpriteName = toogleButton.normalSprite;
            mActiveSpriteName = toogleButton.pressedSprite;
            // EventDelegate binds to the method by its name, so renaming toogleStatus silently
            // breaks the click.
            toogleButton.onClick.Add(new EventDelegate(this, "toogleStatus"));
            toogle(false);
        }
        void Update()
        {
        }
        public void toogleStatus()
        {
            toogle(!mActive);
        }
        public void toogle(bool bActive)
        {
            if (bActive)
            {
                toogleButton.normalSprite = mActiveSpriteName;
            }
            else
            {
                toogleButton.normalSprite = mInactiveSpriteName;
            }
            foreach (GameObject go in ControlledObject)
            {
                go.SetActive(bActive);
            }
            mActive = bActive;
        }
    }
}
