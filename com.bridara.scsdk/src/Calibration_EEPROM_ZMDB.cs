/*
 * Holds one 128-byte calibration record made of two matching halves: a factory set at bytes 0–63
 * and a user set at bytes 64–127. Each half has a formula value, two zero levels, positive and
 * negative gain and offset for two channels, and reserved bytes. serializeData writes every field
 * into a new buffer of CLASS_SIZE bytes, and DeserializeData reads them back from a caller's
 * ByteBuffer, so the two methods must list the fields in the same order. The constructor sizes the
 * reserved arrays that both methods and the copy constructor depend on, and hasUserCalibration
 * compares the two formula values.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    class Calibration_EEPROM_ZMDB
    {

        /// <summary>
        /// Equals both halves added together: 4 + 2 + 2 + 8×4 + 3×2 + 1 + 1 + 16 = 64 bytes per
        /// half, using the sizes noted beside the fields, so adding or resizing a field means
        /// changing this value and both serialize methods.
        /// </summary>
        public const int CLASS_SIZE = 128;//도합바이트

        /// <summary>
        /// Offsets within the factory half: formula at 0, zero levels at 4 and 6, the eight floats
        /// at 8–39, reserved1 to reserved3 at 40, 42 and 44, reserved4 and reserved5 at 46 and 47,
        /// and reserved6 at 48–63.
        /// </summary>
        public CALIBRATION_FORMULA m_calctype_factory;//4
        public short m_Zmdzerolevel;//2
        public short m_Aizerolevel;//2
        public float m_Zmdpositivegain;//float
        public float m_Zmdpositiveoffset;
        public float m_Zmdnegativegain;
        public float m_Zmdnegativeoffset;
        public float m_Aipositivegain;
        public float m_Aipositiveoffset;
        public float m_Ainegativegain;
        public float m_Ainegativeoffset;
        /// <summary>
        /// Reserved bytes are kept as they were read, so calling DeserializeData and then
        /// serializeData writes them back unchanged.
        /// </summary>
        public byte[] m_reserved1;//short
        public byte[] m_reserved2;
        public byte[] m_reserved3;
        public byte m_reserved4;//byte
        public byte m_reserved5;
        public byte[] m_reserved6;//byte 16

        //사용자가 보정한 파라메터

        public CALIBRATION_FORMULA m_calctype_user;//4
        /// <summary>
        /// The user half repeats the factory layout 64 bytes further on; for example,
        /// m_Zmdzerolevel_user sits at byte 68 and m_reserved12 at 112–127.
        /// </summary>
        public short m_Zmdzerolevel_user;//2
        public short m_Aizerolevel_user;//2
        public float m_Zmdpositivegain_user;//float
        public float m_Zmdpositiveoffset_user;
        public float m_Zmdnegativegain_user;
        public float m_Zmdnegativeoffset_user;
        public float m_Aipositivegain_user;
        public float m_Aipositiveoffset_user;
        public float m_Ainegativegain_user;
        public float m_Ainegativeoffset_user;
        public byte[] m_reserved7;//short
        public byte[] m_reserved8;
        public byte[] m_reserved9;
        public byte m_reserved10;//byte
        public byte m_reserved11;
        public byte[] m_reserved12;//byte

        //-------------------------contructor--------------------------
        public Calibration_EEPROM_ZMDB()
        {
            // These lengths fix the layout, because serializeData writes exactly Length bytes per
            // array and DeserializeData fills exactly Length bytes, giving 2, 2, 2 and 16 bytes in
            // each half.
            m_reserved1 = new byte[2];
            m_reserved2 = new byte[2];
            m_reserved3 = new byte[2];
            m_reserved6 = new byte[16];

            m_reserved7 = new byte[2];
            m_reserved8 = new byte[2];
            m_reserved9 = new byte[2];
            m_reserved12 = new byte[16];

        }
        //-------------------------copy constructor----------------------
        public Calibration_EEPROM_ZMDB(Calibration_EEPROM_ZMDB origin)
            : this()
        {
            this.m_calctype_factory = origin.m_calctype_factory;
            this.m_Zmdzerolevel = origin.m_Zmdzerolevel;

            this.m_Aizerolevel = origin.m_Aizerolevel;
            this.m_Zmdpositivegain = origin.m_Zmdpositivegain;
            this.m_Zmdpositiveoffset = origin.m_Zmdpositiveoffset;
            this.m_Zmdnegativegain = origin.m_Zmdnegativegain;
            this.m_Zmdnegativeoffset = origin.m_Zmdnegativeoffset;
            this.m_Aipositivegain = origin.m_Aipositivegain;
            this.m_Aipositiveoffset = origin.m_Aipositiveoffset;
            this.m_Ainegativegain = origin.m_Ainegativegain;
            this.m_Ainegativeoffset = origin.m_Ainegativeoffset;

            // this() has already allocated fresh arrays, so the reserved bytes are copied into
            // them rather than shared with origin. Each copy uses origin's length, which must not
            // be larger than the new array's length.
            Array.Copy(origin.m_reserved1, 0, this.m_reserved1, 0, origin.m_reserved1.Length);
            Array.Copy(origin.m_reserved2, 0, this.m_reserved2, 0, origin.m_reserved2.Length);
            Array.Copy(origin.m_reserved3, 0, this.m_reserved3, 0, origin.m_reserved3.Length);

            this.m_reserved4 = origin.m_reserved4;
            this.m_reserved5 = origin.m_reserved5;

            Array.Copy(origin.m_reserved6, 0, this.m_reserved6, 0, origin.m_reserved6.Length);

            //사용자가 보정한 파라메터
            this.m_calctype_user = origin.m_calctype_user;
            this.m_Zmdzerolevel_user = origin.m_Zmdzerolevel_user;

            this.m_Aizerolevel_user = origin.m_Aizerolevel_user;
            this.m_Zmdpositivegain_user = origin.m_Zmdpositivegain_user;
            this.m_Zmdpositiveoffset_user = origin.m_Zmdpositiveoffset_user;
            this.m_Zmdnegativegain_user = origin.m_Zmdnegativegain_user;
            this.m_Zmdnegativeoffset_user = origin.m_Zmdnegativeoffset_user;
            this.m_Aipositivegain_user = origin.m_Aipositivegain_user;
            this.m_Aipositiveoffset_user = origin.m_Aipositiveoffset_user;
            this.m_Ainegativegain_user = origin.m_Ainegativegain_user;
            this.m_Ainegativeoffset_user = origin.m_Ainegativeoffset_user;

            Array.Copy(origin.m_reserved7, 0, this.m_reserved7, 0, origin.m_reserved7.Length);
            Array.Copy(origin.m_reserved8, 0, this.m_reserved8, 0, origin.m_reserved8.Length);
            Array.Copy(origin.m_reserved9, 0, this.m_reserved9, 0, origin.m_reserved9.Length);

            this.m_reserved10 = origin.m_reserved10;
            this.m_reserved11 = origin.m_reserved11;

            Array.Copy(origin.m_reserved12, 0, this.m_reserved12, 0, origin.m_reserved12.Length);
        }

        //----------------------------serialize function()-------------------
        public byte[] serializeData()
        {
            ByteBuffer buffer = ByteBuffer.allocate(CLASS_SIZE);

            // The enum is stored as its int value, and DeserializeData turns it back into a
            // formula through EnumUtil.CALIBRATION_FORMULA_valueOf.
            buffer.putInt((int)m_calctype_factory);
            buffer.putShort(m_Zmdzerolevel);
            buffer.putShort(m_Aizerolevel);
            buffer.putFloat(m_Zmdpositivegain);
            buffer.putFloat(m_Zmdpositiveoffset);
            buffer.putFloat(m_Zmdnegativegain);
            buffer.putFloat(m_Zmdnegativeoffset);
            buffer.putFloat(m_Aipositivegain);
            buffer.putFloat(m_Aipositiveoffset);
            buffer.putFloat(m_Ainegativegain);
            buffer.putFloat(m_Ainegativeoffset);

            buffer.put(m_reserved1, 0, m_reserved1.Length);
            buffer.put(m_reserved2, 0, m_reserved2.Length);
            buffer.put(m_reserved3, 0, m_reserved3.Length);
            buffer.put(m_reserved4);
            buffer.put(m_reserved5);
            buffer.put(m_reserved6, 0, m_reserved6.Length);

            //사용자가 보정한 파라메터
            buffer.putInt((int)m_calctype_user);
            // The user half starts here, at byte 64, right after the factory half's 16 reserved
            // bytes.
            buffer.putShort(m_Zmdzerolevel_user);
            buffer.putShort(m_Aizerolevel_user);
            buffer.putFloat(m_Zmdpositivegain_user);
            buffer.putFloat(m_Zmdpositiveoffset_user);
            buffer.putFloat(m_Zmdnegativegain_user);
            buffer.putFloat(m_Zmdnegativeoffset_user);
            buffer.putFloat(m_Aipositivegain_user);
            buffer.putFloat(m_Aipositiveoffset_user);
            buffer.putFloat(m_Ainegativegain_user);
            buffer.putFloat(m_Ainegativeoffset_user);

            buffer.put(m_reserved7, 0, m_reserved7.Length);
            buffer.put(m_reserved8, 0, m_reserved8.Length);
            buffer.put(m_reserved9, 0, m_reserved9.Length);
            buffer.put(m_reserved10);
            buffer.put(m_reserved11);
            buffer.put(m_reserved12, 0, m_reserved12.Length);

            return buffer.array();
        }

        /// <summary>
        /// Reads in the same order serializeData writes, starting wherever the buffer is currently
        /// positioned, so the caller must place it at the start of the record. Existing reserved
        /// arrays are reused, so their lengths decide how many bytes are read.
        /// </summary>
        public void DeserializeData(ByteBuffer buffer)
        {
            m_calctype_factory = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            m_Zmdzerolevel = buffer.getShort();
            m_Aizerolevel = buffer.getShort();
            m_Zmdpositivegain = buffer.getFloat();
            m_Zmdpositiveoffset = buffer.getFloat();
            m_Zmdnegativegain = buffer.getFloat();
            m_Zmdnegativeoffset = buffer.getFloat();
            m_Aipositivegain = buffer.getFloat();
            m_Aipositiveoffset = buffer.getFloat();
            m_Ainegativegain = buffer.getFloat();
            m_Ainegativeoffset = buffer.getFloat();

            buffer.get(m_reserved1, 0, m_reserved1.Length);
            buffer.get(m_reserved2, 0, m_reserved2.Length);
            buffer.get(m_reserved3, 0, m_reserved3.Length);
            m_reserved4 = buffer.get();
            m_reserved5 = buffer.get();
            buffer.get(m_reserved6, 0, m_reserved6.Length);

            //사용자가 보정한 파라메터
            m_calctype_user = EnumUtil.CALIBRATION_FORMULA_valueOf(buffer.getInt());
            m_Zmdzerolevel_user = buffer.getShort();
            m_Aizerolevel_user = buffer.getShort();
            m_Zmdpositivegain_user = buffer.getFloat();
            m_Zmdpositiveoffset_user = buffer.getFloat();
            m_Zmdnegativegain_user = buffer.getFloat();
            m_Zmdnegativeoffset_user = buffer.getFloat();
            m_Aipositivegain_user = buffer.getFloat();
            m_Aipositiveoffset_user = buffer.getFloat();
            m_Ainegativegain_user = buffer.getFloat();
            m_Ainegativeoffset_user = buffer.getFloat();

            buffer.get(m_reserved7, 0, m_reserved7.Length);
            buffer.get(m_reserved8, 0, m_reserved8.Length);
            buffer.get(m_reserved9, 0, m_reserved9.Length);
            m_reserved10 = buffer.get();
            m_reserved11 = buffer.get();
            buffer.get(m_reserved12, 0, m_reserved12.Length);
        }

        //사용자의 보정파라메터가 존재하는지 검사
        public  bool hasUserCalibration()
        {
            // Returns true only when the factory and user formula values are equal; none of the
            // other user fields are compared.
            return this.m_calctype_factory == m_calctype_user;
        }
    }
}
