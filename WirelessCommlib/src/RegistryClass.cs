/*
 * Stores integer settings as strings under HKEY_LOCAL_MACHINE\Software\<appname>, creating that
 * key when absent. Any exception is swallowed: loading returns int.MinValue and saving returns
 * false.
 */
using System;
using Microsoft.Win32;

namespace WirelessCommlib
{
    public class RegistryClass
    {
        public static int LoadRegvalueInt(string appname, string regkey)
        {
            string MonthKeyName = @"Software\" + appname;
            try
            {
                RegistryKey regkResult;
                // The key is opened writable because a missing key is created here, so even a read
                // can create it.
                regkResult = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(MonthKeyName, true);

                if (regkResult == null)
                {
                    regkResult = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(MonthKeyName);
                }

                // `as string` gives null for a value not stored as a string, such as a DWORD,
                // which then reads as int.MinValue.
                string str = regkResult.GetValue(regkey) as string;
                if (str == null)
                    return int.MinValue;

                int value = Int32.Parse(str);

                return value;
            }
            catch (Exception e)
            {
                return int.MinValue;
            }
        }

        public static bool SaveRegvalueInt(string appname, string regkey, int svalue)
        {
            string MonthKeyName = @"Software\" + appname;
            try
            {
                RegistryKey regkResult;
                regkResult = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(MonthKeyName, true);

                if (regkResult == null)
                {
                    regkResult = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(MonthKeyName);
                }

                // The value is saved as text so that LoadRegvalueInt's string cast and Int32.Parse
                // can read it back.
                string str = svalue.ToString();
                regkResult.SetValue(regkey, str);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        
    }
}
