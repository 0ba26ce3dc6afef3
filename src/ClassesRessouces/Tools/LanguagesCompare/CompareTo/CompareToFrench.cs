/*
 * Supplies the French word lists under the code "fr". ProjectLanguage checks these first, so any
 * value containing one of these words is reported as French even if it also has words from other
 * lists.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo
{
    public class CompareToFrench : CompareToBase, ILanguageToCompare
    {
        public string Language
        {
            get
            {
                return "fr";
            }
        }

        /// <summary>
        /// "Simple" is also an English word, so English text such as "Simple push" resolves to
        /// "fr".
        /// </summary>
        readonly List<string> _wordsForComparisonInProductReference
            = new List<string>
            {
                "Poussoir","Simple","Interrupteur"
            };

        /// <summary>
        /// Accents must match exactly, because lower-casing keeps them.
        /// </summary>
        readonly List<string> _wordsForComparisonInScene
            = new List<string>
            {
                "Ne pas déranger","Service chambre","Relâcher", 
                "Montée","Descente","Lamelle","Activer","Désactiver","Allumage","Temporisé","Extension","Retardé","Désactivé",
                "Niveau","Priorité","Variation"
            };

        /// <summary>
        /// "Relacher" is written without an accent here while the scene list has "Relâcher", so
        /// both spellings are recognised.
        /// </summary>
        readonly List<string> _wordsForComparisonInErgonomics
            = new List<string>
            {
                "Appui", "Court","Relacher","Evenement","Chambre","Déranger","Retrait","Insertion"
            };

        public bool Compare(string value)
        {
            return Compare(value, _wordsForComparisonInProductReference, 
                _wordsForComparisonInScene, _wordsForComparisonInErgonomics);
        }
    }
}
