/*
 * Turns the fixed typology labels used by the add-scenario window into the text of the active
 * translation set, and handles the window's Cancel button. CB_TypologyTranslate reads each
 * translated name from MainWindow.translatorManager.translatorManagerVariables. Any label it does
 * not know is returned unchanged, so an unmatched label is still displayed. BT_Cancel_Click works
 * out which scenario the window belongs to from the window's Name. It then hands that scenario's
 * peripheral index, input instance and ergonomics to UpdateInstanceInOccuped, reloads the room's
 * scenario list and closes. Both methods log any exception through App.managedError at low
 * priority and do not rethrow it.
 */
using System;
using System.Windows;
namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        /// <summary>
        /// THIS METHOD PERMITS TRANSLATE CB TYPO
        /// </summary>
        public string CB_TypologyTranslate(string ergonomie)
        {
            // Starts empty so that an exception thrown while reading a translation entry makes the
            // method return "" rather than the untranslated label; for example, a null
            // translatorManagerVariables gives "" after the error is logged.
            string nameProfileTranslate = "";
            // The try covers every lookup, because each case dereferences
            // MainWindow.translatorManager, its variables object and one named entry, and any of
            // these can throw.
            try
            {
                // A C# string switch compares ordinally and case-sensitively, so a label must
                // match a case exactly, spaces and accents included; "on/off 1 bouton" matches no
                // case and goes to default. A null ergonomie also matches no case and is returned
                // as null.
                switch (ergonomie)
                {
                    // Each case reads only the name field of its entry, so the result depends on
                    // whichever language translatorManagerVariables holds at the moment of the
                    // call; the same label can give different text after the language changes.
                    case "ON/OFF 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name;
                        break;
                    case "ON/OFF 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onOff2Btn.name;
                        break;
                    case "ACTION Short push":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name;
                        break;
                    case "UP/DOWN/STOP":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.upDownStop.name;
                        break;
                    case "ON/OFF/DIM":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onOffDim.name;
                        break;
                    case "ACTION Long push":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name;
                        break;
                    case "ACTION Release":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionRelease.name;
                        break;
                    case "Start Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name;
                        break;
                    case "End Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name;
                        break;
                    case "InsertAfterTime Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name;
                        break;
                    case "RemoveAfterTime Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name;
                        break;
                    case "Insert/Remove Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name;
                        break;
                    case "Start/End Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name;
                        break;
                    // The 1 Bouton and 2 Boutons labels for the same action map to separate
                    // entries, such as dndStop1Btn and dndStop2Btn, so each label is translated on
                    // its own.
                    case "DND/STOP 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name;
                        break;
                    case "MR/STOP 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name;
                        break;
                    case "DND/STOP 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dndStop2Btn.name;
                        break;
                    case "MR/STOP 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.mrStop2Btn.name;
                        break;
                    case "DOWN/STOP 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.downStop2Btn.name;
                        break;
                    case "DOWN/STOP 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name;
                        break;
                    case "UP/STOP 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.upStop2Btn.name;
                        break;
                    case "UP/STOP 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name;
                        break;
                    case "DIM+/DIM-/STOP":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dimStop.name;
                        break;
                    case "UP/DOWN/STOP/SLAT":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.upDownStopSlat.name;
                        break;
                    case "SLAT+/SLAT-/STOP":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.slatStop.name;
                        break;
                    case "ON/OFF/DIM 1 Bouton":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name;
                        break;
                    // This label reads the onOffDim entry, the same one used for the plain
                    // "ON/OFF/DIM" label, so both labels produce the same translated text.
                    case "ON/OFF/DIM 2 Boutons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onOffDim.name;
                        break;
                    case "ACTION Toggle 1":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name;
                        break;
                    case "ACTION Toggle 2":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name;
                        break;
                    // These labels are in French in the source list and are matched as written,
                    // accent included; "Allumage temporise" without the accent matches no case and
                    // is returned unchanged.
                    case "Allumage temporisé":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.timeOn.name;
                        break;
                    case "Allumage retardé":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.delayedOn.name;
                        break;
                    case "Extension retardé":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.delayedOff.name;
                        break;
                    case "Relinquish":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.relinquish.name;
                        break;
                    case "Enable":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.enable.name;
                        break;
                    case "Disable":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.disable.name;
                        break;
                    case "Enable + OFF":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.enableOff.name;
                        break;
                    case "Enable + ON":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.enableOn.name;
                        break;
                    case "OFF + Disable":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.offDisable.name;
                        break;
                    // The label has no space between "+" and "Disable", unlike "OFF + Disable",
                    // and the match is exact; "ON + Disable" with a space matches no case and
                    // comes back untranslated.
                    case "ON +Disable":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.onDisable.name;
                        break;
                    // The "MR" part of these labels maps to entries spelled with "mur", such as
                    // dndMurEvent and murEvent. The plain "MR" label maps to mr.
                    case "DND/MR Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name;
                        break;
                    case "DND Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dndEvent.name;
                        break;
                    case "MR Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.murEvent.name;
                        break;
                    // The short labels "DND" and "MR" are separate cases from "DND Event" and "MR
                    // Event". Since each case matches only the whole string, a longer label never
                    // falls into a shorter one.
                    case "DND":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.dnd.name;
                        break;
                    case "MR":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.mr.name;
                        break;
                    case "RGS Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name;
                        break;
                    case "RGS Release Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name;
                        break;
                    case "Confort Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confortEvent.name;
                        break;
                    case "Confort-2 Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confort2Event.name;
                        break;
                    case "Eco Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name;
                        break;
                    case "Confort/Confort-2":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confortConfort2.name;
                        break;
                    case "Confort/Eco":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confortEco.name;
                        break;

                    case "Confort-2/Eco":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confort2Eco.name;
                        break;

                    case "Confort":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confort.name;
                        break;

                    case "Confort-2":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.confort2.name;
                        break;

                    case "Eco":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.eco.name;
                        break;

                    case "Protection":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.protection.name;
                        break;

                    case "OFF":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.off.name;
                        break;

                    case "Welcome Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name;
                        break;

                    case "Open door Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name;
                        break;

                    case "Goodbye Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name;
                        break;

                    case "Presence":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.presence.name;
                        break;

                    case "Absence":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.absence.name;
                        break;

                    case "Presence/Absence":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.presenceAbsence.name;
                        break;

                    case "Door Event":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.doorEvent.name;
                        break;

                    // Combined labels joined with "/" have their own entries, such as
                    // minLuminosityLevelMaxLuminosityLevel, and are not built from the two
                    // single-level translations.
                    case "Min Luminosity Level/Max Luminosity Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name;
                        break;

                    case "Min Luminosity Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name;
                        break;

                    case "Max Luminosity Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name;
                        break;

                    case "Min Temperature Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name;
                        break;

                    case "Max Temperature Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name;
                        break;

                    case "Min Temperature Level/Max Temperature Level":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name;
                        break;

                    case "Check in":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.checkIn.name;
                        break;

                    case "Check out":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.checkOut.name;
                        break;

                    // These labels use English "Button"/"Buttons", unlike the French
                    // "Bouton"/"Boutons" above, so the caller must pass this exact spelling for
                    // them to be translated.
                    case "Enable / Disable 1 Button":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.enableDisable.name;
                        break;

                    case "Enable / Disable 2 Buttons":
                        nameProfileTranslate = MainWindow.translatorManager.translatorManagerVariables.enableDisable2b.name;
                        break;

                    // When no case matches, the input label is returned as it stands. New
                    // typologies therefore still appear, untranslated, until a case is added here.
                    default:
                        nameProfileTranslate = ergonomie;
                        break;
                }
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the caller always gets a string back.
                // It keeps whatever value nameProfileTranslate held when the exception occurred,
                // which is "" when the failing read happened inside a case.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // The returned value is the translation, the unchanged label, null for a null input,
            // or "" after a caught exception.
            return nameProfileTranslate;
        }
        //THIS METHOD PERMITS TO CLOSE AFTER CLICK
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Everything runs inside one try, so if the index cannot be parsed or the scenario
            // lookup fails, the list is not reloaded and the window stays open; only the error is
            // logged.
            try
            {
                // -1 means the window is not linked to any existing scenario, and it stops the
                // restore step below from running.
                int indexScenario = -1;
                // An empty Name leaves indexScenario at -1, so a window without a scenario link
                // only reloads the list and closes.
                if (this.Name != "")
                {
                    // Every occurrence of NAMEWINDOWLINK is removed from the Name, and the rest
                    // must be an integer; for example, NAMEWINDOWLINK followed by "3" gives index
                    // 3. Any other leftover text makes Convert.ToInt32 throw a FormatException,
                    // which the catch below logs.
                    indexScenario = Convert.ToInt32(this.Name.Replace(NAMEWINDOWLINK, ""));

                }
                // This is skipped only while the index is still -1. A parsed value of -1, or any
                // other value, is used as an index as it stands.
                if (indexScenario != -1)
                {
                    // The index is used directly in MainWindow.listRoomController.room.scenarios.
                    // An index outside that collection throws, and the exception is caught below
                    // before the list is reloaded or the window closed.
                    AProject.Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                    // The saved scenario's indexPeripheral, selectedInputInstance and ergonomics
                    // are passed to UpdateInstanceInOccuped. This call must come before
                    // CloseWindow, because it runs on this window instance.
                    this.UpdateInstanceInOccuped(scenario.indexPeripheral, scenario.selectedInputInstance, scenario.ergonomics);
                }
                // The scenario list in the room's steps menu is reloaded before closing, so the
                // list is refreshed whether or not a scenario was linked.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.LoadList();
                // Closing is the last step. It is reached only if parsing, the scenario lookup and
                // the list reload all succeed.
                this.CloseWindow();
            }
            catch (Exception ex)
            {
                // The exception is logged at low priority with the general error code. The window
                // stays open, so the user can press Cancel again.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

    }
}
