namespace SharpCommonFramework.Properties {
    
    
    /// <summary>
    ///   Strongly Typed Resource Class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated using Visual Studio's Strongly Typed Resource Builder.
    // To add or remove a member, edit your .ResX file then run cmd or power shell to do:
    // resgen strings.resx /str:cs /namespace:SharpCommonFramework /class:Resources /filename:[path]\Resources.Designer.cs /publicclass
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    
    
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SharpCommonFramework.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap animatedEllipse {
            get {
                object obj = ResourceManager.GetObject("animatedEllipse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string jquery_1_11_2_min {
            get {
                return ResourceManager.GetString("jquery_1_11_2_min", resourceCulture);
            }
        }

        internal static string link_modifier {
            get { return ResourceManager.GetString("link_modifier", resourceCulture); }
        }
        
        internal static byte[] strings {
            get {
                object obj = ResourceManager.GetObject("strings", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_es {
            get {
                object obj = ResourceManager.GetObject("strings_es", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] strings_he {
            get {
                object obj = ResourceManager.GetObject("strings_he", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_hu {
            get {
                object obj = ResourceManager.GetObject("strings_hu", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_ja {
            get {
                object obj = ResourceManager.GetObject("strings_ja", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_ko {
            get {
                object obj = ResourceManager.GetObject("strings_ko", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_pt {
            get {
                object obj = ResourceManager.GetObject("strings_pt", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_sdk {
            get {
                object obj = ResourceManager.GetObject("strings_sdk", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_vn {
            get {
                object obj = ResourceManager.GetObject("strings_vn", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] strings_zh {
            get {
                object obj = ResourceManager.GetObject("strings_zh", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap tesla_icon_cancel {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_check {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_exit {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_exit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_hide_down {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_hide_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_hide_up {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_hide_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_ok {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_icon_uncheck {
            get {
                object obj = ResourceManager.GetObject("tesla_icon_uncheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_pulley {
            get {
                object obj = ResourceManager.GetObject("tesla_pulley", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_pulley_basic {
            get {
                object obj = ResourceManager.GetObject("tesla_pulley_basic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_sensorsetting_drapcount {
            get {
                object obj = ResourceManager.GetObject("tesla_sensorsetting_drapcount", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_sensorsetting_onegate {
            get {
                object obj = ResourceManager.GetObject("tesla_sensorsetting_onegate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_sensorsetting_photogate {
            get {
                object obj = ResourceManager.GetObject("tesla_sensorsetting_photogate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_sensorsetting_photogate_fence {
            get {
                object obj = ResourceManager.GetObject("tesla_sensorsetting_photogate_fence", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_sensorsetting_twogate {
            get {
                object obj = ResourceManager.GetObject("tesla_sensorsetting_twogate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_snapshot_set_factory {
            get {
                object obj = ResourceManager.GetObject("tesla_snapshot_set_factory", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_snapshot_set_reset {
            get {
                object obj = ResourceManager.GetObject("tesla_snapshot_set_reset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_snapshot_set_user {
            get {
                object obj = ResourceManager.GetObject("tesla_snapshot_set_user", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap tesla_snapshot_set_zeroset {
            get {
                object obj = ResourceManager.GetObject("tesla_snapshot_set_zeroset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
