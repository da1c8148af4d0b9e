/*
 * Holds a background texture and a sprite atlas set in the Inspector.
 */
using UnityEngine;

public class GoldModeResource : MonoBehaviour {
	public Texture2D bg;
	public UIAtlas spriteAtlas;
}
