// Stand-in for NGUI's UIImageButton (NGUI, the UI kit, can't be had): in NGUI a button showing one
// sprite per state. The scripts only find it among an object's children (to hang a
// UIEventListener on its object), so it holds nothing of its own.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
