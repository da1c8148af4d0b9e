/*
 * Builds a group from a received byte array and keeps its players keyed by their keyCode strings.
 * The constructor reads a 2-byte player count at offsets 1-2, that many 16-byte player records
 * from offset 3, a 4-byte group code, and the remaining bytes as the name. addPlayer and
 * removePlayer then change the player table.
 */
namespace Communication
{
    using System.Collections.Generic;

    public class ServiceGroup
    {
        public byte[] codeBt;
        public Dictionary<string, ServiceOuterPlayer> players;
        public ServiceGroup(byte[] data)
        {
            int i;
            this.players = new Dictionary<string, ServiceOuterPlayer>();
            int length = ServiceHardSocket.bytetoInt(data[1], data[2]);
            // With a count of 2, players occupy 3-18 and 19-34, the code 35-38, and the name runs
            // from 39 to the end.
            this.codeBt = ServiceHardSocket.cutArray(data, (length * 0x10) + 3, 4);
            this.code = ServiceHardSocket.bytetoInt(this.codeBt[0], this.codeBt[1], this.codeBt[2], this.codeBt[3]);
            this.keyCode = this.code.ToString() + string.Empty;
            this.name = ServiceHardSocket.bytesToString(ServiceHardSocket.cutArray(data, (length * 0x10) + 7, data.Length - ((length * 0x10) + 7)));
            for (i = 0; i < length; i++)
            {
                ServiceOuterPlayer player = new ServiceOuterPlayer(ServiceHardSocket.cutArray(data, (i * 0x10) + 3, 0x10));
                // Add throws if two records share a keyCode, whereas addPlayer replaces.
                this.players.Add(player.keyCode, player);
            }
        }

        public void addPlayer(ServiceOuterPlayer player)
        {
            // Removing first turns the Add into insert-or-replace.
            this.players.Remove(player.keyCode);
            this.players.Add(player.keyCode, player);
        }

        public void removePlayer(int playerCode)
        {
            // Keyed by the decimal code; removing a missing player does nothing.
            this.players.Remove(playerCode.ToString() + string.Empty);
        }
        public int code;
        public string keyCode;         
        public string name;
    }
}
