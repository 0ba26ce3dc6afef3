/*
 * Main window of the configuration tool. It sizes itself to the screen's working area and switches
 * its content grid between a project list (child 0) and a room controller scan view (child 1). It
 * also swaps the left menu panel between project management and the tree of an opened project. The
 * constructor creates the child controls, sizes them, wires their events, starts a background
 * worker that fills the project list and its menu, draws the patch shapes, initializes the network
 * and checks for a newer release. Opening a project loads its buildings into the tree and links
 * detected room controllers to it. Closing a project saves data for the current step and resets
 * the shared static state that other screens read.
 */
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.UC.Menus;
using Product_Configuration_Tool.UC.List;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.DataAccess;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using Product_Configuration_Tool.UC.Configuration;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.UC.Tools;
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.BacnetTool;

namespace Product_Configuration_Tool
{
    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Margin subtracted from the window width when sizing the project list and scan group
        /// boxes. For example, a 1200 wide window with the menu shown gives 1200 - 281 - 40 = 879.
        /// </summary>
        private const int CONSTMARGIN = 40;
        /// <summary>
        /// Worker that loads the project list and fills the management menu off the UI thread. Its
        /// handlers are attached in the constructor and ManagementProject starts it.
        /// </summary>
        private  BackgroundWorker bwLoadProjectList;
        public static ManagedError managedError = new ManagedError();
        public static BddProducts bddProducts = new BddProducts();
        /// <summary>
        /// Read-only public view of the open project id, where -1 means no project is open. It is
        /// set by a double-click in the list or by a project created from the menu, and reset to -1
        /// when the tab is closed.
        /// </summary>
        public static int SelectedProjectId { get { return _SelectedProjectId; } }
        private static int _SelectedProjectId = -1;
        public static UC_MenuProject menuProject = new UC_MenuProject();
        public static UC_ProjectTreeView treeProject = new UC_ProjectTreeView();
        public static UC_MenuManagementProject menuManagementProject;
        public static UC_MenuUpdate menuUpdate;
        public static UC_RcScan listRoomController;
        public static UC_ListProject projectList;
        /// <summary>
        /// Width in pixels of the left menu column and of the project tree grid. It is also
        /// subtracted from the window width whenever the menu is expanded.
        /// </summary>
        public const int MENU_LENGTH = 281;
        /// <summary>
        /// Set once in the constructor from the content grid height. The list views derive their
        /// heights from it as heightListView - 105.
        /// </summary>
        public static double heightListView = 0;
        /// <summary>
        /// Overwritten with the window width on every size change.
        /// </summary>
        public static double widthListView = 0;
        /// <summary>
        /// Holds the XAML menu column so that the hide/show logic and tab changes can collapse it
        /// to 0 or restore MENU_LENGTH.
        /// </summary>
        public static ColumnDefinition cd_menu;
        public static ColumnDefinition cd_banner;
        public static Window actualWnd;
        public static NB_INSTANCE_OBJECT nbinstance = new NB_INSTANCE_OBJECT();
        public static List<Peripheral> listRc = new List<Peripheral>();
        public static TranslatorManager translatorManager;
        public static Rectangle RE_GridPatch;
        public static Border BO_GridPatch;
        public static string AddressIp = "";
        /// <summary>
        /// Read when the type is initialized, from the ini path in the application settings. The
        /// login and password below fall back to their literal defaults only when GetKey returns
        /// null.
        /// </summary>
        private static ConfigIniParser deviceSettings = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
        public static string user = deviceSettings.GetKey("Device", "Login") ?? "admin";
        public static string password = deviceSettings.GetKey("Device", "Password") ?? "password";
        private AProject aProject = new AProject();
        public static BacnetDevice deviceBacnet = new BacnetDevice();
        public static FilesObiRc fileObiRC = new FilesObiRc();
        public static string nameProject = "";
        /// <summary>
        /// True while the left menu column is expanded. ShowHideBandeau flips it, and the scan tab
        /// handler reads it to restore the menu when returning to the first tab.
        /// </summary>
        private bool isShow = true;
        private Images image = new Images();
        public static ObservableCollection<Building> listBuildings;
            private Updater updater = new Updater();
            private Network network = new Network();
            public static List<Peripheral> listRcTreeView = new List<Peripheral>();

