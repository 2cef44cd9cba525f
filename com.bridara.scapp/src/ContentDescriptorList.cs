/*
 * Keeps a list of content descriptors that is loaded from and saved to an XML file, along with an
 * id index that is rebuilt after every load or change. deserialize caches one instance per full
 * file path in a static map, so later loads of the same path return the same object. add and
 * remove edit the list under the instance lock, rebuild the index through onDeserialized, then
 * rewrite the whole file through serialize. get reads only the index, so it returns null until
 * onDeserialized has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using com.bridara.common;


namespace com.bridara.scapp
{
    [XmlRoot]
    public class ContentDescriptorList
    {
        [XmlArray]
        public List<ContentDescriptor> mList;
        /// <summary>
        /// Index from id to descriptor. It is not serialized, so it stays null after XML
        /// deserialization until onDeserialized builds it.
        /// </summary>
        [XmlIgnore]
        private Dictionary<int, ContentDescriptor> mIdMap;

        /// <summary>
        /// Set by deserialize after loading; serialize writes the list to this file.
        /// </summary>
        [XmlIgnore]
        public FileInfo mFile;

        /// <summary>
        /// Loaded lists keyed by full file path; its lock also makes file reads and writes run one
        /// at a time.
        /// </summary>
        private static Dictionary<String, ContentDescriptorList> FileHashMap = new Dictionary<string, ContentDescriptorList>();

        public void add(ContentDescriptor descriptor)
        {
            lock (this)
            {
                // 같은 ID가 있으면 덮어쓴다.
                int index = indexOfRaw(descriptor.getId());
                if (index < 0)
                {
                    mList.Add(descriptor);
                }
                else
                {
                    mList[index] = descriptor;
                }

                // Rebuilds the id index from scratch after the list changed, so get sees the added
                // or replaced entry.
                onDeserialized();

                serialize(this);
            }
        }

        public void remove(ContentDescriptor descriptor)
        {

            lock (this)
            {

                int index = indexOfRaw(descriptor.getId());
                // An id not in the list leaves the list unchanged, but the index is still rebuilt
                // and the file still rewritten.
                if (0 <= index)
                {
                    mList.RemoveAt(index);
                }

                onDeserialized();

                serialize(this);
            }
        }

        public void onDeserialized()
        {
            mIdMap = new Dictionary<int, ContentDescriptor>();
            foreach (ContentDescriptor descriptor in mList)
            {
                try
                {
                    // Dictionary.Add throws on a repeated id, so the first descriptor with that id
                    // stays in the index and later ones are logged and left out of it.
                    mIdMap.Add(descriptor.getId(), descriptor);
                }
                catch (ArgumentException ae)
                {
                    Log.e("ContentDescriptorList", "cannot override content id!" + ae.StackTrace);
                }
            }
        }

        public List<ContentDescriptor> getElementByLocale(SupportLanguage language)
        {
            lock (this)
            {
                List<ContentDescriptor> list = new List<ContentDescriptor>();
                foreach (ContentDescriptor descriptor in mList)
                {
                    if (descriptor.getLanguage().Equals(language))
                    {
                        list.Add(descriptor);
                    }
                }

                return list;
            }
        }

        public ContentDescriptor get(int id)
        {
            lock (this)
            {
                // Null covers both an absent id and an index that was never built.
                return mIdMap != null && mIdMap.ContainsKey(id) ? mIdMap[id] : null;
            }
        }

        private int indexOfRaw(int id)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                if (id == mList[i].getId())
                {
                    return i;
                }
            }

            return -1;
        }

        public List<ContentDescriptor> getUpdateList(List<ContentDescriptor> otherList)
        {
            List<ContentDescriptor> list = new List<ContentDescriptor>();
            foreach (ContentDescriptor other in otherList)
            {
                ContentDescriptor self = get(other.getId());
                // Collects this list's own version of each descriptor that the other list also has
                // but that differs; ids unknown here are skipped. For example, if the other list
                // holds ids 1, 2 and 3, here 1 is equal, 2 differs and 3 is absent, the result is
                // this list's descriptor 2.
                if (self != null && !other.Equals(self))
                {
                    list.Add(self);
                }
            }
            return list;
        }

        public static long getSizeSum(List<ContentDescriptor> list)
        {
            long size = 0L;
            foreach (ContentDescriptor cd in list)
            {
                size += cd.getSize();
            }
            return size;
        }


        public static long getLastModifiedTime(List<ContentDescriptor> list)
        {
            // Starting at -1 makes an empty list return -1.
            long ret = -1L;
            foreach (ContentDescriptor cd in list)
            {
                ret = Math.Max(ret, cd.getSummaryModifyDate());
            }
            return ret;
        }

        public static ContentDescriptorList deserialize(FileInfo targetFile)
        {
            lock (FileHashMap)
            {
                String path = targetFile.FullName;
                ContentDescriptorList ret = null;
                if (!FileHashMap.ContainsKey(path))
                {
                    Log.i("CDL", "deserialize : " + path);
                    try
                    {
                        StreamReader reader = new StreamReader(targetFile.Open(FileMode.Open, FileAccess.Read));
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(ContentDescriptorList));
                        ret = (ContentDescriptorList)xmlSerializer.Deserialize(reader);
                        ret.onDeserialized();
                        ret.mFile = targetFile;
                        reader.Close();
                    }
                    catch (Exception ex)
                    {
                        Log.e("SK", ex.ToString());
                    }

                    // When reading fails, ret is null and that null is still cached, so later
                    // calls for the same path return null without reading the file again.
                    FileHashMap.Add(path, ret);
                }
                else
                {
                    Log.w("CDL", "Already loaded : " + path);
                    ret = FileHashMap[path];
                }

                return ret;
            }
        }

        public static void serialize(ContentDescriptorList list)
        {
            lock (FileHashMap)
            {
                try
                {
                    // FileMode.Create truncates an existing file, so the whole list is written out
                    // each time.
                    FileStream fs = list.mFile.Open(FileMode.Create, FileAccess.Write);
                    StreamWriter stream = new StreamWriter(fs, Encoding.UTF8);
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(ContentDescriptorList));
                    xmlSerializer.Serialize(stream, list);
                    stream.Flush();
                    stream.Close();

                    // put it again!!
                    String path = list.mFile.FullName;
                    // Registers this instance under its path so later deserialize calls for that
                    // path return it.
                    FileHashMap[path] = list;
                }
                catch (Exception ex)
                {
                    Log.e("SK", ex.ToString());
                }
            }
        }
    }
}
