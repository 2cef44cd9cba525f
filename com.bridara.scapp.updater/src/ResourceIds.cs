/*
 * Holds integer constants named after the updater's download and message strings, which is the
 * form of key StringRes.get takes.
 */
namespace com.bridara.scapp.updater {
    
    
    public class ResourceIds {
        
        public ResourceIds() {
        }
        
        /// <summary>
        /// Inside ResourceIds, this nested class hides System.String, so code elsewhere refers to
        /// these constants as ResourceIds.String.
        /// </summary>
        public class String {
            
            /// <summary>
            /// Negative and positive values appear side by side, so the IDs follow no range or
            /// order and are used exactly as written.
            /// </summary>
            public const int download_title = -1111251534;
            
            public const int download_text = -235055013;
            
            public const int download_button_cancel = 1796241281;
            
            public const int message_exception_download_title = 1976693410;
            
            public const int message_exception_download_text = 1393105131;
            
            public const int message_cancel_download_title = 502826005;
            
            public const int message_cancel_download_text = 1515761648;
            
            public const int message_exception_launch_process_exist_title = 332021341;
            
            public const int message_exception_launch_process_exist_text = -732517144;
            
            public String() {
            }
        }
    }
}
