/*
 * Extracts the file entries of a zip archive into a target folder using SharpZipLib's
 * ZipInputStream. Decompress validates its arguments, creates the target folder if needed, then
 * walks the entries in order and hands each file entry to ExtractFile. ExtractFile maps the entry
 * name to a path inside the target and copies the current entry's bytes from the shared input
 * stream. The result is true only if no extraction attempt and no archive read threw.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using com.bridara.common;

namespace com.bridara.scapp.common
{
    public class ZipHelper
    {
        private const String TAG = "ZipHelper";   

        public static Boolean Decompress(FileInfo zipFile, DirectoryInfo tagetDirectory)
        {
            // Bad arguments throw ArgumentException instead of returning false; a folder creation
            // failure is logged first and then also thrown as ArgumentException.
            if (zipFile == null || zipFile.Exists == false)
                throw new System.ArgumentException("zip 파일이 올바르지 않습니다.");
            
            if (tagetDirectory == null)
                throw new System.ArgumentException("대상 디렉토리가 올바르지 않습니다.!");

            if (tagetDirectory.Exists == false)
            {
                try
                {
                    tagetDirectory.Create();
                }
                catch (Exception e)
                {
                    Log.e(TAG, e.ToString());
                    throw new System.ArgumentException("대상 디렉토리가 올바르지 않습니다.!");
                }
            }
            Boolean retVal = true;
            try
            {
                using (ZipInputStream stream = new ZipInputStream(zipFile.OpenRead()))
                {
                    ZipEntry entry;
                    while ((entry = stream.GetNextEntry()) != null)
                    {
                        if (entry.IsFile)
                        {
                            // Each entry gets up to five attempts, stopping at the first success;
                            // any failed attempt sets retVal false even if a later one succeeds.
                            for (int i=0; i<5; i++)
                            {
                                try
                                {
                                    ExtractFile(stream, entry, tagetDirectory);
                                    break;
                                }
                                catch (Exception e)
                                {
                                    retVal = false;
                                    Log.e(TAG, e.Message + " Failed to unzip file");
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                retVal = false;
                Log.e(TAG, e.Message + " Failed to unzip file");
            }
            return retVal;
        }

        private static Boolean ExtractFile(ZipInputStream inputStream, ZipEntry zipEntry, DirectoryInfo targetDir)
        {
            String zipEntryName;
            // A rooted name such as C:\dir\f.txt loses its root C:\, giving dir\f.txt, so it lands
            // under the target folder.
            if (Path.IsPathRooted(zipEntry.Name))
            {
                String driveSpec = Path.GetPathRoot(zipEntry.Name);
                zipEntryName = zipEntry.Name.Substring(driveSpec.Length);
                zipEntryName = Path.Combine(Path.GetDirectoryName(zipEntryName), Path.GetFileName(zipEntry.Name));
            }
            else
            {
                zipEntryName = zipEntry.Name;
            }
            String outputFilePath = Path.Combine(targetDir.FullName, zipEntryName);
            // The resolved path must start with the target path plus a separator, compared
            // case-insensitively; with target C:\out, entry a\b.txt gives C:\out\a\b.txt and is
            // written, while ..\b.txt resolves to C:\b.txt and returns false unwritten.
            String targetRoot = Path.GetFullPath(targetDir.FullName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(outputFilePath).StartsWith(targetRoot, StringComparison.OrdinalIgnoreCase))
                return false;
            String outputDir = Path.GetDirectoryName(Path.GetFullPath(outputFilePath));

            if (!Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            if (zipEntryName.Length > 0)
            {
                using (FileStream output = File.Create(outputFilePath))
                {
                    byte[] data = new byte[4096];
                    int rSize = 0;
                    do
                    {
                        // Each Read returns at most 4096 bytes of the current entry; the final
                        // call returns 0, writes nothing and ends the loop.
                        rSize = inputStream.Read(data, 0, data.Length);
                        output.Write(data, 0, rSize);
                    } while (rSize > 0);
                }

                // The extracted file keeps the entry's timestamp as its last write time.
                File.SetLastWriteTime(outputFilePath, zipEntry.DateTime);
            }
            return true;
        }
    }
}
