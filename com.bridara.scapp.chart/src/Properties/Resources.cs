namespace com.bridara.scapp.chart.Properties {
    using System;

    /// <summary>The chart's toolbar and marker images and its string tables (gzipped byte[]).</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("com.bridara.scapp.chart.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap toolbox_point { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_point"); } }
        internal static System.Drawing.Bitmap toolbox_point_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_point_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_hand { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_hand"); } }
        internal static System.Drawing.Bitmap toolbox_zoom_in { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_zoom_in"); } }
        internal static System.Drawing.Bitmap toolbox_zoom_in_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_zoom_in_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_eraser { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_eraser"); } }
        internal static System.Drawing.Bitmap toolbox_eraser_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_eraser_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_analyze { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_analyze"); } }
        internal static System.Drawing.Bitmap toolbox_analyze_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_analyze_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_autofit { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_autofit"); } }
        internal static System.Drawing.Bitmap toolbox_autofit_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_autofit_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_screenshot { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_screenshot"); } }
        internal static System.Drawing.Bitmap toolbox_screenshot_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_screenshot_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_scale_same { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_scale_same"); } }
        internal static System.Drawing.Bitmap toolbox_scale_same_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_scale_same_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_tag { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_tag"); } }
        internal static System.Drawing.Bitmap toolbox_tag_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_tag_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_trash { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_trash"); } }
        internal static System.Drawing.Bitmap toolbox_trash_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_trash_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_table { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_table"); } }
        internal static System.Drawing.Bitmap toolbox_table_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_table_pressed"); } }
        internal static System.Drawing.Bitmap toolbox_setting { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_setting"); } }
        internal static System.Drawing.Bitmap toolbox_setting_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolbox_setting_pressed"); } }
        internal static System.Drawing.Bitmap toobox_scon32 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toobox_scon32"); } }
        internal static System.Drawing.Bitmap toobox_scon32_push { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toobox_scon32_push"); } }
        internal static System.Drawing.Bitmap confirm_button_delete { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("confirm_button_delete"); } }
        internal static System.Drawing.Bitmap confirm_button_delete_pressed { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("confirm_button_delete_pressed"); } }
        internal static System.Drawing.Bitmap chart_select_pick { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("chart_select_pick"); } }

        internal static byte[] strings { get { return (byte[])ResourceManager.GetObject("strings"); } }
        internal static byte[] strings_ko { get { return (byte[])ResourceManager.GetObject("strings_ko"); } }
        internal static byte[] strings_pt { get { return (byte[])ResourceManager.GetObject("strings_pt"); } }
        internal static byte[] strings_ja { get { return (byte[])ResourceManager.GetObject("strings_ja"); } }
        internal static byte[] strings_he { get { return (byte[])ResourceManager.GetObject("strings_he"); } }
        internal static byte[] strings_hu { get { return (byte[])ResourceManager.GetObject("strings_hu"); } }
        internal static byte[] strings_vn { get { return (byte[])ResourceManager.GetObject("strings_vn"); } }
        internal static byte[] strings_es { get { return (byte[])ResourceManager.GetObject("strings_es"); } }
        internal static byte[] strings_zh { get { return (byte[])ResourceManager.GetObject("strings_zh"); } }
    }
}
