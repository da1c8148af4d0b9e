/*
 * Builds a grid of w by h reel cells from a prefab and coordinates their spinning, stopping and
 * results. Awake places the cells row by row under child objects named Panel0, Panel1 and so on,
 * and gives each cell a staggered stop time. SetResult stores the server result and marks it as
 * received. Update then counts frames, and from the 48th counted frame on it either requests an
 * all-stop or asks each cell to stop. Update also ticks every cell and starts the cells either one
 * per frame or all at once. jobDone counts completions, and when the count reaches the number of
 * driven cells the main game is told the round has finished.
 */
namespace Game32 
{
using UnityEngine;

public class Game32FrameMachine : MonoBehaviour
{   
	public UIAtlas atlas;
	public int deltaX;
	public int deltaY;
	public GameObject framePrefeb;
	public Game32FrameUnit[] singleFields;
	public bool specialFrame;
	public int textureHeight = 150;
	public int textureWidth = 150;
	public int w = 5; /// width field number
	public int h = 3; /// height field number
	

	int[] allDestination;
	int animateType; /// 0 none 1 rolling 2 marrow
	int counter; /// time couter
	int step; /// animation step
	int done; /// animation done count
	float[] SlotStopTime;
	float trackTime;

	public float movePosX = -348f;

	string[] textureNames = {
		"icon0_1", "icon1_1", "icon2_1", "icon3_1", "icon4_1",
		"icon5_1", "icon6_1", "icon7_1", "icon8_1"
	};

	void Awake ()
	{
		GameObject obj;
		// Cell i goes into panel i / w, at column i % w. For example, with w of 5, cell 7 lands in
		// Panel1 at x = movePosX + 2 * deltaX.
		int allCount = w * h;
		singleFields = new Game32FrameUnit[allCount];                        
		SlotStopTime = new float[allCount];                                   
		for (int i = 0; i < allCount; ++i) {
			obj = Instantiate (framePrefeb) as GameObject;
			int panel = i / w;
			obj.transform.parent = transform.FindChild (string.Format ("Panel{0}", panel));
			obj.transform.localScale = new Vector3 (1, 1, 1);
			obj.transform.localPosition = new Vector3 (movePosX + deltaX * (i % w), 0, 0);
			// Stop times grow by 5 per cell, so cell 3 gets 15.
			SlotStopTime [i] = (i * 5.0f);						 
			if (!specialFrame) {
				allDestination = new int[allCount];
				obj.name = string.Format ("Frame{0}", i);
				singleFields [i] = obj.GetComponent<Game32FrameUnit> ();
				singleFields [i].construct (this, atlas, textureNames, textureHeight);
			} else {
				// In the special layout, object 0 is stored in slot 4, objects 1 to 4 in slots 0
				// to 3, and object 5 stays in slot 5. The array is sized allCount - 2, so every
				// loop bounded by its length leaves out the last two slots.
				allDestination = new int[allCount - 2];
				int count = 0;
				if (i == 0) {
					count = 4;
				} else if (i > 0 && i < 5) {
					count = i - 1;
				} else if (i == 5) {
					count = i;
				}
				obj.name = string.Format ("Frame{0}", count);
				singleFields [count] = obj.GetComponent<Game32FrameUnit> ();
				singleFields [count].construct (this, atlas, textureNames, textureHeight);
			}                    
		}

		SetTime ();
	}

