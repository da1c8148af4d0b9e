/*
 * Keeps one persistent object that owns the link to the game server and drives it every frame. It
 * tracks whether the player is at login, in the lobby or in a game, and it runs the loading panel
 * with its timeout. The link callbacks onConnectionAck and onTerminatedAck, like
 * ResetLoginStaging, only set fields, and Update acts on them in the next frame, returning to
 * login where needed. The login session in XMain.Session.cs joins through the partial hooks, while
 * connect, releaseLink and BackToLogin decide when that session is dropped and a new link is made.
 * Static fields carry the login staging and the current game across scene loads.
 */
using System;
using System.Collections;
using System.IO;
using Communication;
using UnityEngine;

// The start script of the first scene (a GameObject kept across scenes)
public partial class XMain : MonoBehaviour
{
    public enum MainStage
    {
        StageLogin,
        StageLobby,
        StageGame,
    }

    public const string SERVER_SETTING = "GAMES_SERVER";
    public static string serverHost = "127.0.0.1";
    public static int serverPort = 9580;

    public static XMain instance;
    /// <summary>
    /// isDestroy is set false by the first Awake; the kept instance's OnDestroy sets it true again,
    /// so a later Awake can take over.
    /// </summary>
    public static bool isDestroy = true;

    // login staging
    public static bool isAutoLogin = false;
    public static bool isFirstLoading = true;
    public static bool isLogout = false;
    public static bool bClickLoginMethod = false;
    public static bool bLoginFinish = false;
    public static string sLoginMethod = string.Empty;
    public static string strLoginCheck = string.Empty;

    // novice teaching of a newly created character
    public static string sEstablishNickname = string.Empty;
    public static bool bEstablishNickname = false;
    /// <summary>
    /// -1 means no teaching; LoadSceneWithLoading sets 1 on entering the lobby from login after a
    /// nickname was given, and NoTeaching and BackToLogin reset it.
    /// </summary>
    public static int NoviceTeaching = -1;

    // the game being played: its service code (5000 + game id) and the coin it was entered with (1 gold, 2 silver)
    public static int gameServiceCode = 0;
    public static int coinType = 1;
    public static string _currentLoadSceneName = string.Empty;

    // wired in the first scene
    public Camera mainCamera;
    public UIAtlas MessageBoxAtlas;
    public UIFont NumberAndWordsFont;
    public Texture2D blackTexture;
    public Texture2D genderOffline;
    public Texture2D genderUnknow;
    public Texture2D[] genders;
    public Material[] coinMat;
    public GameObject currentGame;
    public long shareWinScore = 100000;

    public MainStage stage = MainStage.StageLogin;
    public Lobby.Lobby lobby;
    public LocalSetting localSetting;

    public bool isMale = true;
    public bool moLoLoginAuto = false;
    public string moLoGuid;
    public string m_FacebookID;
    public string m_FacebookName;
    public string m_TwitterID;
    public string m_TwitterName;
    public bool openGame02Trans = false;
    public bool threeHoursMsg = false;
    public bool[] threeHoursOpen = new bool[4];

    private ServiceConqueror m_Conqueror;
    private XMainControler m_Controler;
    /// <summary>
    /// m_bJoinedMain is set by onConnectionAck and m_bLinkDown by onTerminatedAck; the next two are
    /// one-frame flags that Update clears when it handles them.
    /// </summary>
    private bool m_bJoinedMain;
    private bool m_bLinkDown;
    private bool m_bTerminated;
    private bool m_bForcedOut;
    /// <summary>
    /// Name of the scene this object first woke in; BackToLogin loads it to return to the login.
    /// </summary>
    private string m_sLoginScene = string.Empty;

    private bool m_bLoadingShowing;
    /// <summary>
    /// Seconds the loading panel may stay (0 for no limit) and seconds it has stayed, counted in
    /// Update.
    /// </summary>
    private float m_fLoadingTimeout;
    private float m_fLoadingTime;
    private bool m_bLoadingWarn;

