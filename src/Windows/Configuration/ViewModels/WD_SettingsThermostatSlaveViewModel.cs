/*
 * Edits one thermostat slave in a settings window: the master thermostat, which fixes the slave's
 * zone, slave number and address, and five two-choice display options. The constructor fills the
 * master list from the project's peripherals, preselects the master sharing the slave's zone and
 * loads the options from the stored settings. Picking a master runs a per-zone limit check and
 * then the number and address calculation, all writing straight onto the shared peripheral object.
 * Save rebuilds the stored settings from the option flags, writes the thermostat and object
 * properties to the database, puts the peripheral back into the room list and sends the close
 * message.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.Windows.Configuration.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Product_Configuration_Tool.Windows.Configuration.ViewModels
{
    public class WD_SettingsThermostatSlaveViewModel : ViewModelBase
    {
        /// <summary>
        /// The slave being edited; the master setter, CalculateSlaveNumber, CalculateAddressZone
        /// and SaveSettingsInDb all change this object in place.
        /// </summary>
        private Peripheral _peripheral;
        /// <summary>
        /// All peripherals of the project; the source of the master list and of the slave counts
        /// per zone.
        /// </summary>
        private List<Peripheral> _peripheralsInProject;
        /// <summary>
        /// Position of the peripheral in MainWindow.listRoomController.room.peripherals, where
        /// SaveSettingsInDb puts it back, so it must still be a valid index at save time.
        /// </summary>
        private int _indexPeripheral;
        Peripheral _selectedMaster;

        /// <summary>
        /// Backing field; the constructor sets it directly, so opening the window runs none of the
        /// setter's checks or recalculation.
        /// </summary>
        private Peripheral _selectedThermoMaster;
        public string TitleWindow { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public ObservableCollection<Peripheral> ThermoMasters { get; set; }

        /// <summary>
        /// Only a master with a non-zero flowControllerId is taken. For any other value nothing
        /// changes, and the change notification makes the binding read back the previous master.
        /// The master's zone is copied onto the slave before the limit check, because that check,
        /// CalculateSlaveNumber and CalculateAddressZone all select by the slave's own zone. The
        /// slave number must be set before the address is built from it.
        /// </summary>
        public Peripheral SelectedThermoMaster
        {
            get
            {
                return _selectedThermoMaster;
            }
            set
            {
                if(value.flowControllerId != 0)
                {
                    _peripheral.infoThermo.z = value.infoThermo.z;
                    if(IsNotMaxSlaveForThisMaster())
                    {
                        _selectedThermoMaster = value;
                        CalculateSlaveNumber();
                        CalculateAddressZone();
                    }
                    else
                    {
                        // Over the limit, the zone is cleared. The selection reset is queued on
                        // the current thread's dispatcher at ApplicationIdle priority, so it runs
                        // after this setter and the binding update that called it have finished.
                        _peripheral.infoThermo.z = 0;
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                        {
                            SelectedThermoMaster = default(Peripheral);
                        }), DispatcherPriority.ApplicationIdle);
                        NotifyMaxThermoSlave();
                    }
                }
                RaisePropertyChanged(() => SelectedThermoMaster);
            }
        }

        /// <summary>
        /// Shows a close-only message window with the attention title and the translated
        /// too-many-slaves text.
        /// </summary>
        private static void NotifyMaxThermoSlave()
        {
            WD_Message MaxThermoSlaveToAssign = new WD_Message
            {
                LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                TB_Title =
                {
                    Text = MainWindow.translatorManager.translatorManagerMessages.messageMaxThermoSlave,
                    Margin = new Thickness(-22, 5, 10, 10)
                }
            };
            MaxThermoSlaveToAssign.SetOnlyCloseProperty();
            MaxThermoSlaveToAssign.OpenWindow();
        }

        private bool _temperatureFormatCelsius;
        private bool _temperatureFormatFahrenheit;
        private bool _setPoint;
        private bool _ambient;
        private bool _enableUserCalibration;
        private bool _disableUserCalibration;
        private bool _enableHeatingPushButton;
        private bool _disableHeatingPushButton;
        private bool _enableCoolingPushButton;
        private bool _disableCoolingPushButton;
        /// <summary>
        /// Most slaves allowed in one zone; see IsNotMaxSlaveForThisMaster.
        /// </summary>
        private int MaxSlave = 9;

        /// <summary>
        /// Each stored option is shown as a pair of flags, one per choice. InitParameters sets both
        /// flags of a pair, but CreateSettingsForThermo reads only TemperatureFormatCelsius,
        /// SetPoint and the Enable flags, so the view has to keep each pair complementary.
        /// </summary>
        public bool TemperatureFormatCelsius
        {
            get { return _temperatureFormatCelsius; }
            set
            {
                _temperatureFormatCelsius = value;
                RaisePropertyChanged(() => TemperatureFormatCelsius);
            }
        }
        public bool TemperatureFormatFahrenheit
        {
            get { return _temperatureFormatFahrenheit; }
            set
            {
                _temperatureFormatFahrenheit = value;
                RaisePropertyChanged(() => TemperatureFormatFahrenheit);
            }
        }
        public bool SetPoint
        {
            get { return _setPoint; }
            set
            {
                _setPoint = value;
                RaisePropertyChanged(() => SetPoint);
            }
        }
        public bool Ambient
        {
            get { return _ambient; }
            set
            {
                _ambient = value;
                RaisePropertyChanged(() => Ambient);
            }
        }
        public bool EnableUserCalibration
        {
            get { return _enableUserCalibration; }
            set
            {
                _enableUserCalibration = value;
                RaisePropertyChanged(() => EnableUserCalibration);
            }
        }
        public bool DisableUserCalibration
        {
            get { return _disableUserCalibration; }
            set
            {
                _disableUserCalibration = value;
                RaisePropertyChanged(() => DisableUserCalibration);
            }
        }
        public bool EnableHeatingPushButton
        {
            get { return _enableHeatingPushButton; }
            set
            {
                _enableHeatingPushButton = value;
                RaisePropertyChanged(() => EnableHeatingPushButton);
            }
        }
        public bool DisableHeatingPushButton
        {
            get { return _disableHeatingPushButton; }
            set
            {
                _disableHeatingPushButton = value;
                RaisePropertyChanged(() => DisableHeatingPushButton);
            }
        }
        public bool EnableCoolingPushButton
        {
            get { return _enableCoolingPushButton; }
            set
            {
                _enableCoolingPushButton = value;
                RaisePropertyChanged(() => EnableCoolingPushButton);
            }
        }
        public bool DisableCoolingPushButton
        {
            get { return _disableCoolingPushButton; }
            set
            {
                _disableCoolingPushButton = value;
                RaisePropertyChanged(() => DisableCoolingPushButton);
            }
        }

        /// <summary>
        /// Order matters: the master list must exist before LoadMaster picks from it, and
        /// InitParameters needs the peripheral's settings list.
        /// </summary>
        public WD_SettingsThermostatSlaveViewModel(string title, Peripheral peripheral, List<Peripheral> peripherals, int indexPeripheral)
        {
            SaveCommand = new RelayCommand(Save); 
            CancelCommand = new RelayCommand(Cancel); 
            TitleWindow = title + " " + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting;
            _peripheral = peripheral;
            _peripheralsInProject = peripherals;
            _indexPeripheral = indexPeripheral;
            ThermoMasters = new ObservableCollection<Peripheral>();
            LoadThermoMasters();
            _selectedThermoMaster = LoadMaster();
            InitParameters();
        }

        /// <summary>
        /// Closes without writing to the database; the zone, slave number and address set by
        /// SelectedThermoMaster stay on the peripheral object.
        /// </summary>
        private void Cancel()
        {
            Messenger.Default.Send(new CloseSettingsWindowMessage());
        }

        private void Save()
        {
            SaveSettingsInDb();
            Messenger.Default.Send(new CloseSettingsWindowMessage());
        }

        /// <summary>
        /// Reads settings by list position 0 to 4, while CreateSettingsForThermo matches on index
        /// values 1, 2, 5, 7 and 8. The list must therefore hold at least five entries, with those
        /// settings first and in that order. Convert.ToInt32 turns a null value into 0 and throws
        /// FormatException on non-numeric text. Value 0 means Celsius, set point, or heating or
        /// cooling button enabled; for user calibration, 1 means enabled.
        /// </summary>
        public void InitParameters()
        {
            TemperatureFormatCelsius = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[0].value) == 0;
            TemperatureFormatFahrenheit = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[0].value) != 0;
            SetPoint = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[1].value) == 0;
            Ambient = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[1].value) != 0;
            EnableUserCalibration = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[2].value) == 1;
            DisableUserCalibration = !(Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[2].value) == 1);
            EnableHeatingPushButton = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[3].value) == 0;
            DisableHeatingPushButton = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[3].value) != 0;
            EnableCoolingPushButton = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[4].value) == 0;
            DisableCoolingPushButton = Convert.ToInt32(_peripheral.infoThermo.settingThermoSlave[4].value) != 0;
        }
        private void LoadThermoMasters()
        {
            foreach (Peripheral thermo in _peripheralsInProject.Where(p => p.type == PeripheralType.Thermostat))
            {
                ThermoMasters.Add(thermo);
            }
        }

        /// <summary>
        /// Returns the first thermostat whose zone equals the slave's zone, or null when there is
        /// none.
        /// </summary>
        private Peripheral LoadMaster()
        {
            IEnumerable<Peripheral> thermosMaster = _peripheralsInProject.Where(p => p.infoThermo.z == _peripheral.infoThermo.z && p.type == PeripheralType.Thermostat);
            return thermosMaster.Any() ? thermosMaster.FirstOrDefault() : default(Peripheral);
        }

        private void SaveSettingsInDb()
        {
            // Settings are rebuilt first so that UpdateThermo writes the new option values.
            _peripheral.infoThermo.settingThermoSlave = CreateSettingsForThermo();

            DataAccessTool.UpdateThermo(_peripheral.infoThermo);
            // Persists the address property set by CalculateAddressZone, along with the rest of
            // each object's properties.
            foreach (ObjectSCS item in _peripheral.listObjectObi)
            {
                DataAccessTool.UpdateBulkObjectObiProperty(item.listeProperties);
            }

            // Replaces the room list entry at its former position with the edited peripheral.
            MainWindow.listRoomController.room.peripherals.RemoveAt(_indexPeripheral);
            MainWindow.listRoomController.room.peripherals.Insert(_indexPeripheral, _peripheral);
        }

        /// <summary>
        /// Builds a new list with one entry per existing setting, copying its ids and index. Only
        /// indexes 1, 2, 5, 7 and 8 get a value from the flags, with 0 for the first choice except
        /// for calibration, where enabled is 1. Any other index keeps the value a new
        /// ThermoSlaveSetting starts with, not its stored value.
        /// </summary>
        private List<ThermoSlaveSetting> CreateSettingsForThermo()
        {
            List<ThermoSlaveSetting> _newSettingsForThermo = new List<ThermoSlaveSetting>();
            foreach (ThermoSlaveSetting setting in _peripheral.infoThermo.settingThermoSlave)
            {
                ThermoSlaveSetting _tmpSetting = new ThermoSlaveSetting
                {
                    idThermo = setting.idThermo,
                    idThermoSetting = setting.idThermoSetting,
                    index = setting.index
                };

                switch (setting.index)
                {
                    case 1:
                        _tmpSetting.value = TemperatureFormatCelsius ? "0" : "1";
                        break;
                    case 2:
                        _tmpSetting.value = SetPoint ? "0" : "1";
                        break;
                    case 5:
                        _tmpSetting.value = EnableUserCalibration ? "1" : "0";
                        break;
                    case 7:
                        _tmpSetting.value = EnableHeatingPushButton ? "0" : "1";
                        break;
                    case 8:
                        _tmpSetting.value = EnableCoolingPushButton ? "0" : "1";
                        break;
                }
                _newSettingsForThermo.Add(_tmpSetting);
            }
            return _newSettingsForThermo;
        }

        /// <summary>
        /// Builds the address from zone and slave number and writes it into the first
        /// PROP_SCS_THERMOSTAT_INT_ADDRESS property of every object. A peripheral with no objects
        /// first gets one object holding only that property, so the address has somewhere to go.
        /// </summary>
        private void CalculateAddressZone()
        {
            string _newObi2AddressForThermostat = CalculAddressThermostat(_peripheral.infoThermo.z, _peripheral.infoThermo.slaveNumber);
            if (!_peripheral.listObjectObi.Any())
            {
                List<Property> properties = new List<Property>
                {
                    new Property
                    {
                        name = "PROP_SCS_THERMOSTAT_INT_ADDRESS"
                    }
                };
                _peripheral.listObjectObi = new List<ObjectSCS>
                {
                    new ObjectSCS
                    {
                        listeProperties = properties
                    }
                };
            }

            // Objects without that property are left unchanged.
            foreach (var objectObi in _peripheral.listObjectObi)
            {
                IEnumerable<Property> properties = objectObi.listeProperties.Where(p => p.name == "PROP_SCS_THERMOSTAT_INT_ADDRESS");
                if (properties.Any())
                {
                    Property _property = properties.First();
                    int index = objectObi.listeProperties.IndexOf(_property);
                    _property.value = _newObi2AddressForThermostat;
                    if (index != -1)
                    {
                        objectObi.listeProperties[index] = _property;
                    }
                }
            }
        }

        /// <summary>
        /// The new slave number is one above the highest in the zone, or 1 for an empty zone, and
        /// gaps are not reused. Example: zone slaves numbered 1, 2 and 4 give 5.
        /// </summary>
        private void CalculateSlaveNumber()
        {
            var slaves = _peripheralsInProject.Where(p => p.type == PeripheralType.ThermostatSlave && p.infoThermo.z == _peripheral.infoThermo.z)
                                                .OrderByDescending(t => t.infoThermo.slaveNumber);
            if (slaves.Any())
            {
                Peripheral lastSlave = slaves.First();
                _peripheral.infoThermo.slaveNumber = lastSlave.infoThermo.slaveNumber + 1;
            }
            else
            {
                _peripheral.infoThermo.slaveNumber = 1;
            }
        }

        /// <summary>
        /// True when adding one more slave keeps the zone at or below MaxSlave. Example: 8 existing
        /// slaves give 9, which is allowed; 9 existing slaves give 10, which is refused.
        /// </summary>
        private bool IsNotMaxSlaveForThisMaster()
        {
            var slaves = _peripheralsInProject.Where(p => p.type == PeripheralType.ThermostatSlave && p.infoThermo.z == _peripheral.infoThermo.z)
                                    .OrderByDescending(t => t.infoThermo.slaveNumber);
            return !slaves.Any() || !(slaves.Count() + 1 > MaxSlave);
        }

        /// <summary>
        /// Address = 3·2^12 + 2^8·slaveNumber + z, that is 12288 + 256·slaveNumber + z, returned as
        /// decimal text. Example: zone 5 and slave 2 give 12288 + 512 + 5 = 12805. On an exception
        /// the error is logged and an empty string is returned.
        /// </summary>
        private string CalculAddressThermostat(int z, int slaveNumber)
        {
            try
            {
                double nb = Math.Pow(2, 12) * 3 + Math.Pow(2, 8) * slaveNumber + z;
                return nb.ToString();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
                return string.Empty;
            }
        }
    }
}
