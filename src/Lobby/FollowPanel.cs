/*
 * Manages six lobby follow slots: it fills them with players the server reports and keeps each
 * slot's money, level, room and count fields current. Awake creates the slots and queues their
 * indices. Update then runs a per-frame state machine that takes a free index, counts frames and
 * calls autoAddProcess, which either sends a request carrying the name of a random online friend
 * not yet shown or falls back to addRandomFolowPlayer. Server replies arrive in recvFollowData and
 * recvPlayerSimpleData, which read fields at fixed byte offsets and route them through
 * setFollowPlayer; a new player fills the slot in UnitTaskID and moves the machine to doSuccess. A
 * first phase of up to six attempts uses a short wait, after which waitTiemControl switches to a
 * long wait and checkFristRequire re-queues the slots that are still empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Public;
using Utility;

namespace Lobby
{
    public class FollowPanel : MonoBehaviour
    {
        /// <summary>
        /// States of the Update machine: doTask counts frames toward the next autoAddProcess call,
        /// while doSuccess and doNextTask each last one frame after a slot has been filled.
        /// </summary>
        [HideInInspector]
        public enum WorkType
        {
            /// <summary>
            /// Used only while fristRequireCount is below 7; it waits for a queued slot index
            /// before moving to doTask.
            /// </summary>
            doFristListen,
            doListen,
            doTask,
            doSuccess,
            doNextTask,
        };
        public UIWidget wideget;
        public GameObject followPanel;
        public GameObject unit;
        /// <summary>
        /// Slot components created in Awake; each slot's ID equals its index, which doProcess
        /// relies on when it maps a found unit back through followUnits[fu.ID].
        /// </summary>
        private FollowUnit[] followUnits;
        /// <summary>
        /// Indices of slots waiting to be filled. Update dequeues one into UnitTaskID,
        /// deleteFollowPlayer and checkFristRequire put indices back, and waitTiemControl clears
        /// the queue when the first phase ends.
        /// </summary>
        private Queue<int> queueWork;
        /// <summary>
        /// Slot that setFollowPlayer fills with the next new player; it keeps its value until
        /// Update dequeues another index.
        /// </summary>
        private int UnitTaskID;
        [HideInInspector]
        public int timeCount;
        /// <summary>
        /// Wait length in units of 30 frames. The value 2 makes autoAddProcess run every 60 Update
        /// calls during the first phase, and waitTiemControl raises it to 16 afterwards, giving 480
        /// Update calls.
        /// </summary>
        private int waitTiem = 2;
        /// <summary>
        /// True while a follow request is outstanding, and addFollowPlayer refuses manual adds
        /// while it is set; failure replies, a filled slot and excludeSelf clear it.
        /// </summary>
        [HideInInspector]
        public bool isSendRequest;
        [HideInInspector]
        public bool isFristListenEnd;
        [HideInInspector]
        public WorkType workType;

        private SimplePlayerData simplePlayerData;
        [HideInInspector]
        public List<SimplePlayerData> tempList = new List<SimplePlayerData>();
        /// <summary>
        /// Rebuilt on every autoAddProcess call: the names of friends whose gender field is not
        /// "A", minus any name in failFollowFriendList.
        /// </summary>
        private List<string> onlineFriendList;
        /// <summary>
        /// Names whose follow attempt failed or that reported level 0. getOnlineFriend leaves them
        /// out of the candidates, and doProcess removes a name again when it later reports a level
        /// above 0.
        /// </summary>
        private List<string> failFollowFriendList;
        /// <summary>
        /// Result of getOnlineFriend. False means every remaining candidate is already in a slot,
        /// which sends autoAddProcess to the random request instead.
        /// </summary>
        private bool isFollowNOTFriends;
        /// <summary>
        /// Only ever incremented, so excludeSelf starts an immediate retry at most five times over
        /// the panel's lifetime.
        /// </summary>
        private int excludeSelfCount;
        /// <summary>
        /// Set together with isFristListenEnd; checkFristRequire re-queues empty slots only while
        /// both flags are true, then clears this one.
        /// </summary>
        private bool isFristAddFinishCheck;
        /// <summary>
        /// Attempts made in the first phase. waitTiemControl raises it once per autoAddProcess call
        /// until it reaches 6, and checkFristRequire then sets it to 7 to mark the phase as fully
        /// handled.
        /// </summary>
        private int fristRequireCount;
        /// <summary>
        /// True when the pending request came from addFollowPlayer, so a failure reply shows a
        /// message only for adds the user asked for.
        /// </summary>
        private bool playerActionAdd;

        //====================================
        private void Awake()
        {
            // Builds the six slots under followPanel from the unit prefab. The count has to stay
            // in step with the positions below and with the loops elsewhere that assume 6.
            followUnits = new FollowUnit[6];
            for (int i = 0; i < followUnits.Length; i++)
            {
                followUnits[i] = NGUITools.AddChild(followPanel, unit).GetComponent<FollowUnit>();
                followUnits[i].ID = i;
            }
            // Two columns at x 1 and x 1161, with three rows spaced 172.5 apart: slots 0 to 2 sit
            // on the left and 3 to 5 on the right.
            followUnits[0].transform.localPosition = new Vector3(1, -113);
            followUnits[1].transform.localPosition = new Vector3(1, -285.5f);
            followUnits[2].transform.localPosition = new Vector3(1, -458);
            followUnits[3].transform.localPosition = new Vector3(1161, -113);
            followUnits[4].transform.localPosition = new Vector3(1161, -285.5f);
            followUnits[5].transform.localPosition = new Vector3(1161, -458);

            onlineFriendList = new List<string>();
            failFollowFriendList = new List<string>();

            // Every slot starts free; Update hands out one index per fill cycle.
            queueWork = new Queue<int>();
            for (int i = 0; i < 6; i++)
            {
                queueWork.Enqueue(i);
            }
            // With waitTiem at 2, the first autoAddProcess call comes 60 frames after the first
            // index is dequeued.
            workType = WorkType.doListen;
        }
        void Start()
        {
        }
        //====================================
        void Update()
        {
            if (queueWork == null)
                return;

            switch (workType)
            {
                case WorkType.doFristListen:
                    {
                        if (queueWork.Count > 0)
                        {
                            // At 7 the current UnitTaskID is kept instead of taking another index.
                            if (fristRequireCount != 7)
                            {
                                UnitTaskID = queueWork.Dequeue();
                            }
                            workType = WorkType.doTask;
                        }
                    }
                    break;
                case WorkType.doListen:
                    {
                        if (queueWork.Count > 0)
                        {
                            UnitTaskID = queueWork.Dequeue();
                            workType = WorkType.doTask;
                        }
                    }
                    break;
                case WorkType.doTask:
                    {
                        timeCount++;
                        // Equality test: with waitTiem 2, autoAddProcess runs on the 60th doTask
                        // frame and counting restarts from 0, so attempts repeat every 60 frames
                        // until a reply fills the slot.
                        if (timeCount == waitTiem * 30)
                        {
                            timeCount = 0;
                            autoAddProcess();
                        }
                    }
                    break;
                case WorkType.doSuccess:
                    {
                        // A fill leaves doTask; one frame later doNextTask picks the listen state
                        // that follows.
                        workType = WorkType.doNextTask;
                        timeCount = 0;
                    }
                    break;
                case WorkType.doNextTask:
                    {
                        // Until the first phase is marked done at 7, control returns through
                        // doFristListen and checkFristRequire closes the phase once the count is
                        // 6; otherwise Update waits in doListen for a free index.
                        if (fristRequireCount < 7 && fristRequireCount != 7)
                        {
                            workType = WorkType.doFristListen;
                            checkFristRequire();
                        }
                        else
                        {
                            workType = WorkType.doListen;
                        }
                    }
                    break;
            }
        }

        //====================================
        public FollowUnit isFollowPlayerExist(string uName)
        {
            // Matches a name against each slot. With languageCode 18, a slot whose theName is set
            // is matched on theName and the label text is used only when theName is empty; with
            // any other code only the label text is compared. It returns the first match or null,
            // and callers that test the result directly as a condition rely on the type's
            // conversion to bool.
            for (int i = 0; i < followUnits.Length; i++)
            {
                if (RentetiaUtility.languageCode == 18)
                {
                    if (string.IsNullOrEmpty(followUnits[i].theName))
                    {
                        if (followUnits[i] != null && followUnits[i].unitName.text.Equals(uName))
                        {
                            return followUnits[i];
                        }
                    }
                    else
                    {
                        if (followUnits[i] != null && followUnits[i].theName.Equals(uName))
                        {
                            return followUnits[i];
                        }
                    }
                }
                else
                {
                    if (followUnits[i] != null && followUnits[i].unitName.text.Equals(uName))
                    {
                        return followUnits[i];
                    }
                }
            }
            return null;
        }
        //====================================
        private bool isFull()
        {
            // A slot counts as filled when its label is not an empty string; waitTiemControl uses
            // this to end the first phase early.
            for (int i = 0; i < followUnits.Length; i++)
            {
                if (followUnits[i].unitName.text.Equals(string.Empty))
                    return false;
            }
            return true;
        }
        //====================================
        public void addRandomFolowPlayer()
        {
            byte[] theByte = { 0x00, 0x79, 0x02 };
            // isSendRequest is set only when send reports success, so a failed send leaves manual
            // adds allowed.
            if (XMain.instance.send(theByte))
            {
                isSendRequest = true;
            }
        }
        //====================================
        public void addFollowPlayer(string playerName)
        {
            // Manual adds wait until the first phase has ended and no request is pending; each
            // rejection shows a system message and sends nothing.
            if (!isFristListenEnd || isSendRequest)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21158));
                return;
            }
            if (playerName.Length > 3)
            {
                string sNam = playerName.Substring(0, 3);
                string sNam1 = playerName[playerName.Length - 1].ToString();
                if (sNam.Equals("[Player") && sNam1.Equals("]"))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21159));
                    return;
                }
            }
            // The player cannot add themself.
            if (BasicInfo.playerName.Equals(playerName))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21160));
                return;
            }
            // Rejects a name that is already shown in a slot.
            for (int i = 0; i < 6; i++)
            {
                if (isFollowPlayerExist(playerName))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21161));
                    return;
                }
            }
            // With no queued index and Update idle in doListen, no slot is being worked on, so a
            // reply would have nowhere to go.
            if (queueWork.Count == 0 && workType == WorkType.doListen)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21162));
                return;
            }
            // Marks the request as user-initiated so that a failure reply in recvFollowData shows
            // a message; the name bytes from stringToBytes follow the three command bytes.
            isSendRequest = true;
            playerActionAdd = true;
            byte[] theByte2 = { 0x00, 0x79, 0x01 };
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte2, ServiceHardSocket.stringToBytes(playerName) }));
        }
        //====================================
        public void deleteFollowPlayer(int ID, string playerName)
        {
            // Sends a command with the name and returns the slot index to the queue so Update can
            // fill it again; the slot's display is not cleared by this method.
            byte[] theByte = { 0x00, 0x79, 0x00};
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte, ServiceHardSocket.stringToBytes(playerName) }));
            queueWork.Enqueue(ID);
        }
        //====================================
        private void excludeSelf(string playerName)
        {
            // Handles a reply that named the local player. It sends the same command used by
            // deleteFollowPlayer, clears the pending flag and, up to five times in all, starts a
            // new attempt at once instead of waiting for doTask.
            if (playerName.Equals(BasicInfo.playerName))
            {
                byte[] theByte = { 0x00, 0x79, 0x00 };
                XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte, ServiceHardSocket.stringToBytes(playerName) }));
                isSendRequest = false;
                if (excludeSelfCount < 5)
                {
                    excludeSelfCount++;
                    autoAddProcess();
                }
            }
        }
        //====================================
        public string getGender(string pName)
        {
            // Linear search of the friends list. It returns the friend's gender string, or null
            // for a name that is not a friend.
            for (int i = 0; i < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count; i++)
            {
                if (XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Name.Equals(pName))
                {
                    return XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Gender;
                }
            }
            return null;
        }
        //====================================
        public void setFollowPlayer(string name, int money, int level, int gameRoom, int silver = -1)
        {
            if (string.IsNullOrEmpty(name))
                return;

            FollowUnit fu = isFollowPlayerExist(name);
            // A name already in a slot is refreshed in place; partial updates pass -1 for the
            // fields they do not carry, and updateInfo receives those values unchanged.
            if (fu != null)
            {
                fu.theName = name;
                fu.updateInfo(name, money, level, gameRoom, silver);
            }
            else
            {
                // A new player needs money, level and room all present. Every partial-update kind
                // passes -1 for at least one of these, so only the full layouts in recvFollowData
                // can fill a slot.
                if (money == -1 || level == -1 || gameRoom == -1)
                {
                    return;
                }
                // Fills the slot Update dequeued and ends the wait: doSuccess moves the machine
                // on, and clearing both flags allows manual adds again.
                followUnits[UnitTaskID].addNewInfo(name, money, level, gameRoom, silver);
                workType = WorkType.doSuccess;
                timeCount = 0;
                isSendRequest = false;
                playerActionAdd = false;
                string sGender = getGender(name);
                if (!string.IsNullOrEmpty(sGender))
                {
                    followUnits[UnitTaskID].setGender(sGender);
                }
                else
                {
                    // Gender is unknown for a non-friend, so a request carrying the name is sent.
                    byte[] theByte = { 0x00, 0x0f, 0x00 };
                    XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte, ServiceHardSocket.stringToBytes(name) }));
                }
            }
        }
        //====================================
        public bool recvFollowData(ref byte[] byteData)
        {
            // Byte 2 selects the kind of message, and for kinds 1 and 2 byte 3 selects the layout.
            // Fields are read at fixed offsets, and the name is the UTF-16 text from the current
            // offset to the end of the array. The method returns true for every input, including
            // unknown kinds.
            string name = string.Empty; ;
            int byteLength = byteData.Length;
            if (byteData[2] == 1)
            {
                if (byteData[3] == 1)
                {
                    /// free
                    int i = 4;
                    // Layout 1: byte 4 is the room, bytes 5 to 7 the level, bytes 8 to 11 the
                    // money, and the name starts at byte 12. For example, a 20-byte message
                    // carries an 8-byte name, which is four UTF-16 characters.
                    int gameRoom = byteData[i];
                    i++;
                    int level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                    i += 3;
                    int money = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);

                    setFollowPlayer(name, money, level, gameRoom);
                }
                else if (byteData[3] == 2)
                {
                    /// NUMBER PLAYER
                    int i = 4;
                    // Layout 2 is layout 1 plus a 4-byte count at bytes 12 to 15, passed as
                    // silver; the name starts at byte 16.
                    int gameRoom = byteData[i];
                    i++;
                    int level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                    i += 3;
                    int money = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    int number = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                    setFollowPlayer(name, money, level, gameRoom, number);
                }
                else if (byteData[3] == 0)
                {
                    // On failure the pending flag is cleared and the message shows only for a user
                    // add. The name is stored once in failFollowFriendList so that getOnlineFriend
                    // stops offering it.
                    isSendRequest = false;
                    if (playerActionAdd)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21163));
                        playerActionAdd = false;
                    }
                    /// 追蹤玩家失敗 Name
                    int i = 4;
                    name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                    if (!failFollowFriendList.Contains(name))
                    {
                        failFollowFriendList.Add(name);
                    }
                }
            }
            else if (byteData[2] == 2)
            {
                // Kind 2 uses the same layouts as kind 1 but ignores names already in a slot and
                // hands the local player's own name to excludeSelf. Both cases return early, so
                // the button status is not updated.
                if (byteData[3] == 1)
                {
                    /// free
                    int i = 4;
                    int gameRoom = byteData[i];
                    i++;
                    int level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                    i += 3;
                    int money = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                    if (isFollowPlayerExist(name) != null)
                    {
                        return true;
                    }
                    if (name.Equals(BasicInfo.playerName))// 自己
                    {
                        excludeSelf(name);
                        return true;
                    }
                    setFollowPlayer(name, money, level, gameRoom);
                }
                else if (byteData[3] == 2)
                {
                    /// NUMBER PLAYER
                    int i = 4;
                    int gameRoom = byteData[i];
                    i++;
                    int level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                    i += 3;
                    int money = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    int number = ServiceHardSocket.bytesToInt32(byteData, i);
                    i += 4;
                    name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                    if (isFollowPlayerExist(name) != null)
                    {
                        return true;
                    }
                    if (name.Equals(BasicInfo.playerName))// 自己
                    {
                        excludeSelf(name);
                        return true;
                    }
                    setFollowPlayer(name, money, level, gameRoom, number);
                }
                else if (byteData[3] == 0)
                {
                    // Unlike kind 1, a failure here records no name and shows no message.
                    isSendRequest = false;
                }
            }
            else if (byteData[2] == 10)
            {
                //移除
                int i = 3;
                // Carries only the name, starting at byte 3; a name not in any slot is ignored.
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                FollowUnit fu = isFollowPlayerExist(name);
                if (fu != null)
                {
                    fu.stopFollow();
                }
            }
            else if (byteData[2] == 11)
            {
                //銀兩
                int i = 3;
                // Bytes 3 to 6 go in the money position, with level, room and count passed as -1.
                int silver = ServiceHardSocket.bytesToInt32(byteData, i);
                i += 4;
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                setFollowPlayer(name, silver, -1, -1, -1);
            }
            else if (byteData[2] == 12)
            {
                //等級
                int i = 3;
                // Three-byte level at bytes 3 to 5; the name starts at byte 6.
                int level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                i += 3;
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                setFollowPlayer(name, -1, level, -1, -1);
            }
            else if (byteData[2] == 13)
            {
                //房號
                int i = 3;
                // Byte 3 is the room and bytes 4 to 7 the money; the name starts at byte 8.
                int gameRoom = byteData[i];
                i++;
                int money = ServiceHardSocket.bytesToInt32(byteData, i);
                i += 4;
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                setFollowPlayer(name, money, -1, gameRoom, -1);
            }
            else if (byteData[2] == 14)
            {
                //籌碼
                int i = 3;
                // Byte 3 is the room, then come two 4-byte values: the first goes in the money
                // position and the second in the silver position. The name starts at byte 12.
                int gameRoom = byteData[i];
                i++;
                int level = ServiceHardSocket.bytesToInt32(byteData, i);
                i += 4;
                int money = ServiceHardSocket.bytesToInt32(byteData, i);
                i += 4;
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                setFollowPlayer(name, level, -1, gameRoom, money);
            }
            else if (byteData[2] == 16)
            {
                //匹配數量
                int i = 3;
                // Bytes 3 to 6 are passed as silver; the name starts at byte 7.
                int number = ServiceHardSocket.bytesToInt32(byteData, i);
                i += 4;
                name = TextTool.safeGetUTF16String(byteData, i, byteLength - i);
                setFollowPlayer(name, -1, -1, -1, number);
            }
            // Runs for every message that did not return early. name is still empty when byte 2
            // matched no kind or byte 3 matched no layout.
            if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null)
                XMain.instance.lobby.m_UIPlayerInfo.UpdateBtnStatus(name);
            return true;
        }
        //====================================
        public void recvPlayerSimpleData(ref byte[] byteData)
        {
            int i = 3;
            // Byte 3 is a mode value that selects the layout; it is also stored as sex in
            // tempList.
            int mode = byteData[i];
            int level = 0;
            string playerName = string.Empty;
            if (mode < 2) //兼容协议
            {
                // Mode 0 or 1: the level is read from bytes 4 to 6 and the name from byte 19 to
                // the end.
                i++;
                level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                playerName = TextTool.safeGetUTF16String(byteData, 19, byteData.Length - 19);
            }
            else if (mode > 1)
            {
                // Mode 2 or more: the level is read from bytes 5 to 7, and the text from byte 8 is
                // split on tabs with the second field taken as the name. Text with no tab has no
                // second field, and reading temp[1] then throws.
                i += 2;
                level = ServiceHardSocket.bytetoInt(byteData[i], byteData[i + 1], byteData[i + 2]);
                string[] temp = TextTool.safeGetUTF16String(byteData, 8, byteData.Length - 8).Split('\t');//以Tab符號切割字串
                playerName = temp[1];
            }

            //===================================

            if (isExistTempData(playerName))
            {
                // Keeps one entry per name: an existing entry is overwritten with the new level
                // and mode, otherwise a new entry is appended, so doProcess always finds the name.
                for (int k = 0; k < tempList.Count; k++)
                {
                    if (tempList[k].playerName == playerName)
                    {
                        tempList[k].setData(playerName, level, mode);
                    }
                }
            }
            else
            {
                simplePlayerData = new SimplePlayerData();
                simplePlayerData.setData(playerName, level, mode);
                tempList.Add(simplePlayerData);
            }
            doProcess(playerName);
        }
        //====================================
        private void doProcess(string playerName)
        {
            // j ends at the last entry holding the name; recvPlayerSimpleData always creates one
            // first, so j is not -1 when called from there.
            int j = -1;
            for (int k = 0; k < tempList.Count; k++)
            {
                if (tempList[k].playerName == playerName)
                {
                    j = k;
                }
            }
            string pName = tempList[j].playerName;
            int pLevel = tempList[j].level;
            int pSex = tempList[j].sex;

            FollowUnit fu = isFollowPlayerExist(pName);
            if (fu == null)// 無此玩家
            {
                // For a player not in any slot, level 0 puts the name on the failure list once. A
                // level above 0 takes it off that list and sends a follow request with the name,
                // without setting isSendRequest.
                int k = failFollowFriendList.Count;
                if (pLevel == 0)// 過濾等級0的
                {
                    bool anError = true;
                    for (int i = 0; i < k; i++)// 過濾相同的                    
                    {
                        if (failFollowFriendList[i] == pName)
                        {
                            anError = false;
                        }
                    }
                    if (anError)
                    {
                        failFollowFriendList.Add(pName);
                    }
                }
                else if (pLevel > 0)// 繼續追銀兩
                {
                    // Walks backwards so that RemoveAt does not shift entries still to be checked.
                    for (int i = k - 1; i >= 0; i--)
                    {
                        if (failFollowFriendList[i] == pName)
                        {
                            failFollowFriendList.RemoveAt(i);
                        }
                    }

                    byte[] theByte = { 0x00, 0x79, 0x01};
                    XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte, ServiceHardSocket.stringToBytes(pName) }));
                }
            }
            else// 有此玩家
            {
                if (fu != null)
                {
                    // For a player already shown, the stored mode number is passed to setGender as
                    // text; for example, mode 2 becomes "2".
                    int id = fu.ID;
                    followUnits[id].setGender(pSex.ToString());
                }
            }
        }
        //====================================
        public bool isExistTempData(string playerName)
        {
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].playerName == playerName)
                {
                    return true;
                }
            }
            return false;
        }
        //====================================
        private void checkFristRequire()
        {
            // Acts only when the first phase stopped at six attempts. If waitTiemControl has ended
            // the phase, every slot whose label is still empty is queued again, because the queue
            // was cleared at that point. The count then goes to 7 so that doNextTask stops coming
            // here, and the state goes to doListen.
            if (fristRequireCount == 6)
            {
                if (isFristAddFinishCheck && isFristListenEnd)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        if (followUnits[j].unitName.text.Equals(string.Empty))
                            queueWork.Enqueue(j);
                    }
                }
                fristRequireCount = 7;
                isFristAddFinishCheck = false;
                workType = WorkType.doListen;
            }
        }
        //====================================
        private void waitTiemControl()
        {
            // Counts attempts only before the first phase ends. On the sixth attempt, or once
            // every slot is filled, the wait becomes 480 frames, the phase flags are set and the
            // queue is emptied; checkFristRequire restores indices later.
            if (!isFristListenEnd)
            {
                fristRequireCount++;
                //======================
                if (isFull() || fristRequireCount == 6)
                {
                    timeCount = 0;
                    waitTiem = 16;
                    isFristListenEnd = true;
                    isFristAddFinishCheck = true;
                    queueWork.Clear();
                }
            }
        }
        //====================================
        private void getOnlineFriend()
        {
            // Starts true, and neither branch below handles exactly six candidates, so that case
            // leaves it true.
            isFollowNOTFriends = true;
            onlineFriendList.Clear();
            for (int i = 0; i < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count; i++)
            {
                if (0 < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count)
                {
                    if (XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Gender != "A")
                    {
                        onlineFriendList.Add(XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData[i].m_Name);
                    }
                }
            }
            //============================各追名列表
            for (int i = 0; i < failFollowFriendList.Count; i++)
            {
                // Drops each name on the failure list from the candidates.
                for (int j = 0; j < onlineFriendList.Count; j++)
                {
                    if (onlineFriendList[j] == failFollowFriendList[i])
                    {
                        onlineFriendList.RemoveAt(j);
                    }
                }
            }
            // With fewer than six candidates, the flag is false when every one is already in a
            // slot, which includes an empty list since 0 equals 0. For example, three candidates
            // that are all shown give sameCount 3 and false, while one unshown candidate gives
            // true. With more than six candidates it is true.
            if (onlineFriendList.Count < 6)
            {
                int sameCount = 0;
                for (int i = 0; i < onlineFriendList.Count; i++)
                {
                    if (isFollowPlayerExist(onlineFriendList[i]))
                    {
                        sameCount++;
                    }
                }
                if (onlineFriendList.Count == sameCount)
                {
                    isFollowNOTFriends = false;//無在線朋友
                }
                else
                {
                    isFollowNOTFriends = true;//有在線朋友沒在追蹤
                }
            }
            else if (onlineFriendList.Count > 6)
            {
                isFollowNOTFriends = true;//有在線朋友沒在追蹤
            }
        }
        //====================================
        /// 在線好友如果＜６就追蹤非好友
        public void autoAddProcess()
        {
            // Sends nothing while the main object is being destroyed or any link to the friends
            // data is missing.
            if (XMain.isDestroy || XMain.instance.lobby == null
                || XMain.instance.lobby.m_FriendsMgr == null
                || XMain.instance.lobby.m_FriendsMgr.m_FriendsList == null
                || XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData == null) 
            {
                return;
            }
            // Counts this attempt toward the first phase before the candidates are rebuilt.
            waitTiemControl();
            getOnlineFriend();

            // Sends a request carrying a random candidate's name. The candidate list is not empty
            // here, because getOnlineFriend leaves the flag true only when candidates remain.
            if (0 < XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Count && isFollowNOTFriends)
            {
                int randomIndex = Random.Range(0, onlineFriendList.Count);
                // Up to 100 random draws, redrawing whenever the pick is already shown; if every
                // candidate is shown, which is possible with six or more, nothing is sent this
                // round.
                for (int i = 0; i < 100; i++)
                {
                    if (isFollowPlayerExist(onlineFriendList[randomIndex]))
                    {
                        randomIndex = Random.Range(0, onlineFriendList.Count);
                    }
                    else
                    {
                        string friendLook = onlineFriendList[randomIndex];
                        byte[] theByte = { 0x00, 0x0f, 0x00 };
                        XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { theByte, ServiceHardSocket.stringToBytes(friendLook) }));
                        break;
                    }
                }
            }
            else if (!(onlineFriendList.Count > 0) || !isFollowNOTFriends)
            {
                // Reached when there are no candidates or all of them are already shown.
                addRandomFolowPlayer();
            }
        }
        //====================================
        public void setShow(bool a)
        {
            // A false argument returns at once, so this method only ever shows the panel: it sets
            // alpha to 1 and calls setActive(true) on every slot.
            if (!a)
                return;

            if (a)
            {
                wideget.alpha = 1;
            }
            else
            {
                wideget.alpha = 0;
            }
            //setActive

            for (int i = 0; i < followUnits.Length; i++)
            {
                followUnits[i].setActive(a);
            }
        }
    }
    //====================================
    public class SimplePlayerData
    {
        /// <summary>
        /// Entry in tempList; sex holds the mode byte that recvPlayerSimpleData read.
        /// </summary>
        public string playerName;
        public int level;
        public int sex;

        public SimplePlayerData()
        {

        }
        /// <summary>
        /// Overwrites all three fields together.
        /// </summary>
        public void setData(string mPlayerName, int mLevel, int mSex)
        {
            playerName = mPlayerName;
            level = mLevel;
            sex = mSex;
        }
    }
}
