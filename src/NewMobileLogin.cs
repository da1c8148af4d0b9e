/*
 * Handles login by a new mobile number and the binding of an instant-play character to one. The
 * panel buttons read the phone, code and country inputs, check them, and go through
 * requestOrLogin. That method sends on the main service when connected; otherwise it starts
 * XMain's login, which later calls LoginByNewMobile. LoginByNewMobile builds one of three request
 * bodies, depending on whether a code was typed and a binding key is set. recvNewMobileLogin and
 * RcvBinNewMobile handle the server replies.
 */
using System.Text;
using Communication;
using UnityEngine;
using Utility;

// Login by a new mobile number (XMain.instance.theNewMobile)
public class NewMobileLogin
{
    /// <summary>
    /// The minimum number of seconds between two code requests, measured with Time.time.
    /// </summary>
    private const float CODE_INTERVAL = 60f;

    public GameObject NewMobileLogin12;
    public UIButton butLogin;

    // the key under which the nickname bound to a new mobile is kept (RentetiaUtility.EscapeURLGetString)
    public string 立即綁新門號成功名稱 = "NewMobileBound";

    // this instant-play player may bind the character to a new mobile (asked when the teaching ends)
    public bool 立即玩可以綁門號 = false;
    // the login screen opens the new-mobile panel by itself (after the player agreed to bind)
    public bool 立即玩綁門號自動進入新門號畫面 = false;
    public string 立即玩綁門號金鑰 = string.Empty;
    public string 立即玩綁門號暱稱 = string.Empty;

    /// <summary>
    /// Starting at -CODE_INTERVAL lets the first request through: at Time.time 0, 0 - (-60) = 60,
    /// which is not below 60.
    /// </summary>
    private float m_fCodeTime = -CODE_INTERVAL;

    public void init(GameObject panel)
    {
        NewMobileLogin12 = panel;
        if (NewMobileLogin12 != null)
        {
            NewMobileLogin12.SetActive(false);
        }
    }

    // an instant-play character is being bound to a new mobile
    public bool 立即玩要綁門號()
    {
        // The key is set only by OnOK and cleared on close or on a successful bind, so a non-empty
        // key means a binding is in progress.
        return !string.IsNullOrEmpty(立即玩綁門號金鑰);
    }

    // a login (from the login screen) has ended in the lobby: may this player bind a new mobile later?
    public void onLoginDone()
    {
        // True only for an instant-play login on a device with no saved bound nickname; once
        // RcvBinNewMobile saves one, later logins offer nothing.
        立即玩可以綁門號 = MainService.loginType == MainService.LoginType.LoginByInstantPlay
            && string.IsNullOrEmpty(RentetiaUtility.EscapeURLGetString(立即綁新門號成功名稱));
    }

    //---------------------------------------------
    // the panel
    //---------------------------------------------

    public void onClickNewMobileLogin(GameObject go)
    {
        if (!XMain.isDestroy && XMain.instance.login != null)
        {
            XMain.instance.login.HideAll();
        }
        // Set before any request, so the login path is already LoginNewMobile when a reply
        // arrives.
        MainService.loginType = MainService.LoginType.LoginNewMobile;
        if (NewMobileLogin12 != null)
        {
            NewMobileLogin12.SetActive(true);
            UIInput code = getInput("InputBox_Code");
            if (code != null)
            {
                code.value = string.Empty;
            }
        }
        if (butLogin != null)
        {
            butLogin.isEnabled = true;
        }
    }

    public void onClickNewMobileClose(GameObject go)
    {
        if (NewMobileLogin12 != null)
        {
            NewMobileLogin12.SetActive(false);
        }
        立即玩綁門號金鑰 = string.Empty;
        立即玩綁門號暱稱 = string.Empty;
        // Moving loginType off LoginNewMobile makes 傳送新門號登入 send nothing afterwards; clearing the
        // key and nickname cancels a pending binding.
        MainService.loginType = MainService.LoginType.LoginTypeCount;
        if (!XMain.isDestroy && XMain.instance.login != null)
        {
            XMain.instance.login.HideNormalLoginPanel();
        }
    }

