namespace Lobby
{
    // The lobby's panels' main-service packets
    public partial class Lobby
    {
        private void addPanelPacketProcessors(MainService service)
        {
            // followed players (0x79: add, auto-add, remove, money, level, room)
            service.addPacketProcessor(0x79, delegate(ref byte[] data) { return followPanel != null && followPanel.recvFollowData(ref data); });
            // chat room: lines (20), members in and out (21, 22), bans (34, 35), system lines by code (36)
            service.addPacketProcessor(20, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatRoomMessage(ref data); });
            service.addPacketProcessor(21, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvAddChannelPlayer(ref data); });
            service.addPacketProcessor(22, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvRemoveChannelPlayer(ref data); });
            service.addPacketProcessor(34, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatBanTo(ref data); });
            service.addPacketProcessor(35, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatBanBy(ref data); });
            service.addPacketProcessor(36, delegate(ref byte[] data) { return m_ChatController != null && m_ChatController.RcvChatByCode(ref data); });
        }
    }
}
