/*
 * Sequences the dealer animations for a hand: dealing, flipping each side's first two cards,
 * dealing and flipping third cards, and collecting the cards. animators is indexed by AnimType's
 * ordinal, so the array order must match the enum. flipCardAnim records which flip comes next and
 * steers flip, directFlip and directFlipThirdCard. An action requested during a wink sequence is
 * parked by checkWink and run by onWinkFinished once the last wink ends.
 */
using UnityEngine;

namespace Solvovia
{
public class Dealer : MonoBehaviour {

    public CardsInfo banker;
    public CardsInfo player;
    public AddCardInfo addCardInfo;
    public UISpriteAnimatorExtend[] animators;
    public enum AnimType {
        Deal,
        Wink,
        FlipPlayer,
        FlipBanker,
        DealThirdCardPlayer,
        DealThirdCardBanker,
        FlipThirdCardPlayer,
        FlipThirdCardBanker,
        CollectCards
    }
    public int winkCount = 0;
    int winkTimes = 0;
    UISpriteAnimatorExtend flipCardAnim;

    /// <summary>
    /// True until the first deal; while it holds, reset shows the intro dealer object.
    /// </summary>
    private bool m_bFirstEnterGameScene = true;
    
    public GameObject m_goInitDealer;
    public bool m_bShowDealer;
    
    public delegate void voidWinkFinished();
    voidWinkFinished m_WinkFinished = null;
    
    void Start()
    {
        m_bFirstEnterGameScene = true;
    }
    
	public void init()
    {
		this.banker.init ();
		this.player.init ();
	}

	public void reset() {
        for(int i=0, end = this.animators.Length; i < end; ++i)
            this.animators[i].init();
             
        // Before the first deal, the intro dealer follows m_bShowDealer. Afterwards it is hidden,
        // and the first animation object of the deal animator is shown on the "dealer_e_01" sprite
        // instead.
        if (m_bFirstEnterGameScene)
        {
            if (m_bShowDealer)
            {
                m_goInitDealer.SetActive(true);
            }
            else
            {
                m_goInitDealer.SetActive(false);
            }
        }
        else
        {
            m_goInitDealer.SetActive(false);
            this.animators [0].animations[0].gameObject.SetActive (true);
            UISprite spr = this.animators[0].animations[0].GetComponent<UISprite>();
            if (null != spr)
            {
                spr.spriteName = "dealer_e_01";
            }
        }
        
        winkCount = 0;
        winkTimes = 0;
        m_WinkFinished = null;
        
		this.banker.reset ();
		this.player.reset ();
	}

    public void deal()
    {
        if (checkWink(playDeal)) return;
        
        playDeal();
    }

    public void playDeal()
    {
        // Cleared before reset, so reset takes the after-first-deal branch.
        m_bFirstEnterGameScene = false;
        this.reset ();
        this.animators[(int)AnimType.Deal].Play();
        this.flipCardAnim = this.animators[(int)AnimType.FlipPlayer];
    }

    public void flip()
    {
        this.flipCardAnim.Play();
        // After the player's pair flips, the next flip targets the banker. Banker and third-card
        // flips leave the pointer where it is.
        if (flipCardAnim == this.animators[(int)AnimType.FlipPlayer])
            this.flipCardAnim = this.animators[(int)AnimType.FlipBanker];
        
        if(flipCardAnim == this.animators[(int)AnimType.FlipThirdCardPlayer] || flipCardAnim == this.animators[(int)AnimType.FlipThirdCardBanker])
            GameCenter.instance.playOnceSound("card_b");
    }
    
    public void checkFlipFirstCard(bool isPlayer)
    {
        if (isPlayer)
        {
            // Once both player cards are open, the banker flip comes next, so a later flip call
            // does not replay the player's animation.
            if (player.Cards[0].open && player.Cards[1].open)
            {
                if (flipCardAnim == this.animators[(int)AnimType.FlipPlayer])
                {
                    this.flipCardAnim = this.animators[(int)AnimType.FlipBanker];
                }
                
                GameCenter.instance.voices.Play(20);
            }
        }
        else
        {
            if (banker.Cards[0].open && banker.Cards[1].open)
            {
                GameCenter.instance.voices.Play(30);
            }
        }
    }