    // asks the server to send a verification code to the phone number typed
    public void onClickNewMobileGetCode(GameObject go)
    {
        string phone = getPhone();
        if (!isPhoneValid(phone))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25179), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return;
        }
        // A press within 60 seconds of the last request is ignored with no message; after a
        // request at Time.time 70, a press at 100 gives 30 < 60 and returns.
        if (Time.time - m_fCodeTime < CODE_INTERVAL)
        {
            return;
        }
        // The timer restarts before sending, so even a failed request blocks another one for a
        // full interval.
        m_fCodeTime = Time.time;
        requestOrLogin(phone, string.Empty);
    }

    // logs in with the phone number and the verification code typed
    public void onClickNewMobileLoginBoard(GameObject go)
    {
        string phone = getPhone();
        string code = getCode();
        if (!isPhoneValid(phone))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25179), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return;
        }
        if (string.IsNullOrEmpty(code))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21006), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            return;
        }
        if (butLogin != null)
        {
            // Stays disabled until recvNewMobileLogin re-enables it on the reply, so a second
            // press can't send again in the meantime.
            butLogin.isEnabled = false;
        }
        requestOrLogin(phone, code);
    }

    private void requestOrLogin(string phone, string code)
    {
        if (XMain.isDestroy)
        {
            return;
        }
        MainService.loginType = MainService.LoginType.LoginNewMobile;
        if (XMain.instance.mainService != null && XMain.instance.isConnected())
        {
            // the main service is up: ask on it
            LoginByNewMobile(phone, code);
            return;
        }
        // MainService.loginAgain calls LoginByNewMobile(phone, code) once the main service is joined
        XMain.instance.Login(phone, code, string.Empty);
    }

    // MainService.loginAgain for LoginNewMobile: account is the phone number, password the code (empty: ask one)
    public void LoginByNewMobile(string account, string password)
    {
        string country = getCountry();
        byte[] body;
        // An empty password asks for a code; the body is the country and the number joined by a
        // tab, encoded as UTF-16.
        if (string.IsNullOrEmpty(password))
        {
            body = ServiceHardSocket.mergeArray(new byte[] { 0, 239, 1 }, Encoding.Unicode.GetBytes(country + "\t" + account));
        }
        else if (立即玩要綁門號())
        {
            // With a code typed and a binding key set, the body adds the key and nickname stored
            // by OnOK after the code.
            body = ServiceHardSocket.mergeArray(new byte[] { 0, 239, 3 },
                Encoding.Unicode.GetBytes(country + "\t" + account + "\t" + password + "\t" + 立即玩綁門號金鑰 + "\t" + 立即玩綁門號暱稱));
        }
        else
        {
            // A plain login adds MainService.moLoPcVer and the device id. Only this branch shows
            // the loading overlay, which the reply handlers remove with DestroyLoading.
            body = ServiceHardSocket.mergeArray(new byte[] { 0, 239, 2 },
                Encoding.Unicode.GetBytes(country + "\t" + account + "\t" + password + "\t" + MainService.moLoPcVer + "\tandroid-" + RentetiaUtility.GetDeviceID()));
            XMain.instance.ShowLoading(true, 30, true);
        }
        XMain.instance.send(body);
    }

    // enters with a character of this new mobile (after one was created for it)
    public void 傳送新門號登入(string nickName)
    {
        // Sends nothing unless the current login is by new mobile, so after the panel is closed a
        // late bind reply starts no login.
        if (MainService.loginType != MainService.LoginType.LoginNewMobile || string.IsNullOrEmpty(nickName))
        {
            return;
        }
        // The fields here are joined by commas, unlike the tab-separated bodies of
        // LoginByNewMobile.
        string data = MainService.moLoPcVer + "," + "android-" + "," + nickName;
        XMain.instance.send(ServiceHardSocket.mergeArray(new byte[] { 0, 239, 7 }, Encoding.Unicode.GetBytes(data)));
        XMain.instance.ShowLoading(true, 30, true);
    }

    //---------------------------------------------
    // binding an instant-play character (asked by UIMsgBox when the teaching ends)
    //---------------------------------------------

    public void OnOK(GameObject go)
    {
        // The device id becomes the binding key and the current nickname is stored. Both stay in
        // these fields through BackToLogin, so LoginByNewMobile can send them once a code is
        // typed.
        立即玩綁門號金鑰 = RentetiaUtility.GetDeviceID();
        立即玩綁門號暱稱 = Lobby.BasicInfo.playerName;
        立即玩可以綁門號 = false;
        立即玩綁門號自動進入新門號畫面 = true;
        if (!XMain.isDestroy)
        {
            XMain.instance.BackToLogin("bind new mobile");
        }
    }

    public void onNO(GameObject go)
    {
        // Declining clears the offer only until the next qualifying login, where onLoginDone sets
        // it again.
        立即玩可以綁門號 = false;
    }

    //---------------------------------------------
    // from the server
    //---------------------------------------------

    public bool recvNewMobileLogin(ref byte[] data)
    {
        // A reply shorter than three bytes, or one arriving with no login screen, is consumed and
        // ignored. Every path returns true.
        if (XMain.instance.login == null || data.Length < 3)
        {
            return true;
        }
        XMain.instance.DestroyLoading();
        if (butLogin != null)
        {
            butLogin.isEnabled = true;
        }
        // The third byte picks the outcome: 0 carries a UTF-16 message from byte 3, 1 shows a
        // fixed message, and 2 carries the character count in byte 3. Any other value only clears
        // the loading overlay and re-enables the button.
        switch (data[2])
        {
            case 0:
                string msg = Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(msg), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                break;

            case 1:
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21048), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                break;

            case 2:
                // A reply of exactly three bytes counts as zero characters and goes to character
                // creation.
                int roles = data.Length > 3 ? data[3] : 0;
                XMain.instance.login.roleCount = roles;
                if (NewMobileLogin12 != null)
                {
                    NewMobileLogin12.SetActive(false);
                }
                if (roles > 0)
                {
                    XMain.instance.login.ShowMoloSelectCharacterPanel();
                }
                else
                {
                    XMain.instance.login.choseCreateTypePanel.NewMoblieNoRole();
                }
                break;
        }
        return true;
    }

    public bool RcvBinNewMobile(ref byte[] data)
    {
        if (data.Length < 3)
        {
            return true;
        }
        XMain.instance.DestroyLoading();
        // On success, an empty nickname falls back to the one sent. The nickname is saved under
        // 立即綁新門號成功名稱 so onLoginDone stops offering binding, the binding fields are cleared, and
        // the login continues with that nickname.
        if (data[2] == 1)
        {
            string nickName = Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
            if (string.IsNullOrEmpty(nickName))
            {
                nickName = 立即玩綁門號暱稱;
            }
            RentetiaUtility.EscapeURLSetString(立即綁新門號成功名稱, nickName);
            立即玩綁門號金鑰 = string.Empty;
            立即玩綁門號暱稱 = string.Empty;
            傳送新門號登入(nickName);
        }
        else
        {
            string msg = Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(msg), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
        }
        return true;
    }

    //---------------------------------------------
    // inputs of the panel
    //---------------------------------------------

    private UIInput getInput(string name)
    {
        if (NewMobileLogin12 == null)
        {
            return null;
        }
        Transform t = NewMobileLogin12.transform.Find(name);
        return t != null ? t.GetComponent<UIInput>() : null;
    }

    private string getPhone()
    {
        UIInput input = getInput("InputBox_Phone");
        // A missing panel, child or value gives an empty string, which isPhoneValid then rejects.
        return input != null && input.value != null ? input.value.Trim() : string.Empty;
    }

    private string getCode()
    {
        UIInput input = getInput("InputBox_Code");
        return input != null && input.value != null ? input.value.Trim() : string.Empty;
    }

    private string getCountry()
    {
        if (NewMobileLogin12 == null)
        {
            return string.Empty;
        }
        Transform t = NewMobileLogin12.transform.Find("InputBox_CountryNode/InputBox_Country");
        UIPopupList list = t != null ? t.GetComponent<UIPopupList>() : null;
        return list != null && list.value != null ? list.value : string.Empty;
    }

    private static bool isPhoneValid(string phone)
    {
        // Only 8 or more characters that all pass char.IsDigit are accepted, so "+", spaces or
        // dashes fail: "0912345678" passes and "0912-345" fails.
        if (string.IsNullOrEmpty(phone) || phone.Length < 8)
        {
            return false;
        }
        foreach (char c in phone)
        {
            if (!char.IsDigit(c))
            {
                return false;
            }
        }
        return true;
    }
}
