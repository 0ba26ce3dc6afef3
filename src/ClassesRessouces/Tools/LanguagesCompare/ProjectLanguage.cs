/*
 * Turns a sequence of text values into one language code. Values are examined in order, and for
 * each one the comparers are tried in fixed priority. The first value that any comparer accepts
 * decides the result, and an empty string means nothing matched.
 */
using System.Collections.Generic;
using Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare
{
    public class ProjectLanguage
    {
        public string DetermineLanguage(IEnumerable<string> values)
        {
            // The sequence is enumerated only until the first match, so values after it are never
            // read.
            foreach (string value in values)
            {
                string language = TryToDeterminateLanguage(value);
                if (!string.IsNullOrEmpty(language))
                    return language;
            }

            return string.Empty;
        }

        private string TryToDeterminateLanguage(string value)
        {
            foreach (var languageToCompare in _languagesToCompare)
            {
                if (languageToCompare.Compare(value))
                    return languageToCompare.Language;
            }

            return string.Empty;
        }

        /// <summary>
        /// The order of this list decides ties. For example, "Simple push" matches both French and
        /// English and returns "fr" because French comes first.
        /// </summary>
        private readonly List<ILanguageToCompare> _languagesToCompare
            = new List<ILanguageToCompare>
            {
                new CompareToFrench(),
                new CompareToEnglish(),
                new CompareToItalian(),
                new CompareToChinese()
            };
    }
}
