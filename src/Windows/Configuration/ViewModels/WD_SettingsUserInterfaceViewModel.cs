/*
 * Edits the user-interface parameters of one peripheral. InitParameters loads the peripheral's
 * stored parameter settings, wraps each with its base definition, type, translated label and value
 * mappings, and adds them to Parameters grouped by type. Adding an item to Parameters subscribes
 * to its setting's PropertyChanged, so a change to the stand-by intensity parameter (index 5)
 * switches the enabled state of the parameter at index 6. Save writes every setting in one bulk
 * update and then sends the close message; Cancel only closes.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Database.Project;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.Windows.Configuration.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Product_Configuration_Tool.Windows.Configuration.ViewModels
{
    public class WD_SettingsUserInterfaceViewModel
    {
        /// <summary>
        /// Maps a parameter index to its translated label; InitTranslations fills indexes 1 to 9.
        /// </summary>
        private Dictionary<int, string> _translateValues = new Dictionary<int, string>();
        private const int IndexParamForIntensityStandByLed = 5;
        private const int IndexParamForSingleLed = 6;

        public ObservableCollection<ParameterAndSettingsForUI> Parameters { get; set; }
        public string TitleWindow { get; set; }
        public RelayCommand<ParameterAndSettingsForUI> ResetToDefaultCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public WD_SettingsUserInterfaceViewModel(string title)
        {
            Parameters = new ObservableCollection<ParameterAndSettingsForUI>();
            // Subscribed before any item is added, so every parameter added later gets its setting
            // watched.
            Parameters.CollectionChanged += ContentCollectionChanged;
            ResetToDefaultCommand = new RelayCommand<ParameterAndSettingsForUI>(ResetToDefault);
            SaveCommand = new RelayCommand(Save);
            CancelCommand = new RelayCommand(Cancel);
            TitleWindow = title + " " + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting;
            InitTranslations();
        }

        private void Cancel()
        {
            Messenger.Default.Send(new CloseSettingsWindowMessage());
        }

        private void Save()
        {
            SaveUserSettingsInDb(Parameters);
            Messenger.Default.Send(new CloseSettingsWindowMessage());
        }

        /// <summary>
        /// Copies the base definition's default value into the user setting; nothing is saved until
        /// Save.
        /// </summary>
        private void ResetToDefault(ParameterAndSettingsForUI parameter)
        {
            parameter.UserSettings.parameterValue = parameter.BaseSettings.Parametre_SetValue;
        }

        /// <summary>
        /// Clears and rebuilds Parameters. The key object id is read once and used for every
        /// parameter's base definition and type lookup.
        /// </summary>
        public void InitParameters(Peripheral element)
        {
            Parameters.Clear();
            List<ParameterSetting> listParameters = DataAccessTool.GetParameterList4ItemId(element.peripheralId);

            ParameterBaseOnDb paramBase = new ParameterBaseOnDb();
            GenericParametersType paramType = new GenericParametersType(paramBase);

            int koId = DataAccessTool.GetKoIdForKoObjectUserInterface();
            List<ParameterAndSettingsForUI> newSettings = new List<ParameterAndSettingsForUI>();

            foreach (ParameterSetting item in listParameters)
            {                
                ParameterAndSettingsForUI tmp = new ParameterAndSettingsForUI
                {
                    UserSettings = item,
                    BaseSettings = paramBase.GetParameterBaseForKeyObjectAndIndex(item.parameterIndex, koId),
                    Type = paramType.GetTypeOfParameter(item.parameterIndex, koId),
                    Description_Parameter_Translate = GetTranslateParameter(item.parameterIndex),
                    IsEnabled = true
                };
                // Set after the initializer because it needs the base definition's id.
                tmp.MappingValues = GetMappingValues(tmp.BaseSettings.Parametre_Id);                
                newSettings.Add(tmp);
            }
            // Must run before the enable check, which searches Parameters.
            AddSettingsToParameters(newSettings);
            InitEnableStatusForSingleLEdIntensityParameter();
        }

        /// <summary>
        /// GroupBy keeps groups in the order each type first appears, and keeps items in their
        /// original order within a group. For types Number, Boolean, Number the result is Number,
        /// Number, Boolean.
        /// </summary>
        private void AddSettingsToParameters(List<ParameterAndSettingsForUI> newSettings)
        {
            IEnumerable<IGrouping<Database.Enums.TypeParameterEnum, ParameterAndSettingsForUI>> paramOrdered = newSettings.GroupBy(p => p.Type);
            foreach (var group in paramOrdered)
            {
                foreach (var item in group)
                {
                    Parameters.Add(item);
                }
            }
        }

        /// <summary>
        /// Sets the initial enabled state of parameter 6 from the first parameter with index 5;
        /// with none, every row keeps IsEnabled true.
        /// </summary>
        private void InitEnableStatusForSingleLEdIntensityParameter()
        {
            var parameters = Parameters.Where(p => p.UserSettings.parameterIndex == IndexParamForIntensityStandByLed);
            if (parameters.Any())
            {
                ChangeEnableStatusOfSingleLedIntensityParameter(parameters.First().UserSettings?.parameterValue);
            }
        }

        /// <summary>
        /// An index outside the dictionary gives an empty label.
        /// </summary>
        private string GetTranslateParameter(int parameterIndex)
        {
            if (_translateValues.ContainsKey(parameterIndex))
            {
                return _translateValues[parameterIndex];
            }
            return string.Empty;
        }

        private List<MappingValueTranslation> GetMappingValues(int parameterId)
        {
            ReferenceProductMappingTranslateDataForParameter translate = new ReferenceProductMappingTranslateDataForParameter();
            return translate.GetValueTranslateForParameter(parameterId);
        }

        private void InitTranslations()
        {
            _translateValues.Add(1, MainWindow.translatorManager.translatorManagerLabels.StateUnusedButton);
            _translateValues.Add(2, MainWindow.translatorManager.translatorManagerLabels.feedbackUpdate);
            _translateValues.Add(3, MainWindow.translatorManager.translatorManagerLabels.ledIntensityLevel);
            _translateValues.Add(4, MainWindow.translatorManager.translatorManagerLabels.LEDFading);
            _translateValues.Add(5, MainWindow.translatorManager.translatorManagerLabels.BacklightIntensityStandByLevel);
            _translateValues.Add(6, MainWindow.translatorManager.translatorManagerLabels.WhenBacklightIntensityStandBy);
            _translateValues.Add(7, MainWindow.translatorManager.translatorManagerLabels.DelayTime);
            _translateValues.Add(8, MainWindow.translatorManager.translatorManagerLabels.ProximityActivation);
            _translateValues.Add(9, MainWindow.translatorManager.translatorManagerLabels.SignboardActivationType);
        }

        private void SaveUserSettingsInDb(ObservableCollection<ParameterAndSettingsForUI> viewModelParameters)
        {
            DataAccessTool.UpdateBulkParameterSettings(viewModelParameters.Select(p => p.UserSettings).ToList());
        }

        /// <summary>
        /// Only Add and Remove actions change subscriptions, adding or removing the handler on each
        /// item's UserSettings.
        /// </summary>
        public void ContentCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (ParameterAndSettingsForUI item in e.OldItems)
                {
                    item.UserSettings.PropertyChanged -= UserSettingPropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (ParameterAndSettingsForUI item in e.NewItems)
                {
                    item.UserSettings.PropertyChanged += UserSettingPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Reacts to any property change on the setting with index 5, not only to its value. A
        /// sender of another type throws InvalidCastException.
        /// </summary>
        public void UserSettingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ParameterSetting _modifiedSetting = (ParameterSetting)sender;

            if (_modifiedSetting != null && _modifiedSetting.parameterIndex == IndexParamForIntensityStandByLed)
            {
                ChangeEnableStatusOfSingleLedIntensityParameter(_modifiedSetting.parameterValue);
            }
        }

        /// <summary>
        /// Enables the first parameter with index 6 only when the value parses as 0: "0" enables it
        /// and "3" disables it. A missing parameter or a non-numeric value leaves the state
        /// unchanged.
        /// </summary>
        private void ChangeEnableStatusOfSingleLedIntensityParameter(string parameterValue)
        {
            var parameters = Parameters.Where(p => p.UserSettings.parameterIndex == IndexParamForSingleLed);
            if (parameters.Any() && int.TryParse(parameterValue, out int booleanValue))
            {
                parameters.First().IsEnabled = booleanValue == 0;
            }
        }
    }
}
