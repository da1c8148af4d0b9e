// Stand-in for NGUI's UIScrollBar (NGUI, the UI kit, can't be had): the slider of a scroll view
// (see UIProgressBar for its value and onChange); UIScrollView.verticalScrollBar points at one.
public class UIScrollBar : UISlider
{
}
