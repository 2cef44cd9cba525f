/*
 * Defines the fixed set of ASCII text commands sent to the device and fills their '?' placeholders
 * with arguments. Each instance keeps its template string and that string's ASCII bytes, and bind
 * builds a new string without changing the shared instance. Framing byte values and sensor-control
 * parameter values are kept alongside.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public class MBLMessage
    {
        /// <summary>
        /// These commands have no placeholders, so mCommand can be sent as is.
        /// </summary>
        public static MBLMessage EXPERIMENT_START = new MBLMessage("s{10,1}");
        public static MBLMessage EXPERIMENT_STOP = new MBLMessage("s{10,0}");
        public static MBLMessage CHECK_INTERFACE_TYPE = new MBLMessage("s{10,3}");
        public static MBLMessage CHECK_INTERFACE_VERSION = new MBLMessage("s{10,4}");
        public static MBLMessage READ_SENSOR_SNAPSHOT = new MBLMessage("s{10,5}");
        public static MBLMessage CHECK_INTERFACE_DATE = new MBLMessage("s{10,6}");
        public static MBLMessage READ_BATTERY_GUAGE = new MBLMessage("s{10,8}");

        /// <summary>
        /// Templates with '?' must go through bind first, since their mCommand still holds the
        /// literal '?' bytes.
        /// </summary>
        public static MBLMessage SET_EXPERIMENT_CONFIG = new MBLMessage("s{12,?}");
        public static MBLMessage SET_HIGH_SPEED_CHANNEL = new MBLMessage("s{13,?}");
        public static MBLMessage CHECK_SENSOR_CONNECT = new MBLMessage("s{20}");
        public static MBLMessage SET_SENSOR_RANGE = new MBLMessage("s{21,?,?,?}");
        public static MBLMessage SENSOR_CALIBRATION = new MBLMessage("s{22,?,?}");

        public static MBLMessage SENSOR_CONTROL = new MBLMessage("s{11,?}");
        //PhotoGate 1.1a
        public static MBLMessage SET_PHOTOGATE_TIMING = new MBLMessage("s{16,1,?,?,?}");     //PhotoGate 1.1a
        /// <summary>
        /// Takes one argument, giving "s{16,2,n}".
        /// </summary>
        public static MBLMessage SET_PHOTOGATE_SLITCOUNT = new MBLMessage("s{16,2,?}");     //PhotoGate 1.1a

        //Target Measure 1.1a
        public static MBLMessage CHECK_INTERFACE_TYPE_2 = new MBLMessage("s{80,0}");
        /// <summary>
        /// Commands in the 80 group share the leading 80 and differ by the second number.
        /// </summary>
        public static MBLMessage PRO_MEMORY_BANK_LIST = new MBLMessage("s{80,10}");
        public static MBLMessage PRO_MEMORY_BANK_INFO = new MBLMessage("s{80,11,?}");
        public static MBLMessage PRO_MEMORY_READ = new MBLMessage("s{80,12,?,?}");
        public static MBLMessage PRO_MEMORY_DELETE_ALL_BANK = new MBLMessage("s{80,13}");
        public static MBLMessage PRO_MEMORY_DELETE_BANK = new MBLMessage("s{80,14,?}");

        public const char CMD_WILD_CHAR = '?';
        public const Byte PACKET_START_CODE = 0x7b;
        public const Byte SP_PACKET_START_CODE = 0x5b;
        public const Byte SP_PACKET_END_CODE = 0x5d;
        public static byte[] PACKET_END_CODE = { 0x7d, 0xd, 0xa };

        public const int PARAM_SENSOR_CONTROL_ANALOG = 1;
        public const int PARAM_SENSOR_CONTROL_DIGITAL_TIMING = 2;

        public readonly byte[] mCommand;
        public readonly String mStrCmd;

        /// <summary>
        /// Private, so the static instances above are the only commands; the ASCII bytes are
        /// computed once here.
        /// </summary>
        private MBLMessage(String cmd)
        {
            mStrCmd = cmd;
            mCommand = System.Text.Encoding.ASCII.GetBytes(cmd);
        }

        /// <summary>
        /// Logs and returns null when the argument count differs from the number of '?' in the
        /// template. Example: SET_SENSOR_RANGE with {1, 2, 3} yields "s{21,1,2,3}".
        /// </summary>
        public string bind(Object[] param)
        {
            if (param.Length != StringUtil.count(mStrCmd, CMD_WILD_CHAR))
            {
                Log.e("MBLMessage@bind", "MBLCommand Parameter count Invalid!!!. Command : " + mStrCmd + ", Param Count = " + param.Length);
                return null;
            }
            String cmd = mStrCmd;
            for (int i = 0; i < param.Length; ++i)
            {
                // Each pass replaces the first '?' left in the working copy, so arguments fill
                // placeholders left to right.
                int pos = cmd.IndexOf(CMD_WILD_CHAR);
                cmd = cmd.Substring(0, pos) + param[i].ToString() + cmd.Substring(pos + 1);
            }
            return cmd;
        }

        /// <summary>
        /// Returns the unbound template, with any '?' still in it.
        /// </summary>
        public override string ToString()
        {
            return mStrCmd;
        }
    }
}
