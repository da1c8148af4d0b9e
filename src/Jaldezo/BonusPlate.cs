using UnityEngine;

namespace Jaldezo
{
    // The bonus screen: the pins spin to the outer sector and the inner multiplier, then the controller goes on
    public class BonusPlate : MonoBehaviour
    {
        public GameControler grandmom;
        public RotatePin outerPin;
        public RotatePin innerPin;
        public UILabel levelLabel;
        public UILabel topRoundLabel;
        public AudioClip rollingSound;
        public AudioSource rollingbg;
        public int topRoundData;
        public int outerCount = 10;
        public int innerCount = 10;
        public int m_iLevel = 1;

        /// <summary>
        /// 0 is idle and 1 is waiting for both pins to stop. counter counts the frames at rest.
        /// </summary>
        private int status;
        private int counter;

        /// <summary>
        /// The pins jump to 0 without spinning, and level 1 is shown.
        /// </summary>
        public void reset()
        {
            status = 0;
            counter = 0;
            changeLevel(1);
            outerPin.directRotateTo(0);
            innerPin.directRotateTo(0);
            if (topRoundLabel != null)
                topRoundLabel.text = topRoundData.ToString();
        }

        public void playOneScene(int outSide, int inSide, int level)
        {
            changeLevel(level);
            rollingbg = SoundPlayer.PlaySound(rollingSound, true); // the wheel rolls until the pin stops
            // Sector index to degrees: with 10 sectors, outSide 3 gives 3 * 360 / 10 = 108.
            outerPin.startRotate(outSide * 360f / outerCount);
            innerPin.startRotate(inSide * 360f / innerCount);
            counter = 0;
            status = 1;
        }

        public void changeLevel(int level)
        {
            m_iLevel = level;
            if (levelLabel != null)
                levelLabel.text = level.ToString();
        }

        void Update()
        {
            if (status != 1 || outerPin.getCurrentStatus() != 0 || innerPin.getCurrentStatus() != 0)
                return;
            // both pins rest: show the sector a moment, then hand back
            if (++counter == 30)
            {
                status = 0;
                grandmom.callBackBonusEnded();
            }
        }
    }
}
