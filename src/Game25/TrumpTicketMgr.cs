/*
 * Opens the card page and turns the server's card message into a 20-slot layout. It reads the card
 * count and prize kind, looks up the prize item's code and draws 20 distinct codes at random. It
 * makes sure the prize code is among them, then passes the prize slot and the code indices to
 * TrumpTicketPage.InitPackage. Indices refer to positions in map, which Start fills and which
 * grows when a prize code is missing from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game25
{
    public class TrumpTicketMgr : MonoBehaviour
    {
        //玩家持有扑克牌数量   
        public int cardAmount;
        //牌组种类(code)
        public int PrizeKind;

        public int PrizeNumber;
        /// <summary>
        /// 扑克牌页面prefab
        /// </summary>
        public GameObject trumpTicketPrefab;
        public Game25 root;

        public TrumpTicketPage trumpTicketPage;

        public List<string> map;

        int finalPrizes;

        void Start()
        {
            // Holds 47 codes. New codes are only appended, so the indices of existing entries
            // never shift.
            map = new List<string>() 
             {
                 "z1", "z2","z3","z4","z5","z6","z7","z8","z9","z10",
                 "z11","z12","z13","z14","z15","z16","z17","z18","z19","z20",
                 "z21","z22","z23","z24","z25","z26","z29","z30","z31","z32",
                 "z33","z34","z35","z36","z37","z38","z39","z40","z41","z42",
                 "z43","z44","z45","z46","z47","z48","z49"
             };
        }

        /// <summary>
        /// 扑克牌页面打开
        /// </summary>
        public void OnClickTrumpTicketBtn()
        {
            cardAmount = Lobby.ItemPanel.getItemNumber(50021);

            if (trumpTicketPage == null)
            {
                trumpTicketPage = root.OpenPage(trumpTicketPrefab, "TrumpTicketPage", root.transform) as TrumpTicketPage;
                // The page gets its manager reference before SetExchangeBtnInit runs.
                trumpTicketPage.trumpTicketMgr = this;
                trumpTicketPage.SetExchangeBtnInit();
            }


            // 扑克牌中了兑换码兑中金库
            if (XMain.instance.lobby != null && XMain.instance.lobby.CheckFromRedEnvelopeCodePageOpen())
            {
                XMain.instance.lobby.SetRedEnvelopeCodePageOpenState(false);
            }
        }

        /// <summary>
        /// 接收扑克牌服务器信息
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvTrumpTicketData(ref byte[] Data)
        {
            ByteArray byteArray = new ByteArray(Data);
            // Skips the two header bytes, then reads the card count and the prize kind as two-byte
            // values.
            byteArray.position = 2;
            //将牌的数量存入
            cardAmount = byteArray.readInt(2);
            //读到中奖code
            PrizeKind = byteArray.readInt(2);
            //根据扑克牌code获取扑克id
            string prizeCode = Lobby.ItemInfo.getItemInfo(PrizeKind).code;

            List<string> tempMap = new List<string>() 
            {
                 "z1", "z2","z3","z4","z5","z6","z7","z8","z9","z10",
                 "z11","z12","z13","z14","z15","z16","z17","z18","z19","z20",
                 "z21","z22","z23","z24","z25","z26","z29","z30","z31","z32",
                 "z33","z34","z35","z36","z37","z38","z39","z40","z41","z42",
                 "z43","z44","z45","z46","z47","z48","z49"
            };

            string str;
            //牌面放置
            int[] allPrizes = new int[20];

            int not=0;
            
            for (int i = 0; i < allPrizes.Length; i++)
            {
                // Removing each pick from tempMap keeps the 20 codes distinct; each slot stores
                // that code's index in map.
                str = tempMap[RandomInt(tempMap.Count)];
                tempMap.Remove(str);
                allPrizes[i] = map.IndexOf(str);

                // finalPrizes records the slot whose code equals the prize code, and not counts
                // the slots that missed.
                if (str.Equals(prizeCode))
                {
                    finalPrizes = i;
                }
                else
                {
                    not++;
                }
            }

            //没有中
            

            if (not == 20)
            {
                // When all 20 draws missed, a random slot is overwritten with the prize code,
                // which is added to map first if it is absent.
                int f = RandomInt(20);
                finalPrizes = f;
                if (!map.Contains(prizeCode))
                {
                    map.Add(prizeCode);
                }
                allPrizes[f] = map.IndexOf(prizeCode);
            }

            // Requires trumpTicketPage to have been opened by OnClickTrumpTicketBtn.
            trumpTicketPage.InitPackage(finalPrizes,allPrizes);
            return true;
        }

        public int RandomInt(int val)
        {
            // Integer Random.Range excludes the upper bound, so this returns 0 to val-1.
            return Random.Range(0, val);
        }
    }
}
