namespace com.bridara.scapp.bugreport.Properties {

    /// <summary>The window's texts and the encrypted developer contact (AES key, IV and ciphertexts).</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("com.bridara.scapp.bugreport.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] mail_addr { get { return (byte[])ResourceManager.GetObject("mail_addr"); } }
        internal static byte[] passwd { get { return (byte[])ResourceManager.GetObject("passwd"); } }
        internal static byte[] aes_key { get { return (byte[])ResourceManager.GetObject("aes_key"); } }
        internal static byte[] aes_iv { get { return (byte[])ResourceManager.GetObject("aes_iv"); } }
    }
}
