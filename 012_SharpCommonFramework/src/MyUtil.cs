using System.Drawing;
using com.bridara.scapp.model;
using com.bridara.scsdk;
using SharpCommonFramework.Properties;

namespace SharpCommonFramework
{
    public class MyUtil
    {
        /// <summary>
        /// Maps a device, or a wireless sensor's kind, to a shared resource picture. Every branch
        /// assigns one, so the result is never left unassigned.
        /// </summary>
        public static Image getDeviceImage(DeviceInfo deviceInfo)
        {
            Image deviceImage = null;
            // A null deviceInfo throws NullReferenceException here.
            switch(deviceInfo.DeviceType)
            {

                case DEVICE_TYPE.DEV_SC_SL:
                    deviceImage = ResourcePub.interface_sl_none;
                    break;
                case DEVICE_TYPE.DEV_SC_SB:
                    deviceImage = ResourcePub.interface_sb_none;
                    break;
                case DEVICE_TYPE.DEV_SC_FL:
                    deviceImage = ResourcePub.interface_fl1_none;
                    break;
                case DEVICE_TYPE.DEV_SC_FL2:
                    deviceImage = ResourcePub.interface_fl2_none;
                    break;
                case DEVICE_TYPE.DEV_SC_BT:
                    deviceImage = ResourcePub.interface_pro_none;
                    break;
                case DEVICE_TYPE.DEV_SB_BT:
                    deviceImage = ResourcePub.interface_lite_none;
                    break;
                // The US and COM variants of this interface share one picture.
                case DEVICE_TYPE.DEV_SC_MAX_US:
                case DEVICE_TYPE.DEV_SC_MAX_COM:
                    deviceImage = ResourcePub.interface_max_usb;
                    break;
                case DEVICE_TYPE.DEV_SC_SBQ_US:
                    deviceImage = ResourcePub.interface_qusb;
                    break;
                case DEVICE_TYPE.DEV_SENSOR:
                    // An id of 0 means the device did not report its sensor kind. The kind is then
                    // taken from its Bluetooth name instead. If that still matches no case, the
                    // generic wireless picture is used.
                    SENSOR_ID_CODE sensorIdCode = deviceInfo.mWLsensorid;
                    if (sensorIdCode == 0)
                    {
                        sensorIdCode = WLSensorUtil.getSensorIDCodeByBtname(deviceInfo.Name);
                    }
                    switch (sensorIdCode)
                    {
                        case SENSOR_ID_CODE.WLT_TEMPERATURE:
                            deviceImage = ResourcePub.WL100T_Wireless_Temperature;
                            break;
                        case SENSOR_ID_CODE.WLT_VOLTAGE_5V:
                            deviceImage = ResourcePub.WL101V_Wireless_Voltage;
                            break;
                        case SENSOR_ID_CODE.WLT_CURRENT_1A:
                            deviceImage = ResourcePub.WL102C_Wireless_Current;
                            break;
                        // Both pressure ranges (250 kPa here, 650 kPa below) share this picture.
                        // Likewise pH and pH2 share one, and both magnetic-field ranges share one.
                        case SENSOR_ID_CODE.WLT_PRESSURE_250_kPa:
                            deviceImage = ResourcePub.WL116P_Wireless_Gas_Pressure_B_;
                            break;
                        case SENSOR_ID_CODE.WLT_PH:
                            deviceImage = ResourcePub.WL104PH_Wireless_pH;
                            break;
                        case SENSOR_ID_CODE.WLT_FORCE_25_N:
                            deviceImage = ResourcePub.WL105F_Wireless_Force;
                            break;
                        case SENSOR_ID_CODE.WLT_MOTION:
                            deviceImage = ResourcePub.WL106M_Wireless_Motion;
                            break;
                        case SENSOR_ID_CODE.WLT_MAGNETIC_FIELD_3_mT:
                            deviceImage = ResourcePub.WL108MA_Wireless_Magnetic_Field;
                            break;
                        case SENSOR_ID_CODE.WLT_GALVANOMETER_75_uA:
                            deviceImage = ResourcePub.WL109GV_Wireless_Galvanometer;
                            break;
                        case SENSOR_ID_CODE.WLT_COND_LEVEL_1:
                            deviceImage = ResourcePub.WL107EC_Wireless_Conductivity;
                            break;
                        case SENSOR_ID_CODE.WLT_CO2:
                            deviceImage = ResourcePub.WL111CO2_Wireless_CO2_Gas;
                            break;
                        // The red, green and blue channels belong to one colour and UV sensor, so
                        // they map to one picture.
                        case SENSOR_ID_CODE.WLT_RED_LIGHT_10klux:
                        case SENSOR_ID_CODE.WLT_GREEN_LIGHT_10klux:
                        case SENSOR_ID_CODE.WLT_BLUE_LIGHT_10klux:
                            deviceImage = ResourcePub.WL112LC_Wireless_Light_Color_UV;
                            break;
                        case SENSOR_ID_CODE.WLT_O2:
                            deviceImage = ResourcePub.WL113O2_Wireless_Oxygen_Gas;
                            break;
                        case SENSOR_ID_CODE.WLT_PH2:
                            deviceImage = ResourcePub.WL104PH_Wireless_pH;
                            break;
                        case SENSOR_ID_CODE.WLT_PM:
                            deviceImage = ResourcePub.WL115PM_Wireless_Fine_Particles;
                            break;
                        case SENSOR_ID_CODE.WLT_PRESSURE_650_kPa:
                            deviceImage = ResourcePub.WL116P_Wireless_Gas_Pressure_B_;
                            break;
                        case SENSOR_ID_CODE.WLT_MAGNETIC_FIELD_30_mT:
                            deviceImage = ResourcePub.WL108MA_Wireless_Magnetic_Field;
                            break;
                        case SENSOR_ID_CODE.WLT_WEATHER:
                            deviceImage = ResourcePub.WL117H_Wireless_Humidity_Temperature;
                            break;
                        case SENSOR_ID_CODE.WLT_DO:
                            deviceImage= ResourcePub.WL118DO_Wireless_Dissolved_Oxygen;
                            break;
                        case SENSOR_ID_CODE.WLT_SALINITY:
                            deviceImage= ResourcePub.WL119S_Wireless_Salinity;
                            break;
                        case SENSOR_ID_CODE.WLT_PHOTOGATE:
                            deviceImage= ResourcePub.WL120PG_Wireless_Photogate;
                            break;
                        case SENSOR_ID_CODE.WLT_EKG:
                            deviceImage = ResourcePub.WL121EKG_Wireless_EKG;
                            break;
                        case SENSOR_ID_CODE.WLT_SPIROMETER:
                            deviceImage= ResourcePub.WL122SP_Wireless_Spirometer;
                            break;
                        case SENSOR_ID_CODE.WLT_THERMOCOUPLE:
                            deviceImage= ResourcePub.WL123TC_Wireless_Thermocouple;
                            break;
                        case SENSOR_ID_CODE.WLT_SOUND:
                            deviceImage= ResourcePub.WL124S_Wireless_Sound;
                            break;
                        default:
                            deviceImage = ResourcePub.interface_ws_none; //센서 이미지가 추가 되면 위에 case 문을 추가해 주어야 함니다.
                            break;
                    }
                    break;
                case DEVICE_TYPE.DEV_SC_BTCLASSIC:
                    deviceImage = ResourcePub.interface_sc_bt;
                    break;
                case DEVICE_TYPE.DEV_KD_WEATHERSTATION:
                    deviceImage = ResourcePub.interface_kd_weather;
                    break;
                // Unlisted device types get the generic connection picture, so callers always
                // receive an image.
                default:
                    deviceImage = ResourcePub.interface_connect;
                    break;
            }

            return deviceImage;
        }
    }
}
