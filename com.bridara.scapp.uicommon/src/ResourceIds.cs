/*
 * Integer identifiers for button captions and for text on the measure-run setup form, grouped
 * under ResourceIds.String.
 */
namespace com.bridara.scapp.uicommon
{
    public class ResourceIds
    {
        /// <summary>
        /// Inside ResourceIds, the name String refers to this nested class rather than to
        /// System.String.
        /// </summary>
        public class String
        {
            public const int button_text_ok = 1444416546;
            public const int button_text_cancel = -1070153320;
            public const int button_text_yes = -1138152543;
            public const int button_text_no = 1444416527;
            public const int button_text_ignore = -1029849576;
            public const int measurerunsetupform_title = 1960425892;
            public const int measurerunsetupform_newchart = -1275912766;
            public const int measurerunsetupform_continue = 1352921179;
        }
    }
}
