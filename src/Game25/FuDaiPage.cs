/*
 * Runs a 20-slot prize wheel. A click sends an exchange request. SetItemListRoteData then fills
 * the empty slots with prize sprites, where the random PrizeIndex slot gets the manager's
 * PrizeKind, and starts the spin. While StartRotate is set, Update drives RoultteRoteUpdate
 * through steps 0 to 3 each frame. StopIndex picks a slot showing the prize sprite, and the wheel
 * slows until ItemList's angle falls inside it. ExchangePrize then parses the amount from the
 * sprite name, and confirming the message adds it to BasicInfo.Money and clears the slots.
 */
using System.Collections;
using UnityEngine;
using Utility;
using Lobby;
using System.Collections.Generic;

namespace Game25
{
    public class FuDaiPage : MonoBehaviour
    {
        /// <summary>
        /// Angular width of one slot in degrees: 20 slots times 18 is 360, so slot i sits at -18·i
        /// around the ring.
        /// </summary>
        private const int fixedAngle = 18;
        public FuDaiMgr m_FuDaiMgr;
        public GameObject FuDaiItemPrefab;
        public GameObject PrizeItem;
        public GameObject Roultte;
        public GameObject ItemList;
        public GameObject FuDaiExchangeBtn;
        public UIButton FuDaiExchangeUIB;
        public GameObject FuDaiNumberLabel;
        public GameObject[] FuDaiItem;
        /// <summary>
        /// Amount parsed from the winning sprite name in ExchangePrize and added to BasicInfo.Money
        /// in OnPrizeMsgOK.
        /// </summary>
        int money;
        /// <summary>
        /// Phase of RoultteRoteUpdate: -1 idle, 0 speed-up, 1 copy ItemList's angle to Roultte, 2
        /// slow-down and crawl, 3 finish.
        /// </summary>
        int step;
        float Timer;
        /// <summary>
        /// Signed spin speed. Each frame both wheels turn by RoteDegree/25 degrees, so -500 gives
        /// -20 degrees per frame and -50 gives -2.
        /// </summary>
        float RoteDegree;
        bool StartRotate;
        GameObject PrizeLight;
        /// <summary>
        /// Slot chosen by StopIndex when the spin starts; the crawl in step 2 ends once ItemList's
        /// angle is inside this slot.
        /// </summary>
        int RoultteStopIndex;
        GameObject RoulettePanel;
        AudioSource spinSound;
        GameObject needle;
        UITexture blackBG;
        UILabel caption;
        /// <summary>
        /// Slot that shows the server's prize kind, chosen at random on each fill.
        /// </summary>
        int PrizeIndex;


        void Awake()
        {
            this.FuDaiExchangeUIB = FuDaiExchangeBtn.GetComponent<UIButton>();
            // Stays disabled until SetFuDaiExchangeBtnInit sees a positive FuDaiNumber.
            this.FuDaiExchangeUIB.isEnabled = false;

            SoundManager.GetInstance.PlayBGMusic();

            // Background music plays while other music is muted; onClickBack unmutes it and stops
            // the background track.
            MusicPlayer.Mute();
            this.blackBG = this.gameObject.transform.FindChild("BG/blackBG").GetComponent<UITexture>();
            this.blackBG.mainTexture = XMain.instance.blackTexture;

            caption = FuDaiNumberLabel.transform.FindChild("Caption").GetComponent<UILabel>();
        }

        // Use this for initialization
        void Start()
        {
            RoulettePanel = Roultte.transform.FindChild("RoulettePanel").gameObject;
            needle = this.gameObject.transform.FindChild("BG/needle").gameObject;
            StartRotate = false;
            step = -1;
            // A fresh 20-slot array. SetItemListRoteData only instantiates slots that are null.
            FuDaiItem = new GameObject[20];
            SetFuDaiExchangeBtnInit();
        }

        // Update is called once per frame
        void Update()
        {
            caption.text = m_FuDaiMgr.FuDaiNumber.ToString();

            // Test mode overwrites the manager every frame with prize kind 3 and a count of 100,
            // so the count never runs out.
            if (Game25.Game25Test == true)
            {
                m_FuDaiMgr.PrizeKind = 3;

                m_FuDaiMgr.FuDaiNumber = 100;
            }

            if (StartRotate == true)
            {
                // Advances the spin by one frame. SetItemListRoteData sets StartRotate and step 3
                // clears it.
                RoultteRoteUpdate(RoultteStopIndex);
            }
        }

