/*
 * Drives one slot in a panel of followed players: it shows a player's name, avatar, rank and
 * current game, and animates changes to their money. addNewInfo fills a vacant slot, and
 * updateInfo queues new gold or silver totals. Each frame, Update runs updateMoney, which dequeues
 * a total after a 60-frame wait and counts the shown number toward it, and updateFB, which fetches
 * the avatar. An empty name label marks the slot as vacant, and the per-frame work and clicks then
 * do little or nothing. stopFollow tells the follow panel to drop the player and resets the slot.
 */
using System;
using System.Timers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
using Communication;


namespace Lobby
{
	//////////////////////////////////////////////////////////
	public class FollowUnit : MonoBehaviour
	{
		public UISprite gender;
		public UISprite flashBackground;
		public UITexture fb;
		public UISprite rank;
		public UILabel friend;
		public UILabel unitName;
		public string theName;//log nick for 18
		public UILabel money;
		public UILabel game;
		public UILabel dialog;
		public int ID;
		public ParticleSystem coinsGold;//金币上升
		public ParticleSystem coinsSilver;//金币下降
		public ParticleSystem coinsSilverWin;//银币上升
		public ParticleSystem coinsSilverLose;//银币下降


		/// <summary>
		/// True while a count is running; no queued total is taken until endPlayMoney clears it.
		/// </summary>
		private bool playMenoyRun = false;
		/// <summary>
		/// Frames waited before the next queued total starts; endPlayMoney resets it to 0.
		/// </summary>
		private int delayPlayMenoyRun;
		/// <summary>
		/// currentSilver and currentMenoy hold the values shown on the label, seeded by addNewInfo
		/// and stepped each frame toward the dequeued total.
		/// </summary>
		private int currentSilver;
		private int currentMenoy;
		private int changeMenoy;
		/// <summary>
		/// Difference still left to count; the run ends only when it is exactly 0.
		/// </summary>
		private int addMoney;
		/// <summary>
		/// Counts the frames of a rising count; the background toggles on every 6th frame, so it
		/// flashes while the number rises.
		/// </summary>
		private int flashBG_Conut = 0;
		private int getFBCount = 0;
		private int autoDeleteCount = 0;
		/// <summary>
		/// Pending totals; when both queues hold values, gold is taken first.
		/// </summary>
		private Queue<int> menoyQueue = new Queue<int>();
		private Queue<int> silverQueue = new Queue<int>();
		/// <summary>
		/// Which counter the running animation moves: 1 for gold, 2 for silver.
		/// </summary>
		private int cmSw = 1;

		void Start ()
		{
			// The flash sprite's object stays active, and later only its enabled flag is toggled.
			flashBackground.gameObject.SetActive (true);
			flashBackground.enabled = false;
			dialog.text = RentetiaUtility.GetSystemMsg (21151);
			money.bitmapFont = XMain.instance.NumberAndWordsFont;
			Clear ();
			UIEventListener.Get (this.gameObject).onClick = onClickThis;

			coinsGold.gameObject.SetActive(false);
			coinsSilver.gameObject.SetActive(false);

			// Only with language code 18 are the silver win and lose effects taken from children
			// named CoinsSilverWin and CoinsSilverLose, replacing any assigned ones.
			if(RentetiaUtility.languageCode == 18)
			{
				GameObject golds3 = this.gameObject.transform.Find("CoinsSilverWin").gameObject;
				coinsSilverWin = golds3.GetComponent<ParticleSystem>();
				GameObject golds4 = this.gameObject.transform.Find("CoinsSilverLose").gameObject;
				coinsSilverLose = golds4.GetComponent<ParticleSystem>();
				coinsSilverWin.gameObject.SetActive(false);
				coinsSilverLose.gameObject.SetActive(false);
				if (this.ID < 3)
				{
					coinsSilverLose.gameObject.transform.Rotate(Vector3.down,180.0f);
				}
			}
			// Slots with ID below 3 have their falling-coin effect turned 180 degrees about the
			// vertical axis.
			if (this.ID < 3) 
			{
				coinsSilver.gameObject.transform.Rotate(Vector3.down,180.0f);
			}

			gender.spriteName = string.Empty;
			Debug.Log ("followunit ok");
		}

