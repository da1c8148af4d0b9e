/*
 * Switches a gift panel between a send tab and a collect tab. Each tab click shows that tab's
 * action buttons and swaps the two tab sprites between tab_1 and tab_2. It then tells the GiftMgr
 * on the GiftList child which list to show.
 */
using UnityEngine;

public class XUGiftBox : MonoBehaviour {

    public GameObject btnReject;
    public GameObject btnSend;
    public GameObject btnCollect;
    //上方切換
    public GameObject btnTitleSend;
    public GameObject btnTitleCollect;

    UISprite sprSend;
    UISprite sprCollect;

    /// <summary>
    /// Sprite for the selected tab; UNUSE_SPRITE marks the other tab.
    /// </summary>
    string USE_SPRITE = "tab_1";
    string UNUSE_SPRITE = "tab_2";

    GiftMgr m_GiftMgr = null;

    void Start()
    {
        sprSend = btnTitleSend.GetComponent<UISprite>();
        sprCollect = btnTitleCollect.GetComponent<UISprite>();

        UIEventListener.Get(btnTitleSend).onClick = onClickSend;
        UIEventListener.Get(btnTitleCollect).onClick = onClickCollect;

        // Looked up once in Start; the click handlers skip the GiftMgr call when it is null.
        m_GiftMgr = transform.FindChild("GiftList").GetComponent<GiftMgr>();
    }
	
	// Update is called once per frame
	void Update () {

	}

    public void onClickSend(GameObject go)
    {
        // The send tab shows the reject and send buttons and hides collect; onClickCollect does
        // the opposite.
        btnReject.SetActive(true);
        btnSend.SetActive(true);
        btnCollect.SetActive(false);

        sprSend.spriteName = USE_SPRITE;
        sprCollect.spriteName = UNUSE_SPRITE;

        if (null != m_GiftMgr)
        {
            m_GiftMgr.SendClick();
        }
    }

    public void onClickCollect(GameObject go)
    {
        btnReject.SetActive(false);
        btnSend.SetActive(false);
        btnCollect.SetActive(true);

        sprSend.spriteName = UNUSE_SPRITE;
        sprCollect.spriteName = USE_SPRITE;

        if (null != m_GiftMgr)
        {
            m_GiftMgr.CollectClick();
        }
    }
}
