/*
 * Shows the round banner and the game-over sprite on a per-frame tick counter. FadeIn places the
 * round number, shifting the banner left by digit count, and starts sequence 1. In it the score
 * grows, overshoots and settles, "round_back" plays at tick 41, the score shrinks from tick 56,
 * and everything hides at tick 75. GameOver starts sequence 2, a three-step scale bounce lasting
 * 21 ticks. The round effect object appears only when a banner animation event reaches
 * OnRoundEffect.
 */
using UnityEngine;

namespace Game14 {
public class CRoundMgr : MonoBehaviour {

	public CTexNumber m_Score;
	public CSpriteAni m_spGameOver;
	public CUGUITexNumber m_RoundNumber;
	public GameObject m_goRound;
	public GameObject m_goRoundEffect;

	Animator	m_aniRound;

	int m_iAniType;
	int m_iTickTime;

	Vector3 m_v3RoundPos;

	#region monobehaviour func
	void Awake () 
	{
		m_aniRound = m_goRound.GetComponent<Animator>();
		// Every animation event on the banner object routes to OnRoundEffect.
		m_goRound.GetComponent<CAniEventListener>().m_funAniEvent += new CAniEventListener.FUNDEF_AniEvent(OnRoundEffect);
		m_v3RoundPos = m_goRound.transform.localPosition;
	}

	void Update () 
	{
		if(m_iAniType == 1)
		{
			m_Score.m_SpriteAni.Tick();
			
			if(m_iTickTime == 11)
			{
				m_Score.m_SpriteAni.PlayScale(0.9f, 5);
			}
			else if(m_iTickTime == 16)
			{
				m_Score.m_SpriteAni.PlayScale(1.0f, 4);
			}
			
			else if(m_iTickTime == 41)
			{
				m_aniRound.Play("round_back");
			}
			else if(m_iTickTime == 56)
			{
				m_Score.m_SpriteAni.PlayScale(.0f, 8);
			}
			else if(m_iTickTime == 75)
			{
				m_goRound.SetActive(false);
				m_goRoundEffect.SetActive(false);
				m_iAniType = 0;
				return;
			}
			
			m_iTickTime++;
		}
		else if(m_iAniType == 2)
		{
			m_spGameOver.Tick();
			
			// Scales to 1.2 over 11 ticks, then 1.0 over 5 and 1.1 over 4. At tick 21 the sequence
			// stops and the sprite stays at 1.1.
			if(m_iTickTime == 0)
			{
				m_spGameOver.PlayScale(1.2f, 11);
			}
			else if(m_iTickTime == 11)
			{
				m_spGameOver.PlayScale(1.0f, 5);
			}
			else if(m_iTickTime == 16)
			{
				m_spGameOver.PlayScale(1.1f, 4);
			}
			if(m_iTickTime >= 21)
			{
				m_iAniType = 0;
				return;
			}
			
			m_iTickTime++;
		}
	}

	#endregion

	public void FadeIn(int iNum, int iScore = 0)
	{
		// len is the digit count minus one. With 3 digits, len is 2: the banner moves left by 2 ×
		// 0.25 × 0.625 × 0.5 = 0.15625 and the number sits at x 0.5.
		int len = iNum.ToString().Length - 1;
		m_goRound.transform.localPosition = new Vector3(m_v3RoundPos.x - len * 0.25f * 0.625f * 0.5f,m_v3RoundPos.y,m_v3RoundPos.z);
		m_RoundNumber.transform.localPosition = new Vector3(len * 0.25f, 0.1f, 0);
		m_RoundNumber.SetNumber(iNum);
		m_Score.SetNumber(iScore);
		m_goRound.SetActive(true);
		m_Score.m_SpriteAni.PlayScale(1.1f, 11);
		m_iTickTime = 0;
		m_iAniType = 1;
	}

	public void Reset()
	{
		m_goRoundEffect.SetActive(false);
		m_goRound.SetActive(false);
		m_Score.m_SpriteAni.SetScale(0.0f);
		m_iAniType = 0;
		m_spGameOver.SetScale(0.0f);
	}

	public void GameOver()
	{
		m_iTickTime = 0;
		m_iAniType = 2;
	}

	void OnRoundEffect(string str)
	{
		m_goRoundEffect.SetActive(true);
	}
}
}
