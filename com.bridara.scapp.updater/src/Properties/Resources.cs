namespace com.bridara.scapp.updater.Properties {
    using System;

    /// <summary>The updater's string tables (gzipped byte[]), read by StringRes.</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("com.bridara.scapp.updater.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] strings { get { return (byte[])ResourceManager.GetObject("strings"); } }
        internal static byte[] strings_ko { get { return (byte[])ResourceManager.GetObject("strings_ko"); } }
        internal static byte[] strings_ja { get { return (byte[])ResourceManager.GetObject("strings_ja"); } }
        internal static byte[] strings_pt { get { return (byte[])ResourceManager.GetObject("strings_pt"); } }
        internal static byte[] strings_zh { get { return (byte[])ResourceManager.GetObject("strings_zh"); } }
    }
}
