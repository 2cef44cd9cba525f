/*
 * Converts colours between Color, #AARRGGBB text and packed uint forms.
 */
using System.Drawing;

namespace com.bridara.scapp.model
{
    public class Helper
    {
        //------------------------------------------------------------------------------------
        public static string colorToString(Color color)
        {
            // Each channel becomes two uppercase hex digits, so A 255, R 16, G 32, B 48 gives
            // #FF102030.
            return "#" + color.A.ToString("X2") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        //------------------------------------------------------------------------------------
        public static Color stringToColor(string colorString)
        {
            return ColorTranslator.FromHtml(colorString);
        }

        //------------------------------------------------------------------------------------
        public static Color uintToColor(uint colorValue)
        {
            // The cast keeps all 32 bits, so values above int.MaxValue become negative ints with
            // the same bytes.
            return Color.FromArgb((int)colorValue);
        }
    }
}
