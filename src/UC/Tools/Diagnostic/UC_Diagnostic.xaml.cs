/*
 * Shows a room controller's inputs and outputs in two data grids and lets the user change
 * activation and output states from combo boxes inside those grids. BuildingListOfIO copies the
 * parallel static lists held by DiagnosticTools into row objects, refills two long-lived
 * collections and binds them to the grids on the UI dispatcher. Each combo box must open before it
 * closes. Opening pauses the diagnostic thread and stores the old text in CBOldData. Closing maps
 * the grid row to a controller object, calls WritePropBacnet with the new and old texts, and
 * restarts the thread. Buttons switch the grid layout, header clicks toggle sort arrows, and
 * DeconnectDiagnostic ends the session and returns to the menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.Classes;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.Windows;

namespace Product_Configuration_Tool.UC.Tools.Diagnostic
{
    /// <summary>
    /// Logique d'interaction pour UC_Diagnostic.xaml
    /// </summary>
    public partial class UC_Diagnostic : UserControl
    {
        /// <summary>
        /// Wait dialog that DeconnectDiagnostic creates and opens before the disconnection steps
        /// and closes once they have all run.
        /// </summary>
        public WD_WindowWaiting windowWait;
        public DataGridDragDropManager<RoomControllerInputs> dragMgrInput;
        public DataGridDragDropManager<RoomControllerOutputs> dragMgroutput;
        public DiagnosticTools MyDiagnostic;

        static public List<string> ListComboActivation { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        //Classe d'accés aux images
        private Images image = new Images();

        //Variable utilisée pour les tri des colonnes
        private String ascDescTerminalInput = "";
        /// <summary>
        /// Like ascDescTerminalInput above, each of these fields holds the direction the next click
        /// on its header will apply: "ASC" applies Ascending, and any other value applies
        /// Descending. They start as "". ReInitSortImages sets them all to "DESC", so a header that
        /// was not the last one clicked always starts with Descending, and repeated clicks on one
        /// header alternate.
        /// </summary>
        private String ascDescLinkInput = "";
        private String ascDescStateInput = "";
        private String ascDescActivationInput = "";
        private String ascDescNameInput = "";
        private String ascDescTerminalOutput = "";
        private String ascDescNameOutput = "";
        private String ascDescActivationOutputs = "";
        private String ascDescLinksInputNameOutputs = "";
        private String ascDescPriorityOutputs = "";
        private String ascDescStateOutputs = "";

        //Première valeur des comboBox lors du click sur ces dernières
        string CBOldData = "";
        //Nouvelle valeur des comboBox lors de la fermeture de ces dernières
        string CBNewData = "";

        //Listes contenants la totalité des entrées et sorties du controller
        private MTObservableCollection<RoomControllerInputs> _RCInputsCollection = new MTObservableCollection<RoomControllerInputs>();
        /// <summary>
        /// Both collections keep the same instance for the life of the control. Each build clears
        /// and refills them and assigns that same instance again as the grid's ItemsSource, and the
        /// read-only properties below hand out these instances.
        /// </summary>
        private MTObservableCollection<RoomControllerOutputs> _RCOutputsCollection = new MTObservableCollection<RoomControllerOutputs>();

        public string IP_RC = "";
        
        public ObservableCollection<string> Customers = new ObservableCollection<string>();

        /// <summary>
        /// Every header text and button label is read from MainWindow.translatorManager, so that
        /// object must be ready before this control is constructed. The handlers wired here,
        /// together with the initial layout, define the view shown on first display.
        /// </summary>
        public UC_Diagnostic()
        {
            // Must run first: it creates the named elements (TB_..., BT_..., GD_Main and the
            // others) that every following line reads or writes.
            InitializeComponent();
            //
            TB_HeaderTerminalInputs.Text = MainWindow.translatorManager.translatorManagerLabels.InputTerminal;
            TB_HeaderNameInputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOName;
            TB_HeaderActivationInputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOActivation;
            TB_HeaderStateInputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOState;
            TB_HeaderScenarioLinksInputs.Text = MainWindow.translatorManager.translatorManagerLabels.InputLinks;
            TB_HeaderTerminalOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOTerminal;
            TB_HeaderNameOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOName;
            TB_ActivationOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOActivation;
            TB_HeaderStateOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOState;
            TB_HeaderPriorityOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.OutpuPriority;
            TB_HeaderLinksInputNameOutputs.Text = MainWindow.translatorManager.translatorManagerLabels.IOLinks;
            //
            BT_Cancel.Click += new RoutedEventHandler(BT_Cancel_Click);
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            BT_Inputs.Click += new RoutedEventHandler(BT_Inputs_Click);
            LA_LibBtnInputs.Content = MainWindow.translatorManager.translatorManagerLabels.B_Input;
            BT_Outputs.Click += new RoutedEventHandler(BT_Outputs_Click);
            LA_LibBtnOutputs.Content = MainWindow.translatorManager.translatorManagerLabels.B_Output;
            BT_All.Click += new RoutedEventHandler(BT_All_Click);
            LA_LibBtnAll.Content = MainWindow.translatorManager.translatorManagerLabels.B_All;
            // The Events button opens the side column that BT_Events_Click sizes; BT_Close_Click
            // is its counterpart.
            BT_Events.Click += new RoutedEventHandler(BT_Events_Click);
            LA_LibBtnEvents.Content = MainWindow.translatorManager.translatorManagerLabels.B_ShowEvent;

            //
            GB_RCInputs.Visibility = Visibility.Visible;
            GB_RCOutputs.Visibility = Visibility.Visible;
            // Row 2 holds the outputs group and row 1 the inputs group; every layout handler below
            // pairs them this way.
            GD_Main.RowDefinitions[2].Height = new GridLength(0);
            BT_Inputs.IsEnabled = false;
            BT_Outputs.IsEnabled = true;
            BT_All.IsEnabled = true;
        }

        /// <summary>
        /// Blocks the caller for the given number of milliseconds. On each pass it calls the
        /// Windows Forms DoEvents so that queued window messages are still processed, and the loop
        /// keeps a processor core busy the whole time. Example: with start at 1000 and milliseconds
        /// at 500, it spins until TickCount reaches 1500. Zero or a negative value returns at once.
        /// </summary>
        public void MakePause(int milliseconds)
        {
            int start = Environment.TickCount;
            while (Environment.TickCount < start + milliseconds)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns the single inputs instance that CreateInputsCollection clears and refills, so a
        /// caller holding this reference sees every rebuild.
        /// </summary>
        public MTObservableCollection<RoomControllerInputs> RCInputsCollection
        {
            get { return this._RCInputsCollection; }
        }

        /// <summary>
        /// Returns the single outputs instance that CreateOutputsCollection clears and refills in
        /// place.
        /// </summary>
        public MTObservableCollection<RoomControllerOutputs> RCOutputsCollection
        {
            get { return this._RCOutputsCollection; }
        }

        /// <summary>
        /// Permet de construire les listes des entrées et sorties du controleur
        /// </summary>
        public void BuildingListOfIO()
        {
            // Inputs are built before outputs. Both Create methods catch and log their own
            // exceptions, so a failure while building inputs does not prevent the outputs from
            // being built.
            try
            {
                CreateInputsCollection();
                CreateOutputsCollection();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

        }

        /// <summary>
        /// Permet de construire une collection des entrées du Room Controller
        /// </summary>
        public void CreateInputsCollection()
        {
            try
            {
                // Clearing first keeps a rebuild from appending a second copy of every row to the
                // bound collection.
                _RCInputsCollection.Clear();
                // listInputsTerminal sets the row count. listInputsName, listInputsStatut,
                // listInputsEtat and listInputsLiaisons are read at the same index, so each must
                // be at least as long. If one is shorter, the read throws at that index and the
                // catch logs it; the collection keeps the rows added so far, and the ItemsSource
                // assignment below is skipped for this call.
                for (int i = 0; i < DiagnosticTools.listInputsTerminal.Count; i++)
                {
                    RoomControllerInputs IO_obj = new RoomControllerInputs();
                    IO_obj.TerminalInputs = DiagnosticTools.listInputsTerminal[i];
                    IO_obj.NameInputs = DiagnosticTools.listInputsName[i];
                    IO_obj.ActivationInputs = DiagnosticTools.listInputsStatut[i];
                    IO_obj.StateInputs = DiagnosticTools.listInputsEtat[i];
                    // The list of linked scenario names becomes a single display string, for
                    // example "Scen1, Scen2.", through FormateCollection.
                    IO_obj.ScenarioLinksInputs = FormateCollection(DiagnosticTools.listInputsLiaisons[i]);
                    // Every row shares the same CB_ListActivation list as its combo choices. The
                    // status value read above also becomes the selected index below, so each
                    // status must be a valid position in that list.
                    IO_obj.ActivationInputsList = DiagnosticTools.CB_ListActivation;
                    IO_obj.IndexActivationSelected = DiagnosticTools.listInputsStatut[i];

                    _RCInputsCollection.Add(IO_obj);
                }
                // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, so
                // this comparison tells whether the build is running off the UI thread. The grid
                // may only be touched from its owning thread, so in that case the assignment is
                // sent there with a blocking Invoke.
                if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                {
                    Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        DG_RCInputs.ItemsSource = _RCInputsCollection;
                    }));
                }
                else
                {
                    DG_RCInputs.ItemsSource = _RCInputsCollection;
                }
                
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Permet de construire une collection des sorties du Room Controller
        /// </summary>
        public void CreateOutputsCollection()
        {
            try
            {
                // Same reason as for inputs: without the clear, a rebuild would duplicate every
                // output row.
                _RCOutputsCollection.Clear();

                // Outputs at indexes 0 and 1 get a state list chosen for each row. This loop
                // requires the output lists in DiagnosticTools, and peripherals[0].listOutput, to
                // hold at least two entries. Otherwise it throws, the catch logs it, and the
                // ItemsSource assignment below is skipped.
                for (int i = 0; i < 2; i++)
                {
                    RoomControllerOutputs IO_obj = new RoomControllerOutputs();
                    IO_obj.TerminalOutputs = DiagnosticTools.listOutputsTerminal[i];
                    IO_obj.NameOutputs = DiagnosticTools.listOutputsName[i];
                    IO_obj.ActivationOutputs = DiagnosticTools.listOutputsStatut[i];
                    IO_obj.StateOutputs = DiagnosticTools.listOutputsEtat[i];
                    IO_obj.PriorityOutputs = DiagnosticTools.listOutputsPriorite[i];
                    IO_obj.LinksInputNameOutputs = FormateCollection(DiagnosticTools.listOutputsLiaisons[i]);
                    IO_obj.ActivationOutputsList = DiagnosticTools.CB_ListActivation;
                    IO_obj.IndexActivationOutputSelected = DiagnosticTools.listOutputsStatut[i];
                    // The mode of use comes from the project's room configuration (its first
                    // peripheral), not from the diagnostic lists. "Service" takes precedence over
                    // every shutter flag and uses the read state value as the selected index.
                    if (MainWindow.listRoomController.room.peripherals[0].listOutput[i].choiceOfModeOfUse == "Service")
                    {
                        IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_Service;
                        IO_obj.IndexStateOutputSelected = DiagnosticTools.listOutputsEtat[i];
                    }
                    else if (i == 0)
                    {
                        //Si c'est une sortie A Open/Close/Up/Down
                        if(DiagnosticTools.A_CLOSE)
                        {
                            // The close list and the open list each preselect their first entry,
                            // whatever state value was read.
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterClose;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if(DiagnosticTools.A_OPEN)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterOpen;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if(DiagnosticTools.A_UP)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if(DiagnosticTools.A_DOWN)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 1;
                        }
                        else if (DiagnosticTools.A_UNDEFINED)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 2;
                        }
                        else
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = DiagnosticTools.listOutputsEtat[i];
                        }

                    }
                    else if (i == 1)
                    {
                        //Si c'est une sortie B Open/Close/Up/Down
                        if (DiagnosticTools.B_CLOSE)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterClose;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if (DiagnosticTools.B_OPEN)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterOpen;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if (DiagnosticTools.B_UP)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 0;
                        }
                        else if (DiagnosticTools.B_DOWN)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 1;
                        }
                        else if (DiagnosticTools.B_UNDEFINED)
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = 2;
                        }
                        else
                        {
                            IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_ShutterBase;
                            IO_obj.IndexStateOutputSelected = DiagnosticTools.listOutputsEtat[i];
                        }
                    }
                    // For i equal to 0 or 1, one of the three branches above always runs, so every
                    // row added in this loop has a StateOutputsList and a selected index.
                    _RCOutputsCollection.Add(IO_obj);
                }

                //Les états des relais utilisent une liste fixe
                for (int i = 2; i < DiagnosticTools.listOutputsTerminal.Count; i++)
                {
                    // Rows from index 2 on always use CB_ListEtat_Relay, with the read state value
                    // as the selected index. If listOutputsTerminal has exactly two entries, this
                    // loop adds nothing.
                    RoomControllerOutputs IO_obj = new RoomControllerOutputs();
                    IO_obj.TerminalOutputs = DiagnosticTools.listOutputsTerminal[i];
                    IO_obj.NameOutputs = DiagnosticTools.listOutputsName[i];
                    IO_obj.ActivationOutputs = DiagnosticTools.listOutputsStatut[i];
                    IO_obj.StateOutputs = DiagnosticTools.listOutputsEtat[i];
                    IO_obj.PriorityOutputs = DiagnosticTools.listOutputsPriorite[i];
                    IO_obj.LinksInputNameOutputs = FormateCollection(DiagnosticTools.listOutputsLiaisons[i]);
                    IO_obj.ActivationOutputsList = DiagnosticTools.CB_ListActivation;
                    IO_obj.StateOutputsList = DiagnosticTools.CB_ListEtat_Relay;
                    // As for inputs, the activation status doubles as the selected position in the
                    // shared CB_ListActivation list.
                    IO_obj.IndexActivationOutputSelected = DiagnosticTools.listOutputsStatut[i];
                    IO_obj.IndexStateOutputSelected = DiagnosticTools.listOutputsEtat[i];

                    _RCOutputsCollection.Add(IO_obj);
                }
                // Same thread check as for the inputs grid, so the assignment always happens on
                // the UI thread.
                if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                {
                    Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        DG_RCOutputs.ItemsSource = _RCOutputsCollection;
                    }));
                }
                else
                {
                    DG_RCOutputs.ItemsSource = _RCOutputsCollection;
                }

            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Créé une string formatée à partir d'une liste de liaisons
        /// </summary>
        /// <param name="ListLink">La liste qui contient le nom des scénario lié à une Input</param>
        /// <returns>Le nom des scénario lié à une Input formaté</returns>
        public string FormateCollection(List<string> ListLink)
        {
            // Starts empty, so "" is returned both for an empty list and when the join below
            // throws.
            string msg = "";
            try
            {
                // A null list throws on Count; the catch logs it and the method returns "".
                if (ListLink.Count != 0)
                {
                    msg = ListLink[0];
                    // Each later name is appended after ", ", and a final period closes the text.
                    // ["Scen1","Scen2"] gives "Scen1, Scen2.", and ["Scen1"] gives "Scen1.".
                    for (int i = 1; i < ListLink.Count; i++)
                    {
                        msg = msg + ", " + ListLink[i];
                    }
                    msg += ".";
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return msg;
        }
        
        #region ComboBox
        /// <summary>
        /// Lorsqu'une combobox type observée, le thread est suspendu
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_State_Output_Template_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // The pause comes first, so the diagnostic thread stays held while the list is
                // open and until the matching DropDownClosed handler restarts it.
                DiagnosticTools.PauseThreadDiagnostic();

                // The cast expects the sender to be a ComboBox. Any other sender throws here and
                // is logged, after the pause has already been requested.
                ComboBox cb = (ComboBox)sender;

                //Permet de récupérer la valeur de la combobox lors de son ouverture, pour le cas où il n'y a pas de changement d'état
                CBOldData = cb.Text;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Lorsqu'une combobox type observée est fermé, le nouvel état est envoyé au controleur et le thread redémarre
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_State_Output_Template_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                // FindParent climbs from the combo box to the DataGridRow that contains it. If
                // none is found it returns null, GetIndex then throws, and the catch logs it
                // before any write or restart.
                DataGridRow dtRow = FindParent<System.Windows.Controls.DataGridRow>(cb);

                // GetIndex gives the row's position among the items of the output grid.
                int currentIndexTable = dtRow.GetIndex();
                int rcObjectNumber = -2;

                //Permet de récupérer la valeur de la combobox lors de sa fermeture
                CBNewData = cb.Text;
                // returnNumPropertyRC turns the row position into the controller object number
                // used by the write; the -2 starting value is always replaced here.
                rcObjectNumber = DiagnosticTools.returnNumPropertyRC(currentIndexTable);

                // The first two grid rows are written with one set of constants and every later
                // row with another, matching the two-part build in CreateOutputsCollection. Both
                // the new text and the text saved on open are passed along.
                if (currentIndexTable == 0 || currentIndexTable == 1)
                {
                    DiagnosticTools.WritePropBacnet(516, 9, 2110, rcObjectNumber, CBNewData, CBOldData);
                }
                else
                {
                    DiagnosticTools.WritePropBacnet(502, 1, 2004, rcObjectNumber, CBNewData, CBOldData);
                }
                
                // The restart is the last step in the try, so it runs only when every step above
                // returned without throwing.
                DiagnosticTools.ReStartThreadDiagnostic();
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Lorsqu'une combobox type observée, le thread est suspendu
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_Activation_Input_Template_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Same pause-then-save sequence as for output states. The input activation column
                // uses its own pair of handlers but writes into the same shared CBOldData.
                DiagnosticTools.PauseThreadDiagnostic();

                ComboBox cb = (ComboBox)sender;

                //Permet de récupérer la valeur de la combobox lors de son ouverture, pour le cas où il n'y a pas de changement d'état
                CBOldData = cb.Text;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Lorsqu'une combobox type observée est fermé, le nouvel état est envoyé au controleur et le thread redémarre
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_Activation_Input_Template_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                // FindParent climbs from the combo box to its DataGridRow within the inputs grid.
                // If no row is found, GetIndex throws on null and the catch logs it.
                DataGridRow dtRow = FindParent<System.Windows.Controls.DataGridRow>(cb);

                int currentIndexTable = dtRow.GetIndex();

                //Permet de récupérer la valeur de la combobox lors de sa fermeture
                CBNewData = cb.Text;

                // Unlike the output handlers, the row position is passed directly as the object
                // number, with no returnNumPropertyRC mapping and no split between the first two
                // rows and the rest.
                DiagnosticTools.WritePropBacnet(501, 1, 1009, currentIndexTable, CBNewData, CBOldData);
                
                // Reached only if the write returned normally; otherwise the catch logs the error
                // and this restart is skipped.
                DiagnosticTools.ReStartThreadDiagnostic();
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Lorsqu'une combobox type observée, le thread est suspendu
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_Activation_Output_Template_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Pauses the diagnostic thread before the output activation list opens and records
                // the current text for the write on close.
                DiagnosticTools.PauseThreadDiagnostic();

                ComboBox cb = (ComboBox)sender;

                //Permet de récupérer la valeur de la combobox lors de son ouverture, pour le cas où il n'y a pas de changement d'état
                CBOldData = cb.Text;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Lorsqu'une combobox type observée est fermé, le nouvel état est envoyé au controleur et le thread redémarre
        /// </summary>
        /// <param name="sender">La comboBox dans la quelle l'utilisateur est entré</param>
        /// <param name="e"></param>
        private void CB_Activation_Output_Template_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                // The row is found the same way as in the output state handler, and the position
                // is then mapped through returnNumPropertyRC.
                DataGridRow dtRow = FindParent<System.Windows.Controls.DataGridRow>(cb);

                int currentIndexTable = dtRow.GetIndex();
                int rcObjectNumber = -2;

                //Permet de récupérer la valeur de la combobox lors de sa fermeture
                CBNewData = cb.Text;
                rcObjectNumber = DiagnosticTools.returnNumPropertyRC(currentIndexTable);

                // Same split between the first two rows and the rest as in
                // CB_State_Output_Template_DropDownClosed, but with a different set of constants,
                // because this column carries activation rather than state.
                if (currentIndexTable == 0 || currentIndexTable == 1)
                {
                    DiagnosticTools.WritePropBacnet(516, 1, 2115, rcObjectNumber, CBNewData, CBOldData);
                }
                else
                {
                    DiagnosticTools.WritePropBacnet(502, 1, 2009, rcObjectNumber, CBNewData, CBOldData);
                }
                
                // As in the other close handlers, the restart is skipped when any earlier step
                // throws.
                DiagnosticTools.ReStartThreadDiagnostic();
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        #endregion

        /// <summary>
        /// Hides BO_Events and opens the second master column at one third of Colonne1's current
        /// width, while the first column takes the rest as "*". The (int) cast is applied before
        /// the division: an ActualWidth of 901.6 becomes 901, and 901 / 3 gives 300 pixels. If
        /// Colonne1 has not been laid out yet, ActualWidth is 0 and the column stays 0 wide.
        /// </summary>
        private void BT_Events_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridLengthConverter converter = new GridLengthConverter();
                BO_Events.Visibility = Visibility.Hidden;

                int width1 = (int)Colonne1.ActualWidth / 3;

                GD_Master.ColumnDefinitions[0].Width = (GridLength)converter.ConvertFrom("*");
                // ConvertFrom with an int yields a pixel GridLength; ConvertFrom with "*" yields a
                // star length.
                GD_Master.ColumnDefinitions[1].Width = (GridLength)converter.ConvertFrom(width1);
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Reverses BT_Events_Click: BO_Events becomes visible again and the second column shrinks
        /// to zero width. Its signature has no sender or event arguments, so it cannot be attached
        /// directly as a routed event handler.
        /// </summary>
        internal void BT_Close_Click()
        {
            try
            {
                BO_Events.Visibility = Visibility.Visible;
                GridLengthConverter converter = new GridLengthConverter();

                GD_Master.ColumnDefinitions[0].Width = (GridLength)converter.ConvertFrom("*");
                GD_Master.ColumnDefinitions[1].Width = (GridLength)converter.ConvertFrom("0");
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Shows both grids. Both rows get a "*" height so that they split the available height
        /// equally, and both group boxes are set Visible again because the single-grid views hide
        /// one of them. Disabling the All button marks it as the active view.
        /// </summary>
        private void BT_All_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GB_RCInputs.Visibility = Visibility.Visible;
                GB_RCOutputs.Visibility = Visibility.Visible;
                GridLengthConverter converter = new GridLengthConverter();

                GD_Main.RowDefinitions[1].Height = (GridLength)converter.ConvertFrom("*");
                GD_Main.RowDefinitions[2].Height = (GridLength)converter.ConvertFrom("*");
                BT_Inputs.IsEnabled = true;
                BT_Outputs.IsEnabled = true;
                BT_All.IsEnabled = false;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Permet de trouver le parent d'un élément sous la forme d'un Object
        /// </summary>
        /// <typeparam name="Parent">Le type du parent</typeparam>
        /// <param name="child">l'élément enfant</param>
        /// <returns>Le parent sous la forme d'un Object</returns>
        public static Parent FindParent<Parent>(DependencyObject child) where Parent : DependencyObject
        {
            //recupère le parent de l'objet
            DependencyObject parentObject = child;
            // Walks logical parents through FrameworkContentElement.Parent for as long as the
            // current object is neither a Visual nor a Visual3D, such as a content element inside
            // text. The child itself is tested first: a non-visual child already of type Parent is
            // returned as is. A non-visual that is not a FrameworkContentElement makes the as-cast
            // yield null, and the next pass returns null.
            while (!(parentObject is System.Windows.Media.Visual || parentObject is System.Windows.Media.Media3D.Visual3D))
            {
                //On test si le parent est correct
                if (parentObject is Parent || parentObject == null)
                {
                    return parentObject as Parent;
                }

                // Moves up one logical level. The loop stops at the first Visual or Visual3D, from
                // where the visual tree is used instead.
                parentObject = (parentObject as FrameworkContentElement).Parent;
            }

            //Au cas ou le parent n'est pas le bon on fait appel a une methode visual tree
            parentObject = VisualTreeHelper.GetParent(parentObject);

            //Encore un fois : 
            if (parentObject is Parent || parentObject == null)
            {
                // A null parent means the top of the tree was reached without a match, so null is
                // returned. A visual child is never returned itself, only its ancestors.
                return parentObject as Parent;
            }
            else
            {
                // Recurses one level for each visual ancestor, so the call depth grows with the
                // depth of the tree. For a combo box in a grid cell, it climbs until it reaches
                // the enclosing DataGridRow.
                return FindParent<Parent>(parentObject);
            }
        }

        /// <summary>
        /// Shows only outputs: the inputs row gets zero height and its group box is hidden, and the
        /// Outputs button is disabled to mark the active view.
        /// </summary>
        private void BT_Outputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GB_RCInputs.Visibility = Visibility.Hidden;
                GB_RCOutputs.Visibility = Visibility.Visible;
                GridLengthConverter converter = new GridLengthConverter();

                GD_Main.RowDefinitions[1].Height = new GridLength(0);
                GD_Main.RowDefinitions[2].Height = (GridLength)converter.ConvertFrom("*");
                BT_Inputs.IsEnabled = true;
                BT_Outputs.IsEnabled = false;
                BT_All.IsEnabled = true;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Shows only inputs, the same view the constructor sets up. It also hides the outputs
        /// group box, which the constructor leaves Visible.
        /// </summary>
        private void BT_Inputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GB_RCInputs.Visibility = Visibility.Visible;
                GB_RCOutputs.Visibility = Visibility.Hidden;
                GridLengthConverter converter = new GridLengthConverter();

                GD_Main.RowDefinitions[1].Height = (GridLength)converter.ConvertFrom("*");
                GD_Main.RowDefinitions[2].Height = new GridLength(0);
                BT_Inputs.IsEnabled = false;
                BT_Outputs.IsEnabled = true;
                BT_All.IsEnabled = true;
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
           // Reports Move as the allowed effect for any drag entering the element, whatever the
           // dragged data or the keys held.
           e.Effects = DragDropEffects.Move;
        }

        public void DeconnectDiagnostic()
        {

            try
            {
                //Ajout d'une fenetre d'attente au cas ou la deconnexion prendrait du retard
                windowWait = new WD_WindowWaiting();
                // The wait window is opened before any step that can take time, so the user sees
                // it for the whole disconnection.
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDiagnosticDeconnection, MainWindow.translatorManager.translatorManagerMessages.messageDiagnosticDeconnection);

                // Both grids are bound to these collections, so clearing them empties the grids at
                // once.
                _RCInputsCollection.Clear();
                _RCOutputsCollection.Clear();
                DiagnosticTools DiagnosticTools = new DiagnosticTools();
                MiddleTelnet middleTelnet = new MiddleTelnet();
                MiddleFTP middleFTP = new MiddleFTP();
                // Order of teardown: the telnet link is reset and suspended, then a 4000 ms pause
                // runs through MiddleFTP.MakePause, and only then are the diagnostic thread
                // stopped and the telnet events closed.
                middleTelnet.Reset();
                middleTelnet.SuspendConnection();
                middleFTP.MakePause(4000);
                DiagnosticTools.StopThreadDiagnostic();
                TelNetEvents.CLOSE_EVENT();
                // The window closes only after every step has run. If any step throws, the catch
                // logs it, and the remaining steps do not run, including this close and the return
                // to the menu.
                windowWait.CloseWindow();

                // The current step is set to the menu before the tab content is replaced by the
                // menu built by TheMenu.
                MainWindow.curentStep = StepsInProject.menu;
                MainWindow.listRoomController.TI_Item.Content = MainWindow.listRoomController.menu.TheMenu();
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancel ends the diagnostic session through the full disconnection sequence,
                // which finishes on the menu.
                DeconnectDiagnostic();
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Permet de remettre toutes les images de tri à leurs état initiale.
        /// </summary>
        private void ReInitSortImages()
        {
            try
            {
                // All 22 arrow images (10 for inputs, 12 for outputs) go back to grey: each up
                // image gets the closed arrow and each down image gets the open arrow.
                IM_UpTerminalInputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpTerminalInputs.Source);
                IM_DownTerminalInputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownTerminalInputs.Source);
                IM_UpNameInputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpNameInputs.Source);
                IM_DownNameInputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownNameInputs.Source);
                IM_UpActivationInputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpActivationInputs.Source);
                IM_DownActivationInputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownActivationInputs.Source);
                IM_UpStateInputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpStateInputs.Source);
                IM_DownStateInputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownStateInputs.Source);
                IM_UpScenarioLinksInputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpScenarioLinksInputs.Source);
                IM_DownScenarioLinksInputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownScenarioLinksInputs.Source);

                IM_UpTerminalOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpTerminalOutputs.Source);
                IM_DownTerminalOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownTerminalOutputs.Source);
                IM_UpNameOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpNameOutputs.Source);
                IM_DownNameOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownNameOutputs.Source);
                IM_UpActivationOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpActivationOutputs.Source);
                IM_DownActivationOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownActivationOutputs.Source);
                IM_UpStateOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpStateOutputs.Source);
                IM_DownStateOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownStateOutputs.Source);
                IM_UpPriorityOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpPriorityOutputs.Source);
                IM_DownPriorityOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownPriorityOutputs.Source);
                IM_UpLinksInputNameOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpLinksInputNameOutputs.Source);
                IM_DownLinksInputNameOutputs.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownLinksInputNameOutputs.Source);

                // Every direction field is set to "DESC", so the next click on any header applies
                // Descending. Each header handler reads its own field before calling this method,
                // so its toggle still sees the value from before the reset.
                ascDescTerminalInput = "DESC";
                ascDescLinkInput = "DESC";
                ascDescStateInput = "DESC";
                ascDescActivationInput = "DESC";
                ascDescNameInput = "DESC";
                ascDescTerminalOutput = "DESC";
                ascDescNameOutput = "DESC";
                ascDescActivationOutputs = "DESC";
                ascDescLinksInputNameOutputs = "DESC";
                ascDescPriorityOutputs = "DESC";
                ascDescStateOutputs = "DESC";
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Terminal output header. First click: the field is "", so Descending is applied, the
        /// field becomes "ASC" and the down arrow turns white. Second click: "ASC" applies
        /// Ascending, the field becomes "DESC" and the up arrow turns white. A third click applies
        /// Descending again.
        /// </summary>
        private void GCH_TerminalOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescTerminalOutput;
                // Resetting after saving the field clears the arrows and direction of every other
                // header, so only this header shows a white arrow.
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescTerminalOutput = "DESC";
                    this.DG_TerminalOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpTerminalOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpTerminalOutputs.Source);
                }
                else
                {
                    ascDescTerminalOutput = "ASC";
                    this.DG_TerminalOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownTerminalOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownTerminalOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Name output header; same toggle as the terminal output header, driven by
        /// ascDescNameOutput and the DG_NameOutputs column.
        /// </summary>
        private void GCH_NameOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescNameOutput;
                // Saved first, because ReInitSortImages overwrites ascDescNameOutput with "DESC".
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescNameOutput = "DESC";
                    this.DG_NameOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpNameOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpNameOutputs.Source);
                }
                else
                {
                    ascDescNameOutput = "ASC";
                    this.DG_NameOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownNameOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownNameOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Activation output header: a saved "ASC" applies Ascending with a white up arrow, and
        /// anything else applies Descending with a white down arrow.
        /// </summary>
        private void GCH_ActivationOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescActivationOutputs;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescActivationOutputs = "DESC";
                    this.DG_ActivationOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpActivationOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpActivationOutputs.Source);
                }
                else
                {
                    ascDescActivationOutputs = "ASC";
                    this.DG_ActivationOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownActivationOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownActivationOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Terminal input header; same alternating toggle, driven by ascDescTerminalInput and the
        /// DG_TerminalInputs column.
        /// </summary>
        private void GCH_TerminalInputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescTerminalInput;
                // Resets every sort arrow and direction field; the saved value above keeps this
                // header's toggle intact.
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescTerminalInput = "DESC";
                    this.DG_TerminalInputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpTerminalInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpTerminalInputs.Source);
                }
                else
                {
                    ascDescTerminalInput = "ASC";
                    this.DG_TerminalInputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownTerminalInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownTerminalInputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }
        /// <summary>
        /// Header for the column listing the inputs linked to each output. It uses
        /// ascDescLinksInputNameOutputs; a first click applies Descending.
        /// </summary>
        private void GCH_LinksInputNameOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescLinksInputNameOutputs;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescLinksInputNameOutputs = "DESC";
                    this.DG_LinksInputNameOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpLinksInputNameOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpLinksInputNameOutputs.Source);
                }
                else
                {
                    ascDescLinksInputNameOutputs = "ASC";
                    this.DG_LinksInputNameOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownLinksInputNameOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownLinksInputNameOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }

        }

        /// <summary>
        /// Priority output header. Clicking it after any other header applies Descending first,
        /// because the reset left its field at "DESC".
        /// </summary>
        private void GCH_PriorityOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescPriorityOutputs;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescPriorityOutputs = "DESC";
                    this.DG_PriorityOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpPriorityOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpPriorityOutputs.Source);
                }
                else
                {
                    ascDescPriorityOutputs = "ASC";
                    this.DG_PriorityOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownPriorityOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownPriorityOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// State output header; same toggle, driven by ascDescStateOutputs and the DG_StateOutputs
        /// column.
        /// </summary>
        private void GCH_StateOutputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescStateOutputs;
                ReInitSortImages();
                // The saved value decides the direction: "ASC" gives Ascending and stores "DESC",
                // and anything else gives Descending and stores "ASC".
                if (ascDesc == "ASC")
                {
                    ascDescStateOutputs = "DESC";
                    this.DG_StateOutputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpStateOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpStateOutputs.Source);
                }
                else
                {
                    ascDescStateOutputs = "ASC";
                    this.DG_StateOutputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownStateOutputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownStateOutputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }
        }

        /// <summary>
        /// Scenario links input header; the field it toggles is ascDescLinkInput, which has no
        /// Scenario in its name.
        /// </summary>
        private void GCH_ScenarioLinksInputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescLinkInput;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescLinkInput = "DESC";
                    this.DG_ScenarioLinksInputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpScenarioLinksInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpScenarioLinksInputs.Source);
                }
                else
                {
                    ascDescLinkInput = "ASC";
                    this.DG_ScenarioLinksInputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownScenarioLinksInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownScenarioLinksInputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }

        }

        /// <summary>
        /// State input header; same toggle, driven by ascDescStateInput and the DG_StateInputs
        /// column.
        /// </summary>
        private void GCH_StateInputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescStateInput;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescStateInput = "DESC";
                    this.DG_StateInputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpStateInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpStateInputs.Source);
                }
                else
                {
                    ascDescStateInput = "ASC";
                    this.DG_StateInputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownStateInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownStateInputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }

        }

        /// <summary>
        /// Activation input header: alternates between Descending and Ascending on repeated clicks
        /// and shows the matching white arrow.
        /// </summary>
        private void GCH_ActivationInputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescActivationInput;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescActivationInput = "DESC";
                    this.DG_ActivationInputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpActivationInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpActivationInputs.Source);
                }
                else
                {
                    ascDescActivationInput = "ASC";
                    this.DG_ActivationInputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownActivationInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownActivationInputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }

        }

        /// <summary>
        /// Name input header; same toggle, driven by ascDescNameInput. Clicking any other header
        /// afterwards resets it to grey arrows and "DESC".
        /// </summary>
        private void GCH_NameInputs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String ascDesc = this.ascDescNameInput;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescNameInput = "DESC";
                    this.DG_NameInputs.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    IM_UpNameInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpNameInputs.Source);
                }
                else
                {
                    ascDescNameInput = "ASC";
                    this.DG_NameInputs.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    IM_DownNameInputs.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownNameInputs.Source);
                }
            }
            catch (Exception except)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, except);
            }

        }
    }
}
