/*
 * Drives the project menu's Create and Import buttons. Import asks for an HRC file, shows a
 * waiting window and runs ImportExportProject.ImportProject on a BackgroundWorker. Progress events
 * from the importer are relayed through ReportProgress to a percentage in the waiting window's
 * title. On completion the outcome string is turned into a message and the project list is
 * reloaded. Create inserts a project, building, storey and space in turn, each step using the id
 * from the one before. It then raises EditCreatedProject with the new project. The fields
 * windowWait, importProject and language are shared between the click handler, the worker thread
 * and the completion handler.
 */
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.UC.Configuration;
using Product_Configuration_Tool.Windows;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Logique d'interaction pour UC_MenuManagementProject.xaml
    /// </summary>
    public partial class UC_MenuManagementProject : UserControl, System.IDisposable
    {        
        #region Attribut

        private WD_WindowWaiting windowWait;
        /// <summary>
        /// Built once in the constructor and reused for every import started from this control.
        /// </summary>
        private BackgroundWorker bwImportProject;
        private int _SelectedProjectId = -1;

        private ImportExportProject importProject;
        /// <summary>
        /// Written by the worker in DoWork and read by RunWorkerCompleted on the UI thread after
        /// the work has finished.
        /// </summary>
        string language;

        private delegate void UpdateProgressDelegate(int importedDone);
        #endregion
        #region Delegate Edit
        /// <summary>
        /// Subscribers receive the newly created project so they can open it for editing.
        /// </summary>
        public delegate void EditProjectEventHandler(Projet EditProject);
        public event EditProjectEventHandler EditCreatedProject;
        #endregion
        #region Constructeur

        public UC_MenuManagementProject()
        {
            InitializeComponent();
            LA_LibBtnCreate.Content = MainWindow.translatorManager.translatorManagerLabels.labelBtnCreateProject;
            LA_LibBtnImport.Content = MainWindow.translatorManager.translatorManagerLabels.labelBtnImportProject;

            bwImportProject = new BackgroundWorker();
            // Must be true, otherwise the ReportProgress call in ImportProject_CounterChanged
            // throws InvalidOperationException.
            bwImportProject.WorkerReportsProgress = true;
            bwImportProject.DoWork += bwImportProject_DoWork;
            bwImportProject.RunWorkerCompleted += bwImportProject_RunWorkerCompleted;
            bwImportProject.ProgressChanged += bwImportProject_ProgressChanged;
        }

        #endregion

        #region Interface des méthodes & fonctions

        #region Import Project
        private void BT_ProjectImport_Click(object sender, RoutedEventArgs e)
        {
            windowWait = new WD_WindowWaiting();
            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;

                dlg.Filter = "HRC Files (*.HRC*)|*.HRC*";

                Nullable<bool> result = dlg.ShowDialog();

                // A cancelled dialog returns false or null, and either result skips the import.
                if (result == true && dlg.FileName != "")
                {
                    windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleImport, MainWindow.translatorManager.translatorManagerMessages.messageImport);
                    // The room control is created here on the UI thread, before the worker starts,
                    // when it does not exist yet.
                    if (MainWindow.listRoomController.menu.userControlIdRoom == null)
                    {
                        MainWindow.listRoomController.menu.userControlIdRoom = new UC_IdRoom();
                    }
                    // The chosen path becomes e.Argument in DoWork. Starting while a previous
                    // import is still running throws, and the catch below logs it.
                    bwImportProject.RunWorkerAsync(dlg.FileName);  
                }
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
            finally
            {
                this.Dispose();
            }
        }
        #region BW import project
        private void bwImportProject_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset so that the language from a previous import is not reused if this one fails
            // before setting it.
            language = "";
            try
            {
                Projet EditProject = new Projet();
                importProject = new ImportExportProject();
                // Importer progress reaches ImportProject_CounterChanged, which runs on this
                // worker thread.
                importProject.PropertyChanged += new PropertyChangedEventHandler(ImportProject_CounterChanged);
                // The returned status string becomes e.Result for the completion handler. The
                // imported project in EditProject is not used. If ImportProject throws, e.Result
                // is never set.
                e.Result = importProject.ImportProject(out EditProject, out language, e.Argument.ToString());
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        private void bwImportProject_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The waiting window is closed first, whatever the outcome.
                windowWait.CloseWindow();
                String result = e.Result.ToString();
                WD_Message WD_Message = new WD_Message();
                WD_Message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageImport;
                // This note is set before the result branches, and the "Fail old" and
                // greater-version branches clear it so that only their reason is shown.
                if(language != Translator.applicationLanguage)
                    WD_Message.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageFileIsNotInSameLanguage;

                if (result == "Ok")
                {
                    WD_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultOkImport;
                }
                else if (result == "Fail")
                {
                    WD_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                }
                else if (result == "Fail old")
                {
                    WD_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageImportToOld;
                    WD_Message.TB_ConfOKOrNotOk.Text = "";
                }
                else if (result == "Fail to import greater project version")
                {
                    WD_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageFailImportGreaterVersionProject;
                    WD_Message.TB_ConfOKOrNotOk.Text = "";
                }

                // Only these four outcome strings open the message. Any other value shows nothing,
                // yet the list is still reloaded below.
                if (result == "Ok" || result == "Fail" || result == "Fail old" || result == "Fail to import greater project version")
                {
                    WD_Message.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    WD_Message.OpenWindow();
                }

                // The project list is reloaded after every import attempt, successful or not.
                MainWindow.projectList.LoadList(DataAccessTool.GetProjectsList(null));
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        private void bwImportProject_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                UpdateProgressDelegate updateProgress = new UpdateProgressDelegate(UpdateProgressLabel);
                // UpdateProgressLabel is queued on the waiting window's dispatcher, so the label
                // is only changed on that window's thread.
                windowWait.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal, updateProgress, e.ProgressPercentage);
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }

        // Indicateur Importation HRC
        public void ImportProject_CounterChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Any property change on the importer reports progress. The raw item count is
                // passed through ReportProgress's percentage argument and is only turned into a
                // percent in UpdateProgressLabel.
                int importedDone = (sender as ImportExportProject).CurrentCount;
                bwImportProject.ReportProgress(importedDone);
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        private void UpdateProgressLabel(int importedDone)
        {
            try
            {
                int total = importProject.totalCount;
                float percentage = 0;
                // A zero total leaves the value at 0% instead of dividing by zero.
                if (total != 0)
                    percentage = (float)importedDone / (float)total;

                // Truncation, not rounding: 37 done out of 200 gives 0.185, which shows as 18%.
                int pourcent = (int)(percentage * 100);
                windowWait.LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleProgress + ": " + pourcent + "%";
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        #endregion
        #endregion

        #region Creation Project
        private void BT_ProjectCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reset before creating anything, so the field never keeps an id from an earlier
                // creation.
                _SelectedProjectId = -1;

                string projectDefaultName = DataAccessTool.GetProjectDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultProjectPrefix);
                // The new project's id is needed for the building insert and for every
                // default-name lookup below.
                _SelectedProjectId = DataAccessTool.CreateProject(projectDefaultName);

                //Create Building
                string buildingDefaultName = DataAccessTool.GetBuildingDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultBuildingPrefix, _SelectedProjectId);                
                int _BuildingId = DataAccessTool.CreateBuilding(buildingDefaultName, _SelectedProjectId);

                //Create BuildingStorey
                string buildingStoreyDefaultName = DataAccessTool.GetBuildingStoreyDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultBuildingStoreyPrefix, _SelectedProjectId);              
                object obj = MainWindow.treeProject.TV_TreeProject.SelectedItem;
                int _BuildingStoreyId = DataAccessTool.CreateBuildingStorey(buildingStoreyDefaultName, _BuildingId);

                //Create Room
                string spaceDefaultName = DataAccessTool.GetSpaceDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultSpacePrefix, _SelectedProjectId);
                DataAccessTool.CreateSpace(spaceDefaultName, _BuildingStoreyId);

                // Update date to project
                DataAccessTool.UpdateDateInProjet(_SelectedProjectId);

                Projet project = new Projet(projectDefaultName, _SelectedProjectId, Translator.applicationLanguage, Assembly.GetExecutingAssembly().GetName().Version.ToString());

                // The event is raised only when a handler is attached. Without one, the project is
                // created in storage but not opened.
                if(EditCreatedProject != null)
                {
                    EditCreatedProject(project);
                }
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        #endregion
        #region IDisposable Membres

        /// <summary>
        /// Releases the import BackgroundWorker.
        /// </summary>
        public void Dispose()
        {
            if (bwImportProject != null)
            {
                bwImportProject.Dispose();
                GC.SuppressFinalize(bwImportProject);
            }
        }
        #endregion
        #endregion
    }
}
