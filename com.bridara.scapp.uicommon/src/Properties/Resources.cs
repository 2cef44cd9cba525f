/*
 * Gives strongly typed, read-only access to the assembly's embedded resources: three bitmaps and a
 * set of byte arrays named strings or strings_ with a suffix. Each accessor calls GetObject on one
 * lazily created ResourceManager and passes the shared Culture value, so setting Culture changes
 * what all later lookups return. A lookup returns null when no resource has that name. The cast
 * throws if the stored object has a different type.
 */
namespace com.bridara.scapp.uicommon.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        /// <summary>
        /// Created on the first use of ResourceManager and then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Stays null until Culture is set; with a null culture, ResourceManager uses the current
        /// UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// The base name must match the full name of the embedded resource, or every lookup fails
        /// with MissingManifestResourceException.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The reference check builds the manager only when none is stored yet; later calls
                // return the stored instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.bridara.scapp.uicommon.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the lookup culture for every accessor in this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Returns the bitmap stored as button_cancel; each call goes through GetObject.
        /// </summary>
        internal static System.Drawing.Bitmap button_cancel
        {
            get
            {
                object obj = ResourceManager.GetObject("button_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Raw bytes of the strings resource; the suffixed accessors below return their variants
        /// the same way, and reading the bytes is left to the caller.
        /// </summary>
        internal static byte[] strings
        {
            get
            {
                object obj = ResourceManager.GetObject("strings", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_es
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_es", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_he
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_he", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_hu
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_hu", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_ja
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_ja", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_ko
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_ko", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_pt
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_pt", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_vn
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_vn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_zh
        {
            get
            {
                object obj = ResourceManager.GetObject("strings_zh", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        /// Bitmap accessors follow the same pattern as button_cancel.
        /// </summary>
        internal static System.Drawing.Bitmap tesla_experiment_append
        {
            get
            {
                object obj = ResourceManager.GetObject("tesla_experiment_append", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap tesla_experiment_newchart
        {
            get
            {
                object obj = ResourceManager.GetObject("tesla_experiment_newchart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
