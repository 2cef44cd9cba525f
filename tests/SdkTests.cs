using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using com.bridara.common;
using com.bridara.scsdk;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device SDK (007) driven through SMBLSDK as the programs use it, against the QuickUSB
    /// stand-in of stubs/LibUsbDotNet (input file named by QUSB_SIM_INPUT), and the frame rules
    /// the jobs rest on. SMBLSDK is one instance per process: tests using it join this collection.
    /// </summary>
    [Collection("SMBLSDK")]
    public class SdkTests : IDisposable
    {
        private const SENSOR_ID_CODE TEMP = SENSOR_ID_CODE.QUSB_TEMP_1001;
        private const SENSOR_ID_CODE FORCE = SENSOR_ID_CODE.QUSB_FORCE_SENSOR_1029;
        // two sensors: temperature sends degrees C, force sends counts (0.01 N each in range 0)
        private const string TWO_SENSORS = "1 QUSB_TEMP-1001-V003 20.5 21 21.5\n2 QUSB_FORCE-1029-V001 250 500 750\n";
        private static readonly double[] TEMP_C = { 20.5, 21, 21.5 };
        private static readonly double[] FORCE_N = { 2.5, 5, 7.5 };

        private readonly string mInput = Path.Combine(Path.GetTempPath(), "sdk_qusb_" + Guid.NewGuid().ToString("N") + ".txt");
        private readonly Listener mListener = new Listener();
        private SMBLSDK mSdk;

        private class Listener : DeviceStateListener, DataListener
        {
            public readonly List<SensorDInfo[]> Changed = new List<SensorDInfo[]>();
            public readonly List<Tuple<SENSOR_ID_CODE, double, double>> Snapshots = new List<Tuple<SENSOR_ID_CODE, double, double>>();
            public readonly List<Tuple<SENSOR_ID_CODE, double, double>> Measures = new List<Tuple<SENSOR_ID_CODE, double, double>>();
            public readonly List<int> Stopped = new List<int>();

            private void add(List<Tuple<SENSOR_ID_CODE, double, double>> list, SensorDInfo[] infos)
            {
                lock (this)
                    foreach (SensorDInfo info in infos.Where(i => i != null))
                        for (int i = 0; i < info.dataCount(); i++)
                            list.Add(Tuple.Create(info.getSensorId(), info.getData(i).getData(0), info.getData(i).getTimeOffset()));
            }

            public List<double> values(List<Tuple<SENSOR_ID_CODE, double, double>> list, SENSOR_ID_CODE id)
            {
                lock (this) return list.Where(t => t.Item1 == id).Select(t => t.Item2).ToList();
            }

            public void onReadSnapshotValue(SensorDInfo[] retSensorValues) { add(Snapshots, retSensorValues); }
            public void onReadMeasureValue(SensorDInfo[] retSensorValues) { add(Measures, retSensorValues); }
            public void onBankDataReceived(BankInfo bank, SensorDInfo[] retSensorValues) { }
            public void onDeviceUpdateStart() { }
            public void onDeviceUpdateProgress(int sendCount, int successCount, int errorCount) { }
            public void onDeviceUpdateResult(bool success, int reason) { }
            public void onDeviceMeasureStopped(int reason) { lock (this) Stopped.Add(reason); }
            public void onDeviceDisconnected(int reason) { }
            public void onDetectNewSensor() { }
            public void onSensorChanged(SensorDInfo[] sensorInfos) { lock (this) Changed.Add(sensorInfos); }
            public void onBatteryStateChanged(BatteryState state, int remains) { }
            public void onBankInfoReceived(bool success, BankInfo[] bankInfos) { }
            public void onBankDeleted(bool success, int bankIndex) { }
        }

        private static void waitFor(Func<bool> condition, int timeoutMs = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(20);
            }
        }

        private static bool near(IEnumerable<double> expected, double value)
        {
            return expected.Any(e => Math.Abs(e - value) < 1e-6);
        }

        /// <summary>Plugs the input's sensors in, opens the QuickUSB interface, waits for both sensors.</summary>
        private int[] open(string input)
        {
            File.WriteAllText(mInput, input);
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", mInput);
            Assert.Equal(0, SMBLSDK.initialize(SupportLanguage.ENGLISH));
            mSdk = SMBLSDK.getInstance();
            mSdk.addDeviceStateListener(mListener);
            mSdk.addDataListener(mListener);
            Assert.Equal(0, mSdk.openDevice(new USBConnection[0], DEVICE_TYPE.QuickUSB));
            waitFor(() => channels().All(c => c >= 0));
            return channels();
        }

        private int[] channels()
        {
            lock (mListener)
            {
                SensorDInfo[] last = mListener.Changed.LastOrDefault() ?? new SensorDInfo[0];
                return new[] { TEMP, FORCE }.Select(id => Array.FindIndex(last, i => i != null && i.getSensorId() == id)).ToArray();
            }
        }

        private List<double> nextSnapshots(SENSOR_ID_CODE id, int count)
        {
            int start = mListener.values(mListener.Snapshots, id).Count;
            waitFor(() => mListener.values(mListener.Snapshots, id).Count >= start + count);
            return mListener.values(mListener.Snapshots, id).Skip(start).ToList();
        }

        public void Dispose()
        {
            SMBLSDK.release();
            Environment.SetEnvironmentVariable("QUSB_SIM_INPUT", null);
            File.Delete(mInput);
        }

        [Fact]
        public void OpenedInterfaceRecognisesPluggedSensorsAndDeliversTheirLiveValues()
        {
            open(TWO_SENSORS);

            SensorDInfo temp = mListener.Changed.Last().First(i => i != null && i.getSensorId() == TEMP);
            Assert.Equal("Temperature Sensor", temp.getFullName());
            Assert.Equal("°C", temp.getUnit(0).SelectedRange.unitInfo.display_text);
            Assert.All(nextSnapshots(TEMP, 4), v => Assert.True(near(TEMP_C, v), "temperature " + v));
            Assert.All(nextSnapshots(FORCE, 4), v => Assert.True(near(FORCE_N, v), "force " + v));
        }

        [Fact]
        public void MeasurementDeliversCalibratedValuesUntilTheTimeEndsOrStop()
        {
            open(TWO_SENSORS);

            mSdk.setMeasureSetting(0.1, 1);
            Assert.True(mSdk.measureStart());
            waitFor(() => mListener.Stopped.Contains(SdkConsts.REASON_MEASURE_COMPLETE));
            List<double> force = mListener.values(mListener.Measures, FORCE);
            Assert.InRange(force.Count, 5, 12);
            Assert.All(force, v => Assert.True(near(FORCE_N, v), "force " + v));
            Assert.All(mListener.values(mListener.Measures, TEMP), v => Assert.True(near(TEMP_C, v), "temperature " + v));
            List<double> offsets;
            lock (mListener) offsets = mListener.Measures.Where(t => t.Item1 == FORCE).Select(t => t.Item3).ToList();
            Assert.Equal(Enumerable.Range(0, offsets.Count).Select(i => Math.Round(i * 0.1, 6)), offsets.Select(o => Math.Round(o, 6)));

            mSdk.setMeasureSetting(0.1, 60);
            Assert.True(mSdk.measureStart());
            waitFor(() => mListener.values(mListener.Measures, FORCE).Count > force.Count + 2);
            Assert.True(mSdk.measureStop());
            int stoppedAt = mListener.values(mListener.Measures, FORCE).Count;
            nextSnapshots(FORCE, 2);
            Assert.Equal(stoppedAt, mListener.values(mListener.Measures, FORCE).Count);
        }

        [Fact]
        public void ZeroSetCustomValueAndRangeChangeShiftTheValuesThatFollow()
        {
            int[] ch = open(TWO_SENSORS);
            nextSnapshots(TEMP, 1);

            Assert.True(mSdk.sensorControl_ZeroSet(ch[0], true));
            Assert.All(nextSnapshots(TEMP, 4).Skip(1), v => Assert.InRange(v, -1.01, 1.01));
            Assert.True(mSdk.sensorControl_CustomValueSet(ch[0], true, 100));
            Assert.All(nextSnapshots(TEMP, 4).Skip(1), v => Assert.InRange(v, 98.99, 101.01));
            Assert.True(mSdk.sensorControl_ZeroSet(ch[0], false));
            Assert.All(nextSnapshots(TEMP, 4).Skip(1), v => Assert.True(near(TEMP_C, v), "temperature " + v));

            // temperature: range 1 is degrees F; force: range 1 (+-50 N) is sent to the sensor, 0.05 N a count
            Assert.True(mSdk.sensorControl_ChangeRange(ch[0], 0, 1));
            Assert.True(mSdk.sensorControl_ChangeRange(ch[1], 0, 1));
            Assert.False(mSdk.sensorControl_ChangeRange(ch[1], 0, 2));
            Assert.All(nextSnapshots(TEMP, 4).Skip(1), v => Assert.True(near(TEMP_C.Select(c => c * 1.8 + 32), v), "temperature " + v));
            Assert.All(nextSnapshots(FORCE, 4).Skip(1), v => Assert.True(near(FORCE_N.Select(n => n * 5), v), "force " + v));
        }

        [Fact]
        public void UnpluggedSensorIsNoticedAndCloseAndReleaseEndCleanly()
        {
            open(TWO_SENSORS);
            int changes = mListener.Changed.Count;

            File.WriteAllText(mInput, "1 QUSB_TEMP-1001-V003 20.5 21 21.5\n");
            waitFor(() => mListener.Changed.Count > changes && channels()[1] < 0);
            Assert.True(channels()[0] >= 0);
            nextSnapshots(TEMP, 2);

            mSdk.closeDevice();
            int snapshots = mListener.Snapshots.Count;
            Thread.Sleep(800);
            Assert.Equal(snapshots, mListener.Snapshots.Count);
            Assert.Null(mSdk.getDeviceType());

            SMBLSDK.release();
            Assert.Null(SMBLSDK.getInstance());
            Assert.Equal(0, SMBLSDK.initialize(SupportLanguage.ENGLISH));
            Assert.Equal(0, SMBLSDK.getInstance().openDevice(new USBConnection[0], DEVICE_TYPE.QuickUSB));
        }

        // ---- frame rules ----

        private static object[] parse(ByteCircularBuffer parser, byte[] bytes)
        {
            parser.pushBytes(bytes, 0, bytes.Length);
            return (object[])parser.GetType().GetMethod("createFromRecvBuffer").Invoke(parser, null);
        }

        private static ByteCircularBuffer internalParser(string name, params object[] args)
        {
            return (ByteCircularBuffer)Activator.CreateInstance(typeof(SMBLSDK).Assembly.GetType("com.bridara.scsdk." + name), args);
        }

        [Fact]
        public void QusbFramesAreJoinedAcrossReadsAndBadChecksumsAndGarbageDropped()
        {
            ByteCircularBuffer parser = internalParser("QUSBMessageResvParser", 4096);
            byte[] frame = new QUSBMessage(3000, 0, 21.5f).getByteArray();

            Assert.Empty(parse(parser, frame.Take(9).ToArray()));
            QUSBMessage joined = (QUSBMessage)parse(parser, frame.Skip(9).ToArray()).Single();
            Assert.Equal(3000, joined.Cmd);
            Assert.Equal(21.5f, joined.getFloat());

            byte[] bad = (byte[])new QUSBMessage(2000, 0).getByteArray().Clone();
            bad[bad.Length - 2] ^= 1;
            byte[] garbage = { 0x41, 0x7F, 0x03 };
            object[] messages = parse(parser, garbage.Concat(bad).Concat(garbage).Concat(new QUSBMessage(1003, 2, "QUSB-1001").getByteArray()).ToArray());
            QUSBMessage id = (QUSBMessage)messages.Single();
            Assert.Equal(SENSOR_ID_CODE.QUSB_TEMP_1001, id.getSensorIdCode().second);
        }

        [Fact]
        public void SmblFramesAreJoinedAcrossReadsAndBadChecksumsAndGarbageDropped()
        {
            ByteCircularBuffer parser = internalParser("SMBLMessageResvParser", 4096, true);
            byte[] payload = BitConverter.GetBytes(420220530);
            byte[] frame = SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_ACK, payload, 0, 4).getByteArray();

            Assert.Empty(parse(parser, frame.Take(15).ToArray()));
            SMBLMessage joined = (SMBLMessage)parse(parser, frame.Skip(15).ToArray()).Single();
            Assert.Equal(SMBLMessage.Cmd.MTSYNC_CMD_GET_VERSION_ACK, joined.getCmd());
            Assert.Equal(420220530, joined.getBuffer().getIntAt(SMBLMessage.OFF_PAYLOAD));

            byte[] bad = (byte[])frame.Clone();
            bad[SMBLMessage.OFF_PAYLOAD] ^= 1;
            byte[] garbage = { 0xA5, 0xF1, 0x00, 0x13 };
            object[] messages = parse(parser, garbage.Concat(bad).Concat(garbage).Concat(SMBLMessage.createMessage(SMBLMessage.Cmd.MTSYNC_CMD_STOP_ACK).getByteArray()).ToArray());
            Assert.Equal(SMBLMessage.Cmd.MTSYNC_CMD_STOP_ACK, ((SMBLMessage)messages.Single()).getCmd());
        }
    }
}
