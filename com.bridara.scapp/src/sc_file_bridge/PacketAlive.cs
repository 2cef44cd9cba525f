using System.IO;

namespace com.bridara.sc_file_bridge
{
    /// <summary>Keeps a connection to the share server alive (no body).</summary>
    public class PacketAlive : PacketBase
    {
        private static readonly PacketAlive sInstance = new PacketAlive();

        public static PacketAlive getInstance() { return sInstance; }

        public override PacketType getType() { return PacketType.ALIVE; }

        protected override void writeBody(BinaryWriter writer) { }
    }
}
