namespace Lobby
{
    using System.Collections.Generic;
    using Communication;
    using Public;

    // The lobby's panels' main-service packets (README "Lobby packets"); a panel's answer comes under its request's code
    public partial class Lobby
    {
        private void addPanelPacketProcessors(MainService service)
        {
            // own info (3) and the open games (4): the game list waits for both (GameSelect)
            service.addPacketProcessor(3, rcvBasicInfo);
            service.addPacketProcessor(4, rcvGameList);
            // event log and marquees: prizes (5), bonus lines (6); lottery draw and tickets (7); puzzle cards (8); security codes (10)
            service.addPacketProcessor(5, rcvPrize);
            service.addPacketProcessor(6, rcvBonus);
            service.addPacketProcessor(7, rcvLottery);
            service.addPacketProcessor(8, rcvPuzzle);
            service.addPacketProcessor(10, delegate(ref byte[] data) { return activeCode != null && activeCode.onRecvData(ref data); });
            // answers to 00 0F sub-code requests about a player
            service.addPacketProcessor(15, rcvPlayerQuery);
            // followed players (0x79: add, auto-add, remove, money, level, room)
            service.addPacketProcessor(0x79, delegate(ref byte[] data) { return followPanel != null && followPanel.recvFollowData(ref data); });
            // chat room: lines (20), members in and out (21, 22), bans (34, 35), system lines by code (36)
            service.addPacketProcessor(20, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatRoomMessage(ref data); });
            service.addPacketProcessor(21, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvAddChannelPlayer(ref data); });
            service.addPacketProcessor(22, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvRemoveChannelPlayer(ref data); });
            service.addPacketProcessor(34, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatBanTo(ref data); });
            service.addPacketProcessor(35, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatBanBy(ref data); });
            service.addPacketProcessor(36, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatByCode(ref data); });
            // channels: the room entered (19, as its create request 00 13), the list (23) and its changes (25)
            service.addPacketProcessor(19, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatRoomInfo(ref data); });
            service.addPacketProcessor(23, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChannelList(ref data); });
            service.addPacketProcessor(25, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvUpdateChannelList(ref data); });
            // whispers: one's own (0x37, as its request), from another (0x38), refused (0x39)
            service.addPacketProcessor(0x37, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvMsgToOther(ref data); });
            service.addPacketProcessor(0x38, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvMsgFromOther(ref data); });
            service.addPacketProcessor(0x39, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvWhisperErrorMessage(ref data); });
            // friends: added (0x33), removed (0x34), in (0x35), out (0x36); blacklist the same from 0x3D
            service.addPacketProcessor(0x33, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvFriendData(ref data); });
            service.addPacketProcessor(0x34, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvRemoveFriend(ref data); });
            service.addPacketProcessor(0x35, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvFriendLogin(ref data); });
            service.addPacketProcessor(0x36, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvFriendLogout(ref data); });
            service.addPacketProcessor(0x3D, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvBlackData(ref data); });
            service.addPacketProcessor(0x3E, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvRemoveBlack(ref data); });
            service.addPacketProcessor(0x3F, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvBlackLogin(ref data); });
            service.addPacketProcessor(0x40, delegate(ref byte[] data) { return m_FriendsMgr != null && m_FriendsMgr.RcvBlackLogout(ref data); });
            // the own card's Facebook link shown or hidden (28, as its request 00 1C); customer service lines (29, as a question 00 1D)
            service.addPacketProcessor(28, delegate(ref byte[] data) { return m_UIPlayerInfo != null && m_UIPlayerInfo.m_PlayerBaseInfo.RcvShareFacebookInfo(ref data); });
            service.addPacketProcessor(29, PanelCustomerService.rcvMsgFromServer);
        }

        // own info (3): [gender 1][level 3][money 4] + UTF-16 name (level and money as the follow panel's bodies)
        private bool rcvBasicInfo(ref byte[] data)
        {
            if (basicInfo == null)
            {
                return false;
            }
            BasicInfo.playerName = TextTool.safeGetUTF16String(data, 10, data.Length - 10);
            BasicInfo.Level = ServiceHardSocket.bytetoInt(data[3], data[4], data[5]);
            BasicInfo.Money = ServiceHardSocket.bytesToInt32(data, 6);
            basicInfo.Gender = data[2];
            isRecvBasicInfo = true;
            return true;
        }

        // the open games (4): one byte per game number (the room byte of the follow panel's bodies)
        private bool rcvGameList(ref byte[] data)
        {
            List<int> games = new List<int>();
            for (int i = 2; i < data.Length; i++)
            {
                games.Add(data[i]);
            }
            GameSelectHandler.enabledGameNumber = games;
            GameSelectHandler.isRecvGameEnable = true;
            return true;
        }

        // a prize (5): UTF-16 "time,name,game,title,money" (comma-separated as the friend list) to the event log and its marquee
        private bool rcvPrize(ref byte[] data)
        {
            string[] f = TextTool.safeGetUTF16String(data, 2, data.Length - 2).Split(',');
            if (f.Length < 5 || panelAnnouncement == null)
            {
                return false;
            }
            string line = panelAnnouncement.AddLotteryData(f[0], f[1], f[2], f[3], f[4]);
            if (!string.IsNullOrEmpty(line) && marqueesLottery != null)
            {
                marqueesLottery.Add(line);
            }
            return true;
        }

        // a bonus line (6): UTF-16 "time,text" (as a whisper's "name,text") to the event log and the marquee
        private bool rcvBonus(ref byte[] data)
        {
            string[] f = TextTool.safeGetUTF16String(data, 2, data.Length - 2).Split(new char[] { ',' }, 2);
            if (f.Length < 2)
            {
                return false;
            }
            if (panelAnnouncement != null)
            {
                panelAnnouncement.AddBonusData(f[0], f[1]);
            }
            if (marquees != null)
            {
                marquees.Add(f[1]);
            }
            return true;
        }

        // the lottery (7): [draw date 8, FILETIME as bytetoLong reads it] then the player's tickets, 4 bytes each
        private bool rcvLottery(ref byte[] data)
        {
            PanelLottery.setDate(ServiceHardSocket.bytetoLong(data, 2));
            for (int i = 10; i + 4 <= data.Length; i += 4)
            {
                PanelLottery.add(ServiceHardSocket.bytesToInt32(data, i));
            }
            return true;
        }

        // the puzzle cards (8): [card 2, its item number as the up-card's][collected pieces 2] each
        private bool rcvPuzzle(ref byte[] data)
        {
            for (int i = 2; i + 4 <= data.Length; i += 4)
            {
                ItemInfo card = ItemInfo.getItemInfo(ServiceHardSocket.bytetoInt(data[i], data[i + 1]));
                if (card != null)
                {
                    PuzzleData puzzle = new PuzzleData();
                    puzzle.SetStatus(ServiceHardSocket.bytetoInt(data[i + 2], data[i + 3]));
                    puzzleDatas[card.code] = puzzle;
                }
            }
            return true;
        }

        // 0F: 00 a player's gender and level (follow panel), 01 "name\tkind-id" (picture cache), 03 the player card, 10 a leaderboard
        private bool rcvPlayerQuery(ref byte[] data)
        {
            switch (data[2])
            {
                case 0:
                    if (followPanel == null)
                    {
                        return false;
                    }
                    followPanel.recvPlayerSimpleData(ref data);
                    return true;
                case 1:
                    string[] id = TextTool.safeGetUTF16String(data, 3, data.Length - 3).Split('\t');
                    if (id.Length < 2 || m_FacebookPhoto == null)
                    {
                        return false;
                    }
                    m_FacebookPhoto.buildNickToFBID(id[0], id[1]);
                    return true;
                case 3:
                    m_PlayerInfoData = data;
                    showPlayerInfo();
                    return true;
                case 16:
                    // UTF-16 "title\town result\tname,value\t..." (tab-separated as the board's own list)
                    string[] board = TextTool.safeGetUTF16String(data, 3, data.Length - 3).Split(new char[] { '\t' }, 3);
                    if (board.Length < 3 || panelLeaderboard == null)
                    {
                        return false;
                    }
                    panelLeaderboard.GetComponent<Leaderboard>().ShowLeaderboard(board[0], board[2], board[1]);
                    return true;
            }
            return false;
        }
    }
}
