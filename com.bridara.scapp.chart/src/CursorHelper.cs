using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace com.bridara.scapp.chart
{
    /// <summary>Makes a mouse cursor with a hot spot from an image file.</summary>
    internal static class CursorHelper
    {
        /// <summary>Writes the image as a 32-bit .cur in memory (hot spot hotX, hotY) and loads it.</summary>
        public static Cursor CreateCursor(string imagePath, int hotX, int hotY)
        {
            using (Bitmap bmp = new Bitmap(imagePath))
            {
                int w = bmp.Width, h = bmp.Height;
                int maskStride = ((w + 31) / 32) * 4;
                MemoryStream ms = new MemoryStream();
                BinaryWriter bw = new BinaryWriter(ms);
                // ICONDIR (type 2 = cursor) and its one entry
                bw.Write((short)0); bw.Write((short)2); bw.Write((short)1);
                bw.Write((byte)w); bw.Write((byte)h); bw.Write((byte)0); bw.Write((byte)0);
                bw.Write((short)hotX); bw.Write((short)hotY);
                bw.Write(40 + w * h * 4 + maskStride * h); bw.Write(22);
                // BITMAPINFOHEADER (height counts colour and mask rows)
                bw.Write(40); bw.Write(w); bw.Write(h * 2); bw.Write((short)1); bw.Write((short)32);
                bw.Write(0); bw.Write(w * h * 4); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0);
                for (int y = h - 1; y >= 0; y--)
                    for (int x = 0; x < w; x++)
                        bw.Write(bmp.GetPixel(x, y).ToArgb());
                for (int y = h - 1; y >= 0; y--)
                {
                    byte[] row = new byte[maskStride];
                    for (int x = 0; x < w; x++)
                        if (bmp.GetPixel(x, y).A == 0) row[x / 8] |= (byte)(0x80 >> (x % 8));
                    bw.Write(row);
                }
                ms.Position = 0;
                return new Cursor(ms);
            }
        }
    }
}
