using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Rule behind the text fields: the text is required, no longer than MandatoryLength (when
    /// above 0) and, when RegexText is set, matches it. RegexText is a pattern name of
    /// NamedPatterns or else a regular expression itself.
    /// </summary>
    public class RegexValidationRule : ValidationRule
    {
        private static readonly Dictionary<string, string> NamedPatterns = new Dictionary<string, string>
        {
            { "TextHexa", "^[0-9A-F]+$" },
            { "TextValide", @"\S" }
        };

        public string RegexText { get; set; }

        public string ErrorMessage { get; set; }

        public int MandatoryLength { get; set; }

        public RegexOptions RegexOptions { get; set; }

        public RegexValidationRule()
        {
        }

        public RegexValidationRule(string regex, int mandatoryLength)
        {
            RegexText = regex;
            MandatoryLength = mandatoryLength;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = value == null ? "" : value.ToString();
            string pattern = RegexText;
            if (pattern != null && NamedPatterns.ContainsKey(pattern))
            {
                pattern = NamedPatterns[pattern];
            }
            if (text.Trim().Length == 0
                || (MandatoryLength > 0 && text.Length > MandatoryLength)
                || (!string.IsNullOrEmpty(pattern) && !Regex.IsMatch(text, pattern, RegexOptions)))
            {
                return new ValidationResult(false, ErrorMessage);
            }
            return ValidationResult.ValidResult;
        }
    }
}
