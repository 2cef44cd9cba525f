// Stand-in for 32feet.NET (InTheHand.Net.Personal, not served here): the members that
// SharpCommonFramework.SDKCommon calls. No Bluetooth device is paired on this machine, so
// BluetoothClient.DiscoverDevices finds none and the Bluetooth search lists nothing.
using System;

namespace InTheHand.Net
{
    /// <summary>A device address, printed as 12 upper-case hex digits as the library does.</summary>
    public class BluetoothAddress
    {
        private long mAddress;
        public override string ToString() { return mAddress.ToString("X12"); }
    }
}

namespace InTheHand.Net.Bluetooth
{
    internal static class BluetoothNamespace { }
}

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothAddress DeviceAddress { get; private set; }
        public string DeviceName { get; private set; }
    }

    public class BluetoothClient : IDisposable
    {
        /// <summary>Lists the known devices; none is paired here.</summary>
        public BluetoothDeviceInfo[] DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            return new BluetoothDeviceInfo[0];
        }

        public void Close() { }

        public void Dispose() { }
    }
}
