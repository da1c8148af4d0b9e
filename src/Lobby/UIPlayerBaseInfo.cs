/*
 * Player info panel in the lobby: SetPlayerBaseInfo fills level, name, money, position, channel,
 * platform and an avatar, and the Update methods change single fields later. The avatar kind
 * follows Info.Gender: 0 and 1 show boy or girl, 3 and 4 show ios or android, and 2 or 5 show a
 * Facebook or Twitter photo looked up by nick; until the photo arrives a placeholder sprite shows
 * and Update polls each frame. For those accounts the info button opens the profile page, or for
 * the local player sends a request to flip the share setting, which RcvShareFacebookInfo applies.
 * Language code 18 builds extra labels on first use.
 */
using System;
using UnityEngine;

namespace Lobby
{
	public class UIPlayerBaseInfo : MonoBehaviour
	{
		public UIButton m_FbInfoBtn;

		public UILabel m_Lv;

		public UILabel m_Pos;

		public UILabel m_Money;

		public UILabel m_TypeLb;

		public UILabel m_Platform;

		public UILabel m_PlayerName;

		public UILabel m_ChannelName;

		public UISprite m_Rank;

		public UISprite m_Gender;

		public UITexture m_FacebookPhoto;

		public UISprite m_FriendTip;

		private string m_FacebookID = string.Empty;

		/// <summary>
		/// Set when a Facebook or Twitter photo was not yet available; Update polls while it is
		/// true.
		/// </summary>
		private bool m_bWatitForUpdateFBPhoto;

		/// <summary>
		/// Share flag from the server: 0 and 1 pick the button look in SetFbInfoBtnStatus, other
		/// values leave the button as it was.
		/// </summary>
		private byte m_closeFBInfo;

		/// <summary>
		/// Avatar kind of the shown player; 5 makes the info button open a Twitter page instead of
		/// Facebook.
		/// </summary>
		private int m_infoGender;

		private GameObject labSafetyDegree;

		private GameObject SilverMoney;

		private UILabel labSilveraMoney;

		public GameObject FBIDPrefab;

		public GameObject SafetyDegreePrefab;

		private void Start()
		{
			this.m_PlayerName.overflowMethod = UILabel.Overflow.ShrinkContent;
		}

