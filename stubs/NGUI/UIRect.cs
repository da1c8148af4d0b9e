// Stand-in for NGUI's UIRect (NGUI, the UI kit the scripts are written against, can't be had):
// the base of the widgets and panels, carrying the alpha that they and the alpha tweens set.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
