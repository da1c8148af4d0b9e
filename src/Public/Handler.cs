namespace Public
{
    // A packet handler of GamePacketDispatcher: gets the packet without its 2-byte type.
    public delegate void Handler(ref byte[] data);
}
