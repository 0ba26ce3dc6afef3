/*
 * A WPF user control for editing a room's advanced map links in one ListView. The room's basic
 * lines are shown first, greyed out and disabled, and the advanced lines follow in blue, each
 * named "Item" plus its position in MainWindow.listRoomController.room.advancedLinks. The move,
 * delete and file-load handlers change that shared list and then rebuild the view by clearing it,
 * resetting indexLine and calling LoadTab for the basic list and then the advanced list. Lines can
 * also be imported from a .BIN file, read as 24-byte records, or written out with the basic lines.
 * Finish calls UpdateMap to send deletions, creations and updates to DataAccessTool; Cancel puts
 * back the list captured at construction.
 */
using Microsoft.Win32;
using Product_Configuration_Tool.ClassesRessouces;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Windows;
using Product_Configuration_Tool.Windows.Configuration.Advanced;
using Product_Configuration_Tool.Windows.Transfert;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using static Product_Configuration_Tool.Device_Object;

namespace Product_Configuration_Tool.UC.Configuration.Avanced
{
    /// <summary>
    /// Interaction logic for UC_ConfigurationAvanced.xaml
    /// </summary>
    public partial class UC_ConfigurationAvanced : UserControl
    {
        /// <summary>
        /// Shows the user messages for no selection, first or last line selected, a file that
        /// cannot be loaded, and a full map.
        /// </summary>
        readonly Information information = new Information();
        /// <summary>
        /// Replaced by a new window on each add or update click, so this initial instance is only a
        /// placeholder until then.
        /// </summary>
        private WD_AddUpdateLine windowAddLine = new WD_AddUpdateLine();
        /// <summary>
        /// Prefix of the Name given to each advanced ListViewItem; the handlers strip it to get the
        /// line's index in advancedLinks.
        /// </summary>
        private const string ITEM = "Item";
        /// <summary>
        /// Used by both the open and save dialogs, so imports and exports offer the same .BIN
        /// pattern.
        /// </summary>
        private const string FILEFILTER = "MAP Files (*.BIN*)|*.BIN*";
        /// <summary>
        /// affichageLineInTab stops accepting records once indexLine reaches this value, and
        /// MapData is sized to it.
        /// </summary>
        private const int MAPDATALENGTH = 2500;  //Taille maximum de la MAP
        /// <summary>
        /// Staging slots for decoded file records, addressed by indexLine; each record's
        /// identifiers are written here before being copied into a new line for advancedLinks.
        /// </summary>
        private MAP_DATA_LINE[] MapData = new MAP_DATA_LINE[MAPDATALENGTH];
        /// <summary>
        /// Filled by value lookups in affichageLineInTab; their objectName is used to resolve
        /// identifiers and to fill the display row.
        /// </summary>
        private MyObject objetNameInput;
        private MyObject propertyNameInput;
        private MyObject objetNameOutput;
        private MyObject propertyNameOutput;
        /// <summary>
        /// Troc data decoded from the current file record; its name, priority and value are encoded
        /// again into MapData and shown in the row.
        /// </summary>
        private MyTrocObject MyTrocObject;
        /// <summary>
        /// External device decoded from the record's destination field, then encoded again into
        /// MapData's deviceIndentifier.
        /// </summary>
        private MyExternalDeviceObject MyExternalDeviceObject;
        /// <summary>
        /// Decodes and encodes troc and external-device values for display and import, writes the
        /// .BIN file, and fires deviceMapReady for the add and update windows.
        /// </summary>
        public Device_Object deviceObject = new Device_Object();
        private WD_Message windowsMessage;
        private delegate void SendConfigACKEventHandler(Boolean ACK, string ok);
        /// <summary>
        /// The deletegate of the event for showing the data from MAP.bin
        /// </summary>
        /// <param name="MapLine">the data of the line</param>
        public delegate void AffichageMapData(MoniteurDATA MapLine);
        /// <summary>
        /// Captured in the constructor as a separate list holding the room's advanced lines; Cancel
        /// puts it back, and LoadMap queues its stored lines for deletion.
        /// </summary>
        public List<MAP_DATA_LINE> listLineOnLoading = new List<MAP_DATA_LINE>();
        /// <summary>
        /// Lines that already have a database id and have been removed or replaced; UpdateMap sends
        /// their advancedLinkId values to DeleteBulkAdvancedLink.
        /// </summary>
        public List<MAP_DATA_LINE> listLineToDelete = new List<MAP_DATA_LINE>();
        /// <summary>
        /// Running display index across both LoadTab calls and file records; after a rebuild it
        /// equals the number of basic plus advanced lines shown.
        /// </summary>
        public int indexLine;
        /// <summary>
        /// Holds the row most recently built by CreateMapLine.
        /// </summary>
        public MoniteurDATA MapLine;
        public UC_ConfigurationAvanced()
        {
            InitializeComponent();

            // Copies the advanced lines into a separate list, so later Clear or RemoveAt calls on
            // advancedLinks leave the snapshot's membership and order as they were.
            LV_MAP_View.Items.Clear();
            foreach (var item in MainWindow.listRoomController.room.advancedLinks)
            {
                listLineOnLoading.Add(item);
            }

            // Basic lines must be loaded before advanced ones so the Index column numbers basic
            // lines first and continues through the advanced lines.
            indexLine = 0;
            LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
            LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");

            // Passes the total number of lines shown (basic plus advanced) to the room menu
            // control, which the add, delete and import paths keep adjusting.
            MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine = indexLine;

            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            BT_Cancel.Click += BT_Cancel_Click;

            LA_LibBtnClose.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelFinish;
            BT_Close.Click += BT_OK_Click;

            
            LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.labeltitleAvanced;
            GVC_Index.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedIndexHeader;
            GVC_InputObject.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedInputObjectHeader;
            GVC_InputInstance.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedInputInstanceHeader;
            GVC_InputProperty.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedInputPropertyHeader;
            GVC_ExternalDevice.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedExternalDeviceHeader; ;
            GVC_OutputObject.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedOutputObjectHeader;
            GVC_OutputInstance.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedOutputInstanceHeader;
            GVC_OutputProperty.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedOutputPropertyHeader;
            GVC_OutputTroc.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedOutputTrocHeader;
            GVC_TrocValue.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedTrocValueHeader; ;
            GVC_TrocPriority.Header = MainWindow.translatorManager.translatorManagerTitle.titleAvancedTrocPriorityHeader; ;

            BT_Add2Map.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addLineExpert;
            BT_AddTo2Map.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addLineToExpert;
            BT_Open.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.openExpert;          
            BT_UpdateMap.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.updateLineExpert;
            BT_SupLine.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.deleteLineExpert;
            BT_Save.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.saveExpert;
            BT_MouveUpFirst.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.moveUpToFirstExpert;
            BT_MouveUp.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.moveUpALine;
            BT_MouveDownLast.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.moveDownToLastExpert;
            BT_MouveDown.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.moveDownALine;
        }

