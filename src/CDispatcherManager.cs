/*
 * Keeps a table of dispatcher addresses keyed by each address's _sKey and hands them out for
 * connection attempts. The constructor fills the table through addServer, which creates a
 * Transformer on first use; the Transformer writes into the same Hashtable instance. addDispatcher
 * and removeDispatcher change the table from received bytes. getDispatcher_Ran steps through the
 * table one entry per call from a random start, and getRanDispatchers returns up to ten entries in
 * random order. The static forceTestServer flag overrides both, so that only testServer, built
 * from XMain.serverHost and XMain.serverPort, is handed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Utility;
public class CDispatcherManager
{
    /// <summary>
    /// The Transformer holds this same Hashtable instance, so entries it writes appear here.
    /// </summary>
    private System.Collections.Hashtable m_colDispatcher = new System.Collections.Hashtable();
    private Transformer serverManager;
    private CDispatcherAddr currentAddr;
    private CDispatcherAddr testServer = new CDispatcherAddr(XMain.serverHost, XMain.serverPort);
    /// <summary>
    /// Position of the entry last handed out by getDispatcher_Ran; -1 means none yet, so the next
    /// call picks a random start.
    /// </summary>
    private int index = -1;
    public CDispatcherManager()
    {
        addServer("203.0.113.10", 9580);
        addServer("203.0.113.11", 9580);
        addServer("203.0.113.12", 9580);
        addServer("203.0.113.13", 9580);
        addServer("203.0.113.14", 9580);
        addServer("203.0.113.15", 9580);
        addServer("203.0.113.16", 9580);
        addServer("203.0.113.17", 9580);
        addServer("203.0.113.18", 9580);
        addServer("203.0.113.19", 9580);
        addServer("203.0.113.20", 9580);
        addServer("203.0.113.21", 9580);
        addServer("203.0.113.22", 9580);
        addServer("203.0.113.23", 9580);
        addServer("203.0.113.24", 9580);

        addServer("203.0.113.10", 9582);
        addServer("203.0.113.11", 9582);
        addServer("203.0.113.12", 9582);
        addServer("203.0.113.13", 9582);
        addServer("203.0.113.14", 9582);
        addServer("203.0.113.15", 9582);
        addServer("203.0.113.16", 9582);
        addServer("203.0.113.17", 9582);
        addServer("203.0.113.18", 9582);

        addServer("203.0.113.12", 9584);
        addServer("203.0.113.25", 9580);
        addServer("203.0.113.25", 9582);
        addServer("203.0.113.26", 9580);
        addServer("203.0.113.26", 9582);
        addServer("203.0.113.27", 9580);
        addServer("203.0.113.27", 9582);
    }
    public static bool forceTestServer = false;
    private void addServer(string ip, int port)
    {
        // Creates the Transformer on first use. Each call stores an entry built from
        // XMain.serverHost and XMain.serverPort, overwriting any entry already under the same key.
        if (serverManager == null)
        {
            serverManager = new Transformer(m_colDispatcher);
        }
        serverManager.addServer(XMain.serverHost, XMain.serverPort); // GAMES_SERVER stands in for the fixed addresses
    }
    public void clear()
    {
        m_colDispatcher.Clear();
    }
    public void addDispatcher(ByteArray bt)
    {
        CDispatcherAddr tmpAddress = new CDispatcherAddr(bt);
        // Adds the decoded address only when its key is absent, so the first entry for a key is
        // kept, whereas Transformer.addServer overwrites.
        if (!m_colDispatcher.Contains(tmpAddress._sKey))
        {
            m_colDispatcher.Add(tmpAddress._sKey, tmpAddress);
        }     
    }
    public void removeDispatcher(ByteArray bt)
    {
        // The bytes are decoded only to obtain the key; removing a key that is not in the table
        // does nothing.
        CDispatcherAddr tmpAddress = new CDispatcherAddr(bt);
        m_colDispatcher.Remove(tmpAddress._sKey);
    }
    public CDispatcherAddr getDispatcher_Ran()
    {
        // testServer is the default result and is returned as is when forceTestServer is set;
        // otherwise an empty table yields null.
        CDispatcherAddr tmp = testServer;
        if (!forceTestServer)
        {
            if (m_colDispatcher.Count <= 0)
            {
                return null;
            }
            else
            {
                
                if (index < 0)
                {
                    // NextDouble is scaled to [0, 1e8), floored and reduced modulo Count. For
                    // example, 0.123456789 gives 12345678, and 12345678 % 7 = 2 with seven
                    // entries.
                    index = (int)(Math.Floor(new System.Random().NextDouble() * 10000000 * 10) % m_colDispatcher.Count);
                }
                else
                {
                    // Moves to the next entry and wraps: with 5 entries, 4 goes to 0. The reset
                    // also covers a table that has shrunk to index or below.
                    index++;
                    if (index >= m_colDispatcher.Count) index = 0;
                }


                int count = 0;
                // Enumerates to the entry at position index. If the table changed since the last
                // call, the enumeration order may differ, so successive calls visit entries in
                // sequence only while the table is unchanged.
                foreach (System.Collections.DictionaryEntry tmpAddress in m_colDispatcher)
                {
                    if (count == index)
                    {
                        tmp = (CDispatcherAddr)tmpAddress.Value;
                        break;
                    }
                    count++;
                }
                // Runs before currentAddr is updated, so it reports the address chosen by the
                // previous call; on the first call currentAddr is null and nothing is reported.
                doSendConnectSpeed();
                currentAddr = tmp;
            }
        }
        return tmp;
    }
    public  void doSendConnectSpeed()
    {
        if (forceTestServer) return;
        // Records an address only while ErrorReport.sendConnectSpeed is false and then sets that
        // flag, so later calls leave the first recorded address in place.
        if (currentAddr != null && !ErrorReport.sendConnectSpeed)
        {
            ErrorReport.serverAddress = currentAddr._sIP + ":" + currentAddr._iPort.ToString();
            ErrorReport.sendConnectSpeed = true;
        }
    }
    public List<CDispatcherAddr> getRanDispatchers()
    {
        // Returns only testServer when forced. Otherwise it draws entries at random without
        // replacement. With 25 entries the result is 10 distinct ones, with 3 entries it is all 3
        // shuffled, and an empty table gives an empty list.
        List<CDispatcherAddr> r = new List<CDispatcherAddr>();
        if (forceTestServer)
        {
            r.Add(testServer);
            return r;
        }
        else
        {
            foreach (System.Collections.DictionaryEntry tmpAddress in m_colDispatcher)
            {
                r.Add((CDispatcherAddr)tmpAddress.Value);
            }
        }
        List<CDispatcherAddr> tmpList = new List<CDispatcherAddr>();
        int index = 0;
        while (r.Count > 0)
        {
            index = (int)(Math.Floor(new System.Random().NextDouble() * 10000000 * 10) % r.Count);
            tmpList.Add(r[index]);
            r.RemoveAt(index);
            // Clearing the pool ends the loop once ten entries have been taken.
            if (tmpList.Count >= 10)
            {
                r.Clear();
            }
        }
        return tmpList;
    }
    /// <summary>
    /// Writes into the Hashtable it is given by indexer assignment, so a repeated key replaces the
    /// earlier entry.
    /// </summary>
    private class Transformer
    {
        private System.Collections.Hashtable m_colDispatcher;
        public Transformer(System.Collections.Hashtable im_colDispatcher)
        {
            m_colDispatcher = im_colDispatcher;
        }
        public void addServer(string ip, int port)
        {
            CDispatcherAddr info = new CDispatcherAddr(ip, port);
            m_colDispatcher[info._sKey] = info;
        }
    }
}
