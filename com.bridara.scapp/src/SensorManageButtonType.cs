namespace com.bridara.scapp
{
    /// <summary>The manage buttons of a large snapshot tile (carried in the button's Tag).</summary>
    public enum SensorManageButtonType
    {
        ZeroSet,
        Calibration,
        Setting,
        SpecialFunction,
        Help
    }
}
