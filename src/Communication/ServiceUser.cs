namespace Communication
{
    // 服務使用者: the user of one service (MainService for 5000, a game's for 5000 + game id).
    public abstract class ServiceUser
    {
        public Service myService;
        public bool logedIn;

        protected ServiceUser()
        {
        }

        // one body of this service from the server (a 30 frame's body)
        public abstract void receive(byte[] data);

        /// <summary>
        /// Default ignores group messages.
        /// </summary>
        public virtual void receiveGroup(byte[] data, ServiceGroup group, ServiceOuterPlayer player)
        {
        }

        public virtual void tick()
        {
        }

        public virtual void graphicThreadTick()
        {
        }

        // the service is gone (server refused or kicked it, or the link ended)
        public virtual void distroiedACK(string reason)
        {
        }

        public virtual void startReconnect()
        {
        }

        public virtual void endReconnect()
        {
        }

        // sends a body on this service; false while it is not tied to a Service
        public bool send(byte[] data)
        {
            // Without a Service nothing is sent. Otherwise the result is that of Service.send.
            if (this.myService == null)
            {
                return false;
            }
            return this.myService.send(data);
        }
    }
}
