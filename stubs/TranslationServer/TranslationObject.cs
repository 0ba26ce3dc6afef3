// Stand-in for the COM translation server "TRANSLATIONSERVERLib" (no registry serves it).
// Tables it reads: one UTF-8 text file per table in the given folder, named <table>.txt, the table
// being a module followed by the language id (UI_LabelENG.txt, VariableFRA.txt, ...); each line is
// IDS_KEY=text, blank lines and lines starting with ';' are skipped. LoadTranslation loads the
// tables of one language; an id found in no table is returned as it is.
using System;
using System.Collections.Generic;
using System.IO;

namespace TRANSLATIONSERVERLib
{
    public interface TranslationObject
    {
        void LoadTranslation(string folderPath, string languageId);
        void TranslateString(string table, string nameIds, out string text);
    }

    public class TranslationObjectClass : TranslationObject
    {
        private readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public void LoadTranslation(string folderPath, string languageId)
        {
            tables.Clear();
            foreach (string file in Directory.GetFiles(folderPath, "*" + languageId + ".txt"))
            {
                var table = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in File.ReadAllLines(file))
                {
                    int index = line.IndexOf('=');
                    if (index > 0 && !line.StartsWith(";"))
                    {
                        table[line.Substring(0, index).Trim()] = line.Substring(index + 1);
                    }
                }
                tables[Path.GetFileNameWithoutExtension(file)] = table;
            }
        }

        public void TranslateString(string table, string nameIds, out string text)
        {
            if (!tables.TryGetValue(table, out var ids) || !ids.TryGetValue(nameIds, out text))
            {
                text = nameIds;
            }
        }
    }
}
