/*
 * Holds the settings and per-channel values of a four-channel I2C timed I/O event, and turns them
 * into and out of one fixed 964-byte record. The channel arrays have 4 entries. The per-channel,
 * per-word-address arrays are flattened to 32 entries. serializeData writes every public field, in
 * declaration order, into a freshly allocated buffer and returns its bytes. DeserializeData reads
 * the same sequence back into the arrays the object already holds. The two methods share nothing
 * but the public fields, so their field order is the whole contract.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    // DDD 의 visual C++ Ver 선언문은 , USHORT 로 선언이 되어 있지만, LibUsb 에서 64bit 지원이 안되므로 Int(32bit) 로 변경하였음
    public class I2C_IoTimeEventDesc
    {
        /// <summary>
        /// Both constants fix the wire size. The flattened arrays hold 4 × 8 = 32 entries each, so
        /// changing either constant changes the 964 in serializeData.
        /// </summary>
        public const int HBL_MAX_IIC_CHNUM = 4;
        public const int HBL_MAX_MULTI_WORDADDR = 8;
        /// <summary>
        /// Goes on the wire as a 4-byte int. It is turned back into the enum through EnumUtil when
        /// read.
        /// </summary>
        public HBL_INTRRUPT_MODE INT_mode;
        /// <summary>
        /// One entry per channel. The serialized form gives each entry a single byte.
        /// </summary>
        public I2C_CLK_SPEED[] IIC_clk = new I2C_CLK_SPEED[HBL_MAX_IIC_CHNUM];
        public int TimeInterval_US;
        public int ReadWriteCount;
        public int AppEvnet;
        public int AppEventCount;
        /// <summary>
        /// Raw bytes, copied to and from the record with no conversion.
        /// </summary>
        public Byte[] ChannelEnable = new Byte[HBL_MAX_IIC_CHNUM];
        public I2C_PROTOCOL_TYPE[] IIC_Ptype = new I2C_PROTOCOL_TYPE[HBL_MAX_IIC_CHNUM];
        public int[] IIC_Bnum = new int[HBL_MAX_IIC_CHNUM];
        public int[] SlaveAddr = new int[HBL_MAX_IIC_CHNUM];
        public Byte[] MultiCount = new Byte[HBL_MAX_IIC_CHNUM];
        /// <summary>
        /// Flattened 4 × 8 table. It travels as 32 consecutive bytes, unlike the int tables that
        /// follow, which take 128 bytes each.
        /// </summary>
        public Byte[] WordAddr = new Byte[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] DataBitMask = new int[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] Setup_Write_Ptype = new int[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public Byte[] Setup_Write_Bnum = new Byte[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public Byte[] Setup_Write_WordAddr = new Byte[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] Setup_Write_Data = new int[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] Setup_Write_Delay = new int[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] Data_MaxSize = new int[HBL_MAX_IIC_CHNUM];
        public int[] Data = new int[HBL_MAX_IIC_CHNUM];
        public int[] DataTime = new int[HBL_MAX_IIC_CHNUM];
        public int[] Data_Index = new int[HBL_MAX_IIC_CHNUM];
        public int[] Read_Write_Data = new int[HBL_MAX_IIC_CHNUM * HBL_MAX_MULTI_WORDADDR];
        public int[] SamplingTime_US = new int[HBL_MAX_IIC_CHNUM];
        public int EventOption;
        public int Reserved1;
        public int Reserved2;
        public int Reserved3;

        /// <summary>
        /// Its 16 ints make up the final 64 bytes of the record.
        /// </summary>
        public int[] Reserved4 = new int[16];

        /// <summary>
        /// Only the clock and protocol arrays get defaults (100 kHz, plain address read); every other field starts at 0.
        /// </summary>
        public I2C_IoTimeEventDesc()
        {
            ArrayUtil.fill(IIC_clk, I2C_CLK_SPEED.MBL_I2C_CLK_SPEED_100);
            ArrayUtil.fill(IIC_Ptype, I2C_PROTOCOL_TYPE.MBL_I2C_TYPE_7_8_NACK);
        }

        /// <summary>
        /// The write order here is the wire layout and must match DeserializeData field for field.
        /// The 964 adds up as 9 single ints (36), seven 4-entry int arrays (112), five 32-entry int
        /// arrays (640), Reserved4 (64), four 4-byte arrays (16) and three 32-byte arrays (96).
        /// </summary>
        public Byte[] serializeData()
        {
            // Every loop below runs to the array's current Length. Each public array must
            // therefore keep the size it was created with, or the bytes written no longer total
            // 964.
            ByteBuffer writer = ByteBuffer.allocate(964); 
            // The enum is written as its underlying int value, 4 bytes, ahead of the clock bytes.
            writer.putInt((int)INT_mode);
            // The 964 total assumes one byte per clock entry, which is how DeserializeData reads
            // the entries back. The same holds for the protocol types.
            Byte[] IIC_clk_b = EnumUtil.I2C_CLK_SPEED_toArray(IIC_clk);
            writer.put(IIC_clk_b,0,IIC_clk_b.Length);
            writer.putInt(TimeInterval_US);
            writer.putInt(ReadWriteCount);
            writer.putInt(AppEvnet);
            writer.putInt(AppEventCount);
            writer.put(ChannelEnable,0,ChannelEnable.Length);
            Byte[] IIC_Ptype_b = EnumUtil.I2C_PROTOCOL_TYPE_toArray(IIC_Ptype);
            writer.put(IIC_Ptype_b,0,IIC_Ptype_b.Length);
            // Each int array adds 4 bytes per entry. For example, IIC_Bnum's 4 entries take 16
            // bytes and DataBitMask's 32 entries take 128.
            for (int i = 0; i < IIC_Bnum.Length; ++i)
                writer.putInt(IIC_Bnum[i]);
            for (int i = 0; i < SlaveAddr.Length; ++i)
                writer.putInt(SlaveAddr[i]);
            // Byte arrays are copied whole, one byte per entry, with no widening to int.
            writer.put(MultiCount,0,MultiCount.Length);
            writer.put(WordAddr,0,WordAddr.Length);
            for (int i = 0; i < DataBitMask.Length; ++i)
                writer.putInt(DataBitMask[i]);
            for (int i = 0; i < Setup_Write_Ptype.Length; ++i)
                writer.putInt(Setup_Write_Ptype[i]);
            writer.put(Setup_Write_Bnum,0,Setup_Write_Bnum.Length);
            writer.put(Setup_Write_WordAddr,0,Setup_Write_WordAddr.Length);
            for (int i = 0; i < Setup_Write_Data.Length; ++i)
                writer.putInt(Setup_Write_Data[i]);
            for (int i = 0; i < Setup_Write_Delay.Length; ++i)
                writer.putInt(Setup_Write_Delay[i]);
            for (int i = 0; i < Data_MaxSize.Length; ++i)
                writer.putInt(Data_MaxSize[i]);
            for (int i = 0; i < Data.Length; ++i)
                writer.putInt(Data[i]);
            for (int i = 0; i < DataTime.Length; ++i)
                writer.putInt(DataTime[i]);
            for (int i = 0; i < Data_Index.Length; ++i)
                writer.putInt(Data_Index[i]);
            for (int i = 0; i < Read_Write_Data.Length; ++i)
                writer.putInt(Read_Write_Data[i]);
            for (int i = 0; i < SamplingTime_US.Length; ++i)
                writer.putInt(SamplingTime_US[i]);
            // Four single ints come just before the reserved block, 16 bytes in all.
            writer.putInt(EventOption);
            writer.putInt(Reserved1);
            writer.putInt(Reserved2);
            writer.putInt(Reserved3);
            for (int i = 0; i < Reserved4.Length; ++i)
                writer.putInt(Reserved4[i]);

            // Returns the array behind the buffer allocated above, so its length is the 964
            // requested there.
            return writer.array();
        }

        /// <summary>
        /// Reads back the layout serializeData writes, in the same order, so the buffer needs 964
        /// bytes from offset.
        /// </summary>
        public void DeserializeData(ByteBuffer buffer, int offset)
        {
            // After clear(), offset counts from the buffer start, not from the current position.
            buffer.clear();
            buffer.position(offset);
            // Reads 4 bytes first, matching the int written for INT_mode, before the per-channel
            // clock bytes.
            INT_mode = EnumUtil.HBL_INTRRUPT_MODE_valueOf(buffer.getInt());
            for (int i = 0; i < IIC_clk.Length; ++i)
            {
                // Reads each clock entry as a single byte, mirroring the one-byte-per-entry write.
                // Reading an int here would shift every later field.
                Byte b = buffer.get();
                IIC_clk[i] = EnumUtil.I2C_CLK_SPEED_valueOf(b);
            }

            TimeInterval_US = buffer.getInt();
            ReadWriteCount = buffer.getInt();
            AppEvnet = buffer.getInt();
            AppEventCount = buffer.getInt();
            // Fills the existing ChannelEnable array in place. Its length, 4, decides how many
            // bytes are consumed.
            buffer.get(ChannelEnable,0,ChannelEnable.Length);
            for (int i = 0; i < IIC_Ptype.Length; ++i)
            {
                Byte b = buffer.get();
                // Protocol types come back one byte each through EnumUtil, the same way the clock
                // speeds do.
                IIC_Ptype[i] = EnumUtil.I2C_PROTOCOL_TYPE_valueOf(b);
            }
            // Each int array consumes 4 bytes per entry into the array already held. The sizes set
            // at declaration therefore fix how far the position advances.
            for (int i = 0; i < IIC_Bnum.Length; ++i)
                IIC_Bnum[i] = buffer.getInt();
            for (int i = 0; i < SlaveAddr.Length; ++i)
                SlaveAddr[i] = buffer.getInt();
            // MultiCount and WordAddr are read as 4 and 32 raw bytes, in the order serializeData
            // wrote them.
            buffer.get(MultiCount,0,MultiCount.Length);
            buffer.get(WordAddr,0,WordAddr.Length);
            for (int i = 0; i < DataBitMask.Length; ++i)
                DataBitMask[i] = buffer.getInt();
            for (int i = 0; i < Setup_Write_Ptype.Length; ++i)
                Setup_Write_Ptype[i] = buffer.getInt();
            // These two byte tables sit between the Setup_Write_Ptype and Setup_Write_Data int
            // tables, as in the write order.
            buffer.get(Setup_Write_Bnum,0,Setup_Write_Bnum.Length);
            buffer.get(Setup_Write_WordAddr,0,Setup_Write_WordAddr.Length);
            for (int i = 0; i < Setup_Write_Data.Length; ++i)
                Setup_Write_Data[i] = buffer.getInt();
            for (int i = 0; i < Setup_Write_Delay.Length; ++i)
                Setup_Write_Delay[i] = buffer.getInt();
            for (int i = 0; i < Data_MaxSize.Length; ++i)
                Data_MaxSize[i] = buffer.getInt();
            for (int i = 0; i < Data.Length; ++i)
                Data[i] = buffer.getInt();
            for (int i = 0; i < DataTime.Length; ++i)
                DataTime[i] = buffer.getInt();
            for (int i = 0; i < Data_Index.Length; ++i)
                Data_Index[i] = buffer.getInt();
            for (int i = 0; i < Read_Write_Data.Length; ++i)
                Read_Write_Data[i] = buffer.getInt();
            for (int i = 0; i < SamplingTime_US.Length; ++i)
                SamplingTime_US[i] = buffer.getInt();
            // The closing single ints are read in the same order serializeData wrote them.
            EventOption = buffer.getInt();
            Reserved1 = buffer.getInt();
            Reserved2 = buffer.getInt();
            Reserved3 = buffer.getInt();

            // Last read of the record. It ends 964 bytes after offset.
            for (int i = 0; i < Reserved4.Length; ++i)
                Reserved4[i] = buffer.getInt();
        }

    }
}
