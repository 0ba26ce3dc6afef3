/*
 * Dialog that builds one advanced mapping line, linking an input object property to an output
 * object property on an external device, with a troc, a priority and a numeric value.
 * GetAllDataInExpertConfig fills the name, troc, priority and device lists and the compacted
 * IOPR1/OOPR1 arrays; choosing a name then fills its instance and property lists. OpenWindow dims
 * the owner and disables the main process window, and CloseWindow undoes both. On save, the
 * window's Name selects add or update and the target index, and the built line is written into
 * room.advancedLinks before the advanced view is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static Product_Configuration_Tool.Device_Object;
using static Product_Configuration_Tool.ManagedError;
using static Product_Configuration_Tool.Information;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC.Tools.Configuration.Advanced;

namespace Product_Configuration_Tool.Windows.Configuration.Advanced
{
    /// <summary>
    /// Logique d'interaction pour WD_AddUpdateLine.xaml
    /// </summary>
    public partial class WD_AddUpdateLine : Window
    {
        #region Constante
        /// <summary>
        /// Upper bound on the target index: a save with index 2500 or more shows the max-lines
        /// message instead of writing.
        /// </summary>
        private const int MAPDATALENGTH = 2500;

        /// <summary>
        /// Window Name prefixes; the digits after them are parsed as the line index, so a Name of
        /// "WD_AddToMap3" targets index 3.
        /// </summary>
        private const string NAMEWINDOWUPDATE = "WD_UpdateMap";
        private const string NAMEWINDOWADD = "WD_AddToMap";
        #endregion

        #region Variables

        /// <summary>
        /// Used only to show the too-many-lines message from BT_Save_Click.
        /// </summary>
        private Information information = new Information();

        /// <summary>
        /// The arrays as passed to GetAllDataInExpertConfig, including entries without a property
        /// list; index 0 of OOPR also supplies the troc and external device lists.
        /// </summary>
        private Device_Object.INPUT_DEVICE_OPR[] IOPR;
        private Device_Object.OUTPUT_DEVICE_OPR[] OOPR;

        /// <summary>
        /// Compacted copies that keep only entries with a property list, in the same order as the
        /// name combo items, so a combo SelectedIndex maps directly to an entry; slots past the
        /// kept count stay default.
        /// </summary>
        private Device_Object.INPUT_DEVICE_OPR[] IOPR1;
        private Device_Object.OUTPUT_DEVICE_OPR[] OOPR1;

        /// <summary>
        /// The line built by the most recent save; it is rebuilt on each save.
        /// </summary>
        private MAP_DATA_LINE line;

        /// <summary>
        /// Converts the hex colour strings used to tint the owner window.
        /// </summary>
        System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
        #endregion
        /// <summary>
        /// Constructeur
        /// </summary>
        public WD_AddUpdateLine()
        {
            InitializeComponent();

            // Passage du text dans les bonnes langues
            GB_Input.Header = MainWindow.translatorManager.translatorManagerLabels.nameBtnInput;
            GB_Output.Header = MainWindow.translatorManager.translatorManagerLabels.nameBtnOutput;
            GB_Property.Header = MainWindow.translatorManager.translatorManagerLabels.labelPropertyHeader;
            GB_ExternalDeviceBacnet.Header = MainWindow.translatorManager.translatorManagerLabels.labelExternalDeviceBacnetHeader;

            // Configuration du label du bouton "Annuler"
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            // Event - Clique sur le bouton "Annuler"
            BT_Cancel.Click += BT_Cancel_Click;
            // Configuration du label du bouton "Sauvegarder"
            LA_LibBtnSave.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelFinish;
            // Event - Clique sur le bouton "Sauvegarder"
            BT_Save.Click += BT_Save_Click;

            // Event - Selection sur le champ UC_Input.CB_Name
            UC_Input.CB_Name.SelectionChanged += CB_InputName_SelectionChanged;
            // Event - Selection sur le champ UC_Output.CB_Name
            UC_Output.CB_Name.SelectionChanged += CB_OutputName_SelectionChanged;

            // The value box starts at "0", so Validate's empty-text check passes unless the user
            // clears it.
            UC_Property.TB_Value.Text = "0";            
        }

        #region Methode

        /// <summary>
        /// Permet d'afficher la fenêtre
        /// </summary>
        public void OpenWindow()
        {
            // Show is modeless, so modality is imitated by disabling the process main window by
            // handle; CloseWindow is what re-enables that window and restores the owner's colour
            // and opacity.
            try
            {
                // Permet d'afficher la fenetre
                Owner = Window.GetWindow(MainWindow.listRoomController);
                // Changement d'opacité du fond
                Owner.Background = (Brush) bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;
                // Desactive de la myfemetre principal
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                // Affiche la fenetre
                this.Show();
            }
            catch (Exception ex)
            {
                // Errors are logged at low priority; if the failure comes before Show, the window
                // is not displayed.
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de fermer la fenêtre
        /// </summary>
        public void CloseWindow()
        {
            // Reverses OpenWindow in the same order: colour, opacity, re-enabling, then closing
            // this window.
            try
            {
                // Fermeture de la fenetre
                Owner.Background = (Brush) bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);

                this.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de fermer la fenêtre
        /// </summary>
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling discards the inputs, and nothing is written to advancedLinks.
            try
            {
                // Fermeture de la fenetre
                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de sauvegarder
        /// </summary>
        private void BT_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RegexValidationRule appRule = new RegexValidationRule();
                appRule.RegexText = null;
                appRule.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;

                // Forces each bound control to push its current text to its source now, so fields
                // that were never edited are also written and checked by their bindings before the
                // line is built.
                UC_Property.CB_Priority.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Property.CB_Troc.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Property.TB_Value.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                UC_Input.CB_Instance.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Input.CB_Name.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Input.CB_Property.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Output.CB_Name.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Output.CB_Property.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_Output.CB_Instance.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                UC_External.CB_externalDevice.GetBindingExpression(ComboBox.TextProperty).UpdateSource();

                string winName = this.Name;
                int index = 0;

                // An "add" window first duplicates the line at index into index+1; the new line
                // then replaces the entry at index, so the old line ends up just after it. This
                // insert happens only once the new line has been fully built.
                if(winName.Contains(NAMEWINDOWADD))
                {
                    // ToInt32 throws on a non-numeric suffix, which ends in the catch below with
                    // nothing saved.
                    index = System.Convert.ToInt32(winName.Replace(NAMEWINDOWADD, ""));
                }
                else if(winName.Contains(NAMEWINDOWUPDATE))
                {
                    index = System.Convert.ToInt32(winName.Replace(NAMEWINDOWUPDATE, ""));
                }
                else
                {
                    // A Name with neither prefix falls back to the room control's running
                    // indexMapDataLine, which every save not in update mode increments.
                    index = MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine;
                }

                // Validate checks presence only: a value or device ID that is not a valid unsigned
                // number throws at ToUInt32 below, after MapLine is assigned but before
                // advancedLinks changes, and is reported by the catch.
                if (Validate() == true)
                {
                    if (index < MAPDATALENGTH)
                    {
                        // Contruction de la map de l'entrée
                        MainWindow.listRoomController.menu.configAvanced.MapLine
                            = MainWindow.listRoomController.menu.configAvanced.CreateMapLine(index, UC_Input.CB_Name.SelectedItem.ToString()
                                                                                                  , UC_Input.CB_Instance.SelectedItem.ToString()
                                                                                                  , UC_Input.CB_Property.SelectedItem.ToString()
                                                                                                  , UC_External.CB_externalDevice.SelectedItem.ToString()
                                                                                                  , UC_External.TB_ExternalDeviceID.Text
                                                                                                  , UC_Output.CB_Name.SelectedItem.ToString()
                                                                                                  , UC_Output.CB_Instance.SelectedItem.ToString()
                                                                                                  , UC_Output.CB_Property.SelectedItem.ToString()
                                                                                                  , UC_Property.CB_Troc.SelectedItem.ToString()
                                                                                                  , UC_Property.TB_Value.Text
                                                                                                  , PriorityEnumTranslator.Translation2Enum(UC_Property.CB_Priority.SelectedItem.ToString()).ToString());
                        // Separately from MapLine, the input and output references are rebuilt
                        // here from the same selections, and these become the stored line.
                        Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                        Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();

                        // The selection handlers list instances as 0 to instance-1, so the
                        // selected item converts back to that same number.
                        input.instance = System.Convert.ToUInt32(UC_Input.CB_Instance.SelectedItem.ToString());
                        output.instance = System.Convert.ToUInt32(UC_Output.CB_Instance.SelectedItem.ToString());

                        // Resolves the selected display names into identifier fields through out
                        // parameters, using the global object and property id sets.
                        MainWindow.listRoomController.menu.configAvanced.deviceObject.ObjectResearchByName(out input.objectIdentifier, RC_OBJECT_TYPE.globalObjectId, UC_Input.CB_Name.SelectedItem.ToString());
                        MainWindow.listRoomController.menu.configAvanced.deviceObject.ObjectResearchByName(out input.propertyIdentifier, RC_PROPERTY_TYPE.globalPropertyId, UC_Input.CB_Property.SelectedItem.ToString());

                        string nameExternalDevice = UC_External.CB_externalDevice.SelectedItem.ToString();
                        uint externalDeviceID = System.Convert.ToUInt32(UC_External.TB_ExternalDeviceID.Text);
                        // The external device identifier is built from the chosen device name and
                        // the typed numeric ID.
                        MainWindow.listRoomController.menu.configAvanced.deviceObject.ExternalDeviceGenerator(out output.deviceIndentifier, nameExternalDevice, externalDeviceID);

                        MainWindow.listRoomController.menu.configAvanced.deviceObject.ObjectResearchByName(out output.objectIdentifier, RC_OBJECT_TYPE.globalObjectId, UC_Output.CB_Name.SelectedItem.ToString());
                        MainWindow.listRoomController.menu.configAvanced.deviceObject.ObjectResearchByName(out output.propertyIdentifier, RC_PROPERTY_TYPE.globalPropertyId, UC_Output.CB_Property.SelectedItem.ToString());

                        string trocName = UC_Property.CB_Troc.SelectedItem.ToString();

                        // The loop maps the translated priority label back to its Priority member
                        // name and stores that member's numeric value; the value stays 0 if no
                        // name matches.
                        uint trocPriority = 0;


                        foreach (var priority in Enum.GetValues(typeof(Priority)))
                        {
                            if (Enum.GetName(typeof(Priority), priority) == PriorityEnumTranslator.Translation2Enum(UC_Property.CB_Priority.SelectedItem.ToString()).ToString())
                            {
                                trocPriority = Convert.ToUInt32(priority);
                            }
                        }


                        uint trocValueInt = System.Convert.ToUInt32(UC_Property.TB_Value.Text);

                        // The troc value combines the troc name, the priority number and the
                        // numeric value.
                        MainWindow.listRoomController.menu.configAvanced.deviceObject.TrocGenerator(out output.trocValue, trocName, trocPriority, trocValueInt);

                        // A fresh line object, whose advancedLinkId is copied over only when it
                        // replaces an existing entry.
                        line = new Device_Object.MAP_DATA_LINE();

                        line.mapInput = input;
                        line.mapOutput = output;

                        if(winName.Contains(NAMEWINDOWADD))
                        {
                            MainWindow.listRoomController.room.advancedLinks.Insert(index+1,MainWindow.listRoomController.room.advancedLinks[index]);
                        }

                        // A null list is replaced by a new one holding just this line.
                        if(MainWindow.listRoomController.room.advancedLinks == null)
                        {
                            MainWindow.listRoomController.room.advancedLinks =new List<MAP_DATA_LINE>();
                            MainWindow.listRoomController.room.advancedLinks.Add(line);
                        }
                        else if(MainWindow.listRoomController.room.advancedLinks.Count > index && index != -1)
                        {
                            // The new line takes the advancedLinkId of the entry at index before
                            // replacing it; an index of -1 or one past the end falls through to
                            // the append branch instead.
                            Device_Object.MAP_DATA_LINE lineBis = new Device_Object.MAP_DATA_LINE();
                            lineBis = MainWindow.listRoomController.room.advancedLinks[index];
                            line.advancedLinkId = lineBis.advancedLinkId;
                            MainWindow.listRoomController.room.advancedLinks.RemoveAt(index);
                            MainWindow.listRoomController.room.advancedLinks.Insert(index,line);
                        }
                        else
                        {
                            MainWindow.listRoomController.room.advancedLinks.Add(line);
                        }

                        // Every save except an update advances the running indexMapDataLine, so a
                        // later save from a window without a prefixed name targets the next slot.
                        if (!winName.Contains(NAMEWINDOWUPDATE))
                        {
                            MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine++;
                        }
                        
                        // The advanced view is rebuilt from scratch: it is cleared, indexLine is
                        // reset to 0, and then the basic list and the advanced list are loaded in
                        // that order.
                        MainWindow.listRoomController.menu.configAvanced.LV_MAP_View.Items.Clear();
                        MainWindow.listRoomController.menu.configAvanced.indexLine = 0;
                        MainWindow.listRoomController.menu.configAvanced.LoadTab(MainWindow.listRoomController.listMapDataBasique,"Basique");
                        MainWindow.listRoomController.menu.configAvanced.LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");
                        CloseWindow();
                    }
                    else
                    {
                        // CloseWindow is not called here, so the window stays open.
                        information.NbMaxLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here at normal priority; CloseWindow is reached only on
                // success, so the window stays open.
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de valider les données
        /// </summary>
        private bool Validate()
        {
            try
            {
                // The checks follow the form from input to external device, output and properties,
                // and return false at the first missing entry; a false result makes BT_Save_Click
                // do nothing.
                if (UC_Input.CB_Name.SelectedIndex == -1)
                {
                    return false;
                }
                if (UC_Input.CB_Instance.SelectedItem == null)
                {
                    return false;
                }
                if (UC_Input.CB_Property.SelectedIndex == -1)
                {
                    return false;
                }

                if (UC_External.CB_externalDevice.SelectedIndex == -1)
                {
                    return false;
                }
                // Only emptiness is checked here; whether the text parses as a number is left to
                // ToUInt32 in BT_Save_Click.
                if(UC_External.TB_ExternalDeviceID.Text == "")
                {
                    return false;
                }

                if (UC_Output.CB_Name.SelectedIndex == -1)
                {
                    return false;
                }
                if (UC_Output.CB_Instance.SelectedItem == null)
                {
                    return false;
                }
                if (UC_Output.CB_Property.SelectedIndex == -1)
                {
                    return false;
                }

                if (UC_Property.CB_Troc.SelectedIndex == -1)

                {
                    return false;
                }
                if (UC_Property.CB_Priority.SelectedIndex == -1)
                {
                    return false;
                }
                if (UC_Property.TB_Value.Text == "")
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception counts as invalid.
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Permet de charger les donnée importante dans leurs bonnes listes pour les objets BACnet et les troc
        /// </summary>
        /// <param name="MyIOPR">Model entrée</param>
        /// <param name="MyOOPR">Model sortie</param>
        public void GetAllDataInExpertConfig(Device_Object.INPUT_DEVICE_OPR[] MyIOPR
                                              ,Device_Object.OUTPUT_DEVICE_OPR[] MyOOPR)
        {
            try
            {
                // Keeps the full arrays; afterwards only OOPR[0] is read again, for the troc and
                // device lists.
                IOPR = MyIOPR;
                OOPR = MyOOPR;

                int indexInput = 0;
                int indexOutput = 0;

                IOPR1 = new INPUT_DEVICE_OPR[MyIOPR.Length];
                // Entries with a null property list are skipped, and the kept ones are packed from
                // 0 so that combo position equals array position. For example, if entries 0 and 2
                // have properties and entry 1 does not, the combo shows the names of entries 0 and
                // 2 at positions 0 and 1, and IOPR1[1] holds entry 2.
                for (int i = 0; i < MyIOPR.Length; i++)
                {
                    if(IOPR[i].propertyIdentifier != null)
                    {
                        UC_Input.CB_Name.Items.Insert(indexInput, IOPR[i].objectIdentifier.objectName);
                        IOPR1[indexInput] = IOPR[i];
                        indexInput++;
                    }
                }

                OOPR1 = new OUTPUT_DEVICE_OPR[MyOOPR.Length];
                for (int i = 0; i < MyOOPR.Length; i++)
                {
                    if(OOPR[i].propertyIdentifier != null)
                    {
                        UC_Output.CB_Name.Items.Insert(indexOutput, OOPR[i].objectIdentifier.objectName);
                        OOPR1[indexOutput] = OOPR[i];
                        indexOutput++;
                    }
                }

                // Troc names and external device names come only from the first output entry, so
                // an empty output array throws here, after the name lists are already filled, and
                // is logged at high priority.
                for (int i = 0; i < OOPR[0].trocValue.Length; i++)
                {
                    UC_Property.CB_Troc.Items.Insert(i, OOPR[0].trocValue[i].trocObjectName);
                }

                // Priority labels are added in enum order as translated text, and BT_Save_Click
                // turns the chosen label back into the enum.
                foreach (var value in Enum.GetValues(typeof(Priority)))
                {
                    UC_Property.CB_Priority.Items.Add(PriorityEnumTranslator.Enum2Translation((Priority)value));
                }
                
                for (int i = 0; i < OOPR[0].deviceIndentifier.Length; i++)
                {
                    UC_External.CB_externalDevice.Items.Insert(i, OOPR[0].deviceIndentifier[i].externalDeviceObjectName);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de charger les instances en fonction de l'objet BACnet sélectionné
        /// </summary>
        private void CB_InputName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Both dependent lists are cleared first, which also drops any earlier instance
                // and property choice. Instances are then listed as numbers 0 to instance-1; for
                // example, an instance count of 3 gives 0, 1 and 2.
                UC_Input.CB_Instance.Items.Clear();
                UC_Input.CB_Property.Items.Clear();
                for (int i = 0; i < IOPR1[UC_Input.CB_Name.SelectedIndex].instance; i++)
                {
                    UC_Input.CB_Instance.Items.Add(i);
                }
                for (int i = 0; i < IOPR1[UC_Input.CB_Name.SelectedIndex].propertyIdentifier.Length; i++)
                {
                    // Property items are the entries' objectName text, which the save step
                    // resolves back to identifiers by name.
                    UC_Input.CB_Property.Items.Add(IOPR1[UC_Input.CB_Name.SelectedIndex].propertyIdentifier[i].objectName);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Permet de charger les instances en fonction de l'objet BACnet sélectionné
        /// </summary>
        private void CB_OutputName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Works the same way as the input handler, but uses OOPR1 and the output combos.
                UC_Output.CB_Instance.Items.Clear();
                UC_Output.CB_Property.Items.Clear();
                for (int i = 0; i < OOPR1[UC_Output.CB_Name.SelectedIndex].instance; i++)
                {
                    UC_Output.CB_Instance.Items.Add(i);
                }

                for (int i = 0; i < OOPR1[UC_Output.CB_Name.SelectedIndex].propertyIdentifier.Length; i++)
                {
                    UC_Output.CB_Property.Items.Add(OOPR1[UC_Output.CB_Name.SelectedIndex].propertyIdentifier[i].objectName);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Set by Window_KeyDown when Alt and F4 are held down together; the next Closing event is
        /// then cancelled and the flag cleared, so Alt+F4 does not close this dialog.
        /// </summary>
        bool ALT_F4 = false;
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling consumes the flag, so only the one close attempt right after the key
            // press is blocked; the Close call in CloseWindow passes when no Alt+F4 was recorded.
            if (ALT_F4 == true)
            {
                e.Cancel = true;
                ALT_F4 = false;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //these will capature and handle key combination from Alt + F4
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                // Keyboard state is queried directly rather than through e.Key, which reports
                // Key.System while Alt is held; either Alt key counts.
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }
        #endregion
    }
}
