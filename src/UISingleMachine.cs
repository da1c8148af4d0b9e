/*
 * Fills one machine-introduction panel. Init must come first: it picks sprites from the atlas by
 * game id and game type, copies the intro text from CMachineInfoFileMgr, rebuilds the layout for a
 * non-zero language code, and leaves the enter button disabled. SetSeat_Emtpy or SetSeat_Reserve
 * then chooses which status object is shown and enables the button. When the info manager is
 * unavailable, Init calls XMain.onErrorPacket and stops before its later steps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UISignleMachine 機台簡介
/// </summary>
public class UISingleMachine : MonoBehaviour
{
    #region 成員函數
    public void Init(byte gameID, int iGameType, UIAtlas atlas)
    {
        m_iGameID = gameID;

        // 初始化圖案
        m_spGameView.atlas = atlas;
        m_spGameView.spriteName = "view_" + m_iGameID;

        m_spGameSeat.atlas = atlas;
        m_spGameSeat.spriteName = "r0_" + m_iGameID;
        m_spSeat.atlas = atlas;

        string strGameType;
        string strSeat;
        // Types 1 and 2 have their own bar and seat sprites, and every other value uses the slot
        // ones.
        switch (iGameType)
        {
            case 1:
                strGameType = "bar_relax";
                strSeat = "r2_2relax";
                break;
            case 2:
                strGameType = "bar_poker";
                strSeat = "r2_1slot";
                break;
            default:
                strGameType = "bar_slot";
                strSeat = "r2_1slot";
                break;
        }

        m_spGameType.spriteName = strGameType;
        m_spSeat.spriteName = strSeat;


        m_spItem.atlas = atlas;
        m_spItem.spriteName = "game_card_" + m_iGameID;
        m_spItem.MakePixelPerfect();

        // 初始化遊戲簡介
        if (CMachineInfoFileMgr.instance != null)
        {
            var data = CMachineInfoFileMgr.instance.GetDataByGameID(m_iGameID);
            m_txtLogo.text = data.sIntro;
            m_listTxtInfo[0].text = "‧ " + data.sInfo1;
            m_listTxtInfo[1].text = "‧ " + data.sInfo2;
            BetterList<string> sprites = atlas.GetListOfSprites();
            // The third label is cleared when the atlas has no card sprite for this game.
            // m_listTxtInfo needs at least three entries.
            if (!sprites.Contains("game_card_" + m_iGameID))
                m_listTxtInfo[2].text = string.Empty;
            // Jackpot提示字
            m_txtMaxUnlimitTip.text = data.iMaxUnlimit != 0 ? string.Format(Utility.RentetiaUtility.GetSystemMsg(25498), data.iMaxUnlimit.ToString()) : string.Empty;
            // For a non-zero language code, the text labels are emptied and one image sprite,
            // named SingleMachine plus the id, is placed over the text area at depth 100. The
            // lines that follow move the card, the reserve label and the seat sprites to suit that
            // layout.
            if (Utility.RentetiaUtility.languageCode != 0)
            {
                var obj = new GameObject();
                obj.transform.parent = gameObject.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(830f, -230f, 0f);
                UISprite showBlock = obj.AddComponent<UISprite>();
                showBlock.width = 650;
                showBlock.height = 200;
                showBlock.atlas = atlas;
                showBlock.spriteName = "SingleMachine" + m_iGameID.ToString();
                showBlock.depth = 100;

                m_txtLogo.text = string.Empty;
                m_listTxtInfo[0].text = string.Empty;
                m_listTxtInfo[1].text = string.Empty;

                m_spItem.transform.localPosition = new Vector3(787f, -329f, 0f);
                
                var txtReserve = m_listStatusObj[1].transform.FindChild("TxtReserve");
                if (txtReserve != null)
                    txtReserve.localPosition = new Vector3(-40f, 0f, 0f);

                // NGUItweak
                var fit = m_listStatusObj[0].GetComponent<UILabel>();
                if (fit != null)
                    fit.overflowMethod = UILabel.Overflow.ShrinkContent;

                m_spGameSeat.transform.localPosition = new Vector3(-407f, -22f, 0f);
                m_spSeat.transform.localPosition = new Vector3(-425f, 29f, 0f);

                // 有差各別修改讓他在正中間
                if (gameID == 31)
                {
                    // Game 31 overrides the seat positions set just above and also fixes the
                    // sprite sizes, so this block must stay after the general placement.
                    m_spGameSeat.transform.localPosition = new Vector3(-422.5f, -18.5f, 0f);
                    m_spGameSeat.width = 101;
                    m_spGameSeat.height = 44;
                    m_spSeat.transform.localPosition = new Vector3(-433f, 24.5f, 0f);
                    m_spSeat.width = 120;
                    m_spSeat.height = 176;
                }
            }
        }
        else
		{
			XMain.instance.onErrorPacket();
			return;
		}

        if (m_iGameID == 16)
        {
            // Runs after the lookup, so for game 16 this fixed notice replaces the tip text in
            // every language.
            m_txtMaxUnlimitTip.text = "※此遊戲館無任何道具卡可使用。";
        }

        // 按鈕初始 當沒授權資料時不給使用
        m_btnEnter.isEnabled = false;

        // NGUItweak 文字預規化
        var reserve = gameObject.transform.Find("SeatUnit/ReserveSet/TxtReserve").gameObject;
        // Both Find paths must exist under this object, or reading .gameObject throws. Shrinking
        // is applied only when both carry a UILabel.
        var normal = gameObject.transform.Find("SeatUnit/TxtNormal").gameObject;
        var dud = reserve.GetComponent<UILabel>();
        var ra = normal.GetComponent<UILabel>();
        if (dud != null && ra != null)
        {
            dud.overflowMethod = UILabel.Overflow.ShrinkContent;
            ra.overflowMethod = UILabel.Overflow.ShrinkContent;
        }
    }

    /// <summary>
    /// 設定為可以選擇的選項;
    /// </summary>
    public void SetSeat_Emtpy()
    {
        m_spGameSeat.alpha = 1.0f;
        m_txtBtnText.text = Utility.RentetiaUtility.GetSystemMsg(103504); // 進入遊戲
        // Index 0 is shown for an empty seat and index 1 for a reservation, so both seat methods
        // need two entries.
        m_listStatusObj[0].SetActive(true);
        m_listStatusObj[1].SetActive(false);
        m_btnEnter.isEnabled = true;
    }

    /// <summary>
    /// 設定為可以選擇的選項;
    /// </summary>
    public void SetSeat_Reserve(int iMachineNo, System.DateTime reserveTime)
    {
        // Alpha 0 hides the seat logo but leaves its object active.
        m_spGameSeat.alpha = 0.0f;
        m_txtBtnText.text = Utility.RentetiaUtility.GetSystemMsg(25437); //　預約離座
        m_listStatusObj[0].SetActive(false);
        m_listStatusObj[1].SetActive(true);
        m_txtMachineNo.text = "No." + iMachineNo.ToString();
        // Formatted as year/month/day followed by hours:minutes in 24-hour form.
        m_txtReserveTime.text = reserveTime.ToString("yyyy/MM/dd HH:mm");
        m_btnEnter.isEnabled = true;
    }
    #endregion

    #region UI元件
    public UISprite m_spGameView; // 遊戲LOGO;
    public UISprite m_spGameType; // 遊戲球類型;
    public UISprite m_spItem; // 幸運道具;

    public UISprite m_spGameSeat; // 遊戲座位LOGO;
    public UISprite m_spSeat; // 遊戲座位;

    public UILabel m_txtLogo; // 遊戲簡介;
    public List<UILabel> m_listTxtInfo = new List<UILabel>();

    public UILabel m_txtBtnText;

    public UILabel m_txtMachineNo; // 指定機台編號
    public UILabel m_txtReserveTime; // 預約時間;
    public UILabel m_txtMaxUnlimitTip; // 超越Jackpot提示字

    public List<GameObject> m_listStatusObj;

    public UIButton m_btnEnter;

    #endregion

    #region 成員變數
    /// <summary>
    /// Held as a byte, so game ids above 255 cannot be passed to Init.
    /// </summary>
    private byte m_iGameID;
    #endregion
}