		void Update()
		{
			updateMoney ();
			updateFB ();
		}
			
		/// <summary>
		/// Returns the slot to its vacant look: icons hidden, placeholder dialog shown and texts
		/// emptied. Other methods test the empty name to skip work, so anything that needs the name
		/// must run before this.
		/// </summary>
		public void Clear()
		{
			if(gender != null)
				gender.gameObject.SetActive(false);
			if (fb != null) {
				fb.gameObject.SetActive (false);
				fb.mainTexture=null;
			}
			if (rank != null)
				rank.gameObject.SetActive (false);
			if (friend != null)
				friend.gameObject.SetActive (false);
			if (dialog != null)
				dialog.gameObject.SetActive (true);
			if (unitName != null)
				this.unitName.text = string.Empty;
			if (money != null)
				this.money.text = string.Empty;
			if (game != null)
				this.game.text = string.Empty;
		}
			

		private void updtaeAutoDelete()
		{
			if(!unitName.text.Equals(string.Empty))
			{
				autoDeleteCount++;
				//10 minute
				if(autoDeleteCount == 18000)
				{
					stopFollow();
				}
			}
		}

		/// <summary>
		/// When no count is running and a total is queued, it waits 60 frames, dequeues the total
		/// and sets addMoney to its difference from the shown value. After that, each frame it
		/// moves the shown value by a step sized to what remains.
		/// </summary>
		private void updateMoney()
		{
			if (XMain.isDestroy) {
				return;
			}
			if (XMain.instance.lobby == null) {
				return;
			}
			if (unitName != null) {
				if (!string.IsNullOrEmpty (unitName.text))
				{
					if (menoyQueue.Count > 0 && !this.playMenoyRun)
					{
						this.delayPlayMenoyRun ++;
						if (this.delayPlayMenoyRun < 60)
							return;

						// Example: shown 1000 and dequeued 2234 give addMoney 1234 and play the
						// rising gold effect; a drop or no change plays the falling effect
						// instead.
						this.changeMenoy = menoyQueue.Dequeue();
						this.addMoney = this.changeMenoy - currentMenoy;
						this.playMenoyRun = true;

						if (this.addMoney > 0)
						{
							coinsGold.gameObject.SetActive(true);
							coinsGold.Play();
						}
						else
						{
							coinsSilver.gameObject.SetActive(true);
							coinsSilver.Play();
						}
						this.cmSw = 1;
					}
					else if (silverQueue.Count > 0 && !this.playMenoyRun)
					{
						this.delayPlayMenoyRun ++;
						if (this.delayPlayMenoyRun < 60)
							return;
						this.changeMenoy = silverQueue.Dequeue();
						this.addMoney = this.changeMenoy - currentSilver;
						this.playMenoyRun = true;

						// Silver changes play particles only with language code 18; otherwise only
						// the number counts.
						if(RentetiaUtility.languageCode == 18)
						{
							if (this.addMoney > 0)
							{
								coinsSilverWin.gameObject.SetActive(true);
								coinsSilverWin.Play();
							}
							else
							{
								coinsSilverLose.gameObject.SetActive(true);
								coinsSilverLose.Play();
							}
						}

						this.cmSw = 2;
					}

					if (this.cmSw == 1 && this.playMenoyRun)
					{
						// Each step is 1 plus a bonus chosen by the size that remains: +10 from 10
						// to 899, +100 below 9000, +1000 below 90000, +10000 above. From 1234 it
						// moves 101 a frame down to 830, then 11 a frame down to 5, then 1 a
						// frame.
						int abAddMoney = Mathf.Abs (this.addMoney);
						if (this.addMoney > 0)
						{
							if (abAddMoney > 0)
							{
								this.addMoney = this.addMoney - 1;
								this.currentMenoy = this.currentMenoy + 1;
							}

							if (abAddMoney >= 10 && abAddMoney < 900)
							{
								this.addMoney = this.addMoney - 10;
								this.currentMenoy = this.currentMenoy + 10;
							}

							if (abAddMoney >= 900 && abAddMoney < 9000)
							{
								this.addMoney = this.addMoney - 100;
								this.currentMenoy = this.currentMenoy + 100;
							}

							if (abAddMoney >= 9000 && abAddMoney < 90000)
							{
								this.addMoney = this.addMoney - 1000;
								this.currentMenoy = this.currentMenoy + 1000;
							}

							if (abAddMoney >= 90000)
							{
								this.addMoney = this.addMoney - 10000;
								this.currentMenoy = this.currentMenoy + 10000;
							}

							flashBG_Conut++;
							if( flashBG_Conut%6 == 0 && flashBackground != null)
							{
								if(flashBackground.enabled)
								{
									flashBackground.enabled = false;
								}
								else
								{
									flashBackground.enabled = true;
								}
							}
						}
						else if (this.addMoney < 0)
						{
							if (abAddMoney > 0)
							{
								this.addMoney = this.addMoney + 1;
								this.currentMenoy = this.currentMenoy - 1;
							}

							if (abAddMoney >= 10 && abAddMoney < 900)
							{
								this.addMoney = this.addMoney + 10;
								this.currentMenoy = this.currentMenoy - 10;
							}

							if (abAddMoney >= 900 && abAddMoney < 9000)
							{
								this.addMoney = this.addMoney + 100;
								this.currentMenoy = this.currentMenoy - 100;
							}

							if (abAddMoney >= 9000 && abAddMoney < 90000)
							{
								this.addMoney = this.addMoney + 1000;
								this.currentMenoy = this.currentMenoy - 1000;
							}

							if (abAddMoney >= 90000)
							{
								this.addMoney = this.addMoney + 10000;
								this.currentMenoy = this.currentMenoy - 10000;
							}
						}

						// Only an exact 0 ends the run; if a step passes zero, the sign flips and
						// the next frame counts back the other way.
						if (this.addMoney == 0)
						{
							this.endPlayMoney();
						}

						if (this.money != null)
						{
							this.money.text = this.currentMenoy.ToString();
							this.money.color = new Color(255, 255, 0, 255);
						}
					}
					// Same stepping as the gold block, applied to the silver value, with its own
					// label color.
					if (this.cmSw == 2 && this.playMenoyRun)
					{
						int abAddMoney = Mathf.Abs (this.addMoney);
						if (this.addMoney > 0)
						{
							if (abAddMoney > 0)
							{
								this.addMoney = this.addMoney - 1;
								this.currentSilver = this.currentSilver + 1;
							}

							if (abAddMoney >= 10 && abAddMoney < 900)
							{
								this.addMoney = this.addMoney - 10;
								this.currentSilver = this.currentSilver + 10;
							}

							if (abAddMoney >= 900 && abAddMoney < 9000)
							{
								this.addMoney = this.addMoney - 100;
								this.currentSilver = this.currentSilver + 100;
							}

							if (abAddMoney >= 9000 && abAddMoney < 90000)
							{
								this.addMoney = this.addMoney - 1000;
								this.currentSilver = this.currentSilver + 1000;
							}

							if (abAddMoney >= 90000)
							{
								this.addMoney = this.addMoney - 10000;
								this.currentSilver = this.currentSilver + 10000;
							}

							flashBG_Conut++;
							if( flashBG_Conut%6 == 0 && flashBackground != null)
							{
								if(flashBackground.enabled)
								{
									flashBackground.enabled = false;
								}
								else
								{
									flashBackground.enabled = true;
								}
							}
						}
						else if (this.addMoney < 0)
						{
							if (abAddMoney > 0)
							{
								this.addMoney = this.addMoney + 1;
								this.currentSilver = this.currentSilver - 1;
							}

							if (abAddMoney >= 10 && abAddMoney < 900)
							{
								this.addMoney = this.addMoney + 10;
								this.currentSilver = this.currentSilver - 10;
							}

							if (abAddMoney >= 900 && abAddMoney < 9000)
							{
								this.addMoney = this.addMoney + 100;
								this.currentSilver = this.currentSilver - 100;
							}

							if (abAddMoney >= 9000 && abAddMoney < 90000)
							{
								this.addMoney = this.addMoney + 1000;
								this.currentSilver = this.currentSilver - 1000;
							}

							if (abAddMoney >= 90000)
							{
								this.addMoney = this.addMoney + 10000;
								this.currentSilver = this.currentSilver - 10000;
							}
						}

						if (this.addMoney == 0)
						{
							this.endPlayMoney();
						}

						if (this.money != null)
						{
							this.money.text = this.currentSilver.ToString();
							this.money.color = new Color(180, 175, 193, 255);
						}
					}
				}
			}

		}

