/*
 * Supplies the English word lists under the code "en". ProjectLanguage checks them second, after
 * French.
 */
using System;
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo
{
    public class CompareToEnglish : CompareToBase, ILanguageToCompare
    {
        public string Language
        {
            get
            {
                return "en";
            }
        }

        /// <summary>
        /// Short entries match inside longer words, because the comparison is a case-insensitive
        /// substring search.
        /// </summary>
        readonly List<string> _wordsForComparisonInProductReference
            = new List<string>
            {

                 "Push", "Switch", "Single"
            };

        /// <summary>
        /// For example, "Up" also matches "Setup", and "Time" matches "Timed on" on its own.
        /// </summary>
        readonly List<string> _wordsForComparisonInScene
            = new List<string>
            {
                "Release","Up","Down","Slat","Enable","Disable","Timed on",
                    "Time","Delayed","Go to","Level","Priority"
            };

        readonly List<string> _wordsForComparisonInErgonomics
            = new List<string>
            {
               "Push", "Room", "Event", "Make", "Not Disturb", "Release", "Remove", "Insert", "Short"
            };

        /// <summary>
        /// A value that also contains a French word never reaches this method, because French is
        /// checked first.
        /// </summary>
        public bool Compare(string value)
        {
            return Compare(value, _wordsForComparisonInProductReference, 
                _wordsForComparisonInScene, _wordsForComparisonInErgonomics);
        }
    }
}
