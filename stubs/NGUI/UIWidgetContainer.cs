// Stand-in for NGUI's UIWidgetContainer (NGUI, the UI kit, can't be had): the base of the
// scripts that hold widgets (buttons, grids, tables, popup lists). No behaviour of its own.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
