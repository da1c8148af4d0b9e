/*
 * Runs frame-counted alpha and uniform-scale tweens on a UI widget. The static PlayAlpha and
 * PlayScale find or attach this component on the widget's object and forward to the instance
 * methods. Those methods store the endpoints, reset a tick counter and raise a play flag. Update
 * then advances each active tween by one tick per frame, lerping by tick/duration. The alpha and
 * scale tweens run independently and can overlap, but only the alpha tween reports its end through
 * a callback.
 */
using UnityEngine;

public class CWidgetTween : MonoBehaviour {
	public delegate void OnTweenEnd(GameObject obj);

	private UIWidget m_Widget;
	private Transform m_Transform;

	private bool m_bPlayAlpha;
	private float m_from;
	private float m_to;
	/// <summary>
	/// Durations and ticks count Update calls (frames), not seconds.
	/// </summary>
	private int m_iAlphaDuration;
	private int m_iAlphaTick;
	private bool m_bPlayScale;
	private Vector2 m_v2Scale;
	private int m_iScaleTick;
	private int m_iScaleDuration;
	private float m_fBaseScale;
	private float m_fTargetScale;
	private OnTweenEnd onAlphaEnd;
	private OnTweenEnd onScaleEnd;

	public static void PlayAlpha(UIWidget widget, float from, float to, int iDurationTick, OnTweenEnd funOnAlphaEnd = null) {
		CWidgetTween widgetTween = widget.GetComponent<CWidgetTween>();
		if (widgetTween == null) {
			widgetTween = widget.gameObject.AddComponent<CWidgetTween>();
		}
		widgetTween.PlayAlpha(from, to, iDurationTick, funOnAlphaEnd);
	}
	/// <summary>
	/// Calling again restarts from the new start value and replaces any pending callback; the old
	/// callback is then never fired.
	/// </summary>
	public void PlayAlpha(float from, float to, int iDurationTick, OnTweenEnd funOnAlphaEnd = null) {
		m_from = from;
		m_to = to;
		m_iAlphaDuration = iDurationTick;
		m_iAlphaTick = 0;
		m_bPlayAlpha = true;
		onAlphaEnd = funOnAlphaEnd;
	}
	
	public static void PlayScale(UIWidget widget, float fScaleFrom, float fScaleTo, int iDurationTick) {
		CWidgetTween widgetTween = widget.GetComponent<CWidgetTween>();
		if (widgetTween == null) {
			widgetTween = widget.gameObject.AddComponent<CWidgetTween>();
		}
		widgetTween.PlayScale(fScaleFrom, fScaleTo, iDurationTick);
	}
	public void PlayScale(float fScaleFrom, float fScaleTo, int iDurationTick) {
		m_fBaseScale = fScaleFrom;
		m_fTargetScale = fScaleTo;
		m_iScaleDuration = iDurationTick;
		m_iScaleTick = 0;
		m_bPlayScale = true;
	}
	void Awake () {
		m_Widget = GetComponent<UIWidget>();
		
		// A UIWidget is added if missing so that the alpha tween has something to write to.
		if (m_Widget == null) {
			m_Widget = gameObject.AddComponent<UIWidget>();
		}
		m_Transform = transform;
	}
	void Update () {

		if (m_bPlayAlpha) {
			UpdateAlpha();
		}
		if(m_bPlayScale) {
			UpdateScale();
		}
	}
	private void UpdateAlpha() {
		++m_iAlphaTick;

		// The tick is incremented before the lerp, so the first frame already moves off the start
		// value. Example: duration 10 gives 0.1 at tick 1 and exactly the target at tick 10.
		m_Widget.alpha = Mathf.Lerp(m_from, m_to, (float)m_iAlphaTick / m_iAlphaDuration);
		if (m_iAlphaTick >= m_iAlphaDuration) {
			m_bPlayAlpha = false;
			if (onAlphaEnd != null) {
				// The flag is cleared before the callback runs, so the callback may start a new
				// alpha tween on this object.
				onAlphaEnd(this.gameObject);
			}
		}
	}
	private void UpdateScale() {
		++m_iScaleTick;
		SetScale(Mathf.Lerp(m_fBaseScale, m_fTargetScale, (float)m_iScaleTick / m_iScaleDuration));
		if (m_iScaleTick >= m_iScaleDuration) {
			m_bPlayScale = false;
		}
	}
	private void SetScale(float fScale) {
		// m_v2Scale is a Vector2, so the implicit conversion to localScale sets z to 0.
		m_v2Scale.x = fScale;
		m_v2Scale.y = fScale;
		m_Transform.localScale = m_v2Scale;
	}
}
