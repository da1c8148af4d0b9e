using System.Collections.Generic;
using Communication;

// The ServiceUser of the game being played (service 5000 + game id)
public class GameNetworkMgr : ServiceUser
{
    public delegate void RcvNetworkData(ref byte[] data);

    public static GameNetworkMgr Current;
    public static List<RcvNetworkData> OnRcvNetworkData = new List<RcvNetworkData>();

    private int m_ServiceCode;

    private GameNetworkMgr(int serviceCode)
    {
        m_ServiceCode = serviceCode;
    }

    // joins the game's service; the delegates registered before stay
    public static void InitData(int gameID)
    {
        // Current is cleared before the old service is removed, so a late receive or distroiedACK
        // on the old instance sees it is no longer current and returns.
        GameNetworkMgr old = Current;
        Current = null;
        if (old != null && !XMain.isDestroy)
        {
            XMain.instance.removeService(old.m_ServiceCode);
        }
        // The service code is SERVICE_MAIN plus the game id. OnRcvNetworkData is kept, so handlers
        // added before this call get the new game's data.
        Current = new GameNetworkMgr(CConnectManager.SERVICE_MAIN + gameID);
        XMain.gameServiceCode = Current.m_ServiceCode;
        if (!XMain.isDestroy)
        {
            XMain.instance.addService(Current, Current.m_ServiceCode);
        }
    }

    // leaves the game's service and forgets the delegates
    public static void Destroy()
    {
        GameNetworkMgr current = Current;
        Current = null;
        // Unlike InitData, this drops every handler, so the next game has to register again.
        OnRcvNetworkData.Clear();
        if (current != null && !XMain.isDestroy)
        {
            XMain.instance.removeService(current.m_ServiceCode);
        }
    }

    public override void receive(byte[] data)
    {
        // Bodies for a replaced or destroyed instance, and empty bodies, reach no handler.
        if (Current != this || data == null || data.Length == 0)
        {
            return;
        }
        // a handler may add or remove handlers (a game leaving): hand the body to those registered now
        foreach (RcvNetworkData handler in OnRcvNetworkData.ToArray())
        {
            // Passed by ref, so a handler that replaces the array changes what the handlers after
            // it receive.
            handler(ref data);
        }
    }

    public override void distroiedACK(string reason)
    {
        if (Current != this)
        {
            return;
        }
        Current = null;
        OnRcvNetworkData.Clear();
        // Clear the shared code only if it still names this service.
        if (XMain.gameServiceCode == m_ServiceCode)
        {
            XMain.gameServiceCode = 0;
        }
        // the server ended the game's service while playing: back to the lobby
        if (!string.IsNullOrEmpty(reason) && !XMain.isDestroy && XMain.instance.isInGame() && XMain.instance.isConnected())
        {
            XMain.instance.LoadSceneWithLoading("Lobby");
        }
    }
}
