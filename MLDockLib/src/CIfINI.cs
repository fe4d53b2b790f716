using System;
using System.Collections.Generic;
using System.IO;

namespace MLMSIIni
{
    /// <summary>
    /// Reads and writes INI files of [section] and key=value lines. Section and key names match
    /// case-insensitively; a written key replaces its line in the section, or is added at the end
    /// of the section, which is appended when missing. One lock guards every file.
    /// </summary>
    public static class CIfINI
    {
        /// <summary>
        /// The file shared with the background service.
        /// </summary>
        public static readonly string ini_path_MLMS_pipe = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\MLMS\\MLMS_pipe.ini";

        private static readonly object mIniLock = new object();

        public static bool IsIniFileExist(string In_Path)
        {
            return File.Exists(In_Path);
        }

        public static string GetIniStr(string In_Section, string In_Key, string In_Default, string In_Path)
        {
            lock (mIniLock)
            {
                if (!File.Exists(In_Path))
                {
                    return In_Default;
                }
                string[] lines = File.ReadAllLines(In_Path);
                int idx = FindKey(lines, In_Section, In_Key, out int sectionEnd);
                if (idx < 0)
                {
                    return In_Default;
                }
                return lines[idx].Substring(lines[idx].IndexOf('=') + 1).Trim();
            }
        }

        public static void SetIniStr(string In_Section, string In_Key, string In_Value, string In_Path)
        {
            lock (mIniLock)
            {
                List<string> lines = new List<string>(File.Exists(In_Path) ? File.ReadAllLines(In_Path) : new string[0]);
                int idx = FindKey(lines.ToArray(), In_Section, In_Key, out int sectionEnd);
                string line = In_Key + "=" + In_Value;
                if (idx >= 0)
                {
                    lines[idx] = line;
                }
                else if (sectionEnd >= 0)
                {
                    lines.Insert(sectionEnd, line);
                }
                else
                {
                    lines.Add("[" + In_Section + "]");
                    lines.Add(line);
                }
                File.WriteAllLines(In_Path, lines);
            }
        }

        public static bool GetIniBool(string In_Section, string In_Key, string In_Path)
        {
            return GetIniStr(In_Section, In_Key, "0", In_Path) == "1";
        }

        public static void SetIniBool(string In_Section, string In_Key, bool In_Value, string In_Path)
        {
            SetIniStr(In_Section, In_Key, In_Value ? "1" : "0", In_Path);
        }

        public static int GetIniInt(string In_Section, string In_Key, int In_Default, string In_Path)
        {
            if (int.TryParse(GetIniStr(In_Section, In_Key, "", In_Path), out int value))
            {
                return value;
            }
            return In_Default;
        }

        public static void SetIniInt(string In_Section, string In_Key, int In_Value, string In_Path)
        {
            SetIniStr(In_Section, In_Key, In_Value.ToString(), In_Path);
        }

        /// <summary>
        /// Returns the line index of the key in the section, or -1. sectionEnd is the index after
        /// the section's last key line, or -1 when the section is missing.
        /// </summary>
        private static int FindKey(string[] In_Lines, string In_Section, string In_Key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < In_Lines.Length; i++)
            {
                string line = In_Lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), In_Section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                if (!inSection || line == "")
                {
                    continue;
                }
                sectionEnd = i + 1;
                int eq = line.IndexOf('=');
                if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), In_Key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
