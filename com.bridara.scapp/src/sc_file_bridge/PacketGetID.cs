using System.IO;

namespace com.bridara.sc_file_bridge
{
    /// <summary>Asks the share server for an id (no body).</summary>
    public class PacketGetID : PacketBase
    {
        private static readonly PacketGetID sInstance = new PacketGetID();

        public static PacketGetID getInstance() { return sInstance; }

        public override PacketType getType() { return PacketType.GET_ID; }

        protected override void writeBody(BinaryWriter writer) { }
    }
}
