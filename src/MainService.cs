/*
 * Builds and sends the login packets for each sign-in route, then routes the server's replies to
 * handlers through a table of 256 entries. Each login method builds a credential string, encodes
 * it, and sends it behind a header of two or three bytes. The header's second byte selects the
 * login command. The comma-separated strings go through ServiceHardSocket.encryptString, and the
 * tab-separated ones are sent as plain UTF-16. loginAgain repeats whichever route the static
 * loginType records. Incoming data goes through receive, which hands packets whose first byte is 0
 * to processPacket, and processPacket picks the handler by the packet's second byte. A packet that
 * no handler claims while the lobby does not exist waits in delayPackets, and graphicThreadTick
 * releases those packets one per tick once the lobby is loaded.
 */
using UnityEngine;
using System;
using Communication;
using System.Net.Sockets;
using Utility;
using Public;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;
using Lobby;

using System.Net.NetworkInformation;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;


/// <summary>
///  封包路徑: Assets/Scripts/MainService.cs
/// </summary>
public class MainService : ServiceUser
{
    //---------------------------------------------
    // Variable
    //---------------------------------------------
    public enum LoginType
    {
        /// <summary>
        /// The members are numbered upward from 0 in order. loginAgain compares against every
        /// member except LoginTypeCount, so while loginType still holds its initial LoginTypeCount,
        /// loginAgain does nothing.
        /// </summary>
        LoginByOldAccount = 0,
        LoginByMoLo,
        LoginByMobile,
        LoginByGoogle,
        LoginByFB,
        LoginByGuest,
        LoginByInstantPlay,
        LoginByTwitter,
        LoginNewMobile,

        LoginTypeCount,
    }
    /// <summary>
    /// This field is static, so every MainService instance shares it. loginAgain reads it to decide
    /// which login call to repeat.
    /// </summary>
    public static LoginType loginType = LoginType.LoginTypeCount;

    /// <summary>
    /// This is the signature for packetProcessor entries. The packet is passed by ref, and
    /// returning true marks it as consumed, so receive will not queue it.
    /// </summary>
    public delegate bool processPacketDelegate(ref byte[] data);
    /// <summary>
    /// A plain holder for account, nick, level, online flag and sex. No member of MainService reads
    /// or writes it.
    /// </summary>
    public class Jmolotoxin
    {
        public string account;
        public string nick;
        public int userlevel;
        public bool online;
        public byte sex;
    }
    /// <summary>
    /// GetServerVersion chooses between the first two of these version strings. The moLo paths
    /// (loginByMolo, loginByKey and recvMoloLogin) send moLoPcVer instead.
    /// </summary>
    public static string versionNormalServer = "520";
    public static string versionTestServer = "520";
    public static string moLoPcVer = "520";
    /// <summary>
    /// This value is cast to byte and becomes the third header byte of most login packets.
    /// loginTestAccountFlash puts 0 there instead.
    /// </summary>
    public static int platformId = 3; //(Android:3, IOS:4)
    /// <summary>
    /// While this is true, updateDelayPacket keeps queued packets back until XMain.instance.lobby
    /// exists, unless XMain.isDestroy is set.
    /// </summary>
    public static bool checkLobby = true;
    /// <summary>
    /// loginSuccess sets this to true, and no member of MainService sets it back to false.
    /// </summary>
    public bool connectionSucceed = false;
    public int cycleSteps = 0;

    /// <summary>
    /// These start from the constructor arguments. Several login methods overwrite account and
    /// password with generated values. A later loginAgain through loginNormalAccount or
    /// loginByGoogleAccount therefore sends whatever those fields hold at that moment.
    /// </summary>
    private string account;
    private string password;
    private string loginKey;
    private string playerNickName;
    private byte gender;

    /// <summary>
    /// startReconnect and endReconnect raise these flags, and reconnectDisplay acts on them and
    /// clears them.
    /// </summary>
    private bool isStartReconnect = false;  // 開始重連(由系統F.S.M.)
    private bool isEndReconnect = false;    // 結束重連
    /// <summary>
    /// Records that reconnectDisplay opened the loading screen itself, so the end of a reconnect
    /// closes only a screen it opened.
    /// </summary>
    private bool showReconnect = false;     // 送出畫面

    /// <summary>
    /// Holds random digits or a server reply. It is appended to the generated account and password
    /// and to the device field of the login string.
    /// </summary>
    private string computerName = string.Empty;
    /// <summary>
    /// Holds the 8 bytes that loginSuccess copies from packet bytes 2 to 9. It is reused in the
    /// keep-alive packet.
    /// </summary>
    public byte[] reconnectPara = new byte[8];
    public DateTime sendAliveTime = DateTime.MinValue;

    /// <summary>
    /// A packet's second byte is a byte, so it always lands within these 256 slots when used as an
    /// index.
    /// </summary>
    public processPacketDelegate[] packetProcessor = new processPacketDelegate[256];

    //---------------------------------------------
    // Function
    //---------------------------------------------
    public MainService(string a_account, string a_pwd, string a_moloLoginCode)
    {
        // The handler table is built during construction. initPacketProcessor reads
        // XMain.instance.theNewMobile, so XMain.instance must already exist when a MainService is
        // created.
        account = a_account;
        password = a_pwd;
        loginKey = a_moloLoginCode;
        initPacketProcessor();
    }
    // 根據平台取得版號
    private string GetServerVersion()
    {
        // Both version fields hold the same value by default, so the test-server flag changes
        // nothing until one of them is changed.
        return CDispatcherManager.forceTestServer ? versionTestServer : versionNormalServer;
    }

    // 重登入之後才發算
    public void loginAgain()
    {
        // Each branch calls the same method that made the first login. Those methods generate
        // fresh random suffixes, so a repeated guest, moLo or key login sends a new generated
        // account rather than the previous one.
        if (loginType == LoginType.LoginByOldAccount)
        {
            loginNormalAccount();
        }
        else if (loginType == MainService.LoginType.LoginByMoLo)
        {
            loginByMolo();
        }
        else if (loginType == MainService.LoginType.LoginByMobile)
        {
            loginByKey();
        }
        else if (loginType == MainService.LoginType.LoginByGoogle)
        {
            loginByGoogleAccount();
        }
        else if (loginType == MainService.LoginType.LoginByFB)
        {
            loginByFacebook();
        }
        else if (loginType == MainService.LoginType.LoginByGuest)
        {
            loginTestAccount();
        }
        else if (loginType == MainService.LoginType.LoginByInstantPlay)
        {
            loginByDeviceID();
        }
        else if (loginType == MainService.LoginType.LoginByTwitter)
        {
            loginByTwitter();
        }
        else if (loginType == MainService.LoginType.LoginNewMobile)
        {
            // Only this route records the login method name here. It then hands the stored account
            // and password to theNewMobile instead of building a packet in this class.
            XMain.sLoginMethod = "LoginNewMobile";
            XMain.instance.theNewMobile.LoginByNewMobile(account, password);
        }
    }