    /// <summary>
    /// GAMES_SERVER as host or host:port overrides the defaults. The split is at the last colon, so
    /// name:9000 gives host name and port 9000. Plain name, name:abc and :9000 each become the
    /// whole host and keep port 9580.
    /// </summary>
    static XMain()
    {
        string setting = Environment.GetEnvironmentVariable(SERVER_SETTING);
        if (string.IsNullOrEmpty(setting))
        {
            return;
        }
        int colon = setting.LastIndexOf(':');
        int port;
        if (colon > 0 && int.TryParse(setting.Substring(colon + 1), out port))
        {
            serverHost = setting.Substring(0, colon);
            serverPort = port;
        }
        else
        {
            serverHost = setting;
        }
    }

    void Awake()
    {
        // The check needs isDestroy false, so once the kept instance has been destroyed a new one
        // takes its place instead of removing itself.
        if (!isDestroy && instance != null && instance != this)
        {
            // the first scene loaded again: the kept XMain goes on
            Destroy(gameObject);
            return;
        }
        instance = this;
        isDestroy = false;
        DontDestroyOnLoad(gameObject);

        // CConnectManager dispatches no packet while targetFrameRate is -1
        Application.targetFrameRate = 30;

        m_sLoginScene = Application.loadedLevelName;
        _currentLoadSceneName = m_sLoginScene;
        stage = MainStage.StageLogin;
        localSetting = LocalSetting.Load();
        sessionAwake();
    }

    void Start()
    {
        Debug.Log("XMain: game server " + serverHost + ":" + serverPort + " (" + SERVER_SETTING + ")");
        // The first link is made at start; the session's Login makes another when this one is
        // missing, down or already used by a session.
        connect();
    }

    void Update()
    {
        if (m_Conqueror != null)
        {
            m_Conqueror.doUpdate();
            // graphicThreadTick runs the link's onFixedUpdate (receive, keep-alive) and ticks every service
            m_Conqueror.graphicThreadTick();
        }

        // Handled here, a frame after ResetLoginStaging; the auto-login and staging flags are
        // cleared before the return to login.
        if (m_bForcedOut)
        {
            m_bForcedOut = false;
            isAutoLogin = false;
            bClickLoginMethod = false;
            bLoginFinish = false;
            BackToLogin("ResetLoginStaging");
        }
        // At the login stage only the loading panel closes; elsewhere BackToLogin also makes a new
        // link, since m_bLinkDown is true by now.
        if (m_bTerminated)
        {
            m_bTerminated = false;
            if (stage != MainStage.StageLogin)
            {
                BackToLogin("terminated");
            }
            else
            {
                DestroyLoading();
            }
        }
        sessionTick();

        if (m_bLoadingShowing && m_fLoadingTimeout > 0f)
        {
            m_fLoadingTime += Time.deltaTime;
            if (m_fLoadingTime >= m_fLoadingTimeout)
            {
                // The warn flag is read first because DestroyLoading clears it.
                bool warn = m_bLoadingWarn;
                DestroyLoading();
                if (warn)
                {
                    showMessage(Utility.RentetiaUtility.GetSystemMsg(12048));
                }
            }
        }

        // A login check message waits for the login stage and is cleared before it is shown, so it
        // appears once.
        if (!string.IsNullOrEmpty(strLoginCheck) && stage == MainStage.StageLogin)
        {
            string msg = strLoginCheck;
            strLoginCheck = string.Empty;
            showMessage(msg);
        }
    }

    void OnDestroy()
    {
        // A duplicate removed in Awake also gets OnDestroy; only the kept instance may end the
        // game service and release the link.
        if (instance != this)
        {
            return;
        }
        isDestroy = true;
        // the program ends: so does the game's service and its handlers
        GameNetworkMgr.Destroy();
        releaseLink();
    }

    void OnApplicationQuit()
    {
        sessionQuit();
    }

    //---------------------------------------------
    // the link to the game server
    //---------------------------------------------

    private void connect()
    {
        // Releasing first drops the old link and, through sessionLinkReleased, the session's
        // MainService and pending login, so each connect starts with no session.
        releaseLink();
        m_Controler = new XMainControler(this);
        m_Conqueror = new ServiceConqueror(m_Controler);
        m_Conqueror.activate();
        m_bLinkDown = false;
    }

