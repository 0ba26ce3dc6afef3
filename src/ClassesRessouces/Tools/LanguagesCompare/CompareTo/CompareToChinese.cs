/*
 * Supplies the Chinese word lists under the code "ch". Lower-casing leaves these characters
 * unchanged, so matching is plain substring search.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare.CompareTo
{
    public class CompareToChinese : CompareToBase, ILanguageToCompare
    {
        public string Language
        {
            get
            {
                // The code is "ch", not "zh"; callers get this exact string.
                return "ch";
            }
        }

        /// <summary>
        /// The single-character entries match any value that contains that character anywhere.
        /// </summary>
        readonly List<string> _wordsForComparisonInProductReference
            = new List<string>
            {
                "单推", "单开关", "双推", "双开关",
                "推","开关"
            };

        readonly List<string> _wordsForComparisonInScene
            = new List<string>
            {
                "请勿打扰", "清扫房间","停止","释放优先级","开","关","定时开","延迟开","启用","禁用","调亮","调暗","最高水平","延迟级","转至时间级"
            };

        readonly List<string> _wordsForComparisonInErgonomics
            = new List<string>
            {
                "请勿打扰", "请打扫房间","取出钥匙卡","插入钥匙卡", "短推", "长推"
            };

        /// <summary>
        /// ProjectLanguage tries this comparer last, so it decides only values that the French,
        /// English and Italian lists did not match.
        /// </summary>
        public bool Compare(string value)
        {
            return Compare(value, _wordsForComparisonInProductReference, 
                _wordsForComparisonInScene, _wordsForComparisonInErgonomics);
        }
    }
}
