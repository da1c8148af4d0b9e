/*
 * Drives the lobby settings panel. Awake copies the saved values from XMain.instance.localSetting
 * into the sliders, toggle sprites and popup lists, localizes the list entries and wires the click
 * handlers. Each handler writes the new choice straight back into localSetting and applies it to
 * the music player, sound player, marquees or chat display, and close() then persists everything
 * with localSetting.Save(). The toggles keep no separate bool: the current sprite name is the
 * state, and a click flips it. lockUI greys out and disables the music controls whenever music
 * changes are not allowed.
 */
using Communication;
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Lobby
{
    public class SoundPanel : MonoBehaviour
    {
        public UIPopupList musicList;

        public UISlider musicSlider;

        public UISlider soundSlider;

        public UISprite gameShake;

        public UISprite handShake;

        public UISprite marquee;

        public UISprite marqueeType1;

        public UISprite marqueeType2;

        public UISprite marqueeType3;

        public GameObject nodeChatDuration;

        public GameObject nodeMarqueeTypes;

        public UIPopupList chatList;

        public GameObject btnLogout;

        public GameObject btnVerifyID;

        /// <summary>
        /// This flag is set at the end of Awake, and the next onMusicVolumeChanged call clears it
        /// and returns without storing or applying the volume.
        /// </summary>
        private bool avoidFirstMusicVolumnChanged;

        /// <summary>
        /// Only one panel is tracked. Instance is assigned near the end of Awake, so it stays null
        /// while Awake is still running, and OnDestroy on any instance clears it.
        /// </summary>
        private static SoundPanel mInstance;

        public static SoundPanel Instance { get { return mInstance; } }

        void Awake()
        {
            // sound setting
            musicSlider.value = XMain.instance.localSetting.musicVolume;
            soundSlider.value = XMain.instance.localSetting.soundVolume;

            // click object
            SetGameShake(XMain.instance.localSetting.gameShake);
            // The Set* calls only choose sprites from the saved flags, and the listeners
            // registered below turn later clicks back into flag changes.
            SetHandShake(XMain.instance.localSetting.handShake);
            SetMarquee(XMain.instance.localSetting.marquee);
            SetMarqueeType(XMain.instance.localSetting.marquee1, marqueeType1);
            SetMarqueeType(XMain.instance.localSetting.marquee2, marqueeType2);
            SetMarqueeType(XMain.instance.localSetting.marquee3, marqueeType3);
            UIEventListener.Get(gameShake.gameObject).onClick = onClickGameShake;
            UIEventListener.Get(handShake.gameObject).onClick = onClickHandShake;
            UIEventListener.Get(marquee.gameObject).onClick = onClickMarquee;
            UIEventListener.Get(marqueeType1.gameObject).onClick = onClickMarqueeType1;
            UIEventListener.Get(marqueeType2.gameObject).onClick = onClickMarqueeType2;
            UIEventListener.Get(marqueeType3.gameObject).onClick = onClickMarqueeType3;
            UIEventListener.Get(btnLogout).onClick = XMain.instance.onClickLogout;
            UIEventListener.Get(btnVerifyID).onClick = onClickVerifyID;

            // 對話氣泡
            for (int i = 0; i < chatList.items.Count; ++i)
            {
                // An entry that is not an integer parses as 0, so it is replaced by
                // GetSystemMsg(0). Entries are overwritten in place, so after this loop the items
                // hold display text, not ids.
                int temp = 0;
                int.TryParse(chatList.items[i], out temp);
                chatList.items[i] = Utility.RentetiaUtility.GetSystemMsg(temp);
            }
            int chatIndex = XMain.instance.localSetting.chatIndex;
            // A saved index out of range leaves the list unchanged. The child-0 label is set by
            // hand alongside value so the visible text matches; for example, chatIndex 2 with
            // three items shows items[2].
            if (chatIndex >= 0 && chatIndex < chatList.items.Count)
            {
                chatList.transform.GetChild(0).GetComponent<UILabel>().text = chatList.items[chatIndex];
                chatList.value = chatList.items[chatIndex];
            }

            for (int i = 0; i < musicList.items.Count; ++i)
            {
                // Unlike the chat list, each music entry is passed to GetSystemMsg as the raw
                // string without being parsed.
                musicList.items[i] = Utility.RentetiaUtility.GetSystemMsg(musicList.items[i]);
            }
            // music list
            int musicIndex = XMain.instance.localSetting.musicIndex;
            if (musicIndex >= 0 && musicIndex < musicList.items.Count)
            {
                musicList.transform.GetChild(0).GetComponent<UILabel>().text = musicList.items[musicIndex];
                musicList.value = musicList.items[musicIndex];
            }

            // This flag is raised only after the sliders and lists are filled, so exactly one
            // following music-volume callback is skipped.
            avoidFirstMusicVolumnChanged = true;

            mInstance = this;

            // Each time the panel awakes, the chat-duration node starts visible and the
            // marquee-type node starts hidden.
            nodeChatDuration.SetActive(true);
            nodeMarqueeTypes.SetActive(false);
        }

        void OnEnable()
        {
            // The check runs on every enable, so the button reflects the current login type and
            // PlayerPrefs value each time the panel is shown.
            checkVerifiedIdUI();
        }

        void OnDestroy()
        {
            mInstance = null;
        }

        public void open()
        {
            this.gameObject.SetActive(true);
        }

        public void close()
        {
            // Open popups are closed first so they do not stay on screen. This Save call is the
            // only place in this class where settings are persisted.
            chatList.CloseSelf();
            musicList.CloseSelf();

            XMain.instance.localSetting.Save();
            this.gameObject.SetActive(false);
        }

        public void onClickBack()
        {
            // Going back goes through the launch bar's option handler rather than close(). If the
            // lobby or the launch bar is missing, nothing happens.
            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
                XMain.instance.lobby.launchBar.onClickOption(null);
        }

        public void onSelectMusic()
        {
            if (musicList == null) return;

            int index = 0;

            // The index is found by matching the shown value against the localized items, and if
            // nothing matches, index ends equal to items.Count. For example, items {A, B, C} with
            // value B give index 1.
            foreach (string item in musicList.items)
            {
                if (item == musicList.value) break;
                ++index;
            }

            // A selection that arrives while the panel is inactive still runs the search above but
            // changes neither localSetting nor the player.
            if (!this.gameObject.activeSelf) return;
            if (musicList == null) return;

            XMain.instance.localSetting.musicIndex = index;

            MusicPlayer.Play(index);

            // Index 0 plays once, and every other index loops.
            if (index == 0)
                MusicPlayer.loop = false;
            else
                MusicPlayer.loop = true;
        }

        /// <summary>
        ///  遊戲過程中，不開放音樂切換
        /// </summary>
        public void enableMusicSetting()
        {
            lockUI(false);
        }

        public void disableMusicSetting()
        {
            lockUI(true);
        }

        private void lockUI(bool locked)
        {
            // Disabling this component only stops its own Unity callbacks. The controls themselves
            // are blocked by the collider changes below.
            base.enabled = !locked;

            if ( XMain.instance.lobby == null ) return;
            if (XMain.instance.lobby.panelSound == null) return;
            if ( musicSlider == null ) return;
            if ( musicSlider.transform == null ) return;
            // The slider needs at least two children: child 0 is tinted, and child 1 carries the
            // UIButton and BoxCollider. With fewer children, only the enabled flag above changes.
            if ( musicSlider.transform.childCount < 2 ) return;


            UISprite label = musicSlider.transform.GetChild(0).GetComponent<UISprite>();
            if (label != null)
            {
                label.color = locked ? Color.gray : Color.white;
            }

            UIButton btn = musicSlider.transform.GetChild(1).GetComponent<UIButton>();
            if (btn != null)
            {
                btn.defaultColor = locked ? Color.gray : Color.white;
                btn.hover = locked ? Color.gray : Color.white ;
                btn.pressed = locked ? Color.gray : Color.white ;
            }

            BoxCollider col = musicSlider.transform.GetChild(1).GetComponent<BoxCollider>();
            if (col != null)
            {
                col.enabled = locked ? false : true;
            }

            BoxCollider col2 = musicSlider.GetComponent<BoxCollider>();
            if (col2 != null)
            {
                col2.enabled = locked ? false : true;
            }

            // The music popup must have at least two children, a UILabel first and a UISprite
            // second, because they are read by index without a count check.
            BoxCollider col3 = musicList.GetComponent<BoxCollider>();
            if (col3 != null)
            {
                col3.enabled = locked ? false : true;
            }

            UILabel label2 = musicList.transform.GetChild(0).GetComponent<UILabel>();
            if (label2 != null)
            {
                label2.color = locked ? Color.gray : Color.white;
            }

            UISprite sprite = musicList.transform.GetChild(1).GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.color = locked ? Color.gray : Color.white;
            }

            // remove unused assets
            if (!locked)
            {
                // Unused assets are unloaded only when the controls are unlocked, never when they
                // are locked.
                Resources.UnloadUnusedAssets();
            }
        }

        public void onMusicVolumeChanged()
        {
            // avoid before enabled but has value
            if (avoidFirstMusicVolumnChanged)
            {
                avoidFirstMusicVolumnChanged = false;
                return;
            }
            
            if (musicSlider == null)
                return;

            // The volume is stored in localSetting and applied at once, but it is written out only
            // when close() calls Save.
            XMain.instance.localSetting.musicVolume = musicSlider.value;

            SoundPlayer.SetMusicVolumn(musicSlider.value);
        }

        public void onSoundVolumeChanged()
        {
            if (soundSlider == null)
                return;
            XMain.instance.localSetting.soundVolume = soundSlider.value;

            SoundPlayer.SetSoundVolumn(soundSlider.value);
        }

        public void onClickGameShake(GameObject go)
        {
            // The new flag is true exactly when the sprite currently shows bt_off, so each click
            // flips the setting and the sprite then follows it.
            XMain.instance.localSetting.gameShake = gameShake.spriteName.Equals("bt_off");
            SetGameShake(XMain.instance.localSetting.gameShake);
        }

        public void onClickHandShake(GameObject go)
        {
            XMain.instance.localSetting.handShake = handShake.spriteName.Equals("bt_off");
            SetHandShake(XMain.instance.localSetting.handShake);
        }

        public void onClickMarquee(GameObject go)
        {
            XMain.instance.localSetting.marquee = marquee.spriteName.Equals("bt_off");
            SetMarquee(XMain.instance.localSetting.marquee);
            // The lottery marquee is always hidden first and is shown again only when marquees are
            // on and the lobby is under lottery.
            XMain.instance.lobby.marquees.gameObject.SetActive(XMain.instance.localSetting.marquee);
            XMain.instance.lobby.marqueesLottery.gameObject.SetActive(false);
            if (XMain.instance.localSetting.marquee && XMain.instance.lobby.isUnderLottery )
            {
                XMain.instance.lobby.marqueesLottery.gameObject.SetActive(true);
            }
        }

        public void onClickMarqueeType1(GameObject go)
        {
            // The type toggles use btn_show and btn_unshow instead of bt_on and bt_off. Turning
            // type 1 off removes normal marquees from the lottery marquee, while type 2 removes
            // them from the regular marquee.
            XMain.instance.localSetting.marquee1 = marqueeType1.spriteName.Equals("btn_unshow");
            SetMarqueeType(XMain.instance.localSetting.marquee1, marqueeType1);
            if (!XMain.instance.localSetting.marquee1)
            {
                XMain.instance.lobby.marqueesLottery.removeNormalMarquee();
            }
        }
        public void onClickMarqueeType2(GameObject go)
        {
            XMain.instance.localSetting.marquee2 = marqueeType2.spriteName.Equals("btn_unshow");
            SetMarqueeType(XMain.instance.localSetting.marquee2, marqueeType2);
            if (!XMain.instance.localSetting.marquee2)
            {
                XMain.instance.lobby.marquees.removeNormalMarquee();
            }
        }

        public void onClickMarqueeType3(GameObject go)
        {
            XMain.instance.localSetting.marquee3 = marqueeType3.spriteName.Equals("btn_unshow");
            SetMarqueeType(XMain.instance.localSetting.marquee3, marqueeType3);
            if (!XMain.instance.localSetting.marquee3)
            {
                // Turning type 3 off removes chat marquees from the regular marquee.
                XMain.instance.lobby.marquees.removeChatMarquee();
            }
        }

        public void onSelectChat()
        {
            if (chatList == null)
                return;

            int index = 0;

            // This uses the same index search as onSelectMusic, with no active-panel check, so it
            // updates localSetting even while the panel is hidden.
            foreach (string item in chatList.items)
            {
                if (item == chatList.value)
                    break;

                ++index;
            }

            if (chatList == null)
                return;
            XMain.instance.localSetting.chatIndex = index;
            // setchat
            JSNewsShowFast.instance.SetOpen(XMain.instance.localSetting.chatValue);
        }

        public void SetGameShake(bool a_enabled)
        {
            gameShake.spriteName = a_enabled ? "bt_on" : "bt_off";
        }

        public void SetHandShake(bool a_enabled)
        {
            handShake.spriteName = a_enabled ? "bt_on" : "bt_off";
        }

        public void SetMarquee(bool a_enabled)
        {
            marquee.spriteName = a_enabled ? "bt_on" : "bt_off";

            // Every sprite change plays the on/off sound when the lobby's sound player exists, and
            // that includes the calls made during Awake.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.sounds != null)
                XMain.instance.lobby.sounds.Play("10.onOff", false);
        }

        public void SetMarqueeType(bool a_enabled,UISprite marqueeType)
        {
            marqueeType.spriteName = a_enabled ? "btn_show" : "btn_unshow";

            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.sounds != null)
                XMain.instance.lobby.sounds.Play("10.onOff", false);
        }

        public void InitLogout()
        {
        }

        UIInput inputPersonalID;
        /// <summary>
        /// The input field is looked up as child 1 of the verify button the first time and then
        /// cached. An empty input shows a system message and sends nothing.
        /// </summary>
        private void onClickVerifyID(GameObject go)
        {
            if (inputPersonalID == null)
            {
                inputPersonalID = btnVerifyID.transform.GetChild(1).gameObject.GetComponent<UIInput>();
            }
            if (inputPersonalID == null)
                return;

            string sInput = inputPersonalID.value;
            if (string.IsNullOrEmpty(sInput))
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(2000), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return;
            }
            string tempDeviceID = Utility.RentetiaUtility.GetDeviceID();
            // The packet is a two-byte command header followed by the device id and the typed id
            // joined by a tab, encoded as UTF-16 little-endian through Encoding.Unicode.
            byte[] sendCommands = ServiceHardSocket.mergeArray(new byte[][]{new byte[]{ 0, 0xEB }, Encoding.Unicode.GetBytes(tempDeviceID + "\t" + sInput)});
            XMain.instance.send(sendCommands);
        }

        public void checkVerifiedIdUI()
        {
            // The button starts hidden. It is shown only for instant-play logins whose stored
            // verified flag exists and equals 0, and only when languageCode is 0. Without the key
            // it stays hidden.
            btnVerifyID.SetActive(false);
            if (MainService.loginType != MainService.LoginType.LoginByInstantPlay)
            {    
                return;
            }
            if (PlayerPrefs.HasKey(Utility.RentetiaUtility.getVerifiedIDKey()))
            {
                btnVerifyID.SetActive(PlayerPrefs.GetInt(Utility.RentetiaUtility.getVerifiedIDKey()) == 0);
            }
            if (Utility.RentetiaUtility.languageCode != 0)
                btnVerifyID.SetActive(false);
        }

        public void hideBackground(bool isHide)
        {
            // Nothing happens while XMain is being destroyed or while isInLobby() is true, so the
            // background is toggled only from outside the lobby.
            if (XMain.isDestroy)
                return;
            if (XMain.instance.isInLobby())
                return;
            if (XMain.instance.lobby != null && XMain.instance.lobby.backgroundPanel != null)
                XMain.instance.lobby.backgroundPanel.SetActive(!isHide);
        }
    }
}
