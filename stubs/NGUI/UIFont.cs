// Stand-in for NGUI's UIFont (NGUI, the UI kit, can't be had): a bitmap font that labels can
// use (UILabel.bitmapFont). No glyphs are kept; nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
