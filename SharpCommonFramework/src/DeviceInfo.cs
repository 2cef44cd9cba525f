using System.Collections.Generic;

using LibUsbDotNet.Main;
using com.bridara.scsdk;

namespace SharpCommonFramework
{
    /// <summary>
    /// ComPort와 Device Type을 결합.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// The same value as 6.7.
        /// </summary>
        private const float CP210_DRIVER_VERSION = 06.7F;

        public readonly string Name;
        //ComPort
        public readonly int Port;
        //측정기 타입
        public readonly DEVICE_TYPE DeviceType;
        //연결타입
        public readonly DEVICE_CONN_TYPE ConnectType;
        //상세설명
        public readonly string Description;
        //usb정보
        public readonly List<UsbRegistry> QusbInfoList;
        //드라이버 버전
        public readonly float mDriverVersion;
        
        public readonly SENSOR_ID_CODE mWLsensorid; //H862,863 
        
        /// <summary>
        /// sid defaults to SC_UNKNOWN when a caller leaves it out.
        /// </summary>
        public DeviceInfo(string name, int port, DEVICE_TYPE deviceType, DEVICE_CONN_TYPE connectType
                                                , string description, float driverVersion, List<UsbRegistry> qusbInfoList
                                                , SENSOR_ID_CODE sid = SENSOR_ID_CODE.SC_UNKNOWN )
        {
            Name = name;
            Port = port;
            DeviceType = deviceType;
            ConnectType = connectType;
            Description = description;
            mDriverVersion = driverVersion;
            QusbInfoList = qusbInfoList;
            mWLsensorid = sid; 
        }
        /// <summary>
        /// 해쉬코드는 Port 번호를 반환.
        /// </summary>
        public override int GetHashCode()
        {
            // Port alone, matching Equals. Two entries on the same port collapse to one in a hash
            // set or dictionary, whatever their name or type.
            return Port;
        }
        /// <summary>
        /// Port가 같을 경우에 Equal함.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            DeviceInfo other = obj as DeviceInfo;
            if (other == null)
                return false;

            return this.Port == other.Port;
        }

        /// <summary>
        /// CP210X 드라이버 인식 체크
        /// </summary>
        /// <returns></returns>
        public bool isOldDriver()
        {
            // A version of 0 or below counts as not old. For example, 6.6 gives true, while 6.7
            // and 0 give false.
            return 0.0f < mDriverVersion && mDriverVersion < CP210_DRIVER_VERSION;
        }
    }
}
