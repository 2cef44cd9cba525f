// Stand-in for LibUsbDotNet (not served here), namespace LibUsbDotNet: device, interface claim and
// bulk endpoints. The reader delivers the device's bytes on its own thread, as the library does.
using System;
using System.Collections.Concurrent;
using System.Threading;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);
        bool ClaimInterface(int interfaceID);
        bool ReleaseInterface(int interfaceID);
    }

    public abstract class UsbDevice
    {
        /// <summary>Every device attached now (the simulated QuickUSB sensors of the input file).</summary>
        public static UsbRegDeviceList AllDevices { get { return LibUsbRegistry.Scan(); } }

        public static void Exit() { }

        public abstract bool IsOpen { get; }
        public abstract UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID);
        public abstract UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID);
        public abstract bool Close();
    }

    public abstract class UsbEndpointBase : IDisposable
    {
        public virtual bool Flush() { return true; }
        public virtual bool Abort() { return true; }
        public virtual void Dispose() { Abort(); }
    }

    public class UsbEndpointReader : UsbEndpointBase
    {
        private readonly BlockingCollection<byte[]> mInbox;
        private Thread mThread;
        private volatile bool mEnabled;

        public event EventHandler<EndpointDataEventArgs> DataReceived;

        internal UsbEndpointReader(BlockingCollection<byte[]> inbox) { mInbox = inbox; }

        public int ReadBufferSize { get { return 4096; } }

        public bool DataReceivedEnabled
        {
            get { return mEnabled; }
            set
            {
                if (value == mEnabled) return;
                mEnabled = value;
                if (value)
                {
                    mThread = new Thread(readLoop) { IsBackground = true, Name = "UsbEndpointReader" };
                    mThread.Start();
                }
                else if (mThread != null && mThread != Thread.CurrentThread)
                {
                    mThread.Join(1000);
                }
            }
        }

        public override bool Flush()
        {
            byte[] dropped;
            while (mInbox.TryTake(out dropped)) { }
            return true;
        }

        public override bool Abort()
        {
            DataReceivedEnabled = false;
            return true;
        }

        private void readLoop()
        {
            while (mEnabled)
            {
                byte[] data;
                if (mInbox.TryTake(out data, 20) && mEnabled)
                {
                    EventHandler<EndpointDataEventArgs> handler = DataReceived;
                    if (handler != null) handler(this, new EndpointDataEventArgs(data, data.Length));
                }
            }
        }
    }

    public class UsbEndpointWriter : UsbEndpointBase
    {
        private readonly Func<byte[], bool> mSink;

        internal UsbEndpointWriter(Func<byte[], bool> sink) { mSink = sink; }

        public ErrorCode Write(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            byte[] data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            transferLength = mSink(data) ? count : 0;
            return transferLength == count ? ErrorCode.None : ErrorCode.DeviceNotFound;
        }
    }
}
