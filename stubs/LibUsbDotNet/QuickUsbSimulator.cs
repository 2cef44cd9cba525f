// Stand-in device behind the LibUsbDotNet stand-in: simulated QuickUSB sensors (VID 0x0547,
// PID 0x1003), one per line of the text file named by the environment variable QUSB_SIM_INPUT
// (unset or missing file: no device attached). Line format, '#' starts a comment:
//     <usb port 1-4> <sensor id text> <raw value> [<raw value> ...]
//     e.g.  1 QUSB_TEMP-1001-V003 20.5 21 21.5
// Each sensor answers the QUSB frames (STX cmd[4] param[4] len[4] data cs[3] ETX) the host
// sends: ID read, modes, range, sampling rate, snapshot, measure start/stop. Every sample it
// sends (snapshot answer, or one per sampling interval while measuring) is the next raw value of
// its line, in turn. The file is read again at each device scan: a removed line is an unplugged
// sensor, changed values take effect at once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.LibUsb
{
    public class LibUsbRegistry : UsbRegistry
    {
        public const string INPUT_VARIABLE = "QUSB_SIM_INPUT";
        private static readonly Dictionary<int, SimulatedSensor> sSensors = new Dictionary<int, SimulatedSensor>();

        private readonly SimulatedSensor mSensor;
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();

        private LibUsbRegistry(SimulatedSensor sensor)
        {
            mSensor = sensor;
            mProperties["LocationInformation"] = string.Format("Port_#{0:0000}.Hub_#0001", sensor.Port);
        }

        public override int Vid { get { return 0x0547; } }
        public override int Pid { get { return 0x1003; } }
        public override Dictionary<string, object> DeviceProperties { get { return mProperties; } }

        public override bool Open(out UsbDevice usbDevice)
        {
            usbDevice = mSensor.Plugged ? new LibUsbDevice(mSensor) : null;
            return usbDevice != null;
        }

        /// <summary>Reads the input file and returns the sensors plugged in now.</summary>
        internal static UsbRegDeviceList Scan()
        {
            List<UsbRegistry> result = new List<UsbRegistry>();
            string path = Environment.GetEnvironmentVariable(INPUT_VARIABLE);
            lock (sSensors)
            {
                string[] lines = null;
                try
                {
                    lines = string.IsNullOrEmpty(path) || !File.Exists(path) ? new string[0] : File.ReadAllLines(path);
                }
                catch (IOException)
                {
                    lines = null; // being written: keep the last state
                }
                if (lines != null)
                {
                    Dictionary<int, SimulatedSensor> found = new Dictionary<int, SimulatedSensor>();
                    foreach (string raw in lines)
                    {
                        string[] f = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        int port;
                        if (f.Length < 3 || !int.TryParse(f[0], out port)) continue;
                        SimulatedSensor s;
                        if (!sSensors.TryGetValue(port, out s) || s.Id != f[1]) s = new SimulatedSensor(port, f[1]);
                        s.setValues(f, 2);
                        found[port] = s;
                    }
                    foreach (SimulatedSensor old in sSensors.Values)
                    {
                        SimulatedSensor now;
                        if (!found.TryGetValue(old.Port, out now) || now != old) old.unplug();
                    }
                    sSensors.Clear();
                    foreach (KeyValuePair<int, SimulatedSensor> p in found) sSensors[p.Key] = p.Value;
                }
                foreach (SimulatedSensor s in sSensors.Values) result.Add(new LibUsbRegistry(s));
            }
            return new UsbRegDeviceList(result);
        }
    }

    public class LibUsbDevice : UsbDevice, IUsbDevice
    {
        private readonly SimulatedSensor mSensor;
        private BlockingCollection<byte[]> mInbox;

        internal LibUsbDevice(SimulatedSensor sensor)
        {
            mSensor = sensor;
            mInbox = sensor.attach();
        }

        public override bool IsOpen { get { return mInbox != null; } }
        public bool SetConfiguration(byte config) { return IsOpen; }
        public bool ClaimInterface(int interfaceID) { return IsOpen; }
        public bool ReleaseInterface(int interfaceID) { return IsOpen; }

        public override UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID)
        {
            return new UsbEndpointReader(mInbox);
        }

        public override UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID)
        {
            return new UsbEndpointWriter(bytes => IsOpen && mSensor.receive(bytes));
        }

        public override bool Close()
        {
            mSensor.detach();
            mInbox = null;
            return true;
        }
    }

    /// <summary>The firmware side of one QuickUSB sensor.</summary>
    internal class SimulatedSensor
    {
        private const byte STX = 0x02, ETX = 0x03;

        public readonly int Port;
        public readonly string Id;
        public volatile bool Plugged = true;

        private string[] mValues = new string[0];
        private int mNext;
        private readonly List<byte> mRx = new List<byte>();
        private BlockingCollection<byte[]> mToHost;
        private Timer mSampler;
        private int mIntervalMs = 200;

        public SimulatedSensor(int port, string id) { Port = port; Id = id; }

        public void setValues(string[] fields, int start)
        {
            string[] v = new string[fields.Length - start];
            Array.Copy(fields, start, v, 0, v.Length);
            lock (this) mValues = v;
        }

        public BlockingCollection<byte[]> attach()
        {
            lock (this)
            {
                mRx.Clear();
                mToHost = new BlockingCollection<byte[]>();
                return mToHost;
            }
        }

        public void detach()
        {
            lock (this)
            {
                setSampling(false);
                mToHost = null;
            }
        }

        public void unplug()
        {
            Plugged = false;
            detach();
        }

        /// <summary>Bytes from the host; complete frames are answered. False: not connected.</summary>
        public bool receive(byte[] bytes)
        {
            lock (this)
            {
                if (!Plugged || mToHost == null) return false;
                mRx.AddRange(bytes);
                while (true)
                {
                    int stx = mRx.IndexOf(STX);
                    if (stx < 0) { mRx.Clear(); break; }
                    mRx.RemoveRange(0, stx);
                    int len;
                    if (mRx.Count < 17 || !int.TryParse(text(9, 4), out len)) break;
                    if (mRx.Count < 17 + len) break;
                    byte[] frame = mRx.GetRange(0, 17 + len).ToArray();
                    mRx.RemoveRange(0, frame.Length);
                    if (frame[frame.Length - 1] == ETX && checksum(frame, 13 + len).ToString("000") == Encoding.ASCII.GetString(frame, 13 + len, 3))
                    {
                        handle(int.Parse(Encoding.ASCII.GetString(frame, 1, 4)), int.Parse(Encoding.ASCII.GetString(frame, 5, 4)),
                            Encoding.ASCII.GetString(frame, 13, len));
                    }
                }
                return true;
            }
        }

        private string text(int offset, int count)
        {
            return Encoding.ASCII.GetString(mRx.GetRange(offset, count).ToArray());
        }

        private void handle(int cmd, int param, string data)
        {
            switch (cmd)
            {
                case 1000: send(1000, 0, ""); break;                      // connection check
                case 1003: if (param == 2) send(1003, 2, "S" + Id); break; // read id (set id: no answer)
                case 1004: send(1004, 1, ""); break;                      // read type real
                case 1008: send(1008, 19, ""); break;                     // range
                case 2000: setSampling(param == 1); send(2000, 0, ""); break; // measure start/stop
                case 2001: send(2001, 1, ""); break;                      // digital mode
                case 2002:                                                // sampling rate "Dnnnn" ms
                    int ms;
                    if (param == 1 && data.Length > 1 && int.TryParse(data.Substring(1), out ms)) mIntervalMs = Math.Max(1, ms);
                    send(2002, 1, "D" + mIntervalMs.ToString("0000"));
                    break;
                case 2004: case 2005: send(cmd, param, ""); break;        // photogate slit mode/count
                case 3000: if (param == 2) sendSample(); break;           // snapshot
            }
        }

        private void setSampling(bool on)
        {
            if (mSampler != null) { mSampler.Dispose(); mSampler = null; }
            if (on) mSampler = new Timer(_ => { lock (this) if (mSampler != null) sendSample(); }, null, mIntervalMs, mIntervalMs);
        }

        private void sendSample()
        {
            if (mValues.Length == 0) return;
            string v = mValues[mNext++ % mValues.Length];
            send(3000, 0, (v.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 ? "D" : "F") + v);
        }

        private void send(int cmd, int param, string data)
        {
            if (mToHost == null) return;
            byte[] f = Encoding.ASCII.GetBytes("\u0002" + cmd.ToString("0000") + param.ToString("0000") + data.Length.ToString("0000") + data + "000\u0003");
            Encoding.ASCII.GetBytes(checksum(f, 13 + data.Length).ToString("000")).CopyTo(f, 13 + data.Length);
            mToHost.Add(f);
        }

        private static byte checksum(byte[] frame, int end)
        {
            byte sum = 0;
            for (int i = 1; i < end; i++) sum += frame[i];
            return sum;
        }
    }
}
