/*
 * Test hooks for a FrameMachina grid: start1 starts every cell at once, start0 starts them one
 * after another, each with a fresh destination array of h*w entries, and stopN stops column N.
 */
namespace Public
{
	using UnityEngine;
	
	public class FrameDemo : MonoBehaviour
	{
		public FrameMachina frameMachina;


	
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void start1()
	    {
			frameMachina.start(1,new int[frameMachina.h*frameMachina.w]);
		}

		public void start0()
		{
			frameMachina.start(0,new int[frameMachina.h*frameMachina.w]);
		}
		public void stopAll()
		{
			frameMachina.stopAll();
		}
		public void stop0()
		{
			// Columns run from 0 to w-1, so with the default w of 5 the five stop methods cover
			// every column.
			frameMachina.stopLine(0);
		}
		public void stop1()
		{
			frameMachina.stopLine(1);
		}
		public void stop2()
		{
			frameMachina.stopLine(2);
		}
		public void stop3()
		{
			frameMachina.stopLine(3);
		}
		public void stop4()
		{
			frameMachina.stopLine(4);
		}
	}
}
