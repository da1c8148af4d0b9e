/*
 * Plays a chip-button effect and lets a reset wait until the effect has run for at least 30
 * frames. Update counts frames while the effect plays and fires a pending callback once;
 * finisheReset sets that callback to directReset.
 */
using UnityEngine;

namespace Solvovia
{
public class ChipButtonAni : MonoBehaviour
{
    public GameObject m_goEffect;
    public Animation m_aniEffect;
    public UISprite m_sprChipInit;
    
    int m_nTime = 0;
    bool m_bPlayChipAni = false;
    
    public delegate void voidFinished();
    voidFinished m_finished = null;

	void Update ()
    {
        if (m_bPlayChipAni)
        {
            m_nTime++;
            
            // The counter keeps running past 30, so a callback queued later fires on the next
            // frame.
            if (m_nTime >= 30 && null != m_finished)
            {
                m_finished();
                m_finished = null;
            }
        }
	}
    
    public void play()
    {
        // Dropping the pending reset means a replay cancels a queued finisheReset. A call made
        // while the effect is already playing does not restart it.
        m_finished = null;
        if (m_bPlayChipAni == false)
        {
            m_goEffect.SetActive(true);
            m_aniEffect.Play();
            
            m_sprChipInit.alpha = 0.0f;
            
            m_bPlayChipAni = true;
            m_nTime = 0;
        }
    }

    public void stop()
    {
        m_goEffect.SetActive(false);
        m_aniEffect.Stop();
        
        m_sprChipInit.alpha = 1.0f;
        
        m_bPlayChipAni = false;
        m_nTime = 0;
    }
    
    public void directReset()
    {
        stop();

        m_finished = null;
    }

    public void finisheReset()
    {
        if (m_bPlayChipAni)
        {
            m_finished = directReset;
        }
        else
        {
            directReset();
        }
    }
    
    public void directResetAndPlay()
    {
        directReset();
        
        play();
    }
    
    public void setEnable(bool isEnable)
    {
        if(isEnable)
            m_sprChipInit.color = new Color(1.0f, 1.0f, 1.0f);
        else
            m_sprChipInit.color = new Color(0.5f, 0.5f, 0.5f);
    }
}
}
