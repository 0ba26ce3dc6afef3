/*
 * Keeps a static list of available languages and a current language, loads that language's
 * translation data into one shared translation object, and looks up localized strings by module
 * and id. The constructor adds each new instance to listLanguages, so Initialize's four
 * constructor calls are what fill the list. Initialize must run before Translate, because
 * Translate reads currentLanguage.id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Linq;

namespace Product_Configuration_Tool
{
    public class Translator
    {      
        public string id;
        public string name;

        /// <summary>
        /// Filled only through the constructor; First() in Initialize takes the earliest entry with
        /// a given id.
        /// </summary>
        public static List<Translator> listLanguages = new List<Translator>();

        public static Translator currentLanguage;

        public static TRANSLATIONSERVERLib.TranslationObject translationObject = new TRANSLATIONSERVERLib.TranslationObjectClass();

        /// <summary>
        /// Two-letter setting read by Initialize: "fr", "ch" and "it" select FRA, CHN and ITA, and
        /// any other value selects ENG.
        /// </summary>
        public static string applicationLanguage = "en";

        public Translator(string id, string name)
        {
            this.id = id;
            this.name = name;

            Translator.listLanguages.Add(this);
        }

        public static void Initialize()
        {
            try
            {
                new Translator("FRA", "Français");
                new Translator("ENG", "English");
                new Translator("ITA", "Italian");
                new Translator("CHN", "Chinese");

                //Test if there is user setting to have good language at the start
                if (Translator.applicationLanguage == "fr")
                {
                    Translator.currentLanguage = listLanguages.Where(l => l.id == "FRA").First();
                }
                else if (Translator.applicationLanguage == "ch")
                {
                    Translator.currentLanguage = listLanguages.Where(l => l.id == "CHN").First();
                }
                else if (Translator.applicationLanguage == "it")
                {
                    Translator.currentLanguage = listLanguages.Where(l => l.id == "ITA").First();
                }
                else
                {
                    // Fallback for every setting other than the three codes tested above.
                    Translator.currentLanguage = listLanguages.Where(l => l.id == "ENG").First();
                }

                // Loads from the Translator folder under the startup path, keyed by the
                // three-letter id, e.g. "ENG".
                Translator.translationObject.LoadTranslation(System.Windows.Forms.Application.StartupPath + @"\Translator\", Translator.currentLanguage.id);
            }
            catch (Exception exc)
            {
                // Any failure is reported and swallowed, so currentLanguage can stay unset and
                // later Translate calls will fail too.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        public static string Translate(string module, string nameIds)
        {
            string LocalizedString = "";
            try
            {
                // The module name gets the language id appended, so module "Main" with English
                // becomes "MainENG".
                Translator.translationObject.TranslateString(module + Translator.currentLanguage.id, nameIds, out LocalizedString);
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
            // If the lookup throws, the error is reported and the caller still gets a string,
            // starting from empty.
            return LocalizedString;
        }
    }
}
