/*
 * Keeps an auto-bet count between 0 and 9999 in a UIInput that the player changes only through add
 * and minus buttons, and switches a turbo mode that changes the auto button's sprites. A single
 * click steps the count by one. Holding a button sets isPressAdd or isPressMinus, and EnablePress
 * fires after 0.2 seconds. GraphicUpdate then pushes targetNumber by a growing delta every 0.1
 * seconds, and Update walks the field toward targetNumber each frame. Releasing the button,
 * closing the panel or reaching a limit ends the hold through CancelPress. ChangeState refreshes
 * the auto button label and sprites after the count or the panel changes, and the game uses
 * IsAutoBet to use up one count per round.
 */
using UnityEngine;
using Public;
using Utility;

namespace Public
{
public class AutoBet : MonoBehaviour
{
    public delegate void ResetBet();
    public GameObject panelAutoBet;
    public GameObject btnAdd;
    public GameObject btnMinus;
    public UIButton btnAutoBet;
    public UIInput autoNumber;
    public UILabel autoBetLabel;
    public UnityEngine.AudioClip soundAdd;
    public UnityEngine.AudioClip soundMinus;
    public UnityEngine.AudioClip soundMax;
    public UnityEngine.AudioClip soundZero;
    public UnityEngine.AudioClip soundInfo;
    public UIButton m_btnTurbo;
    public UISprite m_spTurboBox;
    /// <summary>
    /// Turbo flag that picks which sprite family ChangeState uses for btnAutoBet; ChangeTurboState
    /// flips it, and ShowTurbo clears it directly.
    /// </summary>
    bool m_bTurboOn;
    [HideInInspector]
    public bool m_bTestMode;
    public ResetBet ResetBetDelegate;

    [HideInInspector]
    int targetNumber = 0;
    int currentNumber = 0;

    /// <summary>
    /// Amount each hold tick adds to or takes from targetNumber, cast to int when used; CancelPress
    /// puts it back to 1.
    /// </summary>
    private float delta = 1;
    private float delatMultiple = 5;

    bool isPressAdd;
    bool isPressMinus;
    bool enablePress;

    void Start()
    {
        panelAutoBet.SetActive(false);

        UIEventListener.Get(btnAdd).onPress = onPressAdd;
        UIEventListener.Get(btnMinus).onPress = onPressMinus;

        // Typing is switched off together with the input's collider, so the count changes only
        // through these buttons and SetBetValue.
        autoNumber.enabled = false;
        autoNumber.gameObject.GetComponent<BoxCollider>().enabled = false;

        CancelInvoke("GraphicUpdate");
        InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
    }

    void Update()
    {
        // While no hold is active the target follows the shown value, so a new hold counts on from
        // what is displayed.
        if (!enablePress)
        {
            targetNumber = currentNumber;
            return;
        }
        // Closing the panel in the middle of a hold ends the hold.
        if (!panelAutoBet.activeSelf)
        {
            CancelPress();
            return;
        }
        if (!int.TryParse(autoNumber.value, out currentNumber))
        {
            return;
        }
        if (currentNumber != targetNumber)
        {
            // The step never exceeds the remaining gap, so the field never passes the target.
            // Example: from 0 toward 250 the gaps 250 and 149 give steps of 101 (to 202), gap 48
            // gives 11 until 246, then steps of 1.
            var n = Mathf.Abs(currentNumber - targetNumber);
            n = n > 1000 ? 1001 :
                n > 100 ? 101 :
                n > 10 ? 11 : 1;
            currentNumber += n * (currentNumber < targetNumber ? 1 : -1);
            autoNumber.value = currentNumber.ToString();

            // Reaching either limit stops the hold and plays that limit's sound.
            if (currentNumber == 9999)
            {
                CancelPress();
                SoundPlayer.PlaySound(soundMax);
            }
            else if (currentNumber == 0)
            {
                CancelPress();
                SoundPlayer.PlaySound(soundZero);
            }
        }
    }

    /// <summary>
    /// Each enable sets the count back to zero and drops any hold before the sprites are refreshed.
    /// </summary>
    private void OnEnable()
    {
        autoNumber.value = "0";
        targetNumber = 0;
        CancelPress();
        ChangeState();
    }

    /// <summary>
    /// Delta grows by 1 while it is at most 2, then by ln(delta^5). From 1 it goes to 2, 3, about
    /// 8.49, then about 19.18, so the target moves by 1, 2, 3, 8, 19 per tick.
    /// </summary>
    private void GraphicUpdate()
    {
        if (!enablePress)
        {
            return;
        }
        if (isPressAdd)
        {
            PressAdd();
            delta += delta > 2 ? Mathf.Log(Mathf.Pow(delta, delatMultiple)) : 1;
        }
        else if (isPressMinus)
        {
            PressMinus();
            delta += delta > 2 ? Mathf.Log(Mathf.Pow(delta, delatMultiple)) : 1;
        }
    }

