namespace com.bridara.scsdk {

    /// <summary>
    /// Receives sensor values through three separate methods: snapshot reads, monitoring-thread
    /// reads and bank transfers. This lets an implementation keep live readings apart from stored
    /// bank data. Each call passes a SensorDInfo array covering all sensors.
    /// </summary>
    public interface DataListener
    {
        /**
           * Called when some values are read through the method <i>refreshSnapshotValue()</i>
           * @param retSensorValues  The return values of all sensors
           */
        void onReadSnapshotValue(SensorDInfo [] retSensorValues);

        /**
           * Called when some values are read by the moritoring thread in SCDevice
           * @param retSensorValues  The return values of all sensors
           */
        void onReadMeasureValue(SensorDInfo [] retSensorValues);

        /**
           * Called when a bank data are sent from the SmartLinker
           *
           * If a user data is reported to this method, the device state is changed to DEVICE_USER_BANK_DATA.
           * It means SmartLinker is sending collected data, and SmartLinker did not save any data to the EEPROM.
           * If it receives a same sequence number data report twice, it must control logging through the Bank Control Packet.
           * (Similar method is "FLBank class" in the java language edition.)
           *
           * @param bank  The header of a bank
           * @param retSensorValues  The bank data(same as the result of refreshValue method)
           */
        void onBankDataReceived( BankInfo bank, SensorDInfo [] retSensorValues);
    }
}