    public void loginTestAccount()
    {
        // A guest login uses the locally generated variant. loginTestAccountVB is a separate
        // coroutine that is not reached through this path.
        loginTestAccountJava();
    }
    public IEnumerator loginTestAccountVB()
    {
        // Seeding from a new Guid's hash gives a different sequence each call, even when two
        // Random objects are created within the same clock tick.
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        computerName = string.Empty;
        // Next's upper bound is exclusive, so the six bytes fall in the ranges 0–249 up to 0–254.
        byte[] mac = new byte[] {(byte)Rand.Next(0,250),(byte)Rand.Next(0,251),(byte)Rand.Next(0,252),(byte)Rand.Next(0,253),(byte)Rand.Next(0,254),(byte)Rand.Next(0,255) };
        // BitConverter gives text like "1A-00-FF-…" and removing the dashes leaves 12 hex
        // characters.
        string strMac = BitConverter.ToString(mac).Replace("-", string.Empty);

        string url = "http://www.game-portal.example/APP.ashx?play="+ strMac;
        using (WWW www = new WWW(url))
        {
            // The request is polled at the end of each frame, so this method must run as a
            // coroutine. Calling it directly does nothing.
            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // On a request error the coroutine ends with nothing sent, and computerName stays
            // empty.
            if (!String.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            // The body of the server's reply becomes the suffix for the account and the password.
            computerName = www.text;
            www.Dispose();
        }
        
        account = "New-";
        account += computerName;
        password = "[test";
        password += computerName;
        // Six comma-separated fields: account, password, version, the random hex string, and two
        // fixed codes.
        string loginData = account + "," + password + "," + GetServerVersion() + "," + strMac + "," + "M" + "," + "8";

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[] { 0x00, 0x01, (byte)platformId };       // 安全登入
        // The encrypted string follows the three header bytes {0, 1, platformId} in a single send.
        byte[] b = ServiceHardSocket.encryptString(loginData);
        send(ServiceHardSocket.mergeArray(new byte[][] { bb, b }));
    }
    public void loginTestAccountJava()
    {
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        // j runs from 0 to 9,999,999. "D4" pads to at least four digits and Substring keeps the
        // first four. For example, j = 37 gives "0037" and j = 1234567 gives "1234".
        int j = Rand.Next(0, 10000000);
        computerName = String.Format("{0:D4}", j).Substring(0, 4);

        account = "New-";
        account += computerName;
        password = "[Mobi";
        password += computerName;
        string cmn = computerName;
        if(computerName.Length > 8)
        {
            cmn = computerName.Substring(0, computerName.Length - 8);
        }
        // With the default version and computerName "0037", this produces
        // "New-0037,[Mobi0037,520,android_0037,5,3".
        string loginData = account + "," + password + "," + GetServerVersion() + "," + "android_" + cmn + "," + "5" + "," + "3";

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[]{0x00, 0x01, (byte)platformId};       // 安全登入
        byte[] b = ServiceHardSocket.encryptString(loginData);
        send(ServiceHardSocket.mergeArray(new byte[][]{bb, b}));
    }

    /// <summary>
    /// Molo登錄
    /// </summary>
    public void loginByMolo()
    {
        // An empty key, a key shorter than two characters, or a key with fewer than two comma
        // fields returns silently with nothing sent and no state changed.
        if (string.IsNullOrEmpty(loginKey))
        {
            return;
        }
        if (loginKey.Length < 2)
        {
            return;
        }
        // The first character is dropped before splitting on commas, so "?abc,def" yields ["abc",
        // "def"]. Any fields after the second are ignored.
        string[] a_arry = loginKey.Substring(1).Split(new char[] { ',' });
        if(a_arry.Length < 2)
        {
            return;
        }

        // 多模登入需暫取OK帳號
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        // "D8" pads to eight digits, so j = 42 gives "00000042".
        int j = Rand.Next(0, 100000000);
        computerName = String.Format("{0:D8}", j);
        // Language code 0 selects one prefix, and every other code selects the second.
        string _OS = RentetiaUtility.languageCode == 0 ? "android-" : "andreng-";
        // The generated account and password are stored but are not part of this packet.
        account = "New-" + computerName;
        password = "[moLo" + computerName;
        string cmn = computerName;
        // Four tab-separated fields: the first key field, moLoPcVer, the OS prefix joined to the
        // digits, and the second key field.
        string loginData = a_arry[0] + "\t" + moLoPcVer + "\t" + _OS + cmn + "\t" + a_arry[1];

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[]{0x00, 0xfa, (byte)platformId};       // 安全登入
        // UTF8Encoding.Unicode resolves to Encoding.Unicode, so the body is UTF-16 little-endian,
        // not UTF-8. It is not encrypted, unlike the comma-separated routes.
        byte[] b = UTF8Encoding.Unicode.GetBytes(loginData);

        // 為申領遊戲幣新增紀錄，記錄使用者是用moLo進入遊戲的
        SaveLoginMethod("loginByMolo");

        send(ServiceHardSocket.mergeArray(new byte[][]{ bb, b }));

    }


    /// <summary>
    /// Works the same as loginByMolo but skips validation. The whole loginKey is the first field
    /// and there is no fourth field, so a null or empty key is still sent.
    /// </summary>
    public void loginByKey()
    {
        // 多模登入需暫取OK帳號
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        int j = Rand.Next(0, 100000000);
        computerName = String.Format("{0:D8}", j);
        account = "New-";
        account += computerName;
        password = "[moLo";
        password += computerName;
        string cmn = computerName;
        string _OS = RentetiaUtility.languageCode == 0 ? "android-" : "andreng-";
        string loginData = loginKey + "\t" + moLoPcVer + "\t" + _OS + cmn;

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[]{0x00, 0xfa, (byte)platformId};       // 安全登入
        byte[] b = UTF8Encoding.Unicode.GetBytes(loginData);

        // 為申領遊戲幣新增紀錄，記錄使用者是用moLo進入遊戲的
        SaveLoginMethod("loginByKey");

        send(ServiceHardSocket.mergeArray(new byte[][]{ bb, b }));

    }

    public void loginByGoogleAccount()
    {
        string _platName = "GooglePlayGame";
        string _account = account;
        string _key = loginKey;
        // Four comma-separated fields: platform name, a fixed code, the stored account and the
        // stored key. The body is encrypted even though the header byte 0xfa matches the UTF-16
        // moLo routes. This route does not call SaveLoginMethod.
        string loginData = _platName + "," + "G" + "," +  _account + "," + _key;

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[] { 0x00, 0xfa, (byte)platformId };       // Generic
        byte[] b = ServiceHardSocket.encryptString(loginData);

        send(ServiceHardSocket.mergeArray(new byte[][] { bb, b }));
    }

    public void loginByFacebook()
    {
        // 送FB AccessToken
        byte[] bb = new byte[] { 0x00, 0xf9, (byte)platformId };

        // 多模登入需暫取OK帳號
        System.Random rand = new System.Random(Guid.NewGuid().GetHashCode());
        string ip = string.Empty;
        // A random 12-character hex string is built the same way as in loginTestAccountVB and sent
        // as the address field.
        byte[] ipByte = new byte[] { (byte)rand.Next(0, 250), (byte)rand.Next(0, 251), (byte)rand.Next(0, 252), (byte)rand.Next(0, 253), (byte)rand.Next(0, 254), (byte)rand.Next(0, 255) };
        ip = BitConverter.ToString(ipByte).Replace("-", string.Empty);

        // The leading type code "2" matches the value that RceThirdLoginResult later routes to the
        // Facebook result handler.
        string loginData = "2" + "\t" + GetServerVersion() + "\t" + ip + "\t" + FB.AccessToken;
        // 為申領遊戲幣新增紀錄，記錄使用者是用FB進入遊戲的
        SaveLoginMethod("loginByFacebook");
        send(ServiceHardSocket.mergeArray(new byte[][] { bb, UTF8Encoding.Unicode.GetBytes(loginData) }));
    }

    public void loginByDeviceID()
    {
        string id = Utility.RentetiaUtility.GetDeviceID();
        // Without a device ID, the method shows a message, returns to the login screen and sends
        // nothing.
        if(string.IsNullOrEmpty(id))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21167), null, null, MsgBoxType.MsgBoxType_Ok);
            XMain.instance.BackToLogin("can not find DeviceID");
            return;
        }

        byte[] bb = new byte[] { 0x00, 0xf9, (byte)platformId };

        // 多模登入需暫取OK帳號
        System.Random rand = new System.Random(Guid.NewGuid().GetHashCode());
        string ip = string.Empty;
        byte[] ipByte = new byte[] { (byte)rand.Next(0, 250), (byte)rand.Next(0, 251), (byte)rand.Next(0, 252), (byte)rand.Next(0, 253), (byte)rand.Next(0, 254), (byte)rand.Next(0, 255) };
        ip = BitConverter.ToString(ipByte).Replace("-", string.Empty);

        // Type code "4" identifies a device-ID login in the first tab field.
        string loginData = "4" + "\t" + GetServerVersion() + "\t" + ip + "\t" + id;
        SaveLoginMethod("loginByDeviceID");
        send(ServiceHardSocket.mergeArray(new byte[][] { bb, UTF8Encoding.Unicode.GetBytes(loginData) }));
    }

    public void loginByTwitter()
    {
        byte[] bb = new byte[] { 0x00, 0xf9, (byte)platformId };

        // 多模登入需暫取OK帳號
        System.Random rand = new System.Random(Guid.NewGuid().GetHashCode());
        string ip = string.Empty;
        byte[] ipByte = new byte[] { (byte)rand.Next(0, 250), (byte)rand.Next(0, 251), (byte)rand.Next(0, 252), (byte)rand.Next(0, 253), (byte)rand.Next(0, 254), (byte)rand.Next(0, 255) };
        ip = BitConverter.ToString(ipByte).Replace("-", string.Empty);

        // Type code "5" is the value that RceThirdLoginResult routes to the Twitter handler.
        string loginData = "5" + "\t" + GetServerVersion() + "\t" + ip + "\t";
        // Token
        loginData += Soomla.KeyValueStorage.GetValue("soomla.profile.twitter.oauth.token") + "." + Soomla.KeyValueStorage.GetValue("soomla.profile.twitter.oauth.secret") + "." + RentetiaUtility.languageCode;
        Debug.Log("loginByTwitter");
        SaveLoginMethod("loginByTwitter");
        send(ServiceHardSocket.mergeArray(new byte[][] { bb, UTF8Encoding.Unicode.GetBytes(loginData) }));
    }

    private void SaveLoginMethod(string filecontext)
    {
        // Only the recorded name changes. No file is written despite the parameter's name.
        XMain.sLoginMethod = filecontext;
    }

    /// <summary>
    /// 取得網卡位置
    /// </summary>
    /// <returns></returns>
    public static PhysicalAddress GetMacAddress()
    {
        // Retrieve the network interface cards
        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            // Look for ethernet cards that are operational
            if (nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet && nic.OperationalStatus == OperationalStatus.Up)
            {
                // Return the first address
                return nic.GetPhysicalAddress();
            }
        }

        // Returns the address of the first Ethernet interface that is up. Returns null when no
        // such interface exists, so callers must check for null.
        return null;
    }

    /// <summary>
    /// Flash系統或模擬模式登入
    /// </summary>
    public void loginTestAccountFlash()
    {
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        int j = Rand.Next(0, 10000000);
        // Unlike the Java variant, this value is not truncated, so the suffix can be four to seven
        // digits long.
        computerName = String.Format("{0:D4}", j);

        account = "New-";
        account += computerName;
        // The password, version and trailing fields are fixed here rather than taken from stored
        // state or GetServerVersion.
        string loginData = account + "," + "0Miku" + "," + "512" + "," + "web-" + "," + "5";

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[]{0x00, 0x01, 0x00};       // Flash安全登入，0為行動裝置1為電腦
        byte[] b = ServiceHardSocket.encryptString(loginData);
        send(ServiceHardSocket.mergeArray(new byte[][]{bb, b}));
    }

    /// <summary>
    /// 一般玩家
    /// </summary>
    public void loginNormalAccount()
    {
        System.Random Rand = new System.Random(Guid.NewGuid().GetHashCode());
        int j = Rand.Next(0, 10000000);
        // Only the device suffix is random. Account and password come from the constructor, or
        // from whatever an earlier generated login stored in them.
        computerName = String.Format("{0:D4}", j);

        string loginData = account;
        loginData += ",";
        loginData += password;
        loginData += "," + GetServerVersion() + ",";
        loginData += "android-";
        loginData += computerName;
        // For example, this produces "acct,pwd,520,android-0042,5" for account "acct", password
        // "pwd" and j = 42.
        loginData += ",5";

        // 採用安全登入(會自動利用SetService的時候送RSA Code)
        byte[] bb = new byte[]{0x00, 0x01, (byte)platformId};       // 安全登入
        byte[] b = ServiceHardSocket.encryptString(loginData);
        send(ServiceHardSocket.mergeArray(new byte[][]{bb, b}));
    }

    public void logout(string a_reason)
    {
        // The logout command is {0, 9} followed by the reason in UTF-16. It is sent before the
        // local sign-outs from Facebook and Twitter.
        byte[] b1 = { 0, 9 };
        byte[] b2 = UTF8Encoding.Unicode.GetBytes(a_reason);
        byte[] result = ServiceHardSocket.mergeArray(new byte[][] { b1, b2 });
        send(result);

        // Facebook登出
        if (FB.IsLoggedIn)
            FB.Logout();

        if (Soomla.Profile.SoomlaProfile.IsLoggedIn(Soomla.Profile.Provider.TWITTER))
        {
            Soomla.Profile.SoomlaProfile.Logout(Soomla.Profile.Provider.TWITTER);
        }
    }

    public override void receive(byte[] data)
    {
        // Every packet is forwarded to the dispatcher before any filtering, including packets
        // whose first byte is not 0.
        RentetiaIOStream.recDispatcher(myService.serviceCode, data);
        if (data[0] != 0)
        {
            return;
        }
        // A handler that returns true consumes the packet.
        if (processPacket(ref data))
        {
            return;
        }
        // An unclaimed packet is queued only while the lobby does not exist. Once the lobby
        // exists, unclaimed packets are dropped.
        if (XMain.instance.lobby == null)
        {
            waitingPacket wp;
            wp.data = data;
            wp.recvTime = DateTime.Now;
            delayPackets.Add(wp);
        }
    }
    public override void receiveGroup(byte[] data, ServiceGroup group, ServiceOuterPlayer player)
    {

    }

    public override void tick()
    {
    }

    public override void distroiedACK(string reason)
    {
        // The reason is stored for the login screen to show. recvMoloLogin also calls this
        // directly when a moLo login fails.
        XMain.strLoginCheck = reason;
    }

    public override void startReconnect()
    {
        // Only a flag is set here. reconnectDisplay carries out the UI work later.
        isStartReconnect = true;
    }

    public override void endReconnect()
    {
        isEndReconnect = true;
    }

    private bool loginSuccess(ref byte[] data)
    {
        // The packet must be at least 10 bytes long. Bytes 2 to 9 are the reconnect parameter.
        for (int i = 0; i < 8; ++i)
            reconnectPara[i] = data[i + 2];

        byte[] mix = { 0, 99 };
        // The keep-alive packet is {0, 99} followed by the 8 parameter bytes, 10 bytes in all.
        CConnectManager.mixalive = ServiceHardSocket.mergeArray(new byte[][] { mix, reconnectPara });
        logedIn = true;
        connectionSucceed = true;

        // 完成建立新身份
        if (!string.IsNullOrEmpty(XMain.sEstablishNickname))
        {
            string path = RentetiaUtility.GetDocFileName("EstablishNickname_" + XMain.sEstablishNickname + ".txt");
            if (!System.IO.File.Exists(path))
            {
                System.IO.File.WriteAllText(path, XMain.sEstablishNickname + "\r\n");
            }
        }

        //進入大廳
        XMain.instance.LoadSceneWithLoading("Lobby");

        return true;
    }

    private bool loginFailed(ref byte[] data)
    {
        logedIn = false;
        // Bytes 2 and 3 form the message ID with the high byte first, so 0x01, 0x2C gives 300.
        string msg = RentetiaUtility.GetSystemMsg((int)(data[2] * 256 + data[3]));
        string tail = string.Empty;

        // Any bytes after the first four are read as UTF-16 text and appended to the message.
        if (data.Length > 4)
        {
            tail = TextTool.safeGetUTF16String(data, 4, data.Length - 4);
        }
        XMain.instance.DestroyLoading();
        // This sends the {0, 9} logout packet and also signs out of Facebook and Twitter.
        this.logout("Login Failed");
        XMain.instance.login.CreateFBAccountFailed();
        XMain.strLoginCheck = msg + tail;

        #region Check 多重登入
        //為了更明確顯示多重登入 - 已有玩家登入此帳號！:[1]
        if (XMain.strLoginCheck.Contains("This account is already logged into a game!:[1]"))
            XMain.strLoginCheck = RentetiaUtility.GetSystemMsg(338);
        #endregion
        return true;
    }

    /// <summary>
    /// This array pairs by index with iCht, so both must keep the same length and order. The loop
    /// in EngTransform is bounded by this array's length and reads iCht at the same index. Matching
    /// uses Contains and the first hit wins, so the entry with a leading colon and space must stay
    /// ahead of the bare form at the end. That bare form would also match those messages and map to
    /// a different ID.
    /// </summary>
    private readonly string[] strCht = {
                                           "已經選擇【完成交易】請至銀行進行安全交易單 完成交易 以及領取作業~",
                                           "已經選擇【完成交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】",
                                           "已經選擇【完成交易】請至銀行進行此筆交易單領取作業~",
                                           "選擇【完成交易】而您選擇【還原交易】目前此筆交易無法完成!您可再選擇改為【完成交易】讓此筆交易單完成，或維持現狀保持交易安全!",
                                           "molo登入必須使用寶物密碼才能移轉!請先設定您帳號的寶物密碼!",
                                           "已經選擇【還原交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】",
                                           "已經選擇【還原交易】請至銀行進行安全交易單 完成交易 以及領取作業~",
                                           "選擇【還原交易】而您選擇【完成交易】目前此筆交易無法完成!您可再選擇改為【還原交易】讓此筆交易單還原，或維持現狀保持交易安全!",
                                           "已經選擇【還原交易】請至銀行進行此筆交易單領取作業~",
                                           "：經玩家不斷反應詐騙頻繁，一般交易將暫時關閉，請使用安全交易",
                                           "：請先設定您moLo的寶物密碼!",
                                           "：此筆交易已經進入安全模式，5分鐘後才可選擇[完成交易]或者[還原交易]",
                                           "大聲公發話暫時停止提供(將於維護日提供回換作業)",
                                           ": 無此玩家",
                                           "請選擇頻道清單，切換至非星城相關頻道即可發話",
                                           "您的人物每日將會配一張摸彩劵..請記得每天晚上8點上線摸彩喔~",
                                           "每日於晚上11點前簽到獲得一張摸彩劵",
                                           "創立頻道功能暫時關閉"  ,
                                           "無此玩家"
                                          };
    /// <summary>
    /// Holds 19 system-message IDs, one for each entry in strCht at the same position.
    /// </summary>
    private readonly int[] iCht = {
                                       25113,
                                       25114,
                                       25115,
                                       25116,
                                       25117,
                                       25118,
                                       25119,
                                       25120,
                                       25121,
                                       25122,
                                       25123,
                                       25124,
                                       25125,
                                       25126,
                                       25127,
                                       25128,
                                       25129,
                                       25130,
                                       25131
                                   };

    private string EngTransform(string msg)
    {
        // For language code 0 the server text is returned unchanged. Every other code goes through
        // the translation checks below in order.
        if (RentetiaUtility.languageCode == 0)
        {
            return msg;
        }

        if(msg.Equals(RentetiaUtility.GetSystemMsg(220) + "-成為正式會員每日簽到可領取一張摸彩劵參加抽獎喔~"))
        {
            return RentetiaUtility.GetSystemMsg(25132);
        }
        //哎..直接在這邊轉換
        if (msg.Contains("Parameter Error.星幣不得超過"))
        {
            return RentetiaUtility.GetSystemMsg(25133);
        }

        //通用訊息
        for (int i = 0; i < strCht.Length; ++i)
        {
            if (msg.Contains(strCht[i]))
            {
                return RentetiaUtility.GetSystemMsg(iCht[i]);
            }
        }

        //帶數字的訊息
        if (msg.Contains("秒才能加好友!"))
        {
            return String.Format(RentetiaUtility.GetSystemMsg(25134),
                                            msg.Replace(": 必須再過", String.Empty).Replace("秒才能加好友!", String.Empty));
        }
        if (msg.Contains("秒才能加黑名單!"))
        {
            return string.Format(RentetiaUtility.GetSystemMsg(25135),
                                            msg.Replace(" 必須再過", String.Empty).Replace("秒才能加黑名單!", String.Empty));
        }
        if (msg.Contains("秒才能使用此功能"))
        {
            return String.Format(RentetiaUtility.GetSystemMsg(25136),
                                            msg.Replace("您必須再過", String.Empty).Replace("秒才能使用此功能", String.Empty));
        }
        if (msg.Contains(":00開放..請先使用安全交易(重登更新即可使用)"))
        {
            return String.Format(RentetiaUtility.GetSystemMsg(25137),
                                            msg.Replace(":PC版一般交易將於", String.Empty)
                                               .Replace(":00開放..請先使用安全交易(重登更新即可使用)", String.Empty));
        }
        if (msg.Contains(":必須在") && msg.Contains("才能操作此筆交易單"))
        {
            return String.Format(RentetiaUtility.GetSystemMsg(25138),
                                            msg.Replace(":必須在", String.Empty).Replace("才能操作此筆交易單", String.Empty));
        }

        //不好寫在XML的通用訊息
        if (msg.Contains("]選擇【完成交易】而您選擇【還原交易】目前此筆交易無法完成!您還可選擇改為【完成交易】讓此筆交易單完成，或維持現狀保持交易安全!"))
        {
            msg = msg + msg.Replace("]選擇【完成交易】而您選擇【還原交易】目前此筆交易無法完成!您還可選擇改為【完成交易】讓此筆交易單完成，或維持現狀保持交易安全!", String.Empty) + RentetiaUtility.GetSystemMsg(25957);
        }
        if (msg.Contains("]已經選擇【還原交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】"))
        {
            msg = msg + msg.Replace("]已經選擇【還原交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】", String.Empty) + RentetiaUtility.GetSystemMsg(25958);
        }
        if (msg.Contains("]選擇【還原交易】而您選擇【完成交易】目前此筆交易無法完成!您還可選擇改為【還原交易】讓此筆交易單完成，或維持現狀保持交易安全!"))
        {
            msg = msg + msg.Replace("]選擇【還原交易】而您選擇【完成交易】目前此筆交易無法完成!您還可選擇改為【還原交易】讓此筆交易單完成，或維持現狀保持交易安全!", String.Empty) + RentetiaUtility.GetSystemMsg(25973);
        }
        if (msg.Contains("]已經選擇【完成交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】"))
        {
            msg = msg + msg.Replace("]已經選擇【完成交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】", String.Empty) + RentetiaUtility.GetSystemMsg(25974);
        }

        //迷你遊戲事件公告
        if (!msg.StartsWith("Events-您的【"))
        {
            return msg;
        }
        string sTmp = msg.Replace("Events-您的【", String.Empty);
        // The text must split into exactly three pieces on the closing bracket. The first piece is
        // the mission name, which is looked up as a system-message key.
        string[] array = sTmp.Split(new[] {"】"}, StringSplitOptions.None);
        if (array.Length != 3)
        {
            return msg;
        }
        string sMission = array[0];
        // The second piece must split into exactly two parts on the opening bracket: the time text
        // before it and the event name after it.
        string[] array2 = array[1].Split(new[] {"【"}, StringSplitOptions.None);
        if (array2.Length != 2)
        {
            return msg;
        }
        string sTime = array2[0].Replace("未完成，趕緊在", String.Empty).Replace("間於", string.Empty);
        string sEvent = array2[1];
        // The third piece must split into exactly four parts on its marker character. Part 0
        // yields the first count and part 2 yields the second count.
        string[] array3 = array[2].Split(new[] {"局"}, StringSplitOptions.None);
        if (array3.Length != 4)
        {
            return msg;
        }
        string sNum = array3[0].Replace("進行遊戲，不限押注額，每", string.Empty);
        string sNum2 = array3[2].Replace("數為", String.Empty);
        // Five arguments fill message 25139: translated mission, translated event, first count,
        // time, and second count.
        string result = String.Format(RentetiaUtility.GetSystemMsg(25139), RentetiaUtility.GetSystemMsg(sMission), RentetiaUtility.GetSystemMsg(sEvent),
                                                        sNum, sTime, sNum2);

        return result;
    }

    //回傳ture，不在IOS上顯示
    private bool isBlockOnIOS(string msg)
    {
        // Returns true only when both markers appear in the same message.
        if (msg.Contains("活動公告") && msg.Contains("【超級抽】"))
        {
            return true;
        }
        return false;
    }

    private bool recvAMGMessage(ref byte[] data)
    {
        // A pending friend-add request is closed first, before the red-guide check can return, so
        // the loading screen never stays open for it.
        if (Lobby.FriendsMgr.waitAddResult)
        {
            XMain.instance.DestroyLoading();
            Lobby.FriendsMgr.waitAddResult = false;
        }
        //紅色收禮領禮中，不要繼續冒氣泡了
        if (RentetiaUtility.isRedGuiding())
        {
            return true;
        }

        // The system message ID is read high byte first from bytes 2 and 3, and the custom text is
        // read from byte 4 onward.
        int sysMsgID = data[2] * 256 + data[3];
        string customMsg = TextTool.safeGetUTF16String(data, 4, data.Length - 4);

        string AA = string.Empty;
        // A leading '-' is removed from the custom text and kept in AA, so it ends up between the
        // system part and the custom part.
        if (customMsg.IndexOf("-") == 0)
        {
            customMsg = customMsg.Remove(0, 1);
            AA = "-";
        }
        // Only the first matching replacement in this else-if chain is applied.
        if (customMsg.Contains("選擇【還原交易】而您選擇【完成交易】目前此筆交易無法完成!您還可選擇改為【還原交易】讓此筆交易單還原，或維持現狀保持交易安全!"))
        {
            customMsg = customMsg.Replace("選擇【還原交易】而您選擇【完成交易】目前此筆交易無法完成!您還可選擇改為【還原交易】讓此筆交易單還原，或維持現狀保持交易安全!", " " + RentetiaUtility.GetSystemMsg(25120));
        }
        else if (customMsg.Contains("選擇【完成交易】而您選擇【還原交易】目前此筆交易無法完成!您還可選擇改為【完成交易】讓此筆交易單完成，或維持現狀保持交易安全!"))
        {
            customMsg = customMsg.Replace("選擇【完成交易】而您選擇【還原交易】目前此筆交易無法完成!您還可選擇改為【完成交易】讓此筆交易單完成，或維持現狀保持交易安全!", " " + RentetiaUtility.GetSystemMsg(25116));
        }
        else if (customMsg.Contains("已經選擇【還原交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】"))
        {
            customMsg = customMsg.Replace("已經選擇【還原交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】", " " + RentetiaUtility.GetSystemMsg(25118));
        }
        else if (customMsg.Contains("已經選擇【完成交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】"))
        {
            customMsg = customMsg.Replace("已經選擇【完成交易】請您至銀行選取此筆交易單 進行【完成交易】或者【還原交易】", " " + RentetiaUtility.GetSystemMsg(25114));
        }
        else if (customMsg.Contains("不得使用此功能!"))
        {
            customMsg = customMsg.Replace("不得使用此功能!", RentetiaUtility.GetSystemMsg(250021));
        }
        else if (customMsg.Contains("此館無押注不可保留機台"))
        {
            customMsg = customMsg.Replace("此館無押注不可保留機台", RentetiaUtility.GetSystemMsg(25242));
        }
        else if (customMsg.Contains("】即將關閉"))
        {
            // Removing both brackets leaves the bare name, which is looked up as a key and then
            // placed into message 25445.
            customMsg = customMsg.Replace("】即將關閉", string.Empty).Replace("【", string.Empty);
            customMsg = RentetiaUtility.GetSystemMsg(customMsg);
            customMsg = string.Format(RentetiaUtility.GetSystemMsg(25445), customMsg);
        }
        else if (customMsg.Contains("秒後才可換頻"))
        {
            customMsg = customMsg.Replace("秒後才可換頻", string.Empty);
            customMsg = string.Format(RentetiaUtility.GetSystemMsg(25431), customMsg);
        }

        // 拚裝三種可能的訊息來源(多國語系式 系統訊息 和 自訂訊息)
        string msg = RentetiaUtility.GetSystemMsg(sysMsgID) + AA + RentetiaUtility.GetSystemMsg(customMsg);
        // While red envelopes are disabled, any message containing that word is consumed without
        // being shown.
        if (!RentetiaUtility.isRedEnvelope && msg.Contains("紅包"))//避免玩搭車館能夠搭通過
        {
            return true;
        }

        // Literal backslash-n sequences from the server become real line breaks after translation.
        msg = EngTransform(msg).Replace("\\n", System.Environment.NewLine);
        UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
        return true;
    }
    private bool recvMoloPwd(ref byte[] data)
    {
        // Without a login screen the packet is still consumed, so it is neither queued nor
        // replayed later.
        if (XMain.instance.login == null)
        {
            return true;
        }

        // A nonzero byte 3 means a password exists. The long value is read from offset 4.
        XMain.instance.login.hasPassword = (data[3] != 0);
        XMain.instance.login.timePassword = ServiceHardSocket.bytetoLong(data, 4);

        XMain.instance.login.ShowMoloNotificationPanel();
        return true;
    }
    private bool recvMoloPwdResult(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        XMain.instance.DestroyLoading();

        // Status 0 carries UTF-16 error text from byte 3. Closing its box returns to the
        // character-select panel through the callback.
        if (data[2] == 0)
        {
            //with error msg
            string errMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), onClickThenShowMoloSelectCharacterPanel, null, MsgBoxType.MsgBoxType_Ok);
        }
        else
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21048), null, null, MsgBoxType.MsgBoxType_Ok);
            XMain.instance.login.ShowMoloPasswordPanel_SmsResult();
        }
        return true;
    }

    private void onClickThenShowMoloSelectCharacterPanel(GameObject go)
    {
        XMain.instance.login.ShowMoloSelectCharacterPanel();
    }

    private bool recvTreasurePwdResult(ref byte[] data)
    {
        XMain.instance.DestroyLoading();
        // Status 0 carries error text from byte 3. Any other status shows success and reopens
        // character selection.
        if (data[2] == 0)
        {
            //with error msg
            string errMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
        }
        else
        {
            //success, back to select character panel
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21040), null, null, MsgBoxType.MsgBoxType_Ok);
            XMain.instance.login.ShowMoloSelectCharacterPanel();
        }
        return true;
    }

    private bool recvVerifyIDResult(ref byte[] data)
    {
        // Status 1 saves a flag in PlayerPrefs so the verified state persists. The lobby UI is
        // refreshed only when the lobby and its info panel exist.
        if (data[2] == 1)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12199), null, null, MsgBoxType.MsgBoxType_Ok);

            // 第一次填寫紅利幣---------------------------------------------------Start
            // 真實姓名欄位有填寫資料
            PlayerPrefs.SetInt(RentetiaUtility.getVerifiedIDKey(), 1);

            //更新身分證欄位和提示Icon
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                XMain.instance.lobby.basicInfo.refreshVerifiedIdUI();
            // 第一次填寫紅利幣---------------------------------------------------End
        }
        else
        {
            string errMsg = TextTool.safeGetUTF16String(data, 2, data.Length - 2);
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
        }
        return true;
    }

    // 此字串為Utf-8，需UTF-16化
    private string GetFBPlayerName(string FBName)
    {
        string strTmp = Regex.Replace(FBName, @"\\u(?<Value>[a-zA-Z0-9]{4})", m =>
                                                  {
                                                      return ((char)int.Parse(m.Groups["Value"].Value,
                                                                              NumberStyles.
                                                                                  HexNumber)).ToString();
                                                  });
        return strTmp;
    }

    private bool RcvThirdCreateFail(ref byte[] Data)
    {
        string errMsg = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
        return true;
    }

    // 接收第三方登入結果 20150820 Add
    private bool RceThirdLoginResult(ref byte[] Data)
    {
        Debug.Log("RceThirdLoginResult");
        // Byte 2 carries the same type code that the login body's first field used: 2 for Facebook
        // and 5 for Twitter. Other codes are consumed with no action.
        switch (Data[2])
        {
            case 2: return RcvFBLoginResutl(ref Data);
            case 5: return RcvTwitterLoginResutl(ref Data);
        }
        return true;
    }

    // Receive Twitter Login result
    private bool RcvTwitterLoginResutl(ref byte[] Data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }
        // The UTF-16 text from byte 3 must contain at least an ID and a name separated by a tab.
        string[] AA = TextTool.safeGetUTF16String(Data, 0 + 3, Data.Length - 3).Split('\t');
        {
            XMain.instance.DestroyLoading();
            XMain.instance.m_TwitterID = AA[0];
            XMain.instance.m_TwitterName = GetFBPlayerName(AA[1]);
            Debug.Log("RcvTwitterLoginResutl " + AA[0] + " " + AA[1]);
            XMain.instance.login.m_TwitterLoginMgr.OpenTwitterCreatePage();
        }
        return true;
    }

    private bool RcvFBCreateFail(ref byte[] Data)
    {
        string errMsg = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
        return true;
    }

    private bool RcvFBLoginResutl(ref byte[] Data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }
        // Same layout as the Twitter result. The ID and the unescaped name are stored on XMain
        // before the create page opens.
        string[] AA = TextTool.safeGetUTF16String(Data, 0 + 3, Data.Length - 3).Split('\t');
        {
            XMain.instance.DestroyLoading();
            XMain.instance.m_FacebookID = AA[0];
            XMain.instance.m_FacebookName = GetFBPlayerName(AA[1]);

            // 開啟FB開戶頁面
            XMain.instance.login.m_FBLoginMgr.OpenFBCreatePage();
        }
        return true;
    }

    //接收並處理 moLo系統傳送的訊息
    private bool recvMoloLogin(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        XMain.instance.DestroyLoading();

        // The status in byte 2 selects the action. Values other than 0 to 3 only close the loading
        // screen.
        switch (data[2] & 0xff)
        {
            case 0://登入失敗
                distroiedACK("moLo Login Failed");
                string msg = "moLo" + RentetiaUtility.GetSystemMsg(12061);
                UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            // The client answers with command {0, 251} and a fixed UTF-16 string.
            case 1:// 無forLinkLevel 需新設帳密
                XMain.instance.login.HideAll();
                byte[] bb = { 0, 251 };
                byte[] b = UTF8Encoding.Unicode.GetBytes("A123456789");           //統一設定為A123456789(暫無政策預設值工程師新定義)
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { bb, b }));
                break;

            case 2:// 無角色
                XMain.instance.login.choseCreateTypePanel.ShowChoseCreateTypePanel();
                break;

            case 3:// 可登入
                // The user name is read as UTF-16 from byte 8 to the end. Command {0, 254} then
                // sends the version, OS prefix and name, and a loading screen is shown while the
                // reply is awaited.
                string uName = System.Text.Encoding.Unicode.GetString(data, 8, data.Length - 8);
                string _OS = "android-";
                string loginData = moLoPcVer + "," + _OS + "," + uName;
                byte[] bb1 = { 0, 254 };
                byte[] b1 = UTF8Encoding.Unicode.GetBytes(loginData);
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { bb1, b1 }));


                XMain.instance.ShowLoading(true, 30, true);  //----- 顯示Loading
                break;
        }

        return true;
    }

    private bool recvMoloID(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        XMain.instance.DestroyLoading();

        // Status 0 returns to the ID panel with a message. Status 1 opens character selection.
        switch (data[2] & 0xff)
        {
            case 0:// 無角色
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12068), null, null, MsgBoxType.MsgBoxType_Ok);
                XMain.instance.login.ShowMoloIDPanel();
                break;

            case 1:// 有角色
                XMain.instance.login.ShowMoloSelectCharacterPanel();
                break;
        }

        return true;
    }

    private bool recvNewsSendResult(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        // Status 0 rejects the nickname and shows the server's reason from byte 3. Status 1
        // accepts it.
        switch (data[2] & 0xff)
        {
            case 0://暱稱不合法
                XMain.instance.login.createCharRedPanel.recvCheckFailed();

                string errMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            case 1:// 可使用
                XMain.instance.login.createCharRedPanel.recvCheckSuccess();
                break;
        }
        return true;
    }

    private bool recvMoloCreateChar(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        switch (data[2] & 0xff)
        {
            case 0:// 發送失敗
                string errMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);

                // The loading screen is closed on failure only when the red create panel is in
                // use.
                if (XMain.instance.login.createCharRedPanel.isUse)
                {
                    XMain.instance.DestroyLoading();
                }
                break;

            case 1:// 發送成功
                // Byte 3 is the sex and byte 4 is the online flag. A zero byte is placed before
                // bytes 5 to 7 to make the four-byte level buffer, and the name starts at byte 8.
                int sex = data[3];
                bool online = data[4] > 0;
                byte[] levelInb = { 0x00, data[5], data[6], data[7] };
                int lv = ServiceHardSocket.bytesToInt32(levelInb, 0);
                string uName = TextTool.safeGetUTF16String(data, 8, data.Length - 8);
                string debugGo = "gender: " + sex + " isOnline: " + online + " level: " + lv + " name: " + uName;
                Debug.Log(debugGo);
                XMain.instance.login.selectCharPanel.AddChar(sex, online, lv, uName);
                // When instant play needs a phone number bound, the stored key, nickname and
                // permission are cleared. A new-mobile login with the created name is sent in
                // every case.
                if(XMain.instance.theNewMobile.立即玩要綁門號())
                {
                    XMain.instance.theNewMobile.立即玩綁門號金鑰 = string.Empty;
                    XMain.instance.theNewMobile.立即玩綁門號暱稱 = string.Empty;
                    XMain.instance.theNewMobile.立即玩可以綁門號 = false;

                }
                XMain.instance.theNewMobile.傳送新門號登入(uName);
                break;

            case 3://錯誤訊息
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12078), null, null, MsgBoxType.MsgBoxType_Ok);
                break;
            case 4://錯誤訊息
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12079), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            case 5://錯誤訊息
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12080), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            case 6://錯誤訊息
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12081), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            case 7://錯誤訊息
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12112), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            #region 取代 case 7:
            case 8:// 
                string rMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(rMsg), null, null, MsgBoxType.MsgBoxType_Ok);//sysmsg from php api
                break;
            #endregion
        }

        return true;
    }

    private bool recvMoloConnectAccount(ref byte[] data)
    {
        if (XMain.instance.login == null)
        {
            return true;
        }

        switch (data[2] & 0xff)
        {
            // 無對應玩家
            case 0:
                // Status 0 shows the server's reason from byte 3. Status 1 uses the same byte
                // layout as a created character and adds it to the select panel.
                string errMsg = TextTool.safeGetUTF16String(data, 3, data.Length - 3);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(errMsg), null, null, MsgBoxType.MsgBoxType_Ok);
                break;

            // 添加角色
            case 1:
                int sex = data[3];
                bool online = data[4] > 0;
                byte[] levelInb = { 0x00, data[5], data[6], data[7] };
                int lv = ServiceHardSocket.bytesToInt32(levelInb, 0);
                string uName = TextTool.safeGetUTF16String(data, 8, data.Length - 8);
                XMain.instance.login.selectCharPanel.AddChar(sex, online, lv, uName);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12199), null, null, MsgBoxType.MsgBoxType_Ok);
                break;
        }
        return true;
    }

    private void reconnectDisplay()
    {
        if (isStartReconnect)
        {
            // The loading screen is opened only when none is showing, and showReconnect records
            // that this method opened it.
            if (!XMain.instance.isLoadingShowing())
            {
                XMain.instance.ShowLoading(true,30,true);
                XMain.instance.SetLoadingMsg(RentetiaUtility.GetSystemMsg(12010));
                showReconnect = true;
            }
            isStartReconnect = false;
        }
        if (isEndReconnect)
        {
            // On reconnect end, the loading screen is closed only if this method opened it. Both
            // flags are cleared either way, so each event is handled once.
            if (showReconnect)
            {
                XMain.instance.DestroyLoading();
                showReconnect = false;
            }
            isEndReconnect = false;
        }
    }

    public override void graphicThreadTick()
    {
        // Each tick releases at most one queued packet.
        updateDelayPacket();
    }
    //---------------------------------------------
    // extent function
    //---------------------------------------------

    public void clearPacketProcessor()
    {
        // Nulling every slot means processPacket claims nothing. Unclaimed packets then queue
        // while the lobby is absent.
        for (int i = 0; i < packetProcessor.Length; i++)
        {
            packetProcessor[i] = null;
        }
    }
    public virtual void initPacketProcessor()
    {
        // Queued packets are discarded. The field initializer for delayPackets has already run, so
        // this call is valid during construction.
        delayPackets.Clear();
        packetProcessor[1] = loginSuccess;
        packetProcessor[2] = loginFailed;
        packetProcessor[102] = recvAMGMessage;
        packetProcessor[231] = recvMoloPwdResult;
        packetProcessor[232] = recvTreasurePwdResult;
        packetProcessor[233] = RcvFBCreateFail;          // 建立號碼錯誤回應
        packetProcessor[235] = recvVerifyIDResult;
        packetProcessor[236] = recvNewsSendResult;
        packetProcessor[249] = RceThirdLoginResult;
        packetProcessor[250] = recvMoloLogin;
        packetProcessor[251] = recvMoloID;           // 使用此身份可以進行註冊或登入
        packetProcessor[252] = recvMoloCreateChar;       // 創建角色
        packetProcessor[253] = recvMoloConnectAccount;    // 查詢角色 
        // These two handlers are bound to the theNewMobile instance that exists at this moment.
        // Replacing XMain.instance.theNewMobile later does not update them.
        packetProcessor[237] = XMain.instance.theNewMobile.RcvBinNewMobile;
        packetProcessor[239] = XMain.instance.theNewMobile.recvNewMobileLogin;

    }
    public bool addPacketProcessor(int index, processPacketDelegate func)
    {
        // An index of 256 or more returns false. A valid index overwrites any existing handler.
        if (index >= packetProcessor.Length)
        {
            return false;
        }
        packetProcessor[index] = func;
        return true;
    }

    public bool delPacketProcessor(int index)
    {
        // Returns false when the index is out of range or when that slot is already empty.
        if (index >= packetProcessor.Length)
        {
            return false;
        }
        if (packetProcessor[index] == null)
        {
            return false;
        }
        packetProcessor[index] = null;
        return true;
    }

    private void updateDelayPacket()
    {
        // Packets are held while checkLobby is set, the app is not being destroyed and no lobby
        // exists.
        if (checkLobby && !XMain.isDestroy && XMain.instance.lobby == null)
        {
            return;
        }

        if (delayPackets.Count > 0)
        {
            // Packets are taken in arrival order. The handler's result is ignored, so a packet
            // nothing claims is discarded rather than queued again.
            waitingPacket wp = delayPackets[0];
            byte[] p = wp.data;
            delayPackets.RemoveAt(0);
            processPacket(ref p);
        }
    }

    private bool processPacket(ref byte[] packet)
    {
        // Returns true only when a handler exists for byte 1 and that handler reports the packet
        // as consumed.
        if (packetProcessor[packet[1]] != null)
        {
            if (packetProcessor[packet[1]](ref packet))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores a queued packet with the time receive put it in the queue.
    /// </summary>
    private struct waitingPacket
    {
        public byte[] data;
        public DateTime recvTime;
    }
    private List<waitingPacket> delayPackets = new List<waitingPacket>();
}
