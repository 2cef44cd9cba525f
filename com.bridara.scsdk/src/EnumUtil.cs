/*
 * Converts between the SDK's enumerations and raw ints, bytes and names, and sorts sensor ID codes
 * by numeric range. Each valueOf checks the number with Enum.IsDefined, and each parse uses
 * Enum.Parse. On failure both log an "SDK Error" line and return a fixed fallback member instead
 * of throwing. The SENSOR_ID_CODE helpers split the code space into bands (SMBL, MBL, QUSB, inner,
 * wireless). They map device-local numbers into those bands, then check the result through
 * SENSOR_ID_CODE_valueOf.
 */
using com.bridara.common;
using System;

namespace com.bridara.scsdk
{
	public class  EnumUtil
	{
		/// <summary>
		/// Template for QUSB sensor ids; SENSOR_ID_CODE_toQUSBSensorId fills the placeholder,
		/// producing for example "QUSB-1023".
		/// </summary>
		private const string QUSB_ID_FORMAT = "QUSB-{0}";

		/// <summary>
		/// An undefined number is logged and becomes CAL_NONE, so callers never receive an
		/// undefined member. Every valueOf below follows this same check, log and fall back
		/// pattern, each with its own fallback.
		/// </summary>
		public static  CALIBRATION_FORMULA CALIBRATION_FORMULA_valueOf(int value) {
			if(Enum.IsDefined(typeof(CALIBRATION_FORMULA), value))
				return (CALIBRATION_FORMULA) value;
			Log.e("SDK Error", "CalibrationFormularEnum.valueOf : " + value);
			return CALIBRATION_FORMULA.CAL_NONE;
		}

		/// <summary>
		/// The bare catch takes any exception from Enum.Parse, such as a null string or a name that
		/// matches no member, and falls back to HBL_ONESHOT. Every parse method below has this
		/// shape with its own fallback. Enum.Parse matches names case-sensitively here.
		/// </summary>
		public static  HBL_INTRRUPT_MODE HBL_INTRRUPT_MODE_parse(string str) {
			try {
				return (HBL_INTRRUPT_MODE) Enum.Parse(typeof(HBL_INTRRUPT_MODE), str);
			} catch {
				Log.e("SDK Error", "HBL_INTRRUPT_MODE.parse : "+ str);
				return HBL_INTRRUPT_MODE.HBL_ONESHOT;
			}
		}

		public static  HBL_INTRRUPT_MODE HBL_INTRRUPT_MODE_valueOf(int value) {
			if(Enum.IsDefined(typeof(HBL_INTRRUPT_MODE), value))
				return (HBL_INTRRUPT_MODE) value;
			Log.e("SDK Error", "HBL_INTRRUPT_MODE.valueOf : " + value);
			return HBL_INTRRUPT_MODE.HBL_ONESHOT;
		}

		public static  I2C_CLK_SPEED I2C_CLK_SPEED_parse(string str) {
			try {
				return (I2C_CLK_SPEED) Enum.Parse(typeof(I2C_CLK_SPEED), str);
			} catch {
				Log.e("SDK Error", "I2C_CLK_SPEED.parse : "+ str);
				return I2C_CLK_SPEED.IIC_CLK_MINKHZ;
			}
		}

		public static I2C_CLK_SPEED I2C_CLK_SPEED_valueOf(byte value) {
			if(Enum.IsDefined(typeof(I2C_CLK_SPEED), value))
				return (I2C_CLK_SPEED) value;
			Log.e("SDK Error", "I2C_CLK_SPEED.valueOf : " + value);
			return I2C_CLK_SPEED.IIC_CLK_MINKHZ;
		}

		/// <summary>
		/// Narrows each member to one byte, keeping the order. An empty input yields an empty
		/// buffer.
		/// </summary>
		public static byte[] I2C_CLK_SPEED_toArray(I2C_CLK_SPEED[] array) {
			byte[] buffer = new byte[array.Length];
			for(int i = 0; i < array.Length; i++) {
				buffer[i] = (byte) array[i];
			}
			return buffer;
		}

		public static  I2C_PROTOCOL_TYPE I2C_PROTOCOL_TYPE_parse(string str) {
			try {
				return (I2C_PROTOCOL_TYPE) Enum.Parse(typeof(I2C_PROTOCOL_TYPE), str);
			} catch {
				Log.e("SDK Error", "I2C_PROTOCOL_TYPE.parse : "+ str);
				return I2C_PROTOCOL_TYPE.READ_ADDRESS_DATA;
			}
		}

