/*
 * A score label driven by external tick() calls rather than Update, with two timed effects:
 * FlashScore blinks the label, and RunScore drains its value into Lobby.BasicInfo.Money. setStep
 * resets the tick counter, and isRun reports any step other than Idle.
 */
using UnityEngine;

namespace Game04
{
	public class CTxtScore : MonoBehaviour
	{
		public UILabel m_label;
        public AudioClip m_soundScore;

        public int _text
        {
            get
            {
                return int.Parse(m_label.text);
            }
            set
            {
                m_label.text = value.ToString();
            }
        }

		// 跑分
		enum enuStep
		{
			Idle,
			FlashScore,
			RunScore,
		};

		enuStep m_eStep = enuStep.Idle;

		int m_iTickTimes; // 當做步進用
		int m_iIdleTime = 5;
		int m_iPlayTime = 50;
		

		void Awake()
		{
			m_label = gameObject.GetComponent<UILabel>();

			_text = 0;
		}
		
		void Start()
		{

		}

		void setStep(enuStep eStep)
		{
			m_eStep = eStep;

			m_iTickTimes = 0;

			switch(m_eStep)
			{
			case enuStep.Idle:
				break;

                case enuStep.FlashScore:
                    break;

                case enuStep.RunScore:
                    break;
                    
            }
		}
		public void tick()
		{
			switch( m_eStep )
			{
			case enuStep.Idle:
				break;

            case enuStep.FlashScore:
				if ( m_iTickTimes <= m_iPlayTime && m_iTickTimes > 0 && m_iTickTimes % m_iIdleTime == 0)
					m_label.enabled = !m_label.enabled;

				// Past the play time, a hidden label steps the counter back one interval so it
				// toggles visible again before Idle; e.g. with interval 15 and time 50 it hides at
				// 45, drops from 51 to 36, and shows again at 45.
				if ( m_iTickTimes > m_iPlayTime)
				{
					if ( m_label.enabled == false)
						m_iTickTimes -= m_iIdleTime;
					else
						setStep(enuStep.Idle);
				}
				else
					m_iTickTimes++;

				break;
                    
			case enuStep.RunScore:
                    
				int iMoney = _text;
				// Each tick keeps the truncated 80% and credits the rest, e.g. 100 becomes 80
				// (+20) and then 64 (+16); truncation drives small values to 0, since 1 becomes 0.
				_text= (int)((iMoney)*0.8);

				if ( XMain.instance.lobby == null )
					return;

				Lobby.BasicInfo.Money += (iMoney-_text);
				
				if ( _text == 0 )
					setStep(enuStep.Idle);
				break;
			}
		    
		    
		}

		public bool isRun()
		{
			if ( m_eStep == enuStep.Idle )
				return false;

			return true;
		}
			
		public void playFlashScore(int iIdleTime , int iPlayTime)
		{
			m_iIdleTime = iIdleTime;
			m_iPlayTime = iPlayTime;
			setStep(enuStep.FlashScore);
		}


		public void playRunScore()
		{
			setStep(enuStep.RunScore);
		}
	}
}
