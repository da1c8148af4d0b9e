/*
 * Moves one pooled chip sprite toward a target with Vector3.SmoothDamp each frame and fades it
 * once it is close. It then calls the finish callback and returns itself to its ChipAnimationMag
 * pool. init must run before playFly, which uses the cached sprite and transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvovia
{
	public class ChipAnimation : MonoBehaviour
	{
		private ChipAnimationMag m_Mother;
		UISprite m_Sprite;
		private Transform m_transChip;
		private Vector3 m_posTarget;
		private float m_fSmoothTime = 0.1f;
		private Vector3 m_velovity = Vector3.zero; 
		private bool m_bPlayFly = false;
		/// <summary>
		/// Called at most once per flight, with the bet area index and chip value given to playFly.
		/// </summary>
		private ChipAnimationMag.voidFlyFinished m_voidFlyFinished = null;
		private int m_nBetAreaIndex = 0;
		private int m_nSelectChipValue = 0;
		private bool m_bFlyToWin = false;

		public void init(ChipAnimationMag mother)
		{
			m_Mother = mother ;
			m_transChip = transform;
			m_Sprite = m_transChip.GetComponent<UISprite>();		
			m_Sprite.alpha = 0f;
		}
        void Update()
		{
			if (m_bPlayFly)
			{
				if (m_bFlyToWin)
				{
					// Win flights fade within 0.2 units and use a 0.3 s smooth time; other flights
					// fade within 0.3 units at 0.1 s. Alpha drops 0.2 a frame, so a chip vanishes
					// about five frames after entering range.
					if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.2f)
					{
						m_Sprite.alpha -= 0.2f;
						if (m_Sprite.alpha <= 0f)
						{
                            finished();
                        }
					}
				}
                else
                {
                    if (Vector3.Distance(m_transChip.position, m_posTarget) < 0.3f)
                    {
                        m_Sprite.alpha -= 0.2f;
                        if (m_Sprite.alpha <= 0f)
                        {
                            finished();
                        }
                    }
                }
				m_transChip.position = Vector3.SmoothDamp(m_transChip.position, m_posTarget, ref m_velovity, m_fSmoothTime);
			}
		}

		public void playFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, ChipAnimationMag.voidFlyFinished flyFinished = null)
		{
			m_nBetAreaIndex = betAreaIndex;
			m_nSelectChipValue = chipValue;

			// Any other chip value keeps the previous sprite name.
			if (chipValue == 500)
				m_Sprite.spriteName = "chip_s1";
			else if (chipValue == 1000)
				m_Sprite.spriteName = "chip_s2";
			else if (chipValue == 5000)
				m_Sprite.spriteName = "chip_s3";
			else if (chipValue == 10000)
				m_Sprite.spriteName = "chip_s4";
            
			m_transChip.position = init;
			m_posTarget = target;
			m_Sprite.alpha = 1.0f;
			m_fSmoothTime = flyToWin ? 0.3f : 0.1f;
			m_bFlyToWin = flyToWin;
			m_bPlayFly = true;
			m_voidFlyFinished = flyFinished;
		}

		/// <summary>
		/// Only an active flight is returned to the pool, so repeated stops do not enqueue the chip
		/// twice. The callback is not called here.
		/// </summary>
		public void stop()
        {
            if (m_bPlayFly)
                recovery();
        }

		private void recovery()
		{
			m_Sprite.alpha = 0;
			m_bPlayFly = false;
			m_Mother.recovery(gameObject);

		}

		/// <summary>
		/// The callback runs before recovery, while the chip is still in the manager's active list.
		/// </summary>
		private void finished()
		{
            if (m_bPlayFly)
            {
                if (m_voidFlyFinished != null)
                {
                    m_voidFlyFinished(m_nBetAreaIndex, m_nSelectChipValue);
                    m_voidFlyFinished = null;
                }
                recovery();
            }
		}
	}
}
