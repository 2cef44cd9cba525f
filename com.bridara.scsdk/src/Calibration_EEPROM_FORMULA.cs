/*
 * Holds factory and user calibration formulas, each a formula type plus 15 float coefficients, and
 * converts them to and from a 128-byte block. Each set takes 4 + 15 × 4 = 64 bytes, written
 * factory first, then user. DeserializeData reads in the same order serializeData writes, so the
 * two methods must change together.
 */
using System;
using com.bridara.scsdk;

namespace com.bridara.scsdk
{
    internal class Calibration_EEPROM_FORMULA
    {
        public const int CLASS_SIZE = 128;
        public CALIBRATION_FORMULA m_calctype_factory;
        public float[] m_cal_formula_factory;

        public CALIBRATION_FORMULA m_calctype_user;
        public float[] m_cal_formula_user;

        public Calibration_EEPROM_FORMULA()
        {
            m_cal_formula_factory = new float[15];
            m_cal_formula_user = new float[15];
        }
        /// <summary>
        /// Copies into the new arrays made by this(), so the copy shares no array with origin.
        /// </summary>
        public Calibration_EEPROM_FORMULA(Calibration_EEPROM_FORMULA origin) : this()
        {
            this.m_calctype_factory = origin.m_calctype_factory;
            this.m_calctype_user = origin.m_calctype_user;

            Array.Copy(origin.m_cal_formula_factory, 0, m_cal_formula_factory, 0, origin.m_cal_formula_factory.Length);
            Array.Copy(origin.m_cal_formula_user, 0, m_cal_formula_user, 0, origin.m_cal_formula_user.Length);
        }
        public byte[] serializeData()
        {
            com.bridara.common.ByteBuffer buffer = com.bridara.common.ByteBuffer.allocate(Calibration_EEPROM_FORMULA.CLASS_SIZE);

            buffer.putInt((int)m_calctype_factory);

            for (int i = 0; i < m_cal_formula_factory.Length; i++)
            {
                buffer.putFloat(m_cal_formula_factory[i]);
            }
            buffer.putInt((int)m_calctype_user);
            for (int i = 0; i < m_cal_formula_user.Length; i++)
            {
                buffer.putFloat(m_cal_formula_user[i]);
            }

            return buffer.array();
        }

        /// <summary>
        /// Consumes 128 bytes from the buffer's current position, factory set first, overwriting
        /// both coefficient arrays in place.
        /// </summary>
        public void DeserializeData(com.bridara.common.ByteBuffer buffer)
        {

            m_calctype_factory = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            for (int i = 0; i < m_cal_formula_factory.Length; i++)
            {
                m_cal_formula_factory[i] = buffer.getFloat();
            }

            m_calctype_user = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            for (int i = 0; i < m_cal_formula_user.Length; i++)
            {
                m_cal_formula_user[i] = buffer.getFloat();
            }
        }

        /// <summary>
        /// True only when the factory and user formula types are equal; the coefficient arrays are
        /// not compared.
        /// </summary>
        public bool hasUserCalibration()
        {
            return this.m_calctype_factory == this.m_calctype_user;
        }
    }
}