        //permet d'identifier l'étape en cours
        public static StepsInProject curentStep = StepsInProject.mainwindow;

        /// <summary>
        /// Builds the window. The order matters: translations first, then sizing, then the child
        /// controls, the event wiring and the background load.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Must exist before any label or tooltip below, because all of their texts come from
            // this manager.
            translatorManager = new TranslatorManager();

            //translations
            La_TitleParameter.Content = translatorManager.translatorManagerLabels.labelTitleParameter;

            LA_SmallTitle.Content = translatorManager.translatorManagerTitle.labelTitleSmall;

            //Tooltips
            BT_Close.ToolTip = translatorManager.translatorManagerToolTip.closeAppliHome;
            BT_Minimized.ToolTip = translatorManager.translatorManagerToolTip.minimizeWindowHome;
            BT_Help.ToolTip = translatorManager.translatorManagerToolTip.helpHome;
            // Version label: the translated header text in upper case, a space, then the string
            // returned by VersionApp.
            LA_Version.Content = translatorManager.translatorManagerTitle.titleVersionHeader.ToUpper()
                                 +" "+ GetApplicationVersion();

            //variable
            cd_menu = new ColumnDefinition();
            // The ColumnDefinition created just above is replaced here by the named XAML column,
            // so cd_menu refers to the live column in the layout. The same holds for cd_banner two
            // lines below.
            cd_menu = this.Menu;

            cd_banner = new ColumnDefinition();
            cd_banner = this.CD_Banner;

            #region Load Partie Projet

            // Project-side controls are created before sizing. The update menu starts collapsed.
            projectList = new UC_ListProject();
            menuManagementProject = new UC_MenuManagementProject();
            menuUpdate = new UC_MenuUpdate();
            menuUpdate.Visibility = Visibility.Collapsed;


            // Must run before the height calculations below, because it sets this.Height from the
            // screen working area.
            GetSetDimension();
            // Content height is the window height minus the header row height plus 30. For
            // example, a 1040 high window with a 100 high header gives 970. The header height goes
            // through its string form before the integer conversion.
            GD_TheContent.Height = this.Height - Convert.ToInt32(Header.Height.ToString()) + 30;
            heightListView = GD_TheContent.Height;
            GB_TheMenu.Height = heightListView;
            Menu.Width = new GridLength(MENU_LENGTH);


            //partie arbre projet
            treeProject.GD_TreeViewProject.Width = MENU_LENGTH;
            // The tree area is the window height minus 247, leaving room for the header and the
            // tree buttons.
            treeProject.GD_TreeViewProject.Height = this.Height - 247;
            treeProject.BT_ProjectElmtDelete.ToolTip = translatorManager.translatorManagerToolTip.deleteElemntProject;
            treeProject.BT_ProjectAddBuilding.ToolTip = translatorManager.translatorManagerToolTip.addBuildingProject;
            treeProject.BT_ProjectAddFloor.ToolTip = translatorManager.translatorManagerToolTip.addZoneProject;
            treeProject.BT_ProjectAddRoom.ToolTip = translatorManager.translatorManagerToolTip.addRoomProject;

            //partie liste Project
            GD_TheContent.Children.Add(projectList);

            //partie Room controller
            listRoomController = new UC_RcScan();
            listRoomController.TC_RcScan.SelectionChanged += TC_RcScan_SelectionChanged;
            // The add order fixes the indices: the project list is Children[0] and the scan view
            // is Children[1]. DisplayListProject, DisplayRcScan and the two lines below all depend
            // on these indices.
            GD_TheContent.Children.Add(listRoomController);

            GD_TheContent.Children[0].Visibility = Visibility.Visible;
            GD_TheContent.Children[1].Visibility = Visibility.Collapsed;
            // Called again on project close, after AddressIp has been cleared.
            aProject.GetInstancesObject();


            // A project created from the menu is opened at once. A save request from the tree goes
            // to BT_ProjectSave, and the tree and the title editor both use the same
            // duplicate-name check.
            menuManagementProject.EditCreatedProject += EditCreatedProject;
            treeProject.SaveNeeded += BT_ProjectSave;
            treeProject.CheckIfAlreadyExisting += CheckIfAlreadyExisting;