    private void releaseLink()
    {
        m_bJoinedMain = false;
        sessionLinkReleased();
        if (m_Conqueror != null)
        {
            ServiceConqueror old = m_Conqueror;
            m_Conqueror = null;
            if (old.connection != null)
            {
                old.Dispose();
            }
        }
    }

    // MainControler.connectionAck: the link is up and the main service joined
    public void onConnectionAck()
    {
        // Once joined, the session's tick sends a pending login, and isConnected returns true.
        m_bJoinedMain = true;
        m_bLinkDown = false;
        Console.WriteLine("XMain: connected to the game server " + serverHost + ":" + serverPort
            + " and joined the main service " + CConnectManager.SERVICE_MAIN + ": at the login");
    }

    // MainControler.terminatedAck: the link ended (its reason comes to MainService.distroiedACK)
    public void onTerminatedAck()
    {
        m_bJoinedMain = false;
        m_bLinkDown = true;
        m_bTerminated = true;
        // The session is dropped here too, so BackToLogin and the next Login see no session and a
        // down link, and both make a new link.
        sessionLinkReleased();
        Debug.Log("XMain: the link to the game server ended");
    }

    public bool isConnected()
    {
        return m_bJoinedMain;
    }

    // sends a body on a joined service (RentetiaIOStream's stream of a game)
    public bool send(byte[] data, int serviceCode)
    {
        if (m_Conqueror == null)
        {
            return false;
        }
        // False when there is no link, the service code was never added, or the service's send
        // fails.
        Service service = m_Conqueror.getService(serviceCode);
        return service != null && service.send(data);
    }

    public bool addService(ServiceUser user, int serviceCode)
    {
        if (m_Conqueror == null)
        {
            return false;
        }
        return m_Conqueror.addService(user, serviceCode);
    }

    public void removeService(int serviceCode)
    {
        if (m_Conqueror == null)
        {
            return;
        }
        m_Conqueror.removeService(serviceCode);
    }

    // the server forced this player out (35)
    public void ResetLoginStaging()
    {
        m_bForcedOut = true;
    }

    // back to the login: the session, the game and the lobby end; the link comes back for the next login
    public void BackToLogin(string reason)
    {
        Debug.Log("XMain.BackToLogin: " + reason);
        DestroyLoading();
        GameNetworkMgr.Destroy();
        if (lobby != null)
        {
            Destroy(lobby.gameObject);
            lobby = null;
        }
        gameServiceCode = 0;
        bEstablishNickname = false;
        NoviceTeaching = -1;
        stage = MainStage.StageLogin;
        // A new link is made when a session was active, no link exists or the link is down, and
        // that connect also drops the session; with no session on a live link the current link is
        // kept.
        if (hasSession() || m_Conqueror == null || m_bLinkDown)
        {
            connect();
        }
        // The login scene is loaded only if another scene is current; that load wakes a second
        // XMain, which Awake removes.
        if (_currentLoadSceneName != m_sLoginScene)
        {
            _currentLoadSceneName = m_sLoginScene;
            Application.LoadLevel(m_sLoginScene);
        }
    }

    //---------------------------------------------
    // scenes
    //---------------------------------------------

    public void LoadSceneWithLoading(string sceneName)
    {
        ShowLoading(true, 0, false);
        if (sceneName == "Lobby")
        {
            // Only the first lobby entry after login starts novice teaching (when a nickname was
            // given at creation) and calls sessionLobbyEntered; returns from a game skip it.
            if (stage == MainStage.StageLogin)
            {
                if (!string.IsNullOrEmpty(sEstablishNickname))
                {
                    bEstablishNickname = true;
                    NoviceTeaching = 1;
                }
                sessionLobbyEntered();
            }
            stage = MainStage.StageLobby;
            gameServiceCode = 0;
        }
        else if (sceneName.StartsWith("Game"))
        {
            // Any scene whose name starts with Game counts as a game; other names leave the stage
            // as it was.
            stage = MainStage.StageGame;
        }
        _currentLoadSceneName = sceneName;
        Application.LoadLevel(sceneName);
    }

    public bool isInLogin()
    {
        return stage == MainStage.StageLogin;
    }

    public bool isInLobby()
    {
        return stage == MainStage.StageLobby;
    }

    public bool isInGame()
    {
        return stage == MainStage.StageGame;
    }

