using System;
namespace com.bridara.scsdk {

#pragma warning disable 1591


    /// <summary>
    /// Raw data formats a sensor reports. Members are plain numbers, so renumbering one changes the
    /// meaning of any value stored or exchanged as an int. Groups start at 1, 10, 20, 30, 102 and
    /// 110, and a new code needs an unused number.
    /// </summary>
    public enum SENSOR_DATA_TYPE
    {
        SC_DTYPE_NONE = 0,

        /// <summary>
        /// Signed codes 1-3 and unsigned codes 4-6 cover the same widths of 1, 2 and 4 bytes. Each
        /// unsigned code is therefore its signed code plus 3: INT16 is 2 and UINT16 is 5.
        /// </summary>
        SC_DTYPE_INT8 = 1, // signed byte, 1 byte data type
        SC_DTYPE_INT16 = 2, // signed short, 2 byte data type
        SC_DTYPE_INT32 = 3, // signed int, 4 byte data type
        SC_DTYPE_UINT8 = 4, // unsigned byte, 1 byte data type
        SC_DTYPE_UINT16 = 5, // unsigned short, 2 byte data type
        SC_DTYPE_UINT32 = 6, // unsigned int, 4 byte data type

        SC_DTYPE_FLOAT = 10, // float, 4 byte data type, kType calibration and value

        // special data type
        SC_DTYPE_USER_DEFINE = 20,
        SC_DTYPE_AIRTEMP_INNER = 30,
        SC_DTYPE_HUMIDITY_INNER = 31,
        SC_DTYPE_LIGHT_INNER = 32,


        /// <summary>
        /// Byte-swap forms read the two bytes in the opposite order from the plain 16-bit forms.
        /// For the same bytes, where one order gives 0x1234 the other gives 0x3412.
        /// </summary>
        SC_DTYPE_INT16_BYTESWAP = 102, // signed short 16bit byte swap PH
        SC_DTYPE_UINT16_BYTESWAP = 103, // unsigned short 16bit byte swap PH

        SC_DTYPE_U32_DIV_INT16 = 110, // encoder

        SC_DTYPE_UINT10_BYTESWAP = 111,

        SC_DTYPE_UINT32_WEATHER = 112, // windvane

        SC_DTYPE_INT32_DIGITAL_PHOTOGATE = 113, // digital photogate
        SC_DTYPE_INT32_DIGITAL_PHOTOGATE_ADC = 114, // digital mini photogate  기준되는 24M에  맞게 변환

        SC_DTYPE_SMBL_ZMD_UINT14 = 115, // zero mathmatics force type b, 최하위 비트에 1비트, sign:2비트, digit:8비트, U:2, S:0, D:2,

        SC_DTYPE_UINT32_HUMIDITY_HDC1000 = 116, //humidity HDC1000 타입 계산식 변경됨. 사용자 보정 계산식과 동일하게 동작.
        SC_DTYPE_U32_DIV_INT16_DUST = 117, //미세먼지 센서에 추가됨.센서 id : 42500
    }


    /// <summary>
    /// Where a sensor's calibration comes from. The first three codes are small, while the K-type,
    /// EEPROM and zero-adjust kinds sit at 100, 200 and 300.
    /// </summary>
    public enum SENSOR_CAL_TYPE
    {
        CAL_TYPE_NONE = 0, // none

        CAL_TYPE_CODE_DEFINE = 1, // 센서 코드 정의에 의한 보정계수 계산 단계  2010.09.25 (안정화 되면 회사 정책에 따라 (KTYPE, SMBL, QMBL) 범위에서 PDF KTYPE 계산 타입 으로 변경 함.
        CAL_TYPE_FUNC_DEFINE = 2,

        CAL_TYPE_KTYPE = 100, // 절대값  0 ~ 65536  사용 기기 프로브 200, 201, 202, 203, 300, 301, 302

        CAL_TYPE_EEPROM = 200, // 센서 ID calibration (내부 eeprom에 보정이 들어 있다고 정의, 예 K_EEP_TEMP, K_EEP_DEW,...)

        CAL_TYPE_ZMD = 300, // 0점 조정 센서 type
    }



    /// <summary>
    /// Calibration functions, grouped by hundreds:
    /// </summary>
    public enum SENSOR_CAL_FUNCS : int
    {
        /// <summary>
        /// 보정 계산식 없음
        /// </summary>
        CAL_FUNC_NONE = 0,
        /// <summary>
        /// y = mx + b
        /// </summary>
        CAL_FUNC_POLYNOMIAL_1 = 1,
        /// <summary>
        ///y = Ax2 + Bx + C
        /// </summary>
        CAL_FUNC_POLYNOMIAL_2 = 2,
        /// <summary>
        /// y = Dx3 + Ex2 + Fx + G
        /// </summary>
        CAL_FUNC_POLYNOMIAL_3 = 3,
        /// <summary>
        /// y = Hx4 + Ix3 + Jx2 + Kx + L
        /// </summary>
        CAL_FUNC_POLYNOMIAL_4 = 4,
        /// <summary>
        /// y = Mx5 + Nx4 + Ox3 + Px2 + Qx + R
        /// </summary>
        CAL_FUNC_POLYNOMIAL_5 = 5,
        /// <summary>
        /// y = (x - 절편u) / m
        /// </summary>
        CAL_FUNC_POLYNOMIAL_1_INVERSE = 6,

        CAL_FUNC_POWER = 10,

        /// <summary>
        /// humidity_value : y = 620.5x - 37172.8, dewpoint_value : y = (x - 절편u) / multi. 단위 Celcious
        /// </summary>
        CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_C = 100,
        /// <summary>
        /// humidity_value : y = 620.5x - 37172.8, dewpoint_value : y = (x - 절편u) / multi. 단위 Fahrenheit
        /// </summary>
        CAL_FUNC_KTYPE_HUMIDITY_DEWPOINT_F = 101,

