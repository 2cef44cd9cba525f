namespace com.bridara.scsdk {

    /// <summary>
    /// Describes one sensor on one channel: its SENSOR_ID_CODE, names, units, data blocks, text
    /// formatting, calibration points, and barometer and photogate parameters. Listener callbacks
    /// pass arrays of this interface.
    /// </summary>
    public interface SensorDInfo
	{
        /// <summary>
        /// get channel number
        /// </summary>
        /// <returns> channel number</returns>
        int getChannel();

        /// <summary>
        /// sensor ID, Software dependent value, use getId() method in the SpecifiedSensorTypes class vandor made.
        /// </summary>
        /// <returns></returns>
        SENSOR_ID_CODE getSensorId();

        /// <summary>
        /// if returned true, you have to measure after getting zero adjust value
        /// </summary>
        /// <returns></returns>
        bool isKType();

        string getName();

        string getFullName();

        string getTTSText();

        string getManualFileName();

        int getUnitCount();

        SensorUnitDInfo getUnit( int unitIndex);

        bool isSameUnit( int unitIndex1, int unitIndex2);

        bool canRangeChange();

        bool canShowGauge();

        bool canUserCalibration();

        bool canZeroSet();

        bool canSpecialFunction();

        int dataCount();

        DataBlock getData( int index);

        string formatData( int dataIndex, bool isBriefFormat, bool showAbsValue);

        string formatData( int dataIndex, bool isBriefFormat, string multiUnitDelimitor, bool showAbsValue);

        double [] getCalibrationPointValues();

        /// <summary>
        /// return y-differential
        /// </summary>
        /// <returns></returns>
        double getBarometerParam();

        void setBarometerParam( double value);

        bool isPhotogateSensor();

        bool isDropCounterSensor();

        double getPhotogateParam( int paramIndex);

        /// <summary>
        /// Counterpart of getPhotogateParam for the same paramIndex.
        /// </summary>
        void setPhotogateParam( int paramIndex, double value);

        bool isNeedToIncrByOne();

        bool isNeedToCustomX();

        SensorDInfo makeClone();
    }

}
