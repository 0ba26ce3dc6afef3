/*
 * Supplies the Italian word lists under the code "it". ProjectLanguage checks these third, after
 * French and English.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo
{
    public class CompareToItalian : CompareToBase, ILanguageToCompare
    {
        public string Language
        {
            get
            {
                return "it";
            }
        }

        readonly List<string> _wordsForComparisonInProductReference
            = new List<string>
            {
                "Pressione","Singola","Interruttore","Singolo","Doppia","Doppio","Premi"
            };

        /// <summary>
        /// "Priorit" is a stem and matches any word that begins with it. "Priority" would already
        /// have matched the English list first.
        /// </summary>
        readonly List<string> _wordsForComparisonInScene
            = new List<string>
            {
                "Rilascia", 
                "Priorit","Avvio","Temporizzato","Ritardato",
                "Spegnimento","Attivare","Disattivare","Livello","Massimo","Vai al livello"
            };

        /// <summary>
        /// "Rilascia" appears in both the scene and ergonomics lists. The duplicate only repeats a
        /// check and does not change the result.
        /// </summary>
        readonly List<string> _wordsForComparisonInErgonomics
            = new List<string>
            {
                "Prolungata","Breve","Rifare","Disturbare", 
                "Rilascia", "Rimuovi", "Inserisci"
            };

        /// <summary>
        /// Delegates to CompareToBase with this class's three lists.
        /// </summary>
        public bool Compare(string value)
        {
            return Compare(value, _wordsForComparisonInProductReference, 
                _wordsForComparisonInScene, _wordsForComparisonInErgonomics);
        }
    }
}
