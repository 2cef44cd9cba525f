/*
 * Converts an I2C read/write request to and from a 36-byte layout: four single-byte header fields
 * followed by a 32-byte data block, read back in the same order it is written.
 */
using com.bridara.common;

namespace com.bridara.scsdk
{
    public class I2C_ReadWriteSimpleDesc
    {
        private const int READ_WRITE_BLOCK_SIZE = 32;

        public byte Channel;
        public byte SlaveAddr;
        public byte IIC_clk;
        public byte RWCount;
        public byte[] RWData = new byte[READ_WRITE_BLOCK_SIZE];

        public byte[] serializeData()
        {
            ByteBuffer writer = ByteBuffer.allocate(36);
            writer.put(Channel);
            writer.put(SlaveAddr);
            writer.put(IIC_clk);
            writer.put(RWCount);
            // All 32 data bytes are always written, whatever RWCount holds.
            writer.put(RWData,0,RWData.Length);

            return writer.array();
        }

        /// <summary>
        /// clear is called before position so the seek to offset starts from a reset buffer;
        /// exactly 36 bytes are then read from offset, including all 32 data bytes regardless of
        /// RWCount.
        /// </summary>
        public void DeserializeData(ByteBuffer buffer, int offset)
        {
            buffer.clear();
            buffer.position(offset);
            Channel = buffer.get();
            SlaveAddr = buffer.get();
            IIC_clk = buffer.get();
            RWCount = buffer.get();
            buffer.get(RWData,0,RWData.Length);
        }
    }
}
