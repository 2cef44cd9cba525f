namespace com.bridara.scapp.uicommon
{
    public enum InputDialogButtons
    {
        /// <summary>
        /// Button sets for an input dialog.
        /// </summary>
        OK,
        OKOnly = OK, OneButton = OK,
        OKCancel,
        // NoButton: Enter gives OK with this set, and its caller waits for OK.
        OK_Cancle = OKCancel, OKNo = OKCancel, TYPE1 = OKCancel, NoButton = OKCancel,
        YesNo,
        IgnoreCancel,
        IgnoreAbort = IgnoreCancel,
        YesNoIgnore,
        YesNoCancel,
        All = YesNoCancel
    }

}
