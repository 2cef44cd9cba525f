namespace InterfaceFirmwareUpdate
{
    using com.bridara.scsdk;

    /// <summary>
    /// SDK results the pages compare with: openDevice's success, and the firmware update's
    /// refusal when the interface is not in download mode (its switch is not set).
    /// </summary>
    public static class ErrorCode
    {
        public const int SUCCESS = SdkConsts.RESULT_OK;
        public const int DEVICE_MISMATCH = SdkConsts.ERROR_FIRMWARE_UPGRADE_DOWNLOAD_SWITCH_UNSET;
    }
}
