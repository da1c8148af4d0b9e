/*
 * Drives the betting controls: a countdown shown with digit sprites, the enabling of the bet
 * buttons, and the auto-bet toggle. The auto button's normalSprite doubles as its state.
 * onClickBetAuto flips it together with GameCenter's auto-mode flag, and checkAutoPlay reads it to
 * either repeat the last bet or play the dealer's bet prompt. setEnable shows or hides the timer
 * and then applies the button rules through onEnableFinished.
 */
using UnityEngine;

namespace Solvovia
{
public class Controller : MonoBehaviour
{
    public GameObject m_goWatch;
    public GameObject m_goTableInfo;
    public UISprite digitsInOne;
    public UISprite digitsInTen0;
    public UISprite digitsInTen1;
    public UIButton btnBet;
    public UIButton btnBetAgain;
    public UIButton btnBetCancel;
    public UIButton btnBetAuto;
    public UISprite m_sprBtnBetAuto;

    int _countDown;

    public bool isEnabled = false;

    [HideInInspector]
    public int countDown {
        set {
            _countDown = value;
            // Each shown digit uses a sprite named "cn" plus that digit plus one, padded to two
            // places. For example, 23 puts "cn04" (ones) in digitsInTen0 and "cn03" (tens) in
            // digitsInTen1, while 7 shows "cn08" alone.
            if(_countDown >= 10)
            {
                this.digitsInOne.enabled = false;
                this.digitsInTen0.enabled = true;
                this.digitsInTen1.enabled = true;
                this.digitsInTen0.spriteName = "cn" + (_countDown%10 + 1).ToString("D2");
                this.digitsInTen1.spriteName = "cn" + (_countDown/10 + 1).ToString("D2");
            }
            else
            {
                this.digitsInOne.enabled = true;
                this.digitsInTen0.enabled = false;
                this.digitsInTen1.enabled = false;
                this.digitsInOne.spriteName = "cn" + (_countDown + 1).ToString("D2");
            }
        }
    }

    public void setEnable(bool a_enable)
    {
        if (a_enable)
        {
            setCountView(true);
            isEnabled = true;
        }
        else if (!a_enable)
        {
            setCountView(false);
            isEnabled = false;
        }
        
        onEnableFinished(isEnabled);
    }    

    public void onEnableFinished(bool bEnable)
    {        
        if (bEnable)
        {                        
            this.btnBet.isEnabled = false;
            // Bet-again is offered only once the round counter is non-zero.
            this.btnBetAgain.isEnabled = (GameCenter.instance.gamePanel.earnPanel.round == 0) ? false : true;
            this.btnBetCancel.isEnabled = false;
        }
        else
        {
            this.btnBet.isEnabled = false;
            this.btnBetAgain.isEnabled = false;
            this.btnBetCancel.isEnabled = false;
                    
        }
    }
    
    public void checkAutoPlay()
    {
        // The stop sprite means auto mode is on, so the previous bet is repeated and then placed.
        // If repeating fails, the button goes back to its auto sprites and is disabled. If either
        // step fails, the back button is re-enabled.
        if (this.btnBetAuto.normalSprite.Equals("btn_stopauto_1"))
        {
            if (!GameCenter.instance.gamePanel.betArea.doBetAgain())
            {
                this.btnBetAuto.normalSprite = "btn_au1";
                this.btnBetAuto.hoverSprite = "btn_au1";
                this.btnBetAuto.pressedSprite = "btn_au2";
                this.btnBetAuto.disabledSprite = "btn_au3";
                this.btnBetAuto.isEnabled = false;
                
                Lobby.BasicInfo.BackEnabled = true;
                
                return;
            }
            
            if (!GameCenter.instance.gamePanel.betArea.doBet())
            {
                Lobby.BasicInfo.BackEnabled = true;
                
                return;
            }
        }
        else
        {
            // Without auto mode, the dealer's bet prompt is played and the auto button is
            // disabled.
            GameCenter.instance.stopDealerSound();
            GameCenter.instance.playDealerSound("02bet");
            this.btnBetAuto.isEnabled = false;
        }
    }

    public void init()
    {
        // Back is re-enabled here only when online; offline mode leaves it as it is.
        if (!GameCenter.instance.m_bOfflineMode)
        {
            Lobby.BasicInfo.BackEnabled = true;
        }
        
        this.btnBet.isEnabled = false;
        this.btnBetAgain.isEnabled = false;
        this.btnBetCancel.isEnabled = false;
        
        initBetAuto();
    }
    
    public void initBetAuto()
    {
        GameCenter.instance.gamePanel.m_bAutoMode = false;
        this.btnBetAuto.isEnabled = false;
        this.btnBetAuto.normalSprite = "btn_au1";
        this.btnBetAuto.hoverSprite = "btn_au1";
        this.btnBetAuto.pressedSprite = "btn_au2";
        this.btnBetAuto.disabledSprite = "btn_au3";
    }

    public void onClickBetAuto()
    {        
        // The normal sprite is the only state this reads, so the four button sprites, the shown
        // sprite and the auto-mode flag must change together.
        if (this.btnBetAuto.normalSprite == "btn_au1")
        {
            GameCenter.instance.gamePanel.m_bAutoMode = true;
            
            GameCenter.instance.playOnceSound("btnOpenInfo");
            
            this.m_sprBtnBetAuto.spriteName = "btn_stopauto_1";
            this.btnBetAuto.normalSprite = "btn_stopauto_1";
            this.btnBetAuto.hoverSprite = "btn_stopauto_1";
            this.btnBetAuto.pressedSprite = "btn_stopauto_2";
            this.btnBetAuto.disabledSprite = "btn_stopauto_3";
        }
        else
        {
            GameCenter.instance.gamePanel.m_bAutoMode = false;
            
            GameCenter.instance.playOnceSound("btnCloseInfo");
            
            this.m_sprBtnBetAuto.spriteName = "btn_au1";
            this.btnBetAuto.normalSprite = "btn_au1";
            this.btnBetAuto.hoverSprite = "btn_au1";
            this.btnBetAuto.pressedSprite = "btn_au2";
            this.btnBetAuto.disabledSprite = "btn_au3";
        }
    }

    public void setCountView(bool bShow)
    {
        this.m_goWatch.SetActive(bShow);
    }

    public void setCountTimeAlpha(float alpha)
    {
        this.digitsInOne.alpha = alpha;
        this.digitsInTen0.alpha = alpha;
        this.digitsInTen1.alpha = alpha;
    }
}
}
