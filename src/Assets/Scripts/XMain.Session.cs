using System;
using Communication;
using UnityEngine;

/// <summary>
/// XMain's login session: MainService on the main service (Login, send, logout), the login screen and the
/// new-mobile login, the loading panel and the message boxes of the first scene.
/// </summary>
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

    /// <summary>
    /// Starts a login on the main service: MainService(account, password, key) is registered for service
    /// 5000 and sends its login request (by MainService.loginType) once the main service is joined.
    /// False while an earlier request has not gone out yet.
    /// </summary>
    public bool Login(string account, string password, string key)
    {
        if (m_bLoginPending)
        {
            return false;
        }
        if (m_Conqueror == null || m_bLinkDown || m_MainService != null)
        {
            // a fresh link for a new session
            connect();
        }
        isLogout = false;
        m_MainService = new MainService(account, password, key);
        m_Conqueror.addService(m_MainService, CConnectManager.SERVICE_MAIN);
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
        ShowLoading(true, 30, true);
        return true;
    }

    /// <summary>sends a body on the main service</summary>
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
            m_MainService.logout("Logout");
        }
        isLogout = true;
        isAutoLogin = false;
        BackToLogin("Logout");
    }

    /// <summary>the player leaves a game: keep the machine (OK) or not (Cancel); leaveOnly skips the question</summary>
    public void onPublicLeaveGame(UIMsgBox.OnClickEvent onKeep, UIMsgBox.OnClickEvent onNotKeep, bool leaveOnly)
    {
        if (leaveOnly)
        {
            if (onNotKeep != null)
            {
                onNotKeep(null);
            }
            return;
        }
        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12008), onKeep, onNotKeep, MsgBoxType.MsgBoxType_OkCancel, 0f);
    }

    /// <summary>after a game round: the launch bar's mission hint is brought up to date</summary>
    public void CheckEventStatus4MissionAchieve()
    {
        if (lobby != null && lobby.launchBar != null)
        {
            lobby.launchBar.UpdateMissionTip();
        }
    }

    /// <summary>once the lobby is shown only the main camera keeps drawing</summary>
    public void keepOneCamera()
    {
        if (_loading != null && _loading.cameraFirst != null && _loading.cameraFirst != mainCamera)
        {
            _loading.cameraFirst.enabled = false;
        }
    }

    /// <summary>the share button of a game: a copy of prefab under parent/path at pos, hidden until a big win</summary>
    public GameObject CreateFBShowShare(GameObject parent, GameObject prefab, string path, Vector3 pos)
    {
        Transform node = parent.transform.Find(path);
        if (node == null)
        {
            node = parent.transform;
        }
        GameObject go = (GameObject)Instantiate(prefab);
        go.transform.parent = node;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
        UIEventListener.Get(go).onClick = OnClickFBShare;
        go.SetActive(false);
        return go;
    }

    public void OnClickFBShare(GameObject go)
    {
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
        m_MainService = null;
    }

    partial void sessionLobbyEntered()
    {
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
