/*
 * Shows a win panel with a score. FadeIn grows the container from zero scale while fading it in
 * over the same frame count, and writes the score into the sprite number. FadeOut reverses the
 * scale and fade. Awake starts the panel hidden.
 */
using UnityEngine;

public class CWinShowMgr : MonoBehaviour {
	public UIWidget m_container;
	public CSpriteNumber m_Number;
	public void FadeIn(int iDurationTick, int iScore, CWidgetTween.OnTweenEnd funEnd = null) {
		CWidgetTween.PlayScale(m_container, 0f, 1f, iDurationTick);
		CWidgetTween.PlayAlpha(m_container, 0f, 1f, iDurationTick, funEnd);
		m_Number.SetNumber(iScore);
	}

	public void FadeOut(int iDurationTick, CWidgetTween.OnTweenEnd funEnd = null) {
		// FadeOut is skipped unless the container is fully opaque, such as mid fade-in or already
		// hidden; funEnd is then never called.
		if (m_container.alpha != 1f) {
			return;
		}
		CWidgetTween.PlayScale(m_container, 1f, 0f, iDurationTick);
		CWidgetTween.PlayAlpha(m_container, 1f, 0f, iDurationTick, funEnd);
	}

	public void SetVisible(bool bShow) {
		m_container.alpha = bShow ? 1 : 0;
	}
	void Awake() {
		SetVisible(false);
	}
}
