/*
 * Fills the CB_Location combo box with the button positions still free for a scenario being added,
 * based on the chosen ergonomy and on the source that triggers it. buildingPosition clears the
 * combo box and collects the source's inputs as Instance objects: a room-level object for indices
 * -1 to -4, or the peripheral's own input list otherwise. It then passes them to one position
 * method, chosen by comparing the ergonomy text with translated names. Each position method walks
 * those inputs and maps the input name, the input count and the device kind to a location key. It
 * builds an entry through GetUserControlListBoxLocationScenario and appends it to CB_Location;
 * exceptions at each level are logged at low priority instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool.Windows.Configuration;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC;
using System.Linq;
using System.Xml.XPath;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Microsoft.Win32;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        /// <summary>
        /// The reference finds the peripheral through its info field, and it also drives the
        /// scheduler and external-scenario fallbacks at the end of the chain. indexPeriph values
        /// -1, -2, -3 and -4 choose a room-level source instead of the peripheral's inputs, and
        /// ergonomie chooses the position method. When ergonomie is null or empty, nothing runs and
        /// CB_Location keeps its earlier items.
        /// </summary>
        public void buildingPosition(string reference, int indexPeriph, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
        {
            //Affectation de la variable de sortie
            itemSelected = new UC_ListBoxLocationScenario();

            // Any exception below is logged by the catch and never rethrown. For example, when no
            // scheduler's sceneName equals ergonomie, FindIndex gives -1, the schedulers indexer
            // throws, and CB_Location stays cleared.
            try
            {
                // A null ergonomie fails the second test, so both null and "" skip the whole
                // rebuild.
                if ((ergonomie != "") && (ergonomie != null))
                {
                    // The list is emptied before the position methods run because they only append
                    // with Items.Add; without this, entries from an earlier ergonomy would pile
                    // up.
                    if (CB_Location.Items.Count != 0)
                    {
                        CB_Location.Items.Clear();
                    }
                    // The view is refreshed even when nothing was cleared, so the combo box shows
                    // the current Items collection before new entries arrive.
                    CB_Location.Items.Refresh();

                    // Find returns the first peripheral whose info equals reference, or null when
                    // none matches. For the negative indices the peripheral is not used to build
                    // the inputs, but it is still passed on to the position methods.
                    Peripheral peripheral = MainWindow.listRoomController.room.peripherals.Find(p => p.info == reference);

                    // This fresh list is only kept for the negative indices, which each add
                    // exactly one Instance to it; for a real peripheral it is replaced by the
                    // peripheral's own list.
                    List<Instance> listInstance = new List<Instance>();

                    // The negative indices are sentinels for sources that are not peripherals: -1
                    // the virtual keycard, -3 the pms object, -2 a scheduler, -4 the external
                    // scenario. Any other value, including 0 and above, goes to the peripheral
                    // branch.
                    if (indexPeriph == -1)
                    {
                        listInstance.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);
                    }
                    else if (indexPeriph == -3)
                    {
                        listInstance.Add(MainWindow.listRoomController.room.pms.instance);
                    }
                    else if (indexPeriph == -2)
                    {
                        // For a scheduler the ergonomie argument holds a scene name, not an
                        // ergonomy, and it is matched against sceneName to choose which
                        // scheduler's instance is used.
                        int indexScheduler = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
                        listInstance.Add(MainWindow.listRoomController.room.schedulers[indexScheduler].instance);
                    }
                    else if (indexPeriph == -4)
                    {
                        listInstance.Add(MainWindow.listRoomController.room.externalScenario.instance);
                    }
                    else
                    {
                        // The peripheral's list object itself is used here, so the position
                        // methods read the same list the peripheral holds, and its Count decides
                        // which location keys are produced.
                        listInstance = peripheral.listinput;
                    }
                    #region Scenario One ON/OFF
                    // The branches below are tested in order and only the first match runs. The
                    // ergonomy tests come before the two tests on reference, so the scheduler and
                    // external-scenario branches are reached only when ergonomie matches none of
                    // the translated names above them.
                    if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEvent.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Event.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name) ||
                       (ergonomie == MainWindow.translatorManager.translatorManagerVariables.doorEvent.name)
                       )
                    {
                        // These single-button ergonomies, including the room events in the list,
                        // all share the one-button position rules.
                        this.GetPositionForErgoOnOffOneBtn(peripheral, listInstance, out itemSelected);
                    }

                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name)
                    {
                        this.GetPositionForErgoActionRGS(peripheral, listInstance, out itemSelected);
                    }

                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name)
                    {
                        this.GetPositionForErgoActionNoRGS(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    #region  Scenario Two ON/OFF + Dimming ou Scenario Two Up/Down/Stop ou Scenario 1 8 Btn ou Scenario 2 Double

                    else if ((ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff2Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStop.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop2Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop2Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop2Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop2Btn.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimStop.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStopSlat.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatStop.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortConfort2.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Eco.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEco.name)
                        )
                    {
                        // These two-button ergonomies, covering on/off, dimming, up/down/stop,
                        // slat and comfort/eco pairs, share a single position method.
                        this.GetPositionForErgoOnOffTwoBtn(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    #region Scenario Short
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.presence.name))
                    {
                        // The short-push method also receives ergonomie, so it can tell apart the
                        // several event names that reach this branch.
                        this.GetPositionForErgoActionShortPush(peripheral, listInstance, ergonomie, out itemSelected);
                    }
                    #endregion

                    #region Scenario Long
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.absence.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enableDisable.name)
                        )
                    {
                        // Long push and release read peripheral.media here, so these two branches
                        // need a peripheral that was actually found.
                        this.GetPositionForErgoActionLongPush(peripheral, listInstance, peripheral.media, ergonomie, out itemSelected);
                    }
                    #endregion

                    #region Scenario Release
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name)
                        )
                    {
                        this.GetPositionForErgoActionRelease(peripheral, listInstance, peripheral.media, ergonomie, out itemSelected);
                    }
                    #endregion

                    #region Insert Event
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name)
                    {
                        // Insert, remove, insert/remove and start/end events only need the input
                        // list; no peripheral is passed to them.
                        this.GetPositionForErgoInsertEvent(listInstance, out itemSelected);
                    }
                    #endregion

                    #region Remove Event
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name)
                    {
                        this.GetPositionForErgoRemoveEvent(listInstance, out itemSelected);
                    }
                    #endregion

                    #region Insert/Remove Event
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name)
                    {
                        this.GetPositionForErgoInsertRemoveEvent(listInstance, out itemSelected);
                    }
                    #endregion

                    #region Start/End Event
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
                    {
                        this.GetPositionForErgoStartEndEvent(listInstance, out itemSelected);
                    }
                    #endregion

                    #region Scenario MinLum + MaxLum
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name)
                        )
                    {
                        // The luminosity and temperature min/max pair share one method, which
                        // likewise only takes the inputs.
                        this.GetPositionForErgoMinMaxLevelLuminosity(listInstance, out itemSelected);
                    }
                    #endregion

                    #region Scenario Command Read 1
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name)  
                        )
                    {
                        // Toggle 1 covers the minimum-level and check-in ergonomies, and Toggle 2
                        // below covers their maximum-level and check-out counterparts.
                        this.GetPositionForErgoActionToggle1(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    #region Scenario Command Read 0
                    else if (
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name) ||
                        (ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name)
                        )
                    {
                        this.GetPositionForErgoActionToggle2(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    #region Scheduler Event

                    else if (reference == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
                    {
                        this.GetPositionForErgoOnOffOneBtn(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    #region external scenario Event

                    else if (reference == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
                    {
                        this.GetPositionForErgoExternalScenario(peripheral, listInstance, out itemSelected);
                    }
                    #endregion

                    // GetPositionForErgoExternalScenario and GetPositionForErgoActionToggle2 leave
                    // itemSelected as a fresh control whose Name is WPF's default empty string, so
                    // after them the first entry of CB_Location is selected.
                    if (itemSelected.Name == "")
                    {
                        CB_Location.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with low priority and the general error code; the caller gets
                // no signal other than the out value and whatever CB_Location holds at that point.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #region external Scenario
        /// <summary>
        /// Offers at most one location, "Btn1", for each input named "1A". Five conditions each
        /// pair one occupancy flag with one of the external scenario's names, scenarioName1 to
        /// scenarioName5, compared with the text of the selected CB_Typology item. For example, if
        /// the selected typology equals scenarioName2 and the 1A input is not occupied for a long
        /// push, "Btn1" is listed. CB_Typology needs a selected item, because ToString is called on
        /// it. The input parameter is not read.
        /// </summary>
        private void GetPositionForErgoExternalScenario(Peripheral input, List<Instance> listInstance, out UC_ListBoxLocationScenario itemSelected)
        {
            // Only a fresh control is ever assigned here, so the caller always falls back to
            // selecting the first entry.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                //Boutons
                foreach (Instance inst in listInstance)
                {
                    // A new, unnamed control is created for each input, so an input that meets no
                    // condition leaves an empty Name and is skipped below.
                    UC_ListBoxLocationScenario itemLstBx = new UC_ListBoxLocationScenario();
                    // The five tests are separate ifs, not else-ifs, so more than one can match;
                    // each match recomputes the same "Btn1" entry into itemLstBx, and only one
                    // item is added per input.
                    if ((inst.name == "1A") &&
                        (inst.isOccupiedShort == false) &&
                        (CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName1))
                    {
                        this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                    }
                    if ((inst.name == "1A") &&
                        (inst.isOccupiedLong == false) &&
                        (CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName2))
                    {
                        this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                    }
                    if ((inst.name == "1A") &&
                        (inst.isOccupiedRelease == false) &&
                        (CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName3))
                    {
                        this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                    }
                    if ((inst.name == "1A") &&
                        (inst.isOccupiedToggle1 == false) &&
                        (CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName4))
                    {
                        this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                    }
                    if ((inst.name == "1A") &&
                        (inst.isOccupiedToggle2 == false) &&
                        (CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName5))
                    {
                        this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                    }

                    // Only entries that received a name are added, which keeps inputs without a
                    // free position out of the list.
                    if (itemLstBx.Name != "")
                    {
                        CB_Location.Items.Add(itemLstBx);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions end the loop early, so entries added before the failure stay in
                // CB_Location.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion external Scenario

        #region Action Toggle 2
        /// <summary>
        /// Lists every input whose toggle-2 slot is free, mapping each input name to an image
        /// location key. The name sets decide which keys apply: 1A to 3B for paired button layouts,
        /// and 1 to 8 for numbered panels. The input count, and for numbered inputs the device
        /// checks in CommonHelpers, choose the key. input is the peripheral, used only for those
        /// checks and for its reference; listinput is the list built by buildingPosition.
        /// </summary>
        private void GetPositionForErgoActionToggle2(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // This method never replaces itemSelected, so the caller ends up selecting the first
            // location.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                //Boutons
                foreach (Instance inst in listinput)
                {
                    // Starts unnamed. An input that matches none of the rules below, such as a
                    // numbered input on a 7-input device, keeps the empty Name and is not added.
                    UC_ListBoxLocationScenario itemLstBx = new UC_ListBoxLocationScenario();
                    // The name tests are separate ifs, but an input has one name, so at most one
                    // block sets itemLstBx. The key depends on the count: 1 gives "Btn1", 6 gives
                    // "BtnHD6S", 2 gives "BtnG", and any other count gives "BtnHG".
                    if ((inst.name == "1A") && (inst.isOccupiedToggle2 == false))
                    {
                        if (listinput.Count == 1)
                        {
                            this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                        }
                        else if (listinput.Count == 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHD6S", out itemLstBx);
                        }
                        else if (listinput.Count == 2)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnG", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHG", out itemLstBx);
                        }

                    }
                    // Worked cases for 1B. A list of 2 that does not start with 1A gives "BtnG". A
                    // list of 2 starting with 1A falls through to "BtnBG". A list of 6 gives
                    // "BtnBD6S", a list of 3 gives "BtnD6S", and a list of 4 gives "BtnBG".
                    if ((inst.name == "1B") && (inst.isOccupiedToggle2 == false))
                    {
                        if (listinput.Count == 1)
                        {
                            this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                        }
                        else if ((listinput.Count == 2) && (listinput[0].name != "1A"))
                        {
                            this.GetUserControlListBoxLocationScenario("BtnG", out itemLstBx);
                        }
                        else if (listinput.Count == 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBD6S", out itemLstBx);
                        }
                        else if (listinput.Count == 3)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnD6S", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBG", out itemLstBx);
                        }

                    }
                    // For 2A: 6 inputs give "BtnHM6S", 2 inputs give "BtnD", and any other count,
                    // for example 3 or 4, gives "BtnHD".
                    if ((inst.name == "2A") && (inst.isOccupiedToggle2 == false))
                    {
                        if (listinput.Count == 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHM6S", out itemLstBx);
                        }
                        else if (listinput.Count == 2)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnD", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHD", out itemLstBx);
                        }

                    }
                    // For 2B: 6 inputs give "BtnBM6S", 2 give "BtnD", 3 give "BtnM6S", and any
                    // other count gives "BtnBD". In a 2-input list, 2A and 2B map to the same key.
                    if ((inst.name == "2B") && (inst.isOccupiedToggle2 == false))
                    {
                        if (listinput.Count == 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBM6S", out itemLstBx);
                        }
                        else if (listinput.Count == 2)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnD", out itemLstBx);
                        }
                        else if (listinput.Count == 3)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnM6S", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBD", out itemLstBx);
                        }
                    }
                    // 3A ignores the input count and always maps to "BtnHG6S".
                    if ((inst.name == "3A") && (inst.isOccupiedToggle2 == false))
                    {
                        this.GetUserControlListBoxLocationScenario("BtnHG6S", out itemLstBx);
                    }
                    // 3B gives "BtnG6S" in a 3-input list and "BtnBG6S" otherwise; with 3A this
                    // completes the 6-input layout of 1A to 3B.
                    if ((inst.name == "3B") && (inst.isOccupiedToggle2 == false))
                    {
                        if (listinput.Count == 3)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnG6S", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBG6S", out itemLstBx);
                        }
                    }
                    // Numbered inputs run through an ordered chain, and the first true test wins.
                    // The bedside-panel checks come before the plain count tests, so a 4-input
                    // custom bedside panel gets "BtnFlexBSP4x1" rather than the "Flex Touch 4"
                    // mapping. Counts of 7 or more than 8 match nothing, so input 1 is then not
                    // listed.
                    if ((inst.name == "1") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelStd(input)) // Flex BSP 5 inputs std device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemLstBx);
                        }
                        else if ((listinput.Count == 4) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 4 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out itemLstBx);
                        }
                        else if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 5 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemLstBx);
                        }
                        else if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out itemLstBx);
                        }
                        else if ((listinput.Count == 1) && CommonHelpers.IsAFlexTouchPlateSingleScene(input)) // Flex Touch Single Scene : On/Off 1 Btn
                        {
                            // Only input "1" has this single-scene touch plate case; a 1-input
                            // device that fails the check falls to the count below 6 and gets
                            // "BtnHG".
                            this.GetUserControlListBoxLocationScenario("Btn1", out itemLstBx);
                        }
                        else if (listinput.Count == 4) // Flex Touch 4
                        {
                            // A 4-input device that is not a custom bedside panel gets its key
                            // from MapImagesStdDevice2FlexCust4Touch, given "BtnHG" as the key of
                            // the standard layout.
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out itemLstBx);
                        }
                        else if (listinput.Count < 6)
                        {
                            // Covers the counts 1, 2, 3 and 5 that no earlier test took, as well
                            // as 0, although an empty list never enters the loop.
                            this.GetUserControlListBoxLocationScenario("BtnHG", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            // A 6-input device that is not a custom bedside panel gets its key
                            // from MapImagesStdDevice2Flex6Touch, given "BtnHD6S" as the standard
                            // key.
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            // 8-input devices use the "8SV" key set for these three references and
                            // the "8S" set for every other 8-input device; inputs 1 to 8 each pick
                            // one key from the chosen set.
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {

                                this.GetUserControlListBoxLocationScenario("BtnHG8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHD8S", out itemLstBx);
                            }
                        }
                    }
                    // Input 2 follows the same ordered chain as input 1, without the single-scene
                    // case. For example, a 5-input standard bedside panel gives "BtnFlexBSP5x2",
                    // and any other 5-input device gives "BtnBG".
                    if ((inst.name == "2") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelStd(input)) // Flex BSP 5 inputs std device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemLstBx);
                        }
                        else if ((listinput.Count == 4) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 4 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out itemLstBx);
                        }
                        else if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 5 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemLstBx);
                        }
                        else if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out itemLstBx);
                        }
                        else if (listinput.Count == 4) // Flex Touch 4
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out itemLstBx);
                        }
                        else if (listinput.Count < 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBG", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            // For 8 inputs, input 2 gives "BtnHD8SV" on the three listed
                            // references and "BtnBD8S" on others.
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHD8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnBD8S", out itemLstBx);
                            }
                        }
                    }
                    // Input 3 uses the same chain with "BtnHD" as its base key, "BtnHM6S" as the
                    // 6-input standard key and "BtnHMG8SV"/"BtnHMD8S" for 8 inputs.
                    if ((inst.name == "3") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelStd(input)) // Flex BSP 5 inputs std device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemLstBx);
                        }
                        else if ((listinput.Count == 4) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 4 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out itemLstBx);
                        }
                        else if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 5 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemLstBx);
                        }
                        else if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out itemLstBx);
                        }
                        else if (listinput.Count == 4) // Flex Touch 4
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out itemLstBx);
                        }
                        else if (listinput.Count < 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHD", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHMG8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHMD8S", out itemLstBx);
                            }
                        }
                    }
                    // Input 4 uses the same chain with "BtnBD" as its base key, "BtnBM6S" for 6
                    // inputs and "BtnHMD8SV"/"BtnBMD8S" for 8 inputs.
                    if ((inst.name == "4") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelStd(input)) // Flex BSP 5 inputs std device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemLstBx);
                        }
                        else if ((listinput.Count == 4) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 4 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out itemLstBx);
                        }
                        else if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 5 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemLstBx);
                        }
                        else if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out itemLstBx);
                        }
                        else if (listinput.Count == 4) // Flex Touch 4
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out itemLstBx);
                        }
                        else if (listinput.Count < 6)
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBD", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHMD8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnBMD8S", out itemLstBx);
                            }
                        }
                    }
                    // Input 5 has no 4-input or "count below 6" case, so on a 5-input device that
                    // is neither kind of bedside panel it gets no key and is not listed.
                    if ((inst.name == "5") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelStd(input)) // Flex BSP 5 inputs std device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemLstBx);
                        }
                        else if ((listinput.Count == 5) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 5 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemLstBx);
                        }
                        else if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {
                                this.GetUserControlListBoxLocationScenario("BtnBMG8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnHMG8S", out itemLstBx);
                            }
                        }
                    }
                    // Input 6 only gets a key on 6- or 8-input devices; with 6 inputs the custom
                    // bedside panel test comes before the touch mapping.
                    if ((inst.name == "6") && (inst.isOccupiedToggle2 == false))
                    {
                        if ((listinput.Count == 6) && CommonHelpers.IsAFlexBedsidePanelCust(input)) // Flex BSP 6 inputs custom device
                        {
                            this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out itemLstBx);
                        }
                        else if (listinput.Count == 6) // Flex Touch 6
                        {
                            this.GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out itemLstBx);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                            {
                                this.GetUserControlListBoxLocationScenario("BtnBMD8SV", out itemLstBx);
                            }
                            else
                            {
                                this.GetUserControlListBoxLocationScenario("BtnBMG8S", out itemLstBx);
                            }
                        }
                    }
                    // Inputs 7 and 8 skip the count test and choose between the two 8-input key
                    // sets by reference alone, so they get a key on any device that has inputs
                    // with these names.
                    if ((inst.name == "7") && (inst.isOccupiedToggle2 == false))
                    {
                        if (((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652")))  //1-gang switch panel
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBG8SV", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnHG8S", out itemLstBx);
                        }
                    }
                    if ((inst.name == "8") && (inst.isOccupiedToggle2 == false))
                    {
                        if (((input.reference == "067592") || (input.reference == "H4652")|| (input.reference == "LN4652")))  //1-gang switch panel
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBD8SV", out itemLstBx);
                        }
                        else
                        {
                            this.GetUserControlListBoxLocationScenario("BtnBG8S", out itemLstBx);
                        }
                    }

                    // A non-empty Name means a rule above produced a location key, so the entry is
                    // shown; otherwise the input is silently left out.
                    if (itemLstBx.Name != "")
                    {
                        CB_Location.Items.Add(itemLstBx);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops the loop, but entries already added to CB_Location stay in
                // place.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
    }
}
