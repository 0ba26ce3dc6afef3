/*
 * Saves a scenario from the add or edit window into the database and into the room model held by
 * MainWindow.listRoomController. The name, location and typology fields are checked first, then at
 * least one output or scene must be checked and the name must be unique in the room. The chosen
 * location button name and the input names of the linked peripheral decide which selected position
 * and input instance names the scenario gets. In edit mode the window name ends with the
 * scenario's index: the existing record is kept, its instances are cleared and matching
 * supervisions are renamed. In add mode a new scenario record is created first, and SaveScenarios
 * then receives the built scenario in both modes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using AProject = Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System.Windows.Controls;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Documents;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {

        #region Button


        /// <summary>
        /// Save the scenario in DB, check for problems, create the title + button, show it on screen
        /// </summary>
        private bool Save()
        {

            // Starts as false and becomes true only on the last step of the fully successful path.
            // Every early exit through a failed check, and every caught exception, returns false.
            bool valid = false;

            // Any exception thrown inside, including index errors on a peripheral's input list or
            // a bad cast, is logged at low priority through App.managedError, and the method then
            // returns false.
            try
            {

                // All three rules run before any result is tested, and each binding source is
                // pushed right after its rule. This lets every invalid field show its binding
                // error at once, rather than only the first invalid one. The culture is fixed to
                // en-US whatever the user's locale.
                ValidationResult validItemName = validationErrorNameScenario.Validate(TB_Name.Text, new CultureInfo("en-US"));
                TB_Name.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                // The location rule checks the combo box Text, but the binding pushed here is
                // SelectedItemProperty. The typology combo box below pushes TextProperty instead.
                ValidationResult validItemLocation = validationErrorLocation.Validate(CB_Location.Text, new CultureInfo("en-US"));
                CB_Location.GetBindingExpression(ComboBox.SelectedItemProperty).UpdateSource();

                ValidationResult validItemTypology = validationErrorTypology.Validate(CB_Typology.Text, new CultureInfo("en-US"));
                CB_Typology.GetBindingExpression(ComboBox.TextProperty).UpdateSource();

                // This only shows the orange-red error text, and it does so even when the fields
                // are valid. The save itself is blocked by the matching test further down, so both
                // lists being empty makes Save return false.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Count == 0 && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Count == 0)
                {
                    TB_Error.Foreground = Brushes.OrangeRed;
                    TB_Error.Text = ValidationErrorNoOutputCheck;
                }

                // All three field rules must pass. A failure in any of them skips the whole save
                // and returns false without a further message.
                if (validItemName.IsValid && validItemLocation.IsValid && validItemTypology.IsValid)
                {

                    // This is the negation of the test above: at least one checked output or at
                    // least one checked scene is required to continue.
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Count != 0 || MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Count != 0)
                    {
                        // This is overwritten through the out parameter of
                        // TestIfNameAlreadyExists, which starts it at true and clears it on a name
                        // clash.
                        bool isUnique = true;

                        // A value of -1 means a new scenario. Any other value is the position in
                        // room.scenarios of the scenario being edited, and later steps read that
                        // entry through this index.
                        int indexScenario = -1;

                        //Test if this die window (-1)
                        if (this.Name.Contains(NAMEWINDOWLINK))
                        {
                            // The window name is NAMEWINDOWLINK followed by the scenario index, so
                            // removing the prefix leaves only digits. For example, the prefix
                            // followed by 3 gives 3. A remainder that is not a number makes
                            // Convert.ToInt32 throw, and the catch below handles it.
                            indexScenario = Convert.ToInt32(this.Name.Replace(NAMEWINDOWLINK, ""));
                        }

                        //Test if the name is already used if it is return an error
                        TestIfNameAlreadyExists(TB_Name.Text, indexScenario, out isUnique);

                        // On a clash the helper has already opened a message window and disabled
                        // the add-scenario window, so this method just falls through and returns
                        // false.
                        if (isUnique)
                        {

                            // Holds the control name of the chosen location button. The position
                            // blocks below compare it against literal button names.
                            string locationScenario = "";

                            // link is a field and is replaced by a fresh scenario on every save.
                            // In add mode its scenarioId stays at its default until CreateScenario
                            // returns the new id further down.
                            link = new AProject.Scenario();

                            //Peripheral Position
                            int peripheralPosition = MainWindow.listRoomController.room.peripherals.FindIndex((AProject.Peripheral i) => { return i.info == reference; });

                            // In edit mode the existing scenarioId is kept, so the records cleared
                            // and rewritten below belong to the same scenario. peripheralPosition
                            // above comes from FindIndex and is -1 when no peripheral's info
                            // equals reference.
                            if (indexScenario >= 0)
                            {
                                link.scenarioId = MainWindow.listRoomController.room.scenarios[indexScenario].scenarioId;
                            }

                            //Test if the scenario is based on a peripheral, i had to put -1 and -2 to save scenario onto to an specific scenario
                            if (peripheralPosition != -1)
                            {
                                // A real peripheral stores its index in room.peripherals, which is
                                // 0 or greater.
                                link.indexPeripheral = peripheralPosition;
                            }
                            else if (reference == MainWindow.translatorManager.translatorManagerVariables.scheduler.name) //Scheduler
                            {
                                // Negative codes mark scenarios that are not tied to a peripheral.
                                // Here -2 is the scheduler, -1 the virtual keycard, -3 the PMS and
                                // -4 an external scenario. In all of these cases
                                // peripheralPosition itself stays at -1; only link.indexPeripheral
                                // gets the code.
                                link.indexPeripheral = -2;
                            }
                            else if (reference == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name)
                            {

                                // The virtual keycard uses -1, which is also the value FindIndex
                                // gives on a miss. Only link.indexPeripheral records it as a code.
                                link.indexPeripheral = -1;// To get the virtuel keycard

                            }
                            else if (reference == MainWindow.translatorManager.translatorManagerVariables.pms.name) //PMS
                            {
                                // A reference equal to the PMS name gives -3.
                                link.indexPeripheral = -3;
                            }
                            else if (reference == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
                            {
                                // A reference equal to the external scenario name gives -4. A
                                // reference that matches none of these names leaves
                                // indexPeripheral as the new Scenario had it.
                                link.indexPeripheral = -4;
                            }

                            // Holds the selected item of the location combo box, typed as the
                            // location list-box user control.
                            UC_ListBoxLocationScenario locationScenarioBox;

                            // With nothing selected the cast yields null, which leads to the
                            // fallback below. An item of another type throws InvalidCastException,
                            // which is caught below.
                            locationScenarioBox = (UC_ListBoxLocationScenario)CB_Location.SelectedItem;

                            // One input instance object is shared by all location branches. Each
                            // branch compares locationScenario with different literals, so at most
                            // one branch fills it and adds it.
                            AProject.InputInstanceSelected inputInstance = new AProject.InputInstanceSelected();

                            //Add scenario infos
                            link.name = TB_Name.Text.TrimEnd();

                            //Test if relief is already set
                            if (CB_Typology.Text == "")
                            {
                                // An empty typology keeps the ergonomics of the scenario at
                                // indexScenario, that is, the one being edited.
                                link.ergonomics = MainWindow.listRoomController.room.scenarios[indexScenario].ergonomics;
                            }
                            else
                            {
                                // Otherwise the typology text itself becomes the ergonomics, and
                                // later it is also the key for the translation lookup.
                                link.ergonomics = CB_Typology.Text;
                            }

                            //Test if there is a selected Button
                            if (locationScenarioBox == null)
                            {
                                // Without a selected button, the stored selectedPosition of the
                                // edited scenario is used as the key. A value that matches none of
                                // the button names below leaves link.selectedPosition unset and
                                // the input instance list empty.
                                locationScenario = MainWindow.listRoomController.room.scenarios[indexScenario].selectedPosition;
                            }
                            else
                            {
                                // The control's Name is the key, for example "BtnFlexBSP5x3" or
                                // "BtnHD8S".
                                locationScenario = locationScenarioBox.Name;
                            }

                            //This selected input that is in localization and designer
                            link.selectedInputInstance = new List<AProject.InputInstanceSelected>();

                            #region FlexC


                            // FlexC layouts use names of the form BtnFlexBSP{n}x{k}. The button
                            // number k becomes both the position and the single input instance
                            // name, whatever the button count n. For example, BtnFlexBSP6x4 gives
                            // "4". These are separate if statements, not an else-if chain, but no
                            // FlexC name equals any name tested later, so they never combine with
                            // later branches.
                            if (locationScenario == "BtnFlexBSP4x1")
                            {
                                link.selectedPosition = "1";

                                inputInstance.inputInstanceName = "1";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP4x2")
                            {
                                link.selectedPosition = "2";

                                inputInstance.inputInstanceName = "2";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP4x3")
                            {
                                link.selectedPosition = "3";

                                inputInstance.inputInstanceName = "3";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP4x4")
                            {
                                link.selectedPosition = "4";

                                inputInstance.inputInstanceName = "4";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            // Five-button FlexC layout: buttons 1 to 5 map to "1" through "5" in
                            // the same way.
                            if (locationScenario == "BtnFlexBSP5x1")
                            {
                                link.selectedPosition = "1";

                                inputInstance.inputInstanceName = "1";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP5x2")
                            {
                                link.selectedPosition = "2";

                                inputInstance.inputInstanceName = "2";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP5x3")
                            {
                                link.selectedPosition = "3";

                                inputInstance.inputInstanceName = "3";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP5x4")
                            {
                                link.selectedPosition = "4";

                                inputInstance.inputInstanceName = "4";
                                link.selectedInputInstance.Add(inputInstance);


                            }

                            if (locationScenario == "BtnFlexBSP5x5")
                            {
                                link.selectedPosition = "5";

                                inputInstance.inputInstanceName = "5";
                                link.selectedInputInstance.Add(inputInstance);

                            }

                            // Six-button FlexC layout: buttons 1 to 6 map to "1" through "6".
                            if (locationScenario == "BtnFlexBSP6x1")
                            {
                                link.selectedPosition = "1";

                                inputInstance.inputInstanceName = "1";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP6x2")
                            {
                                link.selectedPosition = "2";

                                inputInstance.inputInstanceName = "2";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP6x3")
                            {
                                link.selectedPosition = "3";

                                inputInstance.inputInstanceName = "3";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            if (locationScenario == "BtnFlexBSP6x4")
                            {
                                link.selectedPosition = "4";

                                inputInstance.inputInstanceName = "4";
                                link.selectedInputInstance.Add(inputInstance);


                            }

                            if (locationScenario == "BtnFlexBSP6x5")
                            {
                                link.selectedPosition = "5";

                                inputInstance.inputInstanceName = "5";
                                link.selectedInputInstance.Add(inputInstance);

                            }

                            if (locationScenario == "BtnFlexBSP6x6")
                            {
                                link.selectedPosition = "6";

                                inputInstance.inputInstanceName = "6";
                                link.selectedInputInstance.Add(inputInstance);


                            }
                            #endregion

                            // Assigned further down from the room's ElementId and used for both
                            // the new scenario record and SaveScenarios.
                            int newFlowControllerId;

                            //P: This is button that wasn't been created, warning that button is here for support but not in use

                            //Complexe type housekeeping
                            if (locationScenario == "BtnHD")
                            {
                                // The HD button reads the third input of the linked peripheral, so
                                // the peripheral needs at least three inputs. A name of "3" means
                                // numbered inputs, and "2A" means lettered inputs. Any other name
                                // adds nothing and leaves the position unset.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[2].name == "3") //P: 3 inputs housekeeping
                                {
                                    link.selectedPosition = "3";

                                    // The position keeps the standard "3", but the stored instance
                                    // name comes from MapStdDevice2FlexCust4Touch for this
                                    // peripheral.
                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2FlexCust4Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "3");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[2].name == "2A") //P: 2A (with AFK?)
                                {
                                    // On a lettered device the position and the instance are both
                                    // the literal "2A", with no helper mapping.
                                    link.selectedPosition = "2A";

                                    inputInstance.inputInstanceName = "2A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnHG" || locationScenario == "Btn1")
                            {
                                // FindIndex gives only -1 on a miss, so this branch is taken
                                // whenever reference is not a peripheral, for example the
                                // scheduler. It assigns "1A" without reading the peripheral list,
                                // which would have no entry at -1.
                                if (peripheralPosition == -1 || peripheralPosition == -2 || peripheralPosition == -3 || peripheralPosition == -4)
                                {
                                    link.selectedPosition = "1A";

                                    inputInstance.inputInstanceName = "1A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1") //P: 3 inputs housekeeping
                                {
                                    // A first input named "1" means the numbered scheme. The
                                    // position is "1" and the instance name comes from the
                                    // FlexCust4Touch mapping.
                                    link.selectedPosition = "1";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2FlexCust4Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "1");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1B")
                                {
                                    // A first input named "1B" selects "1B" directly.
                                    link.selectedPosition = "1B";

                                    inputInstance.inputInstanceName = "1B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }

                                else
                                {
                                    //Warning: It use to be in a unused branch => not work
                                    link.selectedPosition = "1A";

                                    // Any other first-input name falls back to "1A" for both the
                                    // position and the instance.
                                    inputInstance.inputInstanceName = "1A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnBD")
                            {
                                // The BD button reads the first input. "1" maps to position "4"
                                // through the FlexCust4Touch helper, and any other name gives
                                // "2B".
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1") //P: 3 inputs housekeeping
                                {
                                    link.selectedPosition = "4";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2FlexCust4Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "4");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "2B";

                                    inputInstance.inputInstanceName = "2B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }

                            else if (locationScenario == "BtnBG")
                            {
                                // The BG button reads the second input. "2" maps to position "2"
                                // through the helper, and any other name gives "1B".
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[1].name == "2") //P: 3 inputs housekeeping
                                {
                                    link.selectedPosition = "2";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2FlexCust4Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "2");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "1B";

                                    inputInstance.inputInstanceName = "1B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnD")
                            {
                                // The D button can select two inputs at once, so it uses a second
                                // instance object.
                                AProject.InputInstanceSelected inputInstance2;
                                inputInstance2 = new AProject.InputInstanceSelected();

                                // When the peripheral does not have exactly two inputs, a pair is
                                // chosen. A lettered first input (containing A or B) gives
                                // position "2" with 2A and 2B, and a numbered one gives position
                                // "3" with 3 and 4.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput.Count != 2)
                                {
                                    if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name.Contains("A") || MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name.Contains("B"))
                                    {
                                        link.selectedPosition = "2";

                                        inputInstance.inputInstanceName = "2A";
                                        inputInstance2.inputInstanceName = "2B";
                                    }
                                    else
                                    {
                                        link.selectedPosition = "3";

                                        inputInstance.inputInstanceName = "3";
                                        inputInstance2.inputInstanceName = "4";
                                    }
                                    link.selectedInputInstance.Add(inputInstance);
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1A" && MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[1].name == "2A")
                                {
                                    // On a two-input device whose inputs are 1A and 2A, only 2A is
                                    // selected. It is added through inputInstance2, and the first
                                    // instance object is left unused.
                                    link.selectedPosition = "2A";

                                    inputInstance2.inputInstanceName = "2A";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                                else
                                {
                                    // Any other two-input device gets "2B" as its position and its
                                    // single instance.
                                    link.selectedPosition = "2B";

                                    inputInstance2.inputInstanceName = "2B";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                            }

                            else if (locationScenario == "BtnG")
                            {
                                // The G button mirrors the D button for the first pair of inputs
                                // and also uses a second instance object.
                                AProject.InputInstanceSelected inputInstance2;

                                inputInstance2 = new AProject.InputInstanceSelected();

                                // Without exactly two inputs, the position is always "1". A
                                // lettered first input selects 1A and 1B, and a numbered one
                                // selects 1 and 2.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput.Count != 2)
                                {
                                    if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name.Contains("A") || MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name.Contains("B"))
                                    {
                                        inputInstance.inputInstanceName = "1A";
                                        link.selectedPosition = "1";
                                        inputInstance2.inputInstanceName = "1B";
                                    }
                                    else
                                    {
                                        inputInstance.inputInstanceName = "1";
                                        link.selectedPosition = "1";
                                        inputInstance2.inputInstanceName = "2";
                                    }
                                    link.selectedInputInstance.Add(inputInstance);
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                                else
                                {
                                    // On a two-input device, inputs named 1A and 2A give "1A", and
                                    // any other pair gives "1B". Only one instance is added in
                                    // either case.
                                    if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1A" && MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[1].name == "2A")
                                    {
                                        link.selectedPosition = "1A";
                                        inputInstance.inputInstanceName = "1A";
                                    }
                                    else
                                    {
                                        link.selectedPosition = "1B";
                                        inputInstance.inputInstanceName = "1B";
                                    }
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }

                            #region Flex8 and Flex8 Variable
                            //Flex8
                            if (locationScenario == "BtnHD6S" || locationScenario == "BtnHD8S" || locationScenario == "BtnHG8SV")
                            {
                                // A new if chain starts here, separate from the chain ending with
                                // BtnG above. Each branch joins one Flex6 name (6S), one Flex8
                                // name (8S) and one Flex8 variable name (8SV) that share a
                                // mapping. A first input named "1A" keeps the lettered name, and
                                // any other name gives "1".
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1A")
                                {
                                    link.selectedPosition = "1A";

                                    inputInstance.inputInstanceName = "1A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "1";

                                    inputInstance.inputInstanceName = "1";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnBD6S" || locationScenario == "BtnBD8S" || locationScenario == "BtnHD8SV")
                            {
                                // This reads the second input. "1B" keeps the lettered name, and
                                // any other name gives standard "2", which MapStdDevice2Flex6Touch
                                // converts into the stored instance name.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[1].name == "1B")
                                {
                                    link.selectedPosition = "1B";

                                    inputInstance.inputInstanceName = "1B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "2";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2Flex6Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "2");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnHM6S" || locationScenario == "BtnHMD8S" || locationScenario == "BtnHMG8SV")
                            {
                                // This reads the third input. "2A" keeps the lettered name, and
                                // any other name gives standard "3", mapped through the Flex6
                                // helper.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[2].name == "2A")
                                {
                                    link.selectedPosition = "2A";

                                    inputInstance.inputInstanceName = "2A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "3";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2Flex6Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "3");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnBM6S" || locationScenario == "BtnBMD8S" || locationScenario == "BtnHMD8SV")
                            {
                                // This reads the fourth input. "2B" keeps the lettered name, and
                                // any other name gives standard "4", mapped through the helper.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[3].name == "2B")
                                {
                                    link.selectedPosition = "2B";

                                    inputInstance.inputInstanceName = "2B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "4";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2Flex6Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "4");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnHG6S" || locationScenario == "BtnHMG8S" || locationScenario == "BtnBMG8SV")
                            {
                                // This reads the fifth input. "3A" keeps the lettered name, and
                                // any other name gives standard "5", mapped through the helper.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[4].name == "3A")
                                {
                                    link.selectedPosition = "3A";

                                    inputInstance.inputInstanceName = "3A";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "5";

                                    inputInstance.inputInstanceName = CommonHelpers.MapStdDevice2Flex6Touch(MainWindow.listRoomController.room.peripherals[peripheralPosition], "5");
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }
                            else if (locationScenario == "BtnBG6S" || locationScenario == "BtnBMG8S" || locationScenario == "BtnBMD8SV")
                            {
                                // This reads the sixth input, so the peripheral needs at least six
                                // inputs. "3B" keeps the lettered name, and any other name gives
                                // "6" as a literal, without the helper.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[5].name == "3B")
                                {
                                    link.selectedPosition = "3B";

                                    inputInstance.inputInstanceName = "3B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "6";

                                    inputInstance.inputInstanceName = "6";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                            }

                            else if (locationScenario == "BtnHG8S" || locationScenario == "BtnBG8SV")
                            {
                                // The seventh button checks no input and always selects "7".
                                link.selectedPosition = "7";

                                inputInstance.inputInstanceName = "7";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            else if (locationScenario == "BtnBG8S" || locationScenario == "BtnBD8SV" )
                            {
                                // The eighth button always selects "8".
                                link.selectedPosition = "8";

                                inputInstance.inputInstanceName = "8";
                                link.selectedInputInstance.Add(inputInstance);
                            }

                            #endregion Flex8 and Flex8 Variable

                            #region Flex6
                            //Flex6

                            else if (locationScenario == "BtnD6S" || locationScenario == "BtnD8S" || locationScenario == "BtnH8SV")
                            {
                                // This continues the same else-if chain with buttons that select
                                // two inputs. A first input of "1A" gives position "1" with 1A and
                                // 1B, "1B" alone gives 1B, and numbered inputs give position "1"
                                // with 1 and 2.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1A")
                                {
                                    link.selectedPosition = "1";

                                    inputInstance.inputInstanceName = "1A";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "1B";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[0].name == "1B")
                                {
                                    link.selectedPosition = "1B";

                                    inputInstance.inputInstanceName = "1B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "1";

                                    inputInstance.inputInstanceName = "1";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "2";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                            }
                            else if (locationScenario == "BtnM6S" || locationScenario == "BtnMD8S" || locationScenario == "BtnMH8SV")
                            {
                                // The third input decides first. "2A" gives position "2" with 2A
                                // and 2B. Otherwise, a second input named "2B" gives 2B alone.
                                // Anything else gives position "3" with instances 3 and 4.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[2].name == "2A")
                                {
                                    link.selectedPosition = "2";

                                    inputInstance.inputInstanceName = "2A";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "2B";
                                    link.selectedInputInstance.Add(inputInstance2);

                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[1].name == "2B")
                                {
                                    link.selectedPosition = "2B";

                                    inputInstance.inputInstanceName = "2B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else
                                {
                                    link.selectedPosition = "3";

                                    inputInstance.inputInstanceName = "3";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "4";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                            }

                            else if (locationScenario == "BtnG6S" || locationScenario == "BtnMG8S" || locationScenario == "BtnMB8SV")
                            {
                                // A third input named "3B" gives 3B alone. Otherwise, a fifth
                                // input named "3A" gives position "3" with 3A and 3B. Anything
                                // else gives position "5" with 5 and 6, and reaching that check
                                // needs at least five inputs.
                                if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[2].name == "3B")
                                {
                                    link.selectedPosition = "3B";

                                    inputInstance.inputInstanceName = "3B";
                                    link.selectedInputInstance.Add(inputInstance);
                                }
                                else if (MainWindow.listRoomController.room.peripherals[peripheralPosition].listinput[4].name == "3A")
                                {
                                    link.selectedPosition = "3";

                                    inputInstance.inputInstanceName = "3A";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "3B";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                                else
                                {
                                    link.selectedPosition = "5";

                                    inputInstance.inputInstanceName = "5";
                                    link.selectedInputInstance.Add(inputInstance);

                                    AProject.InputInstanceSelected inputInstance2;

                                    inputInstance2 = new AProject.InputInstanceSelected();

                                    inputInstance2.inputInstanceName = "6";
                                    link.selectedInputInstance.Add(inputInstance2);
                                }
                            }

                            else if (locationScenario == "BtnG8S" || locationScenario == "BtnB8SV")
                            {
                                // This pair of buttons always selects position "7" with instances
                                // 7 and 8, without reading the peripheral.
                                link.selectedPosition = "7";

                                inputInstance.inputInstanceName = "7";
                                link.selectedInputInstance.Add(inputInstance);

                                AProject.InputInstanceSelected inputInstance2;

                                inputInstance2 = new AProject.InputInstanceSelected();

                                inputInstance2.inputInstanceName = "8";
                                link.selectedInputInstance.Add(inputInstance2);
                            }
                            else if (locationScenario == "Btn2Push")
                            {
                                // The two-push button selects position "2" with the non-adjacent
                                // instances 2 and 4.
                                link.selectedPosition = "2";

                                inputInstance.inputInstanceName = "2";
                                link.selectedInputInstance.Add(inputInstance);

                                AProject.InputInstanceSelected inputInstance2;

                                inputInstance2 = new AProject.InputInstanceSelected();

                                inputInstance2.inputInstanceName = "4";
                                link.selectedInputInstance.Add(inputInstance2);
                            }
                            #endregion Flex6

                            // The outputs and scenes checked in the scenario step become those of
                            // the saved scenario. The same lists were required not to be both
                            // empty before reaching this point.
                            link.scenarioOutputs = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck;

                            link.scenarioScenes = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck;

                            // This runs with the peripheral code, the instances and the ergonomics
                            // just computed, so it has to come after the position mapping above
                            // and before the database writes.
                            UpdateInstanceInOccuped(link.indexPeripheral, link.selectedInputInstance, link.ergonomics);

                            // The room's ElementId serves as the flow controller id for the new
                            // scenario record and for SaveScenarios.
                            newFlowControllerId = MainWindow.listRoomController.room.ElementId;

                            // Delete all scenarios Scene or Outputs which are unchecked
                            foreach (AProject.ScenarioScene odi in MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneToDelete)
                            {
                                // Scenes unchecked during editing are removed by their sceneId
                                // before the scenario is saved.
                                DataAccessTool.DeleteScenarioScene(odi.sceneId);
                            }
                            foreach (AProject.Output odi in MainWindow.listRoomController.menu.stepsForARoom.scenarios.listScenerioOutputToDelete)
                            {
                                // Unchecked outputs are removed by their outputId in the same way.
                                DataAccessTool.DeleteScenarioOutputInstance(odi.outputId);
                            }


                            //ScenarioInstance
                            if (indexScenario != -1)
                            {
                                // In edit mode every scenario instance of the edited scenarioId is
                                // deleted in one bulk call before SaveScenarios runs.
                                DataAccessTool.DeleteBulkScenarioInstancesFromScenario(new List<int>() { MainWindow.listRoomController.room.scenarios[indexScenario].scenarioId });
                            }

                            // In add mode the scenario record is created first. The scenarioId
                            // copied into it is still link's default, and the id returned by
                            // CreateScenario replaces it, so SaveScenarios receives the new id.
                            if (!this.Name.Contains(NAMEWINDOWLINK))
                            {
                                AProject.Scenario scenario = new AProject.Scenario();

                                scenario.flowControllerId = newFlowControllerId;
                                link.flowControllerId = newFlowControllerId;
                                scenario.scenarioId = link.scenarioId;
                                scenario.name = link.name;
                                scenario.indexPeripheral = link.indexPeripheral;
                                scenario.ergonomics = link.ergonomics;
                                scenario.selectedPosition = link.selectedPosition;

                                string nameIdsErgonomics = "";
                                string nameModuleErgonomics = "";

                                // The ergonomics text is resolved into its translation id and
                                // module name through out parameters, and both are stored on the
                                // new record.
                                MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(link.ergonomics, out nameIdsErgonomics, out nameModuleErgonomics);

                                scenario.nameIdsErgonomics = nameIdsErgonomics;
                                scenario.nameModuleErgonomics = nameModuleErgonomics;

                                link.scenarioId = DataAccessTool.CreateScenario(scenario);
                            }

                            // Both modes pass a one-element list holding link, with the room's
                            // flow controller id.
                            SaveScenarios(newFlowControllerId, new List<AProject.Scenario>() { link });


                            if (this.Name.Contains(NAMEWINDOWLINK))
                            {
                                // In edit mode every supervision of the room is copied into this
                                // new list, and the list replaces room.supervisions afterwards.
                                List<AProject.ModuleValueSupervision> listValuesModifed = new List<AProject.ModuleValueSupervision>();

                                //Rename the room scenario inside the different supervisions
                                foreach (AProject.ModuleValueSupervision supervision in MainWindow.listRoomController.room.supervisions)
                                {
                                    AProject.ModuleValueSupervision newSupervision = supervision;
                                    // A fresh supervision is filled with the id, the mode and all
                                    // eight trigger and release event fields of the current one.
                                    // Only its value can differ.
                                    AProject.ModuleValueSupervision supervisionFinal = new AProject.ModuleValueSupervision();

                                    supervisionFinal.supervisionId = newSupervision.supervisionId;
                                    supervisionFinal.modeName = newSupervision.modeName;

                                    supervisionFinal.eventTriggerRelease.triggerEventName = newSupervision.eventTriggerRelease.triggerEventName;
                                    supervisionFinal.eventTriggerRelease.triggerEventNameIds = newSupervision.eventTriggerRelease.triggerEventNameIds;
                                    supervisionFinal.eventTriggerRelease.triggerEventNameModule = newSupervision.eventTriggerRelease.triggerEventNameModule;
                                    supervisionFinal.eventTriggerRelease.triggerSelectedPosition = newSupervision.eventTriggerRelease.triggerSelectedPosition;

                                    supervisionFinal.eventTriggerRelease.releaseEventName = newSupervision.eventTriggerRelease.releaseEventName;
                                    supervisionFinal.eventTriggerRelease.releaseEventNameIds = newSupervision.eventTriggerRelease.releaseEventNameIds;
                                    supervisionFinal.eventTriggerRelease.releaseEventNameModule = newSupervision.eventTriggerRelease.releaseEventNameModule;
                                    supervisionFinal.eventTriggerRelease.releaseSelectedPosition = newSupervision.eventTriggerRelease.releaseSelectedPosition;

                                    // room.scenarios[indexScenario] still holds the old entry
                                    // here, because the replacement happens only after this loop.
                                    // This comparison therefore matches supervisions whose value
                                    // is the scenario's previous name. Doing the replacement first
                                    // would lose that name.
                                    if (MainWindow.listRoomController.room.scenarios[indexScenario].name == newSupervision.value)
                                    {
                                        // On a match the value becomes the new name, and the
                                        // supervision is written back under the room's ElementId,
                                        // with its mode as a string and its event fields
                                        // unchanged.
                                        supervisionFinal.value = link.name;

                                        DataAccessTool.UpdateSupervision(supervisionFinal.supervisionId, MainWindow.listRoomController.room.ElementId, supervisionFinal.modeName.ToString(), supervisionFinal.value, supervisionFinal.eventTriggerRelease.triggerEventName,
                                        supervisionFinal.eventTriggerRelease.triggerEventNameIds,
                                        supervisionFinal.eventTriggerRelease.triggerEventNameModule,
                                        supervisionFinal.eventTriggerRelease.triggerSelectedPosition,
                                        supervisionFinal.eventTriggerRelease.releaseEventName,
                                        supervisionFinal.eventTriggerRelease.releaseEventNameIds,
                                        supervisionFinal.eventTriggerRelease.releaseEventNameModule,
                                        supervisionFinal.eventTriggerRelease.releaseSelectedPosition);
                                    }
                                    else
                                    {
                                        // Supervisions that do not reference the old name keep
                                        // their value and are not written to the database.
                                        supervisionFinal.value = newSupervision.value;
                                    }

                                    // Every supervision is added whether it matched or not, so the
                                    // count and the order of room.supervisions stay the same.
                                    listValuesModifed.Add(supervisionFinal);
                                }

                                MainWindow.listRoomController.room.supervisions = listValuesModifed;
                                // Removing and then inserting at the same index keeps the edited
                                // scenario at its position in the list.
                                MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                                MainWindow.listRoomController.room.scenarios.Insert(indexScenario, link);

                            }
                            else
                            {
                                // A new scenario is appended at the end of the room's scenario
                                // list.
                                MainWindow.listRoomController.room.scenarios.Add(link);

                            }
                            // The owner of this window is enabled again only on a successful save.
                            // A failed check leaves it as it was.
                            Window.GetWindow(this).Owner.IsEnabled = true;

                            // The scenario list is reloaded from the updated room model so the
                            // step shows the saved scenario.
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.LoadList();
                            valid = true;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures of any step, including a database call partway through, are logged
                // here. The steps already done before the exception are not undone by this method.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return valid;
        }



        /// <summary>
        /// Sets the out flag to false when another scenario in the room already uses nameScenario.
        /// An index of -1 means add mode, and any other value is the edited scenario's index. Every
        /// clash found opens its own message window.
        /// </summary>
        private void TestIfNameAlreadyExists(string nameScenario, int index, out bool valid)
        {
            // Starts as true, so an empty scenario list or no clash keeps the name valid. An
            // exception leaves whatever value was set before it.
            valid = true;

            try
            {

                //Verify in which case we are
                if (index == -1)
                {

                    //Test all scenarios
                    foreach (AProject.Scenario scenario in MainWindow.listRoomController.room.scenarios)
                    {
                        //There is an existing scenario, projet is not valid
                        if (scenario.name.ToLower() == nameScenario.ToLower())
                        {
                            // Add mode compares names ignoring case through ToLower, so "Night"
                            // clashes with an existing "night". The loop does not stop, so several
                            // matching scenarios each open a message.
                            valid = false;

                            //Create a window to attract the user's attention
                            windowsMessage = new WD_Message();

                            // windowsMessage is a field and is replaced for each clash. Its title
                            // and text come from the translator and from the name-exists message.
                            windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                            windowsMessage.TB_Title.Text = messageAttentionNameAlreadyExists;
                            windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);

                            // The message is set to offer only a close action, and the
                            // add-scenario window is disabled while the message is open.
                            windowsMessage.SetOnlyCloseProperty();
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.IsEnabled = false;
                            windowsMessage.OpenWindow();
                        }
                    }
                }
                else
                {
                    //Test all scenarios
                    foreach (AProject.Scenario scenario in MainWindow.listRoomController.room.scenarios)
                    {

                        //There is an existing scenario not in this editmode
                        if (scenario.name != MainWindow.listRoomController.room.scenarios[index].name && scenario.name == nameScenario)
                        {
                            // Edit mode skips any scenario whose name equals the edited scenario's
                            // current name, then compares exactly, with case. For example,
                            // renaming "Night" to "Day" while "Day" exists fails, keeping "Night"
                            // passes, and "day" does not clash with "Day" here.
                            valid = false;

                            //Create a window to attract the user's attention
                            windowsMessage = new WD_Message();

                            // This builds the same attention message as in add mode.
                            windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                            windowsMessage.TB_Title.Text = messageAttentionNameAlreadyExists;
                            windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);

                            windowsMessage.SetOnlyCloseProperty();
                            // As in add mode, the add-scenario window is disabled before the
                            // message opens.
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.IsEnabled = false;
                            windowsMessage.OpenWindow();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // An error here is logged at low priority, and the out value stays as it was
                // before the exception.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }



        #endregion Button

    }
}
