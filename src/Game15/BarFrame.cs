/*
 * Animates one bar reel with two stacked sprites: frame0 sits at mainItemPosition and frame1 one
 * item (70 units) above it. MoveRelative moves both, and when the main item passes a full step it
 * moves frame1's icon into frame0 and draws a new random icon. Spin starts rolling, and Stop
 * switches to slowing down. The next wrap after that loads finalIcon, which scrolls into place and
 * ends in a damped sine bounce before GridStatus returns to 0.
 */
using UnityEngine;

namespace Game15
{
	public class BarFrame : MonoBehaviour {
		public UISprite frame0;
		public UISprite frame1;
		public LightEffect backLight;
		private int m_ItemSize = 70;
		private float m_Speed;
		private float Accelerator = 4.0f;
		private int animateCounter;
		private bool slowDown;
		private string iconHead = "bar0";
		//status:0->no animate,1->rolling,2->to final,3->retreat
		public int GridStatus;
		public int finalIcon;
		private int frame0Icon;
		private int frame1Icon;
		private int tempr;
		private bool toFinalSignal;
		private bool finalChanged;
		private double degree;
		private Vector3 mainItemPosition = Vector3.zero;
		private Vector3 subItemPosition = Vector3.zero;
		
		public void Reset()
		{
			// frame0Icon is kept; Start seeds it before calling Reset.
			frame1Icon = Random.Range(0,7);
			frame0.spriteName = iconHead + frame0Icon +"";
			frame1.spriteName = iconHead + frame1Icon +"";
			m_Speed = 1.0f;
			mainItemPosition = Vector3.zero;
			MoveRelative();
		}
		
		public void directSetFrame(int icon)
		{
			frame0Icon = icon;
			frame0.spriteName = iconHead + frame0Icon +"";
			frame0.alpha = 1.0f;
		}
		
		public void directSetFrameByFinal()
		{
			frame0Icon = finalIcon;
			frame0.spriteName = iconHead + frame0Icon +"";
			frame0.alpha = 1.0f;
		}
		
		void Start () {
			frame0Icon = Random.Range(0,7);
			Reset();
		}
		
		
		void Update () {
			if(GridStatus == 0)
				return;
			//若在转动中:
			if(GridStatus == 1)
			{
				// Spin sets speed to -15, so the reel first drifts back for a few frames, then
				// gains 4 per frame up to 30.
				m_Speed = m_Speed + Accelerator;
				if(m_Speed > 30)
				{
					m_Speed = 30;
				}
				mainItemPosition.y -= m_Speed;
				MoveRelative();
			}
			//若進入减速阶段
			else if(GridStatus == 2)
			{
				if(finalChanged)
				{
					mainItemPosition.y -= m_Speed;
					MoveRelative();
					// Scrolling continues until the main item reaches -70, which puts frame1,
					// holding the final icon, at the origin.
					if(mainItemPosition.y <= -m_ItemSize)
					{
						GridStatus = 3;
						Shaking();
					}
				}
				else
				{
					// Speed decays by 0.8 per frame with a floor of 5, and toFinalSignal makes the
					// next wrap load finalIcon.
					toFinalSignal = true;
					m_Speed *= 0.8f;
					if(m_Speed < 5)
					{
						m_Speed = 5;
					}
					mainItemPosition.y -= m_Speed;
					MoveRelative(); 
				}
			}
			//if正在弹性状态；
			else if(GridStatus == 3)
			{
				Shaking();
				// The bounce ends once its shrinking amplitude falls below 0.2.
				if(m_Speed < 0.2f)
				{
					GridStatus = 0;
				}
			}
		}
		
		
		public void Spin()
		{
			toFinalSignal = false;
			finalChanged = false;
			m_Speed = -15f;
			GridStatus = 1;
		}
		
		public void Stop()
		{
			if(GridStatus != 1)
				return;
			GridStatus = 2;
		}
		
		private void Shaking()
		{
			m_Speed *= 0.8f;
			// Position is -70 plus speed times sin(degree), with degree in radians rising 1 per
			// call; the amplitude shrinks by 0.8 each call.
			mainItemPosition.y = -m_ItemSize + (float)(m_Speed * System.Math.Sin(degree));
			degree++;
			MoveRelative();
		}
		
		private void MoveRelative()
		{
			// After finalChanged is set no further wrap happens, which is what keeps the final
			// icon in place.
			if(mainItemPosition.y <= -m_ItemSize && finalChanged == false)
			{
				mainItemPosition.y += m_ItemSize;
				frame0Icon = frame1Icon;
				if(toFinalSignal == false)
				{
					// Redraws until the icon differs from the one it follows, so neighbouring
					// icons never repeat.
					do
					{
						tempr = Random.Range(0,7);
					}
					while(tempr == frame1Icon);
				}
				else
				{
					degree = 0;
					tempr = finalIcon;
					finalChanged = true;
				}
				frame1Icon = tempr;
				frame0.spriteName = iconHead + frame0Icon +"";
				frame0.alpha = 1.0f;
				frame1.spriteName = iconHead + frame1Icon +"";
			}
			subItemPosition.y = mainItemPosition.y + m_ItemSize;
			frame0.transform.localPosition = mainItemPosition;
			frame1.transform.localPosition = subItemPosition;
		}

	}
}
