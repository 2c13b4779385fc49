using System;
using System.IO;

namespace RensaRel
{
    /// <summary>
    /// Reads Settings.ini beside the program.
    /// </summary>
    internal static class IniFile
    {
        /// <summary>
        /// The value of key in [section]; an empty string when the key is absent.
        /// </summary>
        public static string GetValue(string section, string key)
        {
            string current = null;
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini")))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                    current = text.Substring(1, text.Length - 2).Trim();
                else if (equals > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return text.Substring(equals + 1).Trim();
            }
            return string.Empty;
        }
    }
}