        /// <summary>
        /// humidity_value : y = Bx2 + Cx + D(구형), y = m * x + c
        /// </summary>
        CAL_FUNC_CTYPE_HUMIDITY_HDC1000_C = 105,
        /// <summary>
        /// Fahrenheit twin of 105. C and F pairs here differ by one, as in 100/101, 110/111 and
        /// 150/151.
        /// </summary>
        CAL_FUNC_CTYPE_HUMIDITY_HDC1000_F = 106,

        /// <summary>
        /// y = mx + c
        /// </summary>
        CAL_FUNC_BAROMETER_C = 110,
        /// <summary>
        /// y = mx + c
        /// </summary>
        CAL_FUNC_BAROMETER_F = 111,

        CAL_FUNC_COLOR_COUNT = 120,
        CAL_FUNC_COLOR_NORM = 121,

        /// <summary>
        /// The last digit picks the unit: 0 Celsius, 1 Fahrenheit, 2 Kelvin. The 140 group follows
        /// the same rule.
        /// </summary>
        CAL_FUNC_SMARTTEMPERATURE_C = 130,
        CAL_FUNC_SMARTTEMPERATURE_F = 131,
        CAL_FUNC_SMARTTEMPERATURE_K = 132,

        CAL_FUNC_K_TEMPERATURE_C = 140,
        CAL_FUNC_K_TEMPERATURE_F = 141,
        CAL_FUNC_K_TEMPERATURE_K = 142,

        /// <summary>
        ///y = 625.51x - 32916.12
        /// </summary>
        CAL_FUNC_KTYPE_WEATHER_C = 150,
        /// <summary>
        /// y = 347.533x - 29555.9328
        /// </summary>
        CAL_FUNC_KTYPE_WEATHER_F = 151,

        /// <summary>
        /// y = mx + c
        /// </summary>
        CAL_FUNC_KTYPE_1POINT = 200,
        /// <summary>
        /// y = m * ((x - 계수a) / 계수b)  = 계수b * ((x - 계수a) / 계수b)
        /// </summary>
        CAL_FUNC_KTYPE_2POINT = 201,
        /// <summary>
        /// 2차 y = ax2 + bx + c
        /// </summary>
        CAL_FUNC_KTYPE_3POINT = 202,
        /// <summary>
        /// 3차 y = ax3 + bx2 + cx + d
        /// </summary>
        CAL_FUNC_KTYPE_4POINT = 203,
        /// <summary>
        /// 4차 y = ax4+ bx3 + cx2 + dx + e
        /// </summary>
        CAL_FUNC_KTYPE_5POINT = 204,
        /// <summary>
        /// multi = 2, y = ax5 +bx4 + cx3 + dx2 + ex + f
        /// </summary>
        CAL_FUNC_KTYPE_6POINT = 205,
        /// <summary>
        /// multi = 3, y = ax6 +bx5 + cx4 + dx3 + ex2 + fx + g
        /// </summary>
        CAL_FUNC_KTYPE_7POINT = 206,

        /// <summary>
        /// y = (x - 계수b) / 계수a
        /// </summary>
        CAL_FUNC_KTYPE_2POINT_INVERSE = 207,

        /// <summary>
        /// m * ((x - a) / b) = b * ((x - a) / b), myRangeType == 1 : (x - a) / b,  myRangeType == 2 : (((x - a) / b) / 475)
        /// </summary>
        CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF = 208,
        /// <summary>
        /// 10bit division // y = (x - 절편u) * 계수a  = (x - 절편u) / 계수b
        /// </summary>
        CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF_INVERSE = 209,

        CAL_FUNC_KTYPE_2POINT_FOR_PRESSURE = 250,

        /// <summary>
        /// photogate_velocity_c : 포토게이트 센서의 거리 측정값을 속도 값으로 변환 함수1
        /// </summary>
        CAL_FUNC_PHOTOGATE_VELOCITY = 300,

        /// <summary>
        /// dropcount_value =  (unsinged byte)변환 함수1, dropcount_velocity =  4*  dropcount_vlaue  변환 함수2로 사용 됨. 줄방
        /// </summary>
        CAL_FUNC_PHOTOGATE_DROPCOUNT = 301,

        /// <summary>
        /// dropcount_value =  (unsinged byte)변환 함수1, dropcount_velocity =  4*  dropcount_vlaue  변환 함수2
        /// </summary>
        CAL_FUNC_DIGITAL_PHOTOGATE_DROPCOUNT = 310,
        /// <summary>
        /// Declared before 311 but numbered 312. Only the number counts, so position in the list
        /// carries no meaning.
        /// </summary>
        CAL_FUNC_DIGITAL_WL_DROPCOUNT = 312,

        /// <summary>
        /// x = 24 * 거리(cm). 디지털 포토게이트용
        /// </summary>
        CAL_FUNC_DIGITAL_PHOTOGATE_VELOCITY = 311,

        /// <summary>
        /// pivot 타이머 한개에 걸린 시간
        /// </summary>
        CAL_FUNC_QUSB_PHOTOGATE_TIME = 320,

        /// <summary>
        /// dropcount 카운트 갯수
        /// </summary>
        CAL_FUNC_QUSB_PHOTOGATE_DROPCOUNT = 321,

        /// <summary>
        /// 이동 시간에 대 한 포토게이트 속도
        /// </summary>
        CAL_FUNC_QUSB_PHOTOGATE_VELOCITY = 322,

        /// <summary>
        /// value >= 2048 ? -1 : 0
        /// </summary>
        CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL = 401,
        /// <summary>
        /// value -= 2048
        /// </summary>
        CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_ANALOG = 402,
        /// <summary>
        /// value <= 2048 ? -1 : 0
        /// </summary>
        CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL_INVERSE = 403,