	void Update ()
	{
		if (Game32Root.GetInstance.isReceiveResult) {
			// trackTime rises by whole steps from 0, so comparing it exactly with 48 works.
			if (trackTime == 48f) {		
				if (Game32Main.GetInstance.GetIsTurbo ()) {
					if (Game32Root.GetInstance.currentPage == (int)GMDefine.NowSence.MainGame) {
						// In turbo on the main game page, the MainFrame flag lets the all-stop
						// request fire only while the flag is unset.
						if (!MainFrame.GetInstance.GetSlotTriggerStopAll ()) {
							MainFrame.GetInstance.SetSlotTriggerStopAll (true);
							Game32Main.GetInstance.OnbtnAllStop ();
						}
					} else {
						for (int j = 0; j < allDestination.Length; ++j) {
							singleFields [j].stop (false);
						}
					}

				} else {
					if (Game32Root.GetInstance.currentPage == (int)GMDefine.NowSence.MainGame) {
						for (int j = 0; j < allDestination.Length; ++j) {
							singleFields [j].AutoStop ();
						}
					} else {
						for (int j = 0; j < allDestination.Length; ++j) {
							singleFields [j].stop (false);
						}
					}
				}

			} else {
				trackTime = trackTime + 1;
			}
		}

		for (int j = 0; j < allDestination.Length; ++j) {
			singleFields [j].FrameUnitUpdate ();
		}
        
		if (animateType == 0) {			
			return;
		}
        
		if (animateType == 1) {
			// counter is an int, so counter % 0.5f is always 0. One cell therefore starts per
			// frame until every driven cell has started.
			if (counter % 0.5f == 0) {
				singleFields [step].start ();
				step++;
				if (step == allDestination.Length) {
					animateType = 0;
				}
			}
			counter++;
		} else if (animateType == 2) {
			step = 0;
			while (step < allDestination.Length) {
				singleFields [step].MaryStart (allDestination [step]);
				step++;
			}
			animateType = 0;
		}
	}

	//deal with backend data
	public void SetResult (int[] idestination)
	{
		Game32Root.GetInstance.isReceiveResult = true;

		for (int i = 0; i < allDestination.Length; ++i) {
			// Server values are 1-based and are stored 0-based, so 3 becomes 2. idestination must
			// hold at least as many entries as allDestination.
			allDestination [i] = idestination [i] - 1;
			singleFields [i].SetDestination (allDestination [i]);
		}
	}

	public void start (int type)
	{
		counter = 0;        
		step = 0;
		done = 0;        
		if (type == 1) {
			animateType = 2;
		} else {
			animateType = 1;
		}
	}

	public void marryStart (int type, int[] idestination)
	{
		// Unlike in SetResult, these values are copied without subtracting one.
		for (int i = 0; i < allDestination.Length; ++i) {
			allDestination [i] = idestination [i];
		}
		counter = 0;        
		step = 0;
		done = 0;        
		if (type == 1) {
			animateType = 2;
		} else {
			animateType = 1;
		}
	}	

	public void stopAll ()
	{
		for (int i = 0; i < allDestination.Length; ++i) {
			singleFields [i].stop (true);
		}
		SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound ((int)SoundManager.Sound.roll_stop), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
	}

	public void stopLine (int line)
	{
		for (int i = 0; i < h; i++) {
			// Column line consists of cells line, line + w, line + 2w and so on, one cell for each
			// of the h rows.
			singleFields [i * w + line].stop (false);
		}
	}

	public void jobDone ()
	{
		done++;
		if (Game32Root.GetInstance.currentPage == (int)GMDefine.NowSence.MainGame) {
			for (int i = 0; i < w; i++) {
				// The offsets 5 and 10 match three rows of five cells. A column whose three cells
				// are all done has its stop button turned off.
				if (singleFields [i].GetSlotDone () && singleFields [i + 5].GetSlotDone () && singleFields [i + 10].GetSlotDone ()) {
					Game32Main.GetInstance.SetStopActive (false, i);
				}
			}
		}

		if (Game32Root.GetInstance.currentPage == (int)GMDefine.NowSence.MainGame) {
			MainFrame.GetInstance.SetSlotRollSoundRoop ();
		}

		// finished runs once done reaches the driven cell count. start and marryStart set done
		// back to zero.
		if (done == allDestination.Length) {
			finished ();
		}
	}

	public void SetItemInit ()
	{
		for (int i = 0; i < allDestination.Length; ++i) {
			singleFields [i].SetItemInit ();
		}
	}

	public void SetTime ()
	{
		for (int i = 0; i < allDestination.Length; ++i) {
			singleFields [i].stopTime = SlotStopTime [i];
		}
	}

	void finished ()
	{
		if (Game32Root.GetInstance.currentPage == (int)GMDefine.NowSence.MainGame) {
			MainFrame.GetInstance.StopSlotRollSound ();
			Game32Main.GetInstance.FinishedGame ();
			Game32Main.GetInstance.StartShowBtnStop (false);
			SetTime ();
		}
	}

	public void Reset ()
	{
		// This clears the frame counter but does not clear isReceiveResult.
		trackTime = 0f;

		for (int i = 0; i < allDestination.Length; ++i) {
			singleFields [i].Reset ();
		}
	}
}

}
