/*
 * Picks the picture to show for a device. A static method switches on the device's type, and for
 * wireless devices switches again on the sensor kind. That inner switch uses the reported sensor
 * id, or a kind worked out from the Bluetooth name when no id was given. All pictures are read
 * from the shared ResourcePub class. MyUtil has no fields, so calls do not depend on one another
 * or on their order.
 */
using System.Drawing;
using com.bridara.scapp.model;
using com.bridara.scsdk;
using SharpCommonFramework.Properties;

namespace SharpCommonFramework
{
    /// <summary>
    /// Static helper with no fields or instance members. Callers use the class name directly and
    /// never need an instance.
    /// </summary>
    public class MyUtil
    {
        /// <summary>
        /// Maps a device, or a wireless sensor's kind, to a shared resource picture. Every branch
        /// assigns one, so the result is never left unassigned.
        /// </summary>
        public static Image getDeviceImage(DeviceInfo deviceInfo)
        {
            // The null start value never reaches the return. Every case of the outer switch
            // assigns a picture before breaking, and so do default and every inner case.
            Image deviceImage = null;
            // A null deviceInfo throws NullReferenceException here.
            switch(deviceInfo.DeviceType)
            {

                // Each wired interface kind listed here has its own picture. Because a switch on
                // an enum matches exactly one label, the order of these cases does not change the
                // result.
                case DEVICE_TYPE.SmartLinker:
                    deviceImage = ResourcePub.interface_sl_none;
                    break;
                case DEVICE_TYPE.SensorBox:
                    deviceImage = ResourcePub.interface_sb_none;
                    break;
                case DEVICE_TYPE.FreeLinker:
                    deviceImage = ResourcePub.interface_fl1_none;
                    break;
                case DEVICE_TYPE.FreeLinker2:
                    deviceImage = ResourcePub.interface_fl2_none;
                    break;
                case DEVICE_TYPE.ScPro:
                    deviceImage = ResourcePub.interface_pro_none;
                    break;
                case DEVICE_TYPE.ScLite:
                    deviceImage = ResourcePub.interface_lite_none;
                    break;
                // The US and COM variants of this interface share one picture.
                case DEVICE_TYPE.Max:
                case DEVICE_TYPE.Max3:
                    deviceImage = ResourcePub.interface_max_usb;
                    break;
                // QuickUSB and the two Max types above are matched only on DeviceType. No name or
                // sensor lookup is done for them.
                case DEVICE_TYPE.QuickUSB:
                    deviceImage = ResourcePub.interface_qusb;
                    break;
                case DEVICE_TYPE.Wireless:
                    // An id of 0 means the device did not report its sensor kind. The kind is then
                    // taken from its Bluetooth name instead. If that still matches no case, the
                    // generic wireless picture is used.
                    SENSOR_ID_CODE sensorIdCode = deviceInfo.mWLsensorid;
                    // The literal 0 converts implicitly to any enum type in C#. So this tests for
                    // the enum's zero value whether or not SENSOR_ID_CODE names a member for it.
                    if (sensorIdCode == 0)
                    {
                        // Example: mWLsensorid is 0 and the name lookup returns
                        // WIRELESS_FORCE_105, so the inner switch below picks
                        // WL105F_Wireless_Force. A nonzero id is used as reported and the name is
                        // never consulted.
                        sensorIdCode = WLSensorUtil.getSensorIDCodeByBtname(deviceInfo.Name);
                    }
                    // Several sensor kinds share a picture, so the picture returned cannot be used
                    // to tell which kind was seen.
                    switch (sensorIdCode)
                    {
                        case SENSOR_ID_CODE.WIRELESS_TEMPERATURE_100:
                            deviceImage = ResourcePub.WL100T_Wireless_Temperature;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_VOLTAGE_101:
                            deviceImage = ResourcePub.WL101V_Wireless_Voltage;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_CURRENT_102:
                            deviceImage = ResourcePub.WL102C_Wireless_Current;
                            break;
                        // Both pressure ranges (250 kPa here, 650 kPa below) share this picture.
                        // Likewise pH and pH2 share one, and both magnetic-field ranges share one.
                        case SENSOR_ID_CODE.WIRELESS_PRESSURE_103:
                            deviceImage = ResourcePub.WL116P_Wireless_Gas_Pressure_B_;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_PH_104:
                            deviceImage = ResourcePub.WL104PH_Wireless_pH;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_FORCE_105:
                            deviceImage = ResourcePub.WL105F_Wireless_Force;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_MOTION_106:
                            deviceImage = ResourcePub.WL106M_Wireless_Motion;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108:
                            deviceImage = ResourcePub.WL108MA_Wireless_Magnetic_Field;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_GALVANOMETER_109:
                            deviceImage = ResourcePub.WL109GV_Wireless_Galvanometer;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_CONDUCTIVITY_107:
                            deviceImage = ResourcePub.WL107EC_Wireless_Conductivity;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_CO2_111C:
                            deviceImage = ResourcePub.WL111CO2_Wireless_CO2_Gas;
                            break;
                        // The red, green and blue channels belong to one colour and UV sensor, so
                        // they map to one picture.
                        case SENSOR_ID_CODE.WIRELESS_RGB_112L:
                        case SENSOR_ID_CODE.WIRELESS_RGB_112C:
                        case SENSOR_ID_CODE.WIRELESS_RGB_112U:
                            deviceImage = ResourcePub.WL112LC_Wireless_Light_Color_UV;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_O2_113:
                            deviceImage = ResourcePub.WL113O2_Wireless_Oxygen_Gas;
                            break;
                        // The electrode amplifier kind reuses the pH picture rather than having
                        // one of its own.
                        case SENSOR_ID_CODE.WIRELESS_ELECTRODE_AMPLIFIER_114:
                            deviceImage = ResourcePub.WL104PH_Wireless_pH;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_FINE_DUST_115:
                            deviceImage = ResourcePub.WL115PM_Wireless_Fine_Particles;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_PRESSURE_116:
                            deviceImage = ResourcePub.WL116P_Wireless_Gas_Pressure_B_;
                            break;
                        // The second magnetic-field kind is listed apart from the first, but it
                        // assigns the same WL108MA picture.
                        case SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108_50:
                            deviceImage = ResourcePub.WL108MA_Wireless_Magnetic_Field;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_HUMIDITY_117:
                            deviceImage = ResourcePub.WL117H_Wireless_Humidity_Temperature;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_DISSOLVED_OXYGEN_118:
                            deviceImage= ResourcePub.WL118DO_Wireless_Dissolved_Oxygen;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_SALINITY_119:
                            deviceImage= ResourcePub.WL119S_Wireless_Salinity;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120:
                            deviceImage= ResourcePub.WL120PG_Wireless_Photogate;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_EKG_121:
                            deviceImage = ResourcePub.WL121EKG_Wireless_EKG;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_SPIROMETER_122:
                            deviceImage= ResourcePub.WL122SP_Wireless_Spirometer;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_TEMPERATURE_123:
                            deviceImage= ResourcePub.WL123TC_Wireless_Thermocouple;
                            break;
                        case SENSOR_ID_CODE.WIRELESS_SOUND_LEVEL_124:
                            deviceImage= ResourcePub.WL124S_Wireless_Sound;
                            break;
                        default:
                            // Reached both for an unlisted reported id and for a name lookup that
                            // gave an unlisted kind. Either way a wireless device gets the
                            // wireless fallback picture, not the outer interface_connect one.
                            deviceImage = ResourcePub.interface_ws_none; //센서 이미지가 추가 되면 위에 case 문을 추가해 주어야 함니다.
                            break;
                    }
                    // Leaves the outer switch once the inner switch has chosen a picture. C# does
                    // not allow a case section to fall through into the next case, so this break
                    // is required.
                    break;
                // SmartCart and KDWeather are also matched on DeviceType alone, with no sensor-id
                // or name lookup.
                case DEVICE_TYPE.SmartCart:
                    deviceImage = ResourcePub.interface_sc_bt;
                    break;
                case DEVICE_TYPE.KDWeather:
                    deviceImage = ResourcePub.interface_kd_weather;
                    break;
                // Unlisted device types get the generic connection picture, so callers always
                // receive an image.
                default:
                    deviceImage = ResourcePub.interface_connect;
                    break;
            }

            // Single exit point. Whatever picture the one matching case set is returned here with
            // no further checks.
            return deviceImage;
        }
    }
}