        /// <summary>
        /// y = (60 / 18.2202(pqrst)) * x
        /// </summary>
        CAL_FUNC_HERTRATE_SIG_TO_BPM = 410,
        /// <summary>
        /// lat = (((360000000 * (데이터 + coef))/ 4294967296.0f) - 180)
        /// </summary>
        CAL_FUNC_GPS_ADUST = 420,

        /// <summary>
        /// y = 3.6 * x - 180, 0.0kp/h 일때, 초기값 = 187.88 , 3.6 * x - 187.88
        /// </summary>
        CAL_FUNC_KTYPE_WIND_VANE = 501,
        /// <summary>
        /// y = 3.6 * mx
        /// </summary>
        CAL_FUNC_KTYPE_WIND_SPEED = 502,
        /// <summary>
        /// (((((x - 1279.41) * (728 / 0xFF) )/ 49.61)) - 65.12) / 1.256 * 100.0
        /// </summary>
        CAL_FUNC_SOIL_MOISTURE_PVWC = 503,
        /// <summary>
        /// ((((x - 1279.41) * (728 / 0xFF) ) / 49.61)) - 65.12
        /// </summary>
        CAL_FUNC_SOIL_MOISTURE_VWC = 504,

        /// <summary>
        /// y = (x - a) / b * 0.4448f
        /// </summary>
        CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF = 510,
        /// <summary>
        /// x = y * b / 0.4448f + a, b < 0 이므로 y = (a - x) / abs(b) * 0.4448f로 들어오며, x = (abs(x) * abs(b)) / 0.4448f + a
        /// </summary>
        CAL_FUNC_ZFORCE_TYPEB_NEWTONS_TO_KGF_INVERSE = 511,

        /// <summary>
        /// y = (x - a) / b
        /// </summary>
        CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF = 512,
        /// <summary>
        /// x = y * b + a, b < 0 이므로 y = (a - x) / abs(b) 로 들어오며, x = (abs(x) * abs(b)) + a
        /// </summary>
        CAL_FUNC_ZFORCE_TYPEA_NEWTONS_TO_KGF_INVERSE = 513,

        /// <summary>
        /// y = ((x - 0.5) * (50/1024) / 1.0766) : A 단위 변환
        /// </summary>
        CAL_FUNC_ZCURRENT_A_TO_MA = 520,
        /// <summary>
        /// y = (((x - 0.5) * 5 / 1024 / 1.0) * 2.5 - 1.25) * 1000 : V 단위 변환
        /// </summary>
        CAL_FUNC_ZCURRENT_V_TO_MV = 521,

        // SmartLinker2 Inner Function
        /// <summary>
        /// y = x - 655.36, Geomagnetism Temperature Range : -327.68 ~ 327.67 C
        /// </summary>
        CAL_FUNC_GEO_MAGNETIC_INNER = 601,
        /// <summary>
        /// Inner-sensor functions use the 600s. By the 601 formula, x = 700.00 gives 44.64.
        /// </summary>
        CAL_FUNC_GEOMEGNETIC_3110 = 602,
    }



    /// <summary>
    /// The C, K and Z kinds each have an EEPROM variant one above them, e.g. K_TYPE 3 and
    /// K_EEPROM_TYPE 4.
    /// </summary>
    public enum SENSOR_TYPE
    {
        NO_TYPE = 0,

        C_TYPE = 1,
        C_EEPROM_TYPE = 2,

        K_TYPE = 3,
        K_EEPROM_TYPE = 4,

        Z_TYPE = 5,
        Z_EEPROM_TYPE = 6,

        EEPROM_TYPE = 7,

        /// <summary>
        /// One past EEPROM_TYPE, so it can bound a loop over types 0-7 or size an array for them.
        /// </summary>
        TYPE_MAX = 8
    }

    /// <summary>
    /// Command bytes for photogate timing requests.
    /// </summary>
    public enum SMBL_PHOTOGATE_MTREQUEST_COMMAND
    {
        DPC_START_CMD_RESET = 17,

        DPC_TIME_T1_LOW = 128,
        DPC_TIME_T2_HIGH = 129,
        DPC_TIME_T3_LOW_AND_HIGH = 130,

        /// <summary>
        /// Fence timings run without gaps, so FENCE_Tn equals 144 + n: T1 is 145, T7 is 151 and T10
        /// is 154.
        /// </summary>
        DPC_TIME_FENCE_T1 = 145,
        DPC_TIME_FENCE_T2 = 146,
        DPC_TIME_FENCE_T3 = 147,
        DPC_TIME_FENCE_T4 = 148,
        DPC_TIME_FENCE_T5 = 149,
        DPC_TIME_FENCE_T6 = 150,
        DPC_TIME_FENCE_T7 = 151,
        DPC_TIME_FENCE_T8 = 152,
        DPC_TIME_FENCE_T9 = 153,
        DPC_TIME_FENCE_T10 = 154,

        DPC_PENDULUM_TIME_T2 = 178
    }

    public enum SMBL_SETUP_TYPE
    {
        /// <summary>
        /// Takes its value from I2C_PROTOCOL_TYPE, so it equals 0x83 (131) only while that member
        /// does.
        /// </summary>
        SETUP_TYPE_WRITE_ADDRESS_PLUS_DATA = (int)I2C_PROTOCOL_TYPE.SCC_WRITE_ADDRESS_PLUS_DATA,
        /// <summary>
        /// -1 is allowed because this enum keeps the default int base. A byte base, as in
        /// I2C_PROTOCOL_TYPE, would reject it.
        /// </summary>
        SETUP_TYPE_NONE = -1
    }

