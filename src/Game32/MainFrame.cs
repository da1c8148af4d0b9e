namespace Game32
{
using UnityEngine;

// The main page's frame: the reels' rolling sound and the stop-all trigger of a round
public class MainFrame : MonoBehaviour
{
	public static MainFrame GetInstance { get; private set; }

	public int rollSoundIndex = 12;

	bool slotTriggerStopAll;
	AudioSource rollSound;

	void Awake ()
	{
		// The last Awake wins; OnDestroy clears the field only while it still points here, so a
		// newer frame is kept.
		GetInstance = this;
	}

	void OnDestroy ()
	{
		StopSlotRollSound ();
		if (GetInstance == this) {
			GetInstance = null;
		}
	}

	public bool GetSlotTriggerStopAll ()
	{
		return slotTriggerStopAll;
	}

	public void SetSlotTriggerStopAll (bool trigger)
	{
		slotTriggerStopAll = trigger;
	}

	// a column stopped: the roll loop goes on while others still roll
	public void SetSlotRollSoundRoop ()
	{
		// The guard keeps a second looping source from stacking on the first.
		if (rollSound == null) {
			rollSound = SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (rollSoundIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}
	}

	public void StopSlotRollSound ()
	{
		// Stopping the sound also clears the stop-all trigger.
		slotTriggerStopAll = false;
		if (rollSound != null) {
			rollSound.Stop ();
			rollSound = null;
		}
	}
}

}
