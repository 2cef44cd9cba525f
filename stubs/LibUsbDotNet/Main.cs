// Stand-in for LibUsbDotNet (not served here), namespace LibUsbDotNet.Main: the registry, list,
// endpoint ids, error codes and event args that the SDK and SharpCommonFramework use.
// The only devices behind it are the simulated QuickUSB sensors of QuickUsbSimulator.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LibUsbDotNet.Main
{
    public enum ErrorCode { None = 0, DeviceNotFound = -5 }

    public enum ReadEndpointID : byte { Ep03 = 0x83 }

    public enum WriteEndpointID : byte { Ep04 = 0x04 }

    public class EndpointDataEventArgs : EventArgs
    {
        public EndpointDataEventArgs(byte[] buffer, int count) { Buffer = buffer; Count = count; }
        public byte[] Buffer { get; private set; }
        public int Count { get; private set; }
    }

    /// <summary>One attached USB device, as found by UsbDevice.AllDevices.</summary>
    public abstract class UsbRegistry
    {
        public abstract int Vid { get; }
        public abstract int Pid { get; }
        public abstract Dictionary<string, object> DeviceProperties { get; }
        public abstract bool Open(out UsbDevice usbDevice);
    }

    public class UsbRegDeviceList : IEnumerable<UsbRegistry>
    {
        private readonly List<UsbRegistry> mList;
        public UsbRegDeviceList(List<UsbRegistry> list) { mList = list; }
        public int Count { get { return mList.Count; } }
        public UsbRegistry this[int index] { get { return mList[index]; } }
        public IEnumerator<UsbRegistry> GetEnumerator() { return mList.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
    }
}
