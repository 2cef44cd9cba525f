/*
 * Holds a factory and a user calibration set for a sensor and converts them to and from a fixed
 * 128-byte block. Each set is a formula type written as a 4-byte int, seven 4-byte floats, eight
 * 2-byte shorts and 16 reserved bytes. That makes 4 + 28 + 16 + 16 = 64 bytes per set, so the two
 * sets fill CLASS_SIZE exactly. serializeData and DeserializeData walk the fields in the same
 * order, so a field change must be made in both methods and in CLASS_SIZE together.
 */
using System;
using com.bridara.scsdk;

namespace com.bridara.scsdk
{
    class Calibration_EEPROM
    {
        /// <summary>
        /// Buffer size for serializeData; it must equal the summed byte widths of every field
        /// written, currently 64 for each of the two sets.
        /// </summary>
        public const int CLASS_SIZE = 128;
        public CALIBRATION_FORMULA m_calctype_factory;
        public float[] m_cal_point_factory;
        public short[] m_cal_ad_data_factory;
        public byte[] m_reserved1;

        public CALIBRATION_FORMULA m_calctype_user;
        public float[] m_cal_point_user;
        public short[] m_cal_ad_data_user;
        public byte[] m_reserved2;

        public Calibration_EEPROM()
        {
            m_cal_point_factory = new float[7];
            m_cal_ad_data_factory = new short[8];
            m_reserved1 = new byte[16];

            m_cal_point_user = new float[7];
            m_cal_ad_data_user = new short[8];
            m_reserved2 = new byte[16];
        }
        /// <summary>
        /// Copies into the fresh arrays made by this(), so the copy shares no array with origin;
        /// origin's arrays must be no longer than 7, 8 and 16 elements or Array.Copy throws.
        /// </summary>
        public Calibration_EEPROM(Calibration_EEPROM origin) : this()
        {
            this.m_calctype_factory = origin.m_calctype_factory;
            Array.Copy(origin.m_cal_point_factory, 0, m_cal_point_factory, 0, origin.m_cal_point_factory.Length);
            Array.Copy(origin.m_cal_ad_data_factory, 0, m_cal_ad_data_factory, 0, origin.m_cal_ad_data_factory.Length);
            Array.Copy(origin.m_reserved1, 0, m_reserved1, 0, origin.m_reserved1.Length);

            this.m_calctype_user = origin.m_calctype_user;
            Array.Copy(origin.m_cal_point_user, 0, m_cal_point_user, 0, origin.m_cal_point_user.Length);
            Array.Copy(origin.m_cal_ad_data_user, 0, m_cal_ad_data_user, 0, origin.m_cal_ad_data_user.Length);
            Array.Copy(origin.m_reserved2, 0, m_reserved2, 0, origin.m_reserved2.Length);
        }

        /// <summary>
        /// Writes the factory set, then the user set, with each enum written as its int value so
        /// DeserializeData can map it back.
        /// </summary>
        public byte[] serializeData()
        {
            com.bridara.common.ByteBuffer buffer = com.bridara.common.ByteBuffer.allocate(Calibration_EEPROM.CLASS_SIZE);

            buffer.putInt((int)m_calctype_factory);
            for (int i = 0; i < m_cal_point_factory.Length; i++)
            {
                buffer.putFloat(m_cal_point_factory[i]);
            }
            for (int i = 0; i < m_cal_ad_data_factory.Length; i++)
            {
                buffer.putShort(m_cal_ad_data_factory[i]);
            }
            buffer.put(m_reserved1, 0, m_reserved1.Length);


            buffer.putInt((int)m_calctype_user);
            for (int i = 0; i < m_cal_point_user.Length; i++)
            {
                buffer.putFloat(m_cal_point_user[i]);
            }
            for (int i = 0; i < m_cal_ad_data_user.Length; i++)
            {
                buffer.putShort(m_cal_ad_data_user[i]);
            }
            buffer.put(m_reserved2, 0, m_reserved2.Length);

            return buffer.array();
        }

        /// <summary>
        /// Reads 128 bytes from the buffer's current position in the exact order serializeData
        /// wrote them, overwriting every field in place; the arrays keep their existing lengths,
        /// and those lengths decide how many values are read.
        /// </summary>
        public void DeserializeData(com.bridara.common.ByteBuffer buffer)
        {

            m_calctype_factory = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            for (int i = 0; i < m_cal_point_factory.Length; i++)
            {
                m_cal_point_factory[i] = buffer.getFloat();
            }
            for (int i = 0; i < m_cal_ad_data_factory.Length; i++)
            {
                m_cal_ad_data_factory[i] = buffer.getShort();
            }
            buffer.get(m_reserved1, 0, m_reserved1.Length);

            m_calctype_user = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            for (int i = 0; i < m_cal_point_user.Length; i++)
            {
                m_cal_point_user[i] = buffer.getFloat();
            }
            for (int i = 0; i < m_cal_ad_data_user.Length; i++)
            {
                m_cal_ad_data_user[i] = buffer.getShort();
            }

            buffer.get(m_reserved2, 0, m_reserved2.Length);
        }
    }
}
