/*
 * Builds one selectable card slot. initSelectCard clones the keep-card prefab from the machine's
 * m_mother under this object, routes the clone's clicks to onClick, and keeps its hidden "frame"
 * sprite as the selected marker. Each toggle shows or hides the frame and reports to
 * CNormalMachina.buttonUpCallBack. reset and disable control whether player clicks count.
 * initSelectCard must run before reset, disablePic, setKeepCard or either onClick, because they
 * use the sprite and m_root it fills in.
 */
using UnityEngine;

namespace Game18 {
public class CSelectCard : MonoBehaviour
{
    public CNormalMachina m_root;
    UISprite m_SelectedSprite;
    UIWidget m_keepPanel;
    /// <summary>
    /// Only the GameObject overload of onClick checks this flag; the int overload ignores it.
    /// </summary>
    public bool m_bEnableSelect;
    public bool m_bSelected = false;
    public int m_iId;

    public CSelectCard()
    {
    }
    /// <summary>
    /// index is stored as m_iId, the id later passed to buttonUpCallBack by setKeepCard and the
    /// click handler.
    /// </summary>
    public void initSelectCard(GameObject NormalMachina, int index)
    {
        m_root = NormalMachina.GetComponentInChildren<CNormalMachina>();

        m_iId = index;
		GameObject m_SelectedObj = GameObject.Instantiate(m_root.m_mother.m_prefabKeepCard) as GameObject;

        UIEventListener.Get(m_SelectedObj).onClick = this.onClick;

        m_SelectedObj.transform.parent = this.gameObject.transform;
		m_SelectedObj.transform.localScale = new Vector3 ( 1, 1, 1 );
		m_SelectedObj.transform.localPosition = new Vector3 ( 0, 0, 0 );

        m_keepPanel = m_SelectedObj.GetComponentInChildren<UIWidget> ();
		// The panel sits at depth 4 and the frame at depth 5, so the frame draws over the card.
		m_keepPanel.depth = 4;

        m_SelectedSprite = m_keepPanel.transform.FindChild("frame").gameObject.GetComponent<UISprite>();

		m_SelectedSprite.gameObject.SetActive ( false );
        m_SelectedSprite.depth = 5;
    }

    public void reset()
    {
        m_bEnableSelect = true;
        m_bSelected = false;
        disablePic();
    }

    public void disable()
    {
        m_bEnableSelect = false;
    }

    public void disablePic()
    {
        if (m_SelectedSprite.isVisible)
            m_SelectedSprite.gameObject.SetActive(false);
    }

	/// <summary>
	/// Forces the frame visible and reports m_iId without toggling m_bSelected or checking
	/// m_bEnableSelect.
	/// </summary>
	public void setKeepCard(){
		if ( !m_SelectedSprite.isVisible ) {
			m_SelectedSprite.gameObject.SetActive ( true );
		}
		m_root.buttonUpCallBack( m_iId );
	}

    public void onClick(GameObject obj)
    {
        if (!m_bEnableSelect)
            return;

        // Each accepted click flips the state, so clicking a selected card deselects it and plays
        // sound 14 instead of 13.
        m_bSelected = !m_bSelected;

		if( m_bSelected ) {
      		if ( !m_SelectedSprite.isVisible) {
				m_SelectedSprite.gameObject.SetActive ( true );
			}
			m_root.m_mother.playSound( 13 );
		} else {
	        if ( m_SelectedSprite.isVisible) {
	            m_SelectedSprite.gameObject.SetActive ( false );
		    }
			m_root.m_mother.playSound( 14 );
		}
        m_root.buttonUpCallBack( m_iId );
    }

    /// <summary>
    /// The same toggle driven from code: it skips the m_bEnableSelect gate and both sounds, and
    /// reports the given ii rather than m_iId.
    /// </summary>
    public void onClick(int ii)
    {
        m_bSelected = !m_bSelected;

        if (m_bSelected)
        {
            if (!m_SelectedSprite.isVisible)
            {
                m_SelectedSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            if (m_SelectedSprite.isVisible)
            {
                m_SelectedSprite.gameObject.SetActive(false);
            }
        }
        m_root.buttonUpCallBack(ii);
    }
}
}
