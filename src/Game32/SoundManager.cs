/*
 * Keeps the game's sound clips behind a static instance that `Awake` registers and `OnDestroy`
 * clears. `GetSound` indexes `AllSounds`. `PlayBGMusic` keeps the returned `AudioSource` so that a
 * later `DestroyBGMusic` can stop it.
 */
using UnityEngine;

namespace Game32
{
	public partial class SoundManager : MonoBehaviour
	{
		private static SoundManager _instance = null;

		public AudioClip[] AllSounds;

		private int musicIndex;

		private AudioSource bgMusic;

		public static SoundManager GetInstance
		{
			get
			{
				if (null == SoundManager._instance)
				{
					SoundManager._instance = new SoundManager();
				}

				return SoundManager._instance;
			}
		}

		private void Awake()
		{
			SoundManager._instance = this;
		}

		public AudioClip GetSound(int soundIndex)
		{
			// This returns null when no instance is registered, when the index is out of range, or
			// in test mode. For example, with 40 clips, index 40 or -1 yields null.
			if (SoundManager._instance != null && soundIndex >= 0 && soundIndex < SoundManager._instance.AllSounds.Length && !Game32Root.bTestMode)
			{
				return SoundManager._instance.AllSounds[soundIndex];
			}
			return null;
		}

		public void PlayBGMusic()
		{
			this.bgMusic = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(this.musicIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		public void DestroyBGMusic()
		{
			this.bgMusic.Stop();
			// `DestroyBGMusic` needs a prior `PlayBGMusic`, because `bgMusic.Stop` is called
			// without a null check.
			this.bgMusic = null;
		}

		private void OnDestroy()
		{
			SoundManager._instance = null;
		}
	}
}
