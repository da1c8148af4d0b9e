/*
 * Animates an info sprite panel using a height tween on a background sprite and an alpha tween on
 * the info sprite. `ShowPlayer` and `ShowBanker` map two point values to a sprite name held in
 * `spriteNameSwitchTo`. `ShowPlayer` then calls `Show`: the background grows from 0 to the info
 * height over 0.24 s, the info fades in after that delay, and the sprite is swapped immediately.
 * `ShowBanker` calls `Switch`, which only fades out; `onSwitchTo` later applies the pending sprite
 * and fades it back in. `Hide` reverses `Show`, and `onHide` disables the background once its
 * height reaches 0.
 */
using System;
using UnityEngine;

namespace Solvovia
{
	public class AddCardInfo : MonoBehaviour
	{
		public UISprite info;

		public TweenHeight background;

		public TweenAlpha alpha;

		private UISprite m_sprBG;

		private string spriteNameSwitchTo;
	    
		private void Awake()
		{
			// Awake needs this path to exist and be active in the scene; otherwise `Find` yields
			// null and `GetComponent` throws.
			this.m_sprBG = GameObject.Find("Game/GameControl/word1").GetComponent<UISprite>();
		}

		public void Start()
		{
			this.background.gameObject.GetComponent<UISprite>().enabled = false;
			this.info.alpha = 0f;
			// The info sprite is made pixel perfect before its height is copied, so `word1` takes
			// the sprite's native height.
			this.info.MakePixelPerfect();
			this.info.transform.localPosition = Vector3.zero;
			this.m_sprBG.height = this.info.height;
		}

		public void init()
		{
			this.background.gameObject.GetComponent<UISprite>().enabled = false;
			this.info.alpha = 0f;
		}

		public void Show()
		{
			// Showing is skipped only when a pending name equals the current sprite; with no
			// pending name, the open animation still plays.
			if (!string.IsNullOrEmpty(this.spriteNameSwitchTo) && this.info.spriteName.Equals(this.spriteNameSwitchTo))
			{
				return;
			}
			this.background.gameObject.GetComponent<UISprite>().enabled = true;
			this.background.from = 0;
			this.background.to = this.info.height;
			this.background.duration = 0.24f;
			this.background.ResetToBeginning();
			this.background.PlayForward();
			this.alpha.from = 0f;
			this.alpha.to = 1f;
			this.alpha.duration = 0.1f;
			this.alpha.delay = 0.24f;
			this.alpha.ResetToBeginning();
			this.alpha.PlayForward();
			// The swap happens after the tweens restart at alpha 0, so with the 0.24 s delay the
			// new sprite appears hidden and then fades in.
			if (!string.IsNullOrEmpty(this.spriteNameSwitchTo))
			{
				this.info.spriteName = this.spriteNameSwitchTo;
				this.spriteNameSwitchTo = null;
			}
		}

		public void Hide()
		{
			// A disabled background means the panel is already closed, so no collapse is played
			// from the empty state.
			if (!this.background.gameObject.GetComponent<UISprite>().enabled)
			{
				return;
			}
			this.background.gameObject.GetComponent<UISprite>().enabled = true;
			this.alpha.from = 1f;
			this.alpha.to = 0f;
			this.alpha.duration = 0.1f;
			this.alpha.ResetToBeginning();
			this.alpha.PlayForward();
			// The collapse waits 0.1 s for the fade, and the pending name is dropped so that a
			// later `onSwitchTo` does nothing.
			this.background.from = this.info.height;
			this.background.to = 0;
			this.background.delay = 0.1f;
			this.background.duration = 0.24f;
			this.background.ResetToBeginning();
			this.background.PlayForward();
			this.spriteNameSwitchTo = null;
		}

		public void onHide(int toHeight)
		{
			// Only a target of 0, as at the end of `Hide`, disables the background; `Show`'s
			// target is the info height.
			if (toHeight == 0)
			{
				this.background.gameObject.GetComponent<UISprite>().enabled = false;
			}
		}

		public void Switch()
		{
			if (!string.IsNullOrEmpty(this.spriteNameSwitchTo) && this.info.spriteName.Equals(this.spriteNameSwitchTo))
			{
				return;
			}
			this.background.gameObject.GetComponent<UISprite>().enabled = true;
			this.alpha.from = 1f;
			this.alpha.to = 0f;
			this.alpha.duration = 0.17f;
			this.alpha.ResetToBeginning();
			this.alpha.PlayForward();
		}

		/// <summary>
		/// Without a pending name this returns early, leaving the info at alpha 0 after `Switch`.
		/// </summary>
		public void onSwitchTo()
		{
			if (string.IsNullOrEmpty(this.spriteNameSwitchTo))
			{
				return;
			}
			this.info.spriteName = this.spriteNameSwitchTo;
			this.spriteNameSwitchTo = null;
			this.alpha.from = 0f;
			this.alpha.to = 1f;
			this.alpha.duration = 0.17f;
			this.alpha.ResetToBeginning();
			this.alpha.PlayForward();
		}

		public void ShowBanker(int bankerP, int playerThirdP)
		{
			// Every integer `bankerP` is covered, so a name is always set. Values up to 2, 7, and
			// 8 or more are fixed; 3 to 6 depend on `playerThirdP`. For example, `bankerP` 4 with
			// `playerThirdP` 9 gives "w12_08", and with 5 gives "w12_09".
			if (bankerP <= 2)
			{
				this.spriteNameSwitchTo = "w12_05";
			}
			else if (bankerP == 3)
			{
				if (playerThirdP == 8)
				{
					this.spriteNameSwitchTo = "w12_07";
				}
				else
				{
					this.spriteNameSwitchTo = "w12_06";
				}
			}
			else if (bankerP == 4)
			{
				if (playerThirdP == 0 || playerThirdP == 1 || playerThirdP == 8 || playerThirdP == 9)
				{
					this.spriteNameSwitchTo = "w12_08";
				}
				else
				{
					this.spriteNameSwitchTo = "w12_09";
				}
			}
			else if (bankerP == 5)
			{
				if (playerThirdP == 0 || playerThirdP == 1 || playerThirdP == 2 || playerThirdP == 3 || playerThirdP == 8 || playerThirdP == 9)
				{
					this.spriteNameSwitchTo = "w12_11";
				}
				else
				{
					this.spriteNameSwitchTo = "w12_10";
				}
			}
			else if (bankerP == 6)
			{
				if (playerThirdP == 6 || playerThirdP == 7)
				{
					this.spriteNameSwitchTo = "w12_12";
				}
				else
				{
					this.spriteNameSwitchTo = "w12_13";
				}
			}
			else if (bankerP == 7)
			{
				this.spriteNameSwitchTo = "w12_14";
			}
			else if (bankerP >= 8)
			{
				this.spriteNameSwitchTo = "w12_04";
			}
			this.Switch();
		}

		public void ShowPlayer(int playerP, int bankerP)
		{
			// A value of 8 or more on either side wins first. Otherwise `playerP` up to 5 gives
			// "w12_01", and 6 or 7 splits on `bankerP`: `playerP` 6 with `bankerP` 7 gives
			// "w12_03".
			if (playerP >= 8 || bankerP >= 8)
			{
				this.spriteNameSwitchTo = "w12_04";
			}
			else if (playerP <= 5)
			{
				this.spriteNameSwitchTo = "w12_01";
			}
			else if (playerP <= 7)
			{
				if (bankerP >= 6 && bankerP <= 7)
				{
					this.spriteNameSwitchTo = "w12_03";
				}
				else
				{
					this.spriteNameSwitchTo = "w12_02";
				}
			}
			this.Show();
		}
	}
}
