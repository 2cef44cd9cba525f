/*
 * Implements part of a sensor-linker device: command writes that block until an acknowledgement
 * flag changes, battery-state decoding from one packed integer, hex dumps, feeding received bytes
 * to the message parser, and K-type sensor start-up. `_KType` reads the sensor id and then,
 * depending on the sensor code, loads calibration and sends the start command.
 * `_Ktype_Calibrationinfos` builds a 128-byte local copy of the sensor's registers from 32-byte
 * reads. From the factory and user points in that copy it computes the gain and offset parameters
 * of the sensor's calibration function. The command path shares state with the receiving side only
 * through the `SyncObj` that is locked, waited on and read.
 */
using System;
using com.bridara.common;

namespace com.bridara.scsdk
{
	public partial class FreeLinker2 : SMBLDevice
	{
		/// <summary>
		/// Sends one command and blocks until its status changes or the timeout passes. The whole
		/// exchange holds the `SyncObj` lock, as `Monitor.Wait` requires. A write of 0 bytes
		/// returns WAIT and a negative count returns FAIL; in both cases the method never waits.
		/// </summary>
		internal CommandStatus writeCommandWaitAck(SMBLMessage cmd, FreeLinker2.SyncObj syncObj, long waitTimeoutMs)
		{
			lock (syncObj)
			{
				// The flag is reset to WAIT before writing, so a status left over from an earlier
				// command cannot be read as this command's reply.
				syncObj.resetFlag(cmd.getCmd(), CommandStatus.WAIT);
				int written = this.mConnection.writeBytes(cmd.getByteArray());
				if (written == 0)
				{
					return CommandStatus.WAIT;
				}
				if (written < 0)
				{
					return CommandStatus.FAIL;
				}
				// `Wait` releases the lock while blocked, so another thread can take it, set the
				// flag and pulse. If nobody changes the flag before the timeout, it is still WAIT
				// below, and that case is logged as a timeout.
				System.Threading.Monitor.Wait(syncObj, (int)waitTimeoutMs);
				CommandStatus status = syncObj.getFlag();
				switch (status)
				{
				case CommandStatus.FAIL:
					com.bridara.common.Log.e("kbm", string.Concat(new object[]
					{
						"SDK WaitforACK Fail !!!! ",
						syncObj.mTag,
						" :: response time : ",
						syncObj.getWaitTime(),
						"ms"
					}));
					break;
				case CommandStatus.WAIT:
					com.bridara.common.Log.e("SmartLinker@writeCommandWaitAck", "Wait Timeout !!" + syncObj.mTag);
					break;
				}
				return status;
			}
		}

		/// <summary>
		/// Decodes `mBatteryFlag`. A negative value means Unknown. At 10000 or more the charging
		/// branch applies, otherwise the discharging one. For example, 10085 gives a remainder of
		/// 85, which is below 100, so the result is Charge. A flag of 12 gives 12, which is below
		/// 15, so the result is LowAlert.
		/// </summary>
		private BatteryState getBatteryState()
		{
			if (this.mBatteryFlag < 0)
			{
				return BatteryState.Unknown;
			}
			if (10000 <= this.mBatteryFlag)
			{
				if (100 <= this.getBatteryRemains())
				{
					return BatteryState.FullCharged;
				}
				return BatteryState.Charge;
			}
			else
			{
				if (this.getBatteryRemains() < 15)
				{
					return BatteryState.LowAlert;
				}
				return BatteryState.Discharge;
			}
		}

		/// <summary>
		/// Returns -1 for a negative flag, otherwise a percentage. It caps at 100 when `flag %
		/// 1000` reaches 100: for example, 250 gives 100, while 10042 gives 42 through `% 100`.
		/// </summary>
		private int getBatteryRemains()
		{
			if (this.mBatteryFlag < 0)
			{
				return -1;
			}
			if (100 <= this.mBatteryFlag % 1000)
			{
				return 100;
			}
			return this.mBatteryFlag % 100;
		}

		private static long getUnsignedInt(int x)
		{
			// The int is sign-extended to long before the mask, so -1 becomes 4294967295 and
			// non-negative values are unchanged.
			return x & 4294967295L;
		}

