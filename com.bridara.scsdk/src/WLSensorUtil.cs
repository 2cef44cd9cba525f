/*
 * Keeps a fixed table of supported wireless sensors and answers lookups against it: sensor type by
 * Bluetooth name, sensor type by wl name, and firmware version number by wl name. The table is
 * filled once in the static constructor and only read after that. Each lookup walks the list in
 * insertion order and returns the first match, so entry order decides the result wherever table
 * values repeat. When nothing matches, type lookups return SENSOR_ID_CODE.SC_UNKNOWN and the
 * version lookup returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.bridara.scsdk
{
    // 지원 가능한 센서 기본정보를 들고있고, 외부에서 이름이나 BT이름으로 센서 타입 값을 알 수 있게끔 도와줌.
    class WLSensorBasicinfo
    {
        public string wlname; // 센서 이름 문자
        /// <summary>
        /// Stored exactly as given in the table; getSensorFimwareversion hands it back unchanged
        /// and does no further interpretation.
        /// </summary>
        public int firmwareversion_num; // 펌웨어버전 간이값
        public SENSOR_ID_CODE sensorIDcode; // 센서 타입 값
        /// <summary>
        /// Matched as a substring of the advertised name, not by equality, so it only has to appear
        /// somewhere inside the device name.
        /// </summary>
        public string bluetoothname; // 센서 블루투스 이름 체크값

        /// <summary>
        /// Arguments map in order to wlname, firmwareversion_num, sensorIDcode and bluetoothname;
        /// nothing is validated or normalised.
        /// </summary>
        public WLSensorBasicinfo(string sname, int snum, SENSOR_ID_CODE scode, string btname)
        {
            this.wlname = sname;
            this.firmwareversion_num = snum;
            this.sensorIDcode = scode;
            this.bluetoothname = btname;
        }
    }

    /// <summary>
    /// Every method is a read-only linear scan of mSensors, so the cost grows with the table size
    /// and there is no index by name.
    /// </summary>
    public static class WLSensorUtil
    {
        // 센서 리스트
        private static List<WLSensorBasicinfo> mSensors;

        /// <summary>
        /// Runs once before the first static member access, so the list is always populated before
        /// any lookup; the order of the Add calls is the search order used by every lookup.
        /// </summary>
        static WLSensorUtil()
        {
            mSensors = new List<WLSensorBasicinfo>();

            mSensors.Add(new WLSensorBasicinfo("wl100t", 271, SENSOR_ID_CODE.WIRELESS_TEMPERATURE_100, "SC:TEMP"));
            mSensors.Add(new WLSensorBasicinfo("wl101v", 270, SENSOR_ID_CODE.WIRELESS_VOLTAGE_101, "SC:VOLT"));
            mSensors.Add(new WLSensorBasicinfo("wl102c", 270, SENSOR_ID_CODE.WIRELESS_CURRENT_102, "SC:CURR"));
            mSensors.Add(new WLSensorBasicinfo("wl103p", 271, SENSOR_ID_CODE.WIRELESS_PRESSURE_103, "SC:PRES(A)"));
            mSensors.Add(new WLSensorBasicinfo("wl104p", 270, SENSOR_ID_CODE.WIRELESS_PH_104, "SC:pH"));
            mSensors.Add(new WLSensorBasicinfo("wl105f", 270, SENSOR_ID_CODE.WIRELESS_FORCE_105, "SC:FORC"));
            mSensors.Add(new WLSensorBasicinfo("wl106m", 272, SENSOR_ID_CODE.WIRELESS_MOTION_106, "SC:MOTI"));
            mSensors.Add(new WLSensorBasicinfo("wl107e", 273, SENSOR_ID_CODE.WIRELESS_CONDUCTIVITY_107, "SC:EC"));
            // "SC:MAG" also appears on the next entry, so getSensorIDCodeByBtname always returns
            // WIRELESS_MAGNETIC_FIELD_108 for it; the _108_50 code is reachable only through
            // getSensorIDCode("wl108f").
            mSensors.Add(new WLSensorBasicinfo("wl108m", 271, SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108, "SC:MAG"));
            mSensors.Add(new WLSensorBasicinfo("wl108f", 271, SENSOR_ID_CODE.WIRELESS_MAGNETIC_FIELD_108_50, "SC:MAG"));
            mSensors.Add(new WLSensorBasicinfo("wl109g", 270, SENSOR_ID_CODE.WIRELESS_GALVANOMETER_109, "SC:GALV"));
            mSensors.Add(new WLSensorBasicinfo("wl111c", 270, SENSOR_ID_CODE.WIRELESS_CO2_111C, "SC:CO2"));
            // "SC:LC" is shared by three entries, so a Bluetooth lookup always yields
            // WIRELESS_RGB_112L; 112C and 112U are reachable only by their wl names.
            mSensors.Add(new WLSensorBasicinfo("wl112l", 271, SENSOR_ID_CODE.WIRELESS_RGB_112L, "SC:LC"));
            mSensors.Add(new WLSensorBasicinfo("wl112c", 271, SENSOR_ID_CODE.WIRELESS_RGB_112C, "SC:LC"));
            mSensors.Add(new WLSensorBasicinfo("wl112u", 271, SENSOR_ID_CODE.WIRELESS_RGB_112U, "SC:LC"));
            mSensors.Add(new WLSensorBasicinfo("wl113o", 270, SENSOR_ID_CODE.WIRELESS_O2_113, "SC:O2"));
            mSensors.Add(new WLSensorBasicinfo("wl114e", 270, SENSOR_ID_CODE.WIRELESS_ELECTRODE_AMPLIFIER_114, "SC:EA"));
            mSensors.Add(new WLSensorBasicinfo("wl115p", 271, SENSOR_ID_CODE.WIRELESS_FINE_DUST_115, "SC:PM"));
            mSensors.Add(new WLSensorBasicinfo("wl116p", 271, SENSOR_ID_CODE.WIRELESS_PRESSURE_116, "SC:PRES(B)"));
            mSensors.Add(new WLSensorBasicinfo("wl117h", 270, SENSOR_ID_CODE.WIRELESS_HUMIDITY_117, "SC:HUMI"));
            mSensors.Add(new WLSensorBasicinfo("wl118d", 270, SENSOR_ID_CODE.WIRELESS_DISSOLVED_OXYGEN_118, "SC:DO"));
            mSensors.Add(new WLSensorBasicinfo("wl119s", 270, SENSOR_ID_CODE.WIRELESS_SALINITY_119, "SC:SALT"));
            mSensors.Add(new WLSensorBasicinfo("wl120p", 271, SENSOR_ID_CODE.WIRELESS_PHOTOGATE_120, "SC:PG"));
            mSensors.Add(new WLSensorBasicinfo("wl121e", 272, SENSOR_ID_CODE.WIRELESS_EKG_121, "SC:EKG"));
            mSensors.Add(new WLSensorBasicinfo("wl122s", 270, SENSOR_ID_CODE.WIRELESS_SPIROMETER_122, "SC:SPM"));
            mSensors.Add(new WLSensorBasicinfo("wl123t", 270, SENSOR_ID_CODE.WIRELESS_TEMPERATURE_123, "SC:TC"));
            mSensors.Add(new WLSensorBasicinfo("wl124s", 270, SENSOR_ID_CODE.WIRELESS_SOUND_LEVEL_124, "SC:SOUND"));
            mSensors.Add(new WLSensorBasicinfo("wl126r", 270, SENSOR_ID_CODE.WIRELESS_RADIATION_126, "SC:RAD"));
            mSensors.Add(new WLSensorBasicinfo("wl127q", 270, SENSOR_ID_CODE.WIRELESS_CHARGE_127, "SC:ELEC"));
            // The seven "SC:CnT" entries all resolve to WIRELESS_COLORIMETER_128_A by Bluetooth
            // name, because that entry comes first; the other colorimeter codes and the turbidity
            // code need the wl name lookup.
            mSensors.Add(new WLSensorBasicinfo("wl128a", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_A, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128b", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_B, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128c", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_C, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128d", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_D, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128e", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_E, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128f", 271, SENSOR_ID_CODE.WIRELESS_COLORIMETER_128_F, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl128t", 271, SENSOR_ID_CODE.WIRELESS_TURBIDITY_128_T, "SC:CnT"));
            mSensors.Add(new WLSensorBasicinfo("wl129h", 270, SENSOR_ID_CODE.WIRELESS_HEARTRATE_129, "SC:HRS"));
            mSensors.Add(new WLSensorBasicinfo("wl130d", 271, SENSOR_ID_CODE.WIRELESS_DROPCOUNT_130, "SC:DROP"));
            // This Bluetooth name contains lowercase letters, so it matches only through the
            // original-case test in getSensorIDCodeByBtname, never through the uppercased copy.
            mSensors.Add(new WLSensorBasicinfo("wct100", 270, SENSOR_ID_CODE.WIRELESS_SMART_CART, "SmartCart"));
        }

        /// <summary>
        /// bt명으로 센서타입 얻기
        /// </summary>
        public static SENSOR_ID_CODE getSensorIDCodeByBtname(string btname)
        {
            // Returned when no entry matches, including for an empty name, because "" contains
            // none of the table strings.
            SENSOR_ID_CODE sidcode = SENSOR_ID_CODE.SC_UNKNOWN;
            // A null btname throws NullReferenceException here. Uppercasing lets a lowercase name
            // such as "sc:temp-01" match all-uppercase entries ("SC:TEMP-01" contains "SC:TEMP");
            // entries with lowercase letters like "SC:pH" or "SC:CnT" can only match the
            // original-case string.
            string btup = btname.ToUpper();

            foreach (WLSensorBasicinfo item in mSensors)
            {
                // The first entry whose text occurs anywhere in the name wins, so both the order
                // of entries and any overlap between shorter and longer table strings affect the
                // result.
                if (btname.Contains(item.bluetoothname) || btup.Contains(item.bluetoothname))
                {
                    return item.sensorIDcode;
                }
            }
            return sidcode;
        }

        /// <summary>
        /// wlname으로 센서타입 얻기
        /// </summary>
        public static SENSOR_ID_CODE getSensorIDCode(string sensorname)
        {
            SENSOR_ID_CODE sidcode = SENSOR_ID_CODE.SC_UNKNOWN;

            foreach (WLSensorBasicinfo item in mSensors)
            {
                // Exact, case-sensitive equality: "WL100T" does not match "wl100t", and a null
                // sensorname matches nothing and falls through to SC_UNKNOWN.
                if (item.wlname == sensorname)
                {
                    return item.sensorIDcode;
                }
            }
            return sidcode;
        }

        /// <summary>
        /// wlname으로 펌웨어 버전 얻기
        /// </summary>
        public static int getSensorFimwareversion(string sensorname)
        {
            // 0 is the not-found result, so callers cannot tell an unknown name apart from a real
            // version value of 0.
            int fversion = 0;
            foreach (WLSensorBasicinfo item in mSensors)
            {
                if (item.wlname == sensorname)
                {
                    return item.firmwareversion_num;
                }
            }
            return fversion;
        }
    }
}
