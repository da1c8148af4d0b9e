/*
 * Drives a box-opening roulette. The exchange button sends a request, then SetItemListRoteData
 * builds 20 sprite slots around a wheel and starts a frame-driven spin. While StartRotate is set,
 * Update calls RoultteRoteUpdate, which speeds the wheel up, slows it down and stops it on a slot
 * showing m_BoxMgr.PrizeKind. When it stops, that slot's light turns on, and after one second a
 * message box names the prize. Confirming the message destroys the slots, adds one of the prize to
 * the item panel and re-enables the button and the back action; step, Timer and RoteDegree carry
 * the spin state between frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Game25
{
    public class BoxPage : MonoBehaviour
    {
        public GameObject Roultte;
        public GameObject ItemList;
        public GameObject BoxExchangeBtn;       // SpinBox 兌換按鈕
        public GameObject BoxNumberLabel;        // SpinBox 目前持有的寶箱數量
        public GameObject BoxItemPrefab;        // SpinBox Routle SpinBox Panel Item的Prefab
        public GameObject PrizeLabel;
        /// <summary>
        /// Inclusive bounds used only by FiltrateCard to build RetainCard, the pool for random
        /// filler slots.
        /// </summary>
        private int cardNumMin = 60001;         // 可以轉出來最前面的卡號
        private int cardNumMax = 60049;         // 可以轉出來最後面的卡號
        public UIButton BoxExchangeUIB;         //SpinBox 兌換按鈕
        public BoxMgr m_BoxMgr;                 //寶箱的信息
        private int step;                       //轉盤轉動的步驟控制
        private float Timer;                    //記時器

        private float RoteDegree;               //轉盤旋轉的角度
        private bool StartRotate;               //轉盤是否開始旋轉
        private int PrizeIndex;                 //獎品所在的位置
        private const int fixedAngle = 18;      // 寶箱角度 固定360個角度分為20份角度18，轉盤轉動的停止角度
        private GameObject RoulettePanel;       // 轉盤
        public GameObject PrizeItem;            // 轉出的獎品
        private GameObject PrizeLight;           // 轉出的獎品聚光燈 外層的白光特效
        private Transform InteriorLight;        // 轉出的獎品聚光燈 內層的黃色光特效
        public GameObject[] BoxItem;            //轉盤的所有Item

        #region 過濾不能轉出來的卡片 60027 60028
        private List<int> notCard;                // 板塊過濾掉的卡片
        /// <summary>
        /// Holds the 60001–60049 ids left after notCard is removed (47 ids). It supplies the sprite
        /// for about a fifth of the filler slots.
        /// </summary>
        private List<int> RetainCard;             // 剩餘的不隨機轉卡片

        /// <summary>
        /// Slot index chosen by StopIndex when a spin starts, and passed to RoultteRoteUpdate every
        /// frame as the stop target.
        /// </summary>
        private int RoultteStopIndex;
        private int CardKindIndex;                //除基本的幾張卡外，不隨機卡片的類別
        private int ListIndex;
        #endregion

        private AudioSource spinSound;

        private GameObject needle;
        private UITexture blackBG;
        private UILabel caption;
        /// <summary>
        /// The exchange button starts disabled and is enabled by SetBoxExchangeBtnInit only when
        /// boxes are held. Background music starts and MusicPlayer is muted here; onClickBack
        /// undoes both.
        /// </summary>
        private void Awake() {
            BoxExchangeUIB = BoxExchangeBtn.GetComponent<UIButton>();
            BoxExchangeUIB.isEnabled = false;
			SoundManager.GetInstance.PlayBGMusic();
			MusicPlayer.Mute();

            blackBG = gameObject.transform.FindChild("BG/blackBG").GetComponent<UITexture>();
            blackBG.mainTexture = XMain.instance.blackTexture;

            caption = BoxNumberLabel.transform.FindChild("Caption").GetComponent<UILabel>();
        }
        void Start() {
            notCard = new List<int>(new int[] {60027, 60028});
            RetainCard = new List<int>();

            FiltrateCard();

            RoulettePanel = Roultte.transform.FindChild("RoulettePanel").gameObject;
            needle = gameObject.transform.FindChild("BG/needle").gameObject;
            StartRotate = false;
            // -1 matches no case in RoultteRoteUpdate, and StartRotate false keeps Update from
            // calling it until SetItemListRoteData sets step to 0.
            step = -1;
            // A fresh empty array replaces any inspector-assigned items, so SetItemListRoteData
            // builds all 20 slots.
            BoxItem = new GameObject[20];
            SetBoxExchangeBtnInit();
        }

        void Update() {
            caption.text = m_BoxMgr.BoxNumber.ToString();
			
			// In test mode the prize and box count are forced every frame, so the spin always
			// targets the same prize and the count never runs out.
			if (Game25.Game25Test) {
				m_BoxMgr.PrizeKind = 50004;
				m_BoxMgr.BoxNumber = 100;
			}
			
            if (StartRotate) {
              // The spin advances once per frame, so its pace follows the frame rate.
              RoultteRoteUpdate(RoultteStopIndex);
            }
        }
		
		public void onClickBack() {			
			MusicPlayer.Unmute();
			SoundManager.GetInstance.DestroyBGMusic();
            Destroy(gameObject);
				
		}
		
        /// <summary>
        /// Refreshes the count label and enables the button only if it is disabled and at least one
        /// box remains. It never disables the button, so callers do that themselves.
        /// </summary>
        public void SetBoxExchangeBtnInit() {
          caption.text = m_BoxMgr.BoxNumber.ToString();
          if (BoxExchangeUIB != null && !BoxExchangeUIB.isEnabled && m_BoxMgr != null && m_BoxMgr.BoxNumber > 0) {
            BoxExchangeUIB.isEnabled = true;
          }
        }

        //-------------------------------------------------------
        /// <summary>
        /// SpinBox 兌換按鈕Click事件
        /// 1 先檢查有沒有寶箱
        /// 2 有寶箱發送給server 
        /// </summary>
        public void OnClickBoxExchange() {	
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            // With no boxes left, a system message is shown (except in test mode) and nothing is
            // sent.
            if (m_BoxMgr != null && m_BoxMgr.BoxNumber <= 0) {
              if(!Game25.Game25Test) UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(125001));
              return;
            }
            // The button and the lobby back action stay disabled until OnPrizeMsgOK restores them
            // after the prize is shown.
            BoxExchangeUIB.isEnabled = false;
            Lobby.BasicInfo.BackEnabled = false;

			if(!Game25.Game25Test) XMain.instance.send(new byte[]{0x19, 0x0a});					//TCMD_2510												

        }

        /// <summary>
        /// Each frame runs one case, then turns Roultte and ItemList by RoteDegree/25 degrees. Step
        /// 0 lowers RoteDegree by 5 per frame from 0 to -500, which takes 100 frames and ends at 20
        /// degrees per frame. Step 1 lasts two frames. Step 2 raises RoteDegree by 5 to -100, then
        /// by 3 to -49, and holds there until ItemList reaches the stop window. Step 3 ends the
        /// spin and shows the prize.
        /// </summary>
        public void RoultteRoteUpdate(int StopIndex) {
            switch ( step ) {
                case 0:
                    if (RoteDegree > -500) {
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
                        // Timer only needs to be positive, so the else-if below can move on once
                        // the speed limit is reached.
                        Timer += Time.deltaTime;
                        RoteDegree -= 5;
                    } else if (Timer > 0) {
                        step += 1;
                        Timer = 0;
                    }
                    break;
                case 1:
                    if (Timer > 0) {
                        step += 1;
                        Timer = 0;
                    } else {
                        // Snaps the wheel to the item ring's angle so both stay aligned from here
                        // on. The Timer test makes this case last exactly two frames.
                        Roultte.transform.localEulerAngles = new Vector3(0.0f, 0.0f, ItemList.transform.localEulerAngles.z);
                        Timer += Time.deltaTime;
                    }
                    break;
                case 2:
                    // Deceleration from -500 to -100 in steps of 5 takes 80 frames, from 20 down
                    // to 4 degrees per frame.
                    if (RoteDegree < -100) {
                        RoteDegree += 5;
                        SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    } else if (RoteDegree < -50) {
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
                        RoteDegree += 3;

                        if (spinSound != null) {
                            spinSound.Stop();
                            spinSound = null;
                        }
                        SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    } else if (ItemList.transform.localEulerAngles.z < StopIndex * fixedAngle + 5
                        && ItemList.transform.localEulerAngles.z > (StopIndex - 1) * fixedAngle + 18 - 4) {
                        // Zero speed makes the rotation lines below stop moving the wheel.
                        RoteDegree = 0;
                        step += 1;
                    } else {
                        SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    }
                    break;
                case 3:
                    // Clearing StartRotate means this case runs once, so the coroutine and the
                    // light start only once.
                    StartRotate = false;
                    StartCoroutine(ExchangePrize());
                    SetPrizeLight(StopIndex);
                    break;
            }

            Roultte.transform.Rotate(0.0f, 0.0f, RoteDegree / 25);
            ItemList.transform.Rotate(0.0f, 0.0f, RoteDegree / 25);
        }

        /// <summary>
        /// Waits one second after the stop, then shows the system message plus the prize name. The
        /// name stays empty if m_BoxMgr or the item info is missing, and OnPrizeMsgOK runs when the
        /// message is confirmed.
        /// </summary>
        IEnumerator ExchangePrize() {
            yield return new WaitForSeconds(1.0f);

            string itemName = string.Empty;
            if (m_BoxMgr != null) {
                Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(m_BoxMgr.PrizeKind);
                if (itemInfo != null) {
                    itemName = itemInfo.itemName;
                }
            }

            UIMsgBox.Show( RentetiaUtility.GetSystemMsg(247) + "\n" + itemName, OnPrizeMsgOK );
        }

        /// <summary>
        /// Cleans up after a spin: unlocks the lobby bag, destroys the slots and hides the light.
        /// It then re-enables the button if boxes remain, restores the back action and credits the
        /// prize.
        /// </summary>
        void OnPrizeMsgOK( GameObject obj ) {
            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null ) {
                XMain.instance.lobby.launchBar.lockBag = false;
            }
            for( int i = 0; i < 20; ++i )
            {
	            // Once destroyed, these objects compare equal to null in Unity, so the next
	            // SetItemListRoteData call rebuilds them.
	            if ( i < BoxItem.Length && BoxItem[i] != null )
	            {
                    GameObject.Destroy( BoxItem[i] );
                }
            }

			if (PrizeLight != null)
				PrizeLight.SetActive(false);

            SetBoxExchangeBtnInit();

            //解決在箱子轉動的過程中不能返回大廳的問題
            Lobby.BasicInfo.BackEnabled = true;

            //查找列表，判斷是否添加道具列表中
            if( m_BoxMgr != null )
            {
                // addItem is given the new total, not an increment: a held count of 2 becomes 3.
                int oldCount = Lobby.ItemPanel.getItemNumber(m_BoxMgr.PrizeKind);
                //更新到道具列表中
                Lobby.ItemPanel.addItem(m_BoxMgr.PrizeKind, oldCount + 1);
            }
        }

        /// <summary>
        /// Coroutine that builds the wheel one slot every 0.05 s, about one second for 20 slots,
        /// then starts the spin. ReviseItemAngles runs first, so the ring starts within half a slot
        /// (9 degrees) of upright.
        /// </summary>
        public IEnumerator SetItemListRoteData() {
            ReviseItemAngles();
            // One random slot from 0 to 19 always shows the prize sprite; filler slots may show it
            // too.
            PrizeIndex = UnityEngine.Random.Range( 0, 20 );
            for( int i = 0; i < 20; ++i )
            {
                // 20條線看是角度是18 360/18 共20個Item
                if ( BoxItem[i] == null )
                {
                    GameObject InstnaceObj = Instantiate(BoxItemPrefab) as GameObject;
                    InstnaceObj.transform.parent = ItemList.transform;
                    InstnaceObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    // Each slot sits 334 units from the ring centre. Rotating by -18*i places slot
                    // 5 at (334, 0), a quarter turn clockwise from the top.
                    Vector3 pivot = new Vector3( 0.0f, 0.0f, 0.0f );
                    Vector3 point = new Vector3( 0.0f, 334f, 0.0f );
                    Vector3 angles = new Vector3( 0.0f, 0.0f, -fixedAngle * i );
                    Vector3 pos = RotatePointAroundPivot( point, pivot, angles );
                    InstnaceObj.transform.localPosition = new Vector3( pos.x, pos.y, pos.z );
                    InstnaceObj.transform.localEulerAngles = new Vector3( 0, 0, -fixedAngle * i );

                    // The name is the slot index, which StopIndex parses back with int.Parse.
                    InstnaceObj.name = i.ToString();
                    BoxItem[i] = InstnaceObj;
                    if( i == PrizeIndex ) {  //指定停止位置的方塊
                        BoxItem[i].GetComponent<UISprite>().spriteName = Lobby.ItemInfo.getItemInfo(m_BoxMgr.PrizeKind ).code;
                    } else {
                        // The int overload excludes the top, giving 0 to 100. A 0 (1 in 101) shows
                        // 50004, 1 to 79 show 50003 for even values and 50001 for odd ones, and 80
                        // to 100 (21 in 101) take a random id from RetainCard.
                        int RandomIdex = UnityEngine.Random.Range(0, 101 );
                        if (RandomIdex == 0) {
                            CardKindIndex = 50004;
                            BoxItem[i].GetComponent<UISprite>().spriteName = Lobby.ItemInfo.getItemInfo(CardKindIndex).code;
                        } else if (RandomIdex < 80 && RandomIdex > 0) {
                            if (RandomIdex % 2 == 0) {
                                CardKindIndex = 50003;
                            } else {
                                CardKindIndex = 50001;
                            }
                            BoxItem[i].GetComponent<UISprite>().spriteName = Lobby.ItemInfo.getItemInfo(CardKindIndex).code;
                        } else {                           
                            ListIndex = UnityEngine.Random.Range(0, RetainCard.Count );
                            BoxItem[i].GetComponent<UISprite>().spriteName = Lobby.ItemInfo.getItemInfo(RetainCard[ListIndex]).code;
                        }
                    }
                    yield return new WaitForSeconds( 0.05f );
                }
            }

            // The spin starts only after every slot exists, so StopIndex can compare every sprite.
            step = 0;
            Timer = 0;
            StartRotate = true;
            // The stop slot is picked among all slots whose sprite matches the prize, not
            // necessarily PrizeIndex.
            RoultteStopIndex = StopIndex(m_BoxMgr.PrizeKind );
            // The looping spin sound is kept so step 2 or OnDestroy can stop it.
            spinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false); 
        }

        #region 計算獲得卡的號碼
        /// <summary>
        /// Fills RetainCard with 60001 to 60049, then removes each id in notCard. Start must create
        /// both lists before calling this.
        /// </summary>
        private void FiltrateCard() {
            for (int i = cardNumMin; i <= cardNumMax; i++) {
                RetainCard.Add(i);
            }

            for (int i = cardNumMin; i <= cardNumMax; i++) {
                for (int j = 0; j < notCard.Count; j++) {
                    if (i == notCard[j]) {
                        RetainCard.Remove(i);
                    }
                }
            }
        }


        #endregion

        private void SetPrizeLight( int index ) {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(4), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            // The light is the RoulettePanel child named by the slot index, so the panel must have
            // children named 0 to 19.
            PrizeLight = RoulettePanel.transform.FindChild( index.ToString() ).gameObject;
            PrizeLight.SetActive(true);
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(5), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

            needleAni.m_isShow = false;
        }

        // 將點繞著軸心旋轉指定的角度
        public Vector3 RotatePointAroundPivot( Vector3 point, Vector3 pivot, Vector3 angles ) {
            // Rotates the offset from the pivot and adds the pivot back; with a zero pivot, as in
            // SetItemListRoteData, this is a plain rotation about the origin.
            Vector3 dir = point - pivot;
            dir = Quaternion.Euler( angles ) * dir;
            point = dir + pivot;
            return point;
        }

        /// <summary>
        /// Collects into TempArry the indexes of slots whose sprite name equals the prize's item
        /// code, with Tolatnum as the last filled position. It then picks one at random and records
        /// that slot as PrizeItem. If slots 4 and 11 match, Tolatnum is 1 and Range(0, 2) returns 0
        /// or 1. With no match, Tolatnum stays -1, Range(0, 0) returns 0 and slot 0 is used.
        /// </summary>
        public int StopIndex( int BoxKind ) {
            int haha = 0;
            int Tolatnum =  -1;
            int[] TempArry = new int[20];  //暫存Index
            for( int i = 0; i < 20; ++i ) {
                // 20個轉盤位置 全部找出來跟對應的卡是相同
                if (BoxItem[i] != null) {
                    string temp = BoxItem[i].GetComponent<UISprite>().spriteName;
                    if (temp == Lobby.ItemInfo.getItemInfo(m_BoxMgr.PrizeKind).code) {
                        Tolatnum += 1;
                        haha = int.Parse(BoxItem[i].name);
                        TempArry[Tolatnum] = haha;
                    }
                }
            }
           
            haha = TempArry[UnityEngine.Random.Range(0, Tolatnum + 1)];  //在相同卡之間 在抽出一個隨機數 來停留
            PrizeItem = BoxItem[haha];
            return haha;
        }

        /// <summary>
        /// Sets ItemList to the remainder of Roultte's angle within one 18-degree slot, folded into
        /// about ±9 degrees. For z = 100, NumMul is 5 and localZ is 10, which is above 9, so
        /// ItemList gets -8; for z = 95 it gets 5. A remainder of exactly 9 leaves ItemList
        /// unchanged.
        /// </summary>
        private void ReviseItemAngles() {
            if (Roultte.transform.localEulerAngles.z == 0) {
                ItemList.transform.localEulerAngles = new Vector3(0,0,0);
            } else if(Roultte.transform.localEulerAngles.z < 0) {
                int NumMul = (int)(Roultte.transform.localEulerAngles.z / 18);
                float localZ = Roultte.transform.localEulerAngles.z - NumMul * 18;
                if(localZ < -9) {
                    ItemList.transform.localEulerAngles = new Vector3( 0, 0, localZ + 9 );
                }else if(localZ > -9) {
                    ItemList.transform.localEulerAngles = new Vector3( 0, 0, localZ );
                }
            }else if(Roultte.transform.localEulerAngles.z > 0) {
                int NumMul = (int)(Roultte.transform.localEulerAngles.z / 18);
                float localZ = Roultte.transform.localEulerAngles.z - NumMul * 18;
                if (localZ > 9) {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, localZ - 18);
                } else if(localZ < 9) {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, localZ);
                }
            }
        }

        /// <summary>
        /// 確定明細窗有刪掉時的停止背景音樂
        /// </summary>
        void OnDestroy()
        {
            // Restores the back action and stops the music and the spin loop even when the page
            // closes mid-spin, then resets the needle to upright.
            Lobby.BasicInfo.BackEnabled = true;
			SoundManager.GetInstance.DestroyBGMusic();
            if (spinSound != null) {
                spinSound.Stop();
                spinSound = null;
            }
            needleAni.m_isShow = false;
            if (needle != null && needle.transform != null) {
                needle.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
    }
}
