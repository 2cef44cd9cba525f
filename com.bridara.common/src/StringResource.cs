using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.bridara.common
{
    /// <summary>
    /// Texts by id, read from string tables. A table is UTF-8 text with one entry a line,
    /// "id=text", where id is the decimal value of the constant that names the text; blank lines
    /// and lines starting with '#' are skipped. Line breaks inside a text are written as "\n".
    /// A table loaded later replaces the entries of the same id loaded before it, so a language's
    /// table laid over the English one keeps the English text where a translation is missing.
    /// </summary>
    public class StringResource
    {
        private readonly Dictionary<int, string> mStrings = new Dictionary<int, string>();

        public void loadString(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0 || line[0] == '#') continue;
                    int sep = line.IndexOf('=');
                    int id;
                    if (sep <= 0 || !int.TryParse(line.Substring(0, sep).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                    {
                        throw new FormatException("Not a string table entry: " + line);
                    }
                    mStrings[id] = line.Substring(sep + 1);
                }
            }
        }

        /// <summary>The text of id, or null when no loaded table has it.</summary>
        public string getString(int id)
        {
            string value;
            return mStrings.TryGetValue(id, out value) ? value : null;
        }
    }
}
