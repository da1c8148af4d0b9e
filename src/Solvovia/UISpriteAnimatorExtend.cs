/*
 * Plays a list of sprite animations in sequence and runs events when a chosen animation shows a
 * chosen frame. Play activates the first one. Update waits while the current one plays, then
 * deactivates it and moves to the next, leaving the last one active when the list ends. When the
 * dealer's m_bShowDealer is false, Start clears the atlases and frames are stepped by hand: the
 * number after namePrefix goes up by one every delay frames. Playback ends once that number passes
 * the value emptyAnimIndex holds for the prefix.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvovia{
	public class UISpriteAnimatorExtend : MonoBehaviour {
		private int gameFps = 30;
		private int fps = 20;
		private UISpriteAnimation currentAnimation;
		
		public UISpriteAnimation[] animations;
		
		public int[] eventAnimationIndex;
		public string[] eventSpriteName;
		public EventDelegate[] events;

		private int time;
		private int delay;
		private int oldIndex = -1;
		private string oldSpriteName = string.Empty;	
		private int playIndex = -1;
		
		/// <summary>
		/// Static, so all instances share it, and only the first Start fills it. Each value is the
		/// last frame number counted as playing for that prefix.
		/// </summary>
		private static Dictionary<string,int> emptyAnimIndex = new Dictionary<string,int>();
		private void Start()
		{
			if(emptyAnimIndex.Count == 0){
				emptyAnimIndex.Add("dealer_a_", 9);
				emptyAnimIndex.Add("dealer_b_", 20);
				emptyAnimIndex.Add("dealer_c_", 20);
				emptyAnimIndex.Add("dealer_d_", 20);
				emptyAnimIndex.Add("dealer_e_", 18);
				emptyAnimIndex.Add("dealer_f_", 26);
				emptyAnimIndex.Add("dealer_g_", 20);
				emptyAnimIndex.Add("dealer_h_", 4);
			}
			
			if(GameCenter.instance.gamePanel.dealer.m_bShowDealer == false){
				for(int i=0;i<animations.Length;++i)
				{
					animations[i].GetComponent<UISprite>().atlas = null;
				}
			}
			
			// Integer division: 30 / 20 = 1, so a manual step happens every frame.
			delay = (gameFps/fps);
		}
		
		void Update(){
			if(playIndex < 0)
				return;
			
			if(playIndex >= animations.Length)
			{
				playIndex = -1;
				return;
			}
			
			if(isPlaying()){
				UISprite sprite = animations[playIndex].GetComponent<UISprite>();
				if(sprite == null){
					return;
				}
				// Events run once per change of animation or sprite name, not every frame.
				if(oldIndex != playIndex || oldSpriteName.Equals(sprite.spriteName) == false){
					doEvents(playIndex, sprite.spriteName);
					oldIndex = playIndex;
					oldSpriteName = sprite.spriteName;
				}
				if(!GameCenter.instance.gamePanel.dealer.m_bShowDealer)
				{
					++time;
					if(time == delay)
					{
						// Example: prefix dealer_a_ with sprite dealer_a_07 gives 7, then 8, then
						// dealer_a_08 through the two-digit D2 format.
						string spriteName = sprite.spriteName.Replace(animations[playIndex].namePrefix, string.Empty);
						int spriteIndex = 0;
						// A suffix that is not a number leaves the sprite unchanged.
						if(int.TryParse(spriteName, out spriteIndex)){
							++spriteIndex;
							sprite.spriteName = animations[playIndex].namePrefix + spriteIndex.ToString("D2");
						}
						time = 0;
					}
				}
			}else{
				animations[playIndex].gameObject.SetActive(false);
				
				playIndex ++;
				if(playIndex >= animations.Length)
				{
					// Reactivates the last animation so its final frame stays visible.
					animations[playIndex-1].gameObject.SetActive(true);
					playIndex = -1;
					return;
				}
				
				animations[playIndex].gameObject.SetActive(true);
				animations[playIndex].ResetToBeginning();
				animReset(playIndex);
			}
		}
		
		private bool isPlaying(){
			if(GameCenter.instance.gamePanel.dealer.m_bShowDealer){
				return animations[playIndex].isPlaying;
			}else{
				UISprite sprite = animations[playIndex].GetComponent<UISprite>();
				if(sprite == null){
					return false;
				}
				string spriteName = sprite.spriteName.Replace(animations[playIndex].namePrefix, string.Empty);
				int spriteIndex = 0;
				if(int.TryParse(spriteName, out spriteIndex) == false){
					return false;
				}
				string name = animations[playIndex].namePrefix;
				if(!emptyAnimIndex.ContainsKey(name)){
					return false;
				}
				// The animation counts as playing while the suffix is at most the mapped value.
				// Example: dealer_h_ maps to 4, so frame 05 ends it.
				return (spriteIndex <= emptyAnimIndex[name]);
			}
		}

		private void doEvents(int animationIndex, string spriteName){
			for(int i=0;i<eventAnimationIndex.Length;++i)
			{
				// Skips entries whose sprite name or event is missing because those arrays are
				// shorter.
				if(i >= eventSpriteName.Length || i >= events.Length){
					continue;
				}
				if(eventAnimationIndex[i] != animationIndex){
					continue;
				}
				if(eventSpriteName[i].Equals(spriteName) == false){
					continue;
				}
				
				events[i].Execute();
			}
		}
		
		public virtual void init(){
			playIndex = -1;
			oldIndex = -1;
			oldSpriteName = string.Empty;
			for(int i=0;i<animations.Length;++i)
			{
				animations[i].gameObject.SetActive(false);
			}
		}

		public virtual void Play(){
			if(animations.Length <= 0){
				return;
			}
			// init deactivates every animation and clears the tracking, so the events for the
			// first frame fire again.
			init();
			playIndex = 0;
			animations[0].gameObject.SetActive(true);
			animations[0].ResetToBeginning();
			animReset(0);
		}

		private void animReset(int index){
			if(GameCenter.instance.gamePanel.dealer.m_bShowDealer){
				return;
			}
			if(index >= animations.Length){
				return;
			}
			UISprite sprite = animations[index].GetComponent<UISprite>();
			if(sprite == null){
				return;
			}
			// In manual mode each animation restarts at frame suffix 01.
			sprite.spriteName = animations[index].namePrefix + "01";
		}
	}
}