		/// <summary>
		/// Runs each frame until the avatar texture is set. It goes on only for a filled slot whose
		/// fb object is active, which setGender does only for "2" and "5".
		/// </summary>
		private void updateFB()
		{
			if (XMain.isDestroy) {
				return;
			}
			if (XMain.instance.lobby == null) {
				return;
			}
			if (XMain.instance.lobby.m_FacebookPhoto == null) {
				return;
			}
			if(string.IsNullOrEmpty(unitName.text))
			{
				return;
			}
			if (!this.fb.gameObject.activeSelf) {
				return;
			}
			if (fb.mainTexture != null) {
				return;
			}
			// With language code 18, theName is preferred when set, because ResetUnitNameFor18 may
			// have cut the label.
			if (RentetiaUtility.languageCode == 18)
			{
				if (string.IsNullOrEmpty (this.theName)) {
					fb.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(this.unitName.text);
				} else {
					fb.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(this.theName);
				}
			}
			else
			{
				fb.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(this.unitName.text);
			}
			// On a miss it asks the lobby for the player's Facebook ID at most 5 times; only
			// stopFollow resets getFBCount.
			if (fb.mainTexture == null && this.getFBCount < 5) {
				getFBCount++;
				if (XMain.instance.lobby == null) {
					return;
				}
				if (XMain.instance.lobby.m_FriendsMgr == null) {
					return;
				}
				if (RentetiaUtility.languageCode == 18)
				{
					if (string.IsNullOrEmpty (this.theName)) {
						XMain.instance.lobby.RequestFacebookID (this.unitName.text);
					} else {
						XMain.instance.lobby.RequestFacebookID (this.theName);
					}

				}
				else
				{
					XMain.instance.lobby.RequestFacebookID (this.unitName.text);
				}
			}
		}

