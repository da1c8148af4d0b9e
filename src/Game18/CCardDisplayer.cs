/*
 * Shows one playing card on a child NGUI sprite and animates it, one step per tick call from its
 * owner. A card code maps to a point, a suit and a two-digit sprite name, with 0 shown as "00".
 * turnRound starts a flip: the width shrinks to zero, the face switches to the target code, and
 * the width grows back. setMoveX then setMove slide the card to a target x at y -130. Both
 * animations share iSoundCount to time one sound cue, and initCardDisplayer must set m_root before
 * tick plays any sound.
 */
using UnityEngine;
using System.Collections;

namespace Game18
{
public class CCardDisplayer : MonoBehaviour {

    public int m_iStandardCode;
    public int m_iPoint;//01-13==AKQJ
    public int m_iFlower;//0:club梅花,1:diamond方块,2:heart红心,3:spade黑桃
    bool m_bStartTurnRound;
    int m_iDestination;

    float m_fOrix;
    float m_fOriWidth;
    float m_fOriHeight;
    float m_fModWidth;
    bool  m_bPointOfNoReturn;
    int m_iEnergy;
    public ArrayList m_aryPool;
    bool m_bMove;
    Vector2 m_EndVec;

    int iSoundCount = 0;
    Game18Main m_root;

    public void initCardDisplayer(Game18Main root)
    {
        m_root = root;
    }

    public void setMoveX(float xx)
    {
        m_EndVec = new Vector2(xx, -130);
    }

    public void setCardByStandardCode(int istandardCode)
    {
        string strCode = istandardCode.ToString();

        // Pads single digits, so code 6 selects sprite "06" and 0 selects "00".
        if(strCode.Length == 1)
        {
            strCode = "0" + strCode;
        }
        m_iStandardCode = istandardCode;

        // Four codes per point with the suit cycling fastest: code 6 gives point 5/4+1 = 2 and
        // suit 5%4 = 1.
        m_iPoint = (m_iStandardCode - 1) / 4 + 1;
        m_iFlower = (m_iStandardCode - 1) % 4;


       UISprite sprite = GetComponentInChildren(typeof(UISprite)) as UISprite;
        if(sprite != null)
        {
            sprite.spriteName = strCode;
        }
    }
    public void reset()
    {
        setCardByStandardCode(0);
        setstandardRegion();
    }

    public void turnRound(int idestination)
    {
        // Starts every flip from the code 0 face.
        reset();
        UISprite sprite = GetComponentInChildren(typeof(UISprite)) as UISprite;
        if (sprite == null){
            return;
        }
        m_iDestination = idestination;
        if(gameObject != null && gameObject.transform != null)
        {
            // The starting x anchors every position the flip sets.
            m_fOrix = gameObject.transform.localPosition.x;
        }
        
        m_fOriWidth = sprite.width;
        m_fOriHeight = sprite.height;
        m_fModWidth = m_fOriWidth;
        // Incremented before each use, so the first flip step changes the width by 17.
        m_iEnergy = 16;
        iSoundCount = 0;
        
        m_bPointOfNoReturn = false;
        m_bStartTurnRound = true;
    }
    
    public void setMove()
    {
        iSoundCount = 0;
        m_bMove = true;
    }
	public void tick () {
        
        if(m_bMove == true)
        {
            ++iSoundCount;
            if(iSoundCount == 2)
             {
                 m_root.playSound(12,false);
             }
            Vector2 vecLoc = new Vector2(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y);

            // Moves at most 1200 units per second toward the target; MoveTowards lands exactly on
            // it, which lets the equality check below end the slide.
            Vector2 newVecLoc = Vector2.MoveTowards(vecLoc, m_EndVec, Time.deltaTime * 1200);

            gameObject.transform.localPosition = new Vector2(newVecLoc.x, newVecLoc.y);

            if (gameObject.transform.localPosition.x == m_EndVec.x)
            {
                m_bMove = false;
                iSoundCount = 0;
            }
        }

        if(m_bStartTurnRound == true)
        {
            ++iSoundCount;
                if(iSoundCount == 3)
                {
                    m_root.playSound(6,false);
                }
            
            // Worked case for width 100: steps of 17, 18, 19, 20 and 21 leave 5, and the next step
            // clamps to 0 and switches the face. Growth then adds 17, 18, 19, 20 and 21 to reach
            // 95, and clamps at 100 on the next step.
            if(m_bPointOfNoReturn == false)
            {
                ++m_iEnergy;

                m_fModWidth -= m_iEnergy;
                if(m_fModWidth <= 0)
                {
                    m_fModWidth = 0;
                    m_bPointOfNoReturn = true;
                    setCardByStandardCode(m_iDestination);

                    // Restarting at 16 makes the growing half mirror the shrinking half.
                    m_iEnergy = 16;
                }
            }
            else
            {
                ++m_iEnergy;

                m_fModWidth += m_iEnergy;
                if(m_fModWidth >= m_fOriWidth)
                {
                    m_fModWidth = m_fOriWidth;
                    m_bStartTurnRound = false;
                    setWidthAndHeight(m_fModWidth,m_fOriHeight);
                    gameObject.transform.localPosition = new Vector3(m_fOrix,-130, 0f);

                    iSoundCount = 0;
                    return;
                }
            }
            setWidthAndHeight(m_fModWidth,m_fOriHeight);
            // Shifts x right by half the width removed, so a width of 100 shrunk to 46 puts the
            // card 27 units right of its starting x.
            gameObject.transform.localPosition = new Vector3(m_fOrix + (m_fOriWidth-m_fModWidth)/2,-130, 0f);
        }
	}
    
    public void setstandardRegion()
    {

    }
    public void setWidthAndHeight(float fwidth,float fheight)
    {
        UISprite sprite = GetComponentInChildren(typeof(UISprite)) as UISprite;
        if(sprite != null)
        {
            // NGUI widget sizes are ints, so fractional widths are truncated.
            sprite.width = (int)fwidth;
            sprite.height = (int)fheight;
        }
    }
}
}