		public static byte[] I2C_PROTOCOL_TYPE_toArray(I2C_PROTOCOL_TYPE[] array) {
			byte[] buffer = new byte[array.Length];
			for(int i = 0; i < array.Length; i++) {
				buffer[i] = (byte) array[i];
			}
			return buffer;
		}

		public static  I2C_PROTOCOL_TYPE I2C_PROTOCOL_TYPE_valueOf(byte value) {
			if(Enum.IsDefined(typeof(I2C_PROTOCOL_TYPE), value))
				return (I2C_PROTOCOL_TYPE) value;
			Log.e("SDK Error", "I2C_PROTOCOL_TYPE.valueOf : " + value);
			return I2C_PROTOCOL_TYPE.READ_ADDRESS_DATA;
		}

		public static  IIC_READ_BYTE_NUM IIC_READ_BYTE_NUM_parse(string str) {
			try {
				return (IIC_READ_BYTE_NUM) Enum.Parse(typeof(IIC_READ_BYTE_NUM), str);
			} catch {
				Log.e("SDK Error", "IIC_READ_BYTE_NUM.parse : "+ str);
				return IIC_READ_BYTE_NUM.DATA32_NOBYTESWAP;
			}
		}

		public static  IIC_READ_BYTE_NUM IIC_READ_BYTE_NUM_valueOf(byte value) {
			if(Enum.IsDefined(typeof(IIC_READ_BYTE_NUM), value))
				return (IIC_READ_BYTE_NUM) value;
			Log.e("SDK Error", "IIC_READ_BYTE_NUM.valueOf : " + value);
			return IIC_READ_BYTE_NUM.DATA32_NOBYTESWAP;
		}
		/// <summary>
		/// Functions numbered 200 to 206 need one more calibration point than their offset from
		/// 200: 200 gives 1, 203 gives 4 and 206 gives 7. Any other value gives 0.
		/// </summary>
		public static  int SENSOR_CAL_FUNCS_getCalibrationPointCount(SENSOR_CAL_FUNCS value) {
			if(200 <= (int)value && (int)value <= 206)
				return (int)value - 200 + 1;
			else
				return 0;
		}

		public static  SENSOR_CAL_FUNCS SENSOR_CAL_FUNCS_parse(string str) {
			try {
				return (SENSOR_CAL_FUNCS) Enum.Parse(typeof(SENSOR_CAL_FUNCS), str);
			} catch {
				Log.e("SDK Error", "SENSOR_CAL_FUNCS.parse : "+ str);
				return SENSOR_CAL_FUNCS.CAL_FUNC_NONE;
			}
		}

		public static  SENSOR_CAL_TYPE SENSOR_CAL_TYPE_parse(string str) {
			try {
				return (SENSOR_CAL_TYPE) Enum.Parse(typeof(SENSOR_CAL_TYPE), str);
			} catch {
				Log.e("SDK Error", "SENSOR_CAL_TYPE.parse : "+ str);
				return SENSOR_CAL_TYPE.CAL_TYPE_NONE;
			}
		}

		public static  SENSOR_DATA_TYPE SENSOR_DATA_TYPE_parse(string str) {
			try {
				return (SENSOR_DATA_TYPE) Enum.Parse(typeof(SENSOR_DATA_TYPE), str);
			} catch {
				Log.e("SDK Error", "SENSOR_DATA_TYPE.parse : "+ str);
				return SENSOR_DATA_TYPE.SC_DTYPE_NONE;
			}
		}

		/// <summary>
		/// Only the listed members count as signed, FLOAT included. Every other member returns
		/// false.
		/// </summary>
		public static  bool SENSOR_DATA_TYPE_isSigned(SENSOR_DATA_TYPE value) {
			switch(value) {
			case SENSOR_DATA_TYPE.SC_DTYPE_INT8:
			case SENSOR_DATA_TYPE.SC_DTYPE_INT16:
			case SENSOR_DATA_TYPE.SC_DTYPE_INT32:
			case SENSOR_DATA_TYPE.SC_DTYPE_FLOAT:
			case SENSOR_DATA_TYPE.SC_DTYPE_INT16_BYTESWAP:
			case SENSOR_DATA_TYPE.SC_DTYPE_INT32_DIGITAL_PHOTOGATE:
				return true;
			default:
				return false;
			}
		}
		
