/*
 * Indexes AllSounds by clip name at Awake and plays clips by name through SoundPlayer. When
 * avoidRepeat is set, the returned AudioSource is tracked, and the same clip is refused until
 * Update sees that source stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Public
{
	/// <summary>
	/// 收集所有的音效並且方便我們讀取
	/// 不需把他加到prefab上面
	/// </summary>
	[ExecuteInEditMode]
	public class SoundsLoader : MonoBehaviour
	{
		/// <summary>
		/// 找出此BasePlayer的所有SoundList
		/// 所以各遊戲不要把名字取相同
		/// </summary>
		public bool AutoFindAll;
		
		public AudioClip[] AllSounds;
	
		public Dictionary<string, int> Name2Index = new Dictionary<string, int>();
	
		ArrayList avoidRepeatSound = new ArrayList();
		
		void Awake()
		{
			if(AllSounds == null )
				return;
			
			for(int i = 0 ; i < AllSounds.Length ; i++)
			{
				// Null slots are skipped but keep their index, so Name2Index values still match
				// AllSounds positions. A duplicate clip name throws in Dictionary.Add.
				if (AllSounds[i] == null)
				{
					continue;
				}
				
                Name2Index.Add(AllSounds[i].name, i);
			}
		}
				
		void Update()
		{
			if (avoidRepeatSound.Count<=0) 
			{
				return;
			}

			foreach(AudioSource playingsound in avoidRepeatSound)
			{
				if (!playingsound.isPlaying) 
				{
					// Only one finished source is removed per frame. Breaking right after Remove
					// keeps the foreach from going on over a changed ArrayList.
					avoidRepeatSound.Remove(playingsound);
					break;
				}
			}
				
		}
			
		void LateUpdate()
		{
		}
			
		public void Play(string filename, bool avoidRepeat = false)
		{
			// 沒有此音效
			if( !Name2Index.ContainsKey(filename)) 
				return;
			
			int index = Name2Index[filename];
			// Guards against AllSounds being shortened after Awake built the name map.
			if(index >= AllSounds.Length )
				return;
            
			if (avoidRepeat)
			{
				foreach (AudioSource playingsound in avoidRepeatSound) 
				{
					if (playingsound.clip == AllSounds[index]) 
					{
						return;
					}				
				}
			}
			
            var source = SoundPlayer.PlaySound(AllSounds[index], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			
			if(source != null && avoidRepeat)
				avoidRepeatSound.Add(source);
		}
		
		public void Clear()
		{
			// Forgets every tracked source, so any clip can be played again at once.
			avoidRepeatSound.Clear();
		}
		
	}
}