		/// <summary>
		/// "2" and "5" show the fb texture and leave it empty for updateFB to fill. "0", "1", "3"
		/// and "4" set a stored texture from XMain.instance.genders but keep it hidden, and any
		/// other value falls back to the "0" case.
		/// </summary>
		public void setGender(string pGender)
		{
			fb.gameObject.SetActive (false);
			if (pGender == "0") {
				gender.spriteName = "boy";
				fb.mainTexture = XMain.instance.genders[0];
			}else if (pGender == "1") {
				gender.spriteName = "girl";
				fb.mainTexture = XMain.instance.genders[1];
			}else if (pGender == "2") {
				gender.spriteName = "fb";
				fb.gameObject.SetActive (true);
			}else if (pGender == "3") {
				gender.spriteName = "ios";
				fb.mainTexture = XMain.instance.genders[3];
			}else if (pGender == "4") {
				gender.spriteName = "android";
				fb.mainTexture = XMain.instance.genders[4];
			}else if (pGender == "5") {
				gender.spriteName = "twitter";
				fb.gameObject.SetActive (true);
			}else {
				gender.spriteName = "boy";
				fb.mainTexture = XMain.instance.genders[0];
			}
		}



		/// <summary>
		/// Shows the friend marker when the name matches any entry in the lobby's friends list.
		/// </summary>
		private void setGoodFriendIcon(string Name)
		{
			friend.gameObject.SetActive (false);
			for(int i = 0 ; i < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count ; i++)
			{
				if(XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Name.Equals(Name))
				{
					friend.gameObject.SetActive (true);
				}
			}
		}

		/// <summary>
		/// Example: with language code 18, a 15-character name becomes its first 12 characters plus
		/// "...".
		/// </summary>
		private void ResetUnitNameFor18(){

			if (RentetiaUtility.languageCode == 18 && !string.IsNullOrEmpty (this.unitName.text) && this.unitName.text.Length > 12) {
				this.unitName.text = this.unitName.text.Substring (0, 12) + "...";
			}

		}

