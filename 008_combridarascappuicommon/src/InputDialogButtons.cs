namespace com.bridara.scapp.uicommon
{
    public enum InputDialogButtons
    {
        /// <summary>
        /// Button sets for an input dialog.
        /// </summary>
        OK,
        OKCancel,
        YesNo,
        IgnoreCancel,
        YesNoIgnore,
        YesNoCancel
    }

}
