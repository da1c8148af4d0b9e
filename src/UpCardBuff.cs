/*
 * Shows one buff icon sprite for a card and animates it. setUpCardBuff resets the icon's position,
 * scale and tweens, and shows it only when ItemInfo.isUpCard accepts the card. playUpCardAnim
 * replays the position and scale tweens, and stopUpCardAnim schedules the icon's removal two
 * seconds later.
 */
using UnityEngine;

public class UpCardBuff : MonoBehaviour {

    public UISprite upCardBuff;

	void Start () 
    {	
	}
	
	void Update () 
    {	
	}

    #region api interface

    /// <summary>
    /// 通知界面更新Buff图标
    /// </summary>
    public void setUpCardBuff(int cardIndex)
    {
        if (upCardBuff == null)
            return;

        // Returns the icon to its resting spot and scale and stops the drop tweens, so a call
        // during an animation leaves it still.
        upCardBuff.transform.localPosition = new Vector3(134f,-124f);
        upCardBuff.transform.localScale = Vector3.one;

        TweenAlpha alpha = upCardBuff.GetComponent<TweenAlpha>();
        if (alpha != null)
        {
            alpha.duration = 0.5f;
        }

        TweenPosition pos = upCardBuff.GetComponent<TweenPosition>();
        if (pos != null)
        {
            pos.enabled = false;
        }

        TweenScale scale = upCardBuff.GetComponent<TweenScale>();
        if (scale != null)
        {
            scale.enabled = false;
        }

        // Cancels a pending removal so an earlier stopUpCardAnim doesn't delete the newly set
        // buff.
        CancelInvoke("doStopUpCardAnim");

        if(!Lobby.ItemInfo.isUpCard(cardIndex))
        {
            upCardBuff.gameObject.SetActive(false);
            return;
        }

        upCardBuff.gameObject.SetActive(true);
        upCardBuff.spriteName = cardIndex.ToString();
    }

    /// <summary>
    /// 从上往下掉落卡片图标
    /// </summary>
    public void playUpCardAnim()
    {
        if (upCardBuff == null)
            return;

        // A hidden icon, as left for cards that aren't up cards, is not animated.
        if (!upCardBuff.gameObject.activeSelf)
            return;

        TweenAlpha alpha = upCardBuff.GetComponent<TweenAlpha>();
        if (alpha != null)
        {
            alpha.duration = 0.2f;
        }
        
        TweenPosition pos = upCardBuff.GetComponent<TweenPosition>();
        if (pos != null)
        {
            pos.enabled = true;
            pos.ResetToBeginning();
            pos.PlayForward();
        }

        TweenScale scale = upCardBuff.GetComponent<TweenScale>();    
        if (scale != null)
        {
            scale.enabled = true;
            scale.ResetToBeginning();
            scale.PlayForward();
        }
    }

    public void stopUpCardAnim()
    {
        // Cancelling first makes repeated calls restart the two-second wait instead of queueing
        // several removals.
        CancelInvoke("doStopUpCardAnim");
        Invoke("doStopUpCardAnim",2.0f); 
    }

    #endregion

    /// <summary>
    /// Asks the lobby to delete the buff while XMain still exists, otherwise destroys this object
    /// directly.
    /// </summary>
    void doStopUpCardAnim()
    {
        if (!XMain.isDestroy && XMain.instance.lobby != null)
            XMain.instance.lobby.DeleteUpCardBuff();
        else
            GameObject.Destroy(gameObject);
    }
}
