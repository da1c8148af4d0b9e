namespace Game32
{
using UnityEngine;

// One reel cell of Game32FrameMachine: rolls through the icons, stops on its destination and reports it
public class Game32FrameUnit : MonoBehaviour
{
	[HideInInspector]
	public float stopTime;   // frames after AutoStop before it stops

	Game32FrameMachine machine;
	UISprite sprite;
	string[] textureNames;
	int current;
	int destination = -1;
	bool rolling;
	bool done;
	bool stopAsk;
	float stopCount;

	public void construct (Game32FrameMachine frameMachine, UIAtlas atlas, string[] names, int height)
	{
		machine = frameMachine;
		textureNames = names;
		sprite = GetComponentInChildren<UISprite> ();
		if (atlas != null) {
			sprite.atlas = atlas;
		}
		sprite.height = height;
		// current starts at 0, so names must hold at least one entry.
		sprite.spriteName = textureNames [current];
	}

	public void start ()
	{
		rolling = true;
		done = false;
		stopAsk = false;
	}

	public void MaryStart (int dest)
	{
		SetDestination (dest);
		// start clears stopAsk, so AutoStop has to come after it or the stop request would be
		// lost.
		start ();
		AutoStop ();
	}

	public void SetDestination (int dest)
	{
		destination = dest;
	}

	// stop now (once the destination is known)
	public void stop (bool all)
	{
		stopAsk = true;
		stopCount = 0f;
	}

	// called each frame once the result is in: the first call sets the delay
	public void AutoStop ()
	{
		// Repeated calls must not restart the delay, and an earlier stop() keeps its zero count.
		if (stopAsk) {
			return;
		}
		stopAsk = true;
		stopCount = stopTime;
	}

	public bool GetSlotDone ()
	{
		return done;
	}

	public void Reset ()
	{
		rolling = false;
		done = false;
		stopAsk = false;
		destination = -1;
	}

	public void SetItemInit ()
	{
		// Shows the destination icon, or the first icon when none is set (-1).
		current = destination >= 0 ? destination : 0;
		sprite.spriteName = textureNames [current];
	}

	public void FrameUnitUpdate ()
	{
		if (!rolling) {
			return;
		}
		// Without a destination the unit keeps rolling even after a stop request.
		if (stopAsk && destination >= 0) {
			// stopCount counts calls: with stopTime 3 it rolls three more frames and stops on the
			// fourth call.
			if (stopCount <= 0f) {
				// rolling goes false first, so jobDone is reported only once per roll.
				rolling = false;
				done = true;
				current = destination;
				sprite.spriteName = textureNames [current];
				machine.jobDone ();
				return;
			}
			stopCount--;
		}
		current = (current + 1) % textureNames.Length;
		sprite.spriteName = textureNames [current];
	}
}

}
