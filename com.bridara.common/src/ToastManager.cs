namespace com.bridara.common
{
    /// <summary>
    /// Shows the toasts handed to it by Toast.show; the program's main window supplies one.
    /// </summary>
    public abstract class ToastManager
    {
        public abstract void push_back(Toast toast);
    }
}