    /// <summary>
    /// Modes cluster by high nibble: 0x00-0x06, 0x10-0x11, 0x20-0x23, 0x30-0x3F and 0x40.
    /// </summary>
    public enum HBL_INTRRUPT_MODE
    {
        HBL_ONESHOT = 0x00,
        HBL_POLLING = 0x01,
        HBL_INTERRUPT = 0x02, // freelinker2, laser p, d type
        HBL_POLLING_PHOTOGATE = 0x03,
        HBL_POLLING_PHOTOGATE_EVENT_START = 0x04,
        HBL_POLLING_SOUND = 0x05,
        HBL_POLLING_SOUND_EVENT_STOP = 0x06,
        HBL_INTERRUPT_REALTIME = 0x10,
        HBL_INTERRUPT_MULTI_SAMPLING = 0x11, // 사운드, 가스압력(f)
        HBL_POLLING_ADC = 0x20,
        HBL_POLLING_ADC_KEY_STOP = 0x21,
        HBL_NTERRUPT_ADC = 0x22,
        HBL_NTERRUPT_ADC_TRIGGER = 0x23,
        HBL_POLLING_PHOTOGATE_EVENT = 0x30,
        HBL_POLLING_PHOTOGATE_EVENT_RIGING = 0x31,
        HBL_POLLING_PHOTOGATE_EVENT_FALLING = 0x32,
        HBL_POLLING_PHOTOGATE_EVENT_BATH = 0x33,
        /// <summary>
        /// Top of the 0x30-0x3F photogate event block. Codes 0x34 to 0x3E have no name.
        /// </summary>
        HBL_POLLING_PHOTOGATE_EVENT_MAX = 0x3f,
        HBL_INTERRUPT_PHOTOGATE_EVENT = 0x40
    }




    public enum PHOTOGATE_MODE
    {
        PHOTOGATE_MODE_NONE = 0, PHOTOGATE_MODE_TIME = 1, PHOTOGATE_MODE_DROPCOUNT = 2
    }


    /// <summary>
    /// Values run 0 to 9 with no gaps, ten sensors in all.
    /// </summary>
    public enum SMART_LINKER2_INNER_SENSORS
    {
        INNER_AIRTEMP = 0,
        INNER_HUMIDITY = 1,
        INNER_BAROMETOR = 2,
        INNER_TRIACC = 3,
        INNER_GEOMAG = 4,
        INNER_COLOR = 5,
        INNER_LIGHT = 6,
        INNER_UV = 7,
        INNER_HERTRATE = 8,
        INNER_GPS = 9
    }

    /// <summary>
    /// Byte-based, so every code fits in one byte. Each SCC form is its plain form with the 0x80
    /// bit set: WRITE_ADDRESS_PLUS_DATA 0x03 becomes 0x83.
    /// </summary>
    public enum I2C_PROTOCOL_TYPE : byte
    {
        READ_ADDRESS_DATA = 0x00,
        READ_NOADDRESS_DATA = 0x01,
        WRITE_ADDRESS_AND_DATA = 0x02,
        WRITE_ADDRESS_PLUS_DATA = 0x03,
        WRITE_NOADDRESS_DATA = 0x04,

        SCC_READ_ADDRESS_DATA = 0x80,
        SCC_READ_NOADDRESS_DATA = 0x81,
        SCC_WRITE_ADDRESS_AND_DATA = 0x82,
        SCC_WRITE_ADDRESS_PLUS_DATA = 0x83,
        SCC_WRITE_NOADDRESS_DATA = 0x84,
        SCC_KTYPE_READ_REG_DATA = 0x90,
        SCC_KTYPE_WRITE_REG_DATA = 0x91,

        READ_ADC_DATA = 0xA0,

        READ_PHOTOGATE_TIME_DATA = 0xB0,

        SCC_FILTER_AVG = 0xF1,
        MBL_I2C_TYPE_7_8_NACK = READ_ADDRESS_DATA,

        /// <summary>
        /// 0xFF is the largest value a byte holds, so no code can lie above it.
        /// </summary>
        PTYPE_MAX = 0xFF
    }

    /// <summary>
    /// 0x01 to 0x04 give the number of bytes read. 0x00 does not mean zero bytes; it names a 32-bit
    /// read without byte swap.
    /// </summary>
    public enum IIC_READ_BYTE_NUM : byte
    {
        DATA32_NOBYTESWAP = 0x00,
        IIC_DATA8 = 0x01,
        IIC_DATA16 = 0x02,
        IIC_DATA24 = 0x03,
        IIC_DATA32 = 0x04
    }


    /// <summary>
    /// From code 0x05 upward each step adds 15 kHz, so kHz = 110 + 15 × (code - 5). For example,
    /// 0x1F gives 500 and 0x21 gives 530. Below 0x05 the steps from 50 kHz are 15, 15, 20 and 10.
    /// </summary>
    public enum I2C_CLK_SPEED : byte
    {
        IIC_CLK_MINKHZ = 0x00,
        IIC_CLK_50KHZ = 0x01,
        IIC_CLK_65KHZ = 0x02,
        IIC_CLK_80KHZ = 0x03,
        IIC_CLK_100KHZ = 0x04,
        IIC_CLK_110KHZ = 0x05,
        IIC_CLK_125KHZ = 0x06,
        IIC_CLK_140KHZ = 0x07,
        IIC_CLK_155KHZ = 0x08,
        IIC_CLK_170KHZ = 0x09,
        IIC_CLK_185KHZ = 0x0A,
        IIC_CLK_200KHZ = 0x0B,
        IIC_CLK_215KHZ = 0x0C,
        IIC_CLK_230KHZ = 0x0D,
        IIC_CLK_245KHZ = 0x0E,
        IIC_CLK_260KHZ = 0x0F,
        IIC_CLK_275KHZ = 0x10,
        IIC_CLK_290KHZ = 0x11,
        IIC_CLK_305KHZ = 0x12,
        IIC_CLK_320KHZ = 0x13,
        IIC_CLK_335KHZ = 0x14,
        IIC_CLK_350KHZ = 0x15,
        IIC_CLK_365KHZ = 0x16,
        IIC_CLK_380KHZ = 0x17,
        IIC_CLK_395KHZ = 0x18,
        IIC_CLK_410KHZ = 0x19,
        IIC_CLK_425KHZ = 0x1A,
        IIC_CLK_440KHZ = 0x1B,
        IIC_CLK_455KHZ = 0x1C,
        IIC_CLK_470KHZ = 0x1D,
        IIC_CLK_485KHZ = 0x1E,
        IIC_CLK_500KHZ = 0x1F,
        IIC_CLK_515KHZ = 0x20,
        IIC_CLK_530KHZ = 0x21,
        IIC_CLK_400KHZ = IIC_CLK_395KHZ, // fast mode: the nearest step not above 400 kHz
        MBL_I2C_CLK_SPEED_100 = IIC_CLK_100KHZ
    }



