/*
 * Represents one numbered service on the shared connection and links it to a ServiceUser. Incoming
 * calls from ServiceConqueror are forwarded to the user while one is attached. Outgoing send,
 * sendGroup and connectionAck go through mother.connection with this serviceCode. The constructor
 * sets the two-way link between service and user, and destroy clears it, after which forwarding
 * and sending stop.
 */
namespace Communication
{
    using System;
    using System.Collections.Generic;

    public class Service
    {
        public int currentExpectReceiveIndex;
        public int currentReceiveIndex;
        public int currentSendIndex;
        public bool firstUse;
        public Dictionary<string, ServiceGroup> groups;
        public ServiceConqueror mother;
        public int serviceCode;
        public byte[] serviceCodeBytes;
        public ServiceUser user;

        public Service(ServiceConqueror imother, ServiceUser iuser, int iserviceCode)
        {
            // Both counters start at 1; currentExpectReceiveIndex is the value connectionAck
            // reports.
            this.currentSendIndex = 1;
            this.currentExpectReceiveIndex = 1;
            this.groups = new Dictionary<string, ServiceGroup>();
            this.serviceCode = iserviceCode;
            this.serviceCodeBytes = ServiceHardSocket.inttoUShortBytes(this.serviceCode);
            this.user = iuser;
            // Two-way link: the user points back here until destroy clears it.
            this.user.myService = this;
            this.mother = imother;
            this.firstUse = true;
        }

        public void connectionAck()
        {
            if (this.mother == null)
            {
                return;
            }
            if (this.mother.connection == null)
            {
                return;
            }
            // The payload is 0x1f, the two service code bytes, the expected receive index from
            // inttoUShortBytes, then 0 and 30. Nothing is sent while mother or its connection is
            // null.
            this.mother.connection.send(this.serviceCode, new ByteArray(ServiceHardSocket.mergeArray(new byte[][] { ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0x1f, this.serviceCodeBytes[0], this.serviceCodeBytes[1] }, ServiceHardSocket.inttoUShortBytes(this.currentExpectReceiveIndex) }), new byte[] { 0, 30 } })));
        }

        public void destroy(string reason)
        {
            if (string.IsNullOrEmpty(reason))
            {
                reason = string.Empty;
            }
            if (this.user != null)
            {
                // ServiceConqueror.addService removes an existing service with this reason before
                // replacing it, so that case skips distroiedACK. Any other reason notifies the
                // user, including null, which is turned into an empty string.
                if (!reason.Equals("remove from addService"))
                {
                    this.user.distroiedACK(reason);
                }
                this.user.myService = null;
            }
            // With both links null, later receive, tick and send calls do nothing or return false.
            this.mother = null;
            this.user = null;
        }

        public void graphicThreadTick()
        {
            if (this.user != null)
            {
                this.user.graphicThreadTick();
            }
        }

        public void lineUnstatable()
        {
            if (this.user != null)
            {
                this.user.startReconnect();
            }
        }

        public void receive(byte[] data)
        {
            if (this.user != null)
            {
                this.user.receive(data);
            }
        }

        public void receiveUdp(byte[] data, int playerCode)
        {
            if (this.user != null)
            {
                // UDP data carries no group here: the group argument is null and the sender is
                // built from playerCode.
                this.user.receiveGroup(data, null, new ServiceOuterPlayer(playerCode));
            }
        }

        public bool send(byte[] data)
        {
            // Returns false without a mother or connection; otherwise it returns the result of
            // connection.send.
            if (this.mother == null)
            {
                return false;
            }
            if (this.mother.connection == null)
            {
                return false;
            }
            return this.mother.connection.send(this.serviceCode, new ByteArray(data));
        }

        public void sendGroup(byte[] data, string groupName)
        {
            // Returns nothing, so a missing mother or connection makes the call silently do
            // nothing.
            if (this.mother == null)
            {
                return;
            }
            if (this.mother.connection == null)
            {
                return;
            }
            this.mother.connection.Send_Group(this.serviceCode, groupName, new ByteArray(data), true);
        }
    }
}
