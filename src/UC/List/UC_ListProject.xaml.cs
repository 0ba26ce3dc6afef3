/*
 * Lists saved projects in a grid and runs per-row actions on them: duplicate, export to a chosen
 * file, delete, and opening a window for an EDE file. Long operations run on BackgroundWorker
 * instances: a click handler opens a waiting window and starts a worker, DoWork calls
 * DataAccessTool, and RunWorkerCompleted closes the waiting window and then shows a result or
 * updates the list. Progress comes from DataAccessTool's static PropertyChanged event. Two
 * handlers forward it to the UI dispatcher, where a counter is divided by the flow controller
 * count stored before the work began. Column header clicks alternate a single sort on the grid and
 * recolour the arrow images.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataModel;
using System.Windows.Controls.Primitives;
using Product_Configuration_Tool.Windows;
using System.Windows.Threading;
using Product_Configuration_Tool.DataAccess;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;

namespace Product_Configuration_Tool.UC.List
{
    /// <summary>
    /// Logica di interazione per UC_ListProject.xaml
    /// </summary>
    public partial class UC_ListProject : UserControl, IDisposable
    {
        /// <summary>
        /// Buildings of the project picked for an EDE file. BT_ProjectExportEDE_Click replaces it
        /// on each click and fills it only for a project id other than 0 or -1.
        /// </summary>
        public ObservableCollection<Building> buildings;
        /// <summary>
        /// Single backing collection for the grid. LoadList clears and refills this same instance
        /// and sets it as ProjectListView.ItemsSource, so ProjetCollection always returns the bound
        /// list and the delete completion handlers can remove rows from it.
        /// </summary>
        private ObservableCollection<Projet> _ProjetCollection = new ObservableCollection<Projet>();
        /// <summary>
        /// Project id shared by the duplicate, export and device description handlers. The export
        /// worker uses the id it is passed rather than this field.
        /// </summary>
        private int _SelectedProjectId;
        /// <summary>
        /// Used by the export worker to write the project to the file the user chose. The string it
        /// returns decides which message the export completion shows.
        /// </summary>
        private ImportExportProject exportClass = new ImportExportProject();
        /// <summary>
        /// Row chosen for deletion. BT_ProjectDelete_Click sets it, bgDeleteProject_DoWork reads it
        /// on the worker thread, and both delete completion handlers remove it from the grid.
        /// Exposed through SelectedProject.
        /// </summary>
        private Projet _SelectedProject;
        /// <summary>
        /// Shared by the delete confirmation and the export result window. Each use creates a new
        /// instance, so handlers wired on an earlier window stay attached to that earlier window.
        /// </summary>
        private WD_Message windowsMessage;
        /// <summary>
        /// Denominator for both progress labels. The duplicate and export workers set it before
        /// their long call, so percentages are relative to the flow controllers of the project
        /// being processed.
        /// </summary>
        private int totalFlowControllerCount;
        /// <summary>
        /// One worker per long operation. DeleteProjectDuplicated deletes the project whose id is
        /// in _projectIdDuplicated after a duplication that did not yield "Ok".
        /// </summary>
        private BackgroundWorker bgDuplicateProject;
        private BackgroundWorker bgExportProject;
        private BackgroundWorker bgDeleteProject;
        private BackgroundWorker DeleteProjectDuplicated;
        /// <summary>
        /// Waiting window shared by export and delete. UpdateProgressLabel writes its title only
        /// while it is non-null.
        /// </summary>
        private WD_WindowWaiting windowWait;
        /// <summary>
        /// Waiting window shown while DeleteProjectDuplicated runs, opened by the duplicate
        /// completion handler.
        /// </summary>
        private WD_WindowWaiting windowWaitDelete;
        /// <summary>
        /// Waiting window for duplication. Its BT_No button sets stopDuplicate, and
        /// UpdateProgressDuplicate writes the percentage into its title.
        /// </summary>
        private WD_DuplicationWaiting windowWaitDuplicate;
        /// <summary>
        /// Yes/No confirmation shown before a duplication starts. Its buttons are wired to
        /// BT_Yes_Click_Dup and BT_No_Click_Dup.
        /// </summary>
        private WD_DuplicationContinue WarningTransfert;
        /// <summary>
        /// Signature passed to Dispatcher.BeginInvoke. It carries a counter read on the raising
        /// thread to UpdateProgressLabel or UpdateProgressDuplicate on the UI thread.
        /// </summary>
        private delegate void UpdateProgressDelegate(int importedDone);

        /// <summary>
        /// Static stop flag for duplication. It is cleared when a duplication starts and set by the
        /// stop button. The duplicate worker checks it before each of its steps, and once it is set
        /// no later step runs.
        /// </summary>
        public static bool stopDuplicate;
        public static bool MutexBDD;
        /// <summary>
        /// Static id of the duplicated project. The duplicate worker sets it to -1 before its first
        /// step, and bgDeleteProjectDuplicated_DoWork deletes whatever id it holds when that worker
        /// runs.
        /// </summary>
        public static int _projectIdDuplicated;

        /// <summary>
        /// Per-column toggle state for header sorting. Each holds "ASC" or "DESC", and is empty
        /// before the first click. The value names the direction the next click on that column
        /// applies; an empty value counts as Descending, and ReInitSortImages resets all three to
        /// "DESC".
        /// </summary>
        private string ascDescUpdateDate = "";
        private string ascDescCreationDate = "";
        private string ascDescName = "";
        // Class to recover right svg image for data grid 
        private Images image = new Images();

        /// <summary>
        /// Row chosen for duplication by BT_ProjectDuplicate_Click. BT_Yes_Click_Dup copies its
        /// ProjectId into _SelectedProjectId once the user confirms. It is separate from
        /// _SelectedProject, which serves deletion.
        /// </summary>
        private Projet selectedProject = new Projet();

        /// <summary>
        /// Read-only access to the grid's backing collection. The instance is never reassigned;
        /// only its contents change.
        /// </summary>
        public ObservableCollection<Projet> ProjetCollection
        {
            get { return _ProjetCollection; }
        }

        /// <summary>
        /// Returns the row last chosen for deletion, or null before any delete click.
        /// </summary>
        public Projet SelectedProject
        {
            get { return _SelectedProject; }
        }

        /// <summary>
        /// Constructeur par defaut de la liste des projets
        /// </summary>
        public UC_ListProject()
        {
            // Header texts, the search button label and the tooltip texts are read from the
            // translator on MainWindow. InitializeComponent must run first, because it creates the
            // named elements these lines write to.
            InitializeComponent();
            TB_HeaderName.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerTitle.titleNameHeader;
            TB_HeaderCreationDate.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerTitle.titleCreationDateHeader;
            TB_HeaderUpdateDate.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerTitle.titleUpdateDateHeader;
            TB_HeaderOptions.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerTitle.titleOptionsHeader;
            LA_LibBtn.Content = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSearch;
            TB_Search.ToolTip = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.nameSearchHome;
            TB_DuplicateProject.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.duplicateProjectHome;
            TB_ExportProject.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.exportProjectHome;
            TB_DeleteProject.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.deleteProjectHome;
            TB_OpenProject.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.doubleclickHome;
            TB_ProjectExportEDE.Text = Product_Configuration_Tool.MainWindow.translatorManager.translatorManagerToolTip.createfileEDE;

            // Each worker is created once per control and reused for every click. RunWorkerAsync
            // on a worker that is still busy throws InvalidOperationException, which the click
            // handlers' catch blocks log.
            this.bgExportProject = new BackgroundWorker();
            //Event export project
            this.bgExportProject.DoWork += new DoWorkEventHandler(bgExportProject_DoWork);
            this.bgExportProject.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgExportProject_RunWorkerCompleted);

            this.bgDuplicateProject = new BackgroundWorker();
            this.bgDuplicateProject.DoWork += new DoWorkEventHandler(bgDuplicateProject_DoWork);
            this.bgDuplicateProject.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgDuplicateProject_RunWorkerCompleted);
            //Event delete project
            this.bgDeleteProject = new BackgroundWorker();
            this.bgDeleteProject.DoWork += new DoWorkEventHandler(bgDeleteProject_DoWork);
            this.bgDeleteProject.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgDeleteProject_RunWorkerCompleted);
            //Event delete duplicated project
            this.DeleteProjectDuplicated = new BackgroundWorker();
            this.DeleteProjectDuplicated.DoWork += new DoWorkEventHandler(bgDeleteProjectDuplicated_DoWork);
            this.DeleteProjectDuplicated.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgDeleteProjectDuplicated_RunWorkerCompleted);
            //Event progress
            DataAccessTool.PropertyChanged += DataAccessTool_PropertyChanged;

            // Both handlers subscribe to the same static event and run on every property change
            // DataAccessTool raises. Each reads its own counter (ConfigurationCount or
            // NumberFlowAdv) and updates only its own waiting window, if that window exists.
            DataAccessTool.PropertyChanged += DataAccessTool_DuplicateChanged;
        }

        /// <summary>
        /// Search
        /// </summary>
        /// <param name="search"> String search by user</param>
        public void Search_ProjectsList(string search = null)
        {
            // Trailing whitespace is trimmed and leading whitespace kept, so "Site A  " queries
            // "Site A". A null search reaches GetProjectsList as null.
            string fixedSearch = "";

            if (search != null)
            {
                fixedSearch = search.TrimEnd();
            }
            else
            {
                fixedSearch = search;
            }

            // The query result is copied into the bound collection through LoadList rather than
            // being bound directly.
            ObservableCollection<Projet> list = DataAccessTool.GetProjectsList(fixedSearch);
            LoadList(list);
        }

        #region Buttons Events
        /// <summary>
        /// Event for the search button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Search_ProjectsList(TB_Search.Text);
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Load the search list
        /// </summary>
        /// <param name="listProjet">List of project</param>
        public void LoadList(ObservableCollection<Projet> listProjet)
        {
            try
            {
                // Clearing and refilling keeps the same collection instance, so the grid binding
                // and later removals by the delete handlers act on this object.
                _ProjetCollection.Clear();
                foreach (Projet projet in listProjet)
                {
                    _ProjetCollection.Add(projet);
                }

                // Verifie si c est le meme thread
                if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                {
                    // Dispatcher.CurrentDispatcher returns, or creates, the dispatcher of the
                    // calling thread, so it matches the application's dispatcher only on the UI
                    // thread. From any other thread, the ItemsSource assignment is marshalled with
                    // a synchronous Invoke.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        this.ProjectListView.ItemsSource = _ProjetCollection;
                    }), null);
                }
                else
                {
                    this.ProjectListView.ItemsSource = _ProjetCollection;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Duplicate the selected project on the second column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_ProjectDuplicate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button sits in a grid row, so its DataContext is that row's Projet; the cast
                // throws otherwise and the catch logs it. Nothing is duplicated until the user
                // confirms in WD_DuplicationContinue.
                Button bnt = (Button)sender;
                selectedProject = (Projet)bnt.DataContext;
                
                WarningTransfert = new WD_DuplicationContinue();
                WarningTransfert.BT_No.Click += new RoutedEventHandler(BT_No_Click_Dup);
                WarningTransfert.BT_Yes.Click += new RoutedEventHandler(BT_Yes_Click_Dup);
                WarningTransfert.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDuplicateProject, MainWindow.translatorManager.translatorManagerMessages.messageDuplicateContinue);
             
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_Yes_Click_Dup(object sender, RoutedEventArgs e)
        {
            try
            {
                // The stop flag is reset before the worker starts, so a stop pressed during an
                // earlier duplication does not cancel this one. The id is stored in the field and
                // also passed as the worker argument.
                WarningTransfert.CloseWindow();
                stopDuplicate = false;
                windowWaitDuplicate = new WD_DuplicationWaiting();
                windowWaitDuplicate.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDuplicateProject, MainWindow.translatorManager.translatorManagerMessages.messageDuplicateWait);
                windowWaitDuplicate.BT_No.Click += new RoutedEventHandler(BT_Stop_Dup);
                _SelectedProjectId = selectedProject.ProjectId;
                bgDuplicateProject.RunWorkerAsync(_SelectedProjectId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_No_Click_Dup(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningTransfert.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_Stop_Dup(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only sets the flag. Within this class the flag is read only between the worker's
                // steps, so a call already in progress, such as DuplicateProject, is not
                // interrupted from here.
                stopDuplicate = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgDuplicateProject_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Steps run in order, each only while stopDuplicate is false: count flow
                // controllers for the progress denominator, reset ConfigurationCount, load the
                // full project, then duplicate it. e.Result is set only when DuplicateProject
                // returns "Ok". On a stop, any other result, or a logged exception, e.Result stays
                // null, and the completion handler then runs the deletion path.
                string resultDuplicate = "";
                // Both shared values are reset so results of an earlier run do not carry into this
                // one: the duplicated id goes back to -1, and NumberFlowAdv, the duplicate
                // progress numerator, goes back to 0.
                _projectIdDuplicated = -1;
                DataAccessTool.NumberFlowAdv = 0;
                if (!stopDuplicate)
                {
                    Collection<FlowController> totalFlowControllerCount2 = DataAccessTool.GetFlowControllerListInProject(this._SelectedProjectId);
                    this.totalFlowControllerCount = totalFlowControllerCount2.Count;
                    if (!stopDuplicate)
                    {
                        DataAccess.DataAccessTool.ConfigurationCount = 0;
                        if (!stopDuplicate)
                        {
                            // The project is loaded from e.Argument, the value given to
                            // RunWorkerAsync. The count above uses _SelectedProjectId, and
                            // BT_Yes_Click_Dup sets both to the same id.
                            Projet project = DataAccess.DataAccessTool.GetProjectFullConfiguration(Convert.ToInt32(e.Argument.ToString()));
                            if (!stopDuplicate)
                            {
                                    resultDuplicate = DataAccessTool.DuplicateProject(project);
                                    if (resultDuplicate == "Ok")
                                        e.Result = resultDuplicate;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void DataAccessTool_DuplicateChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Runs on whichever thread raised the event. The counter is read there and posted
                // with BeginInvoke, so the raising thread does not wait for the UI to update.
                int nFound = DataAccessTool.NumberFlowAdv;
                UpdateProgressDelegate updatePbDelegate = new UpdateProgressDelegate(UpdateProgressDuplicate);
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, updatePbDelegate, nFound);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void UpdateProgressDuplicate(int DuplicatedNb)
        {
            try
            {
                if (windowWaitDuplicate != null)
                {
                    float importByte = 0;
                    // The percentage is truncated, not rounded. Example: 3 of 8 flow controllers
                    // gives 0.375, times 100 is 37.5, shown as 37%. With a total of 0 the division
                    // is skipped and 0% is shown.
                    if (totalFlowControllerCount != 0)
                        importByte = (float)DuplicatedNb / (float)totalFlowControllerCount;
                    int conversion = 0;
                    conversion = (int)(importByte * 100);
                    windowWaitDuplicate.LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleProgress + ": " + conversion.ToString() + "%";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgDeleteProjectDuplicated_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Deletes the project whose id _projectIdDuplicated holds, in the same order as
                // bgDeleteProject_DoWork. Its buildings are first read into
                // MainWindow.listBuildings, then the project is deleted, then each saved
                // building's tree data is deleted.
                int projectId = _projectIdDuplicated;
                MainWindow.listBuildings = DataAccessTool.GetBuildings(projectId);
                DataAccessTool.DeleteProject(projectId);
                foreach (Building building in MainWindow.listBuildings)
                {
                    DataAccessTool.DeleteBuildingTreeData(building);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Linear estimate: 4.1908 × NbChamber − 12.108, divided by 60. Example: 10 gives (41.908 −
        /// 12.108) / 60 ≈ 0.497. A count of 0 or less returns 0. Counts of 1 and 2 give negative
        /// values, because 12.108 exceeds 2 × 4.1908.
        /// </summary>
        private double TimeOfDuplicate(int NbChamber)
        {
            double timeInMinutes = 0;
            try
            {
                if (NbChamber > 0)
                    timeInMinutes = ((4.1908 * NbChamber) - (12.108)) / (60);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return timeInMinutes;
            
        }

        private void bgDuplicateProject_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // e.Result is non-null only when DuplicateProject returned "Ok". On this path the
                // waiting window closes, the result message opens unless the user pressed stop,
                // and the list reloads through Search_ProjectsList with no search text.
                if (windowWaitDuplicate != null && e.Result != null)
                {
                    string resultOperation = e.Result.ToString();
                    windowWaitDuplicate.CloseWindow();
                    WD_Message duplicateMessage = new WD_Message();
                    duplicateMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleDuplicateProject;
                    if (resultOperation == "Ok")
                    {
                        duplicateMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultOkDuplicate;
                    }
                    else if (resultOperation == "Fail")
                    {
                        duplicateMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailDuplicate;
                    }
                    // A result window opens only for "Ok" or "Fail", and only when stopDuplicate
                    // is false.
                    if (resultOperation == "Ok" || resultOperation == "Fail")
                    {
                        if (!stopDuplicate)
                        {
                            duplicateMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                            duplicateMessage.OpenWindow();
                        }

                    }
                    //chargement du projet dans la liste
                    Search_ProjectsList();
                }
                else
                {
                    // Reached when the worker left e.Result null: after a stop, a result other
                    // than "Ok", or a logged exception. The duplicate waiting window is swapped
                    // for a delete waiting window, and DeleteProjectDuplicated runs against
                    // _projectIdDuplicated.
                    windowWaitDuplicate.CloseWindow();
                    windowWaitDelete = new WD_WindowWaiting();
                    windowWaitDelete.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDeleteProject, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);
                    DeleteProjectDuplicated.RunWorkerAsync();
                }


            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Export Event
        /// <summary>
        /// Export the selected project
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_ProjectExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button bnt = (Button)sender;
                // The as operator returns null for a DataContext that is not a Projet. In that
                // case the next line throws and the catch logs it.
                Projet projectExport = bnt.DataContext as Projet;
                _SelectedProjectId = projectExport.ProjectId;
                //Choosing a destination and a name for HRC file
                SaveFileDialog dlg = new SaveFileDialog();
                //on se place dans mes documents
                dlg.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                //on peu sauvegarder qu en hrc
                dlg.Filter = "HRC Files (*.HRC*)|*.HRC*";

                //creation list argument pour background 
                List<Object> argument_list = new List<object>();

                Nullable<bool> result = dlg.ShowDialog();
                // The worker starts only when the dialog returns true with a non-empty path. The
                // argument list has a fixed order, read by index in bgExportProject_DoWork: full
                // path, project id, then the file name without its folder.
                if (result == true && dlg.FileName != "")
                {
                    windowWait = new WD_WindowWaiting();
                    windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleExport, MainWindow.translatorManager.translatorManagerMessages.messageExport);
                    argument_list.Add(dlg.FileName);
                    argument_list.Add(_SelectedProjectId);

                    //get selected file name
                    argument_list.Add(dlg.SafeFileName);
                    bgExportProject.RunWorkerAsync(argument_list);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                // Runs whether or not the dialog was accepted. Dispose here disposes the export,
                // duplicate and delete workers.
                this.Dispose();
            }
        }

        private void bgExportProject_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Reads the list built in BT_ProjectExport_Click. Slot 0 is the full path and slot
                // 2 the bare file name; both are passed to ExportProject.
                List<Object> arg_list = e.Argument as List<Object>;
                // Slot 1 holds the project id captured when the export was started.
                int projectId = (int)arg_list[1];
                // The progress denominator is set, and ConfigurationCount reset to 0, before the
                // project is loaded. UpdateProgressLabel therefore has the total before any
                // configuration count arrives.
                Collection<FlowController> totalFlowControllerCount2 = DataAccessTool.GetFlowControllerListInProject(projectId);
                this.totalFlowControllerCount = totalFlowControllerCount2.Count;
                DataAccess.DataAccessTool.ConfigurationCount = 0;
                Projet project = DataAccess.DataAccessTool.GetProjectFullConfiguration(projectId);
                // The string returned by ExportProject becomes e.Result. An exception anywhere in
                // this block is logged and leaves e.Result null.
                e.Result = exportClass.ExportProject((string)arg_list[0], project, (string)arg_list[2]);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgExportProject_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The waiting window closes first, so it closes even if a later line fails. With a
                // null e.Result, the ToString call below throws and the catch logs it, so no
                // result window opens.
                windowWait.CloseWindow();

                string resultOperation = e.Result.ToString();
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleExportProject;
                if (resultOperation == "Ok")
                {
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultOkExport;
                }
                else if (resultOperation == "Fail")
                {
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                }
                // Only "Ok" and "Fail" produce a window. Any other result string ends the export
                // with just the waiting window closed.
                if (resultOperation == "Ok" || resultOperation == "Fail")
                {
                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    windowsMessage.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void DataAccessTool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Same pattern as DataAccessTool_DuplicateChanged, but reads ConfigurationCount,
                // which the export worker resets to 0 before loading the project.
                int Ccount = DataAccessTool.ConfigurationCount;
                UpdateProgressDelegate updatePbDelegate = new UpdateProgressDelegate(UpdateProgressLabel);
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, updatePbDelegate, Ccount);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void UpdateProgressLabel(int configurationFound)
        {
            try
            {
                if (windowWait != null)
                {
                    float importByte = 0;
                    // Same truncating percentage as UpdateProgressDuplicate, but over
                    // configurations counted rather than flow controllers advanced. Example: 5 of
                    // 20 gives 0.25, shown as 25%.
                    if (totalFlowControllerCount != 0)
                        importByte = (float)configurationFound / (float)totalFlowControllerCount;
                    int conversion = 0;
                    conversion = (int)(importByte * 100);
                    windowWait.LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleProgress + ": " + conversion.ToString() + "%";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Delete Event
        /// <summary>
        /// Event for the delete project button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_ProjectDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button bnt = (Button)sender;
                // The row's Projet is kept in _SelectedProject for the worker and for removal from
                // the grid afterwards. A new WD_Message is built on each click and turned into a
                // Yes/No box: the close button gets the Yes label, and the No/Retry border is made
                // visible.
                _SelectedProject = (Projet)bnt.DataContext;
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitleProject;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxDeleteProject;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(BT_CloseOrIgnoreOrYes_Click);
                windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += new RoutedEventHandler(BT_NoOrRetry_Click);
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgDeleteProject_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // _SelectedProject is read here on the worker thread. Another delete click before
                // this point changes which project is deleted.
                int projectId = _SelectedProject.ProjectId;
                // Buildings are fetched before the project is deleted and stored in the static
                // MainWindow.listBuildings. The loop then deletes each building's tree data from
                // that saved list.
                MainWindow.listBuildings = DataAccessTool.GetBuildings(projectId);
                DataAccessTool.DeleteProject(projectId);
                foreach (Building building in MainWindow.listBuildings)
                {
                    DataAccessTool.DeleteBuildingTreeData(building);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgDeleteProject_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Removes the row from the bound collection without reloading from the data store.
                // If ItemsSource is not an ObservableCollection<Projet>, the cast yields null and
                // the call throws, which the catch logs.
                windowWait.CloseWindow();
                (this.ProjectListView.ItemsSource as ObservableCollection<Projet>).Remove(_SelectedProject);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        
        private void bgDeleteProjectDuplicated_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Closes the waiting window opened by the duplicate completion handler, then
                // removes _SelectedProject from the grid. ObservableCollection.Remove returns
                // false and changes nothing when the item is absent.
                windowWaitDelete.CloseWindow();
                (this.ProjectListView.ItemsSource as ObservableCollection<Projet>).Remove(_SelectedProject);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region DeleteMessageBox
        /// <summary>
        /// Event No
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the confirmation only; no worker starts and nothing is deleted.
                windowsMessage.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Event Yes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the shared waiting window and starts the delete worker, which reads
                // _SelectedProject. The finally block then disposes the export, duplicate and
                // delete workers.
                windowWait = new WD_WindowWaiting();
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDeleteProject, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);
                bgDeleteProject.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                this.Dispose();
            }
        }
        #endregion
        #endregion

        #region Header Click
        /// <summary>
        /// The old value is read before ReInitSortImages resets every column's state to "DESC", so
        /// this column toggles while the others restart. Example: the first click applies
        /// Descending and stores "ASC"; the next applies Ascending and stores "DESC". A click on
        /// another column in between resets this one, so its next click applies Descending again.
        /// </summary>
        private void GCH_Project_Name_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save the old sorting order
                string oldAscDesc = ascDescName;
                // Change all images to grey 
                ReInitSortImages();

                // Change the sort order
                if (oldAscDesc == "ASC")
                {
                    ascDescName = "DESC";
                    // The arrow shown is the order SortList applies to the items.
                    DG_Name.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    // Change the imag to white
                    IM_UpName.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpName.Source);
                }
                else
                {
                    ascDescName = "ASC";
                    DG_Name.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    // Change the imag to white
                    IM_DownName.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownName.Source);

                }
                SortList(DG_Name);
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same toggle as the name header, for the creation date column. The stored value names the
        /// direction the next click on this column applies.
        /// </summary>
        private void GCH_Project_CreationDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save the old sorting order
                string oldAscDesc = ascDescCreationDate;
                // Change all images to grey 
                ReInitSortImages();

                // Change the sort order
                if (oldAscDesc == "ASC")
                {
                    ascDescCreationDate = "DESC";
                    DG_CreationDate.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    // Change the imag to white
                    IM_UpCreationDate.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpCreationDate.Source);
                }
                else
                {
                    ascDescCreationDate = "ASC";
                    DG_CreationDate.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    // Change the imag to white
                    IM_DownCreationDate.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownCreationDate.Source);

                }
                SortList(DG_CreationDate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same toggle for the update date column. The up arrow turns white for Ascending and the
        /// down arrow for Descending.
        /// </summary>
        private void GCH_Project_UpdateDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Save the old sorting order
                string oldAscDesc = ascDescUpdateDate;
                // Change all images to grey 
                ReInitSortImages();

                // Change the sort order
                if (oldAscDesc == "ASC")
                {
                    ascDescUpdateDate = "DESC";
                    DG_UpdateDate.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                    // Change the imag to white
                    IM_UpUpdateDate.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpUpdateDate.Source);
                }
                else
                {
                    ascDescUpdateDate = "ASC";
                    DG_UpdateDate.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                    // Change the imag to white
                    IM_DownUpdateDate.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownUpdateDate.Source);

                }
                SortList(DG_UpdateDate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Methodes
        // Trie la liste selon la colonne et le sens montrés par son en-tête
        private void SortList(DataGridColumn column)
        {
            // SortDirection.Value throws when the column has no direction set. Each header handler
            // sets it just before calling this method.
            ListSortDirection direction = column.SortDirection.Value;
            // Clearing first keeps a single sort key, so sorting one column drops the order of the
            // column sorted before. SortMemberPath names the Projet property used as the key.
            ProjectListView.Items.SortDescriptions.Clear();
            ProjectListView.Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, direction));
        }

        /// <summary>
        /// Cette methode replace les images pour les colonnes en gris quand elle sont non selectionnee
        /// </summary>
        private void ReInitSortImages()
        {
            // Greys the up and down arrows of all three columns and resets every toggle to "DESC",
            // so the next click on any column applies Descending.
            try
            {
                // Change the name imag to grey
                IM_UpUpdateDate.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpUpdateDate.Source);
                IM_DownUpdateDate.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownUpdateDate.Source);

                IM_UpCreationDate.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpCreationDate.Source);
                IM_DownCreationDate.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownCreationDate.Source);

                IM_UpName.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpName.Source);
                IM_DownName.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownName.Source);

                // Reinisialize the grid sort
                ascDescUpdateDate = "DESC";
                ascDescName = "DESC";
                ascDescCreationDate = "DESC";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Disposes the export, duplicate and delete workers, each only when non-null. The export
        /// click handler and the delete confirmation handler both call it from their finally
        /// blocks.
        /// </summary>
        public void Dispose()
        {
            if (bgDeleteProject != null)
            {
                bgDeleteProject.Dispose();
                GC.SuppressFinalize(bgDeleteProject);
            }
            if (bgDuplicateProject != null)
            {
                bgDuplicateProject.Dispose();
                GC.SuppressFinalize(bgDuplicateProject);
            }
            if (bgExportProject != null)
            {
                bgExportProject.Dispose();
                GC.SuppressFinalize(bgExportProject);
            }
        }
        #endregion

        #region Project EDE file
        private void BT_ProjectExportEDE_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button bnt = (Button)sender;
                Projet projectExport = bnt.DataContext as Projet;
                _SelectedProjectId = projectExport.ProjectId;

                // The project id goes into the shared _SelectedProjectId before the EDE window is
                // prepared.
                WD_CreateFileEDE createFileEDE = new WD_CreateFileEDE();
                //modify name project
                if (Product_Configuration_Tool.MainWindow.listRoomController == null)
                {
                    MainWindow.listRoomController = new UC_RcScan();
                }
                // MainWindow's room controller is created just above on first use. Its infoProject
                // is reset to the default value before the project name is set, so no field from
                // an earlier project remains.
                MainWindow.listRoomController.room.infoProject = default(InfoProject);
                MainWindow.listRoomController.room.infoProject.nameProject = projectExport.Name;
                // The window name is built from the id; for example, id 42 gives "Project42".
                createFileEDE.Name = "Project" + _SelectedProjectId.ToString();

                buildings = new ObservableCollection<Building>();
                // Ids 0 and -1 skip the query and leave the combo box with no items. Otherwise
                // each building's ElementName is added in the order GetBuildings returns them, and
                // index 0 is selected.
                if (_SelectedProjectId != 0 && _SelectedProjectId != -1)
                    buildings = DataAccessTool.GetBuildings(_SelectedProjectId);

                foreach (Building building in buildings)
                {
                    createFileEDE.CB_Building.Items.Add(building.ElementName);
                }
                createFileEDE.CB_Building.SelectedIndex = 0;

                createFileEDE.OpenWindow();
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exc);
            }


        }

        #endregion
    }
}
