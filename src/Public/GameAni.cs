/*
 * Plays frame animations on up to fifteen cell sprites. setIconList sets each cell's icon number,
 * and setAniPlay starts cells, looping or once. Every Speed frames, Update moves each playing cell
 * on by one frame and builds its sprite name from the icon and frame. StopAni stops and hides
 * every cell, and Awake also runs it.
 */
using UnityEngine;

namespace Public
{
	// Win animations of the 15 reel cells: each flagged cell plays its icon's frames over the reel
	public class GameAni : MonoBehaviour
	{
		public UISprite[] m_Icons = new UISprite[15];
		// frame name: IconName + icon(00) + "_" + frame(00)
		public string IconName = "icon_";
		public int FrameCount = 30;
		public int Speed = 2;

		private int[] m_IconList = new int[15];
		private bool[] m_bPlay = new bool[15];
		private bool[] m_bLoop = new bool[15];
		private int[] m_iFrame = new int[15];
		private int Timer = 0;
		/// <summary>
		/// This loop counter field is shared by several methods.
		/// </summary>
		private int i;

		void Awake()
		{
			StopAni();
		}

		public void setIconList(int[] data)
		{
			for (i = 0; i < data.Length && i < m_IconList.Length; i++)
			{
				m_IconList[i] = data[i];
			}
		}

		// line wins loop; other cells play once and hold the last frame
		public void setAniPlay(bool[] data, bool e_bIsLine = true)
		{
			for (int n = 0; n < data.Length && n < m_Icons.Length; n++)
			{
				if (data[n])
				{
					Play(n, e_bIsLine);
				}
			}
		}

		/// <summary>
		/// The cell starts only if it is not already playing, so repeated calls never restart it at
		/// frame 0.
		/// </summary>
		public void setAniPlay(int index)
		{
			if (!m_bPlay[index])
			{
				Play(index, true);
			}
		}

		public void StopAni()
		{
			for (i = 0; i < m_Icons.Length; i++)
			{
				m_bPlay[i] = false;
				if (m_Icons[i] != null)
				{
					m_Icons[i].gameObject.SetActive(false);
				}
			}
		}

		private void Play(int index, bool loop)
		{
			m_bPlay[index] = true;
			m_bLoop[index] = loop;
			m_iFrame[index] = 0;
			m_Icons[index].gameObject.SetActive(true);
			m_Icons[index].spriteName = FrameName(index);
		}

		private string FrameName(int index)
		{
			// Icon 3 at frame 7 with the default prefix gives "icon_03_07".
			return IconName + m_IconList[index].ToString("00") + "_" + m_iFrame[index].ToString("00");
		}

		void Update()
		{
			Timer++;
			// With Speed 2 the frame moves every second call; with Speed 1 or less it moves every
			// call.
			if (Timer < Speed)
			{
				return;
			}
			Timer = 0;
			for (i = 0; i < m_Icons.Length; i++)
			{
				if (!m_bPlay[i])
				{
					continue;
				}
				// A cell that does not loop stays on frame FrameCount - 1 and keeps being redrawn.
				if (m_iFrame[i] < FrameCount - 1)
				{
					m_iFrame[i]++;
				}
				else if (m_bLoop[i])
				{
					m_iFrame[i] = 0;
				}
				m_Icons[i].spriteName = FrameName(i);
			}
		}
	}
}
