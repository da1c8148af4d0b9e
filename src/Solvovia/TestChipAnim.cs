/*
 * Test panel whose slider callbacks push tuning values into an OtherPlayerChipMag, while a label
 * shows each frame how many bet entries it holds.
 */
using UnityEngine;

namespace Solvovia
{
	public class TestChipAnim : MonoBehaviour
	{
		public OtherPlayerChipMag otherPlayerChipMag;
		public UISlider basicTick;
		public UISlider ranTick;
		public UISlider speed;
		public UISlider slowSpeed;
		public UISlider chipDelay;
		public UISlider playerNameDelay;
		public UISlider chipFadeAlpha;
		public UISlider playerNameFadeAlpha;
		public UILabel count;
		/// <summary>
		/// Tracks go's visibility for onClickShow and starts as shown, so if go begins inactive the
		/// first click keeps it hidden.
		/// </summary>
		private bool isShow = true;
		public GameObject go;
		
		void Update()
		{
			count.text = string.Empty + otherPlayerChipMag.listPlayerBetData.Count;
		}
		
		public void changeBasicTick()
		{
			// Slider values are scaled by 100 and truncated, so 0.37 becomes 37. Only the basic
			// tick is raised to at least 1.
			int tick = (int)(basicTick.value * 100);
			if( tick <= 0 )
			{
				tick = 1;
			}
			otherPlayerChipMag.setBasicTick( tick );
		}

		public void changeRanTick()
		{
			int _ranTick = (int)(ranTick.value * 100);
			otherPlayerChipMag.setRanTick( _ranTick );
		}

		public void changeSpeed()
		{
			float _speed = speed.value;
			otherPlayerChipMag.setAnimSpeed( _speed );
		}

		public void changeChipDelay()
		{
			int chipDelay = (int)(this.chipDelay.value * 100);
			otherPlayerChipMag.setChipDelay( chipDelay );
		}

		public void changePlayerNameDelay()
		{
			int playerNameDelay = (int)(this.playerNameDelay.value * 100);
			otherPlayerChipMag.setPlayerNameDelay( playerNameDelay );
		}

		public void changeChipFadeAlpha()
		{
			float alpha = chipFadeAlpha.value;
			otherPlayerChipMag.setChipFadeAlpha( alpha );
		}

		public void changePlayerNameFadeAlpha()
		{
			float alpha = playerNameFadeAlpha.value;
			otherPlayerChipMag.setPlayerNameFadeAlpha( alpha );
		}
		
		public void onClickShow()
		{
			isShow = !isShow;
			go.SetActive( isShow );
		}
	}
}
