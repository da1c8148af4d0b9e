/*
 * Builds a w-by-h grid of FrameUnit reels in Awake and starts or stops them. start copies the
 * targets and sets a mode that Update carries out: all cells in one frame, or one cell every
 * second frame in row-major order. Each unit calls jobDone when it settles, and once all have, the
 * virtual finished hook runs.
 */
namespace Public
{
	using UnityEngine;
	
	public class FrameMachina : MonoBehaviour
	{
		public UIAtlas atlas;
		public string[] textureNames;
		public int textureHeight=150;
		public int textureWidth=150;
	
		public int deltaX;
		public int deltaY;
	
		public int w=5;
		public int h=3;
	
		public GameObject framePrefeb;


		protected FrameUnit[] singleFields;
		protected int[] allDestination;
		
		private int animateType;
		
		private int counter;
		private int step;
		
		private int done;

		// Use this for initialization
		void Awake ()
		{
			GameObject tex;
			int limit=w*h;
			singleFields=new FrameUnit[limit];
			allDestination = new int[limit];
			for(int i=0;i<limit;i++)
			{
				tex = Instantiate(framePrefeb) as GameObject;
				tex.transform.parent = this.transform;

				tex.transform.localScale=new Vector3(1,1,1);
				// Cell i sits at column i%w, row i/w, rows going down; e.g. with w=5, cell 7 is at
				// (2*deltaX, -deltaY).
				tex.transform.localPosition = new Vector3(deltaX*(i%w),-1*deltaY*(i/w),0);
				singleFields[i]=tex.GetComponent<FrameUnit>();
				singleFields[i].construct(this,atlas,textureNames,textureHeight);
			}
		}
	
		// Update is called once per frame
		void Update ()
		{
			if(animateType==0)
			{
				return;
			}
			if(animateType==1)
			{
				// Staggered mode starts a cell only on even frames, so a 15-cell grid takes 29
				// frames.
				if(counter%2==0)
				{
					singleFields[step].start(allDestination[step]);
					step++;
					if(step==singleFields.Length)
					{
						animateType=0;
					}
				}
				counter++;
			}
			else if(animateType==2)
			{
				step=0;
				while(step<singleFields.Length)
				{
					singleFields[step].start(allDestination[step]);
					step++;
				}
				animateType=0;
			}
		}
	
		public void start(int type,int[] idestination)
		{
			// idestination must not be longer than w*h; entries past its length keep the previous
			// call's targets.
			for(int q=0;q<idestination.Length;q++)
			{
				allDestination[q]=idestination[q];
			}
			counter=0;
			step=0;
			done=0;
			// Type 1 starts everything at once; any other value staggers.
			if(type==1)
			{
				animateType=2;
			}
			else
			{
				animateType=1;
			}
		}
	
		public void stopAll()
		{
			for(int i=0;i<singleFields.Length;i++)
			{
				singleFields[i].stop();
			}
		}
		public void stopLine(int line)
		{
			// Stops column line in every row.
			for(int i=0;i<h;i++)
			{
				singleFields[i*w+line].stop();
			}
		}

		public void jobDone()
		{
			// done is reset by start, so finished fires once per spin after every cell reports.
			done++;
			if(done==singleFields.Length)
			{
				finished();
			}
		}
		
		public virtual void finished()
		{
			
		}
	}
}
