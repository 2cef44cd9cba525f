/*
 * Names the kinds of input a dialog can ask for, and maps several extra names onto the same
 * underlying values.
 */
namespace com.bridara.scapp.uicommon
{
    public enum InputType
    {
        /// <summary>
        /// Kind of input a dialog asks for.
        /// </summary>
        Alert,
        NONE = Alert, MESSAGE = Alert, INFO = Alert, WARN = Alert, General = Alert,
        Confirm,
        Text,
        /// <summary>
        /// These aliases equal Text, so ONLY_ALPHANUMERIC compares equal to Text and cannot be told
        /// apart from it.
        /// </summary>
        TEXT = Text, LineText = Text, ONLY_ALPHANUMERIC = Text,
        TextIncludeEmpty,
        MultiLineText,
        Memo = MultiLineText, INPUT_LONG_TEXT = MultiLineText,
        NumberPositiveInteger,
        NumberInteger,
        NumberPositiveDouble,
        NumberDouble,
        DOUBLE = NumberDouble, NUMBER = NumberDouble, NumOnly = NumberDouble, INPUT_ASCII_VALUE = NumberDouble
    }
}