		/// <summary>
		/// Any code above 100 counts as a sensor, so codes in every band tested below also pass
		/// this check.
		/// </summary>
		public static  bool SENSOR_ID_CODE_isSensor(SENSOR_ID_CODE value) {
			return 100 < (int) value;
		}
		
		/// <summary>
		/// SMBL codes run from 101 to 69999.
		/// </summary>
		public static  bool SENSOR_ID_CODE_isSMBLSensor(SENSOR_ID_CODE value) {
			return SENSOR_ID_CODE_isSensor(value) && (int) value < 70000;
		}
		
		/// <summary>
		/// The bands are adjacent and do not overlap: MBL is 70000 to 80000, QUSB 80001 to 89999,
		/// inner 90000 to 100000, and wireless 100001 and up.
		/// </summary>
		public static  bool SENSOR_ID_CODE_isMBLSensor(SENSOR_ID_CODE value) {
			return 70000 <= (int) value && (int) value < 80001;
		}
		
		public static  bool SENSOR_ID_CODE_isQUSBSensor(SENSOR_ID_CODE value) {
			return 80001 <= (int) value && (int) value < 90000;
		}
		
		public static  bool SENSOR_ID_CODE_isInnerSensor(SENSOR_ID_CODE value) {
			return 90000 <= (int) value && (int) value < 100001;
		}

		public static bool SENSOR_ID_CODE_isWirelessSensor(SENSOR_ID_CODE value) {
			return 100001 <= (int)value;
		}

		/// <summary>
		/// Shifts a device-local number into the MBL band, so 5 becomes 70005. If that code is not
		/// defined, the result is SC_UNKNOWN.
		/// </summary>
		public static  SENSOR_ID_CODE SENSOR_ID_CODE_valueOfMBLSensor(int value) {
			return SENSOR_ID_CODE_valueOf(value + 70000);
		}
		
		/// <summary>
		/// Keeps only the last three digits before shifting, so both 1023 and 23 become 80023,
		/// which is then checked like any other code.
		/// </summary>
		public static  SENSOR_ID_CODE SENSOR_ID_CODE_valueOfQUSBSensor(int value) {
			return SENSOR_ID_CODE_valueOf((value % 1000) + 80000);
		}
		
		public static  SENSOR_ID_CODE SENSOR_ID_CODE_valueOf(int value) {
			if(Enum.IsDefined(typeof(SENSOR_ID_CODE), value))
				return (SENSOR_ID_CODE) value;
			Log.e("SDK Error", "SENSOR_ID_CODE.valueOf : " + value);
			return SENSOR_ID_CODE.SC_UNKNOWN;
		}
		
		public static  SENSOR_ID_CODE SENSOR_ID_CODE_parse(string str) {
			try {
				return (SENSOR_ID_CODE) Enum.Parse(typeof(SENSOR_ID_CODE), str);
			} catch {
				Log.e("SDK Error", "SENSOR_ID_CODE.parse : "+ str);
				return SENSOR_ID_CODE.SC_UNKNOWN;
			}
		}
		
		/// <summary>
		/// Reverses SENSOR_ID_CODE_valueOfQUSBSensor: code 80023 keeps 23, adds 1000 and yields
		/// "QUSB-1023".
		/// </summary>
		public static  string SENSOR_ID_CODE_toQUSBSensorId(SENSOR_ID_CODE value) {
			return string.Format(QUSB_ID_FORMAT, ((int)value % 1000) + 1000);
		}

		public static  SENSOR_TYPE SENSOR_TYPE_parse(string str) {
			try {
				return (SENSOR_TYPE) Enum.Parse(typeof(SENSOR_TYPE), str);
			} catch {
				Log.e("SDK Error", "SENSOR_TYPE.parse : "+ str);
				return SENSOR_TYPE.NO_TYPE;
			}
		}

		public static  SMBL_SETUP_TYPE SMBL_SETUP_TYPE_parse(string str) {
			try {
				return (SMBL_SETUP_TYPE) Enum.Parse(typeof(SMBL_SETUP_TYPE), str);
			} catch {
				Log.e("SDK Error", "SMBL_SETUP_TYPE.parse : "+ str);
				return SMBL_SETUP_TYPE.SETUP_TYPE_NONE;
			}
		}


	}
	
}
