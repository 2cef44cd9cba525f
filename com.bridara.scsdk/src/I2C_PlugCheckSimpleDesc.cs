/*
 * Packs an I2C plug-check descriptor into a fixed 136-byte block: a 4-byte int, then the 4-byte
 * and 128-byte arrays.
 */
using com.bridara.common;

namespace com.bridara.scsdk
{
    public class I2C_PlugCheckSimpleDesc
    {
        public byte[] IsCable = new byte[4];
        public int Max_addr_count;
        public byte[] SlaveAddr = new byte[128];

        public byte[] serializeData()
        {
            ByteBuffer writer = ByteBuffer.allocate(136);
            // The count goes first, ahead of IsCable.
            writer.putInt(Max_addr_count);
            writer.put(IsCable, 0, IsCable.Length);
            writer.put(SlaveAddr,0,SlaveAddr.Length);
            return writer.array();
        }
    }
}
