/*
 * Cycles the fire sprite through eight frame names, moving one frame every second Update call and
 * wrapping back to the first.
 */
namespace Game32 
{
using UnityEngine;

public class Fire : MonoBehaviour {
	public UISprite fire;

	string[] names = { "fire_12", "fire_13", "fire_14", "fire_15", "fire_16", "fire_17", "fire_18", "fire_19" };
	void Update () {
		slowDown = !slowDown;
		if (slowDown) {
			fire.spriteName = names [index];
			index++;
			if (index == names.Length) {
				index = 0;
			}
		}
	}

	protected bool slowDown;
	protected int index;
}

}
