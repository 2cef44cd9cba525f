using com.bridara.scapp.bugreport.Properties;

namespace com.bridara.scapp.bugreport {
    /// <summary>The bug report window's texts: string entries of Properties/Resources.resx.</summary>
    internal static class StringRes {
        internal const string STR_NAME = "str_name";
        internal const string STR_DESCRIPTION = "str_description";
        internal const string STR_CRASH_DESCRIPTION = "str_crash_description";
        internal const string STR_COMMENT = "str_comment";
        internal const string STR_ERR_SEND = "str_err_send";

        internal static string get(string id) {
            return Resources.ResourceManager.GetString(id);
        }
    }
}