    /// <summary>
    /// Opening or closing the panel refreshes the label and sprites. ResetBetDelegate is called
    /// only when RentetiaUtility.languageCode equals 18.
    /// </summary>
    public void onClickAutoBet()
    {
        SoundPlayer.PlaySound(soundInfo);
        panelAutoBet.SetActive(!panelAutoBet.activeSelf);
        ChangeState();
        if (RentetiaUtility.languageCode == 18)
        {
            ResetBetDelegate();
        }
    }

    /// <summary>
    /// Single click adds one. At 9999 the value stays at 9999 and no add sound plays.
    /// </summary>
    public void onClickAdd(GameObject go)
    {
        int num = 0;
        if (!int.TryParse(autoNumber.value, out num))
        {
            return;
        }
        num++;
        if (num > 9999)
        {
            num = 9999;
        }
        else
        {
            SoundPlayer.PlaySound(soundAdd);
        }
        autoNumber.value = num.ToString();
    }

    /// <summary>
    /// Single click takes away one. At 0 the value stays at 0 and no minus sound plays.
    /// </summary>
    public void onClickMinus(GameObject go)
    {
        int num = 0;
        if (!int.TryParse(autoNumber.value, out num))
        {
            return;
        }
        num--;
        if (num < 0)
        {
            num = 0;
        }
        else
        {
            SoundPlayer.PlaySound(soundMinus);
        }
        autoNumber.value = num.ToString();
    }

    /// <summary>
    /// Called from GraphicUpdate while add is held. It moves only the target, clamped to 9999, and
    /// Update moves the field.
    /// </summary>
    void PressAdd()
    {
        targetNumber += (int)delta;
        if (targetNumber > 9999)
        {
            targetNumber = 9999;
        }
        SoundPlayer.PlaySound(soundAdd);
    }

    void PressMinus()
    {
        targetNumber -= (int)delta;
        if (targetNumber < 0)
        {
            targetNumber = 0;
        }
        SoundPlayer.PlaySound(soundMinus);
    }

    /// <summary>
    /// A press starts a hold unless the count is already at 9999. Because of the 0.2-second wait
    /// before EnablePress, a quick tap gives no hold steps, and a release cancels both the hold and
    /// any pending EnablePress.
    /// </summary>
    void onPressAdd(GameObject go, bool state)
    {
        isPressAdd = state;
        if (state)
        {
            int.TryParse(autoNumber.value, out currentNumber);
            if (currentNumber >= 9999)
            {
                SoundPlayer.PlaySound(soundMax);
                CancelPress();
                return;
            }
            Invoke("EnablePress", 0.2f);
        }
        else
        {
            CancelPress();
        }
    }

    /// <summary>
    /// Same as onPressAdd, with the lower limit 0.
    /// </summary>
    void onPressMinus(GameObject go, bool state)
    {
        isPressMinus = state;
        if (state)
        {
            int.TryParse(autoNumber.value, out currentNumber);
            if (currentNumber <= 0)
            {
                SoundPlayer.PlaySound(soundZero);
                CancelPress();
                return;
            }
            Invoke("EnablePress", 0.2f);
        }
        else
        {
            CancelPress();
        }
    }

    void EnablePress()
    {
        enablePress = true;
    }

    /// <summary>
    /// Ends a hold: resets delta, clears the flags, cancels a pending EnablePress and reads the
    /// field again. Update's next frame then copies currentNumber into targetNumber.
    /// </summary>
    void CancelPress()
    {
        delta = 1;
        enablePress = false;
        isPressAdd = false;
        isPressMinus = false;
        CancelInvoke("EnablePress");
        if (!int.TryParse(autoNumber.value, out currentNumber))
        {
            return;
        }
    }

    void ChangeState()
    {
        // The count appears on the auto button, with its "on" sprites, only when the panel is
        // closed and the count is above zero. For example, a closed panel with 5 shows "5" and an
        // open panel shows an empty label.
        bool bOn = !panelAutoBet.activeSelf && int.Parse(autoNumber.value) > 0;
        autoBetLabel.text = bOn ? autoNumber.value : string.Empty;
        if (btnAutoBet != null)
        {
            if (m_bTurboOn)
            {
                btnAutoBet.normalSprite = bOn ? "btn_turbo2_1" : "btn_turbo";
                btnAutoBet.hoverSprite = bOn ? "btn_turbo2_1" : "btn_turbo";
                btnAutoBet.pressedSprite = bOn ? "btn_turbo2_2" : "btn_turbo_2";
                btnAutoBet.disabledSprite = bOn ? "btn_turbo2_3" : "btn_turbo_3";
            }
            else
            {
                btnAutoBet.normalSprite = bOn ? "btn_auto1" : "btn_au1";
                btnAutoBet.hoverSprite = bOn ? "btn_auto1" : "btn_au1";
                btnAutoBet.pressedSprite = bOn ? "btn_auto2" : "btn_au2";
                btnAutoBet.disabledSprite = bOn ? "btn_auto3" : "btn_au3";
            }
            CGameControlMgr.CheckBtnGold(btnAutoBet);
        }
    }

