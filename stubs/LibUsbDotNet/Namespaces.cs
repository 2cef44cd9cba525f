// Stand-in for LibUsbDotNet (not served here): namespaces that callers import without using any
// member of them. One empty marker type each lets those `using` lines resolve.
namespace LibUsbDotNet.Info { internal static class InfoNamespace { } }
namespace LibUsbDotNet.DeviceNotify { internal static class DeviceNotifyNamespace { } }
namespace LibUsbDotNet.DeviceNotify.Info { internal static class DeviceNotifyInfoNamespace { } }
