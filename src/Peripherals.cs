/*
 * Drives the peripherals step of a room. It builds the on-screen list of the room's peripherals,
 * opens the add, update and parameter windows, and deletes either one peripheral with its children
 * or all listed peripherals. LoadList rebuilds the list from
 * MainWindow.listRoomController.room.peripherals and nests child items under their parent through
 * parentIndex. A deletion is confirmed in a message window, then DeletePeripheral runs on the
 * bwDelete background worker behind a waiting window; the completion handler closes that window,
 * calls peripheralSelected and reloads the list. Shared state lives in static MainWindow members,
 * and the list page is saved in _currentProductsPage before a dialog opens so that LoadList can
 * restore it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.List;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;
using Product_Configuration_Tool.Windows;
using Product_Configuration_Tool.Windows.Configuration;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Within this class, LoadList is called from the constructor and from
    /// bwDelete_RunWorkerCompleted. Every handler, the background deletion and the list rebuild
    /// read and write the same room peripherals and scenarios through
    /// MainWindow.listRoomController.
    /// </summary>
    public class Peripherals : IDisposable
    {
        /// <summary>
        /// Name given to the generic list control that the constructor builds and stores in the
        /// room menu.
        /// </summary>
        private const string NAMEUCLIST = "ListPeripherals";
        private const string NAMEBTNDELETE = "BT_Delete";
        /// <summary>
        /// NAMEBTNUPDATE, NAMEWINDOWSETTING and NAMEWINDOWADDPERIPHERAL are used as prefixes, and
        /// the handlers append the peripheral index to them. For entry 4, UpdatePeriphClick names
        /// the save button BT_Update4 and the window newWindowAddPeripheral4.
        /// </summary>
        private const string NAMEBTNUPDATE = "BT_Update";
        private const string NAMEBTNPARMAM = "BT_Parmam";
        private const string NAMEBTNUPDATEPERIPH = "BT_UpdatePeriph";
        /// <summary>
        /// Prefixes placed before the id text and the reference text of each list item, so a
        /// reference ABC is shown as "Ref : ABC".
        /// </summary>
        private const string LABELID = "ID : ";
        private const string LABELREF = "Ref : ";
        private const string NAMEWINDOWSETTING = "WindowParma";
        private const string NAMEWINDOWADDPERIPHERAL = "newWindowAddPeripheral";
        /// <summary>
        /// Confirmation dialog shared by the delete-all prompt and the delete-one prompt. Each
        /// prompt replaces it, and BT_NoOrRetry_Click closes whichever instance is current.
        /// </summary>
        private WD_Message windowsMessage;
        /// <summary>
        /// Waiting window opened just before bwDelete starts and closed in
        /// bwDelete_RunWorkerCompleted once the deletion has returned.
        /// </summary>
        WD_WindowWaiting windowWait;
        /// <summary>
        /// List page saved by the click handlers before they open a dialog and reapplied by
        /// LoadList after a rebuild, so the user returns to the page they were on. It starts at 0
        /// for a new object.
        /// </summary>
        private int _currentProductsPage;

        /// <summary>
        /// Generic parameter window that ParamClick creates for any peripheral that is not a
        /// thermostat, a user interface or a thermostat slave.
        /// </summary>
        public WD_SettingPeripheral windowSetting;

        /// <summary>
        /// Top-level list items in display order, rebuilt by LoadList in step with the control's
        /// CollectionSource. The delete-all path of DeletePeripheral reads each item's Index from
        /// position 1 onward, so the item at position 0 is not deleted there.
        /// </summary>
        public ObservableCollection<UC_ItemsListCheckBox> collection;

        /// <summary>
        /// Add/update window. BT_Add_Click and UpdatePeriphClick replace it, and Dispose closes
        /// whichever one is current.
        /// </summary>
        public WD_AddPeripheral windowAddPeripheral;

        public WD_SettingUserInterface wdSettingUserInterface;

        public WD_SettingThermostatSlave wdSettingThermostatSlave;

        /// <summary>
        /// Scratch item reused by LoadList: it is reassigned for each top-level peripheral before
        /// being filled and added to the lists.
        /// </summary>
        private UC_ItemsListCheckBox itemCkeckBoxRc = new UC_ItemsListCheckBox();

        /// <summary>
        /// Module window kept only so that DeleteLinkVirtualKeycard can be called at the end of
        /// each single-peripheral delete pass when the virtual keycard is not active.
        /// </summary>
        private WD_ModuleHotel moduleHotel = new WD_ModuleHotel();

        /// <summary>
        /// Reference list that UpdatePeriphClick extends. It works on the instance held by
        /// stepsForARoom.peripherals and appends the current reference when that reference is not
        /// already present.
        /// </summary>
        public List<string> listRef = new List<string>();

        /// <summary>
        /// Number appended to the default information text in BT_Add_Click. With the initial value,
        /// that text is the translated prefix followed by 1.
        /// </summary>
        public int nbPerpheral = 1;

        /// <summary>
        /// Thermostat settings window. ParamClick replaces it when a thermostat is opened, and
        /// DeletePeripheral calls GetNbUniteByType on whichever instance the field holds to know
        /// how many actuator outputs to free.
        /// </summary>
        public WD_SettingThermostat wdSettingThermo = new WD_SettingThermostat();

        /// <summary>
        /// Runs DeletePeripheral off the UI thread. Its argument is a List&lt;object&gt; whose
        /// first element chooses between the delete-all branch and deleting the indices that
        /// follow.
        /// </summary>
        public BackgroundWorker bwDelete = new BackgroundWorker();

        /// <summary>
        /// Builds a fresh generic list control, stores it in the room menu, wires its menu,
        /// previous, next, delete and add buttons, fills it and sets its captions. The worker's
        /// DoWork and RunWorkerCompleted handlers are attached once here; the Yes handlers only
        /// call RunWorkerAsync.
        /// </summary>
        public Peripherals()
        {
            collection = new ObservableCollection<UC_ItemsListCheckBox>();
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric = new UC_ListGeneric
            {
                Name = NAMEUCLIST,
                RowsContainer = { Height = (MainWindow.heightListView - 255 - 50) },
                IsOnLoad = true,
                BO_Add = { Visibility = Visibility.Hidden },
                BO_Scan = { Visibility = Visibility.Hidden }
            };
            // The menu, previous and next buttons lead to BT_OK_Click, BT_Back_Click and
            // BT_Next_Click. The list's own delete button is made visible and asks to delete every
            // peripheral.
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_Menu.Click += BT_OK_Click;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_Previous.Click += BT_Back_Click;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_Next.Click += BT_Next_Click;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_Delete.Visibility = Visibility.Visible;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_Delete.Click += BT_Delete_Click;
            // The control's add button is shown and opens WD_AddPeripheral through BT_Add_Click.
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_AddPeriphOrScenario.Visibility = Visibility.Visible;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.BT_AddPeriphOrScenario.Click += BT_Add_Click;
            // Runs only after the control has been stored in the menu, because LoadList clears and
            // fills that stored control's CollectionSource.
            LoadList();
            // Captions of the list buttons come from the translation manager, so they follow the
            // selected language.
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_LibBtnPrevious.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep1;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_LibBtnNext.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep3;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_LibAddPeriphOrScenario.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddPeriphOrScenario;
            MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_LibBtnDelete.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelDelete;
            // DoWork performs the data changes on the worker thread. The completion handler then
            // closes the waiting window and reloads the list.
            bwDelete.DoWork += bwDelete_DoWork;
            bwDelete.RunWorkerCompleted += bwDelete_RunWorkerCompleted;
        }

        /// <summary>
        /// Rebuilds the displayed list from room.peripherals. First it gathers the top references:
        /// those joined in the product database to object ids 7 and 36, plus
        /// FlexReference2ListOfDevices.FlexTopReferences(). Each top-level peripheral then gets one
        /// item whose buttons depend on its reference, type and media, and its children are nested
        /// through SetUCListCheckBoxChilds. An exception is reported through App.managedError and
        /// can leave the list partly filled.
        /// </summary>
        public void LoadList()
        {
            try
            {
                int nbItem = 0;
                List<string> listTopProducts = new List<string>();
                // Rows are read until Read returns false. A query with no rows leaves
                // listTopProducts holding only the Flex references.
                SQLiteDataReader dataRead = MainWindow.bddProducts.Command("Select r.reference_Ref From reference as r left join objet_has_reference as ohr on ohr.reference_Id = r.reference_Id Where object_Id IN (7, 36)");
                if (dataRead.HasRows)
                {
                    while (dataRead.Read())
                    {
                        string refa = dataRead["reference_Ref"].ToString();
                        listTopProducts.Add(refa);
                    }
                }
                listTopProducts.AddRange(FlexReference2ListOfDevices.FlexTopReferences());
                // Both the control's CollectionSource and the collection field start empty and
                // receive the same items in the same order, so a position in one matches a
                // position in the other.
                MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CollectionSource.Clear();
                collection = new ObservableCollection<UC_ItemsListCheckBox>();
                foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                {
                    // A parentIndex of 0 or less marks a top-level entry. A positive value names
                    // the parent's indexPeripheral, and such an entry appears only nested under
                    // that parent.
                    if (p.parentIndex <= 0)
                    {
                        itemCkeckBoxRc = new UC_ItemsListCheckBox();
                        itemCkeckBoxRc.Info = p.info;
                        itemCkeckBoxRc.WidthInfo = 250;
                        itemCkeckBoxRc.Index = p.indexPeripheral;
                        string otherRef = "";
                        // TranslateMechanical writes another form of the reference into otherRef,
                        // and that form is what is looked up among the top references.
                        MainWindow.translatorManager.TranslateMechanical(out otherRef, p.reference);
                        ProductErgonomicEnableDisable productErgonomicEnableDisable = new ProductErgonomicEnableDisable(MainWindow.bddProducts);
                        // The parameter button is hidden when the peripheral is a top product or
                        // an ActuatorThermostat and the product database reports no enable/disable
                        // ergonomic for its database reference. Every other case wires ParamClick.
                        // For example, an ActuatorThermostat whose reference has that ergonomic
                        // keeps its button.
                        if ((listTopProducts.Contains(otherRef) || p.type == PeripheralType.ActuatorThermostat) && !productErgonomicEnableDisable.HasEnableDisableErgonomic(MainWindow.translatorManager.TranslateReferenceToProductDatabaseReference(p.reference)))
                        {
                            itemCkeckBoxRc.ParamVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            itemCkeckBoxRc.ParamCommandButton += ParamClick;
                            itemCkeckBoxRc.ParamToolTip = MainWindow.translatorManager.translatorManagerToolTip.btnproductStep2;
                        }
                        // Only SCS devices show an ID label. An empty or null id leaves the label
                        // with no value.
                        if (p.media == MediaType.SCS)
                        {
                            if (p.id != "" && p.id != null)
                            {
                                itemCkeckBoxRc.Id = LABELID + p.id;
                            }
                            else
                            {
                                itemCkeckBoxRc.Id = LABELID;
                            }
                        }
                        // Every top-level item shows its reference after the "Ref : " prefix and
                        // gets the update handler. For room-controller media, the update button is
                        // then hidden.
                        itemCkeckBoxRc.Reference = LABELREF + p.reference;
                        itemCkeckBoxRc.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                        itemCkeckBoxRc.HorizontalAlignment = HorizontalAlignment.Stretch;
                        itemCkeckBoxRc.UpdateCommandButton += UpdatePeriphClick;
                        itemCkeckBoxRc.UpdateToolTip = MainWindow.translatorManager.translatorManagerToolTip.updateProductStep2;
                        // Entries with ROOMCONTROLLER media cannot be deleted, updated or copied
                        // from the list. They show the hotel button instead, and no children are
                        // looked up for them.
                        if (p.media == MediaType.ROOMCONTROLLER)
                        {
                            itemCkeckBoxRc.DeleteVisibility = Visibility.Collapsed;
                            itemCkeckBoxRc.UpdateVisibility = Visibility.Collapsed;
                            itemCkeckBoxRc.CopyVisibility = Visibility.Collapsed;
                            itemCkeckBoxRc.BT_HotelApp.Visibility = Visibility.Visible;
                            itemCkeckBoxRc.BT_HotelApp.Click += BT_HotelApp_Click;
                            itemCkeckBoxRc.BT_HotelApp.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.btnHotelStep2;
                        }
                        else
                        {
                            // Other entries get the delete handler and nested items for every
                            // peripheral whose parentIndex equals this entry's indexPeripheral, in
                            // list order.
                            itemCkeckBoxRc.DeleteCommandButton += DeleteOneClick;
                            itemCkeckBoxRc.DeleteToolTip = MainWindow.translatorManager.translatorManagerToolTip.deleteProductStep2;
                            foreach (UC_ItemsListCheckBox itemsListCheckBox in SetUCListCheckBoxChilds(MainWindow.listRoomController.room.peripherals.Where(pe => pe.parentIndex == p.indexPeripheral)))
                            {
                                itemCkeckBoxRc.Childs.Add(itemsListCheckBox);
                            }

                        }
                        // The same item goes into collection and into the control's
                        // CollectionSource, which keeps the collection positions that the
                        // delete-all path reads aligned with the display.
                        collection.Add(itemCkeckBoxRc);
                        MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CollectionSource.Add(itemCkeckBoxRc);
                    }
                    nbItem++;
                }
                // Reapplies the page saved by the last handler that opened a dialog.
                if (MainWindow.listRoomController.menu.uc_PrepheralsListGeneric != null)
                {
                    MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage = _currentProductsPage;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Builds the nested items for the given child peripherals and returns them in input order;
        /// an empty sequence gives an empty list. It repeats the top-reference query and the
        /// parameter-button rule of LoadList, but passes the raw reference to
        /// HasEnableDisableErgonomic. Child items keep only their information text and, when
        /// allowed, the parameter button. Delete, update, copy, hotel and id are hidden and the
        /// reference text is blanked, so in the list a child is removed only by deleting its
        /// parent.
        /// </summary>
        public List<UC_ItemsListCheckBox> SetUCListCheckBoxChilds(IEnumerable<Peripheral> peripherals)
        {
            List<UC_ItemsListCheckBox> vs = new List<UC_ItemsListCheckBox>();
            int nbItem = 0;
            List<string> listTopProducts = new List<string>();
            SQLiteDataReader dataRead = MainWindow.bddProducts.Command("Select r.reference_Ref From reference as r left join objet_has_reference as ohr on ohr.reference_Id = r.reference_Id Where object_Id IN (7, 36)");
            if (dataRead.HasRows)
            {
                while (dataRead.Read())
                {
                    string refa = dataRead["reference_Ref"].ToString();
                    listTopProducts.Add(refa);
                }
            }
            listTopProducts.AddRange(FlexReference2ListOfDevices.FlexTopReferences());
            foreach (Peripheral p in peripherals)
            {
                UC_ItemsListCheckBox itemCkeckBoxRc2 = new UC_ItemsListCheckBox();
                itemCkeckBoxRc2.Info = p.info;
                itemCkeckBoxRc2.WidthInfo = 250;
                itemCkeckBoxRc2.Index = p.indexPeripheral;
                string otherRef = "";
                MainWindow.translatorManager.TranslateMechanical(out otherRef, p.reference);
                ProductErgonomicEnableDisable productErgonomicEnableDisable = new ProductErgonomicEnableDisable(MainWindow.bddProducts);
                // Same parameter-button rule as for top-level items: hidden for a top product or
                // an ActuatorThermostat unless the reference has an enable/disable ergonomic.
                if ((listTopProducts.Contains(otherRef) || p.type == PeripheralType.ActuatorThermostat) && !productErgonomicEnableDisable.HasEnableDisableErgonomic(p.reference))
                {
                    itemCkeckBoxRc2.ParamVisibility = Visibility.Collapsed;
                }
                else
                {
                    itemCkeckBoxRc2.ParamCommandButton += ParamClick;
                    itemCkeckBoxRc2.ParamToolTip = MainWindow.translatorManager.translatorManagerToolTip.btnproductStep2;
                }
                // The id text is set as it is for a top-level item, although IdVisibility is
                // collapsed further down.
                if (p.media == MediaType.SCS)
                {
                    if (p.id != "" && p.id != null)
                    {
                        itemCkeckBoxRc2.Id = LABELID + p.id;
                    }
                    else
                    {
                        itemCkeckBoxRc2.Id = LABELID;
                    }
                }
                itemCkeckBoxRc2.Reference = LABELREF + p.reference;
                itemCkeckBoxRc2.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                itemCkeckBoxRc2.HorizontalAlignment = HorizontalAlignment.Stretch;
                // The update handler is attached even though UpdateVisibility is collapsed below,
                // so the button cannot be reached on a child.
                itemCkeckBoxRc2.UpdateCommandButton += UpdatePeriphClick;
                itemCkeckBoxRc2.UpdateToolTip = MainWindow.translatorManager.translatorManagerToolTip.updateProductStep2;
                itemCkeckBoxRc2.DeleteVisibility = Visibility.Collapsed;
                itemCkeckBoxRc2.UpdateVisibility = Visibility.Collapsed;
                itemCkeckBoxRc2.CopyVisibility = Visibility.Collapsed;
                itemCkeckBoxRc2.BT_HotelApp.Visibility = Visibility.Collapsed;
                // The reference text set above is cleared, so a child shows no "Ref : " text.
                itemCkeckBoxRc2.Reference = "";
                itemCkeckBoxRc2.IdVisibility = Visibility.Collapsed;
                nbItem++;
                vs.Add(itemCkeckBoxRc2);
            }

            return vs;
        }

        /// <summary>
        /// Opens the hotel module window, titled with the information of peripherals[0] followed by
        /// the translated setting label. LoadInfoVirtualKeycard fills the window before OpenWindow
        /// shows it.
        /// </summary>
        private void BT_HotelApp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WD_ModuleHotel window = new WD_ModuleHotel
                {
                    LA_TitleSetting = { Content = MainWindow.listRoomController.room.peripherals[0].info + " " + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting }
                };
                window.LoadInfoVirtualKeycard();
                window.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Validates the current configuration, then moves to the room id step through
        /// IdRoomSelected. The three creat flags are set to 1 here, in BT_Next_Click and in
        /// BT_OK_Click. Errors are logged at low priority.
        /// </summary>
        private void BT_Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.IdRoomSelected();
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Validates the current configuration, then moves to the wiring step through
        /// wiringSelected and sets the same three creat flags to 1 as the other navigation
        /// handlers.
        /// </summary>
        private void BT_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.wiringSelected();
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Saves the page, then opens a new WD_AddPeripheral with an empty id and reference and a
        /// default information text. Both the continue button and the save/close button route to
        /// the window's own handlers, so the addition itself is completed inside WD_AddPeripheral,
        /// not in this class.
        /// </summary>
        private void BT_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _currentProductsPage = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage;
                windowAddPeripheral = new WD_AddPeripheral();
                // Data is the binding source for the window fields. TheInformation becomes the
                // translated prefix followed by nbPerpheral.
                Data data = new Data {TheIdRoomController = "", TheInformation = MainWindow.translatorManager.translatorManagerVariables.nameDataTheInfo + nbPerpheral, TheRef = "" };
                windowAddPeripheral.DataContext = data;
                windowAddPeripheral.LA_LibBtnAddContinue.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddContinue;
                windowAddPeripheral.BT_AddContinue.Click += windowAddPeripheral.BT_AddContinue_Click;
                windowAddPeripheral.LA_LibBtnAddClose.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave;
                windowAddPeripheral.BT_AddClose.Click += windowAddPeripheral.BT_Add_Click;
                windowAddPeripheral.LA_AddRef.Content = MainWindow.translatorManager.translatorManagerTitle.labelAddRef;
                windowAddPeripheral.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Leaves the peripheral step: it marks the project step as the menu, puts a freshly built
        /// room menu into the room tab and sets the creat flags to 1.
        /// </summary>
        private void BT_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.curentStep = StepsInProject.menu;
                UC.Menus.UC_MenuRoom userControlEmpty = MainWindow.listRoomController.menu.TheMenu();
                MainWindow.listRoomController.TI_Item.Content = userControlEmpty;
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before deleting every peripheral. Yes leads to
        /// BT_CloseOrIgnoreOrYes_Click, which starts the background delete; No only closes the
        /// dialog. Nothing is deleted until Yes is clicked.
        /// </summary>
        private void BT_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _currentProductsPage = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage;
                windowsMessage = new WD_Message
                {
                    LA_TitleTransfertDiagnostic = {Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteAllTitlePeriph},
                    TB_Title = {Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxAllDeletePeriph, Margin = new Thickness(-22, 5, 10, 10)},
                    LA_LibBtnCloseOrIgnoreOrYes = {Content = MainWindow.translatorManager.translatorManagerLabels.yes},
                    BO_NoOrRetry = { Visibility = Visibility.Visible },
                    LA_NoOrRetry = { Content = MainWindow.translatorManager.translatorManagerLabels.no }
                };
                // Handlers are added to the dialog that was just created, so each prompt carries
                // one Yes handler and one No handler.
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_CloseOrIgnoreOrYes_Click;
                windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Closes the current confirmation dialog. Both delete prompts use this handler for No.
        /// </summary>
        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                windowsMessage.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread and passes the list built by a Yes handler unchanged to
        /// DeletePeripheral. DeletePeripheral catches its own exceptions, so failures are reported
        /// there rather than through the worker's completed event.
        /// </summary>
        private void bwDelete_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> genericlist = (e.Argument as List<object>);
            DeletePeripheral(genericlist);
        }

        /// <summary>
        /// Clears IsInScenario on the first input of peripherals[0] whose name matches
        /// inputInstances.name. It does so only when the peripheralId of peripherals[0] equals
        /// Element_Id; otherwise nothing changes. Only the in-memory list is touched, and both
        /// callers pair this method with DataAccessTool.UpdateBulkInputInstanceRazIsInScenario for
        /// the database.
        /// </summary>
        private void UpdateIsInScenarioRCToFalse(Instance inputInstances, int Element_Id)
        {
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals[0].listinput.Count; i++)
                {
                    if (MainWindow.listRoomController.room.peripherals[0].listinput[i].name == inputInstances.name && MainWindow.listRoomController.room.peripherals[0].peripheralId == Element_Id)
                    {
                        // The entry is read, changed and written back at the same index. The break
                        // stops at the first match, so later inputs with the same name keep their
                        // flag.
                        Instance instanceInput = MainWindow.listRoomController.room.peripherals[0].listinput[i];
                        instanceInput.IsInScenario = false;
                        MainWindow.listRoomController.room.peripherals[0].listinput[i] = instanceInput;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// genericlist[0] is a bool. True deletes, in one pass, every peripheral listed in
        /// collection from position 1 onward together with its children. False deletes the
        /// peripheral indices that follow the bool, one after another. peripheralRC is
        /// peripherals[0], read once before any removal; its inputs and outputs are reset for the
        /// deleted peripherals. Each branch unlinks scenarios and instances before removing a
        /// peripheral, because those steps look it up by its current index. An exception is
        /// reported at normal priority and ends the request, and earlier deletions stay in place.
        /// </summary>
        public void DeletePeripheral(List<object> genericlist)
        {
            try
            {
                Peripheral peripheralRC = MainWindow.listRoomController.room.peripherals[0];
                // Delete-all branch.
                if ((bool)genericlist[0])
                {
                    List<Peripheral> listPeripheralsAssociateToScenarii = new List<Peripheral>();
                    // Positions start at 1 in collection, so the first displayed item is kept.
                    // Each item's index list comes from GetListOfItemAndChildren. Nothing is
                    // removed from room.peripherals inside this loop, so every index i1 still
                    // addresses the same entry while that peripheral is unlinked and collected.
                    for (int i = 1; i < collection.Count; i++)
                    {
                        foreach (int i1 in GetListOfItemAndChildren(collection[i].Index))
                        {
                            VerifIfHaveLinkWithThisProduct(i1);
                            ChangedInstanceRC(i1);
                            if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                            {
                                VerifVirtualKeyCard(i1);
                            }
                            listPeripheralsAssociateToScenarii.Add(MainWindow.listRoomController.room.peripherals[i1]);
                        }
                    }
                    // Every input of peripheralRC still flagged IsInScenario is reset, both in the
                    // database and in memory.
                    for (int i = 0; i < peripheralRC.listinput.Count; i++)
                    {
                        Instance instance1 = peripheralRC.listinput[i];
                        if (instance1.IsInScenario)
                        {
                            DataAccessTool.UpdateBulkInputInstanceRazIsInScenario(instance1, peripheralRC.peripheralId);
                            UpdateIsInScenarioRCToFalse(instance1, peripheralRC.peripheralId);
                        }
                    }
                    // Outputs in AUXINPUT mode are deleted from the database and from the list.
                    // The loop runs from the end so that RemoveAt never shifts an output not yet
                    // visited. It stops before position 0, so output 0 is never removed here.
                    for (int i = peripheralRC.listOutput.Count - 1; i > 0; i--)
                    {
                        if (peripheralRC.listOutput[i].choiceOfModeOfUse == "AUXINPUT")
                        {
                            DataAccessTool.DeleteOutputInstancesMecaIsInScenario(peripheralRC.peripheralId, peripheralRC.listOutput[i].number);
                            peripheralRC.listOutput.RemoveAt(i);
                        }
                    }

                    // The collected peripherals are released and deleted only now. Remove finds
                    // each one with the list's equality comparison rather than by position, since
                    // positions were not kept.
                    foreach (Peripheral periph in listPeripheralsAssociateToScenarii)
                    {
                        // For this fixed set of references, each output is released one by one
                        // into the actuator or shutter instance pool. Every other reference
                        // releases all its instances at once through ReleaseInstance.
                        if (periph.reference == "003844" || periph.reference == "F411/4 Shutter" || periph.reference == "003844 Shutter" || periph.reference == "F411/4"
                           || periph.reference == "003842" || periph.reference == "F411/2 Shutter" || periph.reference == "003842 Shutter" || periph.reference == "F411/2" || periph.reference == "F411U2"
                           || periph.reference == "003848" || periph.reference == "F411/1N" || periph.reference == "F411U1" || periph.reference == "003847")
                        {
                            for (int i = 0; i < periph.listOutput.Count; ++i)
                            {
                                if (periph.listOutput[i].choiceOfModeOfUse == "Actuator")
                                {
                                    // An Actuator output goes back to the actuator pool unless the
                                    // output just before it is in Shutter mode; any other mode
                                    // goes to the shutter pool. For outputs [Shutter, Actuator,
                                    // Actuator], output 0 is released as a shutter, output 1 is
                                    // skipped and output 2 is released as an actuator.
                                    if (i == 0)
                                    {
                                        MainWindow.listRoomController.menu.projet.ReleaseAInstance(periph.listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                                    }
                                    else
                                    {
                                        if (periph.listOutput[i - 1].choiceOfModeOfUse != "Shutter")
                                        {
                                            MainWindow.listRoomController.menu.projet.ReleaseAInstance(periph.listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.listRoomController.menu.projet.ReleaseAInstance(periph.listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS);
                                }
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.menu.projet.ReleaseInstance(periph);
                            // A sensor that owns an OBJECT_INPUT_LUMINOSITY_SCS object also gives
                            // back the luminosity instance list.
                            if (periph.type == PeripheralType.Sensor)
                            {
                                if (periph.listObjectObi.FindIndex(o => o.objectName == "OBJECT_INPUT_LUMINOSITY_SCS") != -1)
                                {
                                    MainWindow.listRoomController.menu.projet.ReleaseListInstanceLuminosity();
                                }
                            }
                        }
                        // The database row, the in-memory entry and the supervision entry (matched
                        // by information text) are removed, in that order.
                        DataAccessTool.DeletePeripheral(periph.peripheralId);
                        MainWindow.listRoomController.room.peripherals.Remove(periph);
                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(periph.info);
                    }
                    // The delete-all path returns here. It does not renumber indices, scenarios or
                    // flow controller ids, and it does not call DeleteLinkVirtualKeycard.
                    return;
                }
                // Single-delete branch: entries from position 1 onward are indices, as built by
                // BT_YesOne_Click with the parent last. Each pass removes one entry and shifts the
                // later ones down, so indices are taken from highest to lowest. For [5, 4, 3],
                // removing 5 and then 4 leaves 3 in place.
                for (int indexList = 1; indexList < genericlist.Count(); indexList++)
                {
                    int indexperiph = (int)genericlist[indexList];
                    // Input instances are freed, the keycard is checked and scenarios are unlinked
                    // while indexperiph still addresses this peripheral, before any thermostat or
                    // instance work.
                    ChangedInstanceRC(indexperiph);
                    if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    {
                        VerifVirtualKeyCard(indexperiph);
                    }
                    VerifIfHaveLinkWithThisProduct(indexperiph);
                    // A thermostat frees outputs on each actuator and pump it points to. For each
                    // actuator setting whose actuatorId is not -1, count receives the unit count
                    // for the cooling type and count2 the count for the heating type. A heating
                    // setting frees up to count2 occupied outputs, a cooling setting up to count,
                    // and any other function name up to count2. Outputs are scanned from last to
                    // first, and each freed one is saved with UpdateOutputInstance.
                    if (MainWindow.listRoomController.room.peripherals[indexperiph].type == PeripheralType.Thermostat)
                    {
                        int count = -1;
                        int count2 = -1;
                        foreach (var theActSetting in MainWindow.listRoomController.room.peripherals[indexperiph].infoThermo.listActuatorSetting)
                        {
                            if (theActSetting.actuatorId != -1)
                            {
                                // If no peripheral has this actuatorId, FindIndex returns -1, the
                                // indexer below throws, and the outer catch ends the request.
                                int indexOfActuatorToDel = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == theActSetting.actuatorId);
                                wdSettingThermo.GetNbUniteByType(MainWindow.listRoomController.room.peripherals[indexperiph].infoThermo.coolingType, out count);
                                wdSettingThermo.GetNbUniteByType(MainWindow.listRoomController.room.peripherals[indexperiph].infoThermo.heatingType, out count2);
                                if (theActSetting.nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                                {
                                    // Example: with count2 = 2 and outputs [occupied, free,
                                    // occupied, occupied], outputs 3 and 2 are freed. count2 is
                                    // then 0, so output 0 stays occupied.
                                    for (int i = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput.Count - 1; i >= 0; i--)
                                    {
                                        // The output is read, its instance marked free, and the
                                        // result stored back in the actuator's list and in the
                                        // database.
                                        Output outputActuatorToDel = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i];
                                        if (MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i].instance.isOccupied && count2 > 0)
                                        {
                                            outputActuatorToDel.instance.isOccupied = false;
                                            count2--;
                                            MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i] = outputActuatorToDel;
                                            DataAccessTool.UpdateOutputInstance(outputActuatorToDel);
                                        }
                                    }
                                }
                                else if (theActSetting.nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                {
                                    for (int i = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput.Count - 1; i >= 0; i--)
                                    {
                                        Output outputActuatorToDel = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i];
                                        if (MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i].instance.isOccupied && count > 0)
                                        {
                                            outputActuatorToDel.instance.isOccupied = false;
                                            count--;
                                            MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i] = outputActuatorToDel;
                                            DataAccessTool.UpdateOutputInstance(outputActuatorToDel);
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput.Count - 1; i >= 0; i--)
                                    {
                                        Output outputActuatorToDel = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i];
                                        if (MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i].instance.isOccupied && count2 > 0)
                                        {
                                            outputActuatorToDel.instance.isOccupied = false;
                                            count2--;
                                            MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i] = outputActuatorToDel;
                                            DataAccessTool.UpdateOutputInstance(outputActuatorToDel);
                                        }
                                    }
                                }
                            }
                        }
                        // Each linked pump frees exactly one output: the last occupied one in its
                        // actuator's output list.
                        foreach (var thePumpSetting in MainWindow.listRoomController.room.peripherals[indexperiph].infoThermo.listPumpSetting)
                        {
                            if (thePumpSetting.actuatorId != -1)
                            {
                                int indexOfActuatorToDel = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == thePumpSetting.actuatorId);
                                int countPump = 1;
                                for (int i = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput.Count - 1; i >= 0; i--)
                                {
                                    Output outputActuatorToDel = MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i];
                                    if (MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i].instance.isOccupied && countPump > 0)
                                    {
                                        outputActuatorToDel.instance.isOccupied = false;
                                        countPump--;
                                        MainWindow.listRoomController.room.peripherals[indexOfActuatorToDel].listOutput[i] = outputActuatorToDel;
                                        DataAccessTool.UpdateOutputInstance(outputActuatorToDel);
                                    }
                                }
                            }
                        }
                    }
                    // Deleting an ActuatorThermostat clears it from every thermostat that refers
                    // to it. A matching actuator setting gets actuatorId -1 and an empty function
                    // name, and one non-zero setting whose index lies from 40 to 48 is set to "0",
                    // searching from the end of settingThermo. Pump settings do the same with
                    // indexes 70 to 78. The lists are then saved in bulk whether or not an entry
                    // matched.
                    if (MainWindow.listRoomController.room.peripherals[indexperiph].type == PeripheralType.ActuatorThermostat)
                    {
                        foreach (Peripheral thermostat in MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Thermostat))
                        {
                            var IndexOfActuatorSetting = thermostat.infoThermo.listActuatorSetting.FindIndex(aps => aps.idThermo == thermostat.infoThermo.idThermo);
                            var IndexOfpumpSetting = thermostat.infoThermo.listActuatorSetting.FindIndex(aps => aps.idThermo == thermostat.infoThermo.idThermo);
                            Thermo theThermo = thermostat.infoThermo;
                            // This block runs only when some actuator setting carries the
                            // thermostat's own idThermo.
                            if (IndexOfActuatorSetting != -1)
                            {
                                for (int i = 0; i < theThermo.listActuatorSetting.Count; i++)
                                {
                                    if (theThermo.listActuatorSetting[i].actuatorId == MainWindow.listRoomController.room.peripherals[indexperiph].peripheralId)
                                    {
                                        ActuatorPumpSetting theActuatorSetting = theThermo.listActuatorSetting[i];
                                        theActuatorSetting.actuatorId = -1;
                                        theActuatorSetting.nameFunction = "";
                                        theThermo.listActuatorSetting[i] = theActuatorSetting;
                                        // nbrActuator limits the reset to one setting per cleared
                                        // actuator. If settingThermo holds indexes 40, 41 and 42
                                        // in that order with values "0", "2" and "1", only the
                                        // entry at 42 becomes "0".
                                        int nbrActuator = 1;
                                        for (int j = theThermo.settingThermo.Count - 1; j >= 0; j--)
                                        {
                                            if (theThermo.settingThermo[j].index >= 40 && theThermo.settingThermo[j].index <= 48 && nbrActuator > 0 && theThermo.settingThermo[j].value != "0")
                                            {
                                                ThermoSetting theThermoSetting = theThermo.settingThermo[j];
                                                theThermoSetting.value = "0";
                                                theThermo.settingThermo[j] = theThermoSetting;
                                                nbrActuator--;
                                            }
                                        }
                                    }
                                }
                                DataAccessTool.UpdateBulkActuatorOrPumpsSetting(theThermo.listActuatorSetting);
                                DataAccessTool.UpdateBulkThermoSetting(theThermo.settingThermo);
                            }

                            if (IndexOfpumpSetting != -1)
                            {
                                // Pump settings pointing at the deleted peripheral are cleared the
                                // same way, each zeroing one non-zero setting in the 70 to 78
                                // index range.
                                for (int i = 0; i < theThermo.listPumpSetting.Count; i++)
                                {
                                    if (theThermo.listPumpSetting[i].actuatorId == MainWindow.listRoomController.room.peripherals[indexperiph].peripheralId)
                                    {
                                        ActuatorPumpSetting theActuatorSetting = theThermo.listPumpSetting[i];
                                        theActuatorSetting.actuatorId = -1;
                                        theActuatorSetting.nameFunction = "";
                                        theThermo.listPumpSetting[i] = theActuatorSetting;
                                        int nbrActuator = 1;
                                        for (int j = theThermo.settingThermo.Count - 1; j >= 0; j--)
                                        {
                                            if (theThermo.settingThermo[j].index >= 70 && theThermo.settingThermo[j].index <= 78 && nbrActuator > 0 && theThermo.settingThermo[j].value != "0")
                                            {
                                                ThermoSetting theThermoSetting = theThermo.settingThermo[j];
                                                theThermoSetting.value = "0";
                                                theThermo.settingThermo[j] = theThermoSetting;
                                                nbrActuator--;
                                            }
                                        }
                                    }
                                }
                                DataAccessTool.UpdateBulkActuatorOrPumpsSetting(theThermo.listPumpSetting);
                                DataAccessTool.UpdateBulkThermoSetting(theThermo.settingThermo);
                            }
                        }
                    }
                    // The supervision entry named after the peripheral's information is removed
                    // before its instances are released.
                    MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(MainWindow.listRoomController.room.peripherals[indexperiph].info);
                    // Same per-output release rule as the delete-all path. Other references
                    // release all their instances with ReleaseInstance, and sensors with a
                    // luminosity object also release the luminosity list.
                    if (MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003844" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411/4"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003844 Shutter" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411/4 Shutter"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003842" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003842 Shutter"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411/2 Shutter"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411/2" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411U2"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003848" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411/1N"
                                                                                                          || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "F411U1" || MainWindow.listRoomController.room.peripherals[indexperiph].reference == "003847")
                    {
                        for (int i = 0; i < MainWindow.listRoomController.room.peripherals[indexperiph].listOutput.Count; ++i)
                        {
                            if (MainWindow.listRoomController.room.peripherals[indexperiph].listOutput[i].choiceOfModeOfUse == "Actuator")
                            {
                                if (i == 0)
                                {
                                    MainWindow.listRoomController.menu.projet.ReleaseAInstance(MainWindow.listRoomController.room.peripherals[indexperiph].listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                                }
                                else
                                {
                                    if (MainWindow.listRoomController.room.peripherals[indexperiph].listOutput[i - 1].choiceOfModeOfUse != "Shutter")
                                    {
                                        MainWindow.listRoomController.menu.projet.ReleaseAInstance(MainWindow.listRoomController.room.peripherals[indexperiph].listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                                    }
                                }
                            }
                            else
                            {
                                MainWindow.listRoomController.menu.projet.ReleaseAInstance(MainWindow.listRoomController.room.peripherals[indexperiph].listOutput[i].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS);
                            }
                        }
                    }
                    else
                    {
                        MainWindow.listRoomController.menu.projet.ReleaseInstance(MainWindow.listRoomController.room.peripherals[indexperiph]);
                        if (MainWindow.listRoomController.room.peripherals[indexperiph].type == PeripheralType.Sensor)
                        {
                            if (MainWindow.listRoomController.room.peripherals[indexperiph].listObjectObi.FindIndex(o => o.objectName == "OBJECT_INPUT_LUMINOSITY_SCS") != -1)
                            {
                                MainWindow.listRoomController.menu.projet.ReleaseListInstanceLuminosity();
                            }
                        }
                    }
                    // theperipherals is read before RemoveAt so its id, information and positions
                    // are still at hand once the entry leaves the list.
                    Peripheral theperipherals = MainWindow.listRoomController.room.peripherals[indexperiph];
                    // A mechanical peripheral also clears its scenario link on peripheralRC. The
                    // first input flagged IsInScenario whose name matches one of the peripheral's
                    // positions is reset, and both loops stop there, so at most one input is
                    // reset. Then the first AUXINPUT output named after the peripheral's
                    // information is deleted.
                    if (theperipherals.media == MediaType.MECHANICAL)
                    {
                        bool foundOneInput = false;
                        foreach (Instance inputToDel in MainWindow.listRoomController.room.peripherals[0].listinput)
                        {
                            foreach (Instance instance in theperipherals.listPositionInRc)
                            {
                                if (instance.name == inputToDel.name && inputToDel.IsInScenario)
                                {
                                    DataAccessTool.UpdateBulkInputInstanceRazIsInScenario(inputToDel, peripheralRC.peripheralId);
                                    UpdateIsInScenarioRCToFalse(inputToDel, peripheralRC.peripheralId);
                                    foundOneInput = true;
                                    break;
                                }
                            }
                            if (foundOneInput)
                            {
                                break;
                            }
                        }
                        for (int i = 0; i < MainWindow.listRoomController.room.peripherals[0].listOutput.Count; i++)
                        {
                            Output auxOutput = MainWindow.listRoomController.room.peripherals[0].listOutput[i];
                            if (auxOutput.choiceOfModeOfUse == "AUXINPUT" && auxOutput.name == theperipherals.info)
                            {
                                peripheralRC.listOutput.RemoveAt(i);
                                DataAccessTool.DeleteOutputInstancesMecaIsInScenario(peripheralRC.peripheralId, auxOutput.number);
                                break;
                            }
                        }
                    }
                    // After the database delete and RemoveAt, every remaining entry from position
                    // 1 onward takes the flow controller id of entry 0.
                    DataAccessTool.DeletePeripheral(theperipherals.peripheralId);
                    MainWindow.listRoomController.room.peripherals.RemoveAt(indexperiph);
                    for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    {
                        Peripheral theLum = MainWindow.listRoomController.room.peripherals[i];
                        theLum.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                        MainWindow.listRoomController.room.peripherals[i] = theLum;
                    }
                    // Entries after the removed one move down one position, so their
                    // indexPeripheral is decremented to keep matching that position. A parentIndex
                    // at or above the removed index is decremented too, and each entry is saved.
                    // Deleting index 3 turns entry 5 with parent 4 into entry 4 with parent 3.
                    for (int i = indexperiph; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    {
                        Peripheral p = MainWindow.listRoomController.room.peripherals[i];
                        p.indexPeripheral--;
                        if (p.parentIndex >= indexperiph)
                        {
                            p.parentIndex--;
                        }
                        MainWindow.listRoomController.room.peripherals[i] = p;
                        DataAccessTool.UpdatePeripheral(p);
                    }
                    // Scenarios, scenes and scenario outputs that refer to a peripheral after the
                    // removed one are shifted down by one and saved; references to lower indices
                    // stay as they are. The translated forms of ergonomics, state and priority are
                    // looked up for the database calls, and each scenario is written back to
                    // room.scenarios after its lists are updated.
                    for (int i = 0; i < MainWindow.listRoomController.room.scenarios.Count; i++)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[i];
                        if (indexperiph < scenario.indexPeripheral)
                        {
                            scenario.indexPeripheral--;
                            string ergo = "";
                            string ergoRef = "";
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out ergo, out ergoRef);
                            DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, MainWindow.listRoomController.room.ElementId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, ergo, ergoRef);
                        }
                        for (int j = 0; j < scenario.scenarioScenes.Count(); j++)
                        {
                            ScenarioScene scene = scenario.scenarioScenes[j];
                            if (indexperiph < scene.indexPeripheral)
                            {
                                scene.indexPeripheral--;
                                string state = "";
                                string stateRef = "";
                                MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scene.state, out state, out stateRef);
                                string theP = "";
                                string TheRefP = "";
                                MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scene.setting.priority, out theP, out TheRefP);
                                DataAccessTool.UpdateScenarioScene(scene.sceneId, scene.state, scenario.scenarioId, scene.indexPeripheral, scene.numInstance, scene.indexOutputChoise, scene.setting.priority, scene.setting.trocValue, scene.setting.trocValueDim, state, stateRef, theP, TheRefP);
                                scenario.scenarioScenes[j] = scene;
                            }
                        }
                        for (int j = 0; j < scenario.scenarioOutputs.Count(); j++)
                        {
                            ScenarioOutput soutput = scenario.scenarioOutputs[j];
                            if (indexperiph < soutput.output.indexPeripheral)
                            {
                                soutput.output.indexPeripheral--;
                                DataAccessTool.UpdateScenarioOutputInstance(soutput.output.outputId, soutput.output.name, soutput.output.number, soutput.output.choiceOfModeOfUse, soutput.output.indexPeripheral, scenario.scenarioId, soutput.output.instance.name, soutput.output.instance.isOccupied, soutput.output.instance.numInstance, soutput.output.instance.isOccupiedShort, soutput.output.instance.isOccupiedLong, soutput.output.instance.isOccupiedRelease, soutput.output.instance.isOccupiedToggle1, soutput.output.instance.isOccupiedToggle2);
                                scenario.scenarioOutputs[j] = soutput;
                            }
                        }
                        MainWindow.listRoomController.room.scenarios[i] = scenario;
                    }
                    // When the keycard is not active, the link is removed through the stored
                    // module window after each deleted index.
                    if (!MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    {
                        moduleHotel.DeleteLinkVirtualKeycard();
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Removes the peripheral's id from the virtual keycard lists: a single switch leaves the
        /// door contacts, and a sensor, single switch or single push leaves the sensors. When
        /// either list is empty and the keycard id is non-zero, the keycard is deleted from the
        /// database and replaced by a new VitualKeycard. The window work then runs through
        /// Dispatcher.Invoke, because DeletePeripheral calls this method from bwDelete's worker
        /// thread, and Invoke waits until the UI thread has finished it.
        /// </summary>
        private void VerifVirtualKeyCard(int i)
        {
            try
            {
                Peripheral periph = MainWindow.listRoomController.room.peripherals[i];

                if (periph.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                {
                    // FindIndex returns -1 when the id is absent, and then nothing is removed.
                    // Only the first match is removed.
                    int index = MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.FindIndex(integer => integer == periph.peripheralId);
                    if (index != -1)
                    {
                        MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.RemoveAt(index);
                    }
                }

                if (periph.type == PeripheralType.Sensor || periph.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name || periph.reference == MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                {
                    int index = MainWindow.listRoomController.room.VirtualKeycard.listSensor.FindIndex(integer => integer == periph.peripheralId);
                    if (index != -1)
                    {
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.RemoveAt(index);
                    }
                }

                // The check also succeeds when a list was already empty before this call.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count == 0 || MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Count == 0)
                {
                    if (MainWindow.listRoomController.room.VirtualKeycard.idVitualKeycard != 0)
                    {
                        DataAccessTool.DeleteVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard.idVitualKeycard);
                        MainWindow.listRoomController.room.VirtualKeycard = new VitualKeycard();

                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            WD_ModuleHotel theModuleHotel = new WD_ModuleHotel();
                            theModuleHotel.DeleteLinkVirtualKeycard();

                            // Once the link is removed, the configuration is validated and the
                            // view moves to the scenario step.
                            MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                            MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Runs after DeletePeripheral returns. BackgroundWorker raises this event on the thread
        /// that started the worker when that thread has a synchronization context, here the UI
        /// click handler. It closes the waiting window, validates the configuration, reopens the
        /// peripheral step and rebuilds the list, which restores the saved page.
        /// </summary>
        private void bwDelete_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                windowWait.CloseWindow();
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                LoadList();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Handles Yes in the delete-all prompt. It opens the waiting window and starts bwDelete
        /// with a single true element, which selects the delete-all branch of DeletePeripheral. The
        /// finally block calls Dispose, which disposes the worker and closes the add window if one
        /// was opened.
        /// </summary>
        private void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                windowWait = new WD_WindowWaiting();
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteAllTitlePeriph, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);
                List<object> listeforbw = new List<object>();
                listeforbw.Add(true);
                bwDelete.RunWorkerAsync(listeforbw);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Asks for confirmation before deleting one peripheral. The index is stored in the Yes
        /// button's Tag and read back by BT_YesOne_Click, because the Click event carries no index.
        /// </summary>
        private void DeleteOneClick(object sender, RoutedEventArgs e, int indexPeripheral)
        {
            try
            {
                _currentProductsPage = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage;
                // The cast throws if the sender is not a Button; the catch logs it and no dialog
                // opens.
                Button button = (Button)sender;
                string nameButton = button.Name;
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitlePeriph;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxDeletePeriph;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.Tag = indexPeripheral;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_YesOne_Click;
                windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Reads the index back from the Tag. A Tag that is not an integer, or an index of 0, does
        /// nothing: no waiting window and no deletion. Otherwise the argument list starts with
        /// false, which selects the single-delete branch, followed by the indices from
        /// GetListOfItemAndChildren. For index 3 with children 4 and 5, the list is [false, 5, 4,
        /// 3].
        /// </summary>
        private void BT_YesOne_Click(object sender, RoutedEventArgs e)
        {
            Button theButton = (Button)sender;
            try
            {
                string nameOfButton = theButton.Name;
                int index = 0;
                if (int.TryParse(theButton.Tag.ToString(), out index) && index != 0)
                {
                    windowWait = new WD_WindowWaiting();
                    windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitlePeriph, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);
                    List<object> listeforbw = new List<object>();
                    listeforbw.Insert(0, false);
                    foreach (int integer in GetListOfItemAndChildren(index))
                    {
                        listeforbw.Add(integer);
                    }

                    bwDelete.RunWorkerAsync(listeforbw);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Returns the index followed by the indexPeripheral of each peripheral whose parentIndex
        /// equals it, then reverses the list so the parent comes last. Only direct children are
        /// included. For 3 with children found in the order 4, 5, the result is [5, 4, 3]; an index
        /// with no children gives a one-element list.
        /// </summary>
        private List<int> GetListOfItemAndChildren(int index2delete)
        {
            List<int> toReturn = new List<int> {index2delete};
            foreach (Peripheral peripheral in MainWindow.listRoomController.room.peripherals.FindAll(peripheral => peripheral.parentIndex == index2delete))
            {
                toReturn.Add(peripheral.indexPeripheral);
            }
            toReturn.Reverse();
            return toReturn;
        }

        /// <summary>
        /// Frees on peripherals[0] every input instance this peripheral occupies. For each entry in
        /// listPositionInRc, it finds the input of peripherals[0] with the same numInstance and
        /// builds a replacement. The replacement keeps that input's instanceId, takes its name and
        /// flags from the peripheral's entry, sets isOccupied to false, and goes back at the same
        /// position. A null or empty listPositionInRc does nothing.
        /// </summary>
        public void ChangedInstanceRC(int i)
        {
            try
            {
                if (MainWindow.listRoomController.room.peripherals[i].listPositionInRc != null && MainWindow.listRoomController.room.peripherals[i].listPositionInRc.Count != 0)
                {
                    foreach (Instance instance in MainWindow.listRoomController.room.peripherals[i].listPositionInRc)
                    {
                        // If no input has that numInstance, FindIndex gives -1, the indexer
                        // throws, and the catch skips the remaining positions.
                        int indexOfTheInput = MainWindow.listRoomController.room.peripherals[0].listinput.FindIndex(inst => inst.numInstance == instance.numInstance);
                        Instance instanceInput = MainWindow.listRoomController.room.peripherals[0].listinput[indexOfTheInput];
                        Instance instanceToUpdate = default;
                        instanceToUpdate.instanceId = instanceInput.instanceId;
                        instanceToUpdate.name = instance.name;
                        instanceToUpdate.numInstance = instance.numInstance;
                        instanceToUpdate.isOccupied = false;
                        instanceToUpdate.isOccupiedLong = instance.isOccupiedLong;
                        instanceToUpdate.isOccupiedRelease = instance.isOccupiedRelease;
                        instanceToUpdate.isOccupiedShort = instance.isOccupiedShort;
                        instanceToUpdate.isOccupiedToggle1 = instance.isOccupiedToggle1;
                        instanceToUpdate.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        instanceToUpdate.IsInScenario = instance.IsInScenario;
                        // Only inputs with a positive instanceId are saved to the database; others
                        // change in memory only.
                        if (instanceToUpdate.instanceId > 0)
                        {
                            DataAccessTool.UpdateInputInstance(instanceToUpdate.instanceId, instanceToUpdate.name, MainWindow.listRoomController.room.peripherals[0].peripheralId, instanceToUpdate.isOccupied, instanceToUpdate.numInstance, instanceToUpdate.isOccupiedShort, instanceToUpdate.isOccupiedLong, instanceToUpdate.isOccupiedRelease, instanceToUpdate.isOccupiedToggle1, instanceToUpdate.isOccupiedToggle2, instanceToUpdate.IsInScenario);
                        }

                        // RemoveAt followed by Insert at the same index replaces the entry in
                        // place, so the positions of the other inputs stay the same.
                        MainWindow.listRoomController.room.peripherals[0].listinput.RemoveAt(indexOfTheInput);
                        MainWindow.listRoomController.room.peripherals[0].listinput.Insert(indexOfTheInput, instanceToUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Opens the settings window suited to the peripheral's type: thermostat, user interface,
        /// thermostat slave, or the generic window for anything else. The item's Index, set from
        /// indexPeripheral in LoadList, is used directly as the position in room.peripherals. The
        /// thermostat window replaces wdSettingThermo, the same field that DeletePeripheral uses
        /// for unit counts.
        /// </summary>
        private void ParamClick(object sender, RoutedEventArgs e, int indexPeripheral)
        {
            try
            {
                _currentProductsPage = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage;
                int indexOfPeriph = indexPeripheral;
                Peripheral p = MainWindow.listRoomController.room.peripherals[indexOfPeriph];
                if (p.type == PeripheralType.Thermostat)
                {
                    wdSettingThermo = new WD_SettingThermostat();
                    // Window names combine the setting prefix with the index, so entry 2 opens
                    // WindowParma2.
                    wdSettingThermo.Name = NAMEWINDOWSETTING + indexOfPeriph;
                    wdSettingThermo.LA_TitleSetting.Content = p.info + " " + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting;
                    wdSettingThermo.LoadListParam(indexOfPeriph);
                    wdSettingThermo.OpenWindow();
                }
                else if (p.type == PeripheralType.UserInterface)
                {
                    wdSettingUserInterface = new WD_SettingUserInterface(p.info);
                    wdSettingUserInterface.Name = NAMEWINDOWSETTING + indexOfPeriph;
                    wdSettingUserInterface.LoadListParam(p);
                    wdSettingUserInterface.OpenWindow();
                }
                else if (p.type == PeripheralType.ThermostatSlave)
                {
                    wdSettingThermostatSlave = new WD_SettingThermostatSlave(p, MainWindow.listRoomController.room.peripherals);
                    wdSettingThermostatSlave.OpenWindow();
                }
                else
                {
                    windowSetting = new WD_SettingPeripheral();
                    windowSetting.Name = NAMEWINDOWSETTING + indexOfPeriph;
                    windowSetting.LA_TitleSetting.Content = p.info + " " + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting;
                    windowSetting.LoadListParam(indexOfPeriph);
                    windowSetting.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Reuses WD_AddPeripheral as an edit form for an existing peripheral. The fields start
        /// from its reference, id and information, the bus or mechanical radio button follows its
        /// media, and the add-and-continue button is hidden. The save button is renamed with the
        /// update prefix and the index (BT_Update4 for entry 4) and routes to the window's own
        /// BT_Add_Click. isOnUpdate is passed through as IsOnUpdate.
        /// </summary>
        private void UpdatePeriphClick(object sender, RoutedEventArgs e, int indexPeripheral, bool isOnUpdate)
        {
            var updateButton = (Button)sender;
            try
            {
                _currentProductsPage = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.CurrentPage;
                int indexOfPeriph = indexPeripheral;
                Peripheral theperipheral = MainWindow.listRoomController.room.peripherals[indexOfPeriph];
                windowAddPeripheral = new WD_AddPeripheral
                {
                    IsOnUpdate = isOnUpdate,
                    Name = NAMEWINDOWADDPERIPHERAL + indexOfPeriph,
                    CB_ref = { SelectedItem = theperipheral.reference },
                    TB_ID = { Text = theperipheral.id },
                    TB_Information = { Text = theperipheral.info },
                    LA_AddRef = { Content = MainWindow.translatorManager.translatorManagerTitle.labelUpdateRef }
                };
                // Any media other than MECHANICAL selects the bus option.
                if (theperipheral.media != MediaType.MECHANICAL)
                {
                    windowAddPeripheral.RB_Bus.IsChecked = true;
                }
                else
                {
                    windowAddPeripheral.RB_Mechanical.IsChecked = true;
                }
                windowAddPeripheral.BT_AddContinue.Visibility = Visibility.Hidden;
                windowAddPeripheral.BO_AddContinue.Visibility = Visibility.Hidden;
                windowAddPeripheral.BT_AddClose.Name = NAMEBTNUPDATE + indexOfPeriph;
                windowAddPeripheral.LA_LibBtnAddClose.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelUpdate;
                windowAddPeripheral.BT_AddClose.Click += windowAddPeripheral.BT_Add_Click;
                // The reference is added to the steps' listRef and to the combo box items when not
                // already present, so the current reference can be shown and selected. Each list
                // gets it at most once from here.
                if (!MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Contains(MainWindow.listRoomController.room.peripherals[indexOfPeriph].reference))
                {
                    MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Add(MainWindow.listRoomController.room.peripherals[indexOfPeriph].reference);
                }

                if (!windowAddPeripheral.CB_ref.Items.Contains(MainWindow.listRoomController.room.peripherals[indexOfPeriph].reference))
                {
                    windowAddPeripheral.CB_ref.Items.Add(MainWindow.listRoomController.room.peripherals[indexOfPeriph].reference);
                }
                // DataContext carries the same three values the fields were set to.
                Data data = new Data { TheIdRoomController = theperipheral.id, TheInformation = theperipheral.info, TheRef = theperipheral.reference };
                windowAddPeripheral.DataContext = data;
                windowAddPeripheral.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Removes every scenario reference to the peripheral at index i and rebuilds
        /// room.scenarios from what remains. Scenarios are kept, trimmed or dropped depending on
        /// whether the peripheral is an input or an output and on its media. The ids of dropped
        /// scenes, scenario outputs and scenarios are gathered and deleted in three bulk calls at
        /// the end, and only then is room.scenarios replaced. Indices are compared but not
        /// renumbered here; DeletePeripheral shifts them after the removal. An exception inside the
        /// loop leaves room.scenarios unchanged.
        /// </summary>
        public void VerifIfHaveLinkWithThisProduct(int i)
        {
            try
            {
                Peripheral periph = MainWindow.listRoomController.room.peripherals[i];
                List<Scenario> lscenario = new();
                Scenario scenario = default;
                _ = MainWindow.listRoomController.room.ElementId;
                int nbScenario = 0;
                List<int> deletedScenSceId = new();
                List<int> deletedScenInputOrScenOuputId = new();
                List<int> deletedSInputSceneId = new();
                bool run = true;
                // nbScenario counts scenarios in the order of room.scenarios and is the position
                // passed to ChangeToNotOccupiedInstanceIfDeleteLink.
                foreach (Scenario scen in MainWindow.listRoomController.room.scenarios)
                {
                    run = true;
                    if (periph.InputOrOutput == TypeInOut.In)
                    {
                        // A scenario whose trigger is not this SCS input is kept whole; its
                        // outputs and scenes are not filtered in this case.
                        if (periph.media == MediaType.SCS)
                        {
                            // An SCS input device is a scenario trigger. Any scenario it triggers
                            // is dropped together with its supervision entry.
                            if (scen.indexPeripheral != i)
                            {
                                scenario =
                                new()
                                {
                                    scenarioId = scen.scenarioId,
                                    scenarioScenes = scen.scenarioScenes,
                                    ergonomics = scen.ergonomics,
                                    selectedInputInstance = scen.selectedInputInstance,
                                    scenarioOutputs = scen.scenarioOutputs,
                                    name = scen.name,
                                    selectedPosition = scen.selectedPosition,
                                    indexPeripheral = scen.indexPeripheral
                                };

                                lscenario.Add(scenario);
                            }
                            else
                            {
                                MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                                deletedScenSceId.Add(scen.scenarioId);
                            }
                        }
                        else
                        {
                            // A non-SCS input is checked position by position, and nbOfIn counts
                            // the positions flagged IsInScenario. When none is flagged, the
                            // scenario is kept whole, or dropped if triggered by i, and run makes
                            // that happen once per scenario.
                            int nbOfIn = 0;
                            for (int k = 0; k < periph.listPositionInRc.Count; k++)
                            {
                                if (periph.listPositionInRc[k].IsInScenario)
                                {
                                    nbOfIn++;
                                }
                            }
                            for (int j = 0; j < periph.listPositionInRc.Count; j++)
                            {
                                // For a flagged position, outputs and scenes aimed at i are
                                // removed. A trimmed copy is added when outputs remain and another
                                // when scenes remain, unless the scenario is triggered by i. When
                                // a filtered list comes out empty, the scenario's supervision
                                // entry is removed. A scene at i in a scenario that has only one
                                // scene marks the whole scenario for deletion.
                                if (periph.listPositionInRc[j].IsInScenario)
                                {
                                    // Scenario Output
                                    List<ScenarioOutput> soList = new();
                                    foreach (ScenarioOutput so in scen.scenarioOutputs)
                                    {
                                        ScenarioOutput outputScenario = so;
                                        if (i != outputScenario.output.indexPeripheral)
                                        {
                                            soList.Add(outputScenario);
                                        }
                                        else
                                        {
                                            deletedScenInputOrScenOuputId.Add(outputScenario.output.outputId);
                                        }
                                    }
                                    if (soList.Count != 0 && scen.indexPeripheral != i)
                                    {
                                        scenario =
                                        new()
                                        {
                                            scenarioId = scen.scenarioId,
                                            scenarioScenes = scen.scenarioScenes,
                                            ergonomics = scen.ergonomics,
                                            selectedInputInstance = scen.selectedInputInstance,
                                            scenarioOutputs = soList,
                                            name = scen.name,
                                            selectedPosition = scen.selectedPosition,
                                            indexPeripheral = scen.indexPeripheral
                                        };

                                        lscenario.Add(scenario);
                                    }
                                    else
                                    {
                                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                                    }
                                    // Scenario Scene
                                    List<ScenarioScene> soSList = new();
                                    foreach (ScenarioScene ss in scen.scenarioScenes)
                                    {
                                        if (i != ss.indexPeripheral)
                                        {
                                            soSList.Add(ss);
                                        }
                                        else
                                        {
                                            deletedSInputSceneId.Add(ss.sceneId);
                                            if (scen.scenarioScenes.Count == 1)
                                            {
                                                deletedScenSceId.Add(scen.scenarioId);
                                            }
                                        }
                                    }
                                    if (soSList.Count != 0 && scen.indexPeripheral != i)
                                    {
                                        scenario =
                                        new()
                                        {
                                            scenarioId = scen.scenarioId,
                                            ergonomics = scen.ergonomics,
                                            selectedInputInstance = scen.selectedInputInstance,
                                            scenarioOutputs = scen.scenarioOutputs,
                                            scenarioScenes = soSList,
                                            name = scen.name,
                                            selectedPosition = scen.selectedPosition,
                                            indexPeripheral = scen.indexPeripheral
                                        };

                                        lscenario.Add(scenario);
                                    }
                                    else
                                    {
                                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                                    }

                                    // When neither outputs nor scenes remain, the instance linked
                                    // to this scenario position is released through the scenarios
                                    // step.
                                    if (soSList.Count == 0 && soList.Count == 0)
                                    {
                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ChangeToNotOccupiedInstanceIfDeleteLink(nbScenario);
                                    }

                                    // A scenario triggered by i itself is dropped together with
                                    // its supervision entry.
                                    if (scen.indexPeripheral == i)
                                    {
                                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                                        deletedScenSceId.Add(scen.scenarioId);
                                    }
                                }
                                else
                                {
                                    if (nbOfIn == 0 && run)
                                    {
                                        if (scen.indexPeripheral != i)
                                        {
                                            scenario =
                                            new()
                                            {
                                                scenarioId = scen.scenarioId,
                                                scenarioScenes = scen.scenarioScenes,
                                                ergonomics = scen.ergonomics,
                                                selectedInputInstance = scen.selectedInputInstance,
                                                scenarioOutputs = scen.scenarioOutputs,
                                                name = scen.name,
                                                selectedPosition = scen.selectedPosition,
                                                indexPeripheral = scen.indexPeripheral
                                            };

                                            lscenario.Add(scenario);
                                        }
                                        else
                                        {
                                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                                            deletedScenSceId.Add(scen.scenarioId);
                                        }

                                        run = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Scenario Output
                        List<ScenarioOutput> soList = new();
                        // For an output peripheral, outputs and scenes aimed at i are filtered out
                        // of every scenario. For outputs on [2, 4] and scenes on [3], deleting 4
                        // first adds a copy with outputs [2]; since a scene remains, that copy is
                        // then replaced by one holding both filtered lists.
                        foreach (ScenarioOutput so in scen.scenarioOutputs)
                        {
                            ScenarioOutput outputScenario = so;
                            if (i != outputScenario.output.indexPeripheral)
                            {
                                soList.Add(outputScenario);
                            }
                            else
                            {
                                deletedScenInputOrScenOuputId.Add(outputScenario.output.outputId);
                            }
                        }
                        // When no output is left, the supervision entry is removed, but the
                        // scenario can still survive through its scenes.
                        if (soList.Count != 0)
                        {
                            scenario =
                            new()
                            {
                                scenarioId = scen.scenarioId,
                                scenarioScenes = scen.scenarioScenes,
                                ergonomics = scen.ergonomics,
                                selectedInputInstance = scen.selectedInputInstance,
                                scenarioOutputs = soList,
                                name = scen.name,
                                selectedPosition = scen.selectedPosition,
                                indexPeripheral = scen.indexPeripheral
                            };

                            lscenario.Add(scenario);
                        }
                        else
                        {
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                        }
                        // Scenario Scene
                        List<ScenarioScene> soSList = new();
                        foreach (ScenarioScene ss in scen.scenarioScenes)
                        {
                            if (i != ss.indexPeripheral)
                            {
                                soSList.Add(ss);
                            }
                            else
                            {
                                deletedSInputSceneId.Add(ss.sceneId);
                            }
                        }
                        if (soSList.Count != 0)
                        {
                            scenario = new Scenario { scenarioId = scen.scenarioId, ergonomics = scen.ergonomics, selectedInputInstance = scen.selectedInputInstance, scenarioOutputs = soList, scenarioScenes = soSList, name = scen.name, selectedPosition = scen.selectedPosition, indexPeripheral = scen.indexPeripheral };

                            // If a copy was just added for the remaining outputs, it is replaced
                            // rather than added again; otherwise the copy with only scenes is
                            // appended.
                            if (soList.Count != 0)
                            {
                                lscenario[lscenario.Count - 1] = scenario;
                            }
                            else
                            {
                                lscenario.Add(scenario);
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scen.name);
                        }

                        // Only when both lists are empty is the scenario deleted and its instance
                        // released.
                        if (soSList.Count == 0 && soList.Count == 0)
                        {
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ChangeToNotOccupiedInstanceIfDeleteLink(nbScenario);
                            deletedScenSceId.Add(scen.scenarioId);
                        }
                    }
                    nbScenario++;
                }
                // Bulk deletes run in the order scenes, outputs, scenarios, before the in-memory
                // list is replaced.
                DataAccessTool.DeleteBulkScenarioScene(deletedSInputSceneId);
                DataAccessTool.DeleteBulkScenarioOutputInstance(deletedScenInputOrScenOuputId);
                DataAccessTool.DeleteBulkScenario(deletedScenSceId);
                MainWindow.listRoomController.room.scenarios = lscenario;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Disposes bwDelete and suppresses its finalizer, then closes the add/update window if one
        /// was opened. It does not detach the handlers attached in the constructor or in LoadList.
        /// </summary>
        public void Dispose()
        {
            if (bwDelete != null)
            {
                bwDelete.Dispose();
                GC.SuppressFinalize(bwDelete);
            }
            if (windowAddPeripheral != null)
            {
                windowAddPeripheral.Close();
            }
        }
    }
}
