using System;
using System.Collections.Generic;
using System.IO;

namespace TeldaVik.Utils
{
    /// <summary>
    /// Reads INI text: "[section]" headers and "key=value" lines; lines starting with ';' or '#'
    /// are comments. Section and key names ignore case.
    /// </summary>
    public class IniParser
    {
        protected Dictionary<string, Dictionary<string, string>> _sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// contentOrFile is a file name when isFileName is true, else the INI text itself.
        /// </summary>
        public IniParser(string contentOrFile, bool isFileName)
        {
            string content = isFileName ? File.ReadAllText(contentOrFile) : contentOrFile;
            Dictionary<string, string> current = null;

            foreach (string rawLine in content.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None))
            {
                string line = rawLine.Trim();
                if (line == "" || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    if (!_sections.TryGetValue(name, out current))
                    {
                        current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        _sections.Add(name, current);
                    }
                    continue;
                }

                int eq = line.IndexOf('=');
                if (eq > 0 && current != null)
                {
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The value of key in section, or defaultValue when either is missing.
        /// </summary>
        public string Read(string key, string section, string defaultValue)
        {
            Dictionary<string, string> values;
            string value;
            if (_sections.TryGetValue(section, out values) && values.TryGetValue(key, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
