namespace com.bridara.sc_file_bridge
{
    /// <summary>The first byte of every packet. See PacketBase for the layout.</summary>
    public enum PacketType : byte
    {
        GET_ID = 1,
        SET_ID = 2,
        ALIVE = 3,
        UPLOAD = 4,
        DOWNLOAD = 5,
    }
}
