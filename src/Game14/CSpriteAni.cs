/*
 * Extends NGUI's UISprite with tick-driven scale and alpha tweens. PlayScale and PlayAlpha record
 * start, target and duration. Each external Tick call then advances whichever tween is active by
 * one linear step until its duration is reached. Scale is applied uniformly to x and y through the
 * cached transform.
 */
using UnityEngine;

namespace Game14 {
public class CSpriteAni : UISprite
{
	#region spriteani
	Transform	m_Tm;

	[HideInInspector]
	public bool m_bScaling;
	
	Vector2		m_v2Scale;
	int m_iScaleTick;
	int m_iScaleDuration;
	float m_fBaseScale;
	float m_fTargetScale;

	[HideInInspector]
	public bool m_bAlpha;
	int m_iAlphaTick;
	int m_iAlphaDuration;
	float m_fFrom;
	float m_fTo;

	#endregion

	protected override void Awake()
	{
		base.Awake();
		
		m_Tm = transform;
	}

	public float GetScale()
	{
		return m_v2Scale.x;
	}
	
	public void SetScale(float fScale)
	{
		m_v2Scale.x = fScale;
		m_v2Scale.y = fScale;
		
		// Assigning a Vector2 to localScale sets z to 0.
		m_Tm.localScale = m_v2Scale;
	}
	
	public void PlayScale(float fTargetScale, int iDurationTick)
	{
		m_fTargetScale = fTargetScale;
		m_iScaleDuration = iDurationTick;
		m_iScaleTick = 0;
		
		// The tween starts from the last value set through SetScale, not from the transform's
		// actual scale.
		m_fBaseScale = GetScale();
		m_bScaling = true;
	}

	public void PlayAlpha(float from, float to, int iDurationTick)
	{
		m_fFrom = from;
		m_fTo = to;
		m_iAlphaDuration = iDurationTick;
		m_iAlphaTick = 0;

		m_bAlpha = true;
	}

	public void Tick()
	{
		if(m_bScaling)
		{
			UpdateScale();
		}

		if(m_bAlpha)
		{
			UpdateAlpha();
		}
	}
	
	void UpdateScale()
	{
		m_iScaleTick++;
		// Step k of n uses fraction k/n, so the target is reached on the nth Tick; 1.0 to 0.9 over
		// 5 ticks gives 0.98, 0.96, … 0.9. A duration of 0 makes the fraction infinite, which Lerp
		// clamps to the target.
		SetScale(Mathf.Lerp(m_fBaseScale, m_fTargetScale, (float)m_iScaleTick / (float)m_iScaleDuration));
		
		if(m_iScaleTick >= m_iScaleDuration)
			m_bScaling = false;
	}

	void UpdateAlpha()
	{
		m_iAlphaTick++;
		alpha = Mathf.Lerp(m_fFrom, m_fTo, (float)m_iAlphaTick / (float)m_iAlphaDuration);
		
		if(m_iAlphaTick >= m_iAlphaDuration)
			m_bAlpha = false;
	}
}
}
