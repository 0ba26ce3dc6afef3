/*
 * Refreshes the trigger and output choices of the add-scenario window. RB_Command_Checked stores
 * the chosen trigger name and its code in the window's reference and indexPeriphInput fields, then
 * calls GetErgonomie to refill the typology combo box. CB_CheckBox_Unchecked removes the cleared
 * output from the shared lists on MainWindow.listRoomController.menu.stepsForARoom.scenarios and
 * then calls GetErgonomie again with the remaining lists. GetErgonomie queries
 * MainWindow.bddProducts and keeps only the ergonomie names shared by every checked output header
 * and by the trigger's reference, filtered by the selected mode. Every handler catches its own
 * exceptions and passes them to App.managedError at low priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool.ClassesRessouces.Helpers;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_AddScenario
    {
        /// <summary>
        /// Handles a cleared output check box. The box's Name holds the peripheral index after the
        /// "IndexPeriph" prefix, and its Uid holds the output number. The selected tab decides
        /// whether rows of the basic or the advanced scene control are matched. When that is done,
        /// the typology list is rebuilt and the earlier typology is put back.
        /// </summary>
        public void CB_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saved before anything changes, because GetErgonomie clears and refills
                // CB_Typology and the earlier typology is restored at the end.
                var previousErgonomie = ergonomie;
                // Only the header text of the selected tab is read below: the translated
                // basic-mode title picks the basic branch, and any other header picks the advanced
                // branch.
                var tabItem = (TabItem)TC_Scene.SelectedItem;

                var ckBox = sender as CheckBox;
                // A box named "IndexPeriph3" gives 3. If anything other than a number is left
                // after the prefix, Convert throws, and the catch at the end logs it.
                var indexPeripheral = Convert.ToInt32(ckBox.Name.Replace("IndexPeriph", ""));


                // The info of the peripheral that owns the cleared box. The basic branch acts only
                // when the scanned peripheral has this same info.
                var temphearder = MainWindow.listRoomController.room.peripherals[indexPeripheral].info;

                // One Output is reused as a search key. Its fields are overwritten for each
                // matching row before the lookup in listOuputCheck.
                Output newOutput = new Output();
                var j = 0;
                // Every room peripheral is scanned, not only the one named by the box, because
                // outputs of mechanical peripherals are matched against the first peripheral's id
                // instead.
                foreach (var inOutput in MainWindow.listRoomController.room.peripherals)
                {
                    // The first peripheral with the same info as inOutput, so two peripherals that
                    // share an info resolve to the same index.
                    var idperiph =
                        MainWindow.listRoomController.room.peripherals.FindIndex(
                            (Peripheral p) =>
                                (p.info == inOutput.info));

                    var OutputPerpheral = new List<Output>();
                    // For a MECHANICAL peripheral, outputs with this number are kept when their
                    // indexPeripheral is peripherals[0].peripheralId; for other media it must be
                    // the id of the peripheral named by the box.
                    if (inOutput.media.ToString() == "MECHANICAL")
                        OutputPerpheral = inOutput.listOutput.FindAll((Output output) =>
                            output.number == ckBox.Uid && output.indexPeripheral == MainWindow.listRoomController.room.peripherals[0].peripheralId);
                    else
                        OutputPerpheral = inOutput.listOutput.FindAll((Output output) =>
                            output.number == ckBox.Uid && output.indexPeripheral == MainWindow.listRoomController.room.peripherals[indexPeripheral].peripheralId);

                    // A peripheral with no output of this number is skipped completely.
                    if (OutputPerpheral.Count != 0)
                    {
                        if (tabItem.Header.ToString() == MainWindow.translatorManager.translatorManagerTitle.modeBasic)
                        {
                            // The collection field is set here so that AvtivatedCheckBox counts
                            // over these same basic rows.
                            collection = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.collection;
                            // Reset to 0 for each peripheral; it is the starting count handed to
                            // AvtivatedCheckBox.
                            j = 0;
                            foreach (var scene in collection)
                            {
                                // This test does not depend on the row, so either every row of
                                // this peripheral is checked or none is.
                                if (inOutput.info == temphearder )
                                {
                                    // Overwritten again from the matched output before it is used.
                                    newOutput.indexPeripheral = idperiph;

                                    foreach (var typeOutput in OutputPerpheral)
                                    {
                                        // The row's output Uid must equal the cleared box's Uid,
                                        // since both carry the output number.
                                        if (scene.TB_NameOutput.Uid.ToString().Equals(ckBox.Uid))
                                        {
                                            // Containment, not equality: a row whose peripheral
                                            // text includes this info still matches. Mechanical
                                            // peripherals match any row.
                                            if (scene.TB_NamePeripheral.Text.Contains(inOutput.info) ||
                                                inOutput.media.ToString() == "MECHANICAL")
                                            {
                                                newOutput.number = typeOutput.number;
                                                newOutput.name = typeOutput.name;
                                                newOutput.choiceOfModeOfUse = typeOutput.choiceOfModeOfUse;
                                                newOutput.indexPeripheral = typeOutput.indexPeripheral;
                                                newOutput.instance = typeOutput.instance;
                                                // Checked outputs are identified by output number
                                                // together with instance number, so two instances of
                                                // the same output number stay separate entries.
                                                var indexOuputCheck =
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listOuputCheck.FindIndex(
                                                            (ScenarioOutput o) =>
                                                                (o.output.number == newOutput.number) && (o.output.instance.numInstance == newOutput.instance.numInstance));

                                                // If the entry was already removed, for example by
                                                // an earlier row in this loop, the header and mode
                                                // removals below are skipped as well.
                                                if (indexOuputCheck != -1)
                                                {

                                                    var scenarioOutput =
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listOuputCheck[indexOuputCheck];

                                                    // Only outputs with a positive outputId are queued
                                                    // in listScenerioOutputToDelete; the others are just
                                                    // dropped from the checked list.
                                                    if (scenarioOutput.output.outputId > 0)
                                                    {
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listScenerioOutputToDelete.Add(scenarioOutput.output);

                                                    }
                                                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Count != 0)
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listOuputCheck.RemoveAt(indexOuputCheck);

                                                    

                                                    // List.Remove takes out only the first matching
                                                    // header text, so a header added once per checked
                                                    // output loses one entry per uncheck.
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listOutputHearderTabCheck.Remove(scene.TB_NamePeripheral.Text);
                                                    
                                                    // Called while listErgoSelected still holds this
                                                    // mode. If no checked row with this mode remains,
                                                    // the boxes of the other modes are released and both
                                                    // combo boxes are cleared.
                                                    AvtivatedCheckBox(typeOutput.choiceOfModeOfUse, j);
                                                    // Removes a single occurrence of this mode, matching
                                                    // the single output just unchecked.
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listErgoSelected.Remove(typeOutput.choiceOfModeOfUse);

                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {

                            // Rows of the advanced scene control are used, and collection is
                            // reassigned to them.
                            collection = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection;
                            foreach (var scene in collection)
                            {
                                // The peripheral shown on this row, matched on exact info text
                                // rather than on containment.
                                int idperipheral =
                                    MainWindow.listRoomController.room.peripherals.FindIndex(
                                        (Peripheral output) =>
                                            (output.info == scene.TB_NamePeripheral.Text));

                                // The row must belong to the cleared box's peripheral, unless the
                                // scanned peripheral is mechanical.
                                if ((MainWindow.listRoomController.room.peripherals[idperipheral].info == temphearder) ||
                                    inOutput.media.ToString() == "MECHANICAL")
                                {
                                    if (scene.TB_NameOutput.Uid.ToString().Equals(ckBox.Uid))
                                    {
                                        if (scene.TB_NamePeripheral.Text.Contains(inOutput.info) ||
                                            inOutput.media.ToString() == "MECHANICAL")
                                        {
                                            // Only rows whose check box is already false are
                                            // handled, which includes the row that raised this
                                            // event.
                                            if (scene.CB_CheckBox.IsChecked == false)
                                            {
                                                int indexOutput;
                                                // Mechanical outputs are looked up on
                                                // peripherals[0].peripheralId. If that finds
                                                // nothing, returnIndexOutputUiD is tried with the
                                                // Uid alone.
                                                if (inOutput.media.ToString() == "MECHANICAL")
                                                {
                                                    indexOutput = MainWindow.listRoomController.room.peripherals[idperipheral].listOutput
                                                        .FindIndex(
                                                            (Output o) =>
                                                                (o.number == scene.TB_NameOutput.Uid.ToString() &&
                                                                 o.indexPeripheral ==
                                                                 MainWindow.listRoomController.room.peripherals[0].peripheralId));
                                                    if (indexOutput == -1)
                                                    {
                                                        indexOutput = returnIndexOutputUiD(scene.TB_NameOutput.Uid.ToString());
                                                    }

                                                }

                                                else
                                                    indexOutput =
                                                        MainWindow.listRoomController.room.peripherals[idperipheral].
                                                            listOutput.FindIndex(
                                                                (Output o) =>
                                                                    (o.number == scene.TB_NameOutput.Uid.ToString() &&
                                                                     o.indexPeripheral ==
                                                                     MainWindow.listRoomController.room.
                                                                         peripherals[indexPeripheral].peripheralId));



                                                // Checked scenes are keyed by the output's index
                                                // within its peripheral plus the peripheral index
                                                // parsed from the box name.
                                                var indexOuputCheck =
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listSceneCheck.FindIndex(
                                                            (ScenarioScene sceneTemp) =>
                                                                (sceneTemp.indexOutputChoise == indexOutput &&
                                                                sceneTemp.indexPeripheral == indexPeripheral));

                                                if (indexOuputCheck != -1)
                                                {
                                                    
                                                    var scenarioScene =
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listSceneCheck[indexOuputCheck];

                                                    // As with outputs, only scenes with a positive
                                                    // sceneId are queued in listSceneToDelete.
                                                    if (scenarioScene.sceneId > 0)
                                                    {
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listSceneToDelete.Add(scenarioScene);

                                                    }

                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listSceneCheck.RemoveAt(indexOuputCheck);

                                                }

                                                    // Unlike the basic branch, the header and mode
                                                    // removals run even when no checked scene was found.
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listOutputHearderTabCheck.Remove(scene.TB_NamePeripheral.Text);

                                                // One MODESCENARIO entry is removed, and every
                                                // MODESAUXINPUT entry is removed by the loop below.
                                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listErgoSelected.Remove(MODESCENARIO);
                                                // The loop runs backwards so RemoveAt never shifts
                                                // entries not yet visited: with [A, AUX, AUX], index
                                                // 2 and then index 1 are removed, leaving [A].
                                                for (int ergo = MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                        listErgoSelected.Count - 1; ergo >= 0; ergo--)
                                                {
                                                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listErgoSelected[ergo] == MODESAUXINPUT)
                                                    {
                                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                                                            listErgoSelected.RemoveAt(ergo);
                                                    }
                                                }
                                                // The row goes back to its first state, and its
                                                // check box is hidden as well as cleared.
                                                scene.CB_State.SelectedIndex = 0;
                                                scene.CB_CheckBox.IsChecked = false;
                                                scene.CB_CheckBox.Visibility = Visibility.Hidden;
                                                // Leaves the row loop after the first handled row.
                                                // The outer peripheral loop still continues.
                                                break;
                                            }
                                        }
                                    }
                                }

                            }

                        }

                    }

                }

                // In both cases CommandChecked maps the current trigger to its code: -1 to -4
                // for special triggers, 0 for a normal peripheral.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Count == 0)
                {
                    // Both branches make the same call: the typology list is rebuilt for the
                    // trigger saved in reference, using the header and mode lists left after the
                    // removals.
                    GetErgonomie(reference, CommandChecked(reference), MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);
                }
                else
                {
                    GetErgonomie(reference, CommandChecked(reference), MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);

                }
                // The typology shown before the uncheck is restored, because GetErgonomie cleared
                // it.
                ergonomie = previousErgonomie;
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text = previousErgonomie;
                // Fallback order: empty or null text selects index 0, a missing selected item
                // selects 0, a selected item still in Items is set again, and anything else
                // selects 0.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == "" ||
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == null)
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex =
                    0;
                else if (CB_Typology.SelectedItem == null)
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex =
                    0;
                else if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Items.
                        Contains(
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                                SelectedItem.ToString()))
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                        SelectedItem =
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                            SelectedItem.ToString();
                else
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                            SelectedIndex =
                        0;
            }
            catch (Exception error)
            {
                // Removals made before an exception are not undone, so the shared lists may be
                // left partly updated.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }
        /// <summary>
        /// Maps a trigger name to its code by exact, case-sensitive comparison with the translated
        /// names: keycard -1, scheduler -2, PMS -3, external scenario -4, and 0 for anything else.
        /// This is the same chain RB_Command_Checked runs inline.
        /// </summary>
        private int CommandChecked(string reference)
        {
            // Declared outside the try so the catch can still return it, which gives 0 unless a
            // match was already made.
            var indexPeriphInput = 0;
            try
            {
                if (reference == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name)
                {
                    indexPeriphInput = -1;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
                {
                    indexPeriphInput = -2;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.pms.name)
                {
                    indexPeriphInput = -3;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
                {
                    indexPeriphInput = -4;
                }
                return indexPeriphInput;
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
                return indexPeriphInput;
            }
        }
        /// <summary>
        /// Counts the rows in collection whose Uid contains the mode text and whose check box is
        /// checked, starting from nb. Only when that total is zero does it release the other-mode
        /// boxes and clear both combo boxes. For example, nb 0 with two matching checked rows gives
        /// 2, and nothing else happens.
        /// </summary>
        private void AvtivatedCheckBox(string ergoSelected, int nb)
        {
            try
            {
                // collection must already point to the rows of the current tab;
                // CB_CheckBox_Unchecked sets it first.
                foreach (var ucSceneOutput in collection)
                {
                    // Contains is a substring test on the Uid, so any Uid that includes the mode
                    // text counts.
                    if (ucSceneOutput.Uid.Contains(ergoSelected) && ucSceneOutput.CB_CheckBox.IsChecked == true)
                        nb++;
                }

                if (nb == 0)
                {
                    // Passes listErgoSelected and collection, with true as the flag, to
                    // DesactivedCheckBoxWithNotTheSameErgo.
                    DesactivedCheckBoxWithNotTheSameErgo(MainWindow.listRoomController.menu.stepsForARoom.scenarios.
                        listErgoSelected, collection, true);
                    CB_Typology.Items.Clear();
                    CB_Location.Items.Clear();
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }
        /// <summary>
        /// Handles the choice of a trigger radio button. Its Content text is the trigger name.
        /// </summary>
        public void RB_Command_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var ckBox = sender as RadioButton;
                // Both reference and indexPeriphInput are stored on the window;
                // CB_CheckBox_Unchecked later recomputes the code from reference through
                // CommandChecked.
                this.reference = ckBox.Content.ToString();
                // Reset to 0 first, so a normal peripheral name leaves the code at 0.
                indexPeriphInput = 0;

                if (reference == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name)
                {
                    indexPeriphInput = -1;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
                {
                    indexPeriphInput = -2;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.pms.name)
                {
                    indexPeriphInput = -3;
                }
                else if (reference == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
                {
                    indexPeriphInput = -4;
                }



                // The typology list is rebuilt for the new trigger against the outputs already
                // checked.
                GetErgonomie(reference, indexPeriphInput, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);
                LA_MessNotSpacePossible.Visibility = Visibility.Hidden;

                // The same selection fallback as after an uncheck, applied to the freshly filled
                // typology list.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == "" || MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == null)
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0;
                else if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Items.
                        Contains(
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                                SelectedItem.ToString()))
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                        SelectedItem =
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                            SelectedItem.ToString();
                else
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.
                            SelectedIndex =
                        0;

                // Looks up the room peripheral whose info equals the trigger name. The info null
                // test below keeps the type check from acting on triggers that match no
                // peripheral.
                var periph = MainWindow.listRoomController.room.peripherals.Find((Peripheral p) => (p.info == reference));

                // Indicator peripherals, the four special triggers and peripherals that
                // IsACustomScenario4Flex accepts force the advanced tab and disable the basic tab.
                if ((periph.info != null && periph.type == PeripheralType.IndicatorMrDndRfid) || reference == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name || reference ==
                     MainWindow.translatorManager.translatorManagerVariables.scheduler.name || reference ==
                     MainWindow.translatorManager.translatorManagerVariables.pms.name || reference ==
                     MainWindow.translatorManager.translatorManagerVariables.externalScenario.name || CommonHelpers.IsACustomScenario4Flex(periph))
                {
                    TI_Advanced.IsSelected = true;
                    TI_Basic.IsEnabled = false;
                }
                else
                {
                    // For any other trigger the basic tab is enabled again, but the selected tab
                    // is left unchanged.
                    TI_Basic.IsEnabled = true;
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }

        }

        /// <summary>
        /// Doubles every apostrophe so the value can sit inside a single-quoted SQL literal: "ab'c"
        /// becomes "ab''c". Null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills CB_Typology for a trigger. Code -2 lists the names of active scheduler scenes, and
        /// -4 lists the non-empty external scenario names. Any other code intersects the ergonomie
        /// names from the database for the checked outputs with those for the trigger reference,
        /// then filters them by mode.
        /// </summary>
        public void GetErgonomie(string namePeriph, int indexPeriphInput, List<string> listOutputHearderTabCheck, List<string> listErgoSelected)
        {
            try
            {
                // Codes -2 and -4 read only room data and never call the database.
                if (indexPeriphInput == -2)
                {
                    CB_Typology.Items.Clear();
                    CB_Location.Items.Clear();

                    // Schedulers whose isActive is false are left out of the list.
                    foreach (var temp in MainWindow.listRoomController.room.schedulers)
                    {
                        if (temp.isActive)
                        {
                            CB_Typology.Items.Add(temp.sceneName);
                        }
                    }

                }
                else if (indexPeriphInput == -4)
                {
                    CB_Typology.Items.Clear();
                    CB_Location.Items.Clear();
                    // Each of the five external scenario names is added only when it is not the
                    // empty string.
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != "")
                    {
                        CB_Typology.Items.Add(MainWindow.listRoomController.room.externalScenario.scenarioName1);
                    }
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != "")
                    {
                        CB_Typology.Items.Add(MainWindow.listRoomController.room.externalScenario.scenarioName2);
                    }
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != "")
                    {
                        CB_Typology.Items.Add(MainWindow.listRoomController.room.externalScenario.scenarioName3);
                    }
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != "")
                    {
                        CB_Typology.Items.Add(MainWindow.listRoomController.room.externalScenario.scenarioName4);
                    }
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != "")
                    {
                        CB_Typology.Items.Add(MainWindow.listRoomController.room.externalScenario.scenarioName5);
                    }
                }
                else
                {

                    // A name is kept only if it appears exactly this many times, once per checked
                    // header.
                    int sizeHearder = listOutputHearderTabCheck.Count;
                    var namePeriphTemp = "";
                    var peripheralInput = "";
                    var j = 0;

                    // The working lists are cleared on each call so results from an earlier
                    // trigger do not build up.
                    listErgonomieOutputTemp.Clear();
                    listErgonomieOutputTemps = "";
                    listErgonomieOutput.Clear();
                    CB_Typology.Items.Clear();
                    CB_Location.Items.Clear();

                    // Actuator takes precedence; otherwise the first selected mode is used. With
                    // an empty list, ergoSelected keeps the value the field already had.
                    if (listErgoSelected.Contains(ModeOfUse.Actuator.ToString()))
                        ergoSelected = ModeOfUse.Actuator.ToString();
                    else if (listErgoSelected.Count >= 1)
                        ergoSelected = listErgoSelected[0].ToString();

                    var peripheral = MainWindow.listRoomController.room.peripherals.Find((Peripheral p) => (p.info == namePeriph));
                    // namePeriph is normally the info of a room peripheral. Keycard and PMS
                    // triggers have none: Peripheral is a struct, so Find returns a default one
                    // (reference null, type Command) and nothing throws here.
                    var referencePeriphInput = peripheral.reference;

                    // In scenario mode the query depends only on the mode, not on the header, so
                    // each name is repeated once per header and passes the count test below.
                    if (ergoSelected == MODESCENARIO)
                    {
                        // An indicator trigger swaps the mode text for "IndicatorMrDndRfid" before
                        // querying.
                        if (peripheral.type == PeripheralType.IndicatorMrDndRfid)
                        {
                            ergoSelected = "IndicatorMrDndRfid";
                        }
                        foreach (var s in listOutputHearderTabCheck)
                        {
                            readerErgonomieOutput = MainWindow.bddProducts.Command("Select ergonomie_Nom From ergonomie_fonctionnelle WHERE ergonomie_TypeOf ='" + EscapeSqlValue(ergoSelected) + "'");
                            if (readerErgonomieOutput.HasRows)
                            {
                                while (readerErgonomieOutput.Read())
                                {
                                    // Besides the list, a space-separated string of the same names
                                    // is built in listErgonomieOutputTemps.
                                    listErgonomieOutputTemps = listErgonomieOutputTemps + " " +
                                                               readerErgonomieOutput["ergonomie_Nom"];
                                    listErgonomieOutputTemp.Add(readerErgonomieOutput["ergonomie_Nom"].ToString());
                                }
                            }

                        }
                    }
                    else if (ergoSelected != "")
                    {
                        // For each checked header, the reference of the peripheral with that info
                        // is looked up. If none matches, namePeriphTemp keeps the previous
                        // header's reference, or "" for the first header.
                        foreach (var s in listOutputHearderTabCheck)
                        {

                            foreach (var peripheralTemp in MainWindow.listRoomController.room.peripherals)
                            {
                                if (peripheralTemp.info.Equals(s))
                                {
                                    namePeriphTemp = peripheralTemp.reference;
                                    j++;
                                }
                            }
                            // The mode is matched with LIKE '%mode%', so any ergonomie type
                            // containing the mode text counts.
                            readerErgonomieOutput = MainWindow.bddProducts.Command("Select e.ergonomie_Nom From reference_has_ergonomie as rhe LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = rhe.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = rhe.reference_Id WHERE reference_Ref='" + EscapeSqlValue(namePeriphTemp) + "' AND ergonomie_TypeOf Like'%" + EscapeSqlValue(ergoSelected) + "%'");
                            if (readerErgonomieOutput.HasRows)
                            {

                                while (readerErgonomieOutput.Read())
                                {
                                    listErgonomieOutputTemps = listErgonomieOutputTemps + " " +
                                                               readerErgonomieOutput["ergonomie_Nom"];
                                    listErgonomieOutputTemp.Add(readerErgonomieOutput["ergonomie_Nom"].ToString());
                                }
                            }


                        }
                    }
                    // With no mode selected, the typology list stays empty.
                    if (ergoSelected != "")
                    {
                        foreach (var s in listErgonomieOutputTemp)

                        {
                            // With two checked headers, a name returned for both appears twice and
                            // is kept. The foreach adds it once per occurrence, so
                            // listErgonomieOutput can hold duplicates; it is only used for
                            // Contains below.
                            if (listErgonomieOutputTemp.FindAll((string sc) => sc == s).Count == sizeHearder)
                            {
                                listErgonomieOutput.Add(s);
                            }
                        }
                        // For the trigger peripheral, its reference goes through
                        // TranslateMechanical, and the returned text becomes the reference for the
                        // input query.
                        foreach (var periph in MainWindow.listRoomController.room.peripherals)
                        {
                            if (periph.info.Equals(namePeriph))
                            {

                                var temp = "";
                                MainWindow.translatorManager.TranslateMechanical(out temp, referencePeriphInput);
                                peripheralInput = temp;
                            }
                        }

                        // Keycard and PMS triggers have no room peripheral, so fixed reference
                        // strings are used instead.
                        if (indexPeriphInput == -1)
                        {
                            peripheralInput = "Virtual keycard";
                        }
                        if (indexPeriphInput == -3)
                        {
                            peripheralInput = "PMS";
                        }
                        // Reads the ergonomie names tied to the trigger reference, matched exactly
                        // on reference_Ref.
                        readerErgonomieInput = MainWindow.bddProducts.Command("Select e.ergonomie_Nom From reference_has_ergonomie as rhe LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = rhe.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = rhe.reference_Id WHERE reference_Ref='" +
                                                                    EscapeSqlValue(peripheralInput) + "'");
                        if (readerErgonomieInput.HasRows)
                        {
                            while (readerErgonomieInput.Read())
                            {
                                // Only names also valid for every checked output are considered.
                                if (listErgonomieOutput.Contains(readerErgonomieInput["ergonomie_Nom"].ToString()))
                                {
                                    // Outside scenario mode, ACTION names, timed insert/remove
                                    // events, start and end events, the delayed and timed lighting
                                    // names and Relinquish are excluded.
                                    if (ergoSelected != MODESCENARIO)
                                    {
                                        if (!readerErgonomieInput["ergonomie_Nom"].ToString().Contains("ACTION") && 
                                            !readerErgonomieInput["ergonomie_Nom"].ToString().Contains("RemoveAfterTime Event") &&
                                            !readerErgonomieInput["ergonomie_Nom"].ToString().Contains("InsertAfterTime Event") &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "End Event" &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "Start Event" &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "Allumage retardé" &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "Extension retardé" &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "Allumage temporisé" &&
                                            readerErgonomieInput["ergonomie_Nom"].ToString() != "Relinquish")
                                        {
                                            // A sensor with exactly one object drops the combined
                                            // luminosity entry.
                                            if (peripheral.type == PeripheralType.Sensor && peripheral.listObjectObi.Count == 1)
                                            {
                                                if (readerErgonomieInput["ergonomie_Nom"].ToString() != "Min Luminosity Level/Max Luminosity Level")
                                                {
                                                    // Names for which CB_TypologyTranslate returns an
                                                    // empty string are not listed.
                                                    var tempErgo = CB_TypologyTranslate(readerErgonomieInput["ergonomie_Nom"].ToString());
                                                    if (tempErgo != "")
                                                         CB_Typology.Items.Add(tempErgo);

                                                }
                                                                
                                            }
                                            else
                                            {
                                                var tempErgo = CB_TypologyTranslate(readerErgonomieInput["ergonomie_Nom"].ToString());
                                                if (tempErgo != "")
                                                    CB_Typology.Items.Add(tempErgo);
                                            } 
                                        }
                                    }
                                    else
                                    {
                                        // In scenario mode the list keeps ACTION names, Event
                                        // names other than the combined Start/End and
                                        // Insert/Remove ones, and the fixed DND, MR, level and
                                        // check-in/out names.
                                        if (readerErgonomieInput["ergonomie_Nom"].ToString().Contains("ACTION") ||
                                            (readerErgonomieInput["ergonomie_Nom"].ToString().Contains("Event") &&
                                            !readerErgonomieInput["ergonomie_Nom"].ToString().Contains("Start/End Event") &&
                                            !readerErgonomieInput["ergonomie_Nom"].ToString().Contains("Insert/Remove Event")) ||

                                            (readerErgonomieInput["ergonomie_Nom"].ToString() == "DND" ||
                                             readerErgonomieInput["ergonomie_Nom"].ToString() == "MR" ||



                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Min Luminosity Level" ||
                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Max Luminosity Level" ||
                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Min Temperature Level" ||
                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Max Temperature Level" ||
                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Check in" ||
                                            readerErgonomieInput["ergonomie_Nom"].ToString() == "Check out"))
                                        {
                                            // For a sensor with exactly one object, both separate
                                            // luminosity levels are dropped as well.
                                            if (peripheral.type == PeripheralType.Sensor && peripheral.listObjectObi.Count == 1)
                                            {
                                                if (readerErgonomieInput["ergonomie_Nom"].ToString() != "Min Luminosity Level" && readerErgonomieInput["ergonomie_Nom"].ToString() != "Max Luminosity Level")
                                                {
                                                    var tempErgo = CB_TypologyTranslate(readerErgonomieInput["ergonomie_Nom"].ToString());
                                                    if (tempErgo != "")
                                                        CB_Typology.Items.Add(tempErgo);
                                                }
                                            }
                                            else
                                            {
                                                var tempErgo = CB_TypologyTranslate(readerErgonomieInput["ergonomie_Nom"].ToString());
                                                if (tempErgo != "")
                                                    CB_Typology.Items.Add(tempErgo);
                                            }


                                        }
                                    }



                                }
                            }

                        }
                    }

                }

            }
            catch (Exception error)
            {
                // Logged at low priority. The combo boxes may be left cleared or only partly
                // filled.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

    }
}
