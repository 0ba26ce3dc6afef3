/*
 * Provides the shared matching rule for the language comparers. A value matches when, ignoring
 * case, it contains any word from the union of the three word lists that the derived class passes
 * in.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo
{
    public abstract class CompareToBase
    {
        /// <summary>
        /// Null or empty values are always false. The loop does not stop at the first hit, but the
        /// result is the same. For example, "Push button" contains "push", so it matches the
        /// English lists.
        /// </summary>
        public bool Compare(string value,
            List<string> wordsForComparisonInReferences,
            List<string> wordsForComparisonInScenesValues, List<string> wordsForComparisonInErgonomics)
        {
            bool equal = false;
            if (!string.IsNullOrEmpty(value))
            {
                foreach (string word in AggregateProductAndSceneWords(wordsForComparisonInReferences,
                    wordsForComparisonInScenesValues, wordsForComparisonInErgonomics))
                {
                    if (value.ToLower().Contains(word.ToLower()))
                        equal = true;
                }
            }

            return equal;
        }

        private List<string> AggregateProductAndSceneWords(List<string> wordsForComparisonInReferences,
            List<string> wordsForComparisonInScenesValues, List<string> wordsForComparisonInErgonomics)
        {
            // Copies the references list, so adding the other two lists never changes the
            // comparer's own fields.
            List<string> words = new List<string>(wordsForComparisonInReferences);
            words.AddRange(wordsForComparisonInScenesValues);
            words.AddRange(wordsForComparisonInErgonomics);
            return words;
        }
    }
}
