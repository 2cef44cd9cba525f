/*
 * Sensor setup routines for the nested Region_InitSensor helper of FreeLinker2. Each takes a
 * channel, a SensorDInfoImpl, or both, and either talks to the sensor through mParent's
 * mOneShotReadDelegator and mOneShotWriteDelegator or reshapes the calibration data held on the
 * SensorDInfoImpl. The EEPROM readers decode a 128-byte image into calibration function 0. The
 * matching _Process_After_CalibrationInfo_Read methods then derive or share the parameters of the
 * other entries from entry 0, so they rely on entry 0 already being filled. The K-type methods
 * check stored factory ADC reference points against built-in defaults and send start and stop
 * frames, while the rest write fixed register sequences to configure single sensor chips. Most
 * hardware methods return false at the first checked read or write that fails, so later steps are
 * not sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bridara.common;

namespace com.bridara.scsdk
{
    public partial class FreeLinker2 : SMBLDevice
    {
        internal partial class Region_InitSensor
        {
            /// <summary>
            /// Reconciles the factory ADC reference points stored in sensorInfo with built-in
            /// defaults for the K-type sensor id. The reference sensor values are always written
            /// into mKTypeCoEfficients_SensorValue_ByFactory. Each stored ADC count is then checked
            /// against a window around its default, and only if any count lies outside its window
            /// are all the defaults written over the stored counts. Sensor ids without a case
            /// return before anything is touched.
            /// </summary>
            private void
            _KType_CalibrationValueAdjust
            (
                int  channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                // Reference readings and the ADC counts expected for them, paired by index. Each
                // pair of arrays has two or three entries, and that length selects the bound-check
                // branch below.
                float[] counterpartSensorValues;
                int[] sensorAdcValues;
                // Set only for SMBL_KTYPE_ORP, whose default counts rise as the reading falls.
                // Both arrays are flipped around the check so that each branch sees the largest
                // count first.
                bool isDescendingOrder = false;
           
                SENSOR_ID_CODE sensorIdCode = sensorInfo.getSensorId();
                switch( sensorIdCode)
                {
                    case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
                        // Three points spaced 12000 counts apart. The three-point branch uses half
                        // the spacing, 6000, so stored counts are kept only when they lie strictly
                        // between 6000 and 18000, -6000 and 6000, and -18000 and -6000.
                        counterpartSensorValues = new float[] { +10, +7, 4};
                        sensorAdcValues = new int[] { +12000 ,    0   , -12000 };
                        break;
                    case SENSOR_ID_CODE.SMBL_KTYPE_O2:
                        // Two points, so the two-point branch uses 30% of the spacing: round(6144
                        // * 0.3) = 1843. Stored counts are kept only strictly inside 4301..7987
                        // and -1843..1843.
                        counterpartSensorValues = new float [] { 20.9f, 0 };
                        sensorAdcValues = new int [] { 6144, 0 };
                        break;
                    case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
                        // Uneven spacing gives uneven windows: spanPositive = round(17250 * 0.5) =
                        // 8625 and spanNegative = round(2100 * 0.5) = 1050. The accepted ranges
                        // are therefore 10725..27975, 1050..10725 and -1050..1050, all exclusive.
                        counterpartSensorValues = new float[] { 12890f, 1413f, 0 };
                        sensorAdcValues = new int[] { 19350 , 2100, 0 };
                        break;
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
                        // shipment my 35 ppt assume
                        counterpartSensorValues = new float[] { 35f, 0 };
                        sensorAdcValues = new int[] { 19000, 0 }; 
                        break;
                    case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
                        // Both half-gaps are 8143 * 0.5 = 4071.5. Math.Round rounds halves to even
                        // by default, so both spans become 4072.
                        counterpartSensorValues = new float[] { 30f , 15f, 0 }; 
                        sensorAdcValues = new int[] { 16286, 8143, 0 }; 
                        break;
                    case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
                        // Readings run high to low while counts run low to high. After the
                        // reversal below, the counts are 24000, 0, -24000, which gives spans of
                        // 12000 on both sides.
                        counterpartSensorValues = new float[] { 1000,  0,  -1000 };
                        sensorAdcValues = new int[] { -24000 , 0 ,  24000 };
                        isDescendingOrder = true;
                        break;
                    // Any other sensor id leaves both coefficient arrays unchanged.
                    default:
                        return;
                }

                // The reference values are stored whatever the ADC check decides, and in their
                // listed order, with no reversal for ORP. The factory array must hold at least as
                // many entries as the chosen defaults.
                for ( int i = 0;  i < counterpartSensorValues.Length;  ++i)
                {
                    sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[i] =  counterpartSensorValues[i];
                }
                // For ORP both the defaults and the stored counts are reversed, so index i of each
                // refers to the same point during the comparison. Only the first
                // sensorAdcValues.Length stored entries are flipped.
                if ( isDescendingOrder )
                {
                    System.Array.Reverse(sensorAdcValues);
                    System.Array.Reverse
                    (
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory
                    ,   0
                    ,   sensorAdcValues.Length
                    );

                }

                // Ends as true only when every stored count lies inside its window, in which case
                // the stored counts are kept. The initial value is overwritten by the first check
                // in either branch.
                bool bRejectFactoryInitValue = true;
               
     
                // Two-point sensors use one span on both sides of each point, taken as 30% of the
                // spacing between the two defaults.
                if ( 2 == sensorAdcValues.Length )
                {
                    int spanPositive = (int)Math.Round( ( sensorAdcValues[0] - sensorAdcValues[1] ) * 0.3 );
                    int spanNegative =  spanPositive;
                    bRejectFactoryInitValue = checkBound
                                              ( 
      	 	 	 	 	 	 	 	 	 	          sensorAdcValues[0], spanPositive, spanNegative
                                              ,         sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[ 0 ]
                                              );
                    // The && stops evaluation at the first stored count outside its window.
                    bRejectFactoryInitValue =  bRejectFactoryInitValue &&
                                               checkBound
      	 	 	 	 	 	 	 	 	 	   (
                                               sensorAdcValues[ 1 ],  spanPositive, spanNegative 
                                               ,     sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[ 1 ]
                                               );

                    // One count outside its window replaces both stored counts with the defaults,
                    // not only the failing one.
                    if ( ! bRejectFactoryInitValue )
                    {
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] = sensorAdcValues[0];
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] = sensorAdcValues[1];
                    }
                }
                else
                {
                    // Three-point sensors use half the gap above the middle default and half the
                    // gap below it. The top point uses the upper half-gap on both sides, the
                    // bottom point uses the lower half-gap on both sides, and the middle point
                    // uses one of each.
                    int spanPositive = (int)Math.Round( (sensorAdcValues[0] - sensorAdcValues[1]) * 0.5);
                    int spanNegative = (int)Math.Round( (sensorAdcValues[1] - sensorAdcValues[2]) * 0.5);
   
                    
                    bRejectFactoryInitValue =  checkBound
                                              (
                                                sensorAdcValues[0] , spanPositive, spanPositive
                                                ,     sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[ 0 ]
                                              );
                    // The middle point's window is asymmetric: it reaches spanPositive above its
                    // default and spanNegative below it.
                    bRejectFactoryInitValue =  bRejectFactoryInitValue &&
                                               checkBound
                                              (
                                                sensorAdcValues[ 1 ],  spanPositive, spanNegative 
                                                ,     sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[ 1 ]
                                               );
                    bRejectFactoryInitValue =  bRejectFactoryInitValue &&
                                               checkBound
                                               (
                                                sensorAdcValues[ 2 ],  spanNegative, spanNegative 
                                                ,     sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[ 2 ]
                                               );    

                    // As in the two-point case, all three stored counts are replaced together.
                    if ( ! bRejectFactoryInitValue )
                    {
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] = sensorAdcValues[0];
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] = sensorAdcValues[1];
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2] = sensorAdcValues[2];
                    }
                }

                 // Puts the stored ORP counts back into their original order. If the defaults were
                 // written, they end up as -24000, 0, 24000, matching the declaration order.
                 if ( isDescendingOrder )
                 {
                    System.Array.Reverse
                    (
                        sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory
                    ,   0
                    ,   sensorAdcValues.Length
                    );
                 }

                 // The flag is true when the stored counts passed and were kept, so the debug line
                 // reports the stored values as valid. The error line marks the path where the
                 // defaults were written.
                 if ( bRejectFactoryInitValue )
                 {
                     Log.d("CalibAdjust", "Factory params value is VALID!!");
                 }
                 else
                 {
                     Log.e("CalibAdjust", "Factory params value is INVALID!! overWrite Default Values");
                 }
            
            }


            /// <summary>
            /// Exclusive window test: true only when currentValue is strictly greater than
            /// defaultValue - spanNegative and strictly less than defaultValue + spanPositive. For
            /// defaultValue 12000 and both spans 6000, the values 6000 and 18000 fail while 6001
            /// passes.
            /// </summary>
            private static bool checkBound
            (
                int  defaultValue
            ,   int spanPositive
            ,   int spanNegative
            ,   int currentValue
            )
            {
                return currentValue <defaultValue + spanPositive &&
                                    defaultValue-spanNegative <currentValue;
            }


            /// <summary>
            /// Derives the later calibration entries from entry 0 once calibration info has been
            /// read, depending on the sensor id. For K-type temperature, every entry shares entry
            /// 0's parameter array object, so a later write through any entry is seen by all of
            /// them. For K-type current and voltage, entry 1 gets a new array holding each
            /// parameter scaled by 1000. Other ids are left as they are.
            /// </summary>
            internal void
            _KType_Process_After_CalibrationInfo_Read
            (
                SensorDInfoImpl sensorInfo
            )
            {
                switch ( sensorInfo.getSensorId() )
                {
                    case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE :
                        // Starts at 1 because entry 0 is the source; a list with a single entry
                        // leaves nothing to do.
                        for ( int
                                i=  1
                                ; 
                                i <  sensorInfo.mCalibrationFuncList.Length
                                ;
                                ++i
                            )
                        {
                            // Assigning an array copies the reference, not the elements.
                            sensorInfo.mCalibrationFuncList[i].FunctionParams = 
                            sensorInfo.mCalibrationFuncList[0].FunctionParams;
                        }
                    return;
                    case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT :
                    {
                        // Entry 1 must exist. The scaled values go into a separate array, so later
                        // changes to entry 0 do not reach it.
                        CalibrationFunction cfFrom = sensorInfo.mCalibrationFuncList[0];
                        CalibrationFunction cfTo = sensorInfo.mCalibrationFuncList[1];
                        cfTo.FunctionParams= new double[cfFrom.FunctionParams.Length];
                        for ( int i = 0 ; i < cfFrom.FunctionParams.Length ; ++i )
                        {
                            // Each parameter is multiplied by 1000, so a parameter of 0.0025
                            // becomes 2.5. The float literal is widened to double before the
                            // multiplication.
                            cfTo.FunctionParams[i] = cfFrom.FunctionParams[i]*1000.0F;
                        }
                    }
                    return;
                    case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE :
                    {
                        // The same scaled copy as the current case, applied to the voltage sensor.
                        CalibrationFunction cfFrom = sensorInfo.mCalibrationFuncList[0];
                        CalibrationFunction cfTo = sensorInfo.mCalibrationFuncList[1];
                        cfTo.FunctionParams= new double[cfFrom.FunctionParams.Length];
                        for ( int i = 0 ; i < cfFrom.FunctionParams.Length ; ++i )
                        {
                            cfTo.FunctionParams[i] = cfFrom.FunctionParams[i]*1000.0F;
                        }
                    }
                    return;
                } // end of switch
            }


            /// <summary>
            /// Sends the K-type start frame. It reads one byte from register 18 and two bytes from
            /// register 112 at KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, then writes four bytes:
            /// 0x53 followed by those three bytes. The read bytes form the frame, so any failed
            /// read returns false before the write is sent.
            /// </summary>
            internal bool
            _KType_StartCommand
            (
                int channel
            )
            {
                // One buffer serves both reads and the outgoing frame. MULTISAMPLING_BLOCK_NUM
                // must be at least 4 because data[3] is written below.
                byte[] data = new byte[ MULTISAMPLING_BLOCK_NUM ];
                byte lastData_d =0;
                byte lastData_e =0;
                byte lastData_i =0;

                bool bRet = mParent.mOneShotReadDelegator._readCompactKType_32Byte
                            (
                                channel                             //  i_channel
                            ,   KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS //  i_i2cAddr
                            ,   18                          //  i_reg
                            ,   1                           //  i_len
                            ,   data                           //  o_readData
                            );
                if ( ! bRet ) return false;
                // Saved before the next read overwrites data[0].
                lastData_d = data[0];

                bRet = mParent.mOneShotReadDelegator._readCompactKType_32Byte
                (
                    channel                             //  i_channel
                    ,   KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS //  i_i2cAddr
                    ,   112                          //  i_reg
                    ,   2                           //  i_len
                    ,   data                           //  o_readData
                    );
                if ( ! bRet ) return false;
                lastData_e = data[0];
                lastData_i = data[1];
      

                // Frame layout: command byte, then the register-18 byte, then the two register-112
                // bytes in the order they were read.
                data[0] = 0x53;
                data[1] = lastData_d;
                data[2] = lastData_e;
                data[3] = lastData_i;


                bRet=mParent.mOneShotWriteDelegator._writeSimple_32Byte
                          (
                            channel //  i_channel                             
                        ,   KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS 
                        ,   data   //  i_writeData
                        ,   4//  i_length
                        );
                if ( ! bRet ) return false;

                return true;
            } // end of _KType_StartCommand


            /// <summary>
            /// Sends the single-byte frame 0x73 to the same address and returns the write's result
            /// directly.
            /// </summary>
            internal bool
            _KType_StopCommand
            (
                int channel
            )
            {
                byte[] data = new byte[1];
                data[0] = 0x73;
                return mParent.mOneShotWriteDelegator._writeSimple_32Byte
                          (
                            channel //  i_channel                             
                        ,   KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS 
                        ,   data   //  i_writeData
                        ,   1//  i_length
                        );
            } // end of _KType_StopCommand


            /// <summary>
            /// Reads the sensor's 128-byte EEPROM image, decodes it as the formula layout, and
            /// loads calibration function 0 with a function type and eight coefficients. Returns
            /// false only when the EEPROM read fails; an unknown formula code still succeeds and is
            /// treated as linear.
            /// </summary>
            internal bool
            _CTypeEEPROM
            (
                int      channel
            ,   SensorDInfoImpl   sensorInfo
            )
            {
                byte[]  readData = new byte[128];

                bool bRet =  mParent
                                .mOneShotReadDelegator
                                .readEEPROM_4Block(  channel, 128, readData );
                if ( false == bRet )
                {
                    return false;
                }
                Calibration_EEPROM_FORMULA
                eeprom_cal = new Calibration_EEPROM_FORMULA();
                // The buffer wraps the bytes just read, so decoding works on this image.
                ByteBuffer bytebuf = ByteBuffer.wrap(readData);
                eeprom_cal.DeserializeData(bytebuf);
    	 
      	 	 	// calfunc[0] : current type 
      	 	 	// calfunc[1] : display type

                CalibrationFunction calfunc = sensorInfo.mCalibrationFuncList[0];
      	     
                // The function type always follows the factory formula code, even when user
                // coefficients are loaded below.
                switch ( eeprom_cal.m_calctype_factory)
                {
                    case CALIBRATION_FORMULA.CAL_ZMD_3_PN_A_D:
                    calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL;

                    break;
                    case CALIBRATION_FORMULA.CAL_FORMULA_QUAD:
                        calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2;
                        break;
                    case CALIBRATION_FORMULA.CAL_FORMULA_POWER:
                        calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POWER;
                        break;
                    case CALIBRATION_FORMULA.CAL_FORMULA_LINEAR:
                        calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
                        break;
                    default:
                        // unknown formula from eeprom
                        // just set to linear
                        calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
                        break;
                }
                // A new zero-filled array replaces any previous parameters. Only the first eight
                // slots are filled, so MULTISAMPLING_BLOCK_NUM must be at least 8, and any later
                // slots stay 0.
                calfunc.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];
      	 	 	float[] cal_formular = null;
                // User coefficients are chosen whenever the decoded image reports a user
                // calibration; otherwise the factory coefficients are used.
                if ( eeprom_cal.hasUserCalibration() )
                {
                    cal_formular = eeprom_cal.m_cal_formula_user;
                }
                else
                {
                    cal_formular = eeprom_cal.m_cal_formula_factory;
                }
                // Both coefficient arrays must hold at least eight values, and each float is
                // widened to double.
                for ( int i = 0  ;  i< 8 ; ++i)
                {
                    calfunc.FunctionParams[i] = cal_formular[i];
                }
                return true;
            }


            /// <summary>
            /// For SMBL_LIGHT_EEPROM, gives every entry after 0 its own copy of entry 0's
            /// parameters, then applies a per-entry adjustment taken from the static status's
            /// calibration list. Parameter 0 is multiplied by the adjustment's parameter 0, and the
            /// adjustment's parameter 1 is added to parameter 1. For example, base 2 and 5 with
            /// adjustment 10 and 1 give 20 and 6. Other sensor ids are untouched.
            /// </summary>
            internal void
            _CTypeEEPROM_Process_After_CalibrationInfo_Read
            (
                SensorDInfoImpl sensorInfo
            )
            {
                SENSOR_ID_CODE sensorId = sensorInfo.getSensorId();
                switch ( sensorId )
                {
                    case SENSOR_ID_CODE.SMBL_LIGHT_EEPROM:
                        CalibrationFunction calFunc0 = sensorInfo.mCalibrationFuncList[0];
                        // Indexed with the same i as mCalibrationFuncList, so it must have at
                        // least as many entries. Its entry 0 is never read here.
                        List<CalibrationFunction> calList = sensorInfo.getStaticStatus().CalibrationInfo.calFuncList;

                        // for on shot of Light, all values have same format
                        for ( int i=1;  i<sensorInfo.mCalibrationFuncList.Length;  ++i)
                        {
                            CalibrationFunction calFunc = sensorInfo.mCalibrationFuncList[i];
                            // Each entry gets a separate array, so the adjustment below does not
                            // change entry 0 or any other entry.
                            calFunc.FunctionParams = new double[calFunc0.FunctionParams.Length];
                            Array.Copy(calFunc0.FunctionParams, calFunc.FunctionParams, calFunc0.FunctionParams.Length);
                            CalibrationFunction adjustCalUnit = calList[i];
                            calFunc.FunctionParams[0]*= adjustCalUnit.FunctionParams[0];
                            calFunc.FunctionParams[1]+= adjustCalUnit.FunctionParams[1];
                        }
                    break;
                }
            }


            /// <summary>
            /// Loads calibration function 0 for a Z-type sensor from its EEPROM. A four-byte read
            /// first sets mIsAnalogZmd. The 128-byte image is then decoded as the ZMDB layout, and
            /// its factory type code selects one of three layouts and sets mEEPROM_Type to match.
            /// Returns false only when either EEPROM read fails; every decoded branch returns true,
            /// including unrecognised type codes.
            /// </summary>
            internal bool
            _ZTypeEEPROM
            (
                int      channel
            ,   SensorDInfoImpl   sensorInfo
            )
            {
      	 	 	byte[] byteData_71 = new byte[ 4 ];
      	 	 	bool bRet = mParent.mOneShotReadDelegator._readEEPROM
      	 	 	               (channel, 87, 0, 4, byteData_71);
      	 	 	if ( false == bRet ) return false;

                // Only the fourth byte of the short read is used. The flag is set when that byte
                // equals the character code of 'F'.
                sensorInfo.mIsAnalogZmd = ( 'F' == byteData_71[3]);

      	 	 	byte[] byteData = new byte[128];
      	 	 	bRet =  mParent
                                .mOneShotReadDelegator
                                .readEEPROM_4Block(  channel, 128, byteData );
                if ( false == bRet )
                {
                    Log.e("Critical", "ZMD type read error!!!!");
                    return false;
                }
                CalibrationFunction calfunc = sensorInfo.mCalibrationFuncList[ 0];
                ByteBuffer bytebuf = ByteBuffer.wrap(byteData);

                // The image is decoded as ZMDB first so that m_calctype_factory can be inspected.
                // The other two branches decode the same bytes again in their own layout.
                Calibration_EEPROM_ZMDB eepromCal_oldDigital;

                eepromCal_oldDigital = new Calibration_EEPROM_ZMDB();
                eepromCal_oldDigital.DeserializeData(bytebuf);
      	 	 	if ( CALIBRATION_FORMULA.CAL_ZMD_3_PN_A_D ==
                                 eepromCal_oldDigital.m_calctype_factory )
                {
                    sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.ZMDB;
                    // Ten parameters are filled, so MULTISAMPLING_BLOCK_NUM must be at least 10.
                    calfunc.FunctionParams = new double[ MULTISAMPLING_BLOCK_NUM ];
                    calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL;
                    // Either all ten user values or all ten factory values are loaded, never a
                    // mix. Slots 0-4 take the Zmd zero level, positive gain, positive offset,
                    // negative gain and negative offset; slots 5-9 take the matching Ai values.
                    if ( eepromCal_oldDigital.hasUserCalibration() )
                    {
                        calfunc.FunctionParams[0] = eepromCal_oldDigital.m_Zmdzerolevel_user;
                        calfunc.FunctionParams[1] = eepromCal_oldDigital.m_Zmdpositivegain_user;
                        calfunc.FunctionParams[2] = eepromCal_oldDigital.m_Zmdpositiveoffset_user;
                        calfunc.FunctionParams[3] = eepromCal_oldDigital.m_Zmdnegativegain_user;
                        calfunc.FunctionParams[4] = eepromCal_oldDigital.m_Zmdnegativeoffset_user;
                        calfunc.FunctionParams[5] = eepromCal_oldDigital.m_Aizerolevel_user;
                        calfunc.FunctionParams[6] = eepromCal_oldDigital.m_Aipositivegain_user;
                        calfunc.FunctionParams[7] = eepromCal_oldDigital.m_Aipositiveoffset_user;
                        calfunc.FunctionParams[8] = eepromCal_oldDigital.m_Ainegativegain_user;
                        calfunc.FunctionParams[9] = eepromCal_oldDigital.m_Ainegativeoffset_user;
                    }
                    else
                    {
                        calfunc.FunctionParams[0] = eepromCal_oldDigital.m_Zmdzerolevel;
                        calfunc.FunctionParams[1] = eepromCal_oldDigital.m_Zmdpositivegain;
                        calfunc.FunctionParams[2] = eepromCal_oldDigital.m_Zmdpositiveoffset;
                        calfunc.FunctionParams[3] = eepromCal_oldDigital.m_Zmdnegativegain;
                        calfunc.FunctionParams[4] = eepromCal_oldDigital.m_Zmdnegativeoffset;
                        calfunc.FunctionParams[5] = eepromCal_oldDigital.m_Aizerolevel;
                        calfunc.FunctionParams[6] = eepromCal_oldDigital.m_Aipositivegain;
                        calfunc.FunctionParams[7] = eepromCal_oldDigital.m_Aipositiveoffset;
                        calfunc.FunctionParams[8] = eepromCal_oldDigital.m_Ainegativegain;
                        calfunc.FunctionParams[9] = eepromCal_oldDigital.m_Ainegativeoffset;

                    }
                    Log.d("trace",  "m_calctype_factory = " + eepromCal_oldDigital.m_calctype_factory);
                    Log.d("trace", "m_Zmdzerolevel = " + eepromCal_oldDigital.m_Zmdzerolevel);
                    Log.d("trace", "m_Zmdpositiveoffset = " + eepromCal_oldDigital.m_Zmdpositiveoffset);
                    Log.d("trace", "m_Ainegativegain = " + eepromCal_oldDigital.m_Ainegativegain);

                }
                else if ( (int)eepromCal_oldDigital.m_calctype_factory > FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE )
                {
                    // Reached when the type code is not the ZMD code and, taken as an integer,
                    // exceeds FREELINKER2_FIRMWARE_BIN_WRITE_BLOCK_SIZE. The image is then handled
                    // as the formula layout.
                    sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.FORMULA;
                    // The same image is decoded a second time, after reset, as the formula layout.
                    bytebuf.reset();
                    Calibration_EEPROM_FORMULA tmp_eeprom_cal = new Calibration_EEPROM_FORMULA();

                    tmp_eeprom_cal.DeserializeData(bytebuf);

                    // Same code-to-function mapping as _CTypeEEPROM, except that the ZMD code is
                    // not listed here and would fall through to linear.
                    switch ( tmp_eeprom_cal.m_calctype_factory)
                    {
                        case CALIBRATION_FORMULA.CAL_FORMULA_QUAD:
                            calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2;
                            break;
                        case CALIBRATION_FORMULA.CAL_FORMULA_POWER:
                            calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POWER;
                            break;
                        case CALIBRATION_FORMULA.CAL_FORMULA_LINEAR:
                            calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
                            break;
                        default:
                            // unknown formula from eeprom
                            // just set to linear
                            calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
                            break;
                    }
                    // Only eight slots are filled below; the rest stay 0.
                    calfunc.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];
                    var cal_func_array = calfunc.FunctionParams;

                    float[] cal_formular = null;
                    if ( tmp_eeprom_cal.hasUserCalibration() )
                    {
                        // update user Cal
                        cal_formular = tmp_eeprom_cal.m_cal_formula_user;
                    }
                    else
                    {
                        // update factoryCal
                        cal_formular = tmp_eeprom_cal.m_cal_formula_factory;
                    }

                    // As in _CTypeEEPROM, user coefficients win when a user calibration is
                    // present, and both arrays need at least eight values.
                    for ( int i = 0  ;  i< 8 ; ++i)
                    {
                        cal_func_array[i] = cal_formular[i];
                    }
                }
                else
                {
                    // Every remaining type code uses the plain layout.
                    sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.NORMAL;

                    bytebuf.reset();

                    Calibration_EEPROM eepromCal = new Calibration_EEPROM();
                    eepromCal.DeserializeData(bytebuf);
                    // The one-point offset code leaves calibration function 0 exactly as it was
                    // before this call. The trace lines read its parameters 0 and 1, so those must
                    // already exist.
                    if ( CALIBRATION_FORMULA.CAL_1POINT_OFFSET == eepromCal.m_calctype_factory)
                    {
                        Log.d("trace", "ncalFunction = " + calfunc.ncalFunction);
                        Log.d("trace", "gain = " + calfunc.FunctionParams[0]);
                        Log.d("trace", "offset = " + calfunc.FunctionParams[1]);
                    }
                    else
                    {
                        // Every other code replaces the parameters with a zeroed array. Only the
                        // two-point code below fills it, so any other code ends with zero
                        // parameters and an unchanged ncalFunction.
                        calfunc.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];

                        if ( CALIBRATION_FORMULA.CAL_2POINT == eepromCal.m_calctype_factory )
                        {
                            calfunc.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT;

                            // These initial values are always overwritten by one of the two
                            // branches below.
                            double ad1 =0, ad2=1, p1 =0, p2 =1;

                            // User points are used only when the user type is two-point; any other
                            // user type falls back to the factory points.
                            if ( eepromCal.m_calctype_user == CALIBRATION_FORMULA.CAL_2POINT )
                            {
                                ad1 = eepromCal.m_cal_ad_data_user[0];
                                ad2 = eepromCal.m_cal_ad_data_user[1];
                                p1 = eepromCal.m_cal_point_user[0];
                                p2 = eepromCal.m_cal_point_user[1];
                            }
                            else
                            {
                                ad1 = eepromCal.m_cal_ad_data_factory[0];
                                ad2 = eepromCal.m_cal_ad_data_factory[1];
                                p1 = eepromCal.m_cal_point_factory[0];
                                p2 = eepromCal.m_cal_point_factory[1];
                            }

                            // Fits the line through (ad1, p1) and (ad2, p2), giving slope aa and
                            // intercept bb. For example, ad1 = 1000, ad2 = 3000, p1 = 0 and p2 =
                            // 100 give aa = -100 / -2000 = 0.05 and bb = 100 - 150 = -50, so 1000
                            // counts map to 0. Equal ADC values divide by zero, which in double
                            // arithmetic yields infinity or NaN rather than an exception.
                            double aa = ( p1-p2  )/( ad1  - ad2 );
                            double bb = p2 -( aa* ad2);

                            calfunc.FunctionParams[0] = aa;
                            calfunc.FunctionParams[1] = bb;

                            Log.d("trace",",ad1=" +ad1 + ",ad2=" +ad2 + ",val1=" +p1 + ",val2=" +p2 );
                            Log.d("trace",",AA=" +aa + ",BB=" +bb);
                        }//end of if...else...

                    } //end of if...else...

                }

                return true;
            }//end of _ZTypeEEPROM


            /// <summary>
            /// After a Z-type EEPROM read, makes every calibration entry of the listed current,
            /// voltage and force sensors share entry 0's parameter array object. A later change
            /// made through any entry therefore appears in all of them. Other ids are left
            /// unchanged.
            /// </summary>
            internal void
            _ZTypeEEPROM_Process_After_CalibrationInfo_Read
            (
                SensorDInfoImpl sensorInfo
            )
            {
                SENSOR_ID_CODE sensorId = sensorInfo.getSensorId();
                switch ( sensorId)
                {
                    case SENSOR_ID_CODE.SMBL_ZCURRENT:
                    case SENSOR_ID_CODE.SMBL_ZCURRENT_TYPEB:
                    case SENSOR_ID_CODE.SMBL_ZVOLTAGE_TYPEB:
                    case SENSOR_ID_CODE.SMBL_ZVOLTAGE:
                    case SENSOR_ID_CODE.SMBL_ZFORCE:
                    case SENSOR_ID_CODE.SMBL_ZFORCE_TYPEB:
                        // for ZTypeEEPROM, all values have same format
                        for (int i=1;  i<sensorInfo.mCalibrationFuncList.Length;  ++i)
                        {
                            sensorInfo.mCalibrationFuncList[i].FunctionParams =
                            sensorInfo.mCalibrationFuncList[0].FunctionParams;

                        }
                    break;
                }
            }


            /// <summary>
            /// Configures the sensor at the slave address taken from sensorInfo's static status. It
            /// runs a fixed sequence of register writes, then parameter sets, then the measurement
            /// rate, then a final command. IsUV only changes the value written to REG_MODE. The
            /// results of the individual calls do not affect the outcome: the method returns true
            /// whenever the sequence runs to its end.
            /// </summary>
            internal
            bool
            _HeartRateInner
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            ,   bool  IsUV
            )
            {
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                // measure rate
                short WAIT_VALUE  = 0x0003;

                // gain multipliers
                byte GAIN_FACTOR_0     = 1;
                byte GAIN_FACTOR_1     = 1;
                byte GAIN_FACTOR_2     = 1;

                // registers
                byte REG_MODE          = 0x0F;
                // Three register numbers take their values from class constants that other
                // routines also use, so changing those constants also changes which registers are
                // written here.
                byte REG_SETUP_0       = MULTISAMPLING_BLOCK_NUM;
                byte REG_SETUP_1       = KTYPE_REGISTER_FACTORY_CALIB_TYPE;
                byte REG_SETUP_2       = KTYPE_REGISTER_FACTORY_POINTS;
                byte REG_SETUP_3       = 0x15;
                byte REG_SETUP_4       = 0x16;
                byte REG_MEASRATE_L    = 0x08;
                byte REG_MEASRATE_H    = 0x09;

                // parameters
                byte PARAM_CH_LIST     = 0x01;
                byte PARAM_ADCCONFIG   = 0x02;
                byte PARAM_SETUP_0     = 0x07;
                byte PARAM_SETUP_1     = 0x08;
                byte PARAM_SETUP_2     = 0x09;
                byte PARAM_SETUP_3     = 0x0E;
                // PARAM_COUNTER_0 and PARAM_COUNTER_2 likewise take their values from class
                // constants used elsewhere.
                byte PARAM_COUNTER_0   = RETRY_COUNT_ON_MEASURE;
                byte PARAM_COUNTER_1   = 0x1D;
                byte PARAM_COUNTER_2   = MULTISAMPLING_BLOCK_NUM;
                byte PARAM_MEASCOUNT0  = 0x0C;
                byte PARAM_MEASCOUNT1  = 0x1F;
                byte PARAM_MEASCOUNT2  = 0x12;

                // parameter values
                byte COUNTER_VALUE     = 0x70;
                // ADC_GAIN and ADC_MODE are packed into one byte below: (2 << 4) + 1 = 0x21.
                byte ADC_MODE          = 1;
                byte ADC_GAIN          = 2;
                byte SETUP_VALUE       = 3;
                // Each MEASCOUNT value is TIMEBASE times a gain factor, with MEASCOUNT_OFFSET
                // added to the first one only: 32 * 1 + 4 = 36, then 32 and 32.
                byte MEASCOUNT_OFFSET  = 4;
                byte TIMEBASE          = 32;


                // This is the only step where the two modes differ: 0x00 is written for UV and
                // 0x08 otherwise.
                if ( IsUV )
                {
                    mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                    (
                      channel            //  i_channel
        	 	 	        ,slaveaddr               //  i_slaveaddress
        	 	 	        ,REG_MODE     //  i_command
        	 	 	        ,0x00  //  i_sendingData
                    );
                }
                else
                {
                    mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                    (
                      channel            //  i_channel
        	 	 	      ,slaveaddr               //  i_slaveaddress
        	 	 	      ,REG_MODE     //  i_command
        	 	 	      ,0x08      //  i_sendingData
                    );

                }
                // The calls run strictly in the order written, and none is skipped when an earlier
                // one fails.
                mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                (
                      channel            //  i_channel
        	 	 	      ,slaveaddr               //  i_slaveaddress
        	 	 	      ,REG_SETUP_0     //  i_command
        	 	 	      ,0x00                    //  i_sendingData
                );

                mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                (
                      channel            //  i_channel
        	 	 	      ,slaveaddr               //  i_slaveaddress
        	 	 	      ,REG_SETUP_1   //  i_command
        	 	 	      ,0x29                  //  i_sendingData
                );

                mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                (
                      channel            //  i_channel
                    ,slaveaddr               //  i_slaveaddress
                    ,REG_SETUP_2     //  i_command
                    ,0x89   //  i_sendingData
                );

                mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                 (
                      channel            //  i_channel
                    ,slaveaddr               //  i_slaveaddress
                    ,REG_SETUP_3     //  i_command
                    ,0x02                  //  i_sendingData
                );

                mParent.mOneShotWriteDelegator.Si114xWriteToRegister
                 (
                      channel            //  i_channel
                    ,slaveaddr               //  i_slaveaddress
                    ,REG_SETUP_4     //  i_command
                    ,0x00                  //  i_sendingData
                );

                // The channel list parameter is set to 0x83. The four setup parameters that follow
                // all receive SETUP_VALUE, which is 3.
                mParent.mOneShotWriteDelegator.Si114xParamSet
                (
                    channel            //  i_channel
                   ,slaveaddr                //  i_slaveaddress
                   ,PARAM_CH_LIST  //  i_command
                   ,0x83
                );
                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	          (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_SETUP_0           //  i_command
                       ,SETUP_VALUE
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	         (
                           channel            //  i_channel
                          ,slaveaddr                //  i_slaveaddress
                          ,PARAM_SETUP_1           //  i_command
                          ,SETUP_VALUE
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	      (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_SETUP_2           //  i_command
                       ,SETUP_VALUE
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	     (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_SETUP_3           //  i_command
                       ,SETUP_VALUE
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	     (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_ADCCONFIG           //  i_command
                       ,(byte)( ( ADC_GAIN << 4 ) + ADC_MODE )
                );

                // All three counter parameters receive COUNTER_VALUE, which is 0x70.
                mParent.mOneShotWriteDelegator.Si114xParamSet

     	 	 	       (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_COUNTER_0          //  i_command
                       ,COUNTER_VALUE
                );
                mParent.mOneShotWriteDelegator.Si114xParamSet

     	 	 	       (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_COUNTER_1          //  i_command
                       ,COUNTER_VALUE
                );
                mParent.mOneShotWriteDelegator.Si114xParamSet

     	 	 	         (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_COUNTER_2           //  i_command
                       ,COUNTER_VALUE
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	       (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_MEASCOUNT0           //  i_command
                       ,(byte)(TIMEBASE * GAIN_FACTOR_0  + MEASCOUNT_OFFSET)
                );

                mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	      (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_MEASCOUNT1           //  i_command
                       ,(byte)(TIMEBASE * GAIN_FACTOR_1 )
                );


   	 	 		       mParent.mOneShotWriteDelegator.Si114xParamSet
     	 	 	      (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,PARAM_MEASCOUNT2           //  i_command
                       ,(byte)(TIMEBASE * GAIN_FACTOR_2 )
                );

                 // WAIT_VALUE is split into bytes, high byte first: 0x0003 gives 0x00, then 0x03.
                 mParent.mOneShotWriteDelegator.Si114xWriteToRegister
     	 	 	     (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,REG_MEASRATE_H           //  i_command
                       ,(byte)( WAIT_VALUE >> 8 )
                );
                mParent.mOneShotWriteDelegator.Si114xWriteToRegister

     	 	 	      (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,REG_MEASRATE_L           //  i_command
                       ,(byte)( WAIT_VALUE & 0xFF )
                );
                // Command 0x0F is sent last, after every configuration write.
                mParent.mOneShotWriteDelegator.Si114xSendcmd
    	 	 	     (
                        channel            //  i_channel
                       ,slaveaddr                //  i_slaveaddress
                       ,0x0F             //  i_command
                );

                return true;
            }//end of _HeartRateInner


            /// <summary>
            /// Writes the two-byte frame 0x02, 0x83 to the light sensor at the slave address from
            /// sensorInfo. Returns false if the write fails; otherwise logs the address and returns
            /// true.
            /// </summary>
            internal bool
            _LightInner
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte[] data = new byte[2];
                data[0] = 0x02;      // register address
                data[1] = 0x83;

                bool irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                            channel               //  i_channel
                        ,   slaveaddr   //  i_slaveaddress
                        ,   data        //  i_writeData
                        ,   2           //  i_length
                           );

                if ( false == irt )
                {
                    return false;

                }//end of if
                Log.d("trace", "Init_Light_inner slaveaddr = " + slaveaddr);
                return true;
            }//end of _LightInner


            /// <summary>
            /// Configures the geomagnetic sensor with three separate two-byte writes, each a
            /// register followed by its value, to registers 0x20, 0x22 and 0x23 in that order. Each
            /// write must succeed before the next is sent, so the first failure returns false and
            /// leaves the later registers unwritten.
            /// </summary>
            internal bool
            _GeomagnecticInner
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte[] data = new byte[2];
                // 00100000
                data[0] = 0x20;
                // The value comes from a class constant used elsewhere, so changing that constant
                // also changes what this register receives.
                data[1] = KTYPE_REGISTER_FACTORY_CALIB_TYPE;

                bool irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                            channel           //  i_channel
                        ,   slaveaddr         //  i_slaveaddress
                        ,   data     //  i_writeData
                        ,   2       //  i_length
                           );

                if ( false == irt )
                {
                    return false;

                }//end of if

                // The same buffer is reused, and both bytes are overwritten before each write.
                data[0] = 0x22;
                data[1] = 0x00;

                irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                            channel               //  i_channel
                        ,   slaveaddr       //  i_slaveaddress
                        ,   data    //  i_writeData
                        ,   2       //  i_length
                           );

                 if ( false == irt )
                {
                    return false;

                }//end of if

                data[0] = 0x23;
                data[1] = 0x03;

                irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                            channel                //  i_channel
                        ,   slaveaddr        //  i_slaveaddress
                        ,   data     //  i_writeData
                        ,   2      //  i_length
                           );
                 if ( false == irt )
                {
                    return false;

                }//end of if

                Log.d("trace", "Init_Geomagnectic_inner slaveaddr = " + slaveaddr);
                return true;
            }//end of _GeomagnecticInner



            /// <summary>
            /// Performs a single two-byte write: value 0x01 to the register numbered by
            /// MULTISAMPLING_BLOCK_NUM. Returns false on failure; otherwise logs the address and
            /// returns true.
            /// </summary>
            internal bool
            _Geomagnectic_Mag3110_Inner
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
                byte[] data = new byte[2];
                data[0] = MULTISAMPLING_BLOCK_NUM;      // register address
                data[1] = 0x01;

                bool irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                                channel       //  i_channel
                            ,   slaveaddr   //  i_slaveaddress
                            ,   data       //  i_writeData
                            ,   2      //  i_length
                           );

                if ( false == irt )
                {
                    return false;

                }//end of if
                Log.d("trace", "_Geomagnectic_Mag3110_Inner slaveaddr = " + slaveaddr);
                return true;
            }//end of _Geomagnectic_Mag3110_Inner



            /// <summary>
            /// Read-modify-write of one accelerometer register. The register address is written,
            /// one byte is read back, its lower five bits are replaced by a code chosen from unit
            /// 0's selected range index, and the result is written back. Any failed step logs the
            /// address and returns false, so the register is only written after a successful read.
            /// </summary>
            internal bool
            _TriaxialAcceleration
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                byte[] data = new byte[ 2 ];
                // KTYPE_REGISTER_FACTORY_POINTS is first written alone to select the register, and
                // the same address leads the final write.
                data[0] = KTYPE_REGISTER_FACTORY_POINTS; // register address

                bool irt = mParent.mOneShotWriteDelegator._writeSimple_32Byte
                           (
                            channel               //  i_channel
                        ,   slaveaddr        //  i_slaveaddress
                        ,   data         //  i_writeData
                        ,   1                //  i_length
                           );

                if ( ! irt )
                {
                    Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveaddr);
                    return false;
                }//end of if

                // The read fills data[0]. data[1] still holds 0 here and is set before the final
                // write.
                irt = mParent.mOneShotReadDelegator._readCompact_32Byte( channel, slaveaddr, 1 /*length*/, data );
                if ( ! irt )
                {
                    Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveaddr);
                    return false;
                }//end of if

                byte nFromSensor = (byte)data[0];


                // The range index selects the low-bit code. Any index outside 0-14 falls back to
                // the same code as index 0.
                int nRangeIndex = sensorInfo.getUnit( 0 ).SelectedRangeIndex;

                byte nRange;
                switch ( nRangeIndex )
                {
                    case 0: nRange = 0x02; break;
                    case 1: nRange = RETRY_COUNT_ON_MEASURE; break;
                    case 2: nRange = 0x12; break;
                    case 3: nRange = 0x03; break;
                    case 4: nRange = 0x0B; break;
                    case 5: nRange = KTYPE_REGISTER_FACTORY_CALIB_TYPE; break;
                    case 6: nRange = 0x04; break;
                    case 7: nRange = 0x0C; break;
                    case 8: nRange = KTYPE_REGISTER_FACTORY_POINTS; break;
                    case 9: nRange = 0x05; break;
                    case 10: nRange = 0x0D; break;
                    case 11: nRange = 0x15; break;
                    case 12: nRange = 0x06; break;
                    case 13: nRange = 0x0E; break;
                    case 14: nRange = 0x16; break;
                    default:
                    nRange = 0x02; break;
                }

                // The upper three bits of the current register value are kept and the range code
                // is ORed in. For example, reading 0xE7 with index 3 gives (0xE7 & 0xE0) | 0x03 =
                // 0xE3.
                byte sendingData = (byte)((nFromSensor & (~0x1F)) | nRange);
                data[0] = KTYPE_REGISTER_FACTORY_POINTS; // register address
                data[1] = sendingData;

                irt =  mParent.mOneShotWriteDelegator._writeSimple_32Byte
                       (
                           channel   //  i_channel
                       ,   slaveaddr  //  i_slaveaddress
                       ,   data   //  i_writeData
                       ,   2   //  i_length
                       );

                 if ( ! irt )
                    {
                        Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveaddr);
                        return false;
                    }//end of if
                Log.d("trace", "Init_TriaxialAcceleration slaveaddr = " + slaveaddr);

                return true;
            }//end of _TriaxialAcceleration



            /// <summary>
            /// Sends a five-byte configuration to the light sensor with _writeEachSingleByte: 0x01,
            /// 0x07, a range-dependent byte pair, then a timing byte. Logs and returns false on
            /// failure.
            /// </summary>
            internal
            bool
            _Light0x23
            (
                int channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                byte[]  data = new byte[5];

                data[0] = 0x01;
                data[1] = 0x07;

                int nRangeIndex = sensorInfo.getUnit( 0 ).SelectedRangeIndex;

                byte lb;
                byte hb;
                // Indexes 0, 1 and 2 of unit 0's range each choose their own pair; any other index
                // uses the index-0 pair.
                switch ( nRangeIndex )
                {
                    case 0:
                        lb = 0x47;
                        hb = 0x7a;
                    break;
                    case 1:
                        lb = 0x56;
                        hb = 0x6b;
                    break;
                    case 2:
                        lb = 0x45;
                        hb = 0x63;
                    break;
                    default:
                        lb = 0x47;
                        hb = 0x7a;
                    break;
                }
                data[2] = lb;

                data[3] = hb;

                // mtimeint is fixed at 0, so data[4] is always MULTISAMPLING_BLOCK_NUM and the
                // other cases are not reached.
                int mtimeint = 0;
                switch ( mtimeint )
                {
                    case 0 : data[4] = MULTISAMPLING_BLOCK_NUM; break;
                    case 1 : data[4] = KTYPE_REGISTER_FACTORY_CALIB_TYPE; break;
                    case 2 : data[4] = 0x16; break;
                    default: data[4] = MULTISAMPLING_BLOCK_NUM; break;
                }
                byte slaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;


                bool bRet= mParent.mOneShotWriteDelegator._writeEachSingleByte
                           (
                            channel               //  i_channel
                        ,   slaveaddr        //  i_slaveaddress
                        ,   data         //  i_writeData
                        ,   data.Length                //  i_length
                           );

                if ( ! bRet )
                {
                    Log.e("Critical", "Init_Light0x23 Error = " + slaveaddr);
                    return false;
                }//end of if

                Log.d("trace", "Init_Light0x23 slaveaddr= "+ slaveaddr);

                return true;
            }//end of _Light0x23


            /// <summary>
            /// Reads the barometer's calibration coefficients into calibration function 0. Byte
            /// 0xAA is written and 32 bytes are read back. Eleven 16-bit values are decoded from
            /// the first 22 bytes into slots 0-10 of a new array, and slot 15 is set to
            /// BAROMETER_DEFAULT_AP. Logs and returns false if the write or the read fails.
            /// </summary>
            internal
            bool
            _Barometer0x77
            (
                int                     channel
            ,   SensorDInfoImpl sensorInfo
            )
            {
                 byte[]  data = new byte[4];
                 // Only the first 22 of the 32 bytes read are decoded.
                 byte[] result = new byte[32];
                 byte nslaveaddr = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

                data[0] = 0xAA;
                bool bRet =  mParent.mOneShotWriteDelegator._writeSimple_32Byte
                          (
                                channel       //  i_channel
                            ,   nslaveaddr   //  i_slaveaddress
                            ,   data       // i_writeData
                            ,   1          //  i_length
                          );
                 if ( ! bRet   )
                 {
                    Log.e("Critical", "Init_barometer0x77 Error = " + nslaveaddr);
                    return false;
                 }//end of if

                bRet  = mParent.mOneShotReadDelegator._readSimple
                        (
                            channel      //  i_channel
                        ,   nslaveaddr   //  i_slaveaddress
                        ,   32 //  i_length
                        ,   result   // o_readData
                        );
                 if ( ! bRet   )
                 {
                     Log.e("Critical", "Init_barometer0x77 Error = " + nslaveaddr);
                     return false;
                 }//end of if

                // The array must have at least 16 slots; slots 11-14 keep their initial 0.
                double[]  coeffic = new double[ MULTISAMPLING_BLOCK_NUM ];
                // i is the slot index and numberOfCase the byte offset, which advances by 2 per
                // value. Both carry on across the four loops, so the offset is 6, 12, 16 and 22
                // after each loop in turn.
                byte  i =0;
                int  numberOfCase =0;
                // Slots 0-2 are signed 16-bit values from offsets 0, 2 and 4.
                for ( int j=0; j < 3 ; ++j )
                {
                    short  temp_short =
      	 	 	 	 	   ByteUtil.castByteArray_To_Int16( result, numberOfCase, false);
                    coeffic[i]  = temp_short;

                    Log.d( "trace", "barometer Coeffic = "+ i.ToString() + "==" + coeffic[i] );
                    ++i;
                    numberOfCase+= 2;
                }


                uint  tempuint;
                // Slots 3-5 are unsigned, from offsets 6, 8 and 10, so a pair reading 0xFFFF gives
                // 65535 rather than -1.
                for ( int j=0; j < 3 ; ++j )
                {
                    tempuint =
      	 	 	 	      ByteUtil.castByteArray_To_Uint16( result, numberOfCase, false);
                    coeffic[i]  = tempuint;

                    Log.d( "trace", "barometer Coeffic = "+ i.ToString() + "==" + coeffic[i] );
                    ++i;
                    numberOfCase+= 2;
                }


                // Slots 6-7 are signed again, from offsets 12 and 14.
                for ( int j=0; j < 2 ; ++j )
                {
                    short  temp_short =
      	 	 	 	      ByteUtil.castByteArray_To_Int16( result, numberOfCase, false);
                    coeffic[i]  = temp_short;

                    Log.d( "trace", "barometer Coeffic = "+ i.ToString() + "==" + coeffic[i] );
                    ++i;
                    numberOfCase+= 2;
                }

                // Slots 8-10 are signed, from offsets 16, 18 and 20. Every decode passes the same
                // false argument, so all eleven values share one byte order.
                for ( int j=0; j < 3 ; ++j )
                {
                    short  temp_short =
      	 	 	 	      ByteUtil.castByteArray_To_Int16( result, numberOfCase, false);
                    coeffic[i]  = temp_short;

                    Log.d( "trace", "barometer Coeffic = "+ i.ToString() + "==" + coeffic[i] );
                    ++i;
                    numberOfCase+= 2;
                }



      	 	 	// Set after decoding, so it is not taken from the sensor's bytes.
      	 	 	coeffic[15] = BAROMETER_DEFAULT_AP;


      	 	 	// Replaces entry 0's parameter array with the new one, dropping any previous
      	 	 	// parameters.
      	 	 	sensorInfo.mCalibrationFuncList[0].FunctionParams = coeffic;

                Log.d("trace", "Init_barometer0x77 slaveaddr = " + nslaveaddr);

                return true;
            }//end of _Barometer0x77
        }
    }
}
