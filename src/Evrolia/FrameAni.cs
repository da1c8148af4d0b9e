/*
 * Keeps per-cell state for 15 grid cells: a dark mask object, and a sprite that plays either a
 * looping win frame or a one-shot explode frame. Play gives a cell its kind and frame 0; Update
 * steps every playing cell together once per Speed frames, wrapping loops and hiding finished
 * explosions. CloseMask turns masks and frames off and runs once on Awake.
 */
using UnityEngine;

namespace Evrolia
{
	// The 15 cells' dark masks and frame animations (a looping win frame, a one-shot explode frame)
	public class FrameAni : MonoBehaviour
	{
		public GameObject[] m_Masks = new GameObject[15];
		public UISprite[] m_Frames = new UISprite[15];
		public string LoopName = "frame_";
		public int LoopCount = 20;
		public string ExplodeName = "explode_";
		public int ExplodeCount = 12;
		public int Speed = 2;

		enum enuFrame
		{
			NONE,
			LOOP,
			EXPLODE,
		}
		/// <summary>
		/// Kind and frame index of each cell, indexed like m_Frames.
		/// </summary>
		private enuFrame[] m_enuFrame = new enuFrame[15];
		private int[] m_iFrame = new int[15];
		private int Timer = 0;
		private int i;

		void Awake()
		{
			CloseMask();
		}

		// darken every cell that is not flagged
		public void SetMask(bool[] data)
		{
			for (i = 0; i < data.Length && i < m_Masks.Length; i++)
			{
				if (m_Masks[i] != null)
				{
					// A cell flagged true stays bright; only the overlap of data and m_Masks is
					// set.
					m_Masks[i].SetActive(!data[i]);
				}
			}
		}

		public void SetFrameLoopAni(bool[] data)
		{
			for (int n = 0; n < data.Length && n < m_Frames.Length; n++)
			{
				if (data[n])
				{
					Play(n, enuFrame.LOOP);
				}
			}
		}

		public void SetFrameExplodeAni(int index)
		{
			Play(index, enuFrame.EXPLODE);
		}

		// masks off, frames off
		public void CloseMask()
		{
			for (i = 0; i < 15; i++)
			{
				if (i < m_Masks.Length && m_Masks[i] != null)
				{
					m_Masks[i].SetActive(false);
				}
				if (i < m_Frames.Length && m_Frames[i] != null)
				{
					m_enuFrame[i] = enuFrame.NONE;
					m_Frames[i].gameObject.SetActive(false);
				}
			}
		}

		private void Play(int index, enuFrame kind)
		{
			m_enuFrame[index] = kind;
			m_iFrame[index] = 0;
			// Play needs a sprite at this index and restarts from frame 00 even if the cell is
			// already playing.
			m_Frames[index].gameObject.SetActive(true);
			m_Frames[index].spriteName = FrameName(index);
		}

		private string FrameName(int index)
		{
			// With the defaults, a loop cell on frame 3 shows frame_03 and an explode cell shows
			// explode_03.
			return (m_enuFrame[index] == enuFrame.LOOP ? LoopName : ExplodeName) + m_iFrame[index].ToString("00");
		}

		void Update()
		{
			Timer++;
			if (Timer < Speed)
			{
				return;
			}
			// All cells share one timer, so with Speed 2 every playing cell steps on every second
			// Update.
			Timer = 0;
			for (i = 0; i < m_Frames.Length; i++)
			{
				if (m_enuFrame[i] == enuFrame.NONE)
				{
					continue;
				}
				m_iFrame[i]++;
				// Loop cells cycle 00 to LoopCount - 1; explode cells show 00 to ExplodeCount - 1
				// once, then turn off.
				if (m_enuFrame[i] == enuFrame.LOOP && m_iFrame[i] >= LoopCount)
				{
					m_iFrame[i] = 0;
				}
				else if (m_enuFrame[i] == enuFrame.EXPLODE && m_iFrame[i] >= ExplodeCount)
				{
					m_enuFrame[i] = enuFrame.NONE;
					m_Frames[i].gameObject.SetActive(false);
					continue;
				}
				m_Frames[i].spriteName = FrameName(i);
			}
		}
	}
}
