using System.IO;

namespace com.bridara.sc_file_bridge
{
    /// <summary>
    /// A report sent by the main program: to the share server, or straight to a receiver on the
    /// local network. ServerID names the receiver (its id, or its address), ClientID the sender.
    /// Body: [ServerID][ClientID][file].
    /// </summary>
    public class PacketUpload : PacketBase
    {
        private readonly byte[] mRawFile;

        public string ServerID { get; private set; }
        public string ClientID { get; private set; }

        public PacketUpload(string serverID, string clientID, byte[] rawFile)
        {
            ServerID = serverID;
            ClientID = clientID;
            mRawFile = rawFile;
        }

        public byte[] getRawFile() { return mRawFile; }

        public override PacketType getType() { return PacketType.UPLOAD; }

        protected override void writeBody(BinaryWriter writer)
        {
            writeString(writer, ServerID);
            writeString(writer, ClientID);
            writer.Write(mRawFile);
        }
    }
}
