namespace ScReportShare.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScReportShare.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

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

		internal static System.Drawing.Bitmap menu_print
		{
			get
			{
				object obj = ResourceManager.GetObject("menu_print", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static System.Drawing.Bitmap menu_print_pressed
		{
			get
			{
				object obj = ResourceManager.GetObject("menu_print_pressed", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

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
	}
}