    void ChangeTurboState()
    {
        // Sets both buttons to the idle sprites of the new mode without reading the count, then
        // applies gold handling again.
        m_bTurboOn = !m_bTurboOn;
        if (m_bTurboOn)
        {
            m_btnTurbo.normalSprite = "turbo_on1";
            m_btnTurbo.pressedSprite = "turbo_on2";
            btnAutoBet.normalSprite = "btn_turbo";
            btnAutoBet.hoverSprite = "btn_turbo";
            btnAutoBet.pressedSprite = "btn_turbo_2";
            btnAutoBet.disabledSprite = "btn_turbo_3";
        }
        else
        {
            m_btnTurbo.normalSprite = "turbo_off1";
            m_btnTurbo.pressedSprite = "turbo_off2";
            btnAutoBet.normalSprite = "btn_au1";
            btnAutoBet.hoverSprite = "btn_au1";
            btnAutoBet.pressedSprite = "btn_au2";
            btnAutoBet.disabledSprite = "btn_au3";
        }
        ChangeGoldMode();
    }

    public void OnTurboBtnClick()
    {
        SoundPlayer.PlaySound(soundInfo);
        ChangeTurboState();
    }

    public int GetBetValue()
    {
        return int.Parse(autoNumber.value);
    }

    // bAutoHide:是否没次数的时候将界面隐藏
    public void SetBetValue(int iValue, bool bAutoHide = false)
    {
        // The stored value is clamped to 0..9999, so 12000 becomes 9999, but the hide test uses
        // the unclamped iValue.
        autoNumber.value = Mathf.Clamp(iValue, 0, 9999).ToString();
        ChangeState();
        if (bAutoHide && iValue <= 0)
        {
            panelAutoBet.SetActive(false);
        }
    }

    // 是否为连飞状态
    public bool IsAutoBet(bool bMinus)
    {
        // Example: a count of 1 with bMinus true becomes 0 and the call still returns true. The
        // next call with bMinus true returns false and hides the panel through SetBetValue.
        if (GetBetValue() > 0)
        {
            if (bMinus)
            {
                SetBetValue(GetBetValue() - 1);
            }
            return true;
        }
        SetBetValue(0, bMinus);
        return false;
    }

    public void ShowTurbo(bool bShow)
    {
        // Clears the flag without touching any sprites. ResetTurboState goes through
        // ChangeTurboState, so the sprites follow.
        m_bTurboOn = false;
        m_spTurboBox.gameObject.SetActive(bShow);
    }

    public bool IsTurbo()
    {
        return m_bTurboOn;
    }

    public void ResetTurboState()
    {
        if (m_bTurboOn)
        {
            ChangeTurboState();
        }
    }

    public void ChangeGoldMode()
    {
        CGameControlMgr.CheckBtnGold(btnAutoBet);
        CGameControlMgr.CheckBtnGold(btnAdd.GetComponent<UIButton>());
        CGameControlMgr.CheckBtnGold(btnMinus.GetComponent<UIButton>());
        UISprite sp = panelAutoBet.GetComponent<UISprite>();
        // The STR_GOLD suffix is added to the panel background's sprite name at most once, checked
        // with Contains. Otherwise every copy of the suffix is removed.
        if (GameFramework.isUnlimitBet)
        {
            if (!sp.spriteName.Contains(CGameControlMgr.STR_GOLD))
            {
                sp.spriteName += CGameControlMgr.STR_GOLD;
            }
        }
        else
        {
            sp.spriteName = sp.spriteName.Replace(CGameControlMgr.STR_GOLD, string.Empty);
        }
    }

    public void SetAtlas(UIAtlas atlas)
    {
        // Points every sprite this component drives at the given atlas and keeps their sprite
        // names.
        btnAutoBet.GetComponent<UISprite>().atlas = atlas;
        btnAdd.GetComponent<UISprite>().atlas = atlas;
        btnMinus.GetComponent<UISprite>().atlas = atlas;
        panelAutoBet.GetComponent<UISprite>().atlas = atlas;
        m_btnTurbo.GetComponent<UISprite>().atlas = atlas;
        m_spTurboBox.atlas = atlas;
    }
}
}
