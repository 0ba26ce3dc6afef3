using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Interaction logic for WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        /// <summary>
        /// Change control comfort pour la partie heating d'un thermostat
        /// </summary>
        /// <param name="sender">objet comboboxStatus</param>
        /// <param name="e"></param>
        private void CB_HeatingType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Heating-type change handler. Rebuilds every actuator and pump function list from
            // scratch, so any function already chosen on those rows is lost and must be reapplied
            // by the index-building calls at the end.
            try
            {
                // A null sender throws at the next line and ends up in the catch below, so the
                // handler silently does nothing.
                ComboBox cb = sender as ComboBox;

                // Lors du premier passage je met pas de event
                if (cb.SelectedItem != null)
                {
                    //Je retire l'event que j'ai ajouté dans les combobox
                    DeleteEventComboActuatorAndPump();
                    //Je vide les combobox
                    ClearComboboxFunction();

                    //L'initialistion des list actuator et pump permet de reinitialiser les conbobox avec des items vide et de configurer selected index
                    InitialiseListTempActAndPump();

                    // Je remet le texte par defaut sur la LA des actuators et des pompes
                    RenitialiseInfoComboActuatorThermo();

                    // The two 4-pipe fan-coil controls drive heating and cooling together, so the
                    // cooling combobox is forced to the same control and the rows can only take
                    // the "select" entry or the combined heating-and-cooling function.
                    if (cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name || cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name)
                    {
                        // The cooling handler is detached while its selection is set from here;
                        // otherwise it would run, rebuild the same lists and set this combobox
                        // back, looping between the two handlers.
                        this.CB_CoolingType.SelectionChanged -= CB_CoolingType_SelectionChanged;
                        // SelectedItem is matched by string equality, so this only takes effect
                        // when the cooling list holds the same translated text; otherwise the
                        // cooling selection is left as it was.
                        this.CB_CoolingType.SelectedItem = cb.SelectedItem.ToString();
                        // The "select" entry is always added first so that index 0 of every
                        // function combobox means no function.
                        BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                        BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                        // Reattached only after the programmatic change, so the user's later
                        // cooling changes are handled again.
                        this.CB_CoolingType.SelectionChanged += CB_CoolingType_SelectionChanged;
                    }
                    else
                    {
                        // When heating leaves a 4-pipe fan-coil control but cooling still shows
                        // one, cooling is reset to index 0, since a 4-pipe control on only one
                        // side is not kept. The first test reads Text and the second SelectedItem;
                        // a null SelectedItem simply does not match.
                        if (CB_CoolingType.Text.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name || CB_CoolingType.SelectedItem?.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name)
                        {
                            // Detached so resetting cooling to index 0 does not re-enter the
                            // cooling handler and rebuild the lists a second time.
                            this.CB_CoolingType.SelectionChanged -= CB_CoolingType_SelectionChanged;
                            this.CB_CoolingType.SelectedIndex = 0;
                            this.CB_CoolingType.SelectionChanged += CB_CoolingType_SelectionChanged;
                        }

                        // The plant type limits which functions may be offered: a cooling-only
                        // plant gets only the cooling function, a heating-only plant only the
                        // heating function.
                        if (CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                        {
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                        }
                        else if (CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                        {
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                        }
                        else
                        {
                            // Any other plant type offers both functions, in the order select,
                            // heating, cooling; the index-based selection later depends on that
                            // order.
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);

                            // The combined heating-and-cooling function is offered only when both
                            // sides use the same control, because one actuator cannot serve two
                            // different control types.
                            if (CB_HeatingType.SelectedItem.ToString() == CB_CoolingType.SelectedItem?.ToString())
                            {
                                BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                            }
                        }
                    }

                    // Choosing "select" on this side puts both control comboboxes back to index 0
                    // and disables every pump and actuator row.
                    if (cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        DisableComboBox();
                    }

                    // Stores how many units this heating control type allows; the label refresh on
                    // the next step reads this value, so the order matters.
                    GetNbUniteByType(cb.SelectedItem.ToString(), out nbUniteForHeatingType);
                    // J'actuailise les valeurs des labels pour mettre le bon nombre d'unité dispo
                    RenitialiseInfoActuatorThermo();

                    //Met à jour les combobox avec l'index actuel tant function que actuator
                    BuildSelectIndexComboBoxPumpAndActuator();

                    //Update les combobox actuator et pump function avec les funcion par défaut grassXXX
                    BuildSelectIndexComboBoxPumpFunctionAndActuatorFunction();

                    //je remet les events des deux comboboxs
                    CreateEventComboActuatorAndPump();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at low priority and swallowed, so the window can be left
                // partly rebuilt with events still detached.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Verifier les conditions pour l'enabling ou disabling de Change Over Mode
        /// </summary>
        /// <param name="reference">Reference du thermostat</param>
        /// <returns>True  or False</returns>        
        private bool EnableOrDisableChangeOverMode(string reference)
        {
            //Par sécurité je bloque |la visibilté du mode "Change Over180
            //Attention prendre en compte le cas 2pipes 6 way option permettant le changeover par ailleurs
            int nbUniteheating = listTempActuator.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name) + listTempActuator.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
            // An actuator set to the combined function counts toward both heating and cooling, so
            // one such actuator meets both of the checks below.
            int nbUnitecooling = listTempActuator.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name) + listTempActuator.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
            // Pumps are counted per function only; a combined-function pump does not count toward
            // heating or cooling here.
            int nbUniteHeatingCooling = listTempActuator.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
            int nbUniteheatingPump = listTempPump.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name);
            int nbUnitecoolingPump = listTempPump.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name);
            int nbUniteHeatingCoolingPump = listTempPump.Count(item => item.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);

            // Change-over needs at least one heating output, an actuator or a pump; with none it
            // is refused.
            if (nbUniteheating == 0 && nbUniteheatingPump == 0)
            {
                return false;
            }

            // The same rule for cooling: without any cooling output change-over is refused.
            if (nbUnitecooling == 0 && nbUnitecoolingPump == 0)
            {
                return false;
            }

            // The further rules apply only when at least one actuator carries the combined
            // function.
            if (nbUniteHeatingCooling != 0)
            {
                // Heating index 4 together with the three listed references is accepted at once,
                // before the pump check below. The index depends on the item order built from the
                // query, so reordering those items changes this rule.
                if (CB_HeatingType.SelectedIndex == 4)
                {
                    // Exact, case-sensitive comparison with the thermostat reference.
                    if (reference == "KM4691" || reference == "KG4691" || reference == "KW4691")
                    {
                        return true;
                    }
                }

                //Attention je fais remonter le true le cas où le thermostat en 4pipes et changeover simple sans contrôle de vanne interne
                if (CB_HeatingType.SelectedIndex != 7 && CB_HeatingType.SelectedIndex != 8 && CB_HeatingType.SelectedIndex != 12)
                {
                    // For the other control indexes a combined actuator also needs both a heating
                    // pump and a cooling pump; indexes 7, 8 and 12 skip that check and fall
                    // through to true.
                    if (nbUniteheatingPump == 0 || nbUnitecoolingPump == 0)
                    {
                        return false;
                    }
                }
            }

            // With no combined actuator, one heating and one cooling output are enough.
            return true;
        }

        /// <summary>
        /// Active ou desactive le mode différent typevanne
        /// </summary>
        /// <param name="isEnable">booll représente le isEnable ou non</param>
        private void ChangeEnablingForChangeOverMode(bool isEnable)
        {
            // Label and both radio buttons are switched together so the group never looks half
            // enabled.
            LA_ChangeOver.IsEnabled = isEnable;
            RB_ChangeOverEnable.IsEnabled = isEnable;
            RB_ChangeOverDisable.IsEnabled = isEnable;

            // When disabled, the choice is forced to "disable" so a hidden, locked "enable" value
            // is not kept and saved.
            if (!isEnable)
            {
                RB_ChangeOverEnable.IsChecked = false;
                RB_ChangeOverDisable.IsChecked = true;
            }
        }

        /// <summary>
        /// Change le control confort
        /// </summary>
        /// <param name="sender">objet comboboxStatus</param>
        /// <param name="e"></param>
        private void CB_CoolingType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cooling-type change handler; mirrors the heating handler with the two sides swapped,
            // and both must be kept in step.
            try
            {
                ComboBox cb = sender as ComboBox;
                if (cb.SelectedItem != null)
                {
                    //J'enlève les event de mes combobox pour pas que les events se recréé
                    DeleteEventComboActuatorAndPump();
                    //Je vide les combobox
                    ClearComboboxFunction();

                    //L'initialistion des list actuator et pump permet de reinitialiser les conbobox avec des items vide et de configurer selected index
                    InitialiseListTempActAndPump();

                    // Je remet le texte par defaut sur la LA des actuators et des pompes
                    RenitialiseInfoComboActuatorThermo();

                    if (cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name || cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name)
                    {
                        // Heating handler detached while its selection is mirrored, to prevent the
                        // two handlers from calling each other.
                        this.CB_HeatingType.SelectionChanged -= CB_HeatingType_SelectionChanged;
                        this.CB_HeatingType.SelectedItem = cb.SelectedItem.ToString();
                        BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                        BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                        this.CB_HeatingType.SelectionChanged += CB_HeatingType_SelectionChanged;
                    }
                    else
                    {
                        // Same mixed Text/SelectedItem test as in the heating handler; a null
                        // heating selection simply does not match.
                        if (CB_HeatingType.Text.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name || CB_HeatingType.SelectedItem?.ToString() == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name)
                        {
                            this.CB_HeatingType.SelectionChanged -= CB_HeatingType_SelectionChanged;
                            this.CB_HeatingType.SelectedIndex = 0;
                            this.CB_HeatingType.SelectionChanged += CB_HeatingType_SelectionChanged;
                        }

                        // Plant type decides the offered functions exactly as in the heating
                        // handler, with select first at index 0.
                        if (CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                        {
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                        }
                        else if (CB_PlantType.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                        {
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                        }
                        else
                        {
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.cooling.name);

                            // Combined function only when both sides use the same control.
                            if (CB_HeatingType.SelectedItem?.ToString() == CB_CoolingType.SelectedItem.ToString())
                            {
                                BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                            }
                        }
                    }

                    if (cb.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        DisableComboBox();
                    }

                    // Stores the unit count for the cooling type before the labels are refreshed.
                    GetNbUniteByType(cb.SelectedItem.ToString(), out nbUniteForCoolingType);
                    // J'actuailise les valeurs des labels pour mettre le bon nombre d'unité dispo
                    RenitialiseInfoActuatorThermo();

                    //Met à jour les combobox avec l'index actuel tant function que actuator
                    BuildSelectIndexComboBoxPumpAndActuator();

                    //Update les combobox actuator et pump function avec les funcion par défaut grassXXX
                    BuildSelectIndexComboBoxPumpFunctionAndActuatorFunction();

                    //je remet les events des deux comboboxs
                    CreateEventComboActuatorAndPump();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Connstruction de la comboboxs avec les control heating possible pour le thermostat choisi
        /// </summary>
        private void BuildInfoInComboBoxHeating()
        {
            try
            {
                // Both lists are cleared even though only heating is filled below; cooling is left
                // with only the "select" item.
                CB_HeatingType.Items.Clear();
                CB_CoolingType.Items.Clear();

                //J'ajoute le default item 
                CB_HeatingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_CoolingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                string mechanical = "";
                // The mechanical result is not used in this method.
                MainWindow.translatorManager.TranslateMechanical(out mechanical, thePeripheralSelect.reference);
                string control = "";

                //strings permettant d'afficher les ref thermostat compatible avec les gasX pour savoir quels controls afficher
                SQLiteDataReader myReader = MainWindow.bddProducts.Command("Select description, ko.ko_Id From ko as ko LEFT JOIN objet_has_reference as rhko ON ko.ko_Id = rhko.ko_Id LEFT JOIN reference as r ON r.reference_Id = rhko.reference_Id WHERE reference_Ref IN ('003579', 'F430/2', '003580', 'F430/4', 'F430R8','F430R3V10','F430V10') GROUP BY ko.ko_Id");
                if (myReader.HasRows)
                {
                    while (myReader.Read())
                    {
                        // Rows whose ko_id is "14" are left out of the list; the list is rebuilt
                        // on every row.
                        List<string> listneedtoBeRemoved = new List<string> { "14" };

                        // Reads "ko_id" while the query selects ko_Id; the SQLite reader looks
                        // column names up without regard to case.
                        if (!listneedtoBeRemoved.Contains(myReader["ko_id"].ToString()))
                        {
                            control = "";
                            TranslateErgonomie(myReader["description"].ToString(), out control);
                            // Item positions follow the order the query returns, and the
                            // change-over rules compare SelectedIndex values with fixed numbers,
                            // so that order must stay stable.
                            CB_HeatingType.Items.Add(control);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Connstruction de la comboboxs avec les control cooling possible pour le thermostat choisi
        /// </summary>
        private void BuildInfoInComboBoxCooling()
        {
            try
            {
                // Mirrors the heating builder: heating ends up with only the "select" item.
                CB_HeatingType.Items.Clear();
                CB_CoolingType.Items.Clear();

                //J'ajoute le default item 
                CB_HeatingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_CoolingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                string mechanical = "";
                MainWindow.translatorManager.TranslateMechanical(out mechanical, thePeripheralSelect.reference);
                string control = "";

                // Same fixed reference list and grouping as the heating query, so both sides offer
                // the same items at the same indexes.
                SQLiteDataReader myReader = MainWindow.bddProducts.Command("Select description, ko.ko_id From ko as ko LEFT JOIN objet_has_reference as rhko ON ko.ko_Id = rhko.ko_Id LEFT JOIN reference as r ON r.reference_Id = rhko.reference_Id WHERE reference_Ref IN ('003579', 'F430/2', '003580', 'F430/4', 'F430R8','F430R3V10', 'F430V10') GROUP BY ko.ko_Id");

                if (myReader.HasRows)
                {
                    while (myReader.Read())
                    {
                        List<string> listneedtoBeRemoved = new List<string> { "14" };

                        if (!listneedtoBeRemoved.Contains(myReader["ko_id"].ToString()))
                        {
                            control = "";
                            TranslateErgonomie(myReader["description"].ToString(), out control);
                            CB_CoolingType.Items.Add(control);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Construction des combobox avec les control heating
        /// </summary>
        private void BuildInfoInComboBoxHeatingCooling()
        {
            try
            {
                CB_HeatingType.Items.Clear();
                CB_CoolingType.Items.Clear();

                //J'ajoute le default item 
                CB_HeatingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_CoolingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                string mechanical = "";
                MainWindow.translatorManager.TranslateMechanical(out mechanical, thePeripheralSelect.reference);
                string control = "";

                // This query does not select ko_id; rows are filtered on the description instead.
                SQLiteDataReader myReader = MainWindow.bddProducts.Command("Select description From ko as ko LEFT JOIN objet_has_reference as rhko ON ko.ko_Id = rhko.ko_Id LEFT JOIN reference as r ON r.reference_Id = rhko.reference_Id WHERE reference_Ref IN ('003579', 'F430/2', '003580', 'F430/4', 'F430R8','F430R3V10', 'F430V10') GROUP BY ko.ko_Id");
                if (myReader.HasRows)
                {
                    while (myReader.Read())
                    {
                        //Je selectionne pas description d'un pump
                        if (!myReader["description"].ToString().Contains("pump"))
                        {
                            control = "";
                            TranslateErgonomie(myReader["description"].ToString(), out control);
                            // Both comboboxes get identical lists, so equal indexes mean equal
                            // controls on both sides.
                            CB_CoolingType.Items.Add(control);
                            CB_HeatingType.Items.Add(control);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Remplie la combobox des actuator avec la selection par defaut
        /// </summary>
        private void BuildSelectComboboxPump()
        {
            try
            {
                // Child 0 of the panel is the header row, so rows start at 1; every other child
                // must be a UC_SettingPropertyThermo or the cast throws into the catch.
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Actionneur.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectActuator);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Remplie la combobox des actuator avec la selection par defaut
        /// </summary>
        private void BuildSelectComboboxActuator()
        {
            try
            {
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Actionneur.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectActuator);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Add l'entrée des functions dans les comboxboxs
        /// </summary>
        /// <param name="value"></param>
        private void BuildComboBoxPumpFunctionAndActuatorFunction(string value)
        {
            try
            {
                // The value is added to every actuator row and then every pump row, so all rows
                // offer the same functions in the same order.
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Function.Items.Add(value);
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Function.Items.Add(value);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Passe mes combobox prmigères en disable et ajoute le default item
        /// </summary>
        private void DisableComboBox()
        {
            try
            {
                // Re-adds "select" if it is missing so index 0 below points to it; if it had to be
                // appended it is not at index 0.
                if (!CB_HeatingType.Items.Contains(MainWindow.translatorManager.translatorManagerVariables.select.name))
                {
                    CB_HeatingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                }

                if (!CB_CoolingType.Items.Contains(MainWindow.translatorManager.translatorManagerVariables.select.name))
                {
                    CB_CoolingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                }

                // Setting these indexes can raise the heating and cooling handlers again; they
                // take the "select" path and end here with nothing left to change.
                CB_CoolingType.SelectedIndex = 0;
                CB_HeatingType.SelectedIndex = 0;

                // Handlers are removed along with disabling; the handlers that rebuild the rows
                // attach them again at the end.
                DisablePump();
                DisableActuator();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Desable des combobox de pumpfunction
        /// </summary>
        private void DisablePump()
        {
            try
            {
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    UC.Tools.Settings.UC_SettingPropertyThermo newSetting = (UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i];
                    newSetting.CB_Actionneur.IsEnabled = false;
                    newSetting.CB_Function.IsEnabled = false;
                    // Removing a handler that is not attached does nothing, so calling this twice
                    // does no harm.
                    newSetting.CB_Actionneur.SelectionChanged -= CB_Pump_SelectionChanged;
                    newSetting.CB_Function.SelectionChanged -= CB_Pump_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Desable des combobox de Actuatorfunction
        /// </summary>
        private void DisableActuator()
        {
            try
            {
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    UC.Tools.Settings.UC_SettingPropertyThermo newSetting = (UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i];
                    newSetting.CB_Actionneur.IsEnabled = false;
                    newSetting.CB_Function.IsEnabled = false;
                    newSetting.CB_Actionneur.SelectionChanged -= CB_Actuator_SelectionChanged;
                    newSetting.CB_Function.SelectionChanged -= CB_Actuator_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Vide les combobox des actuator afin d'enlever les items correspondant à l'ancien thermostat
        /// </summary>
        public void ClearComboboxActuator()
        {
            try
            {
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Actionneur.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Vide les combobox des function afin d'enlever les items correspondant à l'ancien thermostat
        /// </summary>
        public void ClearComboboxPump()
        {
            try
            {
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Actionneur.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Vider la combobox des functions
        /// </summary>
        private void ClearComboboxFunction()
        {
            try
            {
                //Je vide les combobox des actuator
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    UC.Tools.Settings.UC_SettingPropertyThermo newSetting = ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]);
                    newSetting.CB_Function.IsEnabled = false;
                    // Rows are disabled before clearing so the user cannot select in a combobox
                    // while it is empty.
                    newSetting.CB_Function.Items.Clear();
                }

                //Je vide les combobox des pump
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    UC.Tools.Settings.UC_SettingPropertyThermo newSetting = ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]);
                    newSetting.CB_Function.IsEnabled = false;
                    newSetting.CB_Function.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Enlève les event des 2 comboboxs pump et actuator function
        /// </summary>
        private void DeleteEventComboActuatorAndPumpFunction()
        {
            try
            {
                //Je retire l'event que j'ai ajouté dans les combobox - Function
                //Je le fais car je rentre les valeurs des function et si je le met ca me recréé de nouveaux events
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Function.SelectionChanged -= CB_Actuator_SelectionChanged;
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Function.SelectionChanged -= CB_Pump_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Enlève les event aux combobox
        /// </summary>
        private void DeleteEventComboActuatorAndPump()
        {
            try
            {
                // Function handlers first, then actuator handlers, so no row keeps a handler
                // during the rebuild.
                DeleteEventComboActuatorAndPumpFunction();

                //Je retire l'event que j'ai ajouté dans les combobox - Actuator
                //Je le fais car je rentre les valeurs des actuator et si je le met ca me recréé de nouveaux events
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Actionneur.SelectionChanged -= CB_Actuator_SelectionChanged;
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Actionneur.SelectionChanged -= CB_Pump_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Remet les event aux comboboxs pump function et actuator function
        /// </summary>
        private void CreateEventComboActuatorAndPumpFunction()
        {
            try
            {
                //Je remet l'event dans les combobox - Function
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Function.SelectionChanged += CB_Actuator_SelectionChanged;
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Function.SelectionChanged += CB_Pump_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Remet les comboboxs pump et actuator avec les events
        /// </summary>
        private void CreateEventComboActuatorAndPump()
        {
            try
            {
                // Must be paired with DeleteEventComboActuatorAndPump so every row ends with
                // exactly one subscription on each combobox.
                CreateEventComboActuatorAndPumpFunction();

                //Je remet l'event dans les combobox - Actuator
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i]).CB_Actionneur.SelectionChanged += CB_Actuator_SelectionChanged;
                }

                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    ((UC.Tools.Settings.UC_SettingPropertyThermo)SP_Pump.Children[i]).CB_Actionneur.SelectionChanged += CB_Pump_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Build l'index des combobox d'actuator
        /// </summary>
        private void BuildSelectIndexComboBoxActuator()
        {
            try
            {
                if (listTempActuator != null)
                {
                    //je commence à 1 car c'est le titre
                    for (int i = 1; i < SP_Actuator.Children.Count; i++)
                    {
                        UC.Tools.Settings.UC_SettingPropertyThermo newSetting = (UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i];
                        // Row i is read from list entry i-1 because row 0 is the header; the list
                        // must have at least as many entries as there are rows. An id of -1 means
                        // no actuator.
                        if (listTempActuator[i - 1].actuatorId != -1)
                        {
                            //J'affiche bien l'actuator selectionner je cherche son ID dans ma list peripherique avec le roomcontroller choisi 
                            int result = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == (listTempActuator[i - 1].actuatorId));
                            // The selection matches by the peripheral's info value, so the same
                            // value must already be in the items.
                            newSetting.CB_Actionneur.SelectedItem = MainWindow.listRoomController.room.peripherals[result].info;
                        }
                        else
                        {
                            //Je ne met pas d'actuateur
                            newSetting.CB_Actionneur.SelectedIndex = 0;
                        }

                        // Si le type de thermostat est none, je met tout en desable
                        if (CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                        {
                            newSetting.CB_Actionneur.IsEnabled = false;
                        }
                        else
                        {
                            newSetting.CB_Actionneur.IsEnabled = true;
                        }
                    }

                }
                else
                {
                    //je commence à 1 car c'est le titre
                    for (int i = 1; i < SP_Actuator.Children.Count; i++)
                    {
                        UC.Tools.Settings.UC_SettingPropertyThermo newSetting = (UC.Tools.Settings.UC_SettingPropertyThermo)SP_Actuator.Children[i];
                        // Without a temporary list every row shows its default first item.
                        newSetting.CB_Actionneur.SelectedIndex = 0;
                        // Si le type de thermostat est none, je met tout en desable
                        if (CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                        {
                            newSetting.CB_Actionneur.IsEnabled = false;
                        }
                        else
                        {
                            newSetting.CB_Actionneur.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
