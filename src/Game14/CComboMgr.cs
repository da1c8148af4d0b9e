/*
 * Plays a tick-driven combo popup. FadeIn sets the combo count and score digits and starts the
 * grow-in. Each Update then advances the four sprite animators by one tick and rotates the four
 * star transforms. At fixed tick counts it schedules overshoot, settle and shrink-out scales, then
 * stops the sequence. Reset hides everything at scale zero and halts the sequence.
 */
using UnityEngine;

namespace Game14 {
public class CComboMgr : MonoBehaviour {
	public CSpriteAni m_spCombo;
	public CSpriteAni m_spStarSet;
	public Transform[] m_aryTmStar;
	public CTexNumber m_Number;
	public CTexNumber m_Score;

	CSpriteAni m_spNumber;

	int m_iAniType;
	int m_iTickTime;

	// Use this for initialization
	void Awake () {

		// m_spNumber is the animator on the same object as m_Number, so Awake must run before
		// FadeIn or Update touch it.
		m_spNumber = m_Number.GetComponent<CSpriteAni>();

	}
	
	// Update is called once per frame
	void Update () {
		if(m_iAniType == 1)
		{
			m_aryTmStar[0].Rotate(0.0f, 0.0f, 5.0f);
			m_aryTmStar[1].Rotate(0.0f, 0.0f, 3.0f);
			m_aryTmStar[2].Rotate(0.0f, 0.0f, -3.0f);
			m_aryTmStar[3].Rotate(0.0f, 0.0f, -5.0f);
			
			m_spCombo.Tick();
			m_spStarSet.Tick();
			m_spNumber.Tick();
			m_Score.m_SpriteAni.Tick();
			
			// Timeline: FadeIn's 11-tick grow to 1.1, then 5 ticks down to 0.9, 4 ticks back to
			// 1.0, a hold until tick 38, 3 ticks to zero, and a stop at 43.
			if(m_iTickTime == 11)
			{
				m_spCombo.PlayScale(0.9f, 5);
				m_spNumber.PlayScale(0.9f, 5);
				m_Score.m_SpriteAni.PlayScale(0.9f, 5);
			}
			else if(m_iTickTime == 16)
			{
				m_spCombo.PlayScale(1.0f, 4);
				m_spNumber.PlayScale(1.0f, 4);
				m_Score.m_SpriteAni.PlayScale(1.0f, 4);
			}
			
			else if(m_iTickTime == 38)
			{
				m_spCombo.PlayScale(.0f, 3);
				m_spNumber.PlayScale(.0f, 3);
				m_spStarSet.PlayScale(.0f, 3);
				m_Score.m_SpriteAni.PlayScale(.0f, 3);
			}
			else if(m_iTickTime == 43)
			{
				// Returning here skips the increment, so m_iTickTime stays at 43 until the next
				// FadeIn resets it.
				m_iAniType = 0;
				return;
			}
			
			m_iTickTime++;
		}
	}

	public void FadeIn(int iNum, int iScore = 0)
	{
		m_Number.SetNumber(iNum);
		m_Score.SetNumber(iScore);
		m_spStarSet.PlayScale(1.0f, 8);
		m_spCombo.PlayScale(1.1f, 11);
		m_spNumber.PlayScale(1.1f, 11);
		m_Score.m_SpriteAni.PlayScale(1.1f, 11);
		m_iTickTime = 0;
		m_iAniType = 1;
	}

	public void Reset()
	{
		m_spStarSet.SetScale(0.0f);
		m_spCombo.SetScale(0.0f);
		m_spNumber.SetScale(0.0f);
		m_Score.m_SpriteAni.SetScale(0.0f);
		m_iAniType = 0;
	}
}
}
