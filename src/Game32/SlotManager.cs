/*
 * Drives one slot object: a frame effect and an upper and a lower picture, each of which has a
 * `UISprite` and a `GSpriteAniCtrl`. The constructor caches these children. Later calls either set
 * sprite names of the form "icon" + value + "_1" directly or queue a new atlas and sprite on an
 * animator by setting `NextAtlas`, `NextSprite` and `bNeedChange`. Which pictures `SetInitSprite`
 * resets depends on `Game32Main.GetInstance.currentSlotState`. Callers poll `IsAnimationEnd`,
 * which watches only the upper animator.
 */
using System;
using UnityEngine;

namespace Game32
{
	public class SlotManager
	{
		private GameObject slotObj;

		private GameObject greenFrameEffect;

		private GameObject uppic;

		private GameObject downpic;

		private GSpriteAniCtrl uppicAniCtrl;

		private GSpriteAniCtrl downpicAniCtrl;

		private GSpriteAniCtrl frameAniCtrl;

		private UISprite uppicSprite;

		private UISprite downpicSprite;

        private string explosionEffectSprite = "skull_1";
        
		/// <summary>
		/// If a child named "greenframeEffect", "uppic" or "downpic" is missing, `FindChild` yields
		/// null and reading `.gameObject` throws a `NullReferenceException`.
		/// </summary>
		public SlotManager(GameObject obj, int id)
		{
			this.slotObj = obj;
			GameObject gameObject = this.slotObj.transform.FindChild("greenframeEffect").gameObject;
			this.greenFrameEffect = gameObject;
			this.uppic = this.slotObj.transform.FindChild("uppic").gameObject;
			this.downpic = this.slotObj.transform.FindChild("downpic").gameObject;
			this.uppicAniCtrl = this.slotObj.transform.FindChild("uppic").GetComponent<GSpriteAniCtrl>();
			this.downpicAniCtrl = this.slotObj.transform.FindChild("downpic").GetComponent<GSpriteAniCtrl>();
			this.frameAniCtrl = this.greenFrameEffect.GetComponent<GSpriteAniCtrl>();
			this.uppicSprite = this.uppic.GetComponent<UISprite>();
			this.downpicSprite = this.downpic.GetComponent<UISprite>();
		}

		/// <summary>
		/// `oriField` is shifted down by one, so `oriField` 3 gives "icon2_1". The downpic state
		/// resets only the lower picture, the uppic state resets both, and any other state changes
		/// nothing.
		/// </summary>
		public void SetInitSprite(int oriField)
		{
			this.uppic = this.slotObj.transform.FindChild("uppic").gameObject;
			this.downpic = this.slotObj.transform.FindChild("downpic").gameObject;
			if (Game32Main.GetInstance.currentSlotState == Game32Main.SlotState.downpic)
			{
				this.downpic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1).ToString() + "_1";
			}
			else if (Game32Main.GetInstance.currentSlotState == Game32Main.SlotState.uppic)
			{
				this.uppic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1).ToString() + "_1";
				this.downpic.GetComponent<UISprite>().spriteName = "icon" + (oriField - 1).ToString() + "_1";
			}
		}

		public void SetGreenFrameEffect(bool isShow)
		{
			this.greenFrameEffect.SetActive(isShow);
			this.frameAniCtrl.bPlayOnce = isShow;
		}

		/// <summary>
		/// An upper sprite whose name contains "icon0", such as "icon0_1", plays twice; every other
		/// sprite plays once.
		/// </summary>
		public void SetSlotAni(bool isShow)
		{
			if (this.uppic.GetComponent<UISprite>().spriteName.Contains("icon0"))
			{
				this.uppicAniCtrl.nPlayTimes = 2;
			}
			else
			{
				this.uppicAniCtrl.nPlayTimes = 1;
			}
			this.uppicAniCtrl.enabled = true;
			this.uppicAniCtrl.bPlayOnce = isShow;
		}

		public void SetSlotAniSpecial(bool isShow)
		{
			this.downpicAniCtrl.enabled = true;
			this.downpicAniCtrl.bPlayOnce = isShow;
		}

		/// <summary>
		/// Only the upper animator is checked, so the lower animation started by
		/// `SetSlotAniSpecial` is not waited on.
		/// </summary>
		public bool IsAnimationEnd()
		{
			return this.uppicAniCtrl.bIsPlayEnd;
		}

		/// <summary>
		/// This switches the upper animator prefix to "frame_" and shows `explosionEffectSprite`
		/// from the given atlas; `OnRevertResult` sets the prefix back to "icon".
		/// </summary>
		public void SetGreenExplosionEffect(UIAtlas atlas)
		{
			this.uppicAniCtrl.mPrefix = "frame_";
			this.uppicSprite.atlas = atlas;
			this.uppicSprite.spriteName = this.explosionEffectSprite;
		}

		/// <summary>
		/// A result of "0" plays at 20 fps and any other result at 15. The new sprite is queued on
		/// the animator through `bNeedChange` rather than written to the sprite here.
		/// </summary>
		public void OnRevertResult(string result, UIAtlas atlas)
		{
			if (result == "0")
			{
				this.uppicAniCtrl.mFPS = 20;
			}
			else
			{
				this.uppicAniCtrl.mFPS = 15;
			}
			this.uppicAniCtrl.mPrefix = "icon";
			this.uppicAniCtrl.NextAtlas = atlas;
			this.uppicAniCtrl.NextSprite = "icon" + result + "_1";
			this.uppicAniCtrl.bNeedChange = true;
		}

		/// <summary>
		/// Unlike `OnRevertResult`, this writes the lower sprite name at once as well as queuing
		/// it, and leaves `mFPS` unchanged.
		/// </summary>
		public void OnMarryResult(string result, UIAtlas atlas)
		{
			this.downpicSprite.spriteName = "icon" + result + "_1";
			this.downpicAniCtrl.mPrefix = "icon";
			this.downpicAniCtrl.NextAtlas = atlas;
			this.downpicAniCtrl.NextSprite = "icon" + result + "_1";
			this.downpicAniCtrl.bNeedChange = true;
		}

		public void SetIcon0()
		{
			this.downpicSprite.spriteName = "icon0_1";
		}

		public void SetSlotActive(bool isShow)
		{
			this.slotObj.SetActive(isShow);
		}
	}
}
