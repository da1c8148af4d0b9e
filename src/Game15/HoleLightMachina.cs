/*
 * Shows a two-sprite light in one of colour types 0 to 2. startRandomTypeChange starts a slow
 * flash and makes Update pick a random type every frame until stopAtType fixes the type, turns the
 * light off and can restart a slow flash.
 */
using UnityEngine;

namespace Game15
{
	public class HoleLightMachina : MonoBehaviour {
		public UISprite back;
		public UISprite front;
		public LightEffect plight;
		private int currentType;
		private int animateType;
		private int animateCount;
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			if(animateType == 0)
				return;
			else if(animateType == 1)
			{
				setType(Random.Range(0,3));
			}
		}
		
		public void startRandomTypeChange()
		{
			plight.slowFlash();
			animateType = 1;
		}
		
		public void stopAtType(int type, bool slowFlash)
		{
			setType(type);
			animateType = 0;
			plight.turnOff();
			if(slowFlash)
				plight.slowFlash2();
		}
		
		public void setType(int type)
		{
			// Values outside 0 to 2 store currentType but leave the sprites unchanged.
			currentType = type;
			if(currentType == 0)
			{
				back.spriteName = "light_y";
				front.spriteName = "light_r";
			}
			else if(currentType == 1)
			{
				back.spriteName = "light_b";
				front.spriteName = "light_b2";
			}
			else if(currentType == 2)
			{
				back.spriteName = "light_g";
				front.spriteName = "light_g2";
			}
		}
		
		public void alwaysLightOn()
		{
			plight.keepLight();
		}
		
		public void suggestLightOn()
		{
			plight.slowFlash2();
		}
		
		public void turnOff()
		{
			// Restores the type-0 sprites without changing currentType or animateType.
			back.spriteName = "light_y";
			front.spriteName = "light_r";
			plight.turnOff();
		}
	}
}
