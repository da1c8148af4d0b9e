/*
 * Runs a prize wheel page. The exchange button spends a card by sending a request. InitPackage,
 * given the winning index and the prize list, lays out 20 prize sprites around a ring and starts a
 * frame-driven spin that slows until the winning slot is at the top, then lights it and shows a
 * prize message. step is a state machine (-1 idle, 0 speed up, 1 sync, 2 slow down, 3 finish) that
 * Update advances through RoultteRoteUpdate while StartRotate is set. OnPrizeMsgOK tears the items
 * down and re-enables the button and back navigation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
namespace Game25
{
	public class TrumpTicketPage: MonoBehaviour
	{
		public GameObject Roultte;
		public GameObject ItemList;
		public GameObject exchangeBtn;
		public GameObject numberLabel;

		public GameObject itemPrefab;

		public GameObject PrizeItem;
		public GameObject PrizeLabel;

		/// <summary>
		/// Angle between neighbouring slots; 20 slots of 18 degrees fill the full circle.
		/// </summary>
		private const int fixedAngle = 18;

		public UIButton btnExchange;

		public TrumpTicketMgr trumpTicketMgr;

		/// <summary>
		/// Spin state for RoultteRoteUpdate; -1 means idle, and SetItemListRoteData sets 0 once
		/// every item is placed.
		/// </summary>
		private int step = -1;
		private float Timer = 0;
		/// <summary>
		/// Signed spin speed: the wheel turns RoteDegree / 25 degrees each frame, so -500 gives -20
		/// degrees per frame.
		/// </summary>
		private float RoteDegree = 0;
		private bool StartRotate = false;

		private GameObject RoulettePanel;

		private GameObject PrizeLight;
		private Transform InteriorLight;

		private AudioSource spinSound;

		private GameObject needle;

		private UITexture blackBG;
		private UILabel caption;
		/// <summary>
		/// Slot (0 to 19) that holds the winning prize, set by RandomLocation.
		/// </summary>
		private int RoultteStopIndex;
		public GameObject[] trumpTicketItem;
		/// <summary>
		/// For each of the 20 slots, the index into val shown there.
		/// </summary>
		private List<int> showPrizes = new List<int> ();

		private int cardNumber;

		void Awake ()
		{
			btnExchange = exchangeBtn.GetComponent<UIButton> ();
			btnExchange.isEnabled = false;
			SoundManager.GetInstance.PlayBGMusic ();
			MusicPlayer.Mute ();
			blackBG = gameObject.transform.FindChild ("BG/blackBG").GetComponent<UITexture> ();
			blackBG.mainTexture = XMain.instance.blackTexture;
			caption = numberLabel.transform.FindChild ("Caption").GetComponent<UILabel> ();
		}

		void Start ()
		{
			RoulettePanel = Roultte.transform.FindChild ("RoulettePanel").gameObject;
			needle = gameObject.transform.FindChild ("BG/needle").gameObject;
			StartRotate = false;
			step = -1;
			// Replaces any array set in the inspector with 20 empty slots, one per wheel position.
			trumpTicketItem = new GameObject[20];
			SetExchangeBtnInit ();
		}

		void Update ()
		{
			caption.text = trumpTicketMgr.cardAmount.ToString ();
			// In test mode these values are forced every frame, so the card count never runs out.
			if (Game25.Game25Test) {
				trumpTicketMgr.PrizeKind = 50004;
				trumpTicketMgr.cardAmount = 100;
			}

			if (StartRotate) {
				RoultteRoteUpdate (RoultteStopIndex);
			}
		}

		public void InitPackage (int stop, int[] val)
		{
			List<byte> allPrizes = new List<byte> ();
			// val needs at least 20 entries for RandomLocation to fill every slot; its indices are
			// stored as bytes.
			for (byte i = 0; i < val.Length; i++) {
				allPrizes.Add (i);	//先将所有道具的索引加入list
			}
			RandomLocation (stop, allPrizes, val);
			StartCoroutine (SetItemListRoteData (val));			
		}

		private void RandomLocation (int stop, List<byte> allPrizes, int[] val)
		{
			List<byte> ShuffleCard = new List<byte> ();
			showPrizes.Clear ();
			// Each pass takes a random remaining index, so ShuffleCard ends as a random order of
			// every index in val.
			while (allPrizes.Count > 0) {
				int index = Random.Range (0, allPrizes.Count);
				byte i = allPrizes [index];
				ShuffleCard.Add (i);
				allPrizes.Remove (i);
			}
				
			int j = 0;
			int k;
			int Index = 0;
			int preIndex = 0;
			for (int i = 0; i < 20; i++) {
				j = 0;
				// Each pick is removed from ShuffleCard, so no index appears twice; preIndex
				// starts at 0, so the first draw is repeated, up to five draws in all, while it
				// lands on index 0.
				do {	//随机出20个星球，每个都不一样但不能有2次相连的
					j++;
					k = Random.Range (0, ShuffleCard.Count);
					Index = ShuffleCard [k];
				} while ((Index == preIndex) && j < 5);
				ShuffleCard.Remove ((byte)Index);
				preIndex = Index;

				showPrizes.Add (Index);
				// stop is an index into val, not a prize value; if it is not among the 20 picked,
				// RoultteStopIndex keeps its previous value.
				if (stop == Index) {//如果当前index是中奖的index，则记录下来
					RoultteStopIndex = i;
				}
			}
		}

		public void onClickBack ()
		{
			MusicPlayer.Unmute ();
			SoundManager.GetInstance.DestroyBGMusic ();
			// Destroying the page runs OnDestroy, which restores back navigation and resets the
			// needle.
			Object.Destroy (gameObject);
		}

		/// <summary>
		///设置兑奖按钮初始状态
		/// </summary>
		public void SetExchangeBtnInit ()
		{
			caption.text = trumpTicketMgr.cardAmount.ToString ();
			// Only ever enables the button; disabling is left to OnBtnExchangeClick.
			if ((btnExchange != null) && (!btnExchange.isEnabled) && (trumpTicketMgr != null) && (trumpTicketMgr.cardAmount > 0)) {
				btnExchange.isEnabled = true;
			}
		}

		/// <summary>
		///兑奖按钮点击
		/// </summary>
		public void OnBtnExchangeClick ()
		{
			SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (3), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			if ((trumpTicketMgr != null) && (trumpTicketMgr.cardAmount <= 0)) {
				if (!Game25.Game25Test) {
					UIMsgBox.Show (RentetiaUtility.GetSystemMsg (125007));
				}
				return;
			}
			// The button and back navigation stay disabled until OnPrizeMsgOK turns them on again
			// after the prize message.
			btnExchange.isEnabled = false;
			Lobby.BasicInfo.BackEnabled = false;
			if (!Game25.Game25Test)
				XMain.instance.send (new byte[]{ 25, 21 });
		}

		//卡牌转动
		public void RoultteRoteUpdate (int StopIndex)
		{
			// Step 0 lowers RoteDegree by 5 per frame from 0 to -500, which takes 100 frames and
			// ends at -20 degrees per frame, so its length depends on frame rate; Timer only
			// records that the ramp ran, so the step advances on the frame after -500 is reached.
			switch (step) {
			case 0:
				if (RoteDegree > -500) {
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStart;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStart;
					Timer += Time.deltaTime;
					RoteDegree -= 5;
				} else if (Timer > 0) {
					step++;
					Timer = 0;
				}
				break;
			case 1:
				// One frame copies ItemList's angle onto Roultte so both keep turning from the
				// same angle; the next frame moves on.
				if (Timer > 0) {
					step++;
					Timer = 0;
				} else {
					Roultte.transform.localEulerAngles = new Vector3 (0, 0, ItemList.transform.localEulerAngles.z);	
					Timer += Time.deltaTime;
				}
				break;
			case 2:
				// Slows from -500 to -100 in steps of 5 (80 frames), then from -100 to -50 in
				// steps of 2 (25 frames), with the needle set to its stop speeds and the looping
				// spin sound stopped.
				if (RoteDegree < -100) {
					RoteDegree += 5;
					SoundManager.GetInstance.PlaySpinSingleSound (ItemList.transform.localEulerAngles.z);
				} else if (RoteDegree < -50) {
					needleAni.m_clockwiseSpeed = needleAni.m_minSpeedStop;
					needleAni.m_anticlockwiseSpeed = needleAni.m_maxSpeedStop;
					RoteDegree += 2;
					if (spinSound != null) {
						spinSound.Stop ();
						spinSound = null;
					}
					SoundManager.GetInstance.PlaySpinSingleSound (ItemList.transform.localEulerAngles.z);
				} else {
					// At -50 (-2 degrees per frame) the wheel creeps until ItemList's angle lies
					// between StopIndex*18 - 4 and StopIndex*18 + 5; for StopIndex 3 that is 50 to
					// 59. The window is wider than one 2-degree step, so it cannot be skipped, and
					// an angle of StopIndex*18 brings that slot's item to the top.
					if (ItemList.transform.localEulerAngles.z < StopIndex * fixedAngle + 5
					    && ItemList.transform.localEulerAngles.z > (StopIndex - 1) * fixedAngle + fixedAngle - 4) {
						RoteDegree = 0;
						step++;
					} else {
						SoundManager.GetInstance.PlaySpinSingleSound (ItemList.transform.localEulerAngles.z);
					}
				}
				break;
			case 3:
				// Clearing StartRotate makes step 3 run only once.
				StartRotate = false;
				StartCoroutine (ExchangePrize (StopIndex));
				SetPrizeLight (StopIndex);
				break;
			}

			// Runs for every step, including the final frame; a RoteDegree of 0 leaves both
			// transforms still.
			Roultte.transform.Rotate (0f, 0f, RoteDegree / 25);
			ItemList.transform.Rotate (0f, 0f, RoteDegree / 25);
		}

		public IEnumerator SetItemListRoteData (int[] val)
		{
			// Aligns ItemList to Roultte's current angle before the items are laid out.
			ReviseItemAngles ();

			for (int i = 0; i < 20; i++) {
				// Slots that still hold an item are kept; destroyed objects compare equal to null
				// in Unity, so after OnPrizeMsgOK every slot is rebuilt.
				if (trumpTicketItem [i] == null) {
					GameObject InstnaceObj = Instantiate (itemPrefab) as GameObject;
					InstnaceObj.transform.parent = ItemList.transform;
					InstnaceObj.transform.localScale = new Vector3 (1f, 1f, 1f);			
					Vector3 pivot = new Vector3 (0, 0, 0);
					Vector3 point = new Vector3 (0, 334, 0);
					Vector3 angles = new Vector3 (0, 0, -fixedAngle * i);
					// Slot i sits on a circle of radius 334 at -18*i degrees; for i = 1, (0, 334)
					// becomes about (103.2, 317.7).
					Vector3 pos = RotatePointAroundPivot (point, pivot, angles);
					InstnaceObj.transform.localPosition = new Vector3 (pos.x, pos.y, pos.z);
					InstnaceObj.transform.localEulerAngles = new Vector3 (0, 0, -fixedAngle * i);
					InstnaceObj.name = i.ToString ();
					trumpTicketItem [i] = InstnaceObj;
					// val maps each prize index to a key into trumpTicketMgr.map, which gives the
					// sprite name.
					trumpTicketItem [i].GetComponent<UISprite> ().spriteName = trumpTicketMgr.map [val [showPrizes [i]]];					
					// Items appear one every 0.05 s, so the spin starts about one second after the
					// first item.
					yield return new WaitForSeconds (0.05f);
				}
			}
			step = 0;
			Timer = 0;
			StartRotate = true;
			if (spinSound == null)
				spinSound = SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (1), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		private IEnumerator ExchangePrize (int StopIndex)
		{
			yield return new WaitForSeconds (1);
			if (trumpTicketItem == null) {
				yield break;
			} 
			if (StopIndex < 0 || StopIndex >= trumpTicketItem.Length) {
				yield break;
			}
			if (trumpTicketItem [StopIndex] == null) {
				yield break;
			}
			UISprite sp = trumpTicketItem [StopIndex].GetComponent<UISprite> ();
			if (sp == null) {
				yield break;
			}
			if (string.IsNullOrEmpty (sp.spriteName)) {
				yield break;
			}

			// Sprite names starting with "z" are looked up as items and shown by item name; any
			// other name is shown with its first three characters dropped.
			if (sp.spriteName.Substring (0, 1).Equals ("z")) {
				cardNumber = Lobby.ItemInfo.getItemIndex (sp.spriteName);
				Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo (cardNumber);
				if (itemInfo != null) {
					// If the item lookup returns null, no message is shown and OnPrizeMsgOK never
					// runs.
					UIMsgBox.Show (RentetiaUtility.GetSystemMsg (247) + itemInfo.itemName, OnPrizeMsgOK);
				}
			} else {
				UIMsgBox.Show (RentetiaUtility.GetSystemMsg (247) + RentetiaUtility.GetSystemMsg (252) + sp.spriteName.Substring (3), OnPrizeMsgOK);
			}			
		}

		private void OnPrizeMsgOK (GameObject obj)
		{
			if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null) {
				XMain.instance.lobby.launchBar.lockBag = false;
			}
			// Destroys every slot's item so the next InitPackage rebuilds the whole wheel.
			for (int index = 0; index < 20; index++) {
				if (index < trumpTicketItem.Length && trumpTicketItem [index] != null) {
					Destroy (trumpTicketItem [index]);
				}
			}
			if (PrizeLight != null) {
				PrizeLight.SetActive (false);
			}
			SetExchangeBtnInit ();
			Lobby.BasicInfo.BackEnabled = true;
			MissionAchieveNetwork.CheckEventStatus ();
		}

		/// <summary>
		///设置奖品界面亮灯
		/// </summary>
		/// <param name="index">Index.</param>
		private void SetPrizeLight (int index)
		{
			SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (4), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			// Slot lights are children of RoulettePanel named by their slot index.
			PrizeLight = RoulettePanel.transform.FindChild (index.ToString ()).gameObject;
			PrizeLight.SetActive (true);
			SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (5), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			// Clearing the flag makes needleAni.Update send the needle back to 0.
			needleAni.m_isShow = false;
		}

		/// <summary>
		///Vector3指定围绕旋转
		/// </summary>
		/// <returns>The point around pivot.</returns>
		/// <param name="point">Point.</param>
		/// <param name="pivot">Pivot.</param>
		/// <param name="angles">Angles.</param>
		public Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
		{
			// Rotates the offset from pivot by the Euler angles, then adds the pivot back.
			Vector3 dir = point - pivot;
			dir = Quaternion.Euler (angles) * dir;
			point = dir + pivot;
			return point;
		}

		/// <summary>
		///矫正卡牌转盘角度
		/// </summary>
		private void ReviseItemAngles ()
		{
			// Sets ItemList to Roultte's angle modulo one slot, folded into (-9, 9): Roultte at 50
			// gives num 2 and remainder 14, so ItemList gets -4; at 40 the remainder 4 is used as
			// is. A remainder of exactly 9 matches no branch and leaves ItemList unchanged.
			if (Roultte.transform.localEulerAngles.z == 0) {
				ItemList.transform.localEulerAngles = new Vector3 (0, 0, 0);
				return;
			} else if (Roultte.transform.localEulerAngles.z < 0) {
				int num = (int)(Roultte.transform.localEulerAngles.z / 18);
				float RemainDegree = Roultte.transform.localEulerAngles.z - num * fixedAngle; 
				if (RemainDegree < -(fixedAngle / 2)) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, RemainDegree + fixedAngle / 2);
					return;
				} else if (RemainDegree > -(fixedAngle / 2)) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, RemainDegree);
					return;
				}
			} else if (Roultte.transform.localEulerAngles.z > 0) {
				int num = (int)(Roultte.transform.localEulerAngles.z / 18);
				float RemainDegree = Roultte.transform.localEulerAngles.z - num * fixedAngle; 
				if (RemainDegree > (fixedAngle / 2)) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, RemainDegree - fixedAngle);
					return;
				} else if (RemainDegree < (fixedAngle / 2)) {
					ItemList.transform.localEulerAngles = new Vector3 (0, 0, RemainDegree);
					return;
				}
			}
		}

		/// <summary>
		///关闭当前页面
		/// </summary>
		private void OnDestroy ()
		{
			// Restores the shared state the page changed: back navigation, the music, the looping
			// spin sound and the static needle flag.
			Lobby.BasicInfo.BackEnabled = true;
			SoundManager.GetInstance.DestroyBGMusic ();
			if (spinSound != null) {
				spinSound.Stop ();
				spinSound = null;
			}
			needleAni.m_isShow = false;
			if (needle != null && needle.transform != null) {
				needle.transform.eulerAngles = new Vector3 (0, 0, 0);
			}
		}	

	}
}
