/*
 * Item and card catalogue keyed by numeric item index. Each entry holds a localized name and
 * description, a short code string, and an optional game the item is limited to. The table is a
 * static dictionary filled lazily by initItemInfos. getItemInfo clears it when the language code
 * changes, so names resolved once through GetSystemMsg in the constructor are rebuilt in the new
 * language. GetCardName and getItemIndex look items up by index or by code, and canUse decides
 * whether an item applies to the game running now.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Lobby
{
    public class ItemInfo
    {
        /// <summary>
        /// Shared cache of all items, keyed by the same number stored in each item's index.
        /// </summary>
        static Dictionary<int, ItemInfo> itemInfos = new Dictionary<int, ItemInfo>();
        /// <summary>
        /// Language code the cache was built for. It starts at 0, so a first call with code 0 just
        /// fills the empty table.
        /// </summary>
        static int m_iLanguageCode = 0;

        public string itemName { get; set; }
        public string description { get; set; }
        public int index { get; set; }
        public string code { get; set; }
        /// <summary>
        /// Game index the item works in, or -1 when it is not tied to one game.
        /// </summary>
        public int limitGameIndex { get; set; }

        public ItemInfo(int a_nameIndex, int a_descriptionIndex, int a_index, string a_code, int a_limitGameIndex = -1)
        {
            // An index of -1 means no text and gives an empty string instead of a message lookup.
            // Text is resolved here, once, in the current language.
            itemName = a_nameIndex == -1 ? string.Empty : RentetiaUtility.GetSystemMsg(a_nameIndex);
            description = a_descriptionIndex == -1 ? string.Empty : RentetiaUtility.GetSystemMsg(a_descriptionIndex);

            index = a_index;
            code = a_code;
            limitGameIndex = a_limitGameIndex;
        }

        public bool canUse()
        {
            // Upgrade cards ignore limitGameIndex and can be used in any game on the fixed list
            // below. A new game that accepts them must be added to that list.
            if (isUpCard(index))
            {
                return XMain.instance.isInGame(10) || XMain.instance.isInGame(28)
                    || XMain.instance.isInGame(30) || XMain.instance.isInGame(33)
                    || XMain.instance.isInGame(40)
                    || XMain.instance.isInGame(41) || XMain.instance.isInGame(42)
                    || XMain.instance.isInGame(44)
                    //加卡
                    || XMain.instance.isInGame(34) || XMain.instance.isInGame(35)
                    || XMain.instance.isInGame(37) || XMain.instance.isInGame(45)
                    || XMain.instance.isInGame(14) || XMain.instance.isInGame(17)
                    || XMain.instance.isInGame(29) || XMain.instance.isInGame(22);
            }
            // Items that are not upgrade cards and have no game limit are never usable, for
            // example 50001 or 60027.
            if (limitGameIndex == -1)
                return false;
            else
                return XMain.instance.isInGame(limitGameIndex);
        }

        public static bool isUpCard(int cardIndex)
        {
            // The range is inclusive: 50009 and 50018 are upgrade cards, 50019 is not.
            if (cardIndex >= 50009 && cardIndex <= 50018)
            {
                return true;
            }
            return false;
        }

        private static void initItemInfos()
        {
            // The early return stops Dictionary.Add from throwing on duplicate keys once the table
            // is filled. getItemInfo empties the table to force a rebuild.
            if (itemInfos.Count > 0)
            {
                return;
            }
            //特价卡 50001
            itemInfos.Add(50001, new ItemInfo(102, 85, 50001, "c"));
            //典藏卡 50002
            itemInfos.Add(50002, new ItemInfo(103, 86, 50002, "d"));
            //不限卡 50003
            itemInfos.Add(50003, new ItemInfo(686, 1054, 50003, "a"));
            //大师卡 50004
            itemInfos.Add(50004, new ItemInfo(104, 88, 50004, "f"));
            //七世等七分 50005
            itemInfos.Add(50005, new ItemInfo(657, 12222, 50005, "50005"));
            //十世等十分 50006
            itemInfos.Add(50006, new ItemInfo(687, 12225, 50006, "50006"));
            //请回十元 50007
            itemInfos.Add(50007, new ItemInfo(12323, 12325, 50007, "50007"));
            //请回十五元 50008
            itemInfos.Add(50008, new ItemInfo(12324, 12326, 50008, "50008"));

            //升级卡 50009
            itemInfos.Add(50009, new ItemInfo(12333, 12343, 50009, "50009"));
            //升级卡 50010
            itemInfos.Add(50010, new ItemInfo(12334, 12344, 50010, "50010"));
            //升级卡 50011
            itemInfos.Add(50011, new ItemInfo(12335, 12345, 50011, "50011"));
            //升级卡 50012
            itemInfos.Add(50012, new ItemInfo(12336, 12346, 50012, "50012"));
            //升级卡 50013
            itemInfos.Add(50013, new ItemInfo(12337, 12347, 50013, "50013"));
            //升级卡 50014
            itemInfos.Add(50014, new ItemInfo(12338, 12348, 50014, "50014"));
            //升级卡 50015
            itemInfos.Add(50015, new ItemInfo(12339, 12349, 50015, "50015"));
            //升级卡 50016
            itemInfos.Add(50016, new ItemInfo(12340, 12350, 50016, "50016"));
            //升级卡 50017
            itemInfos.Add(50017, new ItemInfo(12341, 12351, 50017, "50017"));
            //升级卡 50018
            itemInfos.Add(50018, new ItemInfo(12342, 12352, 50018, "50018"));

            //福蛋感恩卡 50019
            itemInfos.Add(50019, new ItemInfo(12416, 12417, 50019, "50019"));
            //福蛋启运卡 50020
            itemInfos.Add(50020, new ItemInfo(12418, 12419, 50020, "50020"));
            //微笑吉金卡 50021
            itemInfos.Add(50021, new ItemInfo(12425, 12426, 50021, "50021"));

            // Index 0 has no description (-1), so its description is an empty string.
            itemInfos.Add(0, new ItemInfo(968, -1, 0, "g"));

            //炸金花64倍卡
            itemInfos.Add(60001, new ItemInfo(105, 12201, 60001, "z1", 4));
            //双扣40倍卡
            itemInfos.Add(60002, new ItemInfo(106, 12202, 60002, "z2", 4));
            //斗地主40倍卡
            itemInfos.Add(60003, new ItemInfo(107, 12203, 60003, "z3", 4));
            //梭哈64倍卡
            itemInfos.Add(60004, new ItemInfo(905, 12204, 60004, "z4", 24));
            //拱十25倍卡
            itemInfos.Add(60005, new ItemInfo(108, 12205, 60005, "z5", 3));
            //港式五张20倍卡
            itemInfos.Add(60006, new ItemInfo(109, 12206, 60006, "z6", 3));
            //百人牛牛32倍
            itemInfos.Add(60007, new ItemInfo(906, 12207, 60007, "z7", 21));
            //三款20倍卡
            itemInfos.Add(60008, new ItemInfo(111, 12208, 60008, "z8", 7));
            //抢庄牛牛VIP
            itemInfos.Add(60009, new ItemInfo(907, 12209, 60009, "z9", 20));
            //微乐麻将(广东地区)16倍卡
            itemInfos.Add(60010, new ItemInfo(112, 12210, 60010, "z10", 9));
            //金华推倒胡16倍卡
            itemInfos.Add(60011, new ItemInfo(113, 12211, 60011, "z11", 9));
            //跑调VIP
            itemInfos.Add(60012, new ItemInfo(908, 12212, 60012, "z12", 28));
            //推倒胡16倍卡
            itemInfos.Add(60013, new ItemInfo(114, 12213, 60013, "z13", 8));
            //梭哈10倍卡
            itemInfos.Add(60014, new ItemInfo(110, 12214, 60014, "z14", 3));
            //奖状16倍卡
            itemInfos.Add(60015, new ItemInfo(115, 12215, 60015, "z15", 8));
            //多福多财VIP
            itemInfos.Add(60016, new ItemInfo(913, 12216, 60016, "z16", 30));
            //微乐跑胡子32倍（浏阳395）
            itemInfos.Add(60017, new ItemInfo(12357, 12376, 60017, "z17", 32));
            //微乐跑胡子21倍（浏阳315）
            itemInfos.Add(60018, new ItemInfo(12358, 12377, 60018, "z18", 32));
            //微乐跑胡子28倍（广益随机房）
            itemInfos.Add(60019, new ItemInfo(12359, 12378, 60019, "z19", 33));
            //十张牌13倍卡
            itemInfos.Add(60020, new ItemInfo(116, 12220, 60020, "z20", 5));
            //二八杠13倍卡
            itemInfos.Add(60021, new ItemInfo(117, 12221, 60021, "z21", 5));

            //牛牛10倍卡
            itemInfos.Add(60022, new ItemInfo(12412, 12413, 60022, "z22", 14));
            //炸金花10倍卡
            itemInfos.Add(60023, new ItemInfo(12420, 12421, 60023, "z23", 17));
            //炸金花20倍卡
            itemInfos.Add(60024, new ItemInfo(12422, 12423, 60024, "z24", 17));
            //牛牛20倍卡
            itemInfos.Add(60025, new ItemInfo(12414, 12415, 60025, "z25", 14));
            //跑调30倍卡
            itemInfos.Add(60026, new ItemInfo(12427, 12428, 60026, "z26", 29));
            //经典麻将百搭激情16倍 和博麻将房 20倍
            itemInfos.Add(60027, new ItemInfo(12151, 12227, 60027, "z27"));
            //经典麻将百搭激情27倍 和博麻将3倍房
            itemInfos.Add(60028, new ItemInfo(12194, 12228, 60028, "z28"));
            //微乐跑胡子33倍（随机房）
            itemInfos.Add(60029, new ItemInfo(12360, 12379, 60029, "z29", 33));
            //微乐跑胡子34倍（初级房）
            itemInfos.Add(60030, new ItemInfo(12361, 12380, 60030, "z30", 34));
            //微乐跑胡子34倍（高级房）
            itemInfos.Add(60031, new ItemInfo(12362, 12381, 60031, "z31", 34));
            //微乐跑胡子35倍（高级房 宁乡16倍）
            itemInfos.Add(60032, new ItemInfo(12363, 12382, 60032, "z32", 35));
            //微乐跑胡子35倍（高级房 宁乡32倍）
            itemInfos.Add(60033, new ItemInfo(12364, 12383, 60033, "z33", 35));
            //微乐跑胡子37倍（高级房 长沙16倍 人多）
            itemInfos.Add(60034, new ItemInfo(12365, 12384, 60034, "z34", 37));
            //微乐跑胡子37倍（高级房 长沙32倍 人多）
            itemInfos.Add(60035, new ItemInfo(12366, 12385, 60035, "z35", 37));
            //跑得快40倍（经典 无保险）
            itemInfos.Add(60036, new ItemInfo(12367, 12386, 60036, "z36", 40));
            //跑得快40倍（经典 有保险）
            itemInfos.Add(60037, new ItemInfo(12368, 12387, 60037, "z37", 40));
            //跑得快41倍（经典 无保险 高级房）
            itemInfos.Add(60038, new ItemInfo(12369, 12388, 60038, "z38", 41));
            //跑得快41倍（经典 无保险 中级房）
            itemInfos.Add(60039, new ItemInfo(12370, 12389, 60039, "z39", 41));
            //跑得快42倍（千变 无保险 高级房）
            itemInfos.Add(60040, new ItemInfo(12371, 12390, 60040, "z40", 42));
            //跑得快42倍（千变 无保险 中级房）
            itemInfos.Add(60041, new ItemInfo(12372, 12391, 60041, "z41", 42));
            //跑得快44倍（经典 无保险 财神房）
            itemInfos.Add(60042, new ItemInfo(12373, 12392, 60042, "z42", 44));
            //跑得快44倍（经典 无保险 炸弹房）
            itemInfos.Add(60043, new ItemInfo(12374, 12393, 60043, "z43", 44));
            //跑得快44倍（经典 无保险 王炸房）
            itemInfos.Add(60044, new ItemInfo(12375, 12394, 60044, "z44", 44));
            //多福多财45倍（中级房）
            itemInfos.Add(60045, new ItemInfo(12398, 12400, 60045, "z45", 45));
            //多福多财45倍（高级房）
            itemInfos.Add(60046, new ItemInfo(12399, 12401, 60046, "z46", 45));
            //跑调24倍（三桥）
            itemInfos.Add(60047, new ItemInfo(12409, 12410, 60047, "z47", 10));
            //抢庄牛牛 充值送抢庄牛牛VIP
            itemInfos.Add(60048, new ItemInfo(12431, 12432, 60048, "z48", 22));
            //抢庄牛牛 抢庄牛牛VIP 城市20倍厅
            itemInfos.Add(60049, new ItemInfo(12429, 12430, 60049, "z49", 22));
        }

        #region public functions

        /// <summary>
        /// Returns an empty string for unknown indexes rather than null.
        /// </summary>
        public static string GetCardName(int a_cardIndex)
        {
            ItemInfo _il = getItemInfo(a_cardIndex);

            if (_il == null)
            {
                return string.Empty;
            }

            return _il.itemName;
        }
        #endregion

        #region tools
        public static ItemInfo getItemInfo(int index)
        {
            // A language change empties the cache, and initItemInfos below rebuilds every entry so
            // names come out in the new language.
            if (m_iLanguageCode != RentetiaUtility.languageCode)
            {
                itemInfos.Clear();
            }
            m_iLanguageCode = RentetiaUtility.languageCode;

            initItemInfos();
            // Unknown indexes return null, so callers must check.
            if (itemInfos.ContainsKey(index))
            {
                return itemInfos[index];
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup from code to index by a linear scan. Codes in the table are distinct, so
        /// "z3" gives 60003 and "c" gives 50001. Null, empty or unknown codes give -1.
        /// </summary>
        public static int getItemIndex(string postfix)
        {
            if (string.IsNullOrEmpty(postfix))
            {
                return -1;
            }
            // Uses the table as it stands, without the language check. Codes are fixed strings
            // that do not depend on language, so the result is the same.
            initItemInfos();
            foreach (KeyValuePair<int, ItemInfo> kvp in itemInfos)
            {
                if (kvp.Value.code == postfix)
                {
                    return kvp.Key;
                }
            }
            return -1;
        }
        #endregion
    }
}