    public bool isInGame(int gameID)
    {
        // D2 pads the id to two digits: 7 matches scene Game07 and 43 matches Game43.
        return isInGame() && _currentLoadSceneName == string.Format("Game{0:D2}", gameID);
    }

    // a game received a packet it cannot read: leave the game for the lobby
    public void onErrorPacket()
    {
        Debug.LogError("XMain.onErrorPacket in " + _currentLoadSceneName);
        if (!isInGame())
        {
            return;
        }
        if (gameServiceCode != 0)
        {
            removeService(gameServiceCode);
        }
        LoadSceneWithLoading("Lobby");
    }

    // a UI object failed while being closed: the lobby is loaded again
    public void onErrorNGUI()
    {
        Debug.LogError("XMain.onErrorNGUI in " + _currentLoadSceneName);
        if (isInLogin())
        {
            return;
        }
        LoadSceneWithLoading("Lobby");
    }

    // once the lobby is shown the money is the gold coins again (a game may have used silver: BasicInfo.Money)
    public void checkPlayerMoney()
    {
        coinType = 1;
    }

    public void ReleaseMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    //---------------------------------------------
    // loading panel and messages
    //---------------------------------------------

    // shows the loading panel; after timeout seconds (0: none) it closes, and warnOnTimeout tells the player
    public void ShowLoading(bool show = true, float timeout = 0f, bool warnOnTimeout = false)
    {
        if (!show)
        {
            DestroyLoading();
            return;
        }
        m_bLoadingShowing = true;
        // A negative timeout counts as none; each call restarts the timer and replaces the warn
        // flag.
        m_fLoadingTimeout = timeout > 0f ? timeout : 0f;
        m_fLoadingTime = 0f;
        m_bLoadingWarn = warnOnTimeout;
        loadingPanel(true);
    }

    public void DestroyLoading()
    {
        m_bLoadingShowing = false;
        m_fLoadingTimeout = 0f;
        m_bLoadingWarn = false;
        loadingPanel(false);
    }

    public bool isLoadingShowing()
    {
        return m_bLoadingShowing;
    }

    public void SetLoadingMsg(string msg)
    {
        loadingMessage(msg);
    }

    private void showMessage(string msg)
    {
        Debug.Log("XMain: " + msg);
        // The message is always logged; the session's messageBox shows a box only while its
        // _loading panel is set.
        messageBox(msg);
    }

    //---------------------------------------------
    // novice teaching and sharing
    //---------------------------------------------

    // ends the novice teaching
    public static void NoTeaching(GameObject go)
    {
        NoviceTeaching = -1;
        bEstablishNickname = false;
    }

    // true when a win is worth the Facebook share button
    public bool MLGShowWinScore(int gameID, long score)
    {
        // gameID is not used; with the default 100000, a score of 100000 qualifies and 99999 does
        // not.
        return score >= shareWinScore;
    }

    // downloads url into the program's persistent folder as fileName
    public IEnumerator downloadFile(string fileName, string url)
    {
        // A coroutine to run with StartCoroutine. It polls once a frame, and on failure it shows
        // the error on the loading panel and writes nothing. File.WriteAllBytes replaces any file
        // already at the path.
        using (WWW www = new WWW(url))
        {
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                SetLoadingMsg(www.error);
                yield break;
            }
            string path = Path.Combine(Application.persistentDataPath, fileName);
            File.WriteAllBytes(path, www.bytes);
            Debug.Log("XMain.downloadFile: " + path);
        }
    }

    //---------------------------------------------
    // the login session's hooks (XMain.Session.cs)
    //---------------------------------------------

    partial void sessionAwake();
    /// <summary>
    /// A partial method with no body in another part is removed along with its calls, so each hook
    /// does nothing unless XMain.Session.cs defines it.
    /// </summary>
    partial void sessionTick();
    partial void sessionQuit();
    partial void sessionLinkReleased();
    partial void sessionLobbyEntered();
    partial void sessionCheck(ref bool active);
    partial void loadingPanel(bool show);
    partial void loadingMessage(string msg);
    partial void messageBox(string msg);

    private bool hasSession()
    {
        bool active = false;
        sessionCheck(ref active);
        return active;
    }
}
