/*
 * Supplies the tooltip text for a project entry in a WPF binding. A project that may be opened
 * gets one of two hints, chosen by whether its language is set. A project that may not be opened
 * gets a disabled message naming its language. The language name comes from a lookup table built
 * when the converter is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Product_Configuration_Tool.Converters
{
    public class ToolTipAllowToOpenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a Projet falls through to the empty string at the end.
            if (value != null && value is Product_Configuration_Tool.DataModel.Projet)
            {
                Product_Configuration_Tool.DataModel.Projet projet = (Product_Configuration_Tool.DataModel.Projet)value;
                if (projet.IsAllowToOpened)
                {
                    // An empty or null Lang on an openable project selects the allowToProjectBut
                    // hint. Any other Lang selects the doubleclickHome hint.
                    if(string.IsNullOrEmpty(projet.Lang))
                    {
                        return MainWindow.translatorManager.translatorManagerToolTip.allowToProjectBut;
                    }
                    else
                    {
                        return MainWindow.translatorManager.translatorManagerToolTip.doubleclickHome;
                    }            
                }
                else
                {
                    // The disableProject text is used as a format string, with the readable
                    // language name as argument {0}.
                    return string.Format(MainWindow.translatorManager.translatorManagerToolTip.disableProject, GetTranslateLang(((Product_Configuration_Tool.DataModel.Projet)value).Lang));
                }
            }
            return string.Empty;
        }

        private object GetTranslateLang(string lang)
        {
            // Codes missing from the table pass through unchanged, so a "de" project shows "de". A
            // code such as "it" is replaced by ProjectLangItalian.
            if (_translateLang.ContainsKey(lang) == false)
            {
                return lang;
            }
            else
            {
                return _translateLang[lang];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The values are read from MainWindow.translatorManager when the converter instance is
        /// constructed. That means translatorManager must already exist by then, and later changes
        /// to it are not reflected here.
        /// </summary>
        Dictionary<string, string> _translateLang = new Dictionary<string, string>
        {
            {"fr", MainWindow.translatorManager.translatorManagerVariables.ProjectLangFrench },
            {"en", MainWindow.translatorManager.translatorManagerVariables.ProjectLangEnglish },
            {"it", MainWindow.translatorManager.translatorManagerVariables.ProjectLangItalian },
            {"ch", MainWindow.translatorManager.translatorManagerVariables.ProjectLangChinese },
        };
    }
}