        public void onClickBack()
        {
            MusicPlayer.Unmute();
            SoundManager.GetInstance.DestroyBGMusic();

            Destroy(this.gameObject);
        }

        public void SetFuDaiExchangeBtnInit()
        {
            caption.text = m_FuDaiMgr.FuDaiNumber.ToString();
            // This only ever enables the button; OnClickFuDaiExchange is what disables it.
            if (FuDaiExchangeUIB.isEnabled == false && (m_FuDaiMgr != null) && (m_FuDaiMgr.FuDaiNumber > 0))
            {
                FuDaiExchangeUIB.isEnabled = true;
            }
        }

        public void OnClickFuDaiExchange()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(3));

            // With a count of zero or less, only a message is shown, and test mode suppresses even
            // that.
            if ((m_FuDaiMgr != null) && (m_FuDaiMgr.FuDaiNumber <= 0))
            {
                if (Game25.Game25Test == false)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(125002), null, null);
                }
            }
            else
            {
                // The button and the lobby back action stay disabled until OnPrizeMsgOK restores
                // them after the prize is confirmed.
                FuDaiExchangeUIB.isEnabled = false;

                Lobby.BasicInfo.BackEnabled = false;
                if (Game25.Game25Test == false)
                {
                    // Request 25/20. Game25.GraphicUpdate routes a reply whose second byte is 20
                    // to FuDaiMgr.RcvFuDaiData.
                    XMain.instance.send(new byte[]{
                        25,
                        20});

                }
            }
        }

        IEnumerator ExchangePrize(int StopIndex)
        {
            // Waits one second after the wheel stops before showing the result.
            yield return new WaitForSeconds(1);

            // The amount is the sprite name with its fixed prefix cut off. For kind 3 the name
            // ends in 10000, so the text and money are both 10000.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(247) + RentetiaUtility.GetSystemMsg(252) + FuDaiItem[StopIndex].GetComponent<UISprite>().spriteName.Substring("rentetia".Length), OnPrizeMsgOK, null);

            money = int.Parse(FuDaiItem[StopIndex].GetComponent<UISprite>().spriteName.Substring("rentetia".Length));

        }

        void OnPrizeMsgOK(GameObject obj)
        {
            if ((XMain.instance.lobby != null) && (XMain.instance.lobby.launchBar != null))
            {
                // Releases the lobby launch bar's bag lock when a lobby and launch bar exist.
                XMain.instance.lobby.launchBar.lockBag = false;
            }

            // Destroyed Unity objects compare equal to null, so the next SetItemListRoteData
            // creates a full new set of slots.
            for (int i = 0; i < 20; i++)
            {
                if (FuDaiItem[i] != null)
                {
                    Destroy(FuDaiItem[i]);
                }
            }

            PrizeLight.SetActive(false);

            SetFuDaiExchangeBtnInit();

            BasicInfo.BackEnabled = true;

            // The parsed amount is added only when the player confirms the prize message.
            BasicInfo.Money += money;
        }

        public IEnumerator SetItemListRoteData()
        {
            // Snaps ItemList to within half a slot of Roultte's current angle before the new items
            // are placed.
            ReviseItemAngles();

            // Integer Random.Range excludes the upper bound, so PrizeIndex is 0 to 19.
            PrizeIndex = Random.Range(0, 20);

            for (int i = 0; i < 20; i++)
            {
                if (FuDaiItem[i] == null)
                {
                    var InstnaceObj = Instantiate(FuDaiItemPrefab) as GameObject;
                    InstnaceObj.transform.parent = ItemList.transform;
                    InstnaceObj.transform.localScale = new Vector3(1, 1, 1);
                    Vector3 pivot = new Vector3(0, 0, 0);
                    Vector3 point = new Vector3(0, 334, 0);
                    // Slot i is placed 334 units from the centre, rotated -18·i degrees. For i =
                    // 5, (0,334,0) turns to (334,0,0), and the item gets the same rotation so it
                    // lines up with its radius.
                    Vector3 angles = new Vector3(0, 0, -fixedAngle * i);
                    Vector3 pos = RotatePointAroundPivot(point, pivot, angles);
                    InstnaceObj.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
                    InstnaceObj.transform.localEulerAngles = new Vector3(0, 0, -fixedAngle * i);
                    // The name holds the slot index, which StopIndex parses back.
                    InstnaceObj.name = i.ToString();
                    FuDaiItem[i] = InstnaceObj;

                    if (i == PrizeIndex)
                    {
                        FuDaiItem[i].GetComponent<UISprite>().spriteName = CardKindIndexToCardSpriteName(m_FuDaiMgr.PrizeKind);

                    }
                    else
                    {
                        // Filler kinds come from a draw of 0 to 100, which is 101 values. A 0
                        // gives kind 0 (1 in 101), 1 to 79 give kind 3 (79 in 101), and 80 to 100
                        // give kind 1 or 2 at random (21 in 101).
                        int promability = Random.Range(0, 101);
                        int CardKindIndex;

                        if (promability == 0)
                        {
                            CardKindIndex = 0;
                        }
                        else if (promability < 80 && promability > 0)
                        {
                            CardKindIndex = 3;
                        }
                        else
                        {
                            CardKindIndex = Random.Range(1, 3);
                        }
                        FuDaiItem[i].GetComponent<UISprite>().spriteName = CardKindIndexToCardSpriteName(CardKindIndex);
                    }

                    // Slots appear one every 0.05 s, so a full fill takes about one second before
                    // the spin starts.
                    yield return new WaitForSeconds(0.05f);
                }
            }

            // The spin starts only after every slot exists, because StopIndex scans the filled
            // array.
            step = 0;
            Timer = 0;
            StartRotate = true;

            RoultteStopIndex = StopIndex(m_FuDaiMgr.PrizeKind);

            // Looping spin sound; step 2 or OnDestroy stops it.
            spinSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), true);
        }

        void SetPrizeLight(int index)
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(4));

            // RoulettePanel must have a child named with the slot index as text, for example "7".
            PrizeLight = RoulettePanel.transform.FindChild(index.ToString()).gameObject;
            PrizeLight.SetActive(true);

            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(5));

            needleAni.m_isShow = false;
            
        }
        /// <summary>
        /// Rotates a point around a pivot.
        /// </summary>
        /// <returns>The point around pivot.</returns>
        /// <param name="point">Point.</param>
        /// <param name="pivot">Pivot.</param>
        /// <param name="angles">Angles.</param>
        public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
        {
            Vector3 dir = point - pivot; // get point direction relative to pivot
            dir = Quaternion.Euler(angles) * dir; // rotate it
            point = dir + pivot; // calculate rotated point
            return point; // return it
        }

        public void RoultteRoteUpdate(int StopIndex)
        {
            // Step 0 adds -5 per frame until RoteDegree reaches -500, which takes 100 frames. Step
            // 1 copies ItemList's angle to Roultte once. Step 2 adds +5 per frame back to -50,
            // which takes 80 plus 10 frames, then crawls at -2 degrees per frame until the stop
            // window. Step 3 ends the spin.
            switch (step)
            {
                case 0:
                    {
                        if (RoteDegree > -500)
                        {
                            needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
                            needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
                            Timer += Time.deltaTime;
                            RoteDegree -= 5;
                        }
                        else
                        {
                            // Timer is positive after at least one speed-up frame, so the step
                            // advances as soon as RoteDegree reaches -500.
                            if (Timer > 0)
                            {
                                step++;
                                Timer = 0;
                            }
                        }
                        break;
                    }
                case 1:
                    {
                        if (Timer > 0)
                        {
                            step++;
                            Timer = 0;
                        }
                        else
                        {
                            // Aligns Roultte with ItemList, since ReviseItemAngles may have left
                            // the two offset.
                            Roultte.transform.localEulerAngles = new Vector3(0, 0, ItemList.transform.localEulerAngles.z);
                            Timer += Time.deltaTime;
                        }
                        break;
                    }
                case 2:
                    {
                        if (RoteDegree < -100)
                        {
                            RoteDegree += 5;
                            SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                        }
                        else if (RoteDegree < -50)
                        {
                            // Between -100 and -50 the needle gets its stop speeds and the looping
                            // spin sound is cut.
                            needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
                            needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
                            if (spinSound != null)
                            {
                                spinSound.Stop();
                                spinSound = null;
                            }
                            RoteDegree += 5;
                            SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                        }
                        else
                        {
                            // Keeps crawling while the angle lies outside the open range
                            // ((StopIndex-1)·18+14, StopIndex·18+5). For StopIndex 3 that range is
                            // 50 to 59 degrees.
                            if (ItemList.transform.localEulerAngles.z >= StopIndex * fixedAngle + 5 ||
                                ItemList.transform.localEulerAngles.z <= (StopIndex - 1) * fixedAngle + 14)
                            {
                                SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
                            }
                            else
                            {
                                // Zero speed, so the Rotate calls at the end of this method stop
                                // moving the wheels.
                                RoteDegree = 0;
                                step++;
                            }
                        }
                        break;
                    }
                case 3:
                    {
                        // Clearing StartRotate makes step 3 run only once, because Update stops
                        // calling this method.
                        StartRotate = false;

                        StartCoroutine(ExchangePrize(StopIndex));

                        SetPrizeLight(StopIndex);
                        break;
                    }
            }

            // Both wheels turn by the same amount every frame, including during step 1.
            Roultte.transform.Rotate(0, 0, RoteDegree / 25);
            ItemList.transform.Rotate(0, 0, RoteDegree / 25);
        }

        public int StopIndex(int FuDaiKind)
        {
            // Collects the index of every slot showing the prize kind's sprite, then draws one at
            // random. Because index is the number of matches minus one, Random.Range(0, index + 1)
            // picks among the matches.
            int StopIndex = 0;
            int index = -1;

            int[] ColorRMBArr = new int[20];
            
            for (int i = 0; i < 20; i++)
            {
                if (FuDaiItem[i] != null)
                {
                    string sName = FuDaiItem[i].GetComponent<UISprite>().spriteName;
                    string FuDaiName = CardKindIndexToCardSpriteName(FuDaiKind);

                    if (sName == FuDaiName)
                    {
                        index++;
                        StopIndex = int.Parse(FuDaiItem[i].name);
                        ColorRMBArr[index] = StopIndex;
                    }
                }
            }

            StopIndex = ColorRMBArr[Random.Range(0, index + 1)];

            // PrizeItem is replaced with the chosen slot's object.
            PrizeItem = FuDaiItem[StopIndex];

            return StopIndex;
        }

        public string CardKindIndexToCardSpriteName(int CardKindIndex)
        {
            // Kinds outside 0 to 3 leave the name empty.
            string CardName = string.Empty;

            switch (CardKindIndex)
            {
                case 0:
                    CardName = "rentetia5000000";
                    break;
                case 1:
                    CardName = "rentetia50000";
                    break;
                case 2:
                    CardName = "rentetia20000";
                    break;
                case 3:
                    CardName = "rentetia10000";
                    break;
            }

            return CardName;
        }

        /// <summary>
        /// Takes Roultte's angle within one 18-degree slot and snaps it into ±9 degrees. For 100
        /// degrees, n = 5 and f = 10, so ItemList gets -8; for 95 degrees, f = 5, so ItemList gets
        /// 5.
        /// </summary>
        private void ReviseItemAngles()
        {
            if (Roultte.transform.localEulerAngles.z == 0)
            {
                ItemList.transform.localEulerAngles = new Vector3(0, 0, 0);
                return;
            }

            if (Roultte.transform.localEulerAngles.z < 0)
            {
                int n = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
                float f = Roultte.transform.localEulerAngles.z - (n * fixedAngle);

                if (f < -9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, f + 9);
                }
                else if (f > -9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, f);
                }
            }
            else if (Roultte.transform.localEulerAngles.z > 0)
            {
                int n = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
                float f = Roultte.transform.localEulerAngles.z - (n * fixedAngle);

                // A remainder of exactly 9 matches neither branch, so ItemList is left unchanged.
                if (f > 9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, f - 18);
                }
                else if (f < 9)
                {
                    ItemList.transform.localEulerAngles = new Vector3(0, 0, f);
                }
            }
        }

        void OnDestroy()
        {
            // Also runs when the page is destroyed mid-spin, so the looping spin sound is stopped
            // here and the needle is hidden and reset to zero.
            SoundManager.GetInstance.DestroyBGMusic();

            if (spinSound != null)
            {
                spinSound.Stop();
                spinSound = null;
            }

            needleAni.m_isShow = false;
            if (needle != null && needle.transform != null)
            {
                needle.transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
}
