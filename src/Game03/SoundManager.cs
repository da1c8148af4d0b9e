/*
 * Hands out AudioClips by SOUND_TYPE through a static instance that Awake registers and OnDestroy
 * clears.
 */
using UnityEngine;

namespace Game03
{
	public class SoundManager : MonoBehaviour
	{
		public enum SOUND_TYPE
		{
			BUTTON_CLICK,//點下按鈕
			BUTTON_BET,//買注
			BUTTON_START,//轉動下注
			BUTTON_STOP,//跳停
			BG,//背景
			NG_RUN,//一般旋轉
			NG_STOP,//一般停
			NG_WIN,//一般贏
			LOGO_7,//七條即時秀
			BIG_WIN,//大贏
			SG_RUN,//777優先停轉動
			SG_STOP,//777優先停停下
			BUTTON_INTO,//點進台
			BUTTON_EXIT,//退出
			BUTTON_INFO,//問號賠分表
			DEMO_COLLECT,//Demo轉換
		}
		
		public AudioClip[] AllSounds = new AudioClip[14];
		
		#region Single
		private static SoundManager m_Instance = null;
		public static SoundManager GetInstance
		{
			get
			{
				if (null == m_Instance)
				{
					m_Instance = new SoundManager();
				}
				return m_Instance;
			}
		}
		#endregion
		
		private void Awake()
		{
			m_Instance = this;
		}
		
		/// <summary>
		/// Returns null while no instance is registered; otherwise the enum value is the array
		/// index, so BG reads AllSounds[4].
		/// </summary>
		public AudioClip GetSound(SOUND_TYPE soundType)
		{
			if (m_Instance!=null)
			{
				return AllSounds[(int)soundType];
			}
			return null;
		}
		
		private void OnDestroy()
		{
			m_Instance = null;
		}
	}
}
