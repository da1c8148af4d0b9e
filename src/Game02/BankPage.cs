/*
 * Runs a 20-slot prize wheel. An Init method builds a pool of prize keys, RandomLocation spreads
 * the pool over the slots and records the winning slot, and a coroutine spawns the slot sprites
 * before letting Update drive RoultteRoteUpdate. That method speeds up, slows down and stops
 * Roultte and ItemList together, and sets the static needleAni speeds as it goes. On stopping it
 * lights the winning slot and shows a prize message. The message's OK handler credits item cards,
 * clears the wheel, and then either spins again or leaves.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Public;
using Lobby;
namespace Game02
{
	public class BankPage : MonoBehaviour
	{
		/// <summary>
		/// Set by InitNormal, InitPackage and InitOther; SetSpriteName uses it to choose between
		/// card and prize sprites.
		/// </summary>
		private enum LotteryState
		{
			Normal,
			Package,
			Cybercafe
		};

		const int fixedAngle = 9; // 單個圖層旋轉固定角度

		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject BankItemPrefab;
		public GameObject[] BankItem;
		public BankMgr m_BankMgr;

		/// <summary>
		/// Values: -1 idle, 0 accelerate, 1 sync the two transforms, 2 decelerate and seek the stop
		/// slot, 3 finish.
		/// </summary>
		private int step;
		private float Timer;
		/// <summary>
		/// Spin speed; each frame both transforms turn RoteDegree/25 degrees, so -500 gives -20
		/// degrees per frame.
		/// </summary>
		private float RoteDegree;
		private bool StartRotate;
		GameObject PrizeLight;
		private int RoultteStopIndex;
		GameObject RoulettePanel;
		LotteryState currentLottery;
		/// <summary>
		/// Read later by OnPrizeMsgOK, which runs from the message box after ExchangePrize ends.
		/// </summary>
		private int PrizeIndex = 0;
		int cardNumber;//商品代號

		AudioSource spinSound;
		GameObject needle;

		UITexture blackBG;
		//網咖
		GameObject internetCaffe;
		UILabel internetCaffeName;
		Transform bg;

		/// <summary>
		/// Prize key of each of the 20 slots; used to index val when naming sprites.
		/// </summary>
		List<int> showPrizes = new List<int>();

		void Awake()
		{
			// Lobby music is muted while the wheel plays its own clip; OnClickBack restores it.
			MusicPlayer.Mute ();
			SoundManager.GetInstance.PlayBGMusic ();
			blackBG = gameObject.transform.FindChild ("BG/blackBG").GetComponent <UITexture> ();
			blackBG.mainTexture = XMain.instance.blackTexture;
			internetCaffe = transform.Find ("InternetCaffe").gameObject;
			internetCaffeName = internetCaffe.transform.FindChild ("InternetCaffeName").GetComponent <UILabel> ();
			internetCaffe.SetActive (false);
		}

		#region 啟動播放轉盤 
		void Start()
		{
			RoulettePanel = Roultte.transform.FindChild ("RoulettePanel").gameObject;
			needle = gameObject.transform.FindChild ("BG/needle").gameObject;

			StartRotate = false;
			// No case matches -1, so nothing turns until SetItemListRoteData sets step to 0.
			step = -1;


			BasicInfo.BackEnabled = false;
		}

		void Update()
		{
			if (StartRotate) {
				RoultteRoteUpdate (RoultteStopIndex);
			}
		}

		/// <summary>
		/// Each case advances step only when its own condition is met; the rotation at the bottom
		/// runs every frame with the current RoteDegree.
		/// </summary>
		public void RoultteRoteUpdate(int StopIndex)
		{
			switch (this.step)
			{
			case 0:
				// Speed falls by 5 per frame from 0 to -500, which takes 100 frames.
				if (RoteDegree > -500f) {

					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;

					Timer += Time.deltaTime;
					this.RoteDegree -= 5f;
				} else if (Timer > 0) {
					this.step += 1;
					Timer = 0;
				}
				break;
			case 1:
				// Timer was zeroed on entry, so the first frame copies ItemList's angle onto
				// Roultte and the next frame moves on.
				if (Timer > 0) {
					this.step += 1;
					Timer = 0;
				} else {
					Roultte.transform.localEulerAngles  = new Vector3(0, 0,ItemList.transform.localEulerAngles.z);
					Timer += Time.deltaTime;
				}
				break;
			case 2:
				// Slows by 5 per frame to -100 (80 frames), then by 2 per frame to -50 (25
				// frames); the looped spin sound stops in the second stage.
				if (RoteDegree < -100) {
					this.RoteDegree += 5f;

					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				} else if (RoteDegree < -50) {
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;

					this.RoteDegree += 2f;

					if(spinSound != null){
						spinSound.Stop ();
						spinSound = null;
					}

					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				} else if(ItemList.transform.localEulerAngles.z < (StopIndex*18+5) && ItemList.transform.localEulerAngles.z > ((StopIndex-1)*18+14)){
					RoteDegree = 0f;
					this.step += 1;
				}else{
					SoundManager.GetInstance.PlaySpinSingleSound(ItemList.transform.localEulerAngles.z);
				}
				break;
			case 3:
				this.StartRotate = false;

				StartCoroutine(ExchangePrize(StopIndex));

				SetPrizeLight(StopIndex);
				break;
			}
			// Both transforms turn by the same amount, so the slot sprites stay aligned with the
			// wheel.
			Roultte.transform.Rotate(0, 0,(this.RoteDegree/25));
			ItemList.transform.Rotate(0, 0,(this.RoteDegree/25));
		}
		#endregion

		#region 放置元件於轉盤上
		/// <summary>
		/// Replaces BankItem with an empty 20-slot array, so all 20 items are spawned, one every
		/// 0.05 seconds, before the spin starts.
		/// </summary>
		public IEnumerator SetItemListRoteData(int[] val)
		{
			BankItem = new GameObject[20];

			ReviseItemAngles ();

			for (int i = 0; i < 20; i++) {
				if (BankItem[i] == null) {
					GameObject InstnaceObj = Instantiate(BankItemPrefab) as GameObject;
					InstnaceObj.transform.parent = ItemList.transform;
					InstnaceObj.transform.localScale = new Vector3(1, 1, 1);
					
					Vector3 pivot = new Vector3(0f, 0f, 0f);
					// Slot i sits 334 units out at -18*i degrees, so the 20 slots cover 360
					// degrees; slot 5 is at -90.
					Vector3 point = new Vector3(0f, 334, 0f);
					Vector3 angles = new Vector3(0f, 0f, -18*i);
					Vector3 pos = RotatePointAroundPivot(point, pivot, angles);
					InstnaceObj.transform.localPosition = new Vector3(pos.x,pos.y,pos.z);
					InstnaceObj.transform.localEulerAngles = new Vector3(0f,0f,-18*i);
					// Matches the RoulettePanel child that SetPrizeLight finds by index.
					InstnaceObj.name = i.ToString();
					
					BankItem[i] = InstnaceObj;
				
					SetSpriteName(i, val);
					yield return new WaitForSeconds(0.05f);
				}
			}
			step = 0;
			Timer = 0f;
			StartRotate = true;

			if(spinSound == null){
				spinSound = SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (1), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			}
		}

		/// <summary>
		/// The slot's key indexes val, and that value is the key into m_BankMgr.map. Normal shows
		/// the raw card sprite for key 5, Package always does, and Cybercafe does so for key 6 only
		/// when the name starts with "z"; every other slot gets SetPrizes.
		/// </summary>
		private void SetSpriteName(int index,int[] val){
			switch (currentLottery) {
			case LotteryState.Normal:
				if (showPrizes [index] != 5) {
					SetPrizes (index, val);
				} else {
					SetCard(index,val);
				}
				break;
			case LotteryState.Package:
				SetCard (index, val);
				break;
			case LotteryState.Cybercafe:
				if (showPrizes [index] != 6) {
					SetPrizes (index, val);
				} else if (m_BankMgr.map [val [showPrizes [index]]].Substring (0, 1) == "z") {
					SetCard (index, val);
				} else {
					SetPrizes (index, val);
				}
				break;
			}
		}

		private void SetCard(int index,int[] val){
			BankItem [index].GetComponent<UISprite> ().spriteName = m_BankMgr.map [val [showPrizes [index]]];
		}

		private void SetPrizes(int index,int[] val){
			// ExchangePrize strips the "rentetia" prefix again for its message.
			BankItem [index].GetComponent<UISprite> ().spriteName = "rentetia" + m_BankMgr.map [val [showPrizes [index]]] + "00";
		}

		/// <summary>
		/// Sets ItemList to Roultte's angle within one 9-degree step: 40 gives index 4 and residue
		/// 4, so ItemList goes to 4.
		/// </summary>
		private void ReviseItemAngles(){
			if(Roultte.transform.localEulerAngles.z == 0){
				ItemList.transform.localEulerAngles = new Vector3(0,0,0);
			}else if(Roultte.transform.localEulerAngles.z<0){
				int tempIndex = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
				float residue = Roultte.transform.localEulerAngles.z - (tempIndex*fixedAngle);
				if(residue < -9){
					ItemList.transform.localEulerAngles = new Vector3(0,0,residue+fixedAngle);
				}else if(residue > -9) {
					ItemList.transform.localEulerAngles = new Vector3(0,0,residue);
				}
			}else if(Roultte.transform.localEulerAngles.z>0){
				int tempIndex = (int)(Roultte.transform.localEulerAngles.z / fixedAngle);
				float residue = Roultte.transform.localEulerAngles.z - (tempIndex*fixedAngle);
				if(residue > fixedAngle){
					ItemList.transform.localEulerAngles = new Vector3(0,0,residue-(fixedAngle*2));
				}else if(residue < fixedAngle) {
					ItemList.transform.localEulerAngles = new Vector3(0,0,residue);
				}
			}
		}
		#endregion

		#region 兌換達案
		/// <summary>
		/// Both messages start with system message 247. Names starting with "z" are item cards and
		/// are shown by item name; the others add message 252 and the name minus "rentetia", which
		/// still ends in "00".
		/// </summary>
		IEnumerator ExchangePrize(int StopIndex)
		{
			yield return new WaitForSeconds(1f);
			if (BankItem == null)
				yield break;
			if (StopIndex < 0 || StopIndex >= BankItem.Length)
				yield break;
			if (BankItem [StopIndex] == null)
				yield break;
			
			UISprite sp = BankItem [StopIndex].GetComponent<UISprite> ();
			
			if (sp == null)
				yield break;
			
			if (string.IsNullOrEmpty (sp.spriteName))
				yield break;

			PrizeIndex = StopIndex;
			if (sp.spriteName.Substring(0,1).Equals("z")) {
				cardNumber = ItemInfo.getItemIndex (sp.spriteName);

				ItemInfo itemInfo = ItemInfo.getItemInfo (cardNumber);

				if (itemInfo != null) {
					UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (247) + itemInfo.itemName, OnPrizeMsgOK);
				}

			} else {
				UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (247) + Utility.RentetiaUtility.GetSystemMsg (252) + sp.spriteName.Substring ("rentetia".Length), OnPrizeMsgOK);
			}
		}

		private void OnPrizeMsgOK(GameObject obj)
		{
			if (XMain.isDestroy)
				return;
			
			if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar)
				XMain.instance.lobby.launchBar.lockBag = false;
			
			// Destroy is deferred to the end of the frame, so the prize slot can still be read by
			// the check below.
			for (int i = 0; i < 20; i++) {
				if (i < BankItem.Length && BankItem [i] != null) {
					Destroy (BankItem [i]);
				}
			}
			if (BankItem[PrizeIndex] != null && BankItem [PrizeIndex].GetComponent<UISprite> () != null && BankItem [PrizeIndex].GetComponent<UISprite> ().spriteName.Substring (0, 1) == "z") {
				int originalCardNumber = ItemPanel.getItemNumber (cardNumber);
				ItemPanel.addItem(cardNumber, originalCardNumber+1);
			}
			PrizeIndex = 0;

			if (PrizeLight != null) PrizeLight.SetActive (false);
			
			if( internetCaffe!=null && internetCaffe.activeSelf )
				internetCaffe.SetActive( false );

			// If more buffered draws remain, the wheel spins again; otherwise Game02's exchange
			// flags are cleared and its onClickBack is called.
			if (m_BankMgr != null && m_BankMgr.CheckBufferData () && m_BankMgr.m_Root != null) {
				m_BankMgr.m_Root.ContinueRouttle ();
			} else {
				GameObject obj2 = GameObject.Find ("Game02");
				if (obj2 != null) {
					Game02 game = obj2.GetComponent<Game02> ();
					
					if (game != null) {
						game.isExchangePointSuccess = false;
						game.isReceive80 = false;
						game.isReceive81 = false;
						game.onClickBack ();
					}
				}
			}
		}

		#endregion

		
		void SetPrizeLight(int index)
		{
			SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (4), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

			PrizeLight = RoulettePanel.transform.FindChild (index.ToString ()).gameObject;
			PrizeLight.SetActive (true);

			SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (5), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);

			// Lets needleAni return the needle to rest.
			needleAni.m_isShow = false;
		}

		public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
			Vector3 dir = point - pivot; // get point direction relative to pivot
			dir = Quaternion.Euler(angles) * dir; // rotate it
			point = dir + pivot; // calculate rotated point
			return point; // return it
		}

		#region 一般抽獎  拔牙報名  ...etc
		public void InitNormal(int stop, int[] val)
		{
			currentLottery = LotteryState.Normal;
			List<byte> allPrizes = new List<byte>();
			
			// The Normal pool counts sum to 20, one key per slot.
			AddPrizes(allPrizes, 0, 1);
			AddPrizes(allPrizes, 1, 2);
			AddPrizes(allPrizes, 2, 3);
			AddPrizes(allPrizes, 3, 5);
			AddPrizes(allPrizes, 4, 8);
			AddPrizes(allPrizes, 5, 1);
			
			RandomLocation (stop,allPrizes,val);

			StartCoroutine (SetItemListRoteData (val));
		}

		#endregion

		#region 數位實力 
		public void InitPackage (int stop, int[] val)
		{
			currentLottery = LotteryState.Package;
			List<byte> allPrizes = new List<byte>();
			
			// val needs at least 20 entries for RandomLocation to fill every slot.
			for (byte i = 0; i < val.Length; i++) {
				allPrizes.Add (i);
			}
			
			RandomLocation (stop,allPrizes,val);

			StartCoroutine (SetItemListRoteData (val));
		}

		#endregion

		#region 網咖包廂
		public void InitOther(int stop, int[] val)
		{
			currentLottery = LotteryState.Cybercafe;
			List<byte> allPrizes = new List<byte> ();
			
			// The Cybercafe pool also sums to 20.
			AddPrizes (allPrizes, 0, 1);
			AddPrizes (allPrizes, 1, 2);
			AddPrizes (allPrizes, 2, 2);
			AddPrizes (allPrizes, 3, 4);
			AddPrizes (allPrizes, 4, 4);
			AddPrizes (allPrizes, 5, 6);
			AddPrizes (allPrizes, 6, 1);
			
			RandomLocation (stop, allPrizes, val);

			StartCoroutine (SetItemListRoteData (val));
		}
		#endregion

		/// <summary>
		/// Shuffles allPrizes into prize, then draws one key per slot, retrying up to five times to
		/// avoid repeating the previous slot's key. RoultteStopIndex becomes the last slot holding
		/// stop, or keeps its old value if no slot does.
		/// </summary>
		void RandomLocation(int stop,List<byte> allPrizes,int[] val)
		{
			List<byte> prize = new List<byte> ();

			showPrizes.Clear ();
			while (allPrizes.Count > 0) {
				int random = UnityEngine.Random.Range (0, allPrizes.Count);
				byte num = allPrizes [random];
				prize.Add (num);
				allPrizes.Remove (num);
			}

			int randomNum = 0;
			int randomIndex = 0;
			int prizeKey = 0;
			// Starts at 0, so the first slot also tries to avoid key 0.
			int previousPrize = 0;

			for (int i = 0; i < 20; i++) {
				randomNum = 0;
				do{
					randomNum += 1;
					randomIndex = UnityEngine.Random.Range (0, prize.Count);
					prizeKey = prize [randomIndex];
				} while(prizeKey == previousPrize && randomNum < 5);
				prize.Remove ((byte)prizeKey);
				previousPrize = prizeKey;

				showPrizes.Add ((int)prizeKey);

				if (stop == (int)prizeKey) {
					RoultteStopIndex = i;
				}
			}
		}

		public void AddPrizes(List<byte> col, int prizes, int num)
		{
			for(int i = 0 ; i < num ; i ++)
				col.Add((byte)prizes);
		}

		#region 返回按鈕
		/// <summary>
		/// Tells the server the wheel has ended, restores music and the back action, stops sounds
		/// and destroys the page.
		/// </summary>
		public void OnClickBack()
		{
			m_BankMgr.m_Root.SendRouttleEndToServer ();
			
			MusicPlayer.Unmute ();
			BasicInfo.BackEnabled = true;
			MusicPlayer.Unmute ();

			SoundManager.GetInstance.DestroyBGMusic ();

			if (spinSound != null) {
				spinSound.Stop ();
				spinSound = null;
			}
			
			Destroy (this.gameObject);

			m_BankMgr.m_Root.m_bRcvRouttle = false;
		}
		#endregion
		
		#region 網咖包廂取得網咖名字
		//設置NetCafe名稱
		public void SetInternetCaffeName(string _name)
		{
			internetCaffeName.text = _name;
			
			internetCaffe.SetActive (true);
		}
		#endregion

		/// <summary>
		/// Undoes the Awake and Start state even when OnClickBack was not used, and resets the
		/// needle's rotation.
		/// </summary>
		void OnDestroy()
		{
			BasicInfo.BackEnabled = true;
			SoundManager.GetInstance.DestroyBGMusic ();

			if (spinSound != null) {
				spinSound.Stop ();
			}

			needleAni.m_isShow = false;
			needle.transform.eulerAngles = new Vector3 (0, 0, 0);		
		}
	}
}
