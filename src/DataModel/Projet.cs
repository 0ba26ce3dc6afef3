/*
 * Holds a project's name, id, dates, language, version and observable list of buildings, and
 * raises PropertyChanged when the Buildings collection is replaced. When the Lang setter is given
 * null or empty, it stores the language returned by a CompareLanguagesToProductOrScenarioValues
 * built from this project. IsAllowToOpened compares that stored language with
 * Translator.applicationLanguage.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare;

namespace Product_Configuration_Tool.DataModel
{
    public class Projet:INotifyPropertyChanged
    {
        private ObservableCollection<Building> buildings = new ObservableCollection<Building>();
        private string _lang;
        /// <summary>
        /// Lang is assigned after Name and ProjectId, so the fallback comparer is built from a
        /// project whose name and id are already set.
        /// </summary>
        public Projet(string name, int projectId, DateTime creationDate, DateTime updateDate, string lang, string version)
        {
            Name = name;
            ProjectId = projectId;
            CreationDate = creationDate;
            UpdateDate = updateDate;
            Lang = lang;
            Version = version;
        }
        /// <summary>
        /// Lang is not assigned here, so _lang stays null and IsAllowToOpened returns true.
        /// </summary>
        public Projet(string name, int projectId)
        {
            Name = name;
            ProjectId = projectId;
        }
        public Projet(string name, int projectId, string lang, string version)
        {
            Name = name;
            ProjectId = projectId;
            Lang = lang;
            Version = version;
        }
        public Projet() { }
        public string Name { get; set; }
        public int ProjectId { get; private set; }
        public DateTime CreationDate { get; private set; }
        public DateTime UpdateDate { get; set; }
        public string Lang 
        {
            get => _lang; 
            set {
                // For example, "fr" is stored as given, while null or "" is replaced by the result
                // of GetLanguage.
                if(!String.IsNullOrEmpty(value))
                {
                    _lang = value;
                }
                else
                {
                    ClassesRessouces.Tools.LanguagesCompare.CompareLanguagesToProductOrScenarioValues compare = new CompareLanguagesToProductOrScenarioValues(this);
                    _lang = compare.GetLanguage();
                }
            } 
        }
        public string Version { get; set; }
        public bool IsAllowToOpened { get => DeterminateIfProjectDoesAllowToOpen(); }
        private bool DeterminateIfProjectDoesAllowToOpen()
        {
            // A null or empty language places no restriction on opening; otherwise the language
            // must equal the application language exactly, using case-sensitive string equality.
            return string.IsNullOrEmpty(Lang) ? true : CompareProjectAndApplicationLanguages(Lang);        
        }

        private bool CompareProjectAndApplicationLanguages(string lang)
        {
            return lang == Translator.applicationLanguage;
        }

        /// <summary>
        /// Assigning the same collection instance does nothing; additions or removals inside the
        /// collection are reported by ObservableCollection itself, not by this property.
        /// </summary>
        public ObservableCollection<Building> Buildings { get => buildings; set { if (value == buildings) return; buildings = value; OnPropertyChanged("Buildings"); } }
        public override string ToString()
        {
            return Name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
