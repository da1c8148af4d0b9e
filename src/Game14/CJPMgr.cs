/*
 * Runs the jackpot display as a state machine stepped once per Update by m_iJpStep. FadeIn picks
 * the gem texture and frame offset for the type, shows the amount and enters step 2. In step 2 the
 * remaining amount eases toward zero with SmoothDamp, and each drop is added to the shown total.
 * Step 3 blinks the label, plays the exit animation and calls Reset, which sets the step back to 0
 * so IsRun returns false.
 */
using UnityEngine;

namespace Game14 {
public class CJPMgr : MonoBehaviour {

	public Game14Main	m_Main;

	public GameObject	m_goJPEffect;
	public CUGUITexNumber	m_JPNum;
	public Material		m_maGems;
	public Texture2D[]		m_JPTex;
	public GameObject		m_goJPFrame;

	UILabel			m_txtJP;
	Animator 		m_aniJPEffect;

	int				m_iJpStep;
	int				m_iJPType;

	int iTickTime;
	int	m_iTotalNum;
	int m_iAddNum;
	
	Vector2		m_v2BaseJPFrame;

	#region Use Variables in Function
	int		iTemp;
	float	fTempNum;
	float	fVelocity;
	#endregion

	// Use this for initialization
	void Awake () {
		m_aniJPEffect = m_goJPEffect.GetComponent<Animator>();

		m_v2BaseJPFrame = m_goJPFrame.transform.localPosition;
	}

	public void Reset() {
		m_goJPEffect.SetActive( false);
		m_goJPFrame.SetActive( false);

		m_iJpStep = 0;
	}

	public void FadeIn( int iJPType, int iJPMoney, UILabel txtJP) {
		// Types past the end of the texture array are rejected here; negative types are not
		// checked.
		if( iJPType >= m_JPTex.Length) {
			Debug.Log("[CJPMgr] Error JPType");
			return;
		}

		m_txtJP = txtJP;
		m_iJPType = iJPType;
		m_maGems.mainTexture = m_JPTex[m_iJPType];
		m_goJPEffect.SetActive( true);

		//--- 전광판에서 보석 종류에   따라서 스프라이트 바꿔줌
		m_goJPFrame.transform.localPosition = new Vector2( m_v2BaseJPFrame.x, m_v2BaseJPFrame.y - m_iJPType * 91);
		m_goJPFrame.SetActive( true);

		iTickTime = 0;
		m_iTotalNum		
			= 0;
		m_iAddNum = iJPMoney;
		m_txtJP.text = iJPMoney.ToString();
		fTempNum = m_iAddNum;
		fVelocity = 0f;
		// Going straight to step 2 bypasses UpdateStart's 18-tick delay.
		m_iJpStep = 2;

		//BGM-16
		m_Main.PlaySound_BG(16, true);
		m_Main.PlaySound( 15);
	}

	public bool IsRun() {
		return m_iJpStep != 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch( m_iJpStep) {
		case 1		: UpdateStart();		break;
		case 2		: UpdateAddNum();		break;
		case 3		: UpdateFadeOut();		break;
		}
	}

	void UpdateStart() {
		if( iTickTime > 18) {
			m_iJpStep = 2;	
		} else {
			iTickTime++;
		}
	}

	void UpdateAddNum() {
		iTemp = m_iAddNum;
		// SmoothDamp with a 0.75 s smooth time pulls fTempNum toward zero. Because of flooring,
		// the remainder reaches 0 once fTempNum drops below 1, which ends this step.
		fTempNum = Mathf.SmoothDamp( fTempNum, 0f, ref fVelocity, 0.75f);
		m_iAddNum = Mathf.FloorToInt( fTempNum);

		// Each frame's drop is added to the displayed total, so 1000 falling to 940 adds 60.
		if( iTemp > m_iAddNum) {
			m_iTotalNum += (iTemp - m_iAddNum);
		}

		m_JPNum.SetNumber( m_iTotalNum);;	

		if( m_iAddNum == 0) {		
			m_Main.StopSound_BG();

			iTickTime = 0;
			m_iJpStep = 3;
		}
	}

	void UpdateFadeOut() {
		if( iTickTime < 60) {
			// For ticks 0..59 the label is hidden at 0, 20 and 40 and shown at 10, 30 and 50,
			// giving three blinks.
			switch( iTickTime % 20) {
			case 0		: 	m_txtJP.alpha = 0f;		break;
			case 10		: 	m_txtJP.alpha = 1f;		break;
			}
		} else if( iTickTime == 60) {					
			m_aniJPEffect.Play( "jackpot_back");
		} else if( iTickTime == 80) {
			// Returning skips the increment; Reset has already ended the machine at step 0.
			Reset();
			return;
		}

		iTickTime++;
	}
}
}
