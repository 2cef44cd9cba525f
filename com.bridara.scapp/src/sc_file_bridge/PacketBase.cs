using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using com.bridara.common;

namespace com.bridara.sc_file_bridge
{
    /// <summary>
    /// A packet of the report share link (main program, report share program, share server).
    /// Layout: [type: 1 byte][body length: int32 little-endian][body]. Strings in a body are
    /// [length: int32][UTF-8 bytes]; a file is the rest of the body.
    /// </summary>
    public abstract class PacketBase
    {
        private const string TAG = "PacketBase";
        public const int HEADER_SIZE = 5;

        public abstract PacketType getType();

        protected abstract void writeBody(BinaryWriter writer);

        public byte[] getBytes()
        {
            MemoryStream body = new MemoryStream();
            writeBody(new BinaryWriter(body));
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            writer.Write((byte)getType());
            writer.Write((int)body.Length);
            writer.Write(body.ToArray());
            return ms.ToArray();
        }

        protected static void writeString(BinaryWriter writer, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        protected static string readString(BinaryReader reader)
        {
            return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
        }

        protected static byte[] readRest(BinaryReader reader)
        {
            return reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
        }

        /// <summary>
        /// Takes the next whole packet off the buffer, or null while its header is incomplete.
        /// A body longer than what the buffer holds is read on from the stream (the buffer is
        /// smaller than a report file). Packets of an unknown type are skipped.
        /// </summary>
        public static PacketBase parsePacket(ByteCircularBuffer buffer, Socket socket, NetworkStream stream)
        {
            while (HEADER_SIZE <= buffer.size())
            {
                byte type = buffer.get(0);
                int length = buffer.getInt(1);
                if (length < 0)
                {
                    Log.e(TAG, "broken packet header, dropping " + buffer.size() + " bytes");
                    buffer.clear();
                    return null;
                }
                if (buffer.size() < HEADER_SIZE + length && stream == null)
                {
                    return null;
                }
                buffer.drawBytes(HEADER_SIZE);
                byte[] body = new byte[length];
                int got = Math.Min(length, buffer.size());
                buffer.popBytes(body, 0, got);
                while (got < length)
                {
                    int n = stream.Read(body, got, length - got);
                    if (n <= 0)
                    {
                        return null;
                    }
                    got += n;
                }

                BinaryReader reader = new BinaryReader(new MemoryStream(body));
                switch ((PacketType)type)
                {
                    case PacketType.GET_ID:
                        return PacketGetID.getInstance();
                    case PacketType.SET_ID:
                        return new PacketSetID(readString(reader));
                    case PacketType.ALIVE:
                        return PacketAlive.getInstance();
                    case PacketType.UPLOAD:
                        return new PacketUpload(readString(reader), readString(reader), readRest(reader));
                    case PacketType.DOWNLOAD:
                        return new PacketDownload(readString(reader), readRest(reader));
                    default:
                        Log.e(TAG, "unknown packet type " + type + ", skipped");
                        break;
                }
            }
            return null;
        }
    }
}
