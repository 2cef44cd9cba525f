namespace com.bridara.scapp.uicommon
{
    public enum InputType
    {
        /// <summary>
        /// Kind of input a dialog asks for.
        /// </summary>
        Alert,
        Confirm,
        Text,
        TextIncludeEmpty,
        MultiLineText,
        NumberPositiveInteger,
        NumberInteger,
        NumberPositiveDouble,
        NumberDouble
    }
}
