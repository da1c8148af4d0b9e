/*
 * Opens a game detail panel and loads a help prefab into it, closing the help again on a second
 * click. `Start` caches the panel, and `OnGameDetailClick` shows it. When no help is held,
 * `setInfoBg(true)` asks `BundleLoader` for the prefab. `onHelpLoaded` then parents it under the
 * panel, stores its `GameHelp` in `helpObj` and wires the page and close callbacks. `helpObj` is
 * the shared state: null means no help is attached.
 */
using System;
using Public;
using UnityEngine;

namespace Game32
{
	public class Game32Detail : MonoBehaviour
	{
		private Transform outsidePanel;

		private GameObject gameDetail;

		private GameHelp helpObj;

		private void Start()
		{
			// `Start` must run before any click, because `OnGameDetailClick` and `OnbtnCloseClick`
			// use `gameDetail` without a null check.
			this.outsidePanel = base.gameObject.transform.FindChild("OutsidePanel");
			this.gameDetail = this.outsidePanel.FindChild("GameDetail").gameObject;
		}

		public void OnGameDetailClick()
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(37), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			this.gameDetail.SetActive(true);
			if (this.helpObj == null)
			{
				this.setInfoBg(true);
			}
			else
			{
				this.setInfoBg(false);
			}
		}

		public void setInfoBg(bool b)
		{
			if (b)
			{
				// `helpObj` is set only in `onHelpLoaded`, so this check stops a reload only once
				// the help is attached.
				if (this.helpObj == null)
				{
				    BundleLoader.Create("Game32Help", onHelpLoaded, true, true);
				}
			}
			else if (this.helpObj != null)
			{
				// The field is cleared after `clickClose` so that the next detail click loads the
				// help afresh.
				this.helpObj.clickClose(this.helpObj.gameObject);
				this.helpObj = null;
			}
		}

		public void SetClickClose()
		{
			this.setInfoBg(false);
		}

		private void onHelpLoaded(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			try
			{
				// If `gameDetail` or the `GameHelp` component is missing, this returns and leaves
				// `go` loaded but unparented or unwired; only an exception destroys it.
				if (this.gameDetail == null)
				{
					return;
				}
				// The object is parented first, then its local scale and position are reset, so it
				// sits at the panel origin at unit scale.
				go.transform.parent = this.gameDetail.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				this.helpObj = go.GetComponent<GameHelp>();
				if (this.helpObj == null)
				{
					return;
				}
                this.helpObj.onClickLeft = new UIEventListener.VoidDelegate(this.OnChangePageClick);
                this.helpObj.onClickRight = new UIEventListener.VoidDelegate(this.OnChangePageClick);
                this.helpObj.onClickClose = new UIEventListener.VoidDelegate(this.OnbtnCloseClick);
			}
			catch (Exception ex)
			{
				Debug.Log("Exception Message = " + ex.Message);
				UnityEngine.Object.Destroy(go);
			}
		}

		private void OnChangePageClick(GameObject obj)
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(34), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		private void OnbtnCloseClick(GameObject obj)
		{
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(34), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			this.gameDetail.SetActive(false);
			// `helpObj` is cleared first, so the following `setInfoBg(false)` does nothing and
			// `clickClose` is not called from here.
			this.helpObj = null;
			this.setInfoBg(false);
		}
	}
}