		/// <summary>
		/// Refreshes a filled slot; passing -1 for money, level, gameRoom or silver leaves that
		/// part unchanged. New totals are queued, not shown, so updateMoney animates them.
		/// </summary>
		public void updateInfo(string name,int money,int level,int gameRoom, int silver = -1)
		{
			this.unitName.text = name;
			ResetUnitNameFor18();
			if (money != -1) {
				// While the object is inactive nothing drains the queue, so once it holds 3 the
				// oldest is dropped before adding; an active slot queues without limit.
				if (!gameObject.activeSelf)
				{
					if(menoyQueue.Count > 2)
					{
						menoyQueue.Dequeue();
						menoyQueue.Enqueue(money);
					}
					else
					{
						menoyQueue.Enqueue(money);
					}
				}
				else
				{
					menoyQueue.Enqueue(money);
				}

			}
			if (silver != -1) {
				if (!gameObject.activeSelf)
				{
					if(silverQueue.Count > 2)
					{
						silverQueue.Dequeue();
						silverQueue.Enqueue(silver);
					}
					else
					{
						silverQueue.Enqueue(silver);
					}
				}
				else
				{
					silverQueue.Enqueue(silver);
				}
			}
			if (level != -1) {
				rank.gameObject.SetActive (true);
				// Example: level 150 falls in 50–199 and shows rank_2; 50000 and above show
				// rank_8.
				if (level == 0) {
					this.rank.spriteName = "rank_n";
				} else if (level <= 49) {
					this.rank.spriteName = "rank_1";
				} else if (level <= 199) {
					this.rank.spriteName = "rank_2";
				} else if (level <= 999) {
					this.rank.spriteName = "rank_3";
				} else if (level <= 4999) {
					this.rank.spriteName = "rank_4";
				} else if (level <= 9999) {
					this.rank.spriteName = "rank_5";
				} else if (level <= 19999) {
					this.rank.spriteName = "rank_6";
				} else if (level <= 49999) {
					this.rank.spriteName = "rank_7";
				} else {
					this.rank.spriteName = "rank_8";
				}
			}

			if (gameRoom != -1) {
				if (gameRoom == 0) {
					game.text = RentetiaUtility.GetSystemMsg (450);
				} else {
					game.text = RentetiaUtility.GetGameName (gameRoom);
				}
			}

			autoDeleteCount = 0;
		}

		/// <summary>
		/// Fills a vacant slot. Values are shown at once and become the start point for later
		/// animated changes; silver is stored, but the label shows gold.
		/// </summary>
		public void addNewInfo(string name,int money,int level,int gameRoom,int silver = -1)
		{
			gender.gameObject.SetActive (true);
			rank.gameObject.SetActive (false);
			dialog.gameObject.SetActive (false);
			setGoodFriendIcon (name);
			this.unitName.text = name;
			ResetUnitNameFor18();
			if (money != -1) {
				this.money.text = money.ToString ();
				currentMenoy = money;
			}
			if (silver != -1) {
				currentSilver = silver;
			}

			this.money.color = new Color (255, 255, 0, 255);
			if (level != -1) {
				rank.gameObject.SetActive (true);
				if (level == 0) {
					this.rank.spriteName = "rank_n";
				} else if (level <= 49) {
					this.rank.spriteName = "rank_1";
				} else if (level <= 199) {
					this.rank.spriteName = "rank_2";
				} else if (level <= 999) {
					this.rank.spriteName = "rank_3";
				} else if (level <= 4999) {
					this.rank.spriteName = "rank_4";
				} else if (level <= 9999) {
					this.rank.spriteName = "rank_5";
				} else if (level <= 19999) {
					this.rank.spriteName = "rank_6";
				} else if (level <= 49999) {
					this.rank.spriteName = "rank_7";
				} else {
					this.rank.spriteName = "rank_8";
				}
			}

			if (gameRoom != -1) {
				if (gameRoom == 0) {
					game.text = RentetiaUtility.GetSystemMsg (450);
				} else {
					string gameRoomStr = string.Empty;
					// Rooms 32 and 14 use their own message IDs; any other room N uses message 400
					// + N, so room 5 gives 405.
					switch(gameRoom)
					{
					case 32:
						gameRoomStr = RentetiaUtility.GetSystemMsg (132507);
						break;
					case 14:
						gameRoomStr = RentetiaUtility.GetSystemMsg (25403);
						break;
					default:
						gameRoomStr = RentetiaUtility.GetSystemMsg (400 + gameRoom);
						break;
						
					}
					game.text = gameRoomStr;
				}
			}
		}