            TB_ProjectName.EditableTextBlockUpdated += ProjectNameUpdated;
            TB_ProjectName.CheckIfAlreadyExisting += CheckIfAlreadyExisting;
            // The title editor takes its maximum length as a string, here 18 characters.
            TB_ProjectName.TextBoxMaxLength = 18.ToString();
            TB_ProjectName.TextBoxToolTip = translatorManager.translatorManagerToolTip.doubleclickProject;
            BT_CloseTabProject.ToolTip = translatorManager.translatorManagerToolTip.closeProjet;

            // A double-click on a row of the project list opens that project.
            projectList.ProjectListView.MouseDoubleClick += ProjetDoubleClick;

            // The handlers are attached before ManagementProject calls RunWorkerAsync, so both the
            // load and the completion are handled.
            bwLoadProjectList = new BackgroundWorker();
            bwLoadProjectList.DoWork += new DoWorkEventHandler(bwLoadProjectList_DoWork);
            bwLoadProjectList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwLoadProjectList_RunWorkerCompleted);

            // Hides the project name, sets the list height and starts the background load of the
            // project list.
            ManagementProject();
            #endregion

            #region GridPatch

            // Draws a 15 x 45 filled rectangle at the top right of column 0, plus a border with a
            // 1 pixel top line placed 45 pixels down. TC_RcScan_SelectionChanged shows both only
            // while the first scan tab is selected.
            RE_GridPatch = new Rectangle();
            RE_GridPatch.Height = 45;
            RE_GridPatch.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(233, 224, 218));
            RE_GridPatch.VerticalAlignment = VerticalAlignment.Top;
            RE_GridPatch.HorizontalAlignment = HorizontalAlignment.Right;
            RE_GridPatch.Width = 15;
            GD_TheContent1.Children.Add(RE_GridPatch);
            Grid.SetColumn(RE_GridPatch, 0);

            BO_GridPatch = new Border();
            BO_GridPatch.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 183, 170));
            BO_GridPatch.BorderThickness = new Thickness(0, 1, 0, 0);
            BO_GridPatch.Margin = new Thickness(0, 45, 0, 0);
            GD_TheContent1.Children.Add(BO_GridPatch);
            Grid.SetColumn(BO_GridPatch, 0);
            #endregion

            // Runs after the whole layout is in place; the release check then comes last in
            // construction.
            network.InitializeNetworkInterface();

            #region verif last release
                
                updater.CheckUpdateReleaseAvailable();

                
            #endregion
        }

        /// <summary>
        /// Returns the version string shown in the header label.
        /// </summary>
        private string GetApplicationVersion()
        {
            var versionApp = new VersionApp();

           return versionApp.GetVersion();
        }

        /// <summary>
        /// Fermeture onglet actuel.
        /// Fermeture générale application
        ///
        /// </summary>
        /// <param name="sender">appelant</param>
        /// <param name="e">evenement click</param>
        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            // Before exiting, saves or disconnects according to the current step, then closes the
            // transfer window's FTP and telnet links if that window exists. If any of these calls
            // throws, the error is logged and Environment.Exit is not reached, so the application
            // stays open.
            try
            {
                var app = Application.Current;
                // curentStep holds one value, so at most one of the step branches below runs.
                if (curentStep == StepsInProject.step1)
                {
                    listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                }

                if (curentStep == StepsInProject.step5)
                {
                    listRoomController.supervision.Save();
                }
                if (curentStep == StepsInProject.expert)
                {
                    listRoomController.menu.configAvanced.UpdateMap();
                }
                if(curentStep == StepsInProject.diagnostic)
                {
                    listRoomController.menu.diagnosticBoard.DeconnectDiagnostic();
                }
                if(curentStep == StepsInProject.parameter)
                {
                    //sauvegarde donnée User et admin
                    listRoomController.menu.systemManagement.Save();
                }
                // The FTP and telnet links are closed only when a transfer window was created from
                // the scan view's menu.
                if (listRoomController != null && listRoomController.menu.wdTransfer != null)
                {
                    listRoomController.menu.wdTransfer.middleFTP.Close();
                    listRoomController.menu.wdTransfer.middleTelnet.CloseConnection();
                }
                System.Environment.Exit(0);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }


        /// <summary>
        /// Minimisation de l'application
        /// </summary>
        /// <param name="sender">appelant</param>
        /// <param name="e">evenement click</param>

        private void BT_Minimized_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Grille principale
        /// </summary>
        /// <param name="sender">appelant</param>
        /// <param name="e">evenement click</param>

        private void GD_Init_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove lets the user drag the window from this grid. It throws if the left
                // button is no longer pressed, and the catch below logs that case.
                base.OnMouseLeftButtonDown(e);
                this.DragMove();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

       

        //permet de définir les dimensions de la fenetre
        private void GetSetDimension()
        {
            try
            {
                // Converts screen pixels to WPF device-independent units. At 144 dpi the ratio is
                // 96/144 ≈ 0.667, so a 1920 x 1040 working area becomes about 1280 x 693.
                float dpiX = System.Drawing.Graphics.FromHwnd(IntPtr.Zero).DpiX;
                float ration = 96.0f / dpiX;
                var workingArea = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(this as Window).Handle);

                // Height is pinned: it starts at the working area height, and the minimum and
                // maximum are both set to that same height.
                this.Height = workingArea.WorkingArea.Height * ration;
                this.Width = workingArea.WorkingArea.Width * ration;
                this.MaxWidth = workingArea.WorkingArea.Width * ration;
                this.MinHeight = workingArea.WorkingArea.Height * ration;
                this.MaxHeight = workingArea.WorkingArea.Height * ration;

                // On any screen whose bounds are not exactly 1024 x 768, the window is 100 units
                // narrower than the scaled working area and cannot shrink below that. At exactly
                // 1024 x 768 it takes the working area width in raw pixels, without the dpi ratio.
                if(workingArea.Bounds.Height != 768 || workingArea.Bounds.Width != 1024)
                {
                    this.MinWidth = this.Width - 100;
                    this.Width = this.Width - 100;
                }
                else
                {
                    this.MinWidth = workingArea.WorkingArea.Width;
                    this.Width = workingArea.WorkingArea.Width;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Recomputes child widths from the new window width. For example, at 1200 the wiring
        /// control becomes 830 and supervision 820, while the list and scan boxes become 879 with
        /// the menu visible or 1160 without it.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            {
                try
                {
                    Window w = sender as Window;

                    widthListView = w.Width;

                    // The wiring control can be absent, so it is resized only when it exists. The
                    // supervision box is resized unconditionally.
                    if (listRoomController.menu.theUserControlWiring != null)
                    {
                        listRoomController.menu.theUserControlWiring.Width = w.Width - 370;
                    }

                    listRoomController.supervision.GB_Supervision.Width = w.Width - 380;

                    // This branch tests SP_Menu's visibility, not the isShow flag used by
                    // ShowHideBandeau.
                    if (SP_Menu.Visibility == Visibility.Visible)
                    {
                        projectList.GB_ProjectList.Width = (w.Width - MENU_LENGTH) - CONSTMARGIN;
                        listRoomController.GB_RoomController.Width = (w.Width - MENU_LENGTH) - CONSTMARGIN;
                    }
                    else
                    {
                        projectList.GB_ProjectList.Width = (w.Width) - CONSTMARGIN;
                        listRoomController.GB_RoomController.Width = (w.Width) - CONSTMARGIN;
                    }
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                }
            }
        }

        private void BT_Param_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Makes sure the configuration ini file exists before the parameter window opens
                // and reads it.
                FileConfigIni.CheckIsExistingFileConfigIni();

                Windows.WD_UpdateParameters wdUpParam = new Windows.WD_UpdateParameters();
                wdUpParam.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_Help_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help PDF through the shell's default handler for web addresses.
            System.Diagnostics.Process.Start(@"https://docs.example/general/help/product-configuration-tool.pdf");
        }


        #region Gestion List Project

        #region bw
        /// <summary>
        /// Runs on the worker thread. The project search with a null filter runs here, and the menu
        /// panel changes are marshalled to the application dispatcher.
        /// </summary>
        private void bwLoadProjectList_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                projectList.Search_ProjectsList(null);

                // On a worker thread, CurrentDispatcher gives that thread's own dispatcher, which
                // differs from the application's, so the Invoke branch is taken. The direct branch
                // covers a call made on the UI thread.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        SP_Menu.Children.Clear();
                        SP_Menu.Children.Add(menuManagementProject);
                        SP_Menu.Children.Add(menuUpdate);
                    }));
                }
                else
                {
                    SP_Menu.Children.Clear();
                    SP_Menu.Children.Add(menuManagementProject);
                    SP_Menu.Children.Add(menuUpdate);
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// When the worker is started from the UI thread, BackgroundWorker raises this event on
        /// that thread, so DisplayListProject is normally called directly. The dispatcher check
        /// routes it through Invoke otherwise.
        /// </summary>
        private void bwLoadProjectList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher != System.Windows.Application.Current.Dispatcher)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        DisplayListProject();
                    }));
                }
                else
                {
                    DisplayListProject();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Shows the list view at index 0, hides the scan view at index 1 and resets the margin
        /// that DisplayRcScan pulls up.
        /// </summary>
        private void DisplayListProject()
        {
            try
            {
                GD_TheContent.Children[0].Visibility = Visibility.Visible;
                projectList.ProjectListView.Visibility = Visibility.Visible;
                GD_TheContent.Children[1].Visibility = Visibility.Collapsed;
                GD_TheContent.Margin = new Thickness(0, 0, 0, 0);
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Swaps the two content children and moves the grid 30 pixels up while the scan view is
        /// shown.
        /// </summary>
        private void DisplayRcScan()
        {
            try
            {
                GD_TheContent.Children[0].Visibility = Visibility.Collapsed;
                GD_TheContent.Children[1].Visibility = Visibility.Visible;
                GD_TheContent.Margin = new Thickness(0, -30, 0, 0);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Différente Action

        private void BT_ShowHideBandeau_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowHideBandeau();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The single | evaluates both operands, so either an expanded menu or forceHidden
        /// collapses the menu. The calls in this window pass no argument, so only isShow decides.
        /// </summary>
        private void ShowHideBandeau(bool forceHidden = false)
        {
            try
            {
                if (isShow | forceHidden)
                {
                    IM_HideBtn.Source = image.ReturnBuildingImages("Btn/Project/showProject.png", IM_HideBtn.Source);
                    cd_menu.Width = new GridLength(0);
                    // With the menu collapsed, both boxes take the window width minus CONSTMARGIN.
                    // For example, 1200 gives 1160.
                    projectList.GB_ProjectList.Width = this.ActualWidth - CONSTMARGIN;
                    listRoomController.GB_RoomController.Width = this.ActualWidth - CONSTMARGIN;
                    isShow = false;
                    GD_ProjectName.Visibility = Visibility.Hidden;
                }
                else
                {
                    IM_HideBtn.Source = image.ReturnBuildingImages("Btn/Project/hideProject.png", IM_HideBtn.Source);
                    cd_menu.Width = new GridLength(MENU_LENGTH);
                    isShow = true;
                    // With the menu expanded, they also lose MENU_LENGTH: 1200 - 281 - 40 = 879.
                    projectList.GB_ProjectList.Width = (this.ActualWidth - MENU_LENGTH) - CONSTMARGIN;
                    listRoomController.GB_RoomController.Width = (this.ActualWidth - MENU_LENGTH) - CONSTMARGIN;
                    // The project name bar reappears only when a project is open.
                    if (_SelectedProjectId != -1)
                    {
                        GD_ProjectName.Visibility = Visibility.Visible;
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Tab 0 restores the menu column from isShow and shows the 16-pixel banner column and the
        /// patch shapes. Any other tab collapses the menu, the banner, the patch and the name, so
        /// that tab gets the full width. isShow is left unchanged, so returning to tab 0 restores
        /// the previous state. Errors here are logged at low priority.
        /// </summary>
        private void TC_RcScan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                TabControl TC = sender as TabControl;
                if (TC.SelectedIndex == 0)
                {
                    BO_GridPatch.Visibility = Visibility.Visible;
                    RE_GridPatch.Visibility = Visibility.Visible;

                    if (isShow)
                    {
                        cd_menu.Width = new GridLength(MENU_LENGTH);
                        isShow = true;
                        if (_SelectedProjectId != -1)
                        {
                            GD_ProjectName.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        cd_menu.Width = new GridLength(0);
                        isShow = false;
                        GD_ProjectName.Visibility = Visibility.Hidden;
                    }
                    cd_banner.Width = new GridLength(16);
                }
                else
                {
                    BO_GridPatch.Visibility = Visibility.Collapsed;
                    RE_GridPatch.Visibility = Visibility.Collapsed;
                    cd_menu.Width = new GridLength(0);
                    cd_banner.Width = new GridLength(0);
                    GD_ProjectName.Visibility = Visibility.Hidden;
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Project

        /// <summary>
        /// Walks up the visual tree from the clicked element until it reaches the list view. The
        /// first DataGridCell found gives the project through its DataContext. A click on a header
        /// or on empty space finds no cell and leaves the id at -1.
        /// </summary>
        protected void ProjetDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //remise à zero du selectedId du projet
                _SelectedProjectId = -1;

                DependencyObject source = e.OriginalSource as DependencyObject;

                if (source != null)
                {
                    for (; source != null && source != projectList.ProjectListView; source = VisualTreeHelper.GetParent(source))
                    {
                        //si double click cellule
                        if (source is DataGridCell cell)
                        {
                            var cellValue = cell.DataContext;
                            Projet uiprojet = cellValue as Projet;
                            _SelectedProjectId = uiprojet.ProjectId;

                            // The project opens only if it is allowed to be opened; otherwise its
                            // id stays selected but nothing opens.
                            if(_SelectedProjectId != -1 && uiprojet.IsAllowToOpened)
                            {
                                EditProject(uiprojet);
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Prepares the project list screen and starts the background load. The finally block then
        /// calls Dispose, which disposes the worker.
        /// </summary>
        protected void ManagementProject()
        {
            try
            {
                GD_ProjectName.Visibility = Visibility.Hidden;
                // Leaves 105 units below the list for its surrounding controls, the same offset
                // used for the scan grid.
                projectList.ProjectListView.Height = heightListView - 105;
                bwLoadProjectList.RunWorkerAsync();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        //proviens de la création du projet à partir du menu
        private void EditCreatedProject(Projet projet)
        {
            try
            {
                _SelectedProjectId = projet.ProjectId;
                EditProject(projet);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        //Edition du project
        private void EditProject(Projet currProject)
        {
            try
            {
                ObservableCollection<Building> buildingList = new ObservableCollection<Building>();

                //création de l'arbre projet à partir des données déja existante SQLITE
                if (currProject.ProjectId != 0 && currProject.ProjectId != -1)
                {
                    buildingList = DataAccessTool.GetBuildings(currProject.ProjectId);
                }
                treeProject.DataContext = buildingList;

                //gestion affichage arbre projet
                menuProject.GD_TheContent.Children.Clear();
                menuProject.GD_TheContent.Children.Add(treeProject);
                SP_Menu.Children.Clear();
                SP_Menu.Children.Add(menuProject);
                // Marks the menu step, which the close handlers check before saving.
                curentStep = StepsInProject.menu;

                treeProject.BT_BtnExport.IsEnabled = false;

                //gestion icon et des labels
                GD_ProjectName.Visibility = SP_Menu.Visibility;
                // The project name is written while the editor is in edit mode, then edit mode is
                // turned off again.
                TB_ProjectName.IsInEditMode = true;
                TB_ProjectName.Text = currProject.Name;
                TB_ProjectName.IsInEditMode = false;

                IM_SmallTitle.Visibility = Visibility.Visible;
                LA_SmallTitle.Visibility = Visibility.Visible;
                LA_SmallTitle.Content = currProject.Name;

                nameProject = currProject.Name;

                //gestion affichage ecran
                isShow = false;
                // isShow was just forced to false, so this toggle takes the expand branch: the
                // menu is shown and the widths subtract MENU_LENGTH.
                ShowHideBandeau();
                listRoomController.DG_RoomController.Height = heightListView - 105;

                //utilisé pour la création du fichier template.zip
                listRoomController.currentProjectId = currProject.ProjectId;

                //gestion des flowControllers
                ReInitRoomControllerLink();
                // Matching runs only when the scan grid holds at least one room controller.
                if (listRoomController.DG_RoomController.Items.Count > 0)
                {
                    UpdateTreeViewOnReload(listRoomController.RoomControllerCollection);
                }

                //gestion affichage scan
                DisplayRcScan();

                //gestion des proprietes de l'arbre projet
                treeProject.TextBoxToolTipAddRc = translatorManager.translatorManagerToolTip.addRcProject;
                treeProject.TextBoxToolTipNoDetected = translatorManager.translatorManagerToolTip.rcNoDetected;
                treeProject.TextBoxToolTipMenu = translatorManager.translatorManagerToolTip.openConfProject;
                treeProject.TextBoxToolTipUnLinkRc = translatorManager.translatorManagerToolTip.deleteConfProject;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region Gestion des evenement créer à partir de TB_EditableTextBlock
        /// <summary>
        /// Gestion projetName
        /// </summary>
        /// <param name="projectName"></param>
        private void ProjectNameUpdated(string projectName)
        {
            try
            {
                if(projectName != null)
                {
                    string tmp = TB_ProjectName.Text;
                    Projet project = new Projet(projectName, _SelectedProjectId);

                    nameProject = tmp.TrimEnd();
                    DataAccessTool.UpdateProject(project);

                    LA_SmallTitle.Content = tmp;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Check si le nom est deja existant
        /// </summary>
        /// <param name="elementName"></param>
        /// <param name="dataType"></param>
        /// <param name="isAlreadyExisting"></param>
        private void CheckIfAlreadyExisting(string elementName, string dataType, out bool isAlreadyExisting)
        {
            isAlreadyExisting = false;

            try
            {
                switch (dataType)
                {
                    case "Project":
                        isAlreadyExisting = DataAccessTool.IsProjectAlreadyExisting(elementName);
                        break;

                    case "Building":
                        // If the tree selection is not a Building, currBuilding is null and
                        // reading its ElementId throws. The error is logged and the flag stays
                        // false.
                        Building currBuilding = treeProject.TV_TreeProject.SelectedItem as Building;
                        var buildingList = from b in DataAccessTool.GetBuildings(_SelectedProjectId)
                                           where b.ElementId != currBuilding.ElementId
                                           && b.ElementName == elementName
                                           select b;
                        isAlreadyExisting = buildingList.Count() > 0;
                        break;

                    case "BuildingStorey":
                        BuildingStorey currBuildingStorey = treeProject.TV_TreeProject.SelectedItem as BuildingStorey;
                        // Storeys are checked across the whole project, not only within the
                        // selected building.
                        var storeyList = from b in DataAccessTool.GetBuildingStoreysInProject(_SelectedProjectId)
                                         where b.ElementId != currBuildingStorey.ElementId
                                         && b.ElementName == elementName
                                         select b;
                        isAlreadyExisting = storeyList.Count() > 0;
                        break;

                    case "Space":
                        Space currSpace = treeProject.TV_TreeProject.SelectedItem as Space;
                        // Spaces are also checked across the whole project.
                        var spaceList = from b in DataAccessTool.GetSpacesInProject(_SelectedProjectId)
                                        where b.ElementId != currSpace.ElementId
                                        && b.ElementName == elementName
                                        select b;
                        isAlreadyExisting = spaceList.Count() > 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }


        }
        #endregion
        #endregion
        #endregion

        #region Menu Projet / RcScan

        /// <summary>
        /// Sauvegarde projet à partir BT_BtnSave
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_ProjectSave(object sender, RoutedEventArgs e)
        {
            try
            {
                Projet project = new Projet(TB_ProjectName.Text, _SelectedProjectId);
                ObservableCollection<Building> bc = treeProject.DataContext as ObservableCollection<Building>;
                project.Buildings = bc;

                if (_SelectedProjectId < 1)
                {
                    DataAccessTool.CreateProjectTreeData(project);
                }
                else
                {
                    DataAccessTool.UpdateProjectTreeData(project);
                }

                treeProject.IsSavedNeeded = false;
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        //haut clos un projet
        private void BT_CloseTabProject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                treeProject.CloseTreeView();
                _SelectedProjectId = -1;

                GD_ProjectName.Visibility = Visibility.Hidden;
                projectList.ProjectListView.Height = heightListView - 105;
                projectList.Search_ProjectsList(null);
                SP_Menu.Children.Clear();
                SP_Menu.Children.Add(menuManagementProject);
                SP_Menu.Children.Add(menuUpdate);
                DisplayListProject();

                IM_SmallTitle.Visibility = Visibility.Collapsed;
                LA_SmallTitle.Visibility = Visibility.Collapsed;

                //fonction barriere

                if (curentStep == StepsInProject.step1)
                {
                    listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                }
                // Unlike BT_Close_Click, supervision is saved only when the room has supervisions.
                if  (listRoomController.room.supervisions != null && curentStep == StepsInProject.step5)
                {
                    listRoomController.supervision.Save();
                }
                if (curentStep == StepsInProject.expert)
                {
                    listRoomController.menu.configAvanced.UpdateMap();
                }
                if (curentStep == StepsInProject.diagnostic)
                {
                    listRoomController.menu.diagnosticBoard.DeconnectDiagnostic();
                }
                if (curentStep == StepsInProject.parameter)
                {
                    //sauvegarde donnée User et admin
                    listRoomController.menu.systemManagement.Save();
                }

                curentStep = StepsInProject.mainwindow;

                // Only the tab at index 1 is removed. With three tabs, tab 0 and the former third
                // tab remain.
                if (listRoomController.TC_RcScan.Items.Count > 1)
                {
                    listRoomController.TC_RcScan.Items.RemoveAt(1);
                }
                // Fresh instances replace the room, BACnet device, system management and
                // supervision held in static fields and in the scan view.
                listRoomController.room = new DataModel.FlowController();
                deviceBacnet = new BacnetTool.BacnetDevice();
                listRoomController.systemManagement = new AProject.SystemManagement();
                listRoomController.supervision = new UC_Supervision();

                AddressIp = "";
                aProject.GetInstancesObject();

            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// permet de rafraichir l'image de l'état online/offline des RoomController en cours de projet
        /// lorsqu'on accéde à un project
        /// </summary>
        /// <param name="roomControllerList"></param>
        private void UpdateTreeViewOnReload(ObservableCollection<RoomController> roomControllerList)        {
            try
            {

            // Reads the buildings from the tree's ItemsSource and stores them in the static
            // listBuildings.
            listBuildings = treeProject.TV_TreeProject.ItemsSource as ObservableCollection<Building>;
            //pour chaque building existant
            foreach (Building building in listBuildings)
            {

                foreach (Space space in building.Spaces)
                {
                    //les flowControllers existant au level du building
                    foreach (FlowController flowController in space.FlowControllers)
                    {
                        //pour chaque room controller du Flow controller
                        foreach (RoomController roomcontroller in flowController.RoomControllers)
                        {
                                
                            var detectedMatches = from rc in roomControllerList
                                          where rc.Identifier == roomcontroller.Identifier
                                          select rc;
                            flowController.IsOnline = detectedMatches.Count() > 0;

                            if (flowController.IsOnline == true)
                            {
                                // When several scanned controllers share an Identifier, only the
                                // first one receives the link.
                                var roomcont = roomControllerList.First(rc => rc.Identifier == roomcontroller.Identifier);
                                roomcont.FlowControllerId = flowController.ElementId;
                                roomcont.Link = space.ElementName;
                            }
                        }
                    }
                }
                //les flowControllers existant au level des buildingStoreys inclus dans le building
                foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                {
                    foreach (Space space in buildingStorey.Spaces)
                    {
                        //les flowControllers existant au level du building
                        foreach (FlowController flowController in space.FlowControllers)
                        {
                            //pour chaque room controller du Flow controller
                            foreach (RoomController roomcontroller in flowController.RoomControllers)
                            {
                                var detectedMatches = from rc in roomControllerList
                                              where rc.Identifier == roomcontroller.Identifier
                                              select rc;
                                flowController.IsOnline = detectedMatches.Count() > 0;

                                if (flowController.IsOnline == true)
                                {
                                    var roomcont = roomControllerList.First(rc => rc.Identifier == roomcontroller.Identifier);
                                    roomcont.FlowControllerId = flowController.ElementId;
                                    roomcont.Link = space.ElementName;
                                }
                            }
                        }
                    }
                }
            }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Resets FlowControllerId to 0 and Link to an empty string on every row of the scan grid.
        /// Each item is cast to RoomController.
        /// </summary>
        private void ReInitRoomControllerLink()
        {
            try
            {
                foreach (RoomController roomController in listRoomController.DG_RoomController.Items)
                {
                    roomController.FlowControllerId = 0;
                    roomController.Link = "";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        /// <summary>
        /// Disposes only the project list worker; ManagementProject's finally block calls it.
        /// </summary>
        public void Dispose()
        {
            if (bwLoadProjectList != null)
            {
                bwLoadProjectList.Dispose();
                GC.SuppressFinalize(bwLoadProjectList);
            }
        }
    }
}