		/// <summary>
		/// Lays the panel out again for language code 18 and adds safety, silver-money and FB ID
		/// labels; SetPlayerBaseInfo calls it only while labSilveraMoney is null and then writes to
		/// that label, so this method must set it.
		/// </summary>
		private void MLGUIInitFor18()
		{
			if (Utility.RentetiaUtility.languageCode != 18)
			{
				return;
			}
			this.m_Money.color = Color.yellow;
			UISprite component = base.gameObject.GetComponent<UISprite>();
			component.height = 504;
			this.m_PlayerName.width = 214;
			this.m_PlayerName.height = 43;
			this.m_PlayerName.transform.localPosition = new Vector2(110f, -213.4f);
			this.m_PlayerName.alignment = NGUIText.Alignment.Center;
			GameObject gameObject = this.m_PlayerName.transform.Find("picDivideDown").gameObject;
			gameObject.transform.localPosition = new Vector2(0f, -24f);
			if (this.SafetyDegreePrefab == null)
			{
				UIMsgBox.Show("SafetyDegreePrefab == null", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			}
			else
			{
				this.labSafetyDegree = (UnityEngine.Object.Instantiate(this.SafetyDegreePrefab) as GameObject);
				this.labSafetyDegree.name = "SafetyDegree";
				this.labSafetyDegree.transform.parent = base.gameObject.transform;
				this.labSafetyDegree.transform.localPosition = new Vector2(110f, -256f);
				this.labSafetyDegree.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
				this.labSafetyDegree.transform.localScale = Vector3.one;
				UILabel component2 = this.labSafetyDegree.GetComponent<UILabel>();
				component2.text = "Safety Degree 0";
			}
			this.m_Money.transform.localPosition = new Vector2(110f, -290f);
			// The clone is taken after m_Money has been moved, so it copies the recolored label
			// and is then placed below it.
			this.SilverMoney = (UnityEngine.Object.Instantiate(this.m_Money.gameObject) as GameObject);
			this.SilverMoney.name = "SilverMoney";
			this.SilverMoney.transform.parent = base.gameObject.transform;
			this.SilverMoney.transform.localPosition = new Vector2(110f, -336f);
			this.SilverMoney.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			this.SilverMoney.transform.localScale = Vector3.one;
			this.labSilveraMoney = this.SilverMoney.GetComponent<UILabel>();
			this.labSilveraMoney.color = Color.white;
			GameObject gameObject2 = base.gameObject.transform.Find("PlatformCaption").gameObject;
			gameObject2.transform.localPosition = new Vector2(-141f, -657f);
			GameObject gameObject3 = base.gameObject.transform.Find("SpritePlatform").gameObject;
			gameObject3.transform.localPosition = new Vector2(112f, -694f);
			GameObject gameObject4 = base.gameObject.transform.Find("SpritePosition").gameObject;
			gameObject4.transform.localPosition = new Vector2(112f, -376f);
			GameObject gameObject5 = base.gameObject.transform.Find("SpriteChannel").gameObject;
			gameObject5.transform.localPosition = new Vector2(112f, -447f);
			GameObject gameObject6 = base.gameObject.transform.Find("ChannelNameCaption").gameObject;
			gameObject6.transform.localPosition = new Vector2(110f, -451f);
			GameObject gameObject7 = base.gameObject.transform.Find("PosCaption").gameObject;
			gameObject7.transform.localPosition = new Vector2(110f, -380f);
			if (this.FBIDPrefab == null)
			{
				UIMsgBox.Show("FBIDPrefab == null", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			}
			else
			{
				GameObject gameObject8 = UnityEngine.Object.Instantiate(this.FBIDPrefab) as GameObject;
				gameObject8.name = "FBID";
				gameObject8.transform.parent = base.gameObject.transform;
				gameObject8.transform.localPosition = new Vector2(110f, -170f);
				gameObject8.transform.localScale = Vector3.one;
				UILabel component3 = gameObject8.GetComponent<UILabel>();
				// The FB ID label shows the local user's Facebook ID only for Facebook logins, and
				// is blank otherwise.
				if (MainService.loginType == MainService.LoginType.LoginByFB)
				{
					component3.text = FB.UserId;
				}
				else
				{
					component3.text = string.Empty;
				}
				component3.width = 220;
				component3.height = 30;
				GameObject gameObject9 = gameObject8.transform.Find("picDivideDown").gameObject;
				gameObject9.transform.localPosition = new Vector2(0f, -12f);
			}
		}

		private void Update()
		{
			if (this.m_bWatitForUpdateFBPhoto)
			{
				// Looks up by the name currently displayed; each call asks the picture cache
				// again, which restarts a download that failed, until a texture comes back.
				this.m_FacebookPhoto.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(this.m_PlayerName.text);
				if (this.m_FacebookPhoto.mainTexture != null)
				{
					this.m_bWatitForUpdateFBPhoto = false;
					NGUITools.SetActive(this.m_Gender.gameObject, false);
					NGUITools.SetActive(this.m_FacebookPhoto.gameObject, true);
				}
			}
		}

		public void OnDestory()
		{
			XMain.instance.lobby.basicInfo.onSelfPhotoUpdated = null;
		}

		private void SetFbInfoBtnStatus(bool bSelf, int Gender)
		{
			// Flag 0 shows the active Facebook or Twitter sprite and enables the button for
			// everyone; flag 1 shows the off sprite and enables it only for the local player, who
			// can switch it back.
			if (this.m_closeFBInfo == 0)
			{
				this.m_FbInfoBtn.normalSprite = "btn_fb1";
				if (Gender == 5)
				{
					this.m_FbInfoBtn.normalSprite = "btn_twitter1";
				}
				this.m_FbInfoBtn.isEnabled = true;
			}
			else if (this.m_closeFBInfo == 1)
			{
				this.m_FbInfoBtn.normalSprite = "btn_fb_un";
				if (Gender == 5)
				{
					this.m_FbInfoBtn.normalSprite = "btn_twitter_un";
				}
				this.m_FbInfoBtn.isEnabled = bSelf;
			}
		}

		private void SetRank(int Lv)
		{
			// GetRankLv returns -1 when there is no rank for the level, which shows rank_n;
			// otherwise e.g. rank 3 shows rank_3.
			int rankLv = XMain.instance.lobby.GetRankLv(Lv);
			if (rankLv == -1)
			{
				this.m_Rank.spriteName = "rank_n";
			}
			else
			{
				this.m_Rank.spriteName = "rank_" + rankLv;
			}
		}

		public void UpdateChannelName(string PlayerName, string ChannelName)
		{
			// Ignored unless the update is for the player the panel currently shows.
			if (this.m_PlayerName.text.Equals(PlayerName))
			{
				this.m_ChannelName.text = ChannelName;
			}
		}

		public void UpdateLv(int Lv)
		{
			this.m_Lv.text = Lv.ToString();
			this.SetRank(Lv);
		}

		public void UpdateMoney(int Money)
		{
			this.m_Money.text = Money.ToString();
		}

		public void UpdateTip()
		{
			NGUITools.SetActive(this.m_FriendTip.gameObject, true);
			// A friend shows the friend sprite, a blocked player shows friend2, and anyone else
			// hides the tip.
			if (XMain.instance.lobby.IsFriendPlayer(this.m_PlayerName.text))
			{
				this.m_FriendTip.spriteName = "friend";
			}
			else if (XMain.instance.lobby.IsBlockPlayer(this.m_PlayerName.text))
			{
				this.m_FriendTip.spriteName = "friend2";
			}
			else
			{
				NGUITools.SetActive(this.m_FriendTip.gameObject, false);
			}
		}

		public void OnFbInfoBtnClick()
		{
			bool flag = BasicInfo.playerName.Equals(this.m_PlayerName.text);
			if (flag)
			{
				// For the local player the message's last byte is the opposite of the current
				// flag; m_closeFBInfo is not changed here but later from Data[2] in
				// RcvShareFacebookInfo.
				if (this.m_closeFBInfo == 0)
				{
					XMain.instance.send(new byte[]
					{
						0,
						28,
						1
					});
				}
				else
				{
					XMain.instance.send(new byte[]
					{
						0,
						28,
						0
					});
				}
			}
			else if (this.m_infoGender == 5)
			{
				Debug.Log("http://twitter.com/" + this.m_FacebookID);
				Application.OpenURL("http://twitter.com/" + this.m_FacebookID);
			}
			else
			{
				// Other players' profiles open in the browser, built from the ID stored by
				// SetPlayerBaseInfo.
				Application.OpenURL("http://www.facebook.com/app_scoped_user_id/" + this.m_FacebookID);
			}
		}

		public bool RcvShareFacebookInfo(ref byte[] Data)
		{
			// Replies while the panel shows someone else are accepted but change nothing; the
			// method returns true in every case.
			bool flag = BasicInfo.playerName.Equals(this.m_PlayerName.text);
			if (!flag)
			{
				return true;
			}
			this.m_closeFBInfo = Data[2];
			// The button sprite follows the local player's own account kind from basicInfo.
			this.SetFbInfoBtnStatus(true, XMain.instance.lobby.basicInfo.Gender);
			return true;
		}

		public void SetPlayerBaseInfo(ref PlayerBaseInfo Info)
		{
			// True when the panel shows the local player; it decides the button state and the type
			// label below.
			bool flag = BasicInfo.playerName.Equals(Info.PlayerName);
			this.m_Lv.text = Info.Lv.ToString();
			this.m_PlayerName.text = Info.PlayerName;
			this.m_Money.text = Info.Money.ToString();
			this.m_Pos.text = XMain.instance.lobby.GetNameByPosition(Info.Pos);
			this.m_ChannelName.text = Info.ChannelName;
			// On first use with language 18 the extra labels are built, then the silver money is
			// written into them.
			if (Utility.RentetiaUtility.languageCode == 18)
			{
				if (this.labSilveraMoney == null)
				{
					this.MLGUIInitFor18();
				}
				this.labSilveraMoney.text = Info.silverMoney.ToString();
			}
			this.SetRank(Info.Lv);
			// Only the last decimal digit of Platform picks the label; e.g. 14 shows message
			// 25005, and digits other than 3 to 6 fall back to the same text as 3.
			switch (Info.Platform % 10)
			{
			case 3:
				this.m_Platform.text = Utility.RentetiaUtility.GetSystemMsg(25004);
				break;
			case 4:
				this.m_Platform.text = Utility.RentetiaUtility.GetSystemMsg(25005);
				break;
			case 5:
				this.m_Platform.text = Utility.RentetiaUtility.GetSystemMsg(25006);
				break;
			case 6:
				this.m_Platform.text = Utility.RentetiaUtility.GetSystemMsg(25762);
				break;
			default:
				this.m_Platform.text = Utility.RentetiaUtility.GetSystemMsg(25004);
				break;
			}
			// Both avatar objects are hidden first so the switch shows one of them for Gender 0 to
			// 5; other values leave both hidden.
			NGUITools.SetActive(this.m_Gender.gameObject, false);
			NGUITools.SetActive(this.m_FacebookPhoto.gameObject, false);
			this.UpdateTip();
			this.m_infoGender = (int)Info.Gender;
			switch (Info.Gender)
			{
			case 0:
			case 1:
				// With language 18, kinds 0 and 1 both show the android sprite.
				if (Utility.RentetiaUtility.languageCode == 18)
				{
					this.m_Gender.spriteName = "android";
				}
				else
				{
					this.m_Gender.spriteName = ((Info.Gender != 0) ? "girl" : "boy");
				}
				NGUITools.SetActive(this.m_Gender.gameObject, true);
				break;
			case 2:
				this.m_FacebookID = Info.FacebookID;
				// A cached photo is shown at once; otherwise the fb sprite stands in and Update
				// keeps polling by nick.
				this.m_FacebookPhoto.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(Info.PlayerName);
				if (this.m_FacebookPhoto.mainTexture == null)
				{
					this.m_Gender.spriteName = "fb";
					this.m_bWatitForUpdateFBPhoto = true;
					NGUITools.SetActive(this.m_Gender.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(this.m_FacebookPhoto.gameObject, true);
				}
				break;
			case 3:
			case 4:
				this.m_Gender.spriteName = ((Info.Gender != 3) ? "android" : "ios");
				NGUITools.SetActive(this.m_Gender.gameObject, true);
				break;
			case 5:
				this.m_FacebookID = Info.FacebookID;
				this.m_FacebookPhoto.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(Info.PlayerName);
				if (this.m_FacebookPhoto.mainTexture == null)
				{
					this.m_Gender.spriteName = "twitter";
					this.m_bWatitForUpdateFBPhoto = true;
					NGUITools.SetActive(this.m_Gender.gameObject, true);
				}
				else
				{
					NGUITools.SetActive(this.m_FacebookPhoto.gameObject, true);
				}
				break;
			}
			// The share flag must be stored before SetFbInfoBtnStatus reads it; the button itself
			// is visible only for Facebook or Twitter accounts.
			this.m_closeFBInfo = Info.m_CloseInfo;
			bool flag2 = Info.Gender == 2 || Info.Gender == 5;
			if (flag2)
			{
				this.SetFbInfoBtnStatus(flag, (int)Info.Gender);
			}
			NGUITools.SetActive(this.m_FbInfoBtn.gameObject, flag2);
			// Message 21142 labels the local player's own panel and 21152 anyone else's.
			this.m_TypeLb.text = ((!flag) ? Utility.RentetiaUtility.GetSystemMsg(21152) : Utility.RentetiaUtility.GetSystemMsg(21142));
			this.m_Gender.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}

		/// <summary>
		/// Loads the shown player's photo through UITextureWithUserPhoto, adding that component if
		/// absent, and clears the gender sprite name once the callback reports success.
		/// </summary>
		private void loadSelfPhoto()
		{
			Public.UITextureWithUserPhoto uITextureWithUserPhoto = this.m_FacebookPhoto.gameObject.GetComponent<Public.UITextureWithUserPhoto>();
			if (uITextureWithUserPhoto == null)
			{
				uITextureWithUserPhoto = this.m_FacebookPhoto.gameObject.AddComponent<Public.UITextureWithUserPhoto>();
			}
			if (uITextureWithUserPhoto == null)
			{
				return;
			}
			this.m_FacebookPhoto.gameObject.SetActive(true);
			uITextureWithUserPhoto.onPicLoaded = delegate(bool isLoaded)
			{
				if (isLoaded)
				{
					this.m_Gender.spriteName = string.Empty;
				}
			};
			uITextureWithUserPhoto.LoadPhoto(this.m_PlayerName.text);
		}
	}
}
