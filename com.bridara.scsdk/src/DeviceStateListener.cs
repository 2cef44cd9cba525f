namespace com.bridara.scsdk {

    /// <summary>
    /// Receives device events: firmware update start, progress and result, measurement stops,
    /// detachment, new or changed sensors, battery state, bank header reads and bank deletions. The
    /// battery state can be any BatteryState member, Discharge included. Reason codes are plain
    /// ints named by DeviceConnection constants. In onBankDeleted, 0xFF (255) means every bank, not
    /// a single index.
    /// </summary>
    public interface DeviceStateListener
    {
        /**
         *  Called when firmware update start
         */
        void onDeviceUpdateStart();

        /**
         * Called when firmware is updated a packet.
         * @param sendCount  A total sending counts
         * @param successCount  A success count
         * @param errorCount  A error count
         */
        void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount);

        /**
         * Called when firmware update finished, success or fail.
         * @param success  true if success.
         * @param reason   DeviceConnection.UPDATE_ERROR_CODE_NONE if success.
         */
        void onDeviceUpdateResult( bool success, int reason);

        /**
         * Called when getMeasuredData etc not responded.
         * It can only occur in the QUSB_100 internal software version 0.0.1, so it isn't used after that.
         * If occurs, it must reboot the device of version 0.0.1 to resolve this problem.
         * @param reason  DeviceConnection.MONITORING_STOP_USER_REQUEST or DeviceConnection.MONITORING_STOP_ERROR
         */
        void onDeviceMeasureStopped(int reason);

        /**
         * Called when the device is unplugged
         * @param reason  DeviceConnection.TRIGGER_DETACHED
         */
        void onDeviceDisconnected(int reason);

        /**
         * Called when a new sensor is detected by auto song
         */
        void onDetectNewSensor();

        /**
         * Called when a sensor is changed, a QUSB_IMAKER is reboot after upgrade the sensor type.
         * @param sensorInfos  changed SensorDInfo every channel
         */
        void onSensorChanged(SensorDInfo[] sensorInfos);

        /**
         * Called when the battery state of SmartLinker is changed
         * @param state  Unknown or LowAlert or Charge or FullCharged
         * @param remains  remain time(minute)
         */
        void onBatteryStateChanged(BatteryState state, int remains);

        /**
         * Called when bank information read from a SmartLinker finished
         * @param success  True if success
         * @param bankInfos  An array of bank header. Null value if unsuccessful.
         */
        void onBankInfoReceived(bool success, BankInfo[] bankInfos);

        /**
         * Called when bank deletion finished
         * @param success  True if success
         * @param bankIndex  The deleted index, or 0xFF for all banks.
         */
        void onBankDeleted( bool success, int bankIndex);
    }
}