    public void directFlip(int index)
    {
        if (flipCardAnim == this.animators[(int)AnimType.FlipPlayer])
        {
            GameCenter.instance.animOpenPlayerCard.Play(index);
        }
        else if (flipCardAnim == this.animators[(int)AnimType.FlipBanker])
        {
            GameCenter.instance.animOpenBankerCard.Play(index);
        }
    }

    public void directFlipThirdCard()
    {
        if (flipCardAnim == this.animators[(int)AnimType.FlipThirdCardPlayer])
        {            
            this.flipCardAnim.Play();
        }
        else if (flipCardAnim == this.animators[(int)AnimType.FlipThirdCardBanker])
        {
            this.flipCardAnim.Play();
        }
    }

    public void addThirdCardPlayer()
    {
        if (checkWink(playAddThirdCardPlayer)) return;
        
        playAddThirdCardPlayer();
	}
    
    public void playAddThirdCardPlayer()
    {
        // Closing the third card first redraws it as the back before it is dealt, so its face is
        // not shown early.
        player.Cards[2].open = false;
        hideAllAnims();
        this.flipCardAnim = this.animators[(int)AnimType.FlipThirdCardPlayer];
        this.animators[(int)AnimType.DealThirdCardPlayer].Play();
    }
    
    public void addThirdCardBanker()
    {
        if (checkWink(playAddThirdCardBanker)) return;
        
        playAddThirdCardBanker();
    }
    
    public void playAddThirdCardBanker()
    {
        banker.Cards[2].open = false;
        hideAllAnims();
        this.flipCardAnim = this.animators[(int)AnimType.FlipThirdCardBanker];
        this.animators[(int)AnimType.DealThirdCardBanker].Play();
	}
    public void hidePlayerCard () {
		player.Cards [0].Hide ();
		player.Cards [1].Hide ();
    }
    public void hideBankerCard () {
		banker.Cards [0].Hide ();
		banker.Cards [1].Hide ();        
    }
    public void hidePlayerThirdCard () {
		player.Cards [2].Hide ();
    }
    public void hideBankerThirdCard () {
		banker.Cards [2].Hide ();        
    }
    
    private bool checkWink(voidWinkFinished winkFinished)
    {
        // Only one parked action is kept; a newer request replaces an older one.
        m_WinkFinished = null;
        
        if (winkTimes > 0)
        {
            // Cutting the count to 1 makes the running wink the last one. For example, after
            // wink(3) and one finished wink, a deal request waits only for the running wink
            // instead of two more.
            winkTimes = 1;
            m_WinkFinished = winkFinished;

            return true;
        }
        
        return false;
    }
    
    public void onWinkFinished()
    {
        // Each finished wink counts down, and wink(0) replays the animation without resetting the
        // count.
        winkTimes--;
        
        if (winkTimes > 0)
        {
            wink(0);
        }
        else
        {
            if (null != m_WinkFinished)
            {
                m_WinkFinished();
                m_WinkFinished = null;
            }
        }
     }

	public void wink(int a_times) {
        if (0 < a_times)
        {    
            winkTimes = a_times;
        }
        
		// A non-positive count leaves winkTimes unchanged, which is how onWinkFinished replays the
		// running sequence.
		this.animators[(int)AnimType.Wink].Play();
	}
    public void collectCard() {
        if (checkWink(playCollectCard)) return;
        
        playCollectCard();
	}
    
    public void playCollectCard()
    {
        hideAllAnims();
        this.animators[(int)AnimType.CollectCards].Play();
        GameCenter.instance.playOnceSound("card_b");
    }
    public void hideAllAnims() {
        // Deactivates every child of the dealer, hiding any animation still on screen before the
        // next one plays.
        for(int i=0;i<this.transform.childCount;++i)
            this.transform.GetChild(i).gameObject.SetActive(false);
    }
}
}
