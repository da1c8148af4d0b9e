/*
 * Opens a wheel page on demand and fills it with prize positions for three kinds of draw: a normal
 * draw from a string array, a package draw that shuffles cards, and a cybercafe draw from a byte
 * buffer. Each draw calls OnClickBoxBtn so m_BankPage exists, sets the title sprite through
 * ExChangeType, turns prize codes into indexes in the shared map list, and hands those indexes and
 * the winning slot to the page. Start must fill map before any draw, since every lookup uses
 * IndexOf on it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lobby;
using Public;

namespace Game02
{
	public class BankMgr : MonoBehaviour
	{

		public Game02 m_Root;
		public GameObject BankPagePrefab;
		public BankPage m_BankPage;

		int finalPrizes;//獎項
		public int cardNumber;//商品代號

		public List<string> map;
		// Use this for initialization
		void Start ()
		{
			// The page receives positions in this list, so reordering it changes what each index
			// means; IndexOf gives -1 for a code not present.
			map = new List<string>{"50000", "20000", "10000", "6000", "5000", "3000", "1500", "1000", "500", "300", "200", "150", "100", "90", "80", "70", "60", "50", "30", "20", "15", "10", "6", "5", "3", "1", "a" ,"c", "d", "f", "z1", "z2", "z3", "z4", "z5", "z6", "z7", "z8", "z9", "z10", "z11", "z12", "z13", "z14", "z15", "z16", "z17", "z18", "z19", "z20", "z21", "z22", "z23", "z24", "z25", "z26", "z28", "z29", "z30", "z31", "z32", "z33", "z34", "z35", "z36", "z37", "z38", "z39", "z40", "z41", "z42", "z43", "z44", "z45", "z46", "z47", "z48", "z49"};
		}

		// Update is called once per frame
		void Update ()
		{
		}

		#region 開啟轉盤

		public void OnClickBoxBtn ()
		{
			// The page is built once and linked back to this manager; later calls reuse it.
			if (m_BankPage == null) {
				m_BankPage = m_Root.OpenPage<BankPage>(BankPagePrefab, m_Root.transform);
				m_BankPage.m_BankMgr = this;
			}
		}

		/// <summary>
		/// Any type outside 0 to 9 gives an empty sprite name, which StartNormalLottery uses with
		/// -999 to clear the title before picking one.
		/// </summary>
		public void ExChangeType(int Type)
		{
			string str = string.Empty;
			switch (Type)
			{
				case 0:
					str = "yoe_1000";
					break;
				case 1:
					str = "yoe_500";
					break;
				case 2:
					str = "yoe_300";
					break;
				case 3:
					str = "yoe_150";
					break;
				case 4:
					str = "gooods";
					break;
				case 5:
					str = "cafe_300";
					break;
				case 6:
					str = "rentetiaCard_500";
					break;
				case 7:
					str = "rentetiaCard_300";
					break;
				case 8:
					str = "ace";
					break;
				case 9:
					str = "life_150";
					break;
				default:
					str = string.Empty;
					break;
			}

			m_BankPage.transform.FindChild ("BG/Title/Image").GetComponent<UISprite> ().spriteName = str;
		}
		#endregion

		#region 開啟轉盤

		public void StartNormalLottery (string[] ds)
		{
			OnClickBoxBtn ();

			int[] prizes = new int[6];

			// Fields 6 to 10 of ds fill the first five slots.
			prizes[0] = map.IndexOf(ds[6]); 
			prizes[1] = map.IndexOf(ds[7]);
			prizes[2] =  map.IndexOf(ds[8]);
			prizes[3] = map.IndexOf(ds[9]);
			prizes[4] = map.IndexOf(ds[10]);

			// ds[1] is one-based, so 6 means the sixth slot.
			finalPrizes = int.Parse (ds [1]);

			// A win on slot 6 shows ds[2] there; otherwise slot 6 shows ds[4] or ds[5], picked at
			// random.
			if (finalPrizes == 6) {
				prizes [5] = map.IndexOf(ds[2]);
			} else if (RandomInt (2) == 0) {
				prizes [5] = map.IndexOf(ds[4]);
			} else {
				prizes [5] = map.IndexOf(ds[5]);
			}

			int listPrizeCount = int.Parse (ds [3]);
			long listPrizeNumber = long.Parse (ds [0]);
			ExChangeType (-999);
			// Checks run in order: 70100405 with count 150 gives type 9, 70000001 with count 300
			// gives type 2, and outside that range only counts 300 and 500 set a title.
			if (listPrizeNumber == 30100003 || ds [0].Substring (0, 2) == "20" || ds [0].Substring (0, 3) == "301") {
				ExChangeType (4);
			} else if ((listPrizeNumber >= 70000000) && (listPrizeNumber <= 79999999)) {
				switch (listPrizeCount) {
				case 150:
					if (listPrizeNumber == 70100405) {
						ExChangeType (9);
					} else {
						ExChangeType (3);
					}
					break;
				case 300:
					ExChangeType (2);
					break;
				case 500:
					ExChangeType (1);
					break;
				case 1000:
					ExChangeType (0);
					break;
				}
			} else {
				switch (listPrizeCount) {
				case 300:
					ExChangeType (7);
					break;
				case 500:
					ExChangeType (6);
					break;
				}
			}

			// The page takes a zero-based slot, so 6 becomes 5.
			m_BankPage.InitNormal(finalPrizes-1,prizes);
		}
		#endregion

		#region 開啟數位火力組合轉盤

		public void startPackageLottery(string[] ds)
		{
			OnClickBoxBtn ();

			ExChangeType (8);

			List<string> CardArray = new List<string>{
				"z1", "z2", "z3", "z4", "z5", "z6", "z7", "z8", "z9", "z10", 
				"z11", "z12", "z13", "z14", "z15", "z16", "z17", "z18", "z19", "z20", 
				"z21", "z22", "z23", "z24", "z25", "z26", "z29", "z30", "z31", "z32", 
				"z33", "z34", "z35", "z36", "z37", "z38", "z39", "z40", "z41", "z42", 
				"z43", "z44", "z45", "z46", "z47", "z48", "z49"
			};

			string prizeData;
			int[] prizes = new int[20];
			int noNum = 0;

			try{
				// Each pick is removed from CardArray, so the 20 slots hold distinct cards;
				// finalPrizes records the slot where ds[1] came up.
				for (int i = 0; i < prizes.Length; i++) {
					prizeData = CardArray[RandomInt(CardArray.Count)];
					CardArray.Remove(prizeData);

					if (prizeData.Equals(ds[1])) {
						finalPrizes = i;
					}else{
						noNum += 1;
					}

					prizes[i] = map.IndexOf(prizeData);
				}

				// If ds[1] never came up, it overwrites a random slot, and is appended to map
				// first when unknown so IndexOf finds it.
				if(noNum == 20){
					int cIndex = RandomInt(20);
					finalPrizes = cIndex;

					if(!map.Contains(ds[1]))
						map.Add(ds[1]);
					prizes[cIndex] = map.IndexOf(ds[1]);

				}

				m_BankPage.InitPackage(finalPrizes,prizes);

			}catch{
				ErrorReport.SendDebugLog("Game02:ArgumentOutOfRangeException: Argument is out of range.","cardNum:"+ds[1].ToString(),"noNum:"+noNum.ToString());
			}

		}
		#endregion

		#region 開啟網咖包廂抽獎轉盤

		public void startCybercafeLottery(byte[] data )
		{
			OnClickBoxBtn ();

			ExChangeType (5);

			int[] prizes = new int[7];

			prizes[0] = map.IndexOf("6000");
			prizes[1] = map.IndexOf("3000");
			prizes[2] =  map.IndexOf("300");
			prizes[3] = map.IndexOf("30");
			prizes[4] = map.IndexOf("6");
			prizes[5] = map.IndexOf("3");

			// data[2] is one-based; 7 means the seventh slot holds the won card.
			finalPrizes = (int)data [2];

			if (finalPrizes == 7) {
				
				// Two bytes form the number high byte first: data[3]=1 and data[4]=44 give 300.
				cardNumber = ((int)data [3] * 256) + (int)data [4];
				prizes[6] = map.IndexOf(ItemInfo.getItemInfo(cardNumber).code);

			} else {
				// Without a win on slot 7, that slot shows z10 or z11 at random.
				List<string> partCard = new List<string> ();
				partCard.Add ("z10");
				partCard.Add ("z11");
				string str = partCard [RandomInt (partCard.Count)];
				prizes [6] = map.IndexOf (str);
				partCard.Remove (str);
			}

			// The cafe name is read as UTF-16 from byte 9 to the end of the buffer.
			string InternetCaffeName = TextTool.safeGetUTF16String(data,9,data.Length-9) as string;

			m_BankPage.SetInternetCaffeName (InternetCaffeName);

			m_BankPage.InitOther(finalPrizes-1,prizes);
		}
		#endregion

		public int RandomInt(int val)
		{
			// Unity's integer Range excludes the upper bound, so the result runs from 0 to val-1.
			int value = UnityEngine.Random.Range(0, val);		
			return value;
		}

		public bool CheckBufferData()
		{
			if (m_Root.m_BufferData.Count > 0) {
				return true;
			} else {
				return false;
			}
		}
	}
}
