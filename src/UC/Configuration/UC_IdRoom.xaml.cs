/*
 * Runs the first configuration page for a room controller. The constructor fills the floor and
 * time-zone lists and loads RC IP references from the product database. It then pre-fills the
 * name, the note and the last three id pairs from the shared MainWindow.listRoomController state,
 * and binds the Data object. When the three hex pairs are typed and all pass their rules on step
 * 1, a BACnet instance is computed and stored, and the page is saved through SaveUpdateIdRoom.
 * That method writes the first peripheral, the flow controller record and the names shown in the
 * project tree. Next saves when the step validation passes; Menu saves when the name is valid on
 * step 1, then shows the room menu.
 */
using Product_Configuration_Tool.DataAccess;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.Configuration
{
    public partial class UC_IdRoom : UserControl
    {
        //Valeur d'initialisation pour le menu
        public int creat1 ;
        /// <summary>
        /// creat1 to creat3 are set to 0 at the end of the constructor and to 1 when the Menu
        /// button is clicked; this class only writes them.
        /// </summary>
        public int creat2 ;
        public int creat3 ;
        public int indexMapDataLine;

        //Variable qui reçoit les élements contenu dans le fichier lauguage.
        List<string> floors = new List<string>();
        //Variable qui reçoit les reférences de rc contenu dans la base de donnée.
        List<string> refRc = new List<string>();

       /// <summary>
       /// Only one floor is generated, so CB_Floor holds the single entry "Floor 1".
       /// </summary>
       int nbFloor = 1;
       /// <summary>
       /// Loads the not-valid icon that ValidConfigMacAddress puts on the IdRoom and Supervision
       /// steps.
       /// </summary>
       Images images = new Images();

        /// <summary>
        /// Its name and id-pair properties are filled in the constructor before it becomes the
        /// DataContext.
        /// </summary>
        public Data data = new Data();


        /// <summary>
        /// Constructeur de la première page du programme Configurateur IHM
        /// </summary>
        public UC_IdRoom()
        {
            // Must run first: every control used below, including the validation rule objects
            // given messages further down, exists only after it.
            InitializeComponent();
            #region inscription des evenements
            // The Menu button is wired to BT_Cancel_Click, which saves and returns to the room
            // menu rather than discarding anything.
            BT_Menu.Click += BT_Cancel_Click;
            BT_Next.Click += bt_Next_Click;

            #endregion

            
            //On rempli la liste avec les floor
            for (int i = 1; i <= nbFloor; i++)
            {
                
                floors.Add("Floor " + i.ToString());
            }
            //On donne la liste des floors à la comboBox
            CB_Floor.ItemsSource = floors;

            //On selectionne le premier floor de la combobox
            CB_Floor.SelectedIndex = 0;

            //On vérifie si la propriété peripheral de la base de donnée n'est pas null et si elle contient des données.
            if (MainWindow.listRoomController.room.peripherals != null && MainWindow.listRoomController.room.peripherals.Count != 0)
            {
                //On met en variable la propritété info pour inserer le texte dans le textBox TB_NameRoom
                data.TheNameRoom = MainWindow.listRoomController.room.peripherals[0].info;
            }
            // Requete en fonction de la familly 
            var sqlRf = MainWindow.bddProducts.Command("Select r.* From reference as r Where reference_description LIKE 'RC IP%'");
            // The LIKE pattern keeps references whose description starts with "RC IP"; with no
            // matching row the read loop is skipped and refRc stays empty.
            if (sqlRf.HasRows)
            {
                while (sqlRf.Read())
                {
                    //On rempli la List refRc avec les RC IP.
                    refRc.Add(sqlRf["reference_Ref"].ToString());
                }
            }



            // The reference and id are read from the first peripheral, which this page treats as
            // the room controller itself; with no peripherals the id pairs fall back to IdRc.
            if(MainWindow.listRoomController.room.peripherals!=null && MainWindow.listRoomController.room.peripherals.Count != 0)
            {
                //On met en variable la propritété reference pour inserer le texte dans le textBlock TB_RefRcIp
                LA_RefRcIp.Content = MainWindow.listRoomController.room.peripherals[0].reference;

                // The id is a 17-character string of colon-separated pairs, so Substring(9,2),
                // (12,2) and (15,2) take characters 9-10, 12-13 and 15-16, the last three pairs,
                // one per text box; a non-empty id must be at least 17 characters long for these
                // calls.
                if (MainWindow.listRoomController.room.peripherals[0].id != null && MainWindow.listRoomController.room.peripherals[0].id != "")
                {
                    //On met en variable l'addresse mac de la base de donnée pour inserer les 3 charactéres dans les 3 Textbox.
                    data.TheIdRoomControllerMac1 = MainWindow.listRoomController.room.peripherals[0].id.Substring(9,2);
                    data.TheIdRoomControllerMac2 = MainWindow.listRoomController.room.peripherals[0].id.Substring(12, 2);
                    data.TheIdRoomControllerMac3 = MainWindow.listRoomController.room.peripherals[0].id.Substring(15, 2);
                }
            }
            else if (!string.IsNullOrEmpty(MainWindow.listRoomController.IdRc))         
            {
                // Same slicing applied to IdRc, used when the room has no peripheral yet.
                data.TheIdRoomControllerMac1 = MainWindow.listRoomController.IdRc.Substring(9, 2);
                data.TheIdRoomControllerMac2 = MainWindow.listRoomController.IdRc.Substring(12, 2);
                data.TheIdRoomControllerMac3 = MainWindow.listRoomController.IdRc.Substring(15, 2);
            }
            //On met en context la Class Data
            DataContext = data;

            //On met en variable la propritété Note pour inserer le texte dans le textBox RT_Note
            if (MainWindow.listRoomController.room.Note != null)
            {
                RT_Note.Text = MainWindow.listRoomController.room.Note;
            }

            // Every visible text comes from the translator; the three id validators share the
            // invalid-RC message, and the name validator carries the value-required message that
            // BT_Cancel_Click relies on.
            LA_TitleIdRoom.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleIdRoom;
            LA_NameRoom.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameRoom;
            La_RefRc.Content = MainWindow.translatorManager.translatorManagerLabels.labelReferenceRc;
            LA_IdRoomController.Content = MainWindow.translatorManager.translatorManagerLabels.labelIdRoomController;
            LA_Note.Content = MainWindow.translatorManager.translatorManagerLabels.labelNote;
            LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            LA_LibBtnNext.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep2;
            validationError.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageInvalidRc;
            validationError1.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageInvalidRc;
            validationError2.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageInvalidRc;
            validationErrorNameRoom.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            TB_NameRoom.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.nameRcStept1;
            TB_IdRoomController1.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;
            TB_IdRoomController2.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;
            TB_IdRoomController3.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;

            #region TimeZone

            //Labl TimeZone
            LA_TimeZone.Content = MainWindow.translatorManager.translatorManagerLabels.timeZone;

            //Passage de la liste des fuseaux horaires au ComboBox
            var x = TimeZoneInfo.GetSystemTimeZones();
            // The items are TimeZoneInfo objects, so each one shows as its ToString(), the zone's
            // display name.
            CB_TimeZone.ItemsSource = x;


            if (MainWindow.listRoomController.room.TimeZone != null)
            {
                // Selecting by Text matches the stored string against the shown names, which lines
                // up with SaveUpdateIdRoom storing SelectedItem.ToString().
                CB_TimeZone.Text = MainWindow.listRoomController.room.TimeZone;
            } 
            else
            {
                // Without a saved zone, the machine's local zone is offered as the default.
                CB_TimeZone.SelectedItem = TimeZoneInfo.Local;
            }

            #endregion

            // Reset only after all setup above has run.
            creat1 = 0;
            creat2 = 0;
            creat3 = 0;
        }

        /// <summary>
        /// Conversion des adresses mac en BacNet Instance
        /// </summary>
        private void BacNet_Calcul()
        {
            // The id is rebuilt as prefix plus three pairs joined by colons. With a nine-character
            // prefix and two-character pairs it is 17 characters long, and Substring(12) keeps
            // only the second and third pairs. Removing the colon and parsing in base 16 gives the
            // instance: pairs 1A and 2B become "1A2B" = 6699. The result therefore ranges from 0
            // to 65535, and the first pair has no effect on it.
            try
            {
                /*On converti MAC Id en chaine de description hexadecimal pour en faire un id Bacnet*/
                int BacNet = Convert.ToInt32((LA_StartIdRoomController.Content.ToString().Replace(" ", "")
                                                       + TB_IdRoomController1.Text + ":"
                                                       + TB_IdRoomController2.Text + ":"
                                                       + TB_IdRoomController3.Text).Substring(12).Replace(":", ""), 16);

                // The instance is set on the shared systemManagement object before that object is
                // persisted.
                MainWindow.listRoomController.systemManagement.bacnetInstance = BacNet;

                // A flowControllerId of 0 means no system-management record exists yet. The record
                // is then linked to the room's ElementId and created, and the returned id is kept
                // so later edits take the update path.
                if (MainWindow.listRoomController.systemManagement.flowControllerId == 0)
                {
                    MainWindow.listRoomController.systemManagement.flowControllerId = MainWindow.listRoomController.room.ElementId;
                    MainWindow.listRoomController.systemManagement.systemManagementId = DataAccessTool.CreateSystemManagement(MainWindow.listRoomController.systemManagement);
                }
                else
                {
                    DataAccessTool.UpdateSystemManagement(MainWindow.listRoomController.systemManagement);
                }
            }
            catch (Exception error)
            {
                // Failures, such as a pair that is not hex or a string shorter than 12 characters,
                // are logged at low priority and the page stays usable.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        /// <summary>
        /// Evenement CLick sur le bouton suivant de la 1er page dans les configurations d'une Rc
        /// </summary>
        private void bt_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //On met en variable le retour de la fonction ValidationData pour valider les informations de cette page
                ValidationResult result;
                // ValidationData reports through its out parameter whether the whole step is
                // valid; nothing is saved unless it is.
                MainWindow.listRoomController.menu.stepsForARoom.ValidationData(out result);
                if (result.IsValid)
                {
                    //On met en variable une save
                    SaveUpdateIdRoom(1);

                    //On met à jour les images du menu
                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                }
                else
                {
                    // On failure the name box is pushed through its binding so its validation
                    // rules run and the error shows on that box.
                    TB_NameRoom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }


            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        /// <summary>
        /// Fonction qui sauvgarde les informations saisi dans la page courante
        /// </summary>
        /// <param name="i">saveUp</param> 
        public void SaveUpdateIdRoom(int i)
        {
            try
            {
                // A room without an ElementName is replaced by a fresh FlowController before any
                // field is written to it.
                if (MainWindow.listRoomController.room.ElementName == null)
                {
                    MainWindow.listRoomController.room = new DataModel.FlowController();
                }

                MainWindow.listRoomController.room.Note = RT_Note.Text;

                //On concanéne les trois TexBox pour en faire une seule phrase
                string phraseIdController = LA_StartIdRoomController.Content.ToString().Replace(" ", "")
                                            + TB_IdRoomController1.Text + ":"
                                            + TB_IdRoomController2.Text + ":"
                                            + TB_IdRoomController3.Text;
                //Remplacement des ":" pour les TB_IdRoomController1/2/3
                string phraseId = phraseIdController.Replace(":", "");
                // The hex rule, built with "TextHexa" and 12, checks the id with its colons
                // removed and upper-cased; its result is used only when the id is stored below.
                ValidationResult validationResult = new RegexValidationRule("TextHexa", 12).Validate(phraseId.ToUpper(), System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

                //recherche si une database existe
                if (MainWindow.listRoomController.room.peripherals == null)
                {
                    // Ensures the list exists before the first peripheral is read from it.
                    MainWindow.listRoomController.room.peripherals = new List<AProject.Peripheral>();
                }

                // An empty list gives default values here, so the name, note and time zone are
                // still saved below.
                AProject.Peripheral peripheral = new AProject.Peripheral()
                {
                    info = TB_NameRoom.Text.TrimEnd(),
                    version = MainWindow.listRoomController.room.peripherals.FirstOrDefault().version,
                    peripheralId = MainWindow.listRoomController.room.peripherals.FirstOrDefault().peripheralId,
                    media = MainWindow.listRoomController.room.peripherals.FirstOrDefault().media,
                    type = MainWindow.listRoomController.room.peripherals.FirstOrDefault().type,
                    flowControllerId = MainWindow.listRoomController.room.ElementId
                };

                //On vérifie si la list de reference récup de la BDD est pas vide pour la listPeripheral et que la reference de cette dernière n'est pas vide
                if (MainWindow.listRoomController.room.peripherals.Count != 0 && MainWindow.listRoomController.room.peripherals[0].reference != "" && MainWindow.listRoomController.room.peripherals[0].reference != null)
                {
                    // Reached only when the first peripheral already has a reference. The copy
                    // keeps its reference, units, I/O lists, positions, OBI objects and thermo
                    // info, so only the name and id change.
                    peripheral.info = TB_NameRoom.Text.TrimEnd();
                    peripheral.reference = MainWindow.listRoomController.room.peripherals[0].reference;
                    peripheral.periphUnits = MainWindow.listRoomController.room.peripherals[0].periphUnits;
                    // The id is kept only when it has exactly 17 characters and passes the hex
                    // rule, as with three two-character pairs after a nine-character prefix;
                    // otherwise it is stored as an empty string.
                    if (phraseIdController.LongCount() == 17 && validationResult.IsValid)
                    {
                        peripheral.id = phraseIdController.ToUpper();
                    }
                    else
                    {
                        peripheral.id = "";
                    }
                    peripheral.InputOrOutput = MainWindow.listRoomController.room.peripherals[0].InputOrOutput;
                    peripheral.listPositionInRc = MainWindow.listRoomController.room.peripherals[0].listPositionInRc;
                    peripheral.listinput = MainWindow.listRoomController.room.peripherals[0].listinput;
                    peripheral.listOutput = MainWindow.listRoomController.room.peripherals[0].listOutput;

                    peripheral.listObjectObi = MainWindow.listRoomController.room.peripherals[0].listObjectObi;
                    peripheral.infoThermo = MainWindow.listRoomController.room.peripherals[0].infoThermo;

                    // Removing and then inserting at index 0 swaps in the new object while keeping
                    // it first, the slot this page reads from.
                    MainWindow.listRoomController.room.peripherals.RemoveAt(0);
                    MainWindow.listRoomController.room.peripherals.Insert(0, peripheral);

                    // Persists the replacement before the display list is updated.
                    DataAccessTool.UpdatePeripheral(peripheral);

                    //On utilise une variable temp et on modifie uniquement le nom dans la liste d'affichage
                    var tempIndex = MainWindow.listRcTreeView.FindIndex(p => p.peripheralId == peripheral.peripheralId);
                    // The display list is matched on peripheralId. Replacing at the same index
                    // keeps its order, and a missing entry leaves the list unchanged.
                    if (tempIndex != -1)
                    {
                        MainWindow.listRcTreeView.RemoveAt(tempIndex);
                        MainWindow.listRcTreeView.Insert(tempIndex, peripheral);
                    }
                }

                #region replace the peripheral by the new updated for the menus
                // old info to update the TreeView
                string oldInfo = MainWindow.listRoomController.room.peripherals.FirstOrDefault().info;

                // Pour la save on creer de nouveau items que l'on met à jour
                string newInfo        = RT_Note.Text;
                // The current time and the running assembly's version are saved together with the
                // flow controller.
                DateTime localDate    = DateTime.Now;
                string assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // With no selection, the room's previous TimeZone value is kept and saved again.
                if (CB_TimeZone.SelectedItem != null)
                {
                    MainWindow.listRoomController.room.TimeZone = CB_TimeZone.SelectedItem.ToString();
                }

                //Mise à jour des informations dans le fichier project
                DataAccessTool.UpdateFlowController(MainWindow.listRoomController.room.ElementId,
                                                    peripheral.info,
                                                    newInfo,
                                                    localDate,
                                                    oldInfo,
                                                    assemblyVersion,
                                                    MainWindow.listRoomController.room.TimeZone);

                // The project tree's DataContext holds the buildings; names are changed on those
                // objects so the tree shows the new name.
                var localStructure = (MainWindow.treeProject.DataContext as ObservableCollection<DataModel.Building>);
                AProject.Peripheral tmpRc   = MainWindow.listRoomController.room.peripherals.FirstOrDefault();

                // A room may sit in a space directly under a building or under a storey, so both
                // are searched; the first flow controller whose ElementId matches ends the method
                // with return.
                foreach (DataModel.Building building in localStructure)
                {
                    foreach (DataModel.Space space in building.Spaces)
                    {
                        foreach (DataModel.FlowController roomController in space.FlowControllers)
                        {
                            if (roomController.ElementId == MainWindow.listRoomController.room.ElementId)
                            {
                                roomController.ElementName = peripheral.info;
                                // Under a building only the name is renamed here; Identifier and
                                // the version are left as they are.
                                foreach (DataModel.RoomController controler in roomController.RoomControllers)
                                {
                                    if (controler.RoomControllerId == peripheral.peripheralId)
                                    {
                                        controler.Name = peripheral.info;
                                        return;
                                    }
                                }

                                // A matching flow controller with no matching room controller also
                                // ends the search here.
                                return;
                            }
                        }
                    }
                    foreach (DataModel.BuildingStorey buildingStore in building.BuildingStoreys)
                    {
                        foreach (DataModel.Space space in buildingStore.Spaces)
                        {
                            foreach (DataModel.FlowController roomController in space.FlowControllers)
                            {
                                if (roomController.ElementId == MainWindow.listRoomController.room.ElementId)
                                {
                                    roomController.ElementName = peripheral.info;
                                    foreach (DataModel.RoomController controler in roomController.RoomControllers)
                                    {
                                        if (controler.RoomControllerId == peripheral.peripheralId)
                                        {
                                            controler.Name = peripheral.info;
                                            // Under a storey the entry also receives the new id,
                                            // which is empty when the id failed its checks.
                                            controler.Identifier = peripheral.id;
                                            // Each listRc entry with the same reference and id
                                            // copies its version onto the first peripheral and
                                            // persists it; when several entries match, the last
                                            // one wins.
                                            for (int index = 0; index < MainWindow.listRc.Count; index++)
                                            {
                                                if (tmpRc.reference == MainWindow.listRc[index].reference && tmpRc.id == MainWindow.listRc[index].id)
                                                {
                                                    tmpRc.version = MainWindow.listRc[index].version;
                                                    DataAccess.DataAccessTool.UpdatePeripheralVersion(tmpRc.peripheralId, MainWindow.listRc[index].version);
                                                }
                                            }
                                            // tmpRc is the object FirstOrDefault returned, so this
                                            // puts the same object back into slot 0 with its
                                            // version updated.
                                            MainWindow.listRoomController.room.peripherals[0] = tmpRc;
                                            return;
                                        }
                                    }

                                    return;
                                }
                            }
                        }
                    }
                }

                #region Initialisation des collections

                // Only reached when no tree entry matched, since every match returns above; the
                // advanced links and scenarios lists are then created empty if missing.
                if (MainWindow.listRoomController.room.advancedLinks == null)
                {
                    MainWindow.listRoomController.room.advancedLinks = new List<Device_Object.MAP_DATA_LINE>();
                }

                if (MainWindow.listRoomController.room.scenarios == null)
                {
                    MainWindow.listRoomController.room.scenarios = new List<AProject.Scenario>();
                }

                #endregion

                #endregion
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }

        }

        /// <summary>
        /// Evenemnet CLick sur le bouton Menu de la 1er page dans les configurations d'une Rc
        /// </summary>
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set to 1 before the name check, so they change even when the name is rejected
                // and the page stays open.
                creat1 = 1;
                creat2 = 1;
                creat3 = 1;

                // The name must pass its rule before anything is saved or the page changes;
                // otherwise the click has no effect.
                if (validationErrorNameRoom.Validate(TB_NameRoom.Text, System.Globalization.CultureInfo.CreateSpecificCulture("en-US")).IsValid)
                {
                    // Step 1 saves this page, passing 0 as the save flag, while step 5 saves
                    // supervision instead.
                    if (MainWindow.curentStep == StepsInProject.step1)
                    {
                        SaveUpdateIdRoom(0);
                    }
                    //Permet de d'enlever les abonnement aux events 
                    if (MainWindow.curentStep == StepsInProject.step5)
                    {
                        MainWindow.listRoomController.supervision.Save();
                    }
                    // The current step is switched to menu before the menu control is built and
                    // placed in the tab item.
                    MainWindow.curentStep = StepsInProject.menu;
                    UC.Menus.UC_MenuRoom localMenu = MainWindow.listRoomController.menu.TheMenu();
                    MainWindow.listRoomController.TI_Item.Content = localMenu;
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, error);
            }

        }

        /// <summary>
        /// Méthode pour ne pas permettre la saisis de caractère spéciaux dans le TextBox TB_NameRoom
        /// </summary>
        private void TB_NameRoom_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                // Only the last character of the typed text is checked. Letters and digits of any
                // script pass, while spaces, punctuation and symbols are blocked by setting
                // Handled.
                if (char.IsNumber(e.Text, e.Text.Length - 1) || char.IsLetter(e.Text, e.Text.Length - 1))
                {
                    // si ce n'est pas un caractère speciau
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }


        /// <summary>
        /// Evenement TextChanged sur la TextBox TB_IdRoomController1
        /// </summary>
        private void TB_IdRoomController1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                ValidConfigMacAddress(tb);
                // Focus moves to the next box once this one reaches its MaxLength, so the three
                // pairs can be typed in one go.
                if (TB_IdRoomController1.Text.Length == TB_IdRoomController1.MaxLength)
                {
                    Keyboard.Focus(TB_IdRoomController2);
                }


            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        /// <summary>
        /// Evenement TextChanged sur la TextBox TB_IdRoomController2
        /// </summary>
        private void TB_IdRoomController2_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                ValidConfigMacAddress(tb);
                if (TB_IdRoomController2.Text.Length == TB_IdRoomController2.MaxLength)
                {
                    // Moves on to the last box once the second one is full.
                    Keyboard.Focus(TB_IdRoomController3);
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        /// <summary>
        /// Evenement TextChanged sur la TextBox TB_IdRoomController3
        /// </summary>
        private void TB_IdRoomController3_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                // The last box has no box after it, so only validation runs.
                ValidConfigMacAddress(tb);

            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }

        }

        /// <summary>
        /// Fonction qui permet de valider si les éléments sont bon dans les 3 TextBox de l'adresse mac
        /// </summary>
        /// <param name="tb">TextBox</param>
        void ValidConfigMacAddress(TextBox tb)
        {
            try
            {
                // All three boxes are validated on every change, whichever box raised it, because
                // the save below needs the full id.
                ValidationResult valid8 = validationError.Validate(TB_IdRoomController1.Text, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                ValidationResult valid9 = validationError1.Validate(TB_IdRoomController2.Text, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                ValidationResult valid10 = validationError2.Validate(TB_IdRoomController3.Text, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

                // Saving needs all three pairs valid, step 1 active and the changed box holding
                // exactly two characters. BacNet_Calcul runs first, so the system-management
                // record is written before the page is saved.
                if ((valid8.IsValid && valid9.IsValid && valid10.IsValid && MainWindow.curentStep == StepsInProject.step1) && (tb.Text.Length == 2))
                {
                    BacNet_Calcul();
                    SaveUpdateIdRoom(0);
                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.IdRoomSelected();
                }
                else
                {
                    // Any other state marks both the IdRoom and Supervision steps with the
                    // not-valid icon, including edits made outside step 1.
                    MainWindow.listRoomController.menu.stepsForARoom.IdRoom.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", MainWindow.listRoomController.menu.stepsForARoom.IdRoom.IM_StepState.Source);
                    MainWindow.listRoomController.menu.stepsForARoom.Supervision.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", MainWindow.listRoomController.menu.stepsForARoom.Supervision.IM_StepState.Source);
                }

            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }
    }


}