		private static long getUnsignedShort(int x)
		{
			// Keeps the low 16 bits as a non-negative value, so -1 becomes 65535.
			return (long)(x & 65535);
		}

		private void onConnectionWrapper_DataReceived(byte[] buffer, int byteCounts)
		{
			// The new bytes must be pushed into the message buffer before parsing, because
			// `readAndParse` works only on what the buffer already holds.
			this._readAndParse.mSMBLMessageBuffer.pushBytes(buffer, 0, byteCounts);
			this._readAndParse.readAndParse();
		}

		public FreeLinker2.OneShotReadDelegator getReadDelegator()
		{
			return this.mOneShotReadDelegator;
		}

		public FreeLinker2.OneShotWriteDelegator getWriteDelegator()
		{
			return this.mOneShotWriteDelegator;
		}

		/// <summary>
		/// Writes each byte as hex, followed by one space, or by two spaces after any index where
		/// `i % 4 == 3`. Grouping follows the absolute buffer index, not the position relative to
		/// `offset`. For example, offset 2 with length 4 puts the wider gap after index 3. The last
		/// separator is kept in the result.
		/// </summary>
		private static string toHexString(ByteBuffer buffer, int offset, int length)
		{
			int end = offset + length;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = offset; i < end; i++)
			{
				stringBuilder.Append(ByteUtil.toHexString(buffer.getAt(i)));
				if (3 == i % 4)
				{
					stringBuilder.Append("  ");
				}
				else
				{
					stringBuilder.Append(" ");
				}
			}
			return stringBuilder.ToString();
		}

		internal partial class Region_InitSensor
		{
			/// <summary>
			/// The owning linker, through which this class reaches the one-shot read delegator.
			/// </summary>
			private readonly FreeLinker2 mParent;

			public Region_InitSensor(FreeLinker2 parent)
			{
				this.mParent = parent;
			}

			/// <summary>
			/// Returns false only when the id read fails (-1) or a calibration or start step fails.
			/// The id that was read is only logged, never compared with `sensor`. Humidity,
			/// radiation and weather skip calibration and only start. The long list loads
			/// calibration and then starts. Dust and gas volume only start. Any other code returns
			/// true and sends nothing.
			/// </summary>
			internal bool _KType(int channel, SensorDInfoImpl sensor)
			{
				int readSensorId = this.mParent.mOneShotReadDelegator.readKTypeSensorId(channel);
				if (readSensorId == -1)
				{
					return false;
				}
				Log.d(TAG, "Init_Ktype_Sensor read= " + readSensorId.ToString("X"));
				SENSOR_ID_CODE sensorId = sensor.getSensorId();
				switch (sensorId)
				{
				case SENSOR_ID_CODE.SMBL_KTYPE_HUMIDITY:
				case SENSOR_ID_CODE.SMBL_KTYPE_RADIATION:
				case SENSOR_ID_CODE.SMBL_KTYPE_WEATHER:
					// This break leaves the outer switch and reaches the shared start command
					// below.
					break;
				default:
					switch (sensorId)
					{
					case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
					case SENSOR_ID_CODE.SMBL_KTYPE_MOTION:
					case SENSOR_ID_CODE.SMBL_KTYPE_MAGNETICFIELD:
					case SENSOR_ID_CODE.SMBL_KTYPE_KTEMPERATURE:
					case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEA:
					case SENSOR_ID_CODE.SMBL_KTYPE_PRESSURE_TYPEB:
					case SENSOR_ID_CODE.SMBL_KTYPE_VOLTAGE:
					case SENSOR_ID_CODE.SMBL_KTYPE_CURRENT:
					case SENSOR_ID_CODE.SMBL_KTYPE_O2:
					case SENSOR_ID_CODE.SMBL_KTYPE_CO2:
					case SENSOR_ID_CODE.SMBL_KTYPE_GALVANOMETER:
					case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
					case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
					case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
					case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
					case SENSOR_ID_CODE.SMBL_KTYPE_HGH:
					case SENSOR_ID_CODE.SMBL_KTYPE_DO:
					case SENSOR_ID_CODE.SMBL_KTYPE_FLOW:
					case SENSOR_ID_CODE.SMBL_KTYPE_SOUNDLEVEL:
					case SENSOR_ID_CODE.SMBL_KTYPE_WHEATHER_RAINGAUGE:
					case SENSOR_ID_CODE.SMBL_KTYPE_WIND_VANE:
					case SENSOR_ID_CODE.SMBL_KTYPE_WIND_SPEED:
						if (!this._Ktype_Calibrationinfos(channel, sensor))
						{
							Log.e("kbm", "Read_Ktype_Calibrationinfos fail ");
							return false;
						}
						if (!this._KType_StartCommand(channel))
						{
							Log.e("kbm", "Ktype_Command_Start retry = ");
							return false;
						}
						return true;
					case SENSOR_ID_CODE.SMBL_KTYPE_DUST:
					case SENSOR_ID_CODE.SMBL_KTYPE_GAS_VOLUMN:
						if (!this._KType_StartCommand(channel))
						{
							Log.e("kbm", "Ktype_Command_Start retry = ");
							return false;
						}
						return true;
					default:
						return true;
					}
				}
				if (!this._KType_StartCommand(channel))
				{
					Log.e("kbm", "Ktype_Command_Start retry = ");
					return false;
				}
				return true;
			}

