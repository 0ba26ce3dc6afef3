/*
 * Builds and keeps consistent the actuator and pump rows of the thermostat settings window, and
 * checks the heating setpoint sliders against each other. LoadActuator and LoadPump each add nine
 * UC_SettingPropertyThermo rows, to SP_Actuator and SP_Pump. Each row's actuator combo lists room
 * peripherals that other thermostats do not already claim and that fit the selected heating or
 * cooling type, looked up in the product SQLite database. A change of plant type in
 * CB_PlantType_SelectionChanged resets the temporary slot lists, rebuilds the type and function
 * combos, then recomputes per-actuator output counts. Shared state includes thePeripheralSelect,
 * the temporary setting lists, the actuator info lists and the reused ucSettingPropertyThermo
 * field. Every method catches its own exceptions and logs them to App.managedError at low
 * priority, so a failure part way leaves whatever was already changed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;


using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.UC.Tools.Settings;
using System.Data.SQLite;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        #region Method

        /// <summary>
        /// Repairs at most one ordering problem per call among the min, max, comfort and eco
        /// heating setpoints, because the checks form an else-if chain. For example, with min 18°
        /// and max 16°, only max is raised to 18, and comfort and eco are not checked until the
        /// next call. Each value is read from its text box after the degree sign is stripped.
        /// </summary>
        private void verifValueHeating()
        {
            try
            {
                if (Convert.ToDouble(this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // The text is copied as it stands, degree sign included, while the slider gets
                    // the parsed number, so the two stay in step.
                    this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text;
                    this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // This branch runs only when max is already at or above min, so comfort is
                    // raised to min here.
                    this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text;
                    this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value= Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) > Convert.ToDouble(this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // This branch is reached only when comfort is at or above min, so it is
                    // lowered to max.
                    this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text;
                    this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value= Convert.ToDouble(this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) + 1)
                {
                    // The slider is set first, then the text box is set from the slider value.
                    this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) + 1;
                    // Comfort must be at least one degree above eco. For example, with eco "20°"
                    // and comfort "20.5°", 20.5 is below 21, so the slider becomes 21 and the text
                    // becomes "21°". The degree sign is added only when the eco text has one, and
                    // ToString formats with the current culture.
                    this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value.ToString() + (this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Contains("°") ? "°" : "");
                }
                else if (Convert.ToDouble(this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // Eco is clamped to min or max only when every comfort check above has passed.
                    this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text;
                    this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")) > Convert.ToDouble(this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // This is the last rule in the chain: eco above max is lowered to max.
                    this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text;
                    this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
            }
            catch (Exception ex)
            {
                // The error is logged at low priority and not rethrown, so the caller sees no
                // failure and the sliders keep their values.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialiser les combobox des actuators
        /// </summary>
        private void LoadActuator()
        {
            try
            {
                // These starting values do not matter, because each helper call below overwrites
                // its out flags. Here only notUsed and compatible decide whether a peripheral is
                // listed.
                bool notUsed = true;
                bool compatible = true;
                bool compatibleHeating = true;
                bool compatibleCooling = true;

                // Builds nine rows whose names carry the index, from "ucThermoSettingAct0" to
                // "ucThermoSettingAct8".
                for (int i = 0; i < 9; i++)
                {
                    // The shared field is reassigned on each pass, so after the loop it refers to
                    // the last row added.
                    ucSettingPropertyThermo = new UC_SettingPropertyThermo();
                    this.ucSettingPropertyThermo.Name = "ucThermoSettingAct" + i.ToString();
                    this.ucSettingPropertyThermo.CB_Actionneur.Name = "CB_Actionneur" + i.ToString();
                    // The localized placeholder is always item 0, so real actuators start at index
                    // 1.
                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectActuator);
                    // Each ActuatorThermostat peripheral runs both checks. It is listed when no
                    // other thermostat has it in its actuator settings and it fits the current
                    // plant type. Each compatibility check runs two database queries, so building
                    // the nine rows costs eighteen queries per candidate actuator.
                    foreach (Peripheral periph in MainWindow.listRoomController.room.peripherals)
                    {
                        if (periph.type == PeripheralType.ActuatorThermostat)
                        {
                            this.FindIfActuatorUsedInOtherThermostat(periph, out notUsed);

                            this.FindIfActuatorCompatibleToHeatingOrCoolingType(periph, out compatible, out compatibleHeating, out compatibleCooling);
                            if (notUsed)
                            {
                                if (compatible)
                                {
                                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(periph.info);
                                }
                            }
                        }
                    }
                    // The function combo gets only its placeholder here.
                    // BuildComboBoxPumpFunctionAndActuatorFunction adds the other entries.
                    this.ucSettingPropertyThermo.CB_Function.Name = "CB_Function" + i.ToString();
                    this.ucSettingPropertyThermo.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    // Rows are appended in loop order, so a row's position in SP_Actuator follows
                    // i.
                    SP_Actuator.Children.Add(ucSettingPropertyThermo);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialser les combobox des pumps
        /// </summary>
        private void LoadPump()
        {
            try
            {
                // Pump candidates are picked by the reference "F430R8", not by peripheral type as
                // actuators are.
                bool notUsed = true;
                bool used = false;
                bool occuped = false;
                for (int i = 0; i < 9; i++)
                {
                    ucSettingPropertyThermo = new UC_SettingPropertyThermo();
                    this.ucSettingPropertyThermo.Name = "ucThermoSettingPump" + i.ToString();
                    this.ucSettingPropertyThermo.CB_Actionneur.Name = "CB_ActionneurPump" + i.ToString();
                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectActuator);
                    // The first pass fills the candidate list. The local used receives the
                    // helper's notUsed result, so it is false when another thermostat lists the
                    // pump among its pumps. In that case the pump is added. Otherwise it is added
                    // only if no other thermostat has it among its actuators or pumps.
                    foreach (Peripheral periph in MainWindow.listRoomController.room.peripherals)
                    {
                        // Chercher les pompes F430R8
                        if (periph.reference == "F430R8")
                        {
                            this.FindIfPumpUsedInOtherThermostat(periph, out used);
                            if (!used)
                            {
                                this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(periph.info);
                            }
                            else
                            {
                                this.FindIfActPumpUsedInOtherThermostat(periph, out notUsed);
                                if (notUsed)
                                {
                                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(periph.info);
                                }
                            }
                        }
                    }
                    // The second pass works per slot. It removes a pump from row i when no other
                    // thermostat has it at slot i but some other thermostat has a different pump
                    // at slot i.
                    foreach (Peripheral periph in MainWindow.listRoomController.room.peripherals)
                    {
                        // Chercher les pompes F430R8
                        if (periph.reference == "F430R8")
                        {
                            // The slot index i is passed so that only slot i of each other
                            // thermostat's pump settings is looked at.
                            this.FindPumpInThermo(periph, i, out used, out occuped);
                            if (!used)
                            {
                                if(occuped)
                                {
                                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Remove(periph.info);
                                }
                            }
                        }
                    }
                    // The function combo is named and given its placeholder in the same way as the
                    // actuator rows.
                    this.ucSettingPropertyThermo.CB_Function.Name = "CB_FunctionPump" + i.ToString();
                    this.ucSettingPropertyThermo.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    // Pump rows are appended to SP_Pump in loop order, so a row's position follows
                    // i.
                    SP_Pump.Children.Add(ucSettingPropertyThermo);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Rechercher les pumps inclus dans un thermostat
        /// </summary>
        /// <param name="actuator"></param>
        /// <param name="Used"></param>
        /// <param name="Occuped"></param>
        private void FindPumpInThermo(Peripheral actuator, int indice, out bool Used, out bool Occuped)
        {
            // Both flags are set before the try so they have values even when the lookup throws.
            // For example, indice past the end of another thermostat's listPumpSetting throws and
            // keeps the flags as far as they were set.
            Used = false;
            Occuped = false;
            try
            {
                // Récupérer les pumps des autres thermostats
                List<Peripheral> listPeriph = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Thermostat && p.info != thePeripheralSelect.info);
                // Other thermostats are those whose info text differs from the edited
                // thermostat's, so the comparison is by text and not by identity.
                if (listPeriph.Count >= 1)
                {
                    foreach (Peripheral p in listPeriph)
                    {
                        Peripheral thermo = p;
                        // Chercher les pumps utilisés
                        if (thermo.infoThermo.listPumpSetting[indice].actuatorId == actuator.peripheralId)
                        {
                            // An exact match at this slot sets both flags and ends the search. An
                            // earlier thermostat may already have set Occuped for a different
                            // pump.
                            Used = true;
                            Occuped = true;
                            break;
                        }
                        // -1 marks an empty slot. For example, if thermostat A has slot 2 = pump 7
                        // and B has slot 2 = -1, checking pump 5 at slot 2 gives Used false and
                        // Occuped true.
                        if (thermo.infoThermo.listPumpSetting[indice].actuatorId != -1)
                        {
                            Occuped = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Renitialiser les combobox des actuator
        /// </summary>
        private void RenitialiseInfoComboActuatorThermo()
        {
            // Refreshes the actuator lists of the rows already built instead of creating new rows,
            // and hides the output count label and combo.
            try
            {
                bool notUsed = true;
                bool compatible = true;
                bool compatibleHeating = true;
                bool compatibleCooling = true;

                // The output count controls are collapsed on every refresh, whatever the current
                // selection.
                this.LA_NumberOfOutputOnActuator.Visibility = Visibility.Collapsed;
                this.CB_NumberOfOutputOnActuator.Visibility = Visibility.Collapsed;

                // The loop starts at child 1, so the first child of SP_Actuator is never
                // refreshed.
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ucSettingPropertyThermo = new UC_SettingPropertyThermo();
                    // The new instance on the line above is replaced at once by the existing
                    // child, so this loop edits the row that is already shown.
                    ucSettingPropertyThermo = (UC_SettingPropertyThermo)SP_Actuator.Children[i];
                    // The list is cleared and refilled with the placeholder and then the
                    // peripherals that pass the same filter LoadActuator uses, so the choices
                    // follow the current plant and type selection.
                    ucSettingPropertyThermo.CB_Actionneur.Items.Clear();
                    this.ucSettingPropertyThermo.CB_Actionneur.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectActuator);
                    foreach (Peripheral periph in MainWindow.listRoomController.room.peripherals)
                    {
                        if (periph.type == PeripheralType.ActuatorThermostat)
                        {
                            this.FindIfActuatorUsedInOtherThermostat(periph, out notUsed);

                            this.FindIfActuatorCompatibleToHeatingOrCoolingType(periph, out compatible, out compatibleHeating, out compatibleCooling);
                            if (notUsed)
                            {
                                if (compatible)
                                {
                                    ucSettingPropertyThermo.CB_Actionneur.Items.Add(periph.info);
                                }
                            }
                        }
                    }
                    // The same row is taken out and put back at the same index, so the order of
                    // the children does not change.
                    SP_Actuator.Children.RemoveAt(i);
                    SP_Actuator.Children.Insert(i, ucSettingPropertyThermo);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Obtenir le nombre d'output des actuators
        /// </summary>
        private void GetInfoActuatorThermo()
        {
            try
            {
                // The ActuatorThermostat peripherals are kept in listActuatorThermo so that
                // RenitialiseInfoActuatorThermo can rebuild counts later without searching again.
                listActuatorThermo = new List<Peripheral>();
                listActuatorThermo = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.ActuatorThermostat);

                listInfoActuatorThermo = new List<InfoActuatorThermo>();

                foreach (Peripheral act in listActuatorThermo)
                {
                    InfoActuatorThermo infoActuatorThermo = new InfoActuatorThermo();

                    infoActuatorThermo.idActuator = act.peripheralId;

                    // Counts outputs whose instance is not occupied. The current and Init fields
                    // start equal. For example, 8 outputs with 3 occupied give nbDispo 5,
                    // nbDispoInit 5, nbOccuped 3 and nbOccupedInit 3.
                    infoActuatorThermo.nbDispo = act.listOutput.FindAll(o => !o.instance.isOccupied).Count;

                    infoActuatorThermo.nbDispoInit = act.listOutput.FindAll(o => !o.instance.isOccupied).Count;

                    infoActuatorThermo.nbOccuped = act.listOutput.FindAll(o => o.instance.isOccupied).Count;

                    infoActuatorThermo.nbOccupedInit = act.listOutput.FindAll(o => o.instance.isOccupied).Count;

                    listInfoActuatorThermo.Add(infoActuatorThermo);

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Renitialiser le nombre d'output des actuators compatible au changement d'actuator
        /// </summary>
        private void RenitialiseInfoActuatorThermo()
        {
            try
            {
                // The info list is replaced even when listActuatorThermo is null, in which case it
                // stays empty.
                this.listInfoActuatorThermo = new List<InfoActuatorThermo>();
                if (this.listActuatorThermo != null)
                {
                    foreach (Peripheral act in this.listActuatorThermo)
                    {
                        // Renitialiser les actuators thermostats
                        Peripheral actuator = act;
                        InfoActuatorThermo infoActuatorThermo = new InfoActuatorThermo();

                        infoActuatorThermo.idActuator = actuator.peripheralId;

                        // Available is reset to the unit count and occupied to 0, while the Init
                        // fields are recounted from the outputs. For example, 8 units with 3
                        // occupied outputs give nbDispo 8, nbOccuped 0, nbDispoInit 5 and
                        // nbOccupedInit 3.
                        infoActuatorThermo.nbDispo = actuator.periphUnits.nbOfUnits;

                        infoActuatorThermo.nbDispoInit = actuator.listOutput.FindAll(o => !o.instance.isOccupied).Count;

                        infoActuatorThermo.nbOccuped = 0;

                        infoActuatorThermo.nbOccupedInit = actuator.listOutput.FindAll(o => o.instance.isOccupied).Count;

                        this.listInfoActuatorThermo.Add(infoActuatorThermo);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialiser la list d'actuator et pumps
        /// </summary>
        private void InitialiseListTempActPump()
        {
            try
            {
                // Both temporary lists are created afresh, so any earlier contents are dropped.
                listTempActuator = new List<ActuatorPumpSetting>();
                listTempPump = new List<ActuatorPumpSetting>();
                // Row i (from 1) pairs with entry i - 1 of the thermostat's listActuatorSetting.
                // More rows than settings throws, and the catch leaves the lists partly filled.
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ActuatorPumpSetting actPumpSetting = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo ucSettingProperty = (UC_SettingPropertyThermo)SP_Actuator.Children[i];
                    // The new ActuatorPumpSetting from above is replaced by the stored setting, so
                    // the list holds the thermostat's own entries.
                    actPumpSetting = thePeripheralSelect.infoThermo.listActuatorSetting[i - 1];
                    listTempActuator.Add(actPumpSetting);
                }

                // Pump rows map to listPumpSetting with the same i - 1 offset.
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ActuatorPumpSetting actPumpSetting = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo ucSettingProperty = (UC_SettingPropertyThermo)SP_Pump.Children[i];
                    actPumpSetting = thePeripheralSelect.infoThermo.listPumpSetting[i - 1];
                    listTempPump.Add(actPumpSetting);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialiser la list d'actuator et pumps
        /// </summary>
        private void InitialiseListTempActAndPump()
        {
            // Clears every slot to actuatorId -1 and an empty function name. It needs
            // listTempActuator and listTempPump to already hold one entry per row, or RemoveAt
            // throws.
            try
            {
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ActuatorPumpSetting actPumpSetting = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo ucSettingProperty = (UC_SettingPropertyThermo)SP_Actuator.Children[i];

                    // The setting is taken from the thermostat's stored list and then changed, so
                    // what changes in the stored list depends on how ActuatorPumpSetting is
                    // defined.
                    actPumpSetting = this.thePeripheralSelect.infoThermo.listActuatorSetting[i - 1];
                    // -1 is the empty-slot marker that FindPumpInThermo checks for.
                    actPumpSetting.actuatorId = -1;
                    actPumpSetting.nameFunction = "";
                    // RemoveAt and then Insert at the same index replaces the entry and keeps the
                    // list length.
                    this.listTempActuator.RemoveAt(i - 1);
                    this.listTempActuator.Insert(i - 1, actPumpSetting);
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ActuatorPumpSetting actPumpSetting = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo ucSettingProperty = (UC_SettingPropertyThermo)SP_Pump.Children[i];
                    actPumpSetting = this.thePeripheralSelect.infoThermo.listPumpSetting[i - 1];
                    actPumpSetting.actuatorId = -1;
                    actPumpSetting.nameFunction = "";
                    this.listTempPump.RemoveAt(i - 1);
                    this.listTempPump.Insert(i - 1, actPumpSetting);
                }

                // After the slots are cleared, change-over mode is enabled or disabled from the
                // thermostat's reference.
                this.ChangeEnablingForChangeOverMode(this.EnableOrDisableChangeOverMode(thePeripheralSelect.reference));
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialiser les combobox d'éléments de confort en cooling/heating/heating et cooling
        /// </summary>
        private void InitialiseComboCoolingTypeAndHeatingType()
        {
            try
            {
                // The function combos are cleared first so the Build calls below start from empty
                // lists.
                this.ClearComboboxFunction();
                // The type combo handlers are detached so the selection changes made below do not
                // run them. They are attached again only at the end, so an exception in between
                // leaves them detached.
                this.CB_CoolingType.SelectionChanged -= this.CB_CoolingType_SelectionChanged;
                this.CB_HeatingType.SelectionChanged -= this.CB_HeatingType_SelectionChanged;
                // The branch depends on comparing the selected plant type text with the localized
                // names. A null selection throws, and the catch handles it.
                if (this.CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                {
                    this.BuildInfoInComboBoxCooling();
                    // A stored cooling type that is not empty is selected again, and
                    // GetNbUniteByType stores its unit count as the old value. The current count
                    // starts equal to it.
                    if (this.thePeripheralSelect.infoThermo.coolingType != "" && this.thePeripheralSelect.infoThermo.coolingType != null)
                    {
                        this.CB_CoolingType.SelectedItem = this.thePeripheralSelect.infoThermo.coolingType;
                        this.GetNbUniteByType(this.thePeripheralSelect.infoThermo.coolingType, out this.oldNbUniteForCoolingType);
                        this.nbUniteForCoolingType = this.oldNbUniteForCoolingType;
                    }
                    else
                    {
                        // With no stored type, index 0 is selected.
                        this.CB_CoolingType.SelectedIndex = 0;
                    }
                    // The function placeholder is added before the cooling function, so the
                    // placeholder comes first.
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                    this.CB_CoolingType.IsEnabled = true;
                    // Only one type combo stays active: heating is reset to index 0 and disabled.
                    this.CB_HeatingType.SelectedIndex = 0;
                    this.CB_HeatingType.IsEnabled = false;
                }
                else if (this.CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                {
                    // This branch mirrors the cooling one, with the roles of the two type combos
                    // swapped.
                    this.BuildInfoInComboBoxHeating();
                    if (this.thePeripheralSelect.infoThermo.heatingType != "" && this.thePeripheralSelect.infoThermo.heatingType != null)
                    {
                        this.CB_HeatingType.SelectedItem = this.thePeripheralSelect.infoThermo.heatingType;
                        this.GetNbUniteByType(this.thePeripheralSelect.infoThermo.heatingType, out this.oldNbUniteForHeatingType);
                        this.nbUniteForHeatingType = this.oldNbUniteForHeatingType;
                    }
                    else
                    {
                        this.CB_HeatingType.SelectedIndex = 0;
                    }
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                    this.CB_HeatingType.IsEnabled = true;
                    this.CB_CoolingType.SelectedIndex = 0;
                    this.CB_CoolingType.IsEnabled = false;
                }
                else if (this.CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                {
                    // For "select", both type combos are reset and disabled and only the function
                    // placeholder is offered.
                    this.CB_HeatingType.SelectedIndex = 0;
                    this.CB_HeatingType.IsEnabled = false;
                    this.CB_CoolingType.SelectedIndex = 0;
                    this.CB_CoolingType.IsEnabled = false;
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                }
                else
                {
                    // This branch covers heating and cooling, and any other text. It restores both
                    // stored types.
                    this.BuildInfoInComboBoxHeatingCooling();
                    if (this.thePeripheralSelect.infoThermo.coolingType != "" && this.thePeripheralSelect.infoThermo.coolingType != null)
                    {
                        this.CB_CoolingType.SelectedItem = this.thePeripheralSelect.infoThermo.coolingType;
                        this.GetNbUniteByType(this.thePeripheralSelect.infoThermo.coolingType, out this.oldNbUniteForCoolingType);
                        this.nbUniteForCoolingType = this.oldNbUniteForCoolingType;
                    }
                    else
                    {
                        this.CB_CoolingType.SelectedIndex = 0;
                    }
                    if (this.thePeripheralSelect.infoThermo.heatingType != "" && this.thePeripheralSelect.infoThermo.heatingType != null)
                    {
                        this.CB_HeatingType.SelectedItem = this.thePeripheralSelect.infoThermo.heatingType;
                        this.GetNbUniteByType(this.thePeripheralSelect.infoThermo.heatingType, out this.oldNbUniteForHeatingType);
                        this.nbUniteForHeatingType = this.oldNbUniteForHeatingType;
                    }
                    else
                    {
                        this.CB_HeatingType.SelectedIndex = 0;
                    }
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                    this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                    // The combined function is offered only when both selected types have the same
                    // text. A null selection in either combo throws here.
                    if (this.CB_HeatingType.SelectedItem.ToString() == this.CB_CoolingType.SelectedItem.ToString())
                    {
                        this.BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                    }
                    this.CB_CoolingType.IsEnabled = true;
                    this.CB_HeatingType.IsEnabled = true;
                }
                // The handlers are attached again only after all the programmatic selections
                // above.
                this.CB_CoolingType.SelectionChanged += this.CB_CoolingType_SelectionChanged;
                this.CB_HeatingType.SelectionChanged += this.CB_HeatingType_SelectionChanged;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Initialiser la combo d'Element de confort
        /// </summary>
        /// <param name="value"></param>
        public void InitialiseConboPlantType(string value)
        {
            try
            {
                // The items always go in this order: select, heating, cooling, heating and
                // cooling, so index 0 is the "select" entry. Each call adds four more items.
                CB_PlantType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_PlantType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                CB_PlantType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                CB_PlantType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                // A null or empty value falls back to the "select" entry.
                if (value == "" || value == null)
                {
                    CB_PlantType.SelectedIndex = 0;
                }
                else
                {
                    CB_PlantType.SelectedItem = value;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Trouver si l'actuator est utilisé dans un autre thermostat
        /// </summary>
        /// <param name="actuator"></param>
        /// <param name="notUsed"></param>
        private void FindIfActuatorUsedInOtherThermostat(Peripheral actuator, out bool notUsed)
        {
            // The flag defaults to true, so a thrown exception leaves the actuator counted as
            // free.
            notUsed = true;
            try
            {
                // Récupérer les thermostats
                List<Peripheral> listPeriph = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Thermostat && p.info != thePeripheralSelect.info);
                // With no other thermostats in the room, notUsed stays true.
                if (listPeriph.Count >= 1)
                {
                    foreach (Peripheral periphera in listPeriph)
                    {
                        Peripheral thermo = periphera;
                        // Chercher les actionneurs utilisés
                        if (thermo.infoThermo.listActuatorSetting.FindIndex(actSetting => actSetting.actuatorId == actuator.peripheralId) != -1)
                        {
                            // One match in any other thermostat's actuator settings is enough, so
                            // the search stops.
                            notUsed = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Trouver si l'actuator ou la pump est utilisé dans un autre thermostat
        /// </summary>
        /// <param name="actuator"></param>
        /// <param name="notUsed"></param>
        private void FindIfActPumpUsedInOtherThermostat(Peripheral actuator, out bool notUsed)
        {
            // Checks both the actuator and the pump settings of each other thermostat, and stops
            // at the first match.
            notUsed = true;
            try
            {
                // Récupérer les thermostats
                List<Peripheral> listPeriph = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Thermostat && p.info != thePeripheralSelect.info);
                if (listPeriph.Count >= 1)
                {
                    foreach (Peripheral p in listPeriph)
                    {
                        Peripheral thermo = p;
                        // Chercher les actionneurs utilisés
                        if (thermo.infoThermo.listActuatorSetting.FindIndex(actSetting => actSetting.actuatorId == actuator.peripheralId) != -1)
                        {
                            notUsed = false;
                            break;
                        }
                        // Chercher les pumps utilisés
                        if (thermo.infoThermo.listPumpSetting.FindIndex(actSetting => actSetting.actuatorId == actuator.peripheralId) != -1)
                        {
                            // A match in the pump settings also marks the peripheral as used.
                            notUsed = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Trouver si la pump est utilisé dans un autre thermostat
        /// </summary>
        /// <param name="actuator"></param>
        /// <param name="notUsed"></param>
        private void FindIfPumpUsedInOtherThermostat(Peripheral actuator, out bool notUsed)
        {
            // Looks only at other thermostats' pump settings, not their actuator settings.
            notUsed = true;
            try
            {
                // Récupérer les thermostats
                List<Peripheral> listPeriph = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Thermostat && p.info != thePeripheralSelect.info);
                if (listPeriph.Count >= 1)
                {
                    foreach (Peripheral periphera in listPeriph)
                    {
                        Peripheral thermo = periphera;
                        // Chercher les pumps utilisés
                        if (thermo.infoThermo.listPumpSetting.FindIndex(actSetting => actSetting.actuatorId == actuator.peripheralId) != -1)
                        {
                            // The first match stops the search, leaving notUsed false.
                            notUsed = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Trouver si l'actuator est compatible au cooling et/ou heating existant
        /// </summary>
        /// <param name="actuator"></param>
        /// <param name="compatible"></param>
        /// <param name="compatibleHeating"></param>
        /// <param name="compatibleCooling"></param>
        private void FindIfActuatorCompatibleToHeatingOrCoolingType(Peripheral actuator, out bool compatible, out bool compatibleHeating, out bool compatibleCooling)
        {
            // All flags start false, so an exception part way leaves whatever has been set before
            // it.
            compatible = false; compatibleHeating = false; compatibleCooling = false;
            try
            {
                string ergo = "";
                // With no heating type selected, the thermostat's stored heating type is used. If
                // it translates to an empty string, heating counts as compatible without the
                // database match.
                if (CB_HeatingType.SelectedIndex == -1)
                {
                    TranslateErgoThermo(this.thePeripheralSelect.infoThermo.heatingType, out ergo);
                    if(ergo == "")
                    {
                        compatibleHeating = true;
                    }
                }
                else
                {
                    TranslateErgoThermo(CB_HeatingType.SelectedItem.ToString(), out ergo);
                }
                // Lists the references linked to the ko row whose description equals ergo. Single
                // quotes are doubled inside the SQL literal, so it's becomes it''s, and a null
                // ergo becomes an empty string.
                SQLiteDataReader value = MainWindow.bddProducts.Command("SELECT r.reference_Ref FROM objet_has_reference as ohk " +
                "LEFT JOIN reference r ON ohk.reference_Id = r.reference_Id " +
                "LEFT JOIN ko k ON ohk.ko_Id = k.ko_Id " +
                "WHERE k.description ='" + (ergo ?? "").Replace("'", "''") + "'");
                if (value.HasRows)
                {
                    // Rows are read until one matches the actuator's reference.
                    while (value.Read())
                    {
                        if (value["reference_Ref"].ToString() == actuator.reference)
                        {
                            compatibleHeating = true;
                            break;
                        }
                    }
                }

                // Cooling is checked the same way and reuses ergo, which is overwritten here.
                if (CB_CoolingType.SelectedIndex == -1)
                {
                    TranslateErgoThermo(this.thePeripheralSelect.infoThermo.coolingType, out ergo);
                    if (ergo == "")
                    {
                        compatibleCooling = true;
                    }
                }
                else
                {
                    TranslateErgoThermo(CB_CoolingType.SelectedItem.ToString(), out ergo);
                }
                // A second query, built like the first, matches the cooling type.
                SQLiteDataReader value2 = MainWindow.bddProducts.Command("SELECT r.reference_Ref FROM objet_has_reference as ohk " +
                "LEFT JOIN reference r ON ohk.reference_Id = r.reference_Id " +
                "LEFT JOIN ko k ON ohk.ko_Id = k.ko_Id " +
                "WHERE k.description ='" + (ergo ?? "").Replace("'", "''") + "'");
                if (value2.HasRows)
                {
                    while (value2.Read())
                    {
                        if (value2["reference_Ref"].ToString() == actuator.reference)
                        {
                            compatibleCooling = true;
                            break;
                        }
                    }
                }

                // With nothing selected in the plant combo, the thermostat's stored plant type is
                // used.
                string plantType = "";
                if (CB_PlantType.SelectedIndex == -1)
                {
                    plantType = this.thePeripheralSelect.infoThermo.plantType;
                }
                else
                {
                    plantType = CB_PlantType.SelectedItem.ToString();
                }

                // Heating and cooling needs either match, heating needs the heating match, and
                // cooling needs the cooling match. Any other plant type, "select" included, leaves
                // compatible false. For example, a cooling plant with an actuator that matches
                // only heating is not compatible.
                if (((compatibleHeating || compatibleCooling) && plantType == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                || (compatibleHeating && plantType == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                || (compatibleCooling && plantType == MainWindow.translatorManager.translatorManagerVariables.cooling.name))
                {
                    compatible = true;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Event du selection changed du combobox element de confort
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_PlantType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A sender that is not a ComboBox gives null, which throws on the next line and
                // goes to the catch.
                ComboBox item = sender as ComboBox;
                // A null selection is ignored, so nothing is reset.
                if (item.SelectedItem != null)
                {
                    // The order matters: the combo events go first, then the function combos are
                    // emptied and the temporary slots cleared, before the type combos are rebuilt.
                    DeleteEventComboActuatorAndPump();
                    ClearComboboxFunction();
                    InitialiseListTempActAndPump();
                    if (item.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        // For "select", the other combos are disabled and only the function
                        // placeholder is offered.
                        DisableComboBox();
                        CB_CoolingType.IsEnabled = false;
                        CB_HeatingType.IsEnabled = false;
                        BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                    }
                    else
                    {
                        InitialiseComboCoolingTypeAndHeatingType();
                    }
                    // Whatever the branch did, both type combos are set back to index 0 with their
                    // handlers detached, so a type restored by
                    // InitialiseComboCoolingTypeAndHeatingType is replaced by index 0.
                    this.CB_CoolingType.SelectionChanged -= this.CB_CoolingType_SelectionChanged;
                    this.CB_HeatingType.SelectionChanged -= this.CB_HeatingType_SelectionChanged;
                    this.CB_HeatingType.SelectedIndex = 0;
                    this.CB_CoolingType.SelectedIndex = 0;
                    this.CB_CoolingType.SelectionChanged += this.CB_CoolingType_SelectionChanged;
                    this.CB_HeatingType.SelectionChanged += this.CB_HeatingType_SelectionChanged;
                    // The combo selections are rebuilt after the type reset and before
                    // CreateEventComboActuatorAndPump is called.
                    this.BuildSelectIndexComboBoxPumpAndActuator();
                    this.BuildSelectIndexComboBoxPumpFunctionAndActuatorFunction();
                    CreateEventComboActuatorAndPump();
                    // The output counts are reset last, from listActuatorThermo.
                    RenitialiseInfoActuatorThermo();
                }

            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the window stays in whatever state the
                // steps before the failure left.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        #endregion
    }
}
