using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Database.Class;
using Product_Configuration_Tool.Database.Enums;
using System.Collections.Generic;

namespace Product_Configuration_Tool.Windows.Configuration.ViewModels
{
    /// <summary>
    /// Row model for one user-interface parameter. IsEnabled notifies the view, as the view model
    /// changes it while the window is shown.
    /// </summary>
    public class ParameterAndSettingsForUI : ObservableObject
    {
        private bool _isEnabled;

        public ParameterSetting UserSettings { get; set; }
        public ParameterBase BaseSettings { get; set; }
        public TypeParameterEnum Type { get; set; }
        public string Description_Parameter_Translate { get; set; }
        public List<MappingValueTranslation> MappingValues { get; set; }
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(ref _isEnabled, value); }
        }
    }
}