			/// <summary>
			/// Fills `registers` at the same offsets the device uses, so the register constants can
			/// be used directly as indexes into `byteBuffer`. Point values are floats 4 bytes
			/// apart, and ADC values are 16-bit shorts 2 bytes apart.
			/// </summary>
			internal bool _Ktype_Calibrationinfos(int channel, SensorDInfoImpl sensorInfo)
			{
				int blockLength = 32;
				byte sccAddress = (byte)sensorInfo.getStaticStatus().SCCAccess.nsccAddress;
				byte[] registers = new byte[128];
				ByteBuffer byteBuffer = ByteBuffer.wrap(registers);
				byte[] block = new byte[blockLength];
				// The first 32-byte block holds the factory calibration-type register that decides
				// everything that follows.
				bool headerRead = this.mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, MULTISAMPLING_BLOCK_NUM, blockLength, block);
				if (!headerRead)
				{
					return false;
				}
				Array.Copy(block, 0, registers, MULTISAMPLING_BLOCK_NUM, blockLength);
				CalibrationFunction calibrationFunction = sensorInfo.mCalibrationFuncList[0];
				int pointCount = 0;
				int calibType = byteBuffer.getAt(KTYPE_REGISTER_FACTORY_CALIB_TYPE) & 255;
				Log.d("kbm", "Read_Ktype_Calibrationinfos  type  = 0x" + calibType.ToString("X"));
				// For these sensor codes the type stored on the device is overridden: 3 for pH,
				// conductivity and salinity type B, and 2 for O2, salinity, ORP and DO. A mismatch
				// is logged and does not fail.
				switch (sensorInfo.getSensorId())
				{
				case SENSOR_ID_CODE.SMBL_KTYPE_PHELECTRODE:
				case SENSOR_ID_CODE.SMBL_KTYPE_CONDUCTIVITY:
				case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY_TYPE_B:
					if (3 != calibType)
					{
						Log.e(TAG, "Calibration Function Type Invalid. ADJUST!!!");
						calibType = 3;
					}
					break;
				case SENSOR_ID_CODE.SMBL_KTYPE_O2:
				case SENSOR_ID_CODE.SMBL_KTYPE_SALINITY:
				case SENSOR_ID_CODE.SMBL_KTYPE_ORP:
				case SENSOR_ID_CODE.SMBL_KTYPE_DO:
					if (2 != calibType)
					{
						Log.e(TAG, "Calibration Function Type Invalid. ADJUST!!!");
						calibType = 2;
					}
					break;
				}
				// Type 0 sets no calibration and fails. Types 1 to 7 use that many points and set
				// `ncalFunction` to 199 plus the type, so type 3 gives enum value 202. Types 8,
				// 54, 55 and 131 use 7 points and leave `ncalFunction` as it was. Any other type
				// returns true without reading further or running the post-read step.
				switch (calibType)
				{
				case 0:
					calibrationFunction.ncalFunction = SENSOR_CAL_FUNCS.CAL_FUNC_NONE;
					return false;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
					pointCount = calibType;
					calibrationFunction.ncalFunction = (SENSOR_CAL_FUNCS)(200 + calibType - 1);
					break;
				case 8:
				case 54:
				case 55:
				case 131:
					pointCount = 7;
					break;
				default:
					return true;
				}
				Log.d("kbm", "Read_Ktype_Calibrationinfos ncalFunction  = " + calibrationFunction.ncalFunction);
				bool dataRead = this.mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, KTYPE_REGISTER_FACTORY_ADC, blockLength, block);
				if (!dataRead)
				{
					return false;
				}
				Array.Copy(block, 0, registers, KTYPE_REGISTER_FACTORY_ADC, blockLength);
				dataRead = this.mParent.mOneShotReadDelegator._readCompactKType_32Byte(channel, sccAddress, 80, blockLength, block);
				if (!dataRead)
				{
					return false;
				}
				Array.Copy(block, 0, registers, 80, blockLength);
				int i;
				// Factory sensor values are read first. A NaN point fails the whole load, before
				// any ADC value is copied.
				for (i = 0; i < pointCount; i++)
				{
					float floatAt = byteBuffer.getFloatAt(KTYPE_REGISTER_FACTORY_POINTS + i * 4);
					if (float.IsNaN(floatAt))
					{
						Log.e("kbm", "SimpleI2CRead_ktype error 0");
						return false;
					}
					sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[i] = floatAt;
				}
				for (int j = 0; j < pointCount; j++)
				{
					int adcValue;
					// For signed sensors the short is sign-extended. For unsigned ones it is
					// masked to 0..65535, so only the unsigned path can reach the rejected value
					// 65535.
					if (sensorInfo.getStaticStatus().SCCAccess.isSigned)
					{
						short shortAt = byteBuffer.getShortAt(KTYPE_REGISTER_FACTORY_ADC + j * 2);
						adcValue = (int)shortAt;
					}
					else
					{
						adcValue = ((int)byteBuffer.getShortAt(KTYPE_REGISTER_FACTORY_ADC + j * 2) & 65535);
					}
					sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[j] = adcValue;
					if (adcValue >= 65535)
					{
						Log.e("kbm", "read factory cal adc = =========================================");
						return false;
					}
				}
				// Runs after the factory arrays are filled and before the user values are read
				// from the register copy.
				this._KType_CalibrationValueAdjust(channel, sensorInfo);
				for (i = 0; i < pointCount; i++)
				{
					float floatAt = byteBuffer.getFloatAt(KTYPE_REGISTER_USER_POINTS + i * 4);
					if (float.IsNaN(floatAt))
					{
						Log.e("kbm", "SimpleI2CRead_ktype error 0");
						return false;
					}
					sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[i] = floatAt;
				}
				// User ADC values, unlike the factory ones, are not checked against 65535.
				for (i = 0; i < pointCount; i++)
				{
					int adcValue;
					if (sensorInfo.getStaticStatus().SCCAccess.isSigned)
					{
						short shortAt = byteBuffer.getShortAt(KTYPE_REGISTER_USER_ADC + i * 2);
						adcValue = (int)shortAt;
					}
					else
					{
						adcValue = ((int)byteBuffer.getShortAt(KTYPE_REGISTER_USER_ADC + i * 2) & 65535);
					}
					sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[i] = adcValue;
				}
				// User calibration counts as set only when the first user point or ADC value is
				// non-zero and the user type register lies between 1 and 7.
				bool hasUserValues = 0f != sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] || 0 != sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
				int userCalibType = byteBuffer.getAt(KTYPE_REGISTER_USER_CALIB_TYPE) & 255;
				if (hasUserValues && 1 <= userCalibType && userCalibType < 8)
				{
					sensorInfo.mIsUserCalibrationSet = true;
				}
				else
				{
					sensorInfo.mIsUserCalibrationSet = false;
				}
				Log.d("kbm", " issetuser =" + sensorInfo.mIsUserCalibrationSet);
				calibrationFunction.FunctionParams = new double[MULTISAMPLING_BLOCK_NUM];
				switch (calibrationFunction.ncalFunction)
				{
				// The gain is the value divided by the ADC reading at the single point, from user
				// data when set, otherwise from factory data. For example, 50 at ADC 1000 gives
				// 0.05. This is double arithmetic, so a zero ADC gives infinity or NaN, not an
				// exception.
				case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_1POINT:
				{
					double gain;
					if (sensorInfo.mIsUserCalibrationSet)
					{
						gain = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] / (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
					}
					else
					{
						gain = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0] / (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0];
					}
					calibrationFunction.FunctionParams[0] = gain;
					break;
				}
				// This is the line through the two points. With (ADC 1000, value 10) and (ADC 200,
				// value 0), gain = 10 / 800 = 0.0125 and offset = 0 - 0.0125 * 200 = -2.5.
				case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_2POINT:
				{
					double gain;
					double offset;
					if (sensorInfo.mIsUserCalibrationSet)
					{
						gain = (sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1]) / (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1]);
						offset = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1] - gain * (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1];
					}
					else
					{
						gain = (sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1]) / (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1]);
						offset = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1] - gain * (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
					}
					calibrationFunction.FunctionParams[0] = gain;
					calibrationFunction.FunctionParams[1] = offset;
					Log.d("kbm", "k cal AA = " + gain);
					Log.d("kbm", "k cal BB = " + offset);
					break;
				}
				case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_3POINT:
				{
					double[] adcPoints = new double[4];
					double[] sensorPoints = new double[4];
					if (sensorInfo.mIsUserCalibrationSet)
					{
						sensorPoints[0] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0];
						sensorPoints[1] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1];
						sensorPoints[2] = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[2];
						adcPoints[0] = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0];
						adcPoints[1] = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1];
						adcPoints[2] = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[2];
					}
					else
					{
						sensorPoints[0] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[0];
						sensorPoints[1] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[1];
						sensorPoints[2] = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory[2];
						adcPoints[0] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0];
						adcPoints[1] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
						adcPoints[2] = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2];
					}
					// Sorts the three points by ADC in ascending order, swapping each sensor value
					// together with its ADC so the pairs stay matched.
					for (int j = 0; j < 2; j++)
					{
						for (int k = j + 1; k < 3; k++)
						{
							if (adcPoints[j] > adcPoints[k])
							{
								double temp = adcPoints[k];
								adcPoints[k] = adcPoints[j];
								adcPoints[j] = temp;
								temp = sensorPoints[k];
								sensorPoints[k] = sensorPoints[j];
								sensorPoints[j] = temp;
							}
						}
					}
					Log.d("kbm", "k cal adc max = " + adcPoints[2]);
					Log.d("kbm", "k cal adc mid = " + adcPoints[1]);
					Log.d("kbm", "k cal adc min = " + adcPoints[0]);
					Log.d("kbm", "k cal point max = " + sensorPoints[2]);
					Log.d("kbm", "k cal point mid = " + sensorPoints[1]);
					Log.d("kbm", "k cal point min = " + sensorPoints[0]);
					// Builds two segments, min to mid and mid to max. Each offset is the sensor
					// value at the start of its segment, not a y-intercept, and the mid and min
					// ADC go in slots 4 and 5. For example, ADCs 3000, 1000 and 2000 with values
					// 30, 10 and 20 sort to 1000, 2000 and 3000. That gives gain1 = 0.01, offset1
					// = 10, gain2 = 0.01, offset2 = 20, slot 4 = 2000 and slot 5 = 1000.
					double gain1 = (sensorPoints[1] - sensorPoints[0]) / (adcPoints[1] - adcPoints[0]);
					double offset1 = sensorPoints[0];
					double gain2 = (sensorPoints[2] - sensorPoints[1]) / (adcPoints[2] - adcPoints[1]);
					double offset2 = sensorPoints[1];
					calibrationFunction.FunctionParams[0] = gain1;
					calibrationFunction.FunctionParams[1] = offset1;
					calibrationFunction.FunctionParams[1] = offset1;
					calibrationFunction.FunctionParams[2] = gain2;
					calibrationFunction.FunctionParams[3] = offset2;
					calibrationFunction.FunctionParams[4] = adcPoints[1];
					calibrationFunction.FunctionParams[5] = adcPoints[0];
					Log.d("kbm", "k cal AA1 = " + gain1);
					Log.d("kbm", "k cal BB1 = " + offset1);
					Log.d("kbm", "k cal AA2 = " + gain2);
					Log.d("kbm", "k cal BB2 = " + offset2);
					Log.d("kbm", "k cal mid = " + adcPoints[1]);
					Log.d("kbm", "k cal min = " + adcPoints[0]);
					break;
				}
				case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_C:
				case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_F:
				case SENSOR_CAL_FUNCS.CAL_FUNC_K_TEMPERATURE_K:
				{
					// Factory ADC slots 0 to 2 are paired with slots 4 to 6. Each gain is a ratio
					// of differences between slot groups, and each offset is the mean of the
					// intercepts at both ends of its pair. The user gain and offset come from the
					// same kind of pairing over user slots 0, 1, 4 and 5.
					double factoryAdcDelta2 = (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5]);
					double factoryRefDelta2 = (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1]);
					double factoryAdcDelta3 = (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[6]);
					double factoryRefDelta3 = (double)(sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] - sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2]);
					double userPointA = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[0];
					double userPointB = sensorInfo.mKTypeCoEfficients_SensorValue_ByUser[1];
					float userGain = (float)(sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[4] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[5]) / (float)(sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] - sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1]);
					double userOffsetA = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[4] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[0] * (double)userGain;
					double userOffsetB = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[5] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByUser[1] * (double)userGain;
					Log.d("kbm", "k a2_1 = " + factoryAdcDelta2);
					Log.d("kbm", "k b2_1 = " + factoryRefDelta2);
					Log.d("kbm", "k a3_1 = " + factoryAdcDelta3);
					Log.d("kbm", "k b3_1 = " + factoryRefDelta3);
					Log.d("kbm", "k a_2 = " + userPointA);
					Log.d("kbm", "k b_2 = " + userPointB);
					Log.d("kbm", "k gain_2 = " + userGain);
					Log.d("kbm", "k aa2_2 = " + userOffsetA);
					Log.d("kbm", "k bb2_2 = " + userOffsetB);
					if (double.IsNaN(factoryAdcDelta2) || double.IsNaN(userPointB) || float.IsNaN(userGain) || double.IsNaN(userOffsetA) || double.IsNaN(userOffsetB))
					{
						return false;
					}
					// A zero user gain fails here, as does any NaN checked above, and in both
					// cases no parameters are written.
					if ((double)userGain == 0.0)
					{
						return false;
					}
					double factoryGain1 = factoryAdcDelta2 / factoryRefDelta2;
					double factoryOffset2A = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[4] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[0] * factoryGain1;
					double factoryOffset2B = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] * factoryGain1;
					double factoryOffset1;
					if (factoryOffset2A >= factoryOffset2B)
					{
						factoryOffset1 = (factoryOffset2A + factoryOffset2B) / 2.0;
					}
					else
					{
						factoryOffset1 = (factoryOffset2B + factoryOffset2A) / 2.0;
					}
					double factoryGain2 = factoryAdcDelta3 / factoryRefDelta3;
					double factoryOffset3A = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[5] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1] * factoryGain2;
					double factoryOffset3B = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[6] - (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[2] * factoryGain2;
					double factoryOffset2;
					if (factoryOffset3A >= factoryOffset3B)
					{
						factoryOffset2 = (factoryOffset3A + factoryOffset3B) / 2.0;
					}
					else
					{
						factoryOffset2 = (factoryOffset3B + factoryOffset3A) / 2.0;
					}
					double userOffset;
					if (userOffsetA >= userOffsetB)
					{
						userOffset = (userOffsetA + userOffsetB) / 2.0;
					}
					else
					{
						userOffset = (userOffsetB + userOffsetA) / 2.0;
					}
					Log.d("kbm", "k gain_1_1 = " + factoryGain1);
					Log.d("kbm", "k gain_1_2 = " + factoryGain2);
					Log.d("kbm", "k aa2_1 = " + factoryOffset2A);
					Log.d("kbm", "k bb2_1 = " + factoryOffset2A);
					Log.d("kbm", "k aa3_1 = " + factoryOffset3A);
					Log.d("kbm", "k bb3_1 = " + factoryOffset3A);
					Log.d("kbm", "k offset_1_1 = " + factoryOffset1);
					Log.d("kbm", "k offset_1_2 = " + factoryOffset2);
					Log.d("kbm", "k offset_2 = " + userOffset);
					// The parameter layout is: factory ADC slot 1, then the two factory gain and
					// offset pairs, then the user gain and offset, then user points B and A, in
					// that order.
					calibrationFunction.FunctionParams[0] = (double)sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory[1];
					calibrationFunction.FunctionParams[1] = factoryGain1;
					calibrationFunction.FunctionParams[2] = factoryOffset1;
					calibrationFunction.FunctionParams[3] = factoryGain2;
					calibrationFunction.FunctionParams[4] = factoryOffset2;
					calibrationFunction.FunctionParams[5] = (double)userGain;
					calibrationFunction.FunctionParams[6] = userOffset;
					calibrationFunction.FunctionParams[7] = userPointB;
					calibrationFunction.FunctionParams[8] = userPointA;
					break;
				}
				case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_VANE:
				{
					// Uses eight linear segments. The first runs from (0, 0) to factory point 0,
					// the middle ones between consecutive factory points, and the last from point
					// 6 to value 360 at ADC 360. Each segment stores its slope and intercept in
					// slots 2j and 2j+1. For example, a first point (ADC 500, value 45) gives
					// slope 0.09 and intercept 0.
					for (int j = 0; j < 8; j++)
					{
						float[] sensorValues = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory;
						int[] adcValues = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory;
						float startValue;
						int startAdc;
						float endValue;
						int endAdc;
						if (j <= 0)
						{
							startValue = 0f;
							startAdc = 0;
							endValue = sensorValues[0];
							endAdc = adcValues[0];
						}
						else if (7 <= j)
						{
							startValue = sensorValues[6];
							startAdc = adcValues[6];
							endValue = 360f;
							endAdc = 360;
						}
						else
						{
							startValue = sensorValues[j - 1];
							startAdc = adcValues[j - 1];
							endValue = sensorValues[j];
							endAdc = adcValues[j];
						}
						double slope = ((double)endValue - (double)startValue) / (double)(endAdc - startAdc);
						calibrationFunction.FunctionParams[j * 2] = slope;
						calibrationFunction.FunctionParams[j * 2 + 1] = (double)startValue - slope * (double)startAdc;
					}
					break;
				}
				case SENSOR_CAL_FUNCS.CAL_FUNC_KTYPE_WIND_SPEED:
				{
					// Reallocated to 21 slots, which is three values for each of the seven
					// segments.
					calibrationFunction.FunctionParams = new double[21];
					// Uses seven segments, from the origin through consecutive factory points.
					// Each stores its start ADC, slope and intercept in slots 3j to 3j+2. For
					// example, points (ADC 100, value 2) and (ADC 400, value 5) give slope 0.01
					// and intercept 1 for segment 1.
					for (int j = 0; j < 7; j++)
					{
						float[] sensorValues = sensorInfo.mKTypeCoEfficients_SensorValue_ByFactory;
						int[] adcValues = sensorInfo.mKTypeCoEfficients_ADCValue_ByFactory;
						float startValue;
						int startAdc;
						float endValue;
						int endAdc;
						if (j <= 0)
						{
							startValue = 0f;
							startAdc = 0;
							endValue = sensorValues[0];
							endAdc = adcValues[0];
						}
						else
						{
							startValue = sensorValues[j - 1];
							startAdc = adcValues[j - 1];
							endValue = sensorValues[j];
							endAdc = adcValues[j];
						}
						double slope = ((double)endValue - (double)startValue) / (double)(endAdc - startAdc);
						calibrationFunction.FunctionParams[j * 3] = (double)startAdc;
						calibrationFunction.FunctionParams[j * 3 + 1] = slope;
						calibrationFunction.FunctionParams[j * 3 + 2] = (double)startValue - slope * (double)startAdc;
					}
					break;
				}
				}
				// Reached only when calibration loaded successfully through one of the switch
				// arms. Every early return above skips this step.
				this._KType_Process_After_CalibrationInfo_Read(sensorInfo);
				return true;
			}
		}
	}
}
