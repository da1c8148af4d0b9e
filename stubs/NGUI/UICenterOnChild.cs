// Stand-in for NGUI's UICenterOnChild (NGUI, the UI kit, can't be had): CenterOn(child) slides the
// panel above it (with a SpringPanel) so that the child sits in the middle of the panel's clip.
// centeredObject becomes the child and onCenter runs at once; onFinished runs when the slide ends.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (panel == null || target == null)
        {
            return;
        }
        Transform pt = panel.transform;
        Vector4 clip = panel.finalClipRegion;
        Vector3 local = pt.InverseTransformPoint(target.position);
        Vector3 offset = new Vector3(local.x - clip.x, local.y - clip.y, 0f);
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }
}
