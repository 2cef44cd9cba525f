using System.IO;

namespace com.bridara.sc_file_bridge
{
    /// <summary>The id the share server gave a receiver. Body: [id].</summary>
    public class PacketSetID : PacketBase
    {
        private readonly string mID;

        public PacketSetID(string id) { mID = id; }

        public string getID() { return mID; }

        public override PacketType getType() { return PacketType.SET_ID; }

        protected override void writeBody(BinaryWriter writer) { writeString(writer, mID); }
    }
}