    /// <summary>
    /// Sensor IDs are grouped by range. SMBL codes span 10000-55001, MBL sits in the 70000s, QUSB
    /// in the 80000s, SC inner in the 90000s, and wireless from 100001.
    /// </summary>
    public    enum SENSOR_ID_CODE {
	    SC_UNKNOWN		 =		0,
        NO_ID = SC_UNKNOWN, UNDEFINED = SC_UNKNOWN, SENSOR_ID_NONE = SC_UNKNOWN, NOT_CONNECTED = SC_UNKNOWN,
        SENSOR_ID_NI_Subtract_70032 = 70032 - 1, SENSOR_ID_NI_Subtract_70099 = 70099 - 1,
        SENSOR_ID_NI_Fnrrgb_100006 = 100006, SENSOR_ID_NI_Fnrhc_100007 = 100007,
        SC_CABLE         =100,
        SC_CHANEL_NAME_SENSOR_ID = SC_CABLE,

        SMBL_KTYPE_MOTION_B = 10000,
	    SMBL_KTYPE_MOTION_B_PENDULUM	=10050,
	    SMBL_CTYPE_WIRELESSCART_DISTANCE = 10060,
	    SMBL_CTYPE_WIRELESSCART_FORCE_10N =10061,
	    SMBL_CTYPE_WIRELESSCART_FORCE_100N =10062,
	    SMBL_CTYPE_WIRELESSCART_ACC        =10063,
	    SMBL_CTYPE_WIRELESSCART_GYRO      =10064,
	    SMBL_CTYPE_WLWEATHER_THB =10070,
	    SMBL_CTYPE_WLWEATHER_WS =10071,
	    SMBL_CTYPE_WLWEATHER_LUV =10072,
	    SMBL_TRIAXIALACCELERATION =10100,
	    SMBL_KTYPE_HUMIDITY       =10200,
	    SMBL_KTYPE_PHELECTRODE    =10300,
	    SMBL_KTYPE_MOTION         =10400,
	    SMBL_KTYPE_MAGNETICFIELD  =10500,

        SMBL_ZCURRENT            =20000,
	    SMBL_ZCURRENT_TYPEB      =20100,
	    SMBL_ZVOLTAGE           =20250,
	    SMBL_ZVOLTAGE_TYPEB       =20200,
	    SMBL_LIGHT_EEPROM         =20300,
        SMBL_LIGHT      = 20400,
	    SMBL_ZMAGNETIC     =20500,
	    SMBL_BAROMETER     =20600,
	    SMBL_COLOR        =20700,
	    SMBL_ZFORCE        =20800,
	    SMBL_ZFORCE_TYPEB  =20900,

        SMBL_AIRTEMPERATURE  = 30000,
        SMBL_SMARTTEMPERATURE = 30100,
	    SMBL_KTYPE_KTEMPERATURE = 30200,
	    SMBL_ZEKG          =30300, 
	    SMBL_KTYPE_ECG = SMBL_ZEKG,
	    SMBL_KTYPE_PRESSURE_TYPEA = 30400,
	    SMBL_KTYPE_PRESSURE_TYPEB = 30500,
	    SMBL_KTYPE_VOLTAGE = 30600,
	    SMBL_KTYPE_CURRENT = 30700,

        SMBL_ZRPRESSURE_TYPEA = 40000,
	    SMBL_ZRPRESSURE_TYPEB     =40100,
	    SMBL_KTYPE_O2             =40200,
	    SMBL_KTYPE_CO2            =40300,
	    SMBL_KTYPE_RADIATION      =40350,
	    SMBL_ZTYPE_OSCILLO        =40400,
	    SMBL_ZTYPE_GALVANOMETER   =40450,
	    SMBL_ZTYPE_GALVANOMETER_TYPE_B   =40451,
	    SMBL_CTYPE_MAGNETIC       =40500,
	    SMBL_KTYPE_GALVANOMETER   =40600,
	    SMBL_KTYPE_CONDUCTIVITY   =40700,
	    SMBL_KTYPE_SALINITY       =40800,
        SMBL_KTYPE_SALINITY_TYPE_B = 40850,
	    SMBL_KTYPE_ORP            =40900,
	    SMBL_KTYPE_WEATHER        =41000,
	    SMBL_KTYPE_HGH            =41100,
	    SMBL_KTYPE_SOUND        =41200,
	    SMBL_KTYPE_STETHOSCOPE  =41300,
	    SMBL_KTYPE_DO           =41400,
	    SMBL_KTYPE_DUST         =41500,
	    SMBL_KTYPE_FLOW         =41600,

	    SMBL_PHOTOGATE_DIGITAL      =42000,
	    SMBL_KTYPE_GAS_VOLUMN       =42100,
	    SMBL_ZSPIROMETER            =42200,
	    SMBL_CTYPE_HUMIDITY_HDC1000 =42300,

        SMBL_CTYPE_UV = 42340,

