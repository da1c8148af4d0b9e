/*
 * Plays a one-shot fly-in for a UI sprite: once started, it steps the object toward CenterPoint
 * while spinning it, then after RunTime + 1 frames snaps it back to its start, unrotated, and goes
 * idle. The sprite starts fully transparent, and SetAlpha is the only code here that changes that.
 */
using UnityEngine;

namespace Evrolia
{
public class BonusAniUnit : MonoBehaviour
{
    public enum STATE
    {
        IDLE=0 ,
        StartAnim_State1,
    }
    private UISprite UI_MySprite;
    public Transform CenterPoint;
    Vector3 OriginalPos = new Vector3(0,0,0);
    private int TimeCount;
    private float Speed ;
    public int RunTime;
    public float RotateSpeed_Grids;

    public STATE m_State;

    void Awake()
    {
        OriginalPos = transform.localPosition;
        // The per-frame step is the starting distance divided by RunTime, measured before
        // CenterPoint's local position is zeroed; RunTime must therefore be set before Awake.
        Speed = Vector3.Distance(transform.localPosition, CenterPoint.transform.localPosition) / RunTime;
        CenterPoint.transform.localPosition = new Vector3(0, 0, 0);
        UI_MySprite = GetComponent< UISprite > (); 
        UI_MySprite.alpha = 0.0f;
    }

    void Update()
    {
        switch (m_State)
        {
            case STATE.IDLE: break;
            case STATE.StartAnim_State1:
                {
                    TimeCount = TimeCount + 1;
                    if (TimeCount <= RunTime + 1)
                    {
                        transform.localPosition = Vector3.MoveTowards(transform.localPosition, CenterPoint.transform.localPosition, Speed);
                        // Rotates RotateSpeed_Grids degrees about z per frame.
                        transform.Rotate(0, 0, RotateSpeed_Grids);
                    }
                    else
                    {
                        TimeCount = 0;
                        transform.localPosition = OriginalPos;
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        m_State = STATE.IDLE;
                    }
                }
                break;
        }
    }

    public void StartAnim_State1()
    {
        TimeCount = 0;
        m_State = STATE.StartAnim_State1;
    }

    public void SettAnim_IDLE()
    {
        TimeCount = 0;
        m_State = STATE.IDLE;
    }

    public void Reset()
    {
        TimeCount = 0; 
        transform.localPosition = OriginalPos;
        transform.eulerAngles = new Vector3(0, 0, 0);
        m_State = STATE.IDLE;
    }

    public void SetAlpha(float alpha)
    {
        UI_MySprite.alpha = alpha;
    }
}
}