        /// <summary>
        /// Persists the edits and returns to the menu. UpdateMap catches its own exceptions, so a
        /// failure while saving is logged there and the user still returns to the menu.
        /// </summary>
        private void BT_OK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                UpdateMap();
                MainWindow.curentStep = StepsInProject.menu;
                MainWindow.listRoomController.TI_Item.Content = MainWindow.listRoomController.menu.TheMenu();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Restores the snapshot list without sending listLineToDelete anywhere. Deletions,
        /// reordering and imports made here are therefore dropped instead of being written to the
        /// database.
        /// </summary>
        private void BT_Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                MainWindow.listRoomController.room.advancedLinks = listLineOnLoading;
                MainWindow.curentStep = StepsInProject.menu;
                MainWindow.listRoomController.TI_Item.Content = MainWindow.listRoomController.menu.TheMenu();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region MouveLine
        /// <summary>
        /// Swaps the selected advanced line with the one above it, then rebuilds the view. Index 0
        /// gets the first-line message instead, and no selection gets the not-selected message.
        /// </summary>
        private void BT_MouveUp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {           
                var item = LV_MAP_View.SelectedItem as ListViewItem;
                int selectedIndice = -1;

                if (item != null)
                {
                    // Strips the "Item" prefix from the ListViewItem's Name, so "Item3" gives
                    // advancedLinks index 3. Basic lines have no Name and are disabled, so they
                    // never supply an index here.
                    selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
                }

                if (selectedIndice != -1)
                {
                    if (selectedIndice != 0)
                    {
                        int upDuDown = selectedIndice - 1;

                        var l1 = MainWindow.listRoomController.room.advancedLinks[upDuDown];

                        var l2 = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                        MainWindow.listRoomController.room.advancedLinks[upDuDown] = l2;
                        MainWindow.listRoomController.room.advancedLinks[selectedIndice] = l1;

                        // After the swap the view is rebuilt in full so every item's Name matches
                        // its new position in advancedLinks.
                        LV_MAP_View.Items.Clear();

                        indexLine = 0;
                        LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                        LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");

                    }
                    else
                    {
                        information.FirstLineSelected();
                    }
                }
                else
                {
                    information.NotSelectedLine();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Swaps the selected advanced line with the one below it. Parsing the selection happens
        /// before the try block, so an exception from that step is not caught by this handler's
        /// catch.
        /// </summary>
        private void BT_MouveDown_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int maxLigne = 0;
            var item = LV_MAP_View.SelectedItem as ListViewItem;
            int selectedIndice = -1;

            if (item != null)
            {
                selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
            }

            try
            {
                if (selectedIndice != -1)
                {

                    var l1 = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                    // maxLigne counts only lines whose input object name is not null and treats
                    // that count as the line count. With four named lines, index 3 is the last, so
                    // it reports LastLineSelected; index 1 is swapped with index 2.
                    for (int count = 0; count < MainWindow.listRoomController.room.advancedLinks.Count; count++)
                    {
                        if (MainWindow.listRoomController.room.advancedLinks[count].mapInput.objectIdentifier.objectName != null)
                        {
                            maxLigne++;
                        }
                    }

                    int upDuDown = selectedIndice + 1;

                    if (selectedIndice != maxLigne - 1)
                    {
                        var l2 = MainWindow.listRoomController.room.advancedLinks[upDuDown];

                        MainWindow.listRoomController.room.advancedLinks[upDuDown] = l1;
                        
                        MainWindow.listRoomController.room.advancedLinks[selectedIndice] = l2;
                       
                        LV_MAP_View.Items.Clear();

                        indexLine = 0;
                        LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                        LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");

                    }
                    else
                    {
                        information.LastLineSelected();
                    }
                }
                else
                {
                    information.NotSelectedLine();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Moves the selected advanced line to position 0 and shifts the lines that were above it
        /// down by one. Lines below the selection keep their places.
        /// </summary>
        private void BT_MouveUpFirst_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int maxLigne = 0;
            var item = LV_MAP_View.SelectedItem as ListViewItem;
            int selectedIndice = -1;

            if (item != null)
            {
                selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
            }

            try
            {
                if (selectedIndice != -1)
                {
                    if (selectedIndice != 0)
                    {
                        var l1 = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                        for (int count = 0; count < MainWindow.listRoomController.room.advancedLinks.Count; count++)
                        {
                            if (MainWindow.listRoomController.room.advancedLinks[count].mapInput.objectIdentifier.objectName != null)
                            {
                                maxLigne++;
                            }
                        }

                        // Writes the counted line total to the console only; the result does not
                        // use this output.
                        Console.WriteLine(maxLigne);

                        // Walks from the end toward index 1 and copies line i-1 into line i only
                        // for i up to the selection. For A B C D with C (2) selected: i=3 is
                        // skipped, i=2 gives A B B D, i=1 gives A A B D, and writing C to 0 then
                        // gives C A B D.
                        for (int i = maxLigne - 1; i > 0; i--)
                        {
                            if (i <= selectedIndice)
                            {
                                MainWindow.listRoomController.room.advancedLinks[i] = MainWindow.listRoomController.room.advancedLinks[i - 1];
                            }
                        }
                        MainWindow.listRoomController.room.advancedLinks[0] = l1;

                        LV_MAP_View.Items.Clear();

                        indexLine = 0;
                        LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                        LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");

                    }
                    else
                    {
                        information.FirstLineSelected();
                    }
                }
                else
                {
                    information.NotSelectedLine();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Moves the selected advanced line to the last counted position and shifts the lines after
        /// it up by one. Selecting the last counted line reports LastLineSelected instead.
        /// </summary>
        private void BT_MouveDownLast_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int maxLigne = 0;
            var item = LV_MAP_View.SelectedItem as ListViewItem;
            int selectedIndice = -1;

            if (item != null)
            {
                selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
            }

            try
            {
                if (selectedIndice != -1)
                {
                    var l1 = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                    for (int count = 0; count < MainWindow.listRoomController.room.advancedLinks.Count; count++)
                    {
                        if (MainWindow.listRoomController.room.advancedLinks[count].mapInput.objectIdentifier.objectName != null)
                        {
                            maxLigne++;
                        }
                    }

                    Console.WriteLine(maxLigne);

                    if (selectedIndice != maxLigne - 1)
                    {
                        // Copies each following line back one place, then puts the saved line at
                        // the end. For A B C D with B (1) selected: i=1 gives A C C D, i=2 gives A
                        // C D D, and writing B to 3 gives A C D B.
                        for (int i = selectedIndice; i < maxLigne - 1; i++)
                        {
                            MainWindow.listRoomController.room.advancedLinks[i] = MainWindow.listRoomController.room.advancedLinks[i + 1];
                        }

                        MainWindow.listRoomController.room.advancedLinks[maxLigne - 1] = l1;

                        LV_MAP_View.Items.Clear();

                        indexLine = 0;
                        LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                        LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");

                    }
                    else
                    {
                        information.LastLineSelected();
                    }
                }
                else
                {
                    information.NotSelectedLine();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

       
        #endregion

        /// <summary>
        /// Handle click on the button for deleting the selected line.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">routed event</param>
        private void BT_SupLine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = LV_MAP_View.SelectedItem as ListViewItem;
            int selectedIndice = -1;

            if (item != null)
            {
                selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
            }

            try
            {
                if (selectedIndice != -1)
                {
                    // The item is removed here, and the whole view is cleared and rebuilt below,
                    // so the later Items.Clear and LoadTab calls set the final contents.
                    LV_MAP_View.Items.Remove(LV_MAP_View.SelectedItem);

                    // A line with advancedLinkId 0 has no database row yet (UpdateMap creates such
                    // lines), so only lines with a non-zero id are queued for deletion.
                    if(MainWindow.listRoomController.room.advancedLinks[selectedIndice].advancedLinkId !=0)
                    {
                        listLineToDelete.Add(MainWindow.listRoomController.room.advancedLinks[selectedIndice]);
                    }

                    var l1 = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                    // Removing from the list shifts later lines up one index. The rebuild below
                    // renames their items to match.
                    MainWindow.listRoomController.room.advancedLinks.RemoveAt(selectedIndice);

                    // Keeps the room menu's line count in step with the one line just removed.
                    MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine--;

                    LV_MAP_View.Items.Clear();

                    indexLine = 0;
                    LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                    LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");
                }
                else
                {
                    information.NotSelectedLine();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Copies the given texts into a new MoniteurDATA row for the ListView, with the index
        /// turned into a string. The result is also stored in MapLine. LoadTab and
        /// affichageLineInTab are the two callers, and both pass the running indexLine as the
        /// index.
        /// </summary>
        public MoniteurDATA CreateMapLine(int index, string input_Object_Name, string input_Instance, string input_Property,
                                                     string output_Ext_Device, string output_Ext_ID, string output_Object_Name,
                                                     string output_Instance, string output_Property, string output_Troc,
                                                     string output_TrocValue, string output_Priority)
        {

            MapLine = new MoniteurDATA();
            try
            {
                MapLine.Index = Convert.ToString(index);
                MapLine.Input_Object_Name = input_Object_Name;
                MapLine.Input_Instance = input_Instance;
                MapLine.Input_Property = input_Property;
                MapLine.Output_Ext_Device = output_Ext_Device;
                MapLine.Output_Ext_ID = output_Ext_ID;
                MapLine.Output_Object_Name = output_Object_Name;
                MapLine.Output_Instance = output_Instance;
                MapLine.Output_Property = output_Property;
                MapLine.Output_Troc = output_Troc;
                MapLine.Output_TrocValue = output_TrocValue;
                MapLine.Output_Priority = output_Priority;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return MapLine;
        }

        /// <summary>
        /// The handler of the button for adding a new line in the MAP in the selecte index.
        /// </summary>
        private void BT_AddTo2Map_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the add window for an insertion at the selected line. The window's Name
            // carries the selected index, and its data context starts with empty fields, value
            // "0", no external device and ID "0".
            try
            {
                var item = LV_MAP_View.SelectedItem as ListViewItem;
                int selectedIndice = -1;

                if (item != null)
                {
                    selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
                }

                windowAddLine = new WD_AddUpdateLine();
                if (selectedIndice.Equals(-1))
                {
                    information.NotSelectedLine();
                }
                else
                {
                    Data data = new Data()
                    {
                        TheTroc = "",
                        ThePriority = "",
                        TheValue = "0",
                        ThePropertyInput = "",
                        ThePropertyOutput = "",
                        TheNameInput = "",
                        TheNameOutput = "",
                        TheInstanceInput = "",
                        TheInstanceOutput = "",
                        TheExternal = "NO_EXTERNAL_DEVICE",
                        TheId = "0"
                    };

                    windowAddLine.DataContext = data;

                    windowAddLine.Name = "WD_AddToMap" + selectedIndice.ToString();
                    windowAddLine.LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleAddLineAvanced;
                    // The window's handler is attached before Initialisation is called, so the
                    // handler is already subscribed when deviceObject raises deviceMapReady.
                    deviceObject.deviceMapReady += new Device_Object.DeviceMapEventHandler(windowAddLine.GetAllDataInExpertConfig);
                    deviceObject.Initialisation();
                    windowAddLine.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The handler of the button for adding a new line in the MAP.
        /// </summary>
        private void BT_Add2Map_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the add window without needing a selection. It subscribes and initialises
            // deviceObject first, then sets the same default fields as the insert-at handler.
            try
            {
                windowAddLine = new WD_AddUpdateLine();
                windowAddLine.LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleAddLineAvanced;
                deviceObject.deviceMapReady += new Device_Object.DeviceMapEventHandler(windowAddLine.GetAllDataInExpertConfig);

                deviceObject.Initialisation();

                Data data = new Data()
                {
                    TheTroc = "",
                    ThePriority = "",
                    TheValue = "0",
                    ThePropertyInput = "",
                    ThePropertyOutput = "",
                    TheNameInput = "",
                    TheNameOutput = "",
                    TheInstanceInput = "",
                    TheInstanceOutput = "",
                    TheExternal = "NO_EXTERNAL_DEVICE",
                    TheId = "0"
                };

                windowAddLine.DataContext = data;

                windowAddLine.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The handler of the button for updating a line in the MAP.
        /// </summary>
        private void BT_UpdateMap_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the update window filled from the selected advanced line. The window's Name
            // carries the selected index, so it can be told apart from the add windows.
            try
            {
                var item = LV_MAP_View.SelectedItem as ListViewItem;
                int selectedIndice = -1;

                if (item != null)
                {
                    selectedIndice = Convert.ToInt32(item.Name.Replace(ITEM, ""));
                }

                windowAddLine = new WD_AddUpdateLine();
                if (selectedIndice.Equals(-1))
                {
                    information.NotSelectedLine();
                }
                else
                {
                    Data data = new Data();
                    windowAddLine.Name = "WD_UpdateMap" + selectedIndice.ToString();
                    windowAddLine.LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleUpdateLineAvanced;
                    deviceObject.deviceMapReady += new Device_Object.DeviceMapEventHandler(windowAddLine.GetAllDataInExpertConfig);

                    deviceObject.Initialisation();
                    // The selection index addresses advancedLinks directly, since advanced item
                    // names count only advanced lines.
                    var mapLineToUpdate = MainWindow.listRoomController.room.advancedLinks[selectedIndice];

                    data.TheNameInput = mapLineToUpdate.mapInput.objectIdentifier.objectName;
                    data.ThePropertyInput = mapLineToUpdate.mapInput.propertyIdentifier.objectName;
                    data.TheInstanceInput = mapLineToUpdate.mapInput.instance.ToString();

                    data.TheNameOutput = mapLineToUpdate.mapOutput.objectIdentifier.objectName;
                    data.ThePropertyOutput = mapLineToUpdate.mapOutput.propertyIdentifier.objectName;
                    data.TheInstanceOutput = mapLineToUpdate.mapOutput.instance.ToString();

                    MyExternalDeviceObject externalDevice;
                    // The stored deviceIndentifier is a packed value; decoding it gives the
                    // external device's name and ID for the form.
                    deviceObject.ExternalDeviceDeGenerator(out externalDevice, mapLineToUpdate.mapOutput.deviceIndentifier);
                    data.TheExternal = externalDevice.externalDeviceObjectName;
                    data.TheId = externalDevice.externalDeviceObjectID.ToString();

                    MyTrocObject trocObject;
                    // trocValue packs name, priority and value. After decoding, the priority is
                    // shown through PriorityEnumTranslator so the form shows the translated text.
                    deviceObject.TrocDegenerator(out trocObject, mapLineToUpdate.mapOutput.trocValue);
                    data.TheTroc = trocObject.trocObjectName;
                    string priority = Enum.GetName(typeof(Priority), trocObject.trocObjectPriority);
                    data.ThePriority = PriorityEnumTranslator.Enum2Translation((Priority)(trocObject.trocObjectPriority));
                    data.TheValue = trocObject.trocObjectValue.ToString();

                    windowAddLine.DataContext = data;

                    windowAddLine.OpenWindow();
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The handler of the button for Loading map in the list view.
        /// </summary>
        public void LoadTab(List<MAP_DATA_LINE> list,string type)
        {
            try
            {
                int i = 0;

                foreach (var item in list)
                {
                    var itemFormated = item;

                    MapLine = new MoniteurDATA();
                    MyExternalDeviceObject externalDevice;
                    deviceObject.ExternalDeviceDeGenerator(out externalDevice, itemFormated.mapOutput.deviceIndentifier);
                    // Looks the device up again by the value decoded from deviceIndentifier; this
                    // second call overwrites externalDevice with the entry found.
                    deviceObject.ExternalDeviceObjectResearchByValue(out externalDevice, EXTERNAL_DEVICE_ID.externalDeviceId, externalDevice.externalDeviceObjectValue);
                    MyTrocObject trocObject;
                    deviceObject.TrocDegenerator(out trocObject, itemFormated.mapOutput.trocValue);
                    string priority = "";
                    priority = PriorityEnumTranslator.Enum2Translation((Priority)(trocObject.trocObjectPriority));
                    MapLine = CreateMapLine(indexLine, itemFormated.mapInput.objectIdentifier.objectName,
                                            itemFormated.mapInput.instance.ToString(), itemFormated.mapInput.propertyIdentifier.objectName,
                                            externalDevice.externalDeviceObjectName.ToString(), externalDevice.externalDeviceObjectID.ToString(),
                                            itemFormated.mapOutput.objectIdentifier.objectName, itemFormated.mapOutput.instance.ToString(), 
                                            itemFormated.mapOutput.propertyIdentifier.objectName,trocObject.trocObjectName,
                                            trocObject.trocObjectValue.ToString(), priority);

                    ListViewItem lvi2 = new ListViewItem();
                    lvi2.Content = MapLine;

                    // Basic rows are disabled, grey (75,75,75) and unnamed, so they cannot be
                    // picked for editing. Advanced rows are named with i, which counts only
                    // advanced rows, so a row's name equals its index in advancedLinks.
                    if (type == "Basique")
                    {
                        lvi2.IsEnabled = false;
                        lvi2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(75, 75, 75));
                    }
                    else
                    {
                        lvi2.Name = ITEM + i.ToString();
                        lvi2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DodgerBlue);
                        i++;
                    }


                    LV_MAP_View.Items.Add(lvi2);

                    // Shared counter across both lists: with 3 basic and 2 advanced lines, the
                    // advanced rows show Index 3 and 4 but are named Item0 and Item1.
                    indexLine++;

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Asks the user to confirm an import before anything is loaded: Yes goes to
        /// BT_CloseOrIgnoreOrYes_Click, No only closes the message.
        /// </summary>
        private void BT_Open_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionOutOfSync;
                windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10);

                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_CloseOrIgnoreOrYes_Click;

                windowsMessage.BO_NoOrRetry.Visibility = System.Windows.Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;

                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_NoOrRetry_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                windowsMessage.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Imports a map. With no IP address set, the map comes from a user-chosen local .BIN file.
        /// Otherwise MAP.BIN is downloaded over FTP and loaded from the configuration directory. On
        /// the local path the current lines are cleared only when a file is chosen; on the remote
        /// path they are always cleared.
        /// </summary>
        private void BT_CloseOrIgnoreOrYes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var fileName = "";
                if (MainWindow.AddressIp == "")
                {
                    var openFileDialog = new OpenFileDialog
                    {
                        InitialDirectory = ApplicationSettings.MyDocumentsDirPath,
                        Filter = FILEFILTER
                    };
                    if (openFileDialog.ShowDialog() == true && openFileDialog.FileName != "")
                    {
                        // Clearing the view, the room's advanced lines and indexLine before
                        // LoadMap makes the new rows start at Item0 and index 0, matching their
                        // positions in advancedLinks.
                        LV_MAP_View.Items.Clear();
                        MainWindow.listRoomController.room.advancedLinks.Clear();

                        indexLine = 0;
                        fileName = openFileDialog.FileName;
                        LoadMap(fileName);
                    }

                }
                else
                {
                    fileName = "MAP.BIN";
                    LV_MAP_View.Items.Clear();
                    MainWindow.listRoomController.room.advancedLinks.Clear();

                    indexLine = 0;
                    if (MainWindow.listRoomController.menu.wdTransfer == null)
                    {
                        // Creates the transfer window only the first time, so later imports reuse
                        // the same instance and its middleFTP.
                        MainWindow.listRoomController.menu.wdTransfer = new WD_Transfert();
                    }
                    MainWindow.listRoomController.menu.wdTransfer.middleFTP.DownloadFileMap(fileName, MainWindow.AddressIp, MainWindow.user, MainWindow.password);
                    LoadMap(ApplicationSettings.FileConfigDirPath+"\\"+fileName);
                }
                // Passes the count of lines now shown to the room menu; on the local path with the
                // dialog cancelled, indexLine keeps its earlier value.
                MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine = indexLine;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Reads a .BIN map into advancedLinks and the view, 24 bytes per record. The path must
        /// exist and contain ".BIN", checked case-sensitively, so "map.bin" is refused with the
        /// LoadMap message.
        /// </summary>
        public void LoadMap(string fileName)
        {
            try
            {
                if (File.Exists(fileName) && fileName.Contains(".BIN"))
                {
                    // The stored advanced links of this room are queued for deletion before the
                    // file is read, so UpdateMap removes them only when the user finishes.
                    foreach (var stored in listLineOnLoading)
                    {
                        // Any compares by advancedLinkId, so a stored line already queued by an
                        // earlier delete or import is not queued twice.
                        if (stored.advancedLinkId != 0 && !listLineToDelete.Any(l => l.advancedLinkId == stored.advancedLinkId))
                        {
                            listLineToDelete.Add(stored);
                        }
                    }
                    
                    byte[] text = File.ReadAllBytes(fileName);
                    
                    // Integer division drops a partial trailing record: a 50-byte file gives 2
                    // records and its last 2 bytes are ignored.
                    int nbLine = text.Length / 24;
                    Console.WriteLine(nbLine);

                    int compteurOctet = 0;
                    for (int i = 0; i < nbLine; i++)
                    {
                        int j = 0;
                        byte[] textline = new byte[24];
                        // j starts at 0 each time, so this copies the next 24 bytes of the file
                        // into textline while compteurOctet advances through the whole file.
                        for (int c = j; c < 24; c++)
                        {
                            textline[j] = text[compteurOctet];
                            j++;
                            compteurOctet++;
                        }
                       
                        affichageLineInTab(textline);
                    }                    
                }
                else
                {                   
                    information.LoadMap();
                }
            }

            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// The handler of the event for showing a moniteurDATA in the ListView. 
        /// </summary>
        /// <param name="text">the bytes of the line</param>
        public void affichageLineInTab(byte[] text)
        {
            // Decodes one 24-byte record, in which every field is stored low byte first. It
            // records the line in MapData, adds it to advancedLinks and appends a named row to the
            // view. Lookups turn numeric ids into names and then into identifiers. A record at or
            // past MAPDATALENGTH is refused with the max-line message instead.
            try
            {
                if (indexLine < MAPDATALENGTH)
                {
                    string textString = "";
                    string[] monArrayTexte = new string[text.Length];
                    MapLine = new MoniteurDATA();


                    // Each byte becomes two uppercase hex digits: 0x0A gives "A", which is padded
                    // to "0A", so joined bytes always form valid fixed-width hex.
                    for (int i = 0; i < text.Length; i++)
                    {
                        textString = Convert.ToInt32(text[i]).ToString("X");
                        monArrayTexte[i] = textString;

                        if (monArrayTexte[i].Count() == 1)
                        {
                            monArrayTexte[i] = "0" + textString;
                        }
                        else
                        {
                            monArrayTexte[i] = textString;
                        }
                    }
                   
                    // Bytes 0-1 hold the input object id and are joined high byte first:
                    // byte0=0x34 and byte1=0x12 give "1234", which is 4660.
                    int obj_ID_Input = int.Parse(monArrayTexte[1] +
                                                 monArrayTexte[0],
                                                 NumberStyles.HexNumber);

                    // The numeric id is turned into a name, and that name is resolved into the
                    // identifier stored in the line.
                    deviceObject.objectResearchByValue(out objetNameInput, RC_OBJECT_TYPE.globalObjectId, obj_ID_Input);
                    deviceObject.ObjectResearchByName(out MapData[indexLine].mapInput.objectIdentifier, RC_OBJECT_TYPE.globalObjectId, objetNameInput.objectName);


                    // Bytes 4-7 hold the input instance. If byte 7 has its top bit set, int.Parse
                    // reads the hex as a negative int and the uint conversion below throws, so the
                    // catch logs a high-priority error and the record is not added.
                    int instanceInput = int.Parse(monArrayTexte[7] + monArrayTexte[6] +
                                                  monArrayTexte[5] + monArrayTexte[4],
                                                  NumberStyles.HexNumber);
                    MapData[indexLine].mapInput.instance = Convert.ToUInt32(instanceInput.ToString());


                    // Bytes 2-3 hold the input property id.
                    int prop_Input_Hex = int.Parse(monArrayTexte[3] + monArrayTexte[2],
                                                   NumberStyles.HexNumber);

                    deviceObject.ProprietyResearchByValue(out propertyNameInput, RC_PROPERTY_TYPE.globalPropertyId, prop_Input_Hex);
                    deviceObject.ObjectResearchByName(out MapData[indexLine].mapInput.propertyIdentifier, RC_PROPERTY_TYPE.globalPropertyId, propertyNameInput.objectName);
                    
                    
                    // Bytes 12-13 hold the output object id; bytes 8-11, the device destination,
                    // are read further down.
                    int objectIdDestHex = int.Parse(monArrayTexte[13] + monArrayTexte[12],
                                                    NumberStyles.HexNumber);
                    deviceObject.objectResearchByValue(out objetNameOutput, RC_OBJECT_TYPE.globalObjectId, objectIdDestHex);
                    deviceObject.ObjectResearchByName(out MapData[indexLine].mapOutput.objectIdentifier, RC_OBJECT_TYPE.globalObjectId, objetNameOutput.objectName);


                    // Bytes 16-19 hold the output instance; the same negative-int case as the
                    // input instance applies.
                    int instanceOutput = int.Parse(monArrayTexte[19] + monArrayTexte[18] +
                                                  monArrayTexte[17] + monArrayTexte[16],
                                                  NumberStyles.HexNumber);
                    MapData[indexLine].mapOutput.instance = Convert.ToUInt32(instanceOutput.ToString());


                    // Bytes 14-15 hold the output property id.
                    int propOutputHex = int.Parse(monArrayTexte[15] + monArrayTexte[14],
                                                 NumberStyles.HexNumber);
                    deviceObject.ProprietyResearchByValue(out propertyNameOutput, RC_PROPERTY_TYPE.globalPropertyId, propOutputHex);
                   
                    deviceObject.ObjectResearchByName(out MapData[indexLine].mapOutput.propertyIdentifier, RC_PROPERTY_TYPE.globalPropertyId, propertyNameOutput.objectName);


                    // Bytes 20-23 hold the packed troc value, and bytes 8-11 the packed
                    // external-device destination. Both are cast to uint before decoding, so a
                    // top-bit-set value keeps its bits.
                    int trocValue = int.Parse(monArrayTexte[23] + monArrayTexte[22] +
                                            monArrayTexte[21] + monArrayTexte[20],
                                            NumberStyles.HexNumber);

                    int dataDest = int.Parse(monArrayTexte[11] + monArrayTexte[10] +
                                           monArrayTexte[9] + monArrayTexte[8],
                                           NumberStyles.HexNumber);

                    // The troc value is decoded into name, priority and value and then encoded
                    // again with TrocGenerator, so the stored trocValue is the one the generator
                    // builds from those parts.
                    deviceObject.TrocDegenerator(out MyTrocObject, (uint)(trocValue));

                    uint trocPriority = Convert.ToUInt32(MyTrocObject.trocObjectPriority.ToString());
                    uint trocValue2 = Convert.ToUInt32(MyTrocObject.trocObjectValue.ToString());

                    deviceObject.TrocGenerator(out MapData[indexLine].mapOutput.trocValue, MyTrocObject.trocObjectName, trocPriority, trocValue2);

                    // The external device goes through the same decode and re-encode round trip
                    // into deviceIndentifier.
                    deviceObject.ExternalDeviceDeGenerator(out MyExternalDeviceObject, (uint)dataDest);

                    deviceObject.ExternalDeviceGenerator(out MapData[indexLine].mapOutput.deviceIndentifier, MyExternalDeviceObject.externalDeviceObjectName, MyExternalDeviceObject.externalDeviceObjectID);

                    // Unlike LoadTab, the priority is passed as the text of the decoded value
                    // rather than through PriorityEnumTranslator.
                    MapLine = CreateMapLine(indexLine, objetNameInput.objectName, instanceInput.ToString(), propertyNameInput.objectName, MyExternalDeviceObject.externalDeviceObjectName.ToString(), MyExternalDeviceObject.externalDeviceObjectID.ToString(), objetNameOutput.objectName, instanceOutput.ToString(), propertyNameOutput.objectName, MyTrocObject.trocObjectName, MyTrocObject.trocObjectValue.ToString(), MyTrocObject.trocObjectPriority.ToString());

                    if (MainWindow.listRoomController.room.advancedLinks == null)
                    {
                        MainWindow.listRoomController.room.advancedLinks = new List<MAP_DATA_LINE>();

                    }

                    // Only mapInput and mapOutput are copied; advancedLinkId is not set here, so
                    // UpdateMap sorts the line by whatever id it holds by default.
                    var itemToAddInList = new MAP_DATA_LINE
                    {
                        mapInput = MapData[indexLine].mapInput,
                        mapOutput = MapData[indexLine].mapOutput
                    };

                    MainWindow.listRoomController.room.advancedLinks.Add(itemToAddInList);


                    ListViewItem lvi2 = new ListViewItem();
                    lvi2.Content = MapLine;
                    // The name uses indexLine; this matches the line's index in advancedLinks
                    // because the import path cleared both before the first record.
                    lvi2.Name = ITEM + indexLine.ToString();
                    LV_MAP_View.Items.Add(lvi2);

                    indexLine++;
                    // Keeps the room menu's line count in step with each record added.
                    MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine++;

                }
                else
                {
                    information.NbMaxLine();
                    
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Exports the basic lines followed by the advanced lines to a user-chosen .BIN file
        /// through deviceObject.UpdateMapData.
        /// </summary>
        private void BT_Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                int compteur = 0;
                string fileName = "";
                const string fileExtension = ".BIN";
                FileMap lineMapFile = new FileMap();

                lineMapFile.buildingLineMapFile();

                int maxLignelist1 = MainWindow.listRoomController.listMapDataBasique.Count;
                int maxLignelist2 = MainWindow.listRoomController.room.advancedLinks.Count;
                // Sized to both lists so the basic lines fill the front and the advanced lines
                // follow, in the same order the view shows.
                MAP_DATA_LINE[] theTabBasiqueAvance = new MAP_DATA_LINE[maxLignelist1 + maxLignelist2];

                foreach (var item in MainWindow.listRoomController.listMapDataBasique)
                {
                    theTabBasiqueAvance[compteur] = item;
                    compteur++;
                }
                foreach (var item in MainWindow.listRoomController.room.advancedLinks)
                {
                    theTabBasiqueAvance[compteur] = item;
                    compteur++;
                }

                var saveFileDialog = new SaveFileDialog
                {
                    InitialDirectory = ApplicationSettings.MyDocumentsDirPath,
                    Filter = FILEFILTER
                };

                if (saveFileDialog.ShowDialog() == true && saveFileDialog.FileName != "")
                {
                    fileName = saveFileDialog.FileName;
                    // The extension check is case-sensitive: "room" becomes "room.BIN", and a name
                    // already containing ".BIN" is kept as is.
                    if (!fileName.Contains(fileExtension))
                    {
                        fileName += fileExtension;

                    }
                    // Any existing file at the chosen path is removed before UpdateMapData writes
                    // the map there.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }

                    deviceObject.UpdateMapData(theTabBasiqueAvance, @fileName);
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Sends the session's changes to the database. Queued ids are deleted, then lines with id
        /// 0 are created and the others updated, each stamped with the room's ElementId and its
        /// list position as indexOrder. When something was created, the list is reloaded from the
        /// database.
        /// </summary>
        public void UpdateMap()
        {
            try
            {
                List<int> toDelete = new List<int>();
                List<MAP_DATA_LINE> toCreated = new List<MAP_DATA_LINE>();
                List<MAP_DATA_LINE> toUpdated = new List<MAP_DATA_LINE>();


                for (int i = 0; i < listLineToDelete.Count; i++)
                {
                    toDelete.Add(listLineToDelete[i].advancedLinkId);
                }

                for(int i = 0; i < MainWindow.listRoomController.room.advancedLinks.Count; i++)
                {
                    var item = MainWindow.listRoomController.room.advancedLinks[i];
                    MAP_DATA_LINE line = new MAP_DATA_LINE();
                    line = item;
                    // indexOrder is the line's current position, so the order from the move
                    // buttons is what gets stored.
                    line.flowControllerId = MainWindow.listRoomController.room.ElementId;
                    line.indexOrder = i;
                    // Id 0 marks a line with no database row yet: added in the window or imported
                    // from a file.
                    if (item.advancedLinkId == 0)
                    {
                        toCreated.Add(line);
                    }
                    else
                    {
                        toUpdated.Add(line);
                    }
                }

                // Deletes run first, so lines replaced by an import are removed before the
                // imported copies are created.
                DataAccess.DataAccessTool.DeleteBulkAdvancedLink(toDelete);

                DataAccess.DataAccessTool.CreateBulkAdvancedLink(toCreated);

                DataAccess.DataAccessTool.UpdateBulkAdvancedLink(toUpdated);

                // Created lines get their ids from the database, so the list is replaced with a
                // fresh read; otherwise later deletes and updates would see id 0 for them.
                if (toCreated.Count>0)
                {
                    MainWindow.listRoomController.room.advancedLinks.Clear();
                    var newToCreated = DataAccess.DataAccessTool.GetAdvancedLinks(MainWindow.listRoomController.room.ElementId);

                    foreach (var item in newToCreated)
                    {
                        // The room menu's line count is increased once for every line read back.
                        MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine++;
                        MainWindow.listRoomController.room.advancedLinks.Add(item);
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