		/// <summary>
		/// Clears the running flag and the wait counter so the next queued total can start, turns
		/// off the flash, and stops and hides each coin effect that is playing or active.
		/// </summary>
		private void endPlayMoney()
		{
			playMenoyRun = false;
			delayPlayMenoyRun = 0;
			if (flashBackground != null) {
				flashBackground.enabled = false;
			}
			if (coinsGold != null)
			{
				if (coinsGold.isPlaying || coinsGold.gameObject.activeSelf)
				{
					coinsGold.Stop();
					coinsGold.gameObject.SetActive(false);
				}
			}
			if (coinsSilver != null)
			{
				if (coinsSilver.isPlaying || coinsSilver.gameObject.activeSelf)
				{
					coinsSilver.Stop();
					coinsSilver.gameObject.SetActive(false);
				}
			}
			if (RentetiaUtility.languageCode == 18)
			{
				if (coinsSilverWin != null)
				{
					if (coinsSilverWin.isPlaying || coinsSilverWin.gameObject.activeSelf)
					{
						coinsSilverWin.Stop();
						coinsSilverWin.gameObject.SetActive(false);
					}
				}
				if (coinsSilverLose != null)
				{
					if (coinsSilverLose.isPlaying || coinsSilverLose.gameObject.activeSelf)
					{
						coinsSilverLose.Stop();
						coinsSilverLose.gameObject.SetActive(false);
					}
				}
			}

		}

		/// <summary>
		/// The panel is told to delete the player before Clear empties the label, because the name
		/// passed to it is read from unitName or theName.
		/// </summary>
		public void stopFollow()
		{
			if (unitName.text.Equals (string.Empty)) {
				return;
			}
			if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.followPanel != null) {
				if (RentetiaUtility.languageCode == 18)
				{
					if (string.IsNullOrEmpty (this.theName))
					{
						XMain.instance.lobby.followPanel.deleteFollowPlayer(ID,unitName.text);
					}
					else
					{
						XMain.instance.lobby.followPanel.deleteFollowPlayer(ID,theName);
					}

				}
				else
				{
					XMain.instance.lobby.followPanel.deleteFollowPlayer(ID,unitName.text);
				}
			}
			// Resetting getFBCount allows avatar requests again for the next player, and clearing
			// the queues drops pending totals.
			autoDeleteCount = 0;
			getFBCount = 0;
			addMoney = 0;
			menoyQueue.Clear();
			silverQueue.Clear();
			endPlayMoney();
			Clear();
		}


		/// <summary>
		/// The second argument is true when the slot shows the local player. With language code 18
		/// and theName set, it opens even if the label is empty.
		/// </summary>
		public void onClickThis(GameObject gameObject)
		{
			if (RentetiaUtility.languageCode == 18)
			{
				if (string.IsNullOrEmpty (this.theName))
				{
					if (!string.IsNullOrEmpty (unitName.text))
					{
						XMain.instance.lobby.OpenPlayerInfo(unitName.text, BasicInfo.playerName.Equals(unitName.text));
					}
				}
				else
				{
					XMain.instance.lobby.OpenPlayerInfo(theName, BasicInfo.playerName.Equals(theName));
				}
			}
			else
			{
				if (!string.IsNullOrEmpty (unitName.text))
				{
					XMain.instance.lobby.OpenPlayerInfo(unitName.text, BasicInfo.playerName.Equals(unitName.text));
				}
			}
		}

		/// <summary>
		/// On activation with more than one queued total, one is dequeued and written straight to
		/// the label, gold first; currentMenoy and currentSilver stay unchanged. Any exception is
		/// ignored.
		/// </summary>
		public void setActive(bool a)
		{
			try{
				gameObject.SetActive(a);
				if(a && menoyQueue.Count>1){
					money.text = menoyQueue.Dequeue().ToString();
				}else if(a && silverQueue.Count>1){
					money.text = silverQueue.Dequeue().ToString();
				}
			}catch{

			}
		}

	}
}
