// Stand-in for NGUI's UISlider (NGUI, the UI kit, can't be had): a progress bar that the player can
// drag (see UIProgressBar for its value and onChange).
public class UISlider : UIProgressBar
{
}
