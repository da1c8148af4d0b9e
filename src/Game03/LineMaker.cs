/*
 * Finds eight line sprites, Line0 to Line7, under a fixed scene path and hides them; ShowLine
 * hides all of them, then lights line n-1 for each digit n from 1 to 8 in its string.
 */
using UnityEngine;

namespace Game03
{
	public class LineMaker
	{
		const int MAXLINES = 8;
		UISprite[] Lines = new UISprite[MAXLINES];
		
		public LineMaker()
		{
			GameObject LinesGo = GameObject.Find("Game03/GameRoot/GameControlPanel/Lines");
			for(int i = 0 ; i < MAXLINES ; ++i)
			{
				Lines[i] = LinesGo.transform.FindChild(string.Format("Line{0}" , i)).GetComponent<UISprite>();
				Lines[i].alpha = 0;
			}
		}
		
		
		int i;
		public void ShowLine(string ll)
		{
			int num = 0;
			Reset();
			for(i = 0 ; i < ll.Length; i++)
			{
				bool isConvert = false;
				isConvert = int.TryParse(ll.Substring(i , 1) , out num);
				if(num > 0 && isConvert)
					Lines[num - 1].alpha = 1;
				
			}
			
		}
		
		public void Reset()
		{
			for(i = 0 ; i < MAXLINES; ++i)
			{
				Lines[i].alpha = 0;
			}			
		}
	}
}