        SMBL_GEOMEGNETIC_INNER       =  53001,
	     SMBL_LIGHT_INNER                = 53002,
	     SMBL_AIRTEMPERATURE_INNER       =  53003,
	     SMBL_HUMIDITY_INNER             =  53004,
	     SMBL_HERTRATE_INNER             =  53005,
	     SMBL_UVINDEX_INNER              =  53006,
	     SMBL_GPS_TYPE_A                 =  53007,
	     SMBL_GEOMEGNETIC_3110_INNER     =  53008,
	     SMBL_GPS_TYPE_B                 =  53009,
         SMBL_KTYPE_SOUNDLEVEL           =  53010,

         SMBL_KTYPE_WHEATHER_RAINGAUGE  = 54001,
	     SMBL_KTYPE_WIND_VANE           = 54002,
	     SMBL_KTYPE_WIND_SPEED          = 54003,

         // mapping 코드 유지를 위해 원래 값에서 +100 처리함.
	     SMBL_CTYPE_SOIL_MOISTURE        =   55001,
 
        /// <summary>
        /// Each MBL code is written as the next number minus one, so it equals 70000 plus the
        /// name's three-digit suffix. MBL_OSCILLO_039 is 70039 and MBL_CONDUCTOMETRIC_105 is 70105.
        /// </summary>
        MBL_VOLTAGE_000 = 70001 - 1,
        MBL_TEMPERATURE_001 = 70002 - 1,
        MBL_TEMPERATURE_002 = 70003 - 1,
        MBL_ILLUMINANCE_003 = 70004 - 1,
        MBL_PRESSURE_004 = 70005 - 1,
        MBL_PH_005 = 70006 - 1,
        MBL_FORCE_006 = 70007 - 1,
        MBL_MAGNATIC_FIELD_007 = 70008 - 1,
        MBL_HUMIDITY_008 = 70009 - 1,
        MBL_VOLTAGE_009 = 70010 - 1,
        MBL_CURRENT_010 = 70011 - 1,
        MBL_ELECTRIC_POWER_011 = 70012 - 1,
        MBL_SOUND_012 = 70013 - 1,
        MBL_SOUND_LEVEL_013 = 70014 - 1,
        MBL_G_M_ACCELERATION_014 = 70015 - 1,
        MBL_PRESSURE_015 = 70016 - 1,
        MBL_ATMOSPHERIC_PRESSURE_016 = 70017 - 1,
        MBL_TURBIDITY_017 = 70018 - 1,
        MBL_COLORIMETER_018 = 70019 - 1,
        MBL_CONDUCTOMETRIC_019 = 70020 - 1,
        MBL_CO2_020 = 70021 - 1,
        MBL_OXYGEN_021 = 70022 - 1,
        MBL_DO_022 = 70023 - 1,
        MBL_PG_023 = 70024 - 1,
        MBL_TIME_024 = 70025 - 1,
        MBL_DISTANCE_025 = 70026 - 1,
        MBL_DIGITAL_026 = 70027 - 1,
        MBL_ANALOG_027 = 70028 - 1,
        MBL_PARTICLE_028 = 70029 - 1,
        MBL_FORCE_029 = 70030 - 1,
        MBL_RADIATION_030 = 70031 - 1,
        MBL_TEMPERATURE_031 = 70032 - 1,
        MBL_PRESSURE_032 = 70033 - 1,
        MBL_ILLUMINATION_033 = 70034 - 1,
        MBL_PRESSURE_034 = 70035 - 1,
        MBL_GALVANOMETER_035 = 70036 - 1,
        MBL_POWER_CONTROL_STRIP_036 = 70037 - 1,
        MBL_CARBON_DIOXIDE_037 = 70038 - 1,
        MBL_OSCILLO_039 = 70040 - 1,
        MBL_BALANCE_040 = 70041 - 1,
        MBL_DISTANCE_042 = 70043 - 1,
        MBL_COLORIMETER_044 = 70045 - 1,
        MBL_OXYGEN_047 = 70048 - 1,
        MBL_ADAPTER_050 = 70051 - 1,
        MBL_ILLUMINATION_056 = 70057 - 1,
        MBL_DO_059 = 70060 - 1,
        MBL_BARO_060 = 70061 - 1,
        MBL_ELECTORDE_AMPLIFIER_061 = 70062 - 1,
        MBL_FLOW_062 = 70063 - 1,
        MBL_FORCE_PLATE_063 = 70064 - 1,
        MBL_MAGNATIC_FIELD_065 = 70066 - 1,
        MBL_TURBIDITY_066 = 70067 - 1,
        MBL_UV_A_067 = 70068 - 1,
        MBL_NITRATE_ISE_068 = 70069 - 1,
        MBL_CONDUCTOMETRIC_069 = 70070 - 1,
        MBL_COLORIMETER_072 = 70073 - 1,
        MBL_BPS_074 = 70075 - 1,
        MBL_EKG_075 = 70076 - 1,
        MBL_HGH_076 = 70077 - 1,
        MBL_SAL_077 = 70078 - 1,
        MBL_ELECTRIC_FIELD_085 = 70086 - 1,
        MBL_MAGNATIC_FIELD_086 = 70087 - 1,
        MBL_VOL_087 = 70088 - 1,
        MBL_PRESSURE_088 = 70089 - 1,
        MBL_CHARGE_089 = 70090 - 1,
        MBL_UV_090 = 70091 - 1,
        MBL_SPIROMETER_091 = 70092 - 1,
        MBL_CA2_P__092 = 70093 - 1,
        MBL_NH4_P__093 = 70094 - 1,
        MBL_NO3_M__094 = 70095 - 1,
        MBL_CL_M__095 = 70096 - 1,
        MBL_ROTARY_096 = 70097 - 1,
        MBL_WIND_097 = 70098 - 1,
        MBL_MAGNATIC_FIELD_098 = 70099 - 1,
        MBL_PRESSURE_099 = 70100 - 1,
        MBL_CONDUCTOMETRIC_105 = 70106 - 1,

