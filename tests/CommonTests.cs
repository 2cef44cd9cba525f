using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using com.bridara.common;
using com.bridara.scapp.common;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

// The parts keep singletons (the SDK, folders, string tables) and windows: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The base library (000) and the app's common part (002).</summary>
    public class CommonTests
    {
        private static byte[] gzip(string text)
        {
            MemoryStream result = new MemoryStream();
            using (GZipStream zip = new GZipStream(result, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
            return result.ToArray();
        }

        [Fact]
        public void CompressedTableLoadsAndALaterTableOverridesAnEarlierOne()
        {
            StringResource res = new StringResource();
            res.loadString(new MemoryStream(DotNetCompress.Decompress(gzip("# English\n1=One\n-858622469=Open folder\n2=Two\n"))));
            res.loadString(new MemoryStream(DotNetCompress.Decompress(gzip("2=Deux\n"))));
            Assert.Equal("One", res.getString(1));
            Assert.Equal("Deux", res.getString(2));
            Assert.Equal("Open folder", res.getString(-858622469));
            Assert.Null(res.getString(3));
        }

        [Fact]
        public void ZipUnpacksIntoTheFolderAndRefusesAnEntryThatWouldLeaveIt()
        {
            DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ziptest_" + Guid.NewGuid().ToString("N")));
            FileInfo zip = new FileInfo(Path.Combine(root.FullName, "content.zip"));
            using (ZipOutputStream output = new ZipOutputStream(File.Create(zip.FullName)))
            {
                foreach (string name in new[] { "lesson/page.html", "../escaped.txt" })
                {
                    output.PutNextEntry(new ZipEntry(name));
                    byte[] data = Encoding.UTF8.GetBytes("text of " + name);
                    output.Write(data, 0, data.Length);
                }
            }
            DirectoryInfo target = new DirectoryInfo(Path.Combine(root.FullName, "out"));

            ZipHelper.Decompress(zip, target);

            Assert.Equal("text of lesson/page.html", File.ReadAllText(Path.Combine(target.FullName, "lesson", "page.html")));
            Assert.False(File.Exists(Path.Combine(root.FullName, "escaped.txt")));
            Assert.Throws<ArgumentException>(() => ZipHelper.Decompress(new FileInfo(Path.Combine(root.FullName, "missing.zip")), target));
            // A file where an entry's folder must go: the entry is not unpacked, and false says so.
            DirectoryInfo blocked = Directory.CreateDirectory(Path.Combine(root.FullName, "blocked"));
            File.WriteAllText(Path.Combine(blocked.FullName, "lesson"), "a file");
            Assert.False(ZipHelper.Decompress(zip, blocked));
            root.Delete(true);
        }

        [Fact]
        public void SavedPreferencesAreReadBack()
        {
            ProgramPreferences prefs = ProgramPreferences.getInstance();
            string before = prefs.language;
            try
            {
                prefs.language = ProgramPreferences.ISO_NAME_HUNGARIAN;
                Assert.True(prefs.save());
                ProgramPreferences.loadPreferencesFile();
                Assert.Equal(ProgramPreferences.ISO_NAME_HUNGARIAN, ProgramPreferences.getInstance().language);
            }
            finally
            {
                ProgramPreferences.getInstance().language = before;
                ProgramPreferences.getInstance().save();
            }
        }

        [Fact]
        public void ByteBufferIsLittleEndianSaveTheBigEndianMembers()
        {
            ByteBuffer buffer = ByteBuffer.allocate(8);
            buffer.putInt(0x12345678);
            buffer.putIntBigEndian(0x12345678);
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12, 0x12, 0x34, 0x56, 0x78 }, buffer.array());
            buffer.reset();
            Assert.Equal(0x12345678, buffer.getInt());
            Assert.Equal(0x12345678, buffer.getIntAsBigEndian());
            Assert.Throws<BufferUnderflowException>(() => buffer.get());
            Assert.Throws<BufferOverflowException>(() => buffer.putInt(1));
        }

        [Fact]
        public void FullCircularBufferDropsTheOldestOnlyWhereItOverwrites()
        {
            CircularBuffer<int> recent = new CircularBuffer<int>(3, true);
            for (int i = 1; i <= 5; i++) recent.push_back(i);
            Assert.Equal(new[] { 3, 4, 5 }, new[] { recent.get(0), recent.get(1), recent.get(2) });

            CircularBuffer<int> strict = new CircularBuffer<int>(2, false);
            strict.push_back(1);
            strict.push_back(2);
            Assert.Throws<BufferOverflowException>(() => strict.push_back(3));
            Assert.Equal(1, strict.pop());
            Assert.Equal(2, strict.pop());
            Assert.Throws<BufferUnderflowException>(() => strict.pop());
        }

        [Fact]
        public void ByteCircularBufferReadsAcrossTheWrap()
        {
            ByteCircularBuffer buffer = new ByteCircularBuffer(8, false);
            buffer.pushBytes(new byte[6], 0, 6);
            buffer.drawBytes(5);
            // The int starts at array index 6 and ends at index 1, after the wrap.
            buffer.pushBytes(new byte[] { 0x02, 0x78, 0x56, 0x34, 0x12, 0x03 }, 0, 6);
            Assert.Equal(1, buffer.find(0, (byte)0x02));
            Assert.Equal(2, buffer.find(0, new byte[] { 0x78, 0x56 }));
            Assert.Equal(0x12345678, buffer.getInt(2));
            Assert.Equal(6, buffer.find(2, (byte)0x03));
            byte[] popped = new byte[3];
            buffer.popBytes(popped, 0, 3);
            Assert.Equal(new byte[] { 0x00, 0x02, 0x78 }, popped);
            Assert.Equal(4, buffer.size());
        }
    }
}
