using System;
using Communication;
using UnityEngine;

// XMain's login session
public partial class XMain
{
    public Public.Loading _loading;
    public Login.LoginMainProcess login;
    public NewMobileLogin theNewMobile;
    public string shareURL = "http://www.game-portal.example";

    private MainService m_MainService;
    private bool m_bLoginPending;

    public MainService mainService
    {
        get { return m_MainService; }
    }

    // Starts a login on the main service
    public bool Login(string account, string password, string key)
    {
        // One login at a time. The flag clears only when sessionTick sends the login or the link
        // is released.
        if (m_bLoginPending)
        {
            return false;
        }
        // connect must come before the new MainService, because releaseLink clears m_MainService
        // and the pending flag through sessionLinkReleased.
        if (m_Conqueror == null || m_bLinkDown || m_MainService != null)
        {
            // a fresh link for a new session
            connect();
        }
        isLogout = false;
        m_MainService = new MainService(account, password, key);
        m_Conqueror.addService(m_MainService, CConnectManager.SERVICE_MAIN);
        // After connect m_bJoinedMain is false, so this runs only on a kept link. A new link
        // reaches sessionTick once onConnectionAck sets the flag.
        if (m_bJoinedMain)
        {
            // the link is up already: the service tells the server where it starts, as at the join
            Service service = m_Conqueror.getService(CConnectManager.SERVICE_MAIN);
            if (service != null)
            {
                service.connectionAck();
            }
        }
        m_bLoginPending = true;
        // After 30 seconds the panel closes and the player is warned.
        ShowLoading(true, 30, true);
        return true;
    }

    // sends a body on the main service
    public bool send(byte[] data)
    {
        if (m_MainService == null)
        {
            return false;
        }
        return m_MainService.send(data);
    }

    public void onClickLogout(GameObject go)
    {
        if (m_MainService != null)
        {
            // Logout goes before BackToLogin, which reconnects while a session exists and so drops
            // m_MainService.
            m_MainService.logout("Logout");
        }
        isLogout = true;
        isAutoLogin = false;
        BackToLogin("Logout");
    }

    // the player leaves a game: keep the machine (OK) or not (Cancel); leaveOnly skips the question
    public void onPublicLeaveGame(UIMsgBox.OnClickEvent onKeep, UIMsgBox.OnClickEvent onNotKeep, bool leaveOnly)
    {
        if (leaveOnly)
        {
            if (onNotKeep != null)
            {
                // No button was clicked, so the callback gets null.
                onNotKeep(null);
            }
            return;
        }
        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12008), onKeep, onNotKeep, MsgBoxType.MsgBoxType_OkCancel, 0f);
    }

    // after a game round: the launch bar's mission hint is brought up to date
    public void CheckEventStatus4MissionAchieve()
    {
        if (lobby != null && lobby.launchBar != null)
        {
            lobby.launchBar.UpdateMissionTip();
        }
    }

    // once the lobby is shown only the main camera keeps drawing
    public void keepOneCamera()
    {
        if (_loading != null && _loading.cameraFirst != null && _loading.cameraFirst != mainCamera)
        {
            _loading.cameraFirst.enabled = false;
        }
    }

    // the share button of a game: a copy of prefab under parent/path at pos, hidden until a big win
    public GameObject CreateFBShowShare(GameObject parent, GameObject prefab, string path, Vector3 pos)
    {
        Transform node = parent.transform.Find(path);
        if (node == null)
        {
            // A path that is not found puts the button straight under parent.
            node = parent.transform;
        }
        GameObject go = (GameObject)Instantiate(prefab);
        go.transform.parent = node;
        // Scale is reset after parenting, since reparenting keeps the world scale.
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
        UIEventListener.Get(go).onClick = OnClickFBShare;
        go.SetActive(false);
        return go;
    }

    public void OnClickFBShare(GameObject go)
    {
        // The share URL is escaped whole so it stays one query value.
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(shareURL));
        if (UIMsgBox.MsgInfoCount >= 0)
        {
            UIMsgBox.ResetOKText(go);
        }
    }

    //---------------------------------------------
    // XMain.cs's hooks
    //---------------------------------------------

    partial void sessionAwake()
    {
        UIMsgBox.loadingLobby = false;
        theNewMobile = new NewMobileLogin();
    }

    partial void sessionTick()
    {
        // Waits for both the join and a session.
        if (m_bLoginPending && m_bJoinedMain && m_MainService != null)
        {
            // sent a frame after Login, when the caller has set MainService.loginType
            m_bLoginPending = false;
            m_MainService.loginAgain();
        }
    }

    partial void sessionQuit()
    {
        if (m_MainService != null && m_MainService.logedIn)
        {
            m_MainService.logout("Quit");
        }
    }

    partial void sessionLinkReleased()
    {
        m_bLoginPending = false;
        // The next Login builds a new MainService.
        m_MainService = null;
    }

    partial void sessionLobbyEntered()
    {
        // True only when no lobby object exists yet.
        UIMsgBox.loadingLobby = lobby == null;
        theNewMobile.onLoginDone();
    }

    partial void sessionCheck(ref bool active)
    {
        active = m_MainService != null;
    }

    partial void loadingPanel(bool show)
    {
        if (_loading == null)
        {
            return;
        }
        if (show)
        {
            _loading.onLoaded();
        }
        else
        {
            _loading.Destroy();
        }
    }

    partial void loadingMessage(string msg)
    {
        if (_loading != null)
        {
            _loading.setErrorMessage(msg);
        }
    }

    partial void messageBox(string msg)
    {
        if (_loading != null)
        {
            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
        }
    }
}
