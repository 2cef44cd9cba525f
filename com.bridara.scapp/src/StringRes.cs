using System;
using System.Collections.Generic;
using System.IO;
using com.bridara.common;

namespace com.bridara.scapp
{
    /// <summary>
    /// The main program's texts: the English table, then the table of the chosen language over it.
    /// The constants below name ids of ResourceIds.String under the names their callers use.
    /// </summary>
    public class StringRes
    {
        private static StringResource sStringRes;

        public static void Initialize(SupportLanguage language)
        {
            StringResource res = new StringResource();
            List<byte[]> tables = new List<byte[]>();
            tables.Add(Properties.Resources.strings);
            switch (language.Code)
            {
                case SupportLanguage.LanguageCode.KOREAN: tables.Add(Properties.Resources.strings_ko); break;
                case SupportLanguage.LanguageCode.PORTUGUESE: tables.Add(Properties.Resources.strings_pt); break;
                case SupportLanguage.LanguageCode.JAPANESE: tables.Add(Properties.Resources.strings_ja); break;
                case SupportLanguage.LanguageCode.HEBREW: tables.Add(Properties.Resources.strings_he); break;
                case SupportLanguage.LanguageCode.VIETNAMESE: tables.Add(Properties.Resources.strings_vn); break;
                case SupportLanguage.LanguageCode.HUNGARIAN: tables.Add(Properties.Resources.strings_hu); break;
                case SupportLanguage.LanguageCode.SPANISH: tables.Add(Properties.Resources.strings_es); break;
                case SupportLanguage.LanguageCode.CHINESE: tables.Add(Properties.Resources.strings_zh); break;
            }
            foreach (byte[] table in tables)
            {
                res.loadString(new MemoryStream(DotNetCompress.Decompress(table)));
            }
            sStringRes = res;
        }

        public static bool isInitialized()
        {
            return sStringRes != null;
        }

        public static String GetString(int id)
        {
            String str = sStringRes.getString(id);
            return str == null ? null : str.Replace(@"\n", "\n").Replace(@"\r", "\r");
        }

        public class id
        {
            public const int setting_section = ResourceIds.String.preferences_title;
            public const int setting_apply = ResourceIds.String.preferences_btn_ok;
            public const int setting_exit = ResourceIds.String.preferences_btn_cancel;
            public const int setting_version = ResourceIds.String.preferences_application_version;
            public const int setting_update_date = ResourceIds.String.preferences_update_date;
            public const int setting_language = ResourceIds.String.preferences_combobox_language;
            public const int setting_show_changes = ResourceIds.String.preferences_link_readme;
            public const int setting_homepage = ResourceIds.String.preferences_homepage;
            public const int setting_homepage_info = ResourceIds.String.common_homepage_addr;
            public const int setting_mail = ResourceIds.String.preferences_mail_to;
            public const int setting_mail_info = ResourceIds.String.common_mail_addr;
            public const int setting_restart = ResourceIds.String.preferences_message_restart;
            public const int misc_copyrights = ResourceIds.String.preferences_copyright;
            public const int language_chinese = ResourceIds.String.preferences_description_language_chinese;
            public const int language_english = ResourceIds.String.preferences_description_language_english;
            public const int language_korean = ResourceIds.String.preferences_description_language_korean;
            public const int language_portuguese = ResourceIds.String.preferences_description_language_portuguese_br;
            public const int language_japanese = ResourceIds.String.preferences_description_language_japanese;
            public const int language_hebrew = ResourceIds.String.preferences_description_language_hebrew;
            public const int language_vietnamese = ResourceIds.String.preferences_description_language_vietnamese;
            public const int language_hungarian = ResourceIds.String.preferences_description_language_hungarian;
            public const int language_spanish = ResourceIds.String.preferences_description_language_spenish;
        }

        // content tags (ContentDescriptor)
        public const int subject_physics = ResourceIds.String.content_description_subject_physics;
        public const int subject_chemistry = ResourceIds.String.content_description_subject_chemistry;
        public const int subject_biology = ResourceIds.String.content_description_subject_biology;
        public const int subject_earth_science = ResourceIds.String.content_description_subject_earth_science;
        public const int grade_elementary = ResourceIds.String.content_description_grade_elementary;
        public const int grade_middle = ResourceIds.String.content_description_grade_middle;
        public const int grade_high = ResourceIds.String.content_description_grade_high;
        public const int temperature = ResourceIds.String.content_description_sensor_temperature;
        public const int humidity = ResourceIds.String.content_description_sensor_humidity;
        public const int light = ResourceIds.String.content_description_sensor_light;
        public const int gas_pressure = ResourceIds.String.content_description_sensor_gas_pressure;
        public const int barometer = ResourceIds.String.content_description_sensor_barometer;
        public const int weather = ResourceIds.String.content_description_sensor_weather;
        public const int acceleration = ResourceIds.String.content_description_sensor_acceleration;
        public const int force = ResourceIds.String.content_description_sensor_force;
        public const int motion = ResourceIds.String.content_description_sensor_motion;
        public const int radiation = ResourceIds.String.content_description_sensor_radiation;
        public const int ultraviolet = ResourceIds.String.content_description_sensor_ultraviolet;
        public const int voltage = ResourceIds.String.content_description_sensor_voltage;
        public const int current = ResourceIds.String.content_description_sensor_current;
        public const int galvanoscope = ResourceIds.String.content_description_sensor_galvanoscope;
        public const int oscilloscope = ResourceIds.String.content_description_sensor_oscilloscope;
        public const int magnetic_field = ResourceIds.String.content_description_sensor_magnetic_field;
        public const int gps = ResourceIds.String.content_description_sensor_gps;
        public const int photogate = ResourceIds.String.content_description_sensor_photogate;
        public const int drop_count = ResourceIds.String.content_description_sensor_drop_count;
        public const int o2 = ResourceIds.String.content_description_sensor_o2;
        public const int co2 = ResourceIds.String.content_description_sensor_co2;
        public const int salinity = ResourceIds.String.content_description_sensor_salinity;
        public const int ph = ResourceIds.String.content_description_sensor_ph;
        public const int @do = ResourceIds.String.content_description_sensor_do;
        public const int orp = ResourceIds.String.content_description_sensor_orp;
        public const int dco2 = ResourceIds.String.content_description_sensor_dco2;
        public const int conductivity = ResourceIds.String.content_description_sensor_conductivity;
        public const int sound = ResourceIds.String.content_description_sensor_sound;
        public const int turbidity = ResourceIds.String.content_description_sensor_turbidity;
        public const int lung_capacity = ResourceIds.String.content_description_sensor_lung_capacity;
        public const int respiration = ResourceIds.String.content_description_sensor_respiration;
        public const int ekg = ResourceIds.String.content_description_sensor_ekg;
        public const int stethoscope = ResourceIds.String.content_description_sensor_stethoscope;
        public const int blood_pressure = ResourceIds.String.content_description_sensor_blood_pressure;
        public const int heartbeat = ResourceIds.String.content_description_sensor_heartbeat;
        public const int charge = ResourceIds.String.content_description_sensor_charge;
        public const int rotary_motion = ResourceIds.String.content_description_sensor_rotary_motion;
        public const int geo_magnetic = ResourceIds.String.content_description_sensor_geo_magnetic;
        public const int earth_temperature = ResourceIds.String.content_description_sensor_earth_temperature;
        public const int volume = ResourceIds.String.content_description_sensor_volume;
    }
}
