/*
 * Runs a prize wheel of 20 item slots that spins and stops on a slot showing the item kind handed
 * to RcvCardData. RcvCardData calls Init to rebuild the candidate card lists. The
 * SetItemListRoteData coroutine then lays out the slot items on ItemList one by one, picks their
 * sprites, chooses the stop slot and sets StartRotate. From then on Update drives
 * RoultteRoteUpdate, a state machine kept in step that speeds up, slows down and homes Roultte and
 * ItemList onto that slot. When it stops it lights the slot and, a second later, opens a message
 * box whose OK handler tears the slots down; the shared static fields of needleAni are written
 * here to tune and stop the needle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Lobby
{
    public class UpCardPage : MonoBehaviour
    {
        /// <summary>
        /// Angle between neighbouring slots: 20 slots times 18 degrees make exactly 360, and item i
        /// is placed at -18*i degrees.
        /// </summary>
        const int fixedAngle = 18; 

        public GameObject Roultte;			//轮盘
	    public GameObject ItemList;			//物品
	    public GameObject BoxItemPrefab;		//物品图案
	    public GameObject PrizeItem;			//中奖物品
        public GameObject MsgBox;
        private GameObject[] UpCardItem;
	    /// <summary>
	    /// State of the spin machine in RoultteRoteUpdate: -1 is idle (set by Init), 0 speeds up, 1
	    /// aligns the wheel, 2 slows down and homes in, 3 finishes; any other value does nothing.
	    /// </summary>
	    private int step;
	    private float Timer;
	    /// <summary>
	    /// Spin amount before division: each frame both wheels rotate by RoteDegree/25 degrees, so
	    /// -500 gives -20 degrees a frame.
	    /// </summary>
	    private float RoteDegree ;
	    private bool StartRotate;				//开始轮盘转

        /// <summary>
        /// Inclusive ID ranges fed to ItemInfo.getItemInfo: FiltrateCard fills hotRetainCard from
        /// the first pair minus hotNotCard, and SetGeneralCard fills generalCard from the second
        /// pair.
        /// </summary>
        private int hotCardNumMin = 60001;
        private int hotCardNumMax = 60049;
        private int generalCardNumMin = 50009;
        private int generalCardNumMax = 50018;
        /// <summary>
        /// Slot that always gets the prize sprite, so StopIndex is sure to find at least one match.
        /// </summary>
        private int PrizeIndex = 0;
        private GameObject RoulettePanel = null;
        private GameObject PrizeLight = null;
        private Transform InteriorLight = null;

        private List<int> hotNotCard = null;
        private List<int> generalCard = null;
        private List<int> hotRetainCard = null;
        //音效
        private AudioSource spinSound;					//马达声
        public AudioClip backgroundSound;
        public AudioClip spinAudioClip;
        public AudioClip spinSingleAudioClip;
        public AudioClip stopAudioClip;
        public AudioClip lightAudioClip;
        private AudioSource bgMusic;

        private int CardKindIndex;						//指针
        private int ListIndex;						//指针
        private string msg = string.Empty;

        private GameObject needle;							//针尖

        private int PrizeKind;
        /// <summary>
        /// Slot the wheel must stop on; it is set once at the end of SetItemListRoteData and passed
        /// to RoultteRoteUpdate every frame.
        /// </summary>
        private int RoultteStopIndex;

        void Awake()
        {

        }

        /// <summary>
        /// Must run before SetItemListRoteData. It rebuilds all three lists, with hotNotCard filled
        /// before FiltrateCard reads it, and looks up RoulettePanel and the needle. It also returns
        /// the machine to idle with step -1, so Update does nothing until the coroutine sets step
        /// 0.
        /// </summary>
        public void Init()
        {
            // Mutes the music player and starts a looping background clip; OnDestroy unmutes the
            // music and stops the clip.
            MusicPlayer.Mute();
            bgMusic = SoundPlayer.PlaySound(backgroundSound, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            hotNotCard = new List<int>() { 60027, 60028 };
            generalCard = new List<int>();
            hotRetainCard = new List<int>();
            FiltrateCard();
            SetGeneralCard();
            RoulettePanel = Roultte.transform.FindChild("RoulettePanel").gameObject;
            needle = gameObject.transform.FindChild("Main/BG/needle").gameObject;
            StartRotate = false;
            step = -1;
        }

        void Update()
        {
            // StartRotate is true only from the end of SetItemListRoteData until step 3, so the
            // spin runs once per RcvCardData call.
            if (StartRotate)
            {
                RoultteRoteUpdate(RoultteStopIndex);
            }
        }

        /// <summary>
        /// 收到上架卡牌
        /// </summary>
        /// <param name="_PrizeKind"> 中奖物品</param>
        public void RcvCardData(int _PrizeKind, string _msg)
        {
            // Init resets the lists and state before the prize kind and message are stored for the
            // coroutine and for ExchangePrize.
            Init();
            PrizeKind = _PrizeKind;
            msg = _msg;
            StartCoroutine(SetItemListRoteData());

            // Back navigation stays disabled until OnPrizeMsgOK or OnDestroy sets it true again.
            BasicInfo.BackEnabled = false;
        }

        /// <summary>
        /// 转动轮盘
        /// </summary>
        /// <param name="StopIndex"></param>
        public void RoultteRoteUpdate(int StopIndex)
        {
            switch (step)
            {
                case 0://物品列表开始加速
                    // RoteDegree falls by 5 per frame, so starting from 0 it takes 100 frames to
                    // reach -500; the needle uses the start speeds meanwhile.
                    if (RoteDegree > -500)
                    {
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
                        Timer += Time.deltaTime;
                        RoteDegree -= 5;
                    }
                    else
                    {
                       // Timer has grown during the speed-up, so this branch moves on at once;
                       // Timer is reset so step 1 can use it as a one-frame flag.
                       if (Timer > 0)
                       {
                         step++;
                          Timer = 0;
                       }
                  }
                    break;
                case 1://轮盘开始转
                    // Timer is 0 on the first frame of this step, so Roultte is snapped to
                    // ItemList's angle exactly once; on the next frame Timer is positive and the
                    // step advances.
                    if (Timer > 0)
                    {
                        step++;
                        Timer = 0;
                    }
                    else
                    {
                        Roultte.transform.localEulerAngles = new Vector3(0, 0, ItemList.transform.localEulerAngles.z);
                        Timer += Time.deltaTime;
                    }
                    break;
                case 2://物品列表即将定位的过程
                    // Deceleration: going from -500 to -100 in steps of 5 takes 80 frames, then
                    // going to -49 in steps of 3 takes 17 more. In the second phase the motor loop
                    // is stopped and the needle switches to the stop speeds.
                    if (RoteDegree < -100)
                    {
                        RoteDegree += 5;
                        PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);

                    }
                    else if (RoteDegree < -50)
                    {
                        needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
                        needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
                        RoteDegree += 3;
                        if (spinSound != null)
                            spinSound.Stop();
                        PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);

                    }
                    else
                    {
                        // Homing: the wheel keeps turning at about -1.96 degrees a frame until
                        // ItemList's angle lies in a 9-degree window at the stop slot; for
                        // StopIndex 3 that is between 50 and 59 degrees. RoteDegree is then
                        // zeroed, so the Rotate calls below do nothing.
                        if (ItemList.transform.localEulerAngles.z < (StopIndex * fixedAngle + 5))
                        {
                            if (ItemList.transform.localEulerAngles.z > ((StopIndex - 1) * fixedAngle + fixedAngle - 4))
                            {
                                RoteDegree = 0;
                                step++;
                            }
                            else
                                PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                        }
                        else
                            PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                    }

                    break;
                case 3://定位完成
                    // Clearing StartRotate first means Update stops calling this method, so the
                    // prize steps below run only once.
                    StartRotate = false;
                    StartCoroutine(ExchangePrize());
                    SetPrizeLight(StopIndex);
                    break;
                default:
                    break;
            }
            // Both objects turn by the same amount every frame, which keeps the slot sprites and
            // the roulette panel together.
            Roultte.transform.Rotate(0f, 0f, RoteDegree / 25);
            ItemList.transform.Rotate(0f, 0f, RoteDegree / 25);
         }
       //针尖
        public void PlaySpinSingleSound(float angles)
        {
            // Plays a tick as the angle passes each 18-degree slot boundary: 37 degrees leaves
            // remainder 1 and plays, while 40 leaves 4 and does not.
            if (angles % 18 < 1.7f && angles % 18 > -1.5f)
                SoundPlayer.PlaySound(spinSingleAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }
       

        /// <summary>
        /// 兑换奖品
        /// </summary>
        /// <returns></returns>
        IEnumerator ExchangePrize()
        {
            // Waits a second after the stop so the stop and light sounds come first; the OK
            // callback does the cleanup.
            yield return new WaitForSeconds(1f);
            var msgBox = UICardMsgBox.Show(MsgBox, msg, OnPrizeMsgOK);
            msgBox.SetCardUISprite(PrizeKind);
        }

        /// <summary>
        /// Undoes what the spin set up: it unlocks the launch bar's bag, destroys the slot objects,
        /// hides the lit slot, re-enables back navigation and asks the launch bar to remove this
        /// message.
        /// </summary>
        void OnPrizeMsgOK(GameObject obj)
        {

            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
                XMain.instance.lobby.launchBar.lockBag = false;
           
            for (int i = 0; i < 20; i++)
            {
                if (i < UpCardItem.Length && UpCardItem[i] != null)
                    Destroy(UpCardItem[i]);
            }
            if (PrizeLight != null)
                PrizeLight.SetActive(false);

            BasicInfo.BackEnabled = true;

            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
                XMain.instance.lobby.launchBar.DestroyUpCardMsg();


        }

        //倒角物品图案
        public IEnumerator SetItemListRoteData()
        {
            // ItemList is brought to within half a slot of Roultte's angle before the items are
            // placed on it.
            ReviseItemAngles();
            // Integer Random.Range excludes its upper bound, giving a slot from 0 to 19.
            PrizeIndex = UnityEngine.Random.Range(0, 20);
            // A fresh array is made on each call, so the null check below is always true here.
            UpCardItem = new GameObject[20];
            for (int i = 0; i < 20; i++)
            {
                if (UpCardItem[i] == null)
                {
                    GameObject InstnaceObj = Instantiate(BoxItemPrefab) as GameObject;
                    InstnaceObj.transform.parent = ItemList.transform;
                    InstnaceObj.transform.localScale = new Vector3(1f, 1f, 1f);
                    Vector3 pivot = new Vector3(0, 0, 0); //中心的位置旋转中心
                    // Each item sits 334 units from the centre, rotated -18*i degrees; item 5 is
                    // turned -90 degrees and lands on the positive x side.
                    Vector3 point = new Vector3(0, 334, 0);
                    Vector3 angles = new Vector3(0, 0, -fixedAngle * i);
                    Vector3 pos = RotatePointAroundPivot(point, pivot, angles);

                   
                    InstnaceObj.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
                    InstnaceObj.transform.localEulerAngles = new Vector3(0, 0, -fixedAngle * i);
                    // The name holds the slot index, which StopIndex parses back.
                    InstnaceObj.name = i.ToString();

                    UpCardItem[i] = InstnaceObj;

                    if (i == PrizeIndex)
                    {
                        UpCardItem[i].GetComponent<UISprite>().spriteName = ItemInfo.getItemInfo(PrizeKind).code;
                    }
                    else
                    {
                        // The range is 0 to 100 inclusive: values 0 to 79 (80 of 101) use a
                        // general card, and 80 to 100 use a retained hot card.
                        int ran = UnityEngine.Random.Range(0, 101);
                        if (ran < 80 && ran >= 0)
                        {
                            ListIndex = UnityEngine.Random.Range(0, generalCard.Count);
                            UpCardItem[i].GetComponent<UISprite>().spriteName = ItemInfo.getItemInfo(generalCard[ListIndex]).code;
                        }
                        else
                        {
                            ListIndex = UnityEngine.Random.Range(0, hotRetainCard.Count);
                            UpCardItem[i].GetComponent<UISprite>().spriteName = ItemInfo.getItemInfo(hotRetainCard[ListIndex]).code;
                        }
                    }

                    // Items appear 0.05 seconds apart, so the spin starts about one second after
                    // the coroutine begins.
                    yield return new WaitForSeconds(0.05f);
                }
            }
            step = 0;
            Timer = 0;
            StartRotate = true;
            // The stop slot is chosen only after all sprites are set, because StopIndex scans them
            // for the prize sprite.
            RoultteStopIndex = StopIndex(PrizeKind);
            spinSound = SoundPlayer.PlaySound(spinAudioClip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        #region 旋转轮盘文字代码
        //筛选卡牌
        private void FiltrateCard()
        {
            // Fills 60001 to 60049 (49 IDs), then removes each ID listed in hotNotCard, which
            // leaves 47 with the two defaults.
            for (int i = hotCardNumMin; i <= hotCardNumMax; i++)
            {
                hotRetainCard.Add(i);
            }

            for (int j = hotCardNumMin; j <= hotCardNumMax; j++)
            {
                for (int z = 0; z < hotNotCard.Count; z++)
                {
                    if (j == hotNotCard[z])
                        hotRetainCard.Remove(j);
                }
            }
        }

        //设置普通卡牌
        private void SetGeneralCard()
        {
            // Adds the ten IDs 50009 to 50018.
            for (int i = generalCardNumMin; i <= generalCardNumMax; i++)
            {
                generalCard.Add(i);
            }

        }
        //设置中奖筛子的亮光
        private void SetPrizeLight(int index)
        {
            SoundPlayer.PlaySound(stopAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            // The roulette panel's child named by the slot index is the light for that slot.
            PrizeLight = RoulettePanel.transform.FindChild(index.ToString()).gameObject;
            PrizeLight.SetActive(true);

            SoundPlayer.PlaySound(lightAudioClip, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            // Clearing the shared flag makes needleAni bring the needle back to angle 0.
            needleAni.m_isShow = false;
        }

       


        /// <summary>
        /// Rotates point about pivot by the Euler angles; with only a z angle this is a 2D rotation
        /// in the XY plane.
        /// </summary>
        public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot; //获取方向
            dir = Quaternion.Euler(angles) * dir; //绕Z轴旋转   
            point = dir + pivot; //重新获取点坐标
            return point;
        }

        /// <summary>
        /// 获取随机的中间停止的index
        /// </summary>
        /// <returns>返回中间停止的index</returns>
        public int StopIndex(int BoxKind)
        {
            // Collects every slot whose sprite equals the prize's code, in slot order, and returns
            // one of them at random. The PrizeIndex slot always matches, and general or hot slots
            // that drew the same item count too. For example, matches at slots 4 and 11 give
            // findInxex 1, and Range(0, 2) picks one of the two. PrizeItem is set to the object in
            // that slot.
            int stopNum = 0;//该数字为信封序号数
            int findInxex = -1;
            int[] stopIndex = new int[20];

            for (int i = 0; i < 20; i++)
            {
                if (UpCardItem[i] != null)
                {
                    string item = UpCardItem[i].GetComponent<UISprite>().spriteName;
                    string prize = ItemInfo.getItemInfo(PrizeKind).code;
                    if (item == prize)
                    {
                        findInxex += 1;
                        stopNum = int.Parse(UpCardItem[i].name);
                        stopIndex[findInxex] = stopNum;
                    }
                }
            }

            stopNum = stopIndex[(int)UnityEngine.Random.Range(0, findInxex + 1)];
            PrizeItem = UpCardItem[stopNum];
            return stopNum;


        }

        /// <summary>
        /// Sets ItemList's z to Roultte's z reduced to within half a slot. At 50 degrees, Count is
        /// 2 and the remainder is 14, which is over 9, so ItemList becomes -4; at 40 the remainder
        /// is 4 and ItemList becomes 4. A remainder of exactly 9 matches neither branch and leaves
        /// ItemList as it was.
        /// </summary>
        private void ReviseItemAngles()
        {
            if (Roultte.transform.localEulerAngles.z == 0)
            {
                ItemList.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else if (Roultte.transform.localEulerAngles.z < 0)
            {
                int Count = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
                float Angle = Roultte.transform.localEulerAngles.z - Count * fixedAngle;
                if (Angle < (-fixedAngle / 2f))
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, Angle + fixedAngle / 2f);
                }
                else if (Angle > -fixedAngle / 2f)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, Angle);
                }
            }
            else if (Roultte.transform.localEulerAngles.z > 0)
            {
                int Count = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
                float Angle = Roultte.transform.localEulerAngles.z - Count * fixedAngle;
                if (Angle > fixedAngle / 2f)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, Angle - fixedAngle);
                }
                else if (Angle < fixedAngle / 2f)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, Angle);
                }
            }
        }
        #endregion

        /// <summary>
        /// Restores what Init and RcvCardData changed, even if the spin is cut short: back
        /// navigation is enabled, music unmuted, both loops stopped, and the needle stopped and
        /// reset to angle 0.
        /// </summary>
        void OnDestroy()
        {
            BasicInfo.BackEnabled = true;
            MusicPlayer.Unmute();
            if (spinSound != null)
                spinSound.Stop();
            if(bgMusic != null)
                bgMusic.Stop();
            needleAni.m_isShow = false;
            if (needle != null && needle.transform != null)
                needle.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
}