        /// <summary>
        /// Same scheme as MBL: 80000 plus the suffix above 1000, so QUSB_TEMP_1001 is 80001.
        /// QUSB_EKG_SENSOR_1040 departs from this, sitting at 80075.
        /// </summary>
        QUSB_TEMP_1001 = 80002 - 1,
        QUSB_PH_1005 = 80006 - 1,
        QUSB_MAGNETIC_FIELD_1_1007 = 80008 - 1,
        QUSB_RELATIVE_HUMIDITY_1008 = 80009 - 1,
        QUSB_DIFFERENTIAL_VOLTAGE_PROBE_1009 = 80010 -1,
        QUSB_CURRENT_PROBE_1010 = 80011 - 1,
        QUSB_SOUND_SENSOR_1013 = 80014 - 1,
        QUSB_ACCELEROMETER_5G_1014 = 80015 - 1,
        QUSB_BAROMETER_1016 = 80017 - 1,
        QUSB_TURBIDITY_1017 = 80018 - 1,
        QUSB_DISSOLVED_OXYGEN_1022 = 80023 - 1,
        QUSB_PHOTOGATE_1023 = 80024 - 1,
        QUSB_FORCE_SENSOR_1029 = 80030 - 1,
        QUSB_GAS_PRESSURE_B_1032 = 80033 - 1,
        QUSB_PHOTOMETRIC_LIGHT_1033 = 80034 - 1,
        QUSB_GAS_PRESSURE_A_1034 = 80035 - 1,
        QUSB_MOTION_1042 = 80043 - 1,
        QUSB_ELECTRODE_AMPLIFIER_FOR_ORP_PH_ION_1043 = 80044 - 1,
        QUSB_HEART_RATE_MONITOR_CHEST_BELT_1046 = 80047 - 1,
        QUSB_O2_GAS_1047 = 80048 - 1,
        QUSB_ACCELEROMETER_25G_1048 = 80049 - 1,
        QUSB_BALANCE_200G_1053 = 80054 - 1,
        QUSB_BALANCE_500G_1054 = 80055 - 1,
        QUSB_MAGNETIC_FIELD_2_1063 = 80064 - 1,
        QUSB_DROP_COUNTER_1072 = 80073 - 1,
        QUSB_EKG_SENSOR_1040 = 80076 - 1,
        QUSB_GPS_1079 = 80080 -1,

        SC_TRIAXIALACCELERATION_INNER =	90000,
            SC_LIGHT_INNER                = 90100,
            SC_GYROSCOPE_INNER            = 90200,
        /*WIRELESSプロトコル (100000～ 110000)  */

        WIRELESS_TEMPERATURE_100    = 100001,
        WIRELESS_VOLTAGE_101        = 100002,
        WIRELESS_CURRENT_102        = 100003,
        WIRELESS_PRESSURE_103       = 100004,
        WIRELESS_PH_104             = 100005,
        WIRELESS_FORCE_105          = 100006,
        WIRELESS_MOTION_106         = 100007,
        WIRELESS_MAGNETIC_FIELD_108 = 100009,
        WIRELESS_GALVANOMETER_109   = 100010,
        /// <summary>
        /// Wireless codes do not follow the name suffix. CONDUCTIVITY_107 is 100011, placed after
        /// MAGNETIC_FIELD_108 at 100009.
        /// </summary>
        WIRELESS_CONDUCTIVITY_107   = 100011,
        WIRELESS_CO2_111C           = 100012,
        WIRELESS_RGB_112L           = 100013,
        WIRELESS_RGB_112C           = 100014,
        WIRELESS_RGB_112U           = 100015,
        WIRELESS_O2_113             = 100016,
        WIRELESS_ELECTRODE_AMPLIFIER_114    = 100017,
        WIRELESS_FINE_DUST_115          = 100018,
        WIRELESS_PRESSURE_116       = 100019,
        WIRELESS_MAGNETIC_FIELD_108_50  = 100020,
        WIRELESS_HUMIDITY_117       = 100021,
        WIRELESS_DISSOLVED_OXYGEN_118   = 100022,
        WIRELESS_SALINITY_119           = 100023,
        WIRELESS_PHOTOGATE_120      = 100024,
        WIRELESS_EKG_121            = 100025,
        WIRELESS_SPIROMETER_122     = 100026,
        WIRELESS_TEMPERATURE_123    = 100027,
        WIRELESS_SOUND_LEVEL_124    = 100028,

        /// <summary>
        /// 100029 has no member, and neither does 100039 further down.
        /// </summary>
        WIRELESS_RADIATION_126      = 100030,
        WIRELESS_CHARGE_127         = 100031,
        WIRELESS_COLORIMETER_128_A  = 100032,
        WIRELESS_COLORIMETER_128_B  = 100033,
        WIRELESS_COLORIMETER_128_C  = 100034,
        WIRELESS_COLORIMETER_128_D  = 100035,
        WIRELESS_COLORIMETER_128_E  = 100036,
        WIRELESS_COLORIMETER_128_F  = 100037,
        WIRELESS_TURBIDITY_128_T    = 100038,
        WIRELESS_HEARTRATE_129      = 100040,
        WIRELESS_DROPCOUNT_130      = 100041,
        /// <summary>
        /// WIRELESS_SMART_CART sits apart from the rest at 101001.
        /// </summary>
        WIRELESS_SMART_CART         = 101001,
    };

    public enum DEVICE_TYPE
{
	Unknown		   = 0,
	InternalDevice = 1,
	FreeLinker 	   = 2,
	FreeLinker2	   = 3,
	Max			   = 4,
	Max3		   = 5,
	SmartLinker	   = 6,
	SensorBox	   = 7,
	ScPro		   = 8,
	ScLite		   = 9,
	QuickUSB	   = 10,
	Wireless	   = 11,
	SmartCart	   = 12,
	KDWeather	   = 13,
	// a device type and a connection that no interface of this SDK reports
	DEVICE_TYPE_PHD = 14,
}


