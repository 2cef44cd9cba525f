using System.IO;

namespace com.bridara.sc_file_bridge
{
    /// <summary>A report the share server passes on to its receiver. Body: [nick of the sender][file].</summary>
    public class PacketDownload : PacketBase
    {
        private readonly string mNick;
        private readonly byte[] mRawFile;

        public PacketDownload(string nick, byte[] rawFile)
        {
            mNick = nick;
            mRawFile = rawFile;
        }

        public string getNick() { return mNick; }

        public byte[] getRawFile() { return mRawFile; }

        public override PacketType getType() { return PacketType.DOWNLOAD; }

        protected override void writeBody(BinaryWriter writer)
        {
            writeString(writer, mNick);
            writer.Write(mRawFile);
        }
    }
}
