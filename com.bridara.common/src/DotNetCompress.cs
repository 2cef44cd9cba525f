using System.IO;
using System.IO.Compression;

namespace com.bridara.common
{
    /// <summary>
    /// The compression of the embedded tables (string tables, the sensor database): gzip.
    /// </summary>
    public static class DotNetCompress
    {
        public static byte[] Decompress(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream result = new MemoryStream())
            {
                zip.CopyTo(result);
                return result.ToArray();
            }
        }
    }
}
