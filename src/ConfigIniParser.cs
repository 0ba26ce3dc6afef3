using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Lit et écrit un fichier ini ([Section] puis Clé=Valeur). Sections et clés sans casse ;
    /// les lignes vides et les commentaires (; ou #) sont ignorés et non réécrits.
    /// </summary>
    public class ConfigIniParser
    {
        private readonly string iniFilePath;
        // (section, clé, valeur) dans l'ordre du fichier
        private readonly List<string[]> entries = new List<string[]>();

        public ConfigIniParser(string iniPath)
        {
            iniFilePath = iniPath;
            if (!File.Exists(iniPath))
            {
                return;
            }
            string section = "";
            foreach (string rawLine in File.ReadAllLines(iniPath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (line.Contains("="))
                {
                    int index = line.IndexOf('=');
                    entries.Add(new[] { section, line.Substring(0, index).Trim(), line.Substring(index + 1).Trim() });
                }
            }
        }

        private string[] Find(string section, string key)
        {
            return entries.FirstOrDefault(e => string.Equals(e[0], section, StringComparison.OrdinalIgnoreCase) && string.Equals(e[1], key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Valeur de la clé, ou null si la section ou la clé n'existe pas.
        /// </summary>
        public string GetKey(string section, string key)
        {
            return Find(section, key)?[2];
        }

        /// <summary>
        /// Modifie la clé, ou l'ajoute à la fin de sa section (la section est créée au besoin).
        /// </summary>
        public void SetKey(string section, string key, string value)
        {
            string[] entry = Find(section, key);
            if (entry != null)
            {
                entry[2] = value;
                return;
            }
            int last = entries.FindLastIndex(e => string.Equals(e[0], section, StringComparison.OrdinalIgnoreCase));
            entries.Insert(last < 0 ? entries.Count : last + 1, new[] { section, key, value });
        }

        public void DeleteKey(string section, string key)
        {
            entries.Remove(Find(section, key));
        }

        /// <summary>
        /// Réécrit le fichier, section par section.
        /// </summary>
        public void SaveSettings()
        {
            List<string> lines = new List<string>();
            foreach (var group in entries.GroupBy(e => e[0], StringComparer.OrdinalIgnoreCase))
            {
                if (group.Key.Length > 0)
                {
                    lines.Add("[" + group.Key + "]");
                }
                lines.AddRange(group.Select(e => e[1] + "=" + e[2]));
            }
            File.WriteAllLines(iniFilePath, lines);
        }
    }
}
