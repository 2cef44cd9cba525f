/*
 * Initializes and calibrates sensors on a channel of the parent SmartLinker. For K-type sensors,
 * factory ADC coefficients are range-checked against per-sensor defaults. For C- and Z-type
 * sensors, a 128-byte EEPROM image is parsed into the channel-0 CalibrationFunction. Several other
 * sensors get fixed register writes through the parent's one-shot read and write delegators. The
 * *_Process_After_CalibrationInfo_Read methods expect channel 0 to hold its parameters and spread
 * them to the other entries of mCalibrationFuncList, either by sharing one array or by building
 * adjusted copies. All hardware methods except _HeartRateInner return false at the first failed
 * delegator call, so later transfers are not sent.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
	public partial class SmartLinker : SMBLDevice
	{
		internal partial class Region_InitSensor
		{
			/// <summary>
			/// check if curValue is valid by calculate span of refValue.
			/// </summary>
			/// <param name="defaultValue"></param>
			/// <param name="spanPositive"></param>
			/// <param name="spanNegative"></param>
			/// <param name="currentValue"></param>
			/// <returns>true, if currentValue is valid</returns>
			private static bool checkBound(int defaultValue, int spanPositive, int spanNegative, int currentValue)
			{
				// Both ends are exclusive: with defaultValue 6144 and both spans 1843, only 4302
				// through 7986 pass, and a value equal to a bound fails.
				return currentValue < (defaultValue + spanPositive) && (defaultValue - spanNegative) < currentValue;
			}

			/// <summary>
			/// Picks per-sensor factory sensor values and default ADC values, then writes the
			/// sensor values into mKTypeCoEfficients_SensorValue_ByFactory. It then checks each
			/// stored factory ADC value against a window around its default. If any single check
			/// fails, every ADC entry is replaced by the defaults, so checked and default entries
			/// are never mixed. Sensor IDs not listed return at once and leave sensorInfo
			/// untouched.
			/// </summary>
			private void _KType_CalibrationValueAdjust(int channel, SensorDInfoImpl sensorInfo)
			{
				float[] formulaFactory;
				int[] unRectified_KType_CoEfficients_ADCValues_ByDefault;

				bool isMinus = false;

				switch ((SENSOR_ID_CODE) sensorInfo.getSensorId())
				{
					case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
						formulaFactory = new[] {10f, 7f, 4f};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {12000, 0, -12000};
						break;
					case SENSOR_ID_CODE.SMBL_KTYPE_O2:
						formulaFactory = new[] {20.9f, 0.0f};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {6144, 0};
						break;
					case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
						formulaFactory = new[] {12890f, 1413f, 0.0f};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {19350, 2100, 0};
						break;
					case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
						formulaFactory = new[] {35.0f, 0.0f};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {19000, 0};
						break;
					case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
						formulaFactory = new[] {30f, 15f, 0};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {16286, 8143, 0};
						break;
					// In every other listed case the defaults fall as the sensor values fall; for
					// ORP they rise. isMinus therefore runs the check on reversed arrays, where
					// index 0 holds the largest default as the span formulas below assume.
					case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
						formulaFactory = new[] {1000f, 0.0f, -1000f};
						unRectified_KType_CoEfficients_ADCValues_ByDefault = new[] {-24000, 0, 24000};
						isMinus = true;
						break;
					default:
						return;
				}

				// Copies two or three entries, so the destination array must hold at least three;
				// any entries beyond that count keep their earlier contents.
				for (int i = 0; i < formulaFactory.Length; i++)
				{
					sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[i] = formulaFactory[i];
				}

				if (isMinus)
				{
					//if value is minus , reverse array.
					Array.Reverse(unRectified_KType_CoEfficients_ADCValues_ByDefault);
					// Only the first Length entries of the sensor's array are reversed, so they
					// line up with the reversed defaults; this reversal is undone after the check.
					Array.Reverse(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory, 0, unRectified_KType_CoEfficients_ADCValues_ByDefault.Length);
				}

				bool isValidValue;

				if (2 == unRectified_KType_CoEfficients_ADCValues_ByDefault.Length)
				{
					// For O2, span = Round((6144 - 0) * 0.3) = 1843. Entry 0 must then lie
					// strictly between 4301 and 7987, and entry 1 strictly between -1843 and 1843.
					int span = (int) Math.Round((unRectified_KType_CoEfficients_ADCValues_ByDefault[0] - unRectified_KType_CoEfficients_ADCValues_ByDefault[1])*0.3);
					isValidValue = checkBound(unRectified_KType_CoEfficients_ADCValues_ByDefault[0], span, span, sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0]);
					isValidValue = isValidValue && checkBound(unRectified_KType_CoEfficients_ADCValues_ByDefault[1], span, span, sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1]);

					if (!isValidValue)
					{
						sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] = unRectified_KType_CoEfficients_ADCValues_ByDefault[0];
						sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] = unRectified_KType_CoEfficients_ADCValues_ByDefault[1];
					}
				}
				else
				{
					// Each window reaches halfway to the neighbouring default. For conductivity,
					// positiveSpan = Round(17250 * 0.5) = 8625 and negativeSpan = Round(2100 *
					// 0.5) = 1050, so the middle entry must lie strictly between 1050 and 10725.
					int positiveSpan = (int) Math.Round((unRectified_KType_CoEfficients_ADCValues_ByDefault[0] - unRectified_KType_CoEfficients_ADCValues_ByDefault[1])*0.5);
					int negativeSpan = (int) Math.Round((unRectified_KType_CoEfficients_ADCValues_ByDefault[1] - unRectified_KType_CoEfficients_ADCValues_ByDefault[2])*0.5);

					// For ORP after reversal the defaults are 24000, 0, -24000 and both spans are
					// 12000, so entry 0 must lie strictly between 12000 and 36000.
					isValidValue = checkBound(unRectified_KType_CoEfficients_ADCValues_ByDefault[0], positiveSpan, positiveSpan, sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0]);
					// The middle entry uses positiveSpan above its default and negativeSpan below
					// it; the && operators stop at the first failing check.
					isValidValue = isValidValue && checkBound(unRectified_KType_CoEfficients_ADCValues_ByDefault[1], positiveSpan, negativeSpan, sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1]);
					isValidValue = isValidValue && checkBound(unRectified_KType_CoEfficients_ADCValues_ByDefault[2], negativeSpan, negativeSpan, sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2]);

					if (!isValidValue)
					{
						sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] = unRectified_KType_CoEfficients_ADCValues_ByDefault[0];
						sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] = unRectified_KType_CoEfficients_ADCValues_ByDefault[1];
						sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2] = unRectified_KType_CoEfficients_ADCValues_ByDefault[2];
					}
				}

				// Reversing back restores the stored order for ORP, so an overwrite leaves -24000,
				// 0, 24000 in the sensor's array.
				if (isMinus)
				{
					// reorder co-efficient for serial request.
					Array.Reverse(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory, 0, unRectified_KType_CoEfficients_ADCValues_ByDefault.Length);
				}


				if (isValidValue)
				{
					Log.d("CalibAdjust", "Factory params value is VALID!!");
				}
				else
				{
					Log.e("CalibAdjust", "Factory params value is INVALID!! overWrite Default Values");
				}
			}

			/// <summary>
			/// Fills the channel entries after 0 from channel 0 once calibration info is read;
			/// sensor IDs other than the three listed are left as they are.
			/// </summary>
			internal void _KType_Process_After_CalibrationInfo_Read(SensorDInfoImpl sensorInfo)
			{
				switch ((SENSOR_ID_CODE) sensorInfo.getSensorId())
				{
					case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
						//set up temperature calibration functions like as channel0.
						for (int i = 1; i < sensorInfo.mCalibrationFuncList.Length; i++)
						{
							// Assigns the same array reference, so every entry shares channel 0's
							// parameters, and a later change through any entry shows in all of
							// them.
							sensorInfo.mCalibrationFuncList[i].FunctionParams = sensorInfo.mCalibrationFuncList[0].FunctionParams;
						}
						break;
					case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
					{
						// mCalibrationFuncList must hold at least two entries; with fewer,
						// indexing entry 1 throws.
						CalibrationFunction channel0 = sensorInfo.mCalibrationFuncList[0];
						CalibrationFunction channel1 = sensorInfo.mCalibrationFuncList[1];

						// Channel 1 gets its own new array with each parameter scaled by 1000, for
						// example 0.0025 becomes 2.5; channel 0 is not changed.
						channel1.FunctionParams = new double[channel0.FunctionParams.Length];

						for (int i = 0; i < channel0.FunctionParams.Length; i++)
						{
							channel1.FunctionParams[i] = channel0.FunctionParams[i]*1000;
						}
						break;
					}
					case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
					{
						// Same separate-array scaling by 1000 as the current case.
						CalibrationFunction channel0 = sensorInfo.mCalibrationFuncList[0];
						CalibrationFunction channel1 = sensorInfo.mCalibrationFuncList[1];

						channel1.FunctionParams = new double[channel0.FunctionParams.Length];

						for (int i = 0; i < channel0.FunctionParams.Length; i++)
						{
							channel1.FunctionParams[i] = channel0.FunctionParams[i]*1000;
						}
						break;
					}
				}
			}

			/// <summary>
			/// Reads two items from the sensor at KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS and
			/// sends them back after the 0x53 command byte in one four-byte write. A failed read
			/// returns false before anything is written.
			/// </summary>
			internal bool _KType_StartCommand(int channel)
			{
				// data is reused for every transfer, so MULTISAMPLING_BLOCK_NUM must be at least
				// 4.
				byte[] data = new byte[MULTISAMPLING_BLOCK_NUM];
				byte preGainSetting = 0;
				byte firmwareRevision = 0;
				byte modelId = 0;
				bool result;
				result = mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, 18, 1, data);
				if (!result)
				{
					return false; 
				}
				preGainSetting = data[0];

				result = mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, 112, 2, data);
				if (!result)
				{ 
					return false; 
				}
				// The second read fills two bytes; both are saved into locals before data is
				// overwritten for the write.
				firmwareRevision = data[0];
				modelId = data[1] ;

				// Write layout: command byte, then preGainSetting, firmwareRevision and modelId in
				// the order they were read.
				data[0] = (byte) 0x53;
				data[1] = preGainSetting;
				data[2] = firmwareRevision;
				data[3] = modelId;
				result = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, data, 4);
				if (!result)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Sends the single command byte 0x73 to the same address the start command uses, and
			/// returns the delegator's result unchanged.
			/// </summary>
			internal bool _KType_StopCommand(int channel)
			{
				byte[] data = new byte[1];
				data[0] = (byte) 0x73;
				return mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, KD_I2C_SENSOR_KTYPE_REDEFINE_BASE_ADDRESS, data, 1);
			}

			/// <summary>
			/// Reads a 128-byte EEPROM image, parses it as a formula record and configures only
			/// mCalibrationFuncList[0]. The function kind comes from the factory calc type; the
			/// parameters come from the user set when one is present, otherwise from the factory
			/// set.
			/// </summary>
			internal bool _CTypeEEPROM(int channel, SensorDInfoImpl sensorInfo)
			{
				byte[] test = new byte[128];
				bool eepromResult = mParent.mOneShotReadDelegator.readEEPROM_4Block(channel, 128, test);
				if (!eepromResult)
				{
					return false;
				}
				Calibration_EEPROM_FORMULA eepromFormula = new Calibration_EEPROM_FORMULA();
				ByteBuffer signal = ByteBuffer.wrap(test);
				eepromFormula.DeserializeData(signal);

				CalibrationFunction cal_func = sensorInfo.mCalibrationFuncList[0];

				// The kind depends only on the factory calc type, even when user parameters are
				// chosen below; unknown types fall back to POLYNOMIAL_1, the same as LINEAR.
				switch (eepromFormula.m_calctype_factory)
				{
					case CALIBRATION_FORMULA.CAL_ZMD_3_PN_A_D:
						cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL;
						break;
					case CALIBRATION_FORMULA.CAL_FORMULA_QUAD:
						cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2;
						break;
					case CALIBRATION_FORMULA.CAL_FORMULA_POWER:
						cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POWER;
						break;

					case CALIBRATION_FORMULA.CAL_FORMULA_LINEAR:
						cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
						break;
					default:
						cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
						break;
				}

				// A fresh array replaces any earlier parameters. Only the first 8 slots are filled
				// and the rest stay 0.0, so MULTISAMPLING_BLOCK_NUM must be at least 8 and param
				// must hold at least 8 floats.
				cal_func.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];

				float[] param;
				if (eepromFormula.hasUserCalibration())
				{
					param = eepromFormula.m_cal_formula_user;
				}
				else
				{
					param = eepromFormula.m_cal_formula_factory;
				}

				for (int i = 0; i < 8; i++)
				{
					cal_func.FunctionParams[i] = param[i];
				}
				return true;
			}

			/// <summary>
			/// For SMBL_LIGHT_EEPROM only, builds each later channel's parameters from channel 0
			/// combined with the matching entry of the static CalibrationInfo; other sensor IDs are
			/// untouched.
			/// </summary>
			internal void _CTypeEEPROM_Process_After_CalibrationInfo_Read(SensorDInfoImpl sensorInfo)
			{
				SENSOR_ID_CODE sensorTypeCode = (SENSOR_ID_CODE) sensorInfo.getSensorId();

				if (sensorTypeCode == SENSOR_ID_CODE.SMBL_LIGHT_EEPROM)
				{
					CalibrationFunction tmp = sensorInfo.mCalibrationFuncList[0];

					// set up calibration function from first one.
					for (int i = 1; i < sensorInfo.mCalibrationFuncList.Length; i++)
					{
						CalibrationFunction src = sensorInfo.mCalibrationFuncList[i];

						// Each channel gets its own copy, so the multiply and add below leave
						// channel 0 unchanged.
						src.FunctionParams = new double[tmp.FunctionParams.Length];
						// Calibration_Integration Array Copy to i-th src's FunctionParams
						Array.Copy(tmp.FunctionParams, src.FunctionParams, tmp.FunctionParams.Length);

						CalibrationFunction dest = sensorInfo.getStaticStatus().CalibrationInfo.calFuncList[i];

						// Index 0 is multiplied and index 1 is added: channel 0 values 2.0 and 5.0
						// with static values 1.5 and -1.0 give 3.0 and 4.0. calFuncList needs as
						// many entries as mCalibrationFuncList, each with at least two parameters.
						src.FunctionParams[0] *= dest.FunctionParams[0];
						src.FunctionParams[1] += dest.FunctionParams[1];
					}
				}
			}

			/// <summary>
			/// Detects which EEPROM layout the sensor uses, records it in mEEPROM_Type and fills
			/// mCalibrationFuncList[0] from it. The same 128 bytes are parsed first as a ZMDB
			/// record; then, depending on the factory calc type, they may be parsed again as a
			/// formula record or a plain record.
			/// </summary>
			internal bool _ZTypeEEPROM(int channel, SensorDInfoImpl sensorInfo)
			{
				byte[] TempData = new byte[4];
				bool result;
				// The last byte of this 4-byte read at 0x57 alone decides mIsAnalogZmd; if the
				// read fails, false is returned before mIsAnalogZmd is set.
				result = mParent.mOneShotReadDelegator._readEEPROM(channel, 0x57, 0, 4, TempData);
				if (!result)
				{
					return false;
				}

				if (TempData[3] == 0x46)
				{
					sensorInfo.mIsAnalogZmd = true;
				}
				else
				{
					sensorInfo.mIsAnalogZmd = false;
				}

				byte[] test = new byte[128];
				bool eepromResult = mParent.mOneShotReadDelegator.readEEPROM_4Block(channel, 128, test);
				if (!eepromResult)
				{
					Log.e("Critical", "ZMD type read error!!!!");
					return false;
				}
				CalibrationFunction cal_func = sensorInfo.mCalibrationFuncList[0];


				ByteBuffer signal = ByteBuffer.wrap(test);
				Calibration_EEPROM_ZMDB eepromZmdb = new Calibration_EEPROM_ZMDB();
				// The ZMDB parse comes first because its m_calctype_factory decides which layout
				// is actually used.
				eepromZmdb.DeserializeData(signal);

				Log.d("SmblInterface", "eepromZmdb.m_calctype_factory = " + eepromZmdb.m_calctype_factory);
				if (eepromZmdb.m_calctype_factory == CALIBRATION_FORMULA.CAL_ZMD_3_PN_A_D)
				{
					// check if device has zmdb.
					sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.ZMDB;
					// Ten slots are filled, so MULTISAMPLING_BLOCK_NUM must be at least 10. Slots
					// 0 to 4 hold the Zmd values and 5 to 9 the Ai values, each in the order zero
					// level, positive gain, positive offset, negative gain, negative offset.
					cal_func.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];
					cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_ZMDB_POSITIVE_NEGARTIVE_DIGITAL;
					if (eepromZmdb.hasUserCalibration())
					{
						cal_func.FunctionParams[0] = eepromZmdb.m_Zmdzerolevel_user;
						cal_func.FunctionParams[1] = eepromZmdb.m_Zmdpositivegain_user;
						cal_func.FunctionParams[2] = eepromZmdb.m_Zmdpositiveoffset_user;
						cal_func.FunctionParams[3] = eepromZmdb.m_Zmdnegativegain_user;
						cal_func.FunctionParams[4] = eepromZmdb.m_Zmdnegativeoffset_user;
						cal_func.FunctionParams[5] = eepromZmdb.m_Aizerolevel_user;
						cal_func.FunctionParams[6] = eepromZmdb.m_Aipositivegain_user;
						cal_func.FunctionParams[7] = eepromZmdb.m_Aipositiveoffset_user;
						cal_func.FunctionParams[8] = eepromZmdb.m_Ainegativegain_user;
						cal_func.FunctionParams[9] = eepromZmdb.m_Ainegativeoffset_user;
					}
					else
					{
						cal_func.FunctionParams[0] = eepromZmdb.m_Zmdzerolevel;
						cal_func.FunctionParams[1] = eepromZmdb.m_Zmdpositivegain;
						cal_func.FunctionParams[2] = eepromZmdb.m_Zmdpositiveoffset;
						cal_func.FunctionParams[3] = eepromZmdb.m_Zmdnegativegain;
						cal_func.FunctionParams[4] = eepromZmdb.m_Zmdnegativeoffset;
						cal_func.FunctionParams[5] = eepromZmdb.m_Aizerolevel;
						cal_func.FunctionParams[6] = eepromZmdb.m_Aipositivegain;
						cal_func.FunctionParams[7] = eepromZmdb.m_Aipositiveoffset;
						cal_func.FunctionParams[8] = eepromZmdb.m_Ainegativegain;
						cal_func.FunctionParams[9] = eepromZmdb.m_Ainegativeoffset;
					}
					Log.d("dev", "m_calctype_factory = " + eepromZmdb.m_calctype_factory);
					Log.d("dev", "m_Zmdzerolevel = " + eepromZmdb.m_Zmdzerolevel);
					Log.d("dev", "m_Zmdpositiveoffset = " + eepromZmdb.m_Zmdpositiveoffset);
					Log.d("dev", "m_Ainegativegain = " + eepromZmdb.m_Ainegativegain);
				}
				else
					// if it's formula calculate
					if ((int) eepromZmdb.m_calctype_factory > 0x100)
					{
						sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.FORMULA;
						signal.reset();

						Calibration_EEPROM_FORMULA eepromFormula = new Calibration_EEPROM_FORMULA();
						eepromFormula.DeserializeData(signal);

						// Same kind mapping and user-or-factory choice as _CTypeEEPROM, without
						// the ZMDB case.
						switch (eepromFormula.m_calctype_factory)
						{
							case CALIBRATION_FORMULA.CAL_FORMULA_QUAD:
								cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_2;
								break;
							case CALIBRATION_FORMULA.CAL_FORMULA_POWER:
								cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POWER;
								break;
							case CALIBRATION_FORMULA.CAL_FORMULA_LINEAR:
								cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
								break;
							default:
								cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_POLYNOMIAL_1;
								break;
						}

						cal_func.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];

						float[] param;
						if (eepromFormula.hasUserCalibration())
						{
							param = eepromFormula.m_cal_formula_user;
						}
						else
						{
							param = eepromFormula.m_cal_formula_factory;
						}

						for (int i = 0; i < 8; i++)
						{
							cal_func.FunctionParams[i] = param[i];
						}
					}
					else
					{
						sensorInfo.mEEPROM_Type = ScSensorInfo.EEPROM_TYPE.NORMAL;
						signal.reset();

						Calibration_EEPROM eepromCalib = new Calibration_EEPROM();
						eepromCalib.DeserializeData(signal);

						// A zero factory calc type keeps whatever cal_func already held and only
						// logs it.
						if ((int) eepromCalib.m_calctype_factory == 0)
						{
							Log.d("dev", "ncalFunction = " + cal_func.ncalFunction);
							Log.d("dev", "gain = " + cal_func.FunctionParams[0]);
							Log.d("dev", "offset = " + cal_func.FunctionParams[1]);
						}
						else
						{
							cal_func.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];

							if (eepromCalib.m_calctype_factory == CALIBRATION_FORMULA.CAL_2POINT)
							{
								cal_func.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT;

								// For SMBL_ZFORCE the function kinds of entries 1 to 3 are set
								// here, so the list needs at least four entries;
								// _ZTypeEEPROM_Process_After_CalibrationInfo_Read is what gives
								// them channel 0's parameters.
								if (sensorInfo.getSensorId() == SENSOR_ID_CODE.SMBL_ZFORCE)
								{
									sensorInfo.mCalibrationFuncList[1].ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF;
									sensorInfo.mCalibrationFuncList[2].ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_INVERSE;
									sensorInfo.mCalibrationFuncList[3].ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT_NEWTONS_TO_KGF_INVERSE;
								}

								// The user points are used only when the user calc type is also
								// CAL_2POINT; otherwise the factory points are used.
								double ad1 = 0;
								double ad2 = 1;
								double val1 = 0;
								double val2 = 1;

								if (eepromCalib.m_calctype_user == CALIBRATION_FORMULA.CAL_2POINT)
								{
									ad1 = eepromCalib.m_cal_ad_data_user[0];
									ad2 = eepromCalib.m_cal_ad_data_user[1];
									val1 = eepromCalib.m_cal_point_user[0];
									val2 = eepromCalib.m_cal_point_user[1];
								}
								else
								{
									ad1 = eepromCalib.m_cal_ad_data_factory[0];
									ad2 = eepromCalib.m_cal_ad_data_factory[1];
									val1 = eepromCalib.m_cal_point_factory[0];
									val2 = eepromCalib.m_cal_point_factory[1];
								}

								// Computes the line through (ad1, val1) and (ad2, val2). With ad
								// values 100 and 900 and point values 0 and 40, AA = -40 / -800 =
								// 0.05 and BB = 40 - 45 = -5, so ad 100 maps back to 0. Equal ad
								// values give an infinite or NaN slope, since double division does
								// not throw.
								double AA = (val1 - val2)/(ad1 - ad2);
								double BB = val2 - AA*ad2;

								cal_func.FunctionParams[0] = AA;
								cal_func.FunctionParams[1] = BB;

								Log.d("dev", ",ad1=" + ad1 + ",ad2=" + ad2 + ",val1=" + val1 + ",val2=" + val2);
								Log.d("dev", ",AA=" + AA + ",BB=" + BB);
							}
						}
					}
				// Reached in every branch once both EEPROM reads succeed, including the one that
				// leaves cal_func unchanged.
				return true;
			}

			/// <summary>
			/// For the listed current, voltage and force IDs, every entry after 0 is given entry
			/// 0's parameter array itself, so all entries share one array; their ncalFunction
			/// values stay as set earlier.
			/// </summary>
			internal void _ZTypeEEPROM_Process_After_CalibrationInfo_Read(SensorDInfoImpl sensorInfo)
			{
				switch ((SENSOR_ID_CODE) sensorInfo.getSensorId())
				{
					case SENSOR_ID_CODE.SMBL_ZCURRENT:
					case SENSOR_ID_CODE.SMBL_ZCURRENT_TYPEB:
					case SENSOR_ID_CODE.SMBL_ZVOLTAGE_TYPEB:
					case SENSOR_ID_CODE.SMBL_ZVOLTAGE:
					case SENSOR_ID_CODE.SMBL_ZFORCE:
					case SENSOR_ID_CODE.SMBL_ZFORCE_TYPEB:
						// copy calibration params.
						for (int i = 1; i < sensorInfo.mCalibrationFuncList.Length; i++)
						{
							sensorInfo.mCalibrationFuncList[i].FunctionParams = sensorInfo.mCalibrationFuncList[0].FunctionParams;
						}
						break;
					default:
						break;
				}
			}

			internal bool _HeartRateInner(int channel, SensorDInfoImpl sensorInfo, bool IsUV)
			{
				// The slave address comes from the sensor's static SCCAccess settings, and the
				// cast keeps only its low byte.
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

				short PsInterruptControl = 0x0003;

				byte dNa = 1;
				byte dNb = 1;
				byte dNc = 1;

				byte HwKEY = 0x0F;
				byte MeasRate0 = 0x10;

				byte UcoefOffset0 = 0x13;
				byte UcoefOffset1 = 0x14;
				byte UcoefOffset2 = 0x15;
				byte UcoefOffset3 = 0x16;

				byte offset1_rc = 0x08;
				byte offset2_rc = 0x09;

				byte chList = 0x01;
				byte PS_LED21 = 0x02;

				byte en_ps1 = 0x07;
				byte en_ps2 = 0x08;
				byte en_ps3 = 0x09;
				byte PS_ADC_COUNTER = 0x0A;
				byte WHITE_PS = 0x0C;

				byte PS_ADC_GAIN = 0x0E;
				byte PS1_ADCMUX = 0x10;
				byte PS2_ADCMUX = 0x12;
				byte PS3_ADCMUX = 0x1D;
				byte PSADCMISC = 0x1F;

				byte ptINTCTL = 0x70;

				byte PS_RANGE_SET1 = 0x01;
				byte PS_RANGE_SET2 = 0x02;
				byte PS2_RANGE_SET1 = 0x03;
				byte PS2_RANGE_SET2 = 0x04;

				byte HSIG = 0x20;

				// Only the HW_KEY value differs between the UV and non-UV setups; every later
				// write is the same for both.
				if (IsUV)
				{
					mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, HwKEY, 0x00); // Write HW_KEY
				}
				else
				{
					mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, HwKEY, 0x08); // Write HW_KEY 
				}

				// The measurement rate is zeroed before the coefficient and parameter writes, and
				// command 0x0F is sent last.
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, MeasRate0, 0x00); // Make Prox Scan Stop

				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, UcoefOffset0, 0x29);
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, UcoefOffset1, 0x89);
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, UcoefOffset2, 0x02);
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, UcoefOffset3, 0x00);

				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, chList, 0x83);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, en_ps1, PS2_RANGE_SET1);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, en_ps2, PS2_RANGE_SET1);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, en_ps3, PS2_RANGE_SET1);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS_ADC_GAIN, PS2_RANGE_SET1);
				// (PS_RANGE_SET2 << 4) + PS_RANGE_SET1 = 0x20 + 0x01 = 0x21.
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS_LED21, (byte) ((PS_RANGE_SET2 << 4) + PS_RANGE_SET1));
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS_ADC_COUNTER, ptINTCTL);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS3_ADCMUX, ptINTCTL);
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS1_ADCMUX, ptINTCTL);

				// With HSIG 0x20 and each dN value 1, these three calls write 0x24, 0x20 and 0x20.
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, WHITE_PS, (byte) (HSIG*dNa + PS2_RANGE_SET2));
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PSADCMISC, (byte) (HSIG*dNb));
				mParent.mOneShotWriteDelegator.Si114xParamSet(channel, slaveAddr, PS2_ADCMUX, (byte) (HSIG*dNc));

				// PsInterruptControl 0x0003 is split into high byte 0x00 for offset2_rc and low
				// byte 0x03 for offset1_rc.
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, offset2_rc, (byte) (PsInterruptControl >> 8));
				mParent.mOneShotWriteDelegator.Si114xWriteToRegister(channel, slaveAddr, offset1_rc, (byte) (PsInterruptControl & 0x00FF));

				mParent.mOneShotWriteDelegator.Si114xSendcmd(channel, slaveAddr, 0x0F);

				return true;
			}

			/// <summary>
			/// Sends one two-byte write, 0x02 then 0x83, to the sensor's slave address and reports
			/// whether it succeeded.
			/// </summary>
			internal bool _LightInner(int channel, SensorDInfoImpl sensorInfo)
			{
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
				byte[] data = new byte[2];
				data[0] = 0x02;
				data[1] = (byte) 0x83;
				bool ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					return false;
				}
				Log.d("dev", "Init_Light_inner slaveaddr = " + slaveAddr);
				return true;
			}

			/// <summary>
			/// Three two-byte writes in a fixed order; the first failure returns false and skips
			/// the remaining writes.
			/// </summary>
			internal bool _GeomagnecticInner(int channel, SensorDInfoImpl sensorInfo)
			{
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
				byte[] data = new byte[2];
				data[0] = 0x20;
				data[1] = (byte) 0x13;
				bool ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					return false;
				}
				data[0] = 0x22;
				data[1] = 0x00;
				ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					return false;
				}
				data[0] = 0x23;
				data[1] = 0x03;
				ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					return false;
				}
				Log.d("dev", "Init_Geomagnectic_inner slaveaddr = " + slaveAddr);
				return true;
			}

			/// <summary>
			/// A single two-byte write, 0x10 then 0x01; the log line runs only after it succeeds.
			/// </summary>
			internal bool _Geomagnectic_Mag3110_Inner(int channel, SensorDInfoImpl sensorInfo)
			{
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
				byte[] data = new byte[2];
				data[0] = 0x10;
				data[1] = 0x01;
				bool ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					return false;
				}
				Log.d("dev", "_Geomagnectic_Mag3110_Inner slaveaddr = " + slaveAddr);
				return true;
			}

			/// <summary>
			/// Performs a read-modify-write of one byte at 0x14. It writes the pointer byte, reads
			/// the current value back, and replaces only its low five bits with the code for unit
			/// 0's selected range.
			/// </summary>
			internal bool _TriaxialAcceleration(int channel, SensorDInfoImpl sensorInfo)
			{
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;

				//get current value
				byte[] data = new byte[2];
				data[0] = (byte) 0x14;
				bool ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 1);
				if (!ret)
				{
					Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveAddr);
					return false;
				}
				ret = mParent.mOneShotReadDelegator._readCompact_32Byte(channel, slaveAddr, 1, data);
				if (!ret)
				{
					Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveAddr);
					return false;
				}
				byte dataLoc01 = data[0];
				//make value
				int rangeIndex = sensorInfo.getUnit(0).SelectedRangeIndex;
				byte range;
				// Index i maps to ((i % 3) << 3) | (2 + i / 3): for example, 4 gives 0x08 | 0x03 =
				// 0x0B and 14 gives 0x10 | 0x06 = 0x16. Any index outside 0 to 14 falls back to
				// 0x02, the same code as index 0.
				switch (rangeIndex)
				{
					case 0:
						range = 0x02;
						break;
					case 1:
						range = 0x0A;
						break;
					case 2:
						range = 0x12;
						break;
					case 3:
						range = 0x03;
						break;
					case 4:
						range = 0x0B;
						break;
					case 5:
						range = 0x13;
						break;
					case 6:
						range = 0x04;
						break;
					case 7:
						range = 0x0C;
						break;
					case 8:
						range = 0x14;
						break;
					case 9:
						range = 0x05;
						break;
					case 10:
						range = 0x0D;
						break;
					case 11:
						range = 0x15;
						break;
					case 12:
						range = 0x06;
						break;
					case 13:
						range = 0x0E;
						break;
					case 14:
						range = 0x16;
						break;
					default:
						range = 0x02;
						break;
				}

				// The top three bits of the current value are kept: a read of 0xA7 with code 0x0B
				// writes 0xAB.
				byte settingvalue = (byte) ((dataLoc01 & 0xE0) | range);
				data[0] = (byte) 0x14;
				data[1] = settingvalue;
				ret = mParent.mOneShotWriteDelegator._writeSimple_32Byte(channel, slaveAddr, data, 2);
				if (!ret)
				{
					Log.e("Critical", "Init_TriaxialAcceleration Error = " + slaveAddr);
					return false;
				}
				Log.d("dev", "Init_TriaxialAcceleration slaveaddr = " + slaveAddr);
				return true;
			}

			/// <summary>
			/// Builds a five-byte block and sends it with _writeEachSingleByte. The block holds the
			/// fixed bytes 0x01 and 0x07, two bytes chosen by unit 0's range index, and a final
			/// byte.
			/// </summary>
			internal bool _Light0x23(int channel, SensorDInfoImpl sensorInfo)
			{
				byte[] data = new byte[5];
				data[0] = 0x01;
				data[1] = 0x07;
				int gainIndex = sensorInfo.getUnit(0).SelectedRangeIndex;

				byte data2;
				byte data3;
				// Indexes 1 and 2 have their own byte pairs; index 0 and every other value share
				// the 0x47, 0x7A pair.
				switch (gainIndex)
				{
					case 1:
						data2 = 0x56;
						data3 = 0x6B;
						break;
					case 2:
						data2 = 0x45;
						data3 = 0x63;
						break;
					default:
					case 0:
						data2 = 0x47;
						data3 = 0x7A;
						break;
				}

				data[2] = data2;
				data[3] = data3;
				int trimxIndex = 0;
				// trimxIndex is 0 here, so data[4] becomes 0x10.
				switch (trimxIndex)
				{
					case 0:
						data[4] = 0x10;
						break;
					case 1:
						data[4] = 0x13;
						break;
					case 2:
						data[4] = 0x16;
						break;
					default:
						data[4] = 0x10;
						break;
				}
				byte slaveAddr = (byte) sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
				if (!mParent.mOneShotWriteDelegator._writeEachSingleByte(channel, slaveAddr, data, data.Length))
				{
					Log.e("Critical", "Init_Light0x23 Error = " + slaveAddr);
					return false;
				}

				Log.d("dev", "Init_Light0x23 slaveaddr= " + slaveAddr);
				return true;
			}
		}
	}
}
