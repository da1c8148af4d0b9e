using UnityEngine;
using Public;
using Lobby;

namespace Game19
{
	// sounds of the scratch lottery (Game19.m_Sounds slots)
	public enum SoundName
	{
		Award,
		CoinSize,
		NoAward,
		Rasp,
		Scratch
	}

	// a WuKong card cell: the player's number and its prize
	public class WuKongData
	{
		public int Number;
		public int Prize;
	}

	// scratch lottery, the scene's root: buys (19,1) and exchanges (19,2) on the main service
	public class Game19 : MonoBehaviour
	{
		public RentetiaIOStream m_NetIO;
		public GamePageMgr m_GamePageMgr;
		public GameObject m_MainPage;
		public GameObject m_GamePage;
		public AudioSource m_SoundPlayer;
		public AudioClip[] m_Sounds;
		public AudioClip m_BGMusic;
		private AudioSource m_BGSound;

		void Start()
		{
			if (m_NetIO == null)
				m_NetIO = GetComponent<RentetiaIOStream>();
			if (!XMain.isDestroy)
			{
				// asks the main service to enter game 19; a 101 reply other than 1 sends the
				// player back to the lobby
				XMain.instance.send(new byte[] { 0, 101, 19 });
				if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
					XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, new BasicInfo.backDelegate(onClickBack));
			}
			PlayBGSound();
			// a leftover repeating call would double the polling; one read every 0.1 s
			CancelInvoke("GraphicUpdate");
			InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
		}

		void OnDestroy()
		{
			StopPlayBGSound();
		}

		void GraphicUpdate()
		{
			byte[] data = new byte[0];
			// at most one message is handled per tick; data[1] picks the handler
			if (!m_NetIO.read(ref data))
				return;
			switch (data[1])
			{
				case 101:
					if (data[2] != 1)
						XMain.instance.LoadSceneWithLoading("Lobby");
					break;
				case 1:
					RcvLotteryCard(data);
					break;
				case 2:
					// the prize is in bytes 2..5, the item index in byte 6
					m_GamePageMgr.ExchangeSuccess(ReadInt(data, 2), data[6]);
					break;
			}
		}

		// [2] type; fruit: cells of (prize u32, item u8); WuKong: lucky numbers A, B (cell 0), then cells 1.. of (number u8, prize u32)
		void RcvLotteryCard(byte[] data)
		{
			int type = data[2];
			int pos = 3;
			if (type == 0)
			{
				// cells are 5 bytes from byte 3; fewer than 5 bytes left over are ignored, so 48
				// bytes give cells 0..8
				for (int i = 0; pos + 5 <= data.Length; i++, pos += 5)
				{
					int item = data[pos + 4];
					// item 0 means no item; any other names item 60000 + item
					m_GamePageMgr.SetFruitData(i, ReadInt(data, pos), item > 0 ? ItemInfo.getItemInfo(60000 + item).itemName : string.Empty);
				}
			}
			else
			{
				m_GamePageMgr.SetWuKongLuckyNum(data[3], data[4]);
				pos = 5;
				// cell 0 holds the lucky numbers, so players start at index 1 and byte 5
				for (int i = 1; pos + 5 <= data.Length; i++, pos += 5)
				{
					WuKongData cell = new WuKongData();
					cell.Number = data[pos];
					cell.Prize = ReadInt(data, pos + 1);
					m_GamePageMgr.SetWuKongPlayerData(i, cell);
				}
			}
			m_GamePageMgr.OpenLotteryGame(type);
		}

		static int ReadInt(byte[] data, int pos)
		{
			// big-endian: 00 00 01 2C gives 300; a first byte of 0x80 or more gives a negative
			// value
			return (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
		}

		// a lottery card of the type (0 fruit, 1 WuKong) is bought
		public void OnClickLottery(int type)
		{
			m_NetIO.write(new byte[] { 19, 1, (byte)type });
		}

		public void SendExchange(int type)
		{
			m_NetIO.write(new byte[] { 19, 2, (byte)type });
		}

		public void PlayerSound(SoundName name)
		{
			// the scratch sound is not restarted while it plays
			if (name == SoundName.Scratch && m_SoundPlayer.isPlaying)
				return;
			// one shared source, so a new sound cuts off whatever is playing
			m_SoundPlayer.clip = m_Sounds[(int)name];
			m_SoundPlayer.Play();
		}

		public void SwitchGamePage()
		{
			m_MainPage.SetActive(!m_MainPage.activeSelf);
			// follows the main page's new state, so exactly one of the two is active
			m_GamePage.SetActive(!m_MainPage.activeSelf);
		}

		public void PlayBGSound()
		{
			if (m_BGSound == null)
				m_BGSound = SoundPlayer.PlaySound(m_BGMusic, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music);
		}

		public void StopPlayBGSound()
		{
			if (m_BGSound != null)
				m_BGSound.Stop();
			m_BGSound = null;
		}

		public void onClickBack()
		{
			// leaving is refused while a card is open
			if (m_GamePage.activeSelf)
				return;
			m_NetIO.write(new byte[] { 0, 100, 19 });
			XMain.instance.LoadSceneWithLoading("Lobby");
		}
	}
}
