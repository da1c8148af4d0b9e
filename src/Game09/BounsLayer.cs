/*
 * Skins a bonus banner: setStyle picks one of three sprite-name prefixes, and show assigns a
 * background and four word sprites by appending 1 to 5 to that prefix. A style other than 1, 2 or
 * 3 keeps the previous prefix.
 */
using UnityEngine;
using Utility;

namespace Game09{
	public class BounsLayer : MonoBehaviour {

		public UISprite bg;
		public UISprite word1;
		public UISprite word2;
		public UISprite word3;
		public UISprite word4;

		private string spritePreName="bonus01_";
		
		//设置样式
		public void setStyle(int style)
		{
			if(style==1)
			{
				spritePreName="bonus01_";
			}
			else if(style==2)
			{
				spritePreName="bonus02_";
			}
			else if(style==3)
			{
				spritePreName="bonus03_";
			}
			
			show();
		}
		
		//？？显示
		private void show()
		{
			bg.spriteName=spritePreName+"1";
			
			// Language code 0 resizes word2 to its sprite's size; any other code centres word1 on
			// x = 0 and resizes word1 instead.
			switch(RentetiaUtility.languageCode){
			case 0:
				word1.spriteName=spritePreName+"2";
				word2.spriteName=spritePreName+"3";
				word3.spriteName=spritePreName+"4";
				word4.spriteName=spritePreName+"5";
				
				word2.MakePixelPerfect();
				
				break;
			default:
				word1.transform.localPosition=new Vector3(0,word1.transform.localPosition.y,word1.transform.localPosition.z);
				word1.spriteName=spritePreName+"2";
				word2.spriteName=spritePreName+"3";
				word3.spriteName=spritePreName+"4";
				word4.spriteName=spritePreName+"5";

				word1.MakePixelPerfect();
				
				break;
			}
			
		}
		
	}
}