    public enum DEVICE_CONN_TYPE
{
	Unknown			=0,
	USB_VIRTUAL_COM	=1,
	QUSB			=2,
	BLUETOOTH		=3,
	TCPIP			=4,
	ZIGBEE			=5,
	IRDA			=6,
	DEVICE_CONN_M2SERIAL = 7,
}



    public enum BatteryState
    {
        Unknown       = 0,
        LowAlert      = 1,
        Discharge     = 2,
        Charge        = 3,
        FullCharged   = 4
    }

    /// <summary>
    /// From 256 up, the low byte holds the polynomial degree: LINEAR 257 is 0x101 and POLY5 261 is
    /// 0x105. POWER at 512 (0x200) starts a separate block.
    /// </summary>
    public enum CALIBRATION_FORMULA
{
	CAL_NONE 	    = 0,
	CAL_1POINT 	    = 1,
	CAL_2POINT 	    = 2,
	CAL_3POINT 	    = 3,
	CAL_POLYNOMIAL  = 4,
	CAL_ZMD_3_PN_A_D = 5,
	CAL_1POINT_OFFSET = CAL_NONE, // no factory calibration: the default function stays
	
	CAL_FORMULA_INDEX	= 256,
	CAL_FORMULA_LINEAR	= 257,
	CAL_FORMULA_QUAD	= 258,
	CAL_FORMULA_POLY3	= 259,
	CAL_FORMULA_POLY4	= 260,
	CAL_FORMULA_POLY5	= 261,
	CAL_FORMULA_POLY6	= 262,
	CAL_FORMULA_POLY7	= 263,
	CAL_FORMULA_POLY8	= 264,
	
	CAL_FORMULA_POWER	= 512,
	
}


    /// <summary>
    /// Only NOT_CONNECT has an explicit value. The rest count up from it, CONNECTED as 1 through
    /// CLOSING as 5, so inserting a member shifts every later value.
    /// </summary>
    public enum DeviceState
    {
	    NOT_CONNECT = 0,
	    CONNECTED,
        DEVICE_UPDATE,
        MORNITORING,
        RUNNING,
        CLOSING
    }

    public enum CommandStatus
    {
        OK		= 0,
        WAIT	= 1,
        FAIL	= 2,
        CANCELED= 3,
        SUCCESS = OK, DONE = OK, ACK = OK
    }


    #pragma warning restore 1591

    // K-type sensor ids (who-am-i), as SmartLinker.getSensorId writes them
    public enum I2C_SENSOR_KTYPE_ID
    {
        SMBL_KTYPE_PHELECTRODE = 1261646145, SMBL_KTYPE_O2 = 1261650497, SMBL_KTYPE_CONDUCTIVITY = 1261646657,
        SMBL_KTYPE_SALINITY_TYPE_A = 1261647425, SMBL_KTYPE_SALINITY_TYPE_B = 1261647426, SMBL_KTYPE_ORP = 1261646913,
        SMBL_KTYPE_DO_LIQUID = 1261646401, SMBL_KTYPE_MOTION = 1261520449, SMBL_KTYPE_MAGNETICFIELD = 1261843521,
        SMBL_KTYPE_KTEMPERATURE = 1261713217, SMBL_KTYPE_VOLTMETER = 1261842497, SMBL_KTYPE_AMMETER = 1261842753,
        SMBL_KTYPE_GALVANOMETER = 1261843009, SMBL_KTYPE_SOUND_LEVEL = 1261581635
    }

    // plug-check code of a channel, as SmartLinker.checkSensorConnectStatus sends it
    public enum I2C_SENSOR_CHECKED_STATUS { kSENSOR_NOT_CONNECTED = 0, kSENSOR_IS_CABLE = 1, kSENSOR_IS_OTHER = 2 }

    // photogate set-up indexes (range of unit 0, time mode, slit count, velocity mode) and the
    // air-temperature resolution, with the register values FreeLinker2 uses for them
    public static class STARTPHOTOGATE_I2C_MODE_RANGE { public const int TIME_10usec = 1, PULSE_WIDTH = 2, VELOCITY_WITH_LAST10MIN = 3; }
    public static class GATE_TIME_CONF_TB
    {
        public const int mode_two_gate_t3 = 0, mode_two_gate_t1 = 1, mode_two_gate_t2 = 2, mode_n_slit_with_t3 = 3;
        public const int mode_n_slit_with_t3_count_1 = 1, mode_n_slit_with_t3_count_2 = 2, mode_n_slit_with_t3_count_3 = 3,
            mode_n_slit_with_t3_count_4 = 4, mode_n_slit_with_t3_count_5 = 5, mode_n_slit_with_t3_count_6 = 6, mode_n_slit_with_t3_count_7 = 7,
            mode_n_slit_with_t3_count_8 = 8, mode_n_slit_with_t3_count_9 = 9, mode_n_slit_with_t3_count_10 = 10;
    }
    public static class SMBLPhotogateMode { public const int K_TYPE_PHOTOGATE_MODE_GENERAL = 0; }
    public static class VELOCITY_TIME_CONF_TB { public const int mode_t3_length20 = 0, mode_t3_length50 = 1, mode_t1_t2 = 2; }
    public static class RESOLUTION_MODE_CONF_TB { public const int mode_18ms_15bit = 0, mode_17ms_14bit = 1, mode_9ms_13bit = 2, mode_6ms_12bit = 3; }
    public static class RESOLUTION_REG_VAL { public const int Mode_15bit = 0x60, Mode_14bit = 0x00, Mode_13bit = 0x20, Mode_12bit = 0x40; }

}
