/*
 * Defines the fixed set of text commands for the device as templates such as "s{21,?,?,?,?}",
 * where each '?' marks a parameter slot. bind fills the slots in order to produce the string to
 * send. mCommand holds the ASCII bytes of the template itself, placeholders included. The class
 * also provides packet start and end byte codes and the sensor-control parameter values.
 */
using System;
using System.Text;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public class FreeLinker2Message
    {
        //실험시작
        public static FreeLinker2Message EXPERIMENT_START = new FreeLinker2Message("s{10,1}");
        //실험종료
        public static FreeLinker2Message EXPERIMENT_STOP = new FreeLinker2Message("s{10,0}");
        //인터페이스 타입
        public static FreeLinker2Message CHECK_INTERFACE_TYPE = new FreeLinker2Message("s{10,3}");
        //인터페이스 버전
        public static FreeLinker2Message CHECK_INTERFACE_VERSION = new FreeLinker2Message("s{10,4}");
        //센서 값 읽기
        public static FreeLinker2Message READ_SENSOR_SNAPSHOT = new FreeLinker2Message("s{10,5}");
        public static FreeLinker2Message CHECK_INTERFACE_DATE = new FreeLinker2Message("s{10,6}");
        //실험 환경 설정
        public static FreeLinker2Message SET_EXPERIMENT_CONFIG = new FreeLinker2Message("s{12,?}");
        //고속 채널 설정
        public static FreeLinker2Message SET_HIGH_SPEED_CHANNEL = new FreeLinker2Message("s{13,?}");
        //센서 체크
        public static FreeLinker2Message CHECK_SENSOR_CONNECT = new FreeLinker2Message("s{20}");
        //센서 범위 설정
        public static FreeLinker2Message SET_SENSOR_RANGE = new FreeLinker2Message("s{21,?,?,?,?}");
        //센서 캘리브레이션
        public static FreeLinker2Message SENSOR_CALIBRATION = new FreeLinker2Message("s{22,?,?}");
        //센서 제어(아날로그 or TTL)
        public static FreeLinker2Message SENSOR_CONTROL = new FreeLinker2Message("s{11,?}");
        //Photo gate, 시간 설정
        public static FreeLinker2Message SET_PHOTOGATE_TIMING = new FreeLinker2Message("s{16,1,?,?,?}");
        //Photo gate, 슬릿 수 설정
        public static FreeLinker2Message SET_PHOTOGATE_SLITCOUNT = new FreeLinker2Message("s{16,2,?}");
        //FreeLinker2인지 확인
        public static FreeLinker2Message CHECK_INTERFACE_TYPE_2 = new FreeLinker2Message("s{80,0}");
        //뱅크 정보 보기
        public static FreeLinker2Message PRO_MEMORY_BANK_LIST = new FreeLinker2Message("s{80,10}");
        //뱅크의 상세 정보얻기
        public static FreeLinker2Message PRO_MEMORY_BANK_INFO = new FreeLinker2Message("s{80,11,?}");
        //뱅크의 데이터 읽기
        public static FreeLinker2Message PRO_MEMORY_READ = new FreeLinker2Message("s{80,12,?,?}");
        //모든 뱅크 삭제
        public static FreeLinker2Message PRO_MEMORY_DELETE_ALL_BANK = new FreeLinker2Message("s{80,13}");
        //뱅크 삭제
        public static FreeLinker2Message PRO_MEMORY_DELETE_BANK = new FreeLinker2Message("s{80,14,?}");

        public static byte[] PACKET_END_CODE = {0x7D, 0x0D, 0x0A};
        public const char CMD_WILD_CHAR = '?';
        public const byte PACKET_START_CODE = 0x7b; //{
        public const byte SP_PACKET_START_CODE = 0x5B;
        public const byte SP_PACKET_END_CODE = 0x5d;
        public const int PARAM_SENSOR_CONTROL_ANALOG = 1;
        public const int PARAM_SENSOR_CONTROL_DIGITAL_TIMING = 2;
        public readonly byte[] mCommand;
        public readonly string mStrCmd;

        /// <summary>
        /// The constructor is private, so instances come only from the static fields declared in
        /// this class.
        /// </summary>
        private FreeLinker2Message(string cmd)
        {
            this.mStrCmd = cmd;
            this.mCommand = Encoding.ASCII.GetBytes(cmd);
        }

        /// <summary>
        /// Replaces the '?' placeholders from left to right with param[i].ToString(), so
        /// SET_SENSOR_RANGE with {1, 2, 3, 4} gives "s{21,1,2,3,4}". If the parameter count differs
        /// from the placeholder count it logs and returns null. A null array or a null element
        /// throws.
        /// </summary>
        public string bind(object[] param)
        {
            if (param.Length != StringUtil.count(mStrCmd, CMD_WILD_CHAR))
            {
                Log.e("FreeLinker2Message@bind", "MBLCommand Parameter count Invalid!!!. Command : " + this.mStrCmd + ", Param Count = " + param.Length);
                return null;
            }

            string command = mStrCmd;
            for (int i = 0; i < param.Length; i++)
            {
                // Each search starts again from the beginning of the string, so a '?' inside an
                // earlier parameter's text would be taken as the next placeholder.
                int index = command.IndexOf(CMD_WILD_CHAR);
                command = command.Substring(0, index) + param[i].ToString() + command.Substring(index + 1);
            }
            return command;
        }

        public override string ToString()
        {
            return mStrCmd;
        }
    }
}
