using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Product_Configuration_Tool.UC.Configuration
{
    /// <summary>
    /// Logique d'interaction pour UC_StepsForARoom.xaml
    /// </summary>
    public partial class UC_StepsForARoom : UserControl, IDisposable
    {
        // On initialise toutes nos variables globales
        Images images = new Images();
        public UC.Tools.UC_StepRoom IdRoom;
        public UC.Tools.UC_StepRoom IdInOut;
        public UC.Tools.UC_StepRoom IdWiring;
        public UC.Tools.UC_StepRoom Scenario;
        public UC.Tools.UC_StepRoom Supervision;
        public TabItem TI_IdRoom;
        public TabItem TI_ListPeripherals;
        public TabItem TI_ListCabling;
        public TabItem TI_ListScenario;
        public TabItem TI_Supervision;
        public TabControl TC_Content;
        public Peripherals peripherals = new Peripherals();
        public Wiring wirings = new Wiring();
        public Scenarios scenarios = new Scenarios();

        /// <summary>
        /// Fonction qui permet la création d'une étape pour la création d'une pièce avec le remplissage des données
        /// </summary>
        public UC_StepsForARoom()
        {
            InitializeComponent();

            // The step buttons must exist before validationConfig writes their state labels. The
            // tab pages must exist before IdRoomSelected selects TI_IdRoom.
            CreateAllStepRoom();
            validationConfig();

            // On crée toutes les colones associées à nos Steps
            CreateTabControlRoom();

            IdRoomSelected();
        }

        /// <summary>
        /// Fonction pour créer toutes les étapes pour la création d'une pièce
        /// </summary>
        private void CreateAllStepRoom()
        {
            try
            {
                // On instancie chaque tâche
                IdRoom = new UC.Tools.UC_StepRoom();
                IdInOut = new UC.Tools.UC_StepRoom();
                IdWiring = new UC.Tools.UC_StepRoom();
                Scenario = new UC.Tools.UC_StepRoom();
                Supervision = new UC.Tools.UC_StepRoom();


                // On remplit les champs de la première tâche
                IdRoom.LA_StepName.Content = MainWindow.translatorManager.translatorManagerTitle.titleIdRoom;
                IdRoom.IM_Step.Source = images.ReturnBuildingImages("icons/step1.png", IdRoom.IM_Step.Source);
                IdRoom.BT_StepRoom.Click += new RoutedEventHandler(BT_StepRoomIdRoom_Click);
                SP_Steps.Children.Add(IdRoom);

                // Onneremplitpasl'image de la première tâche car on sait pas si elle est valide ou non

                // On remplit les champs de la deuxième tâche
                IdInOut.LA_StepName.Content = MainWindow.translatorManager.translatorManagerTitle.titlePeripheral;
                IdInOut.IM_Step.Source = images.ReturnBuildingImages("icons/step2.png", IdInOut.IM_Step.Source);
                IdInOut.BT_StepRoom.Click += new RoutedEventHandler(BT_StepRoomPeripheral_Click);
                SP_Steps.Children.Add(IdInOut);

                // On remplit les champs de la troisième tâche
                IdWiring.LA_StepName.Content = MainWindow.translatorManager.translatorManagerTitle.titleWiring;
                IdWiring.IM_Step.Source = images.ReturnBuildingImages("icons/step3.png", IdWiring.IM_Step.Source);
                IdWiring.BT_StepRoom.Click += new RoutedEventHandler(BT_StepRoomWiring_Click);
                SP_Steps.Children.Add(IdWiring);

                // On remplit les champs de la quatrième tâche
                Scenario.LA_StepName.Content = MainWindow.translatorManager.translatorManagerTitle.titleScenarios;
                Scenario.IM_Step.Source = images.ReturnBuildingImages("icons/step4.png", Scenario.IM_Step.Source);
                Scenario.BT_StepRoom.Click += new RoutedEventHandler(BT_StepRoomScenario_Click);
                SP_Steps.Children.Add(Scenario);

                // On remplit les champs de la cinquième tâche
                Supervision.LA_StepName.Content = MainWindow.translatorManager.translatorManagerTitle.titleSupervision;
                Supervision.IM_Step.Source = images.ReturnBuildingImages("icons/supervision/cinq.png", Supervision.IM_Step.Source);
                Supervision.BT_StepRoom.Click += new RoutedEventHandler(BT_StepRoomSupervision_Click);
                // Only the last step hides its separator image, because there is no step below it.
                Supervision.IM_Separate.Visibility = Visibility.Collapsed;
                SP_Steps.Children.Add(Supervision);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction pour créer les pages associées à chaque tâche de la création d'une pièce
        /// </summary>
        private void CreateTabControlRoom()
        {
            try
            {
                // On instancie chaque Page de chaque tâche
                MainWindow.listRoomController.menu.userControlIdRoom = new UC_IdRoom();


                // On instancie un TabControl
                TC_Content = new TabControl();

                // On enlève la bordure du TabControl
                TC_Content.BorderThickness = new Thickness(0);

                // On instancie chaque état de chaque Page dans le TabControl
                TI_IdRoom = new TabItem();
                TI_ListPeripherals = new TabItem();
                TI_ListCabling = new TabItem();
                TI_ListScenario = new TabItem();
                TI_Supervision = new TabItem();

                // On applique un style pour cacher les entêtes de chaque pages de notre TabControl
                Style itemContainerStyle = new Style();
                // Collapsing every tab container hides the tab headers, so a page can only be
                // switched through the step buttons on the left.
                itemContainerStyle.Setters.Add(new Setter(VisibilityProperty, Visibility.Collapsed));
                TC_Content.ItemContainerStyle = itemContainerStyle;

                // On définit un nom pour la première page et on l'affiche
                TI_IdRoom.Name = "TI_IdRoom";
                // Only the first page gets its content here. The other pages get theirs each time
                // their step is selected.
                TI_IdRoom.Content = MainWindow.listRoomController.menu.userControlIdRoom;

                // On applique un style d'arrière plan
                TC_Content.BorderThickness = new Thickness(0);
                TC_Content.Background = new SolidColorBrush(Colors.Transparent);

                // On ajoute chaque état de chaque page à chaque page
                TC_Content.Items.Add(TI_IdRoom);
                TC_Content.Items.Add(TI_ListPeripherals);
                TC_Content.Items.Add(TI_ListCabling);
                TC_Content.Items.Add(TI_ListScenario);
                TC_Content.Items.Add(TI_Supervision);

                // On ajoute chaque page à l'application
                GD_ConfigRoom.Children.Add(TC_Content);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction pour valider la configuration d'une pièce
        /// </summary>
        public void validationConfig()
        {
            try
            {
                // Pour la première tâche
                if (MainWindow.listRoomController.room.peripherals[0].id?.LongCount() == 17)
                {
                    IdRoom.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.complete.name;
                }
                else
                {
                    IdRoom.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                }

                // Pour la deuxième tâche
                int inPeripherals = MainWindow.listRoomController.room.peripherals.Count(p => p.InputOrOutput.Equals(TypeInOut.In));
                // A null id and an empty id on an SCS peripheral are counted separately. Both
                // block the devices and wiring steps, because a null id is not equal to "".
                int errorPeripherals = MainWindow.listRoomController.room.peripherals.Count(p => p.id == null && p.media.Equals(MediaType.SCS));
                int incompleatHead = MainWindow.listRoomController.room.peripherals.Count(p => p.id == "" && p.media.Equals(MediaType.SCS));
                // The devices and wiring steps share one rule and are always marked together: at
                // least one input peripheral, and no SCS peripheral with a null or empty id.
                if (inPeripherals < 1 || errorPeripherals > 0 || incompleatHead > 0)
                {
                    IdInOut.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                    IdWiring.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                }
                else
                {
                    IdInOut.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.complete.name;
                    IdWiring.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.complete.name;
                }

                // Pour la quatrième tâche
                if (MainWindow.listRoomController.room.scenarios.Count == 0 || MainWindow.listRoomController.room.scenarios == null)
                {
                    Scenario.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                }
                else
                {
                    Scenario.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.complete.name;
                }

                // Pour la cinquième tâche
                if (MainWindow.listRoomController.room.supervisions.Count != 0)
                {
                    Supervision.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.complete.name;
                }
                else
                {
                    Supervision.LA_StepState.Content = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction pour valider les données de la pièce
        /// </summary>
        /// <param name="resultNameRoom"></param>
        public void ValidationData(out ValidationResult resultNameRoom)
        {
            // On instancie nos deux id
            string method = MainWindow.listRoomController.menu.userControlIdRoom.LA_StartIdRoomController.Content.ToString().Replace(" ", "") + MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController1.Text + ":" + MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController2.Text + ":" + MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController3.Text;

            // On valide notre IdRoom 
            resultNameRoom = MainWindow.listRoomController.menu.userControlIdRoom.validationErrorNameRoom.Validate(MainWindow.listRoomController.menu.userControlIdRoom.TB_NameRoom.Text, new CultureInfo("en-US"));
        }

        /// <summary>
        /// Quand on clique sur le bouton de l'id de la pièce
        ///Sauvegarde dans la supervision 
        ///Valide la configuration du projet
        ///Appelle la fonction qui permet de gérer le changement de couleur du Step correspondant
        /// </summary>
        private void BT_StepRoomIdRoom_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Leaving the supervision step saves it first, because its data lives only in the
                // supervision control until Save is called.
                if (MainWindow.curentStep == StepsInProject.step5)
                {
                    MainWindow.listRoomController.supervision.Save();
                }
                IdRoomSelected();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Quand on clique sur le bouton de la liste des périphériques 
        ///Sauvegarde les données dans l'id de la pièce pour pouvoir passer d'une tâche à l'autre
        ///Sauvegarde dans la supervision 
        ///Valide la configuration du projet
        ///Appelle la fonction qui permet de gérer le changement de couleur du Step correspondant
        /// </summary>
        private void BT_StepRoomPeripheral_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On instancie notre varaible locale
                ValidationResult resultNameRoom;

                // On valide notre IdRoom 
                ValidationData(out resultNameRoom);

                // On regarde si notre IdRoom est validée
                if (resultNameRoom.IsValid)
                {
                    // On affiche nos données de la tâche d'avant
                    if (MainWindow.curentStep == StepsInProject.step1)
                    {
                        MainWindow.listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(0);
                    }
                    if (MainWindow.curentStep == StepsInProject.step5)
                    {
                        MainWindow.listRoomController.supervision.Save();
                    }
                    // States are recomputed after saving, so the status icons reflect the data
                    // just stored.
                    validationConfig();
                    peripheralSelected();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Quand on clique sur le bouton du cablage 
        ///Sauvegarde les données dans l'id de la pièce pour pouvoir passer d'une tâche à l'autre
        ///Sauvegarde dans la supervision 
        ///Valide la configuration du projet
        ///Appelle la fonction qui permet de gérer le changement de couleur du Step correspondant
        /// </summary>
        private void BT_StepRoomWiring_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidationResult resultNameRoom;

                // On valide notre IdRoom 
                ValidationData(out resultNameRoom);

                // On regarde si notre IdRoom est validée
                if (resultNameRoom.IsValid)
                {
                    // On affiche nos données de la tâche d'avant
                    if (MainWindow.curentStep == StepsInProject.step1)
                    {
                        // Wiring, scenario and supervision all pass 1 to SaveUpdateIdRoom, unlike
                        // the peripheral button.
                        MainWindow.listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                    }
                    if (MainWindow.curentStep == StepsInProject.step5)
                    {
                        MainWindow.listRoomController.supervision.Save();
                    }
                    validationConfig();
                    wiringSelected();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Quand on clique sur le bouton de la liste de scénarios
        ///Sauvegarde les données dans l'id de la pièce pour pouvoir passer d'une tâche à l'autre
        ///Sauvegarde dans la supervision 
        ///Valide la configuration du projet
        ///Appelle la fonction qui permet de gérer le changement de couleur du Step correspondant
        /// </summary>
        private void BT_StepRoomScenario_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, this one has no try/catch, so any exception thrown by
            // validation or saving propagates to the caller.
            ValidationResult resultNameRoom;

            // On valide notre IdRoom 
            ValidationData(out resultNameRoom);

            // On regarde si notre IdRoom est validée
            if (resultNameRoom.IsValid)
            {
                // On affiche nos données de la tâche d'avant
                if (MainWindow.curentStep == StepsInProject.step1)
                {
                    MainWindow.listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                }
                if (MainWindow.curentStep == StepsInProject.step5)
                {
                    MainWindow.listRoomController.supervision.Save();
                }
                validationConfig();
                ScenarioSelected();
            }
        }

        /// <summary>
        /// Quand on clique sur le bouton de la supervision 
        ///Sauvegarde les données dans l'id de la pièce pour pouvoir passer d'une tâche à l'autre
        ///Valide la configuration du projet
        ///Appelle la fonction qui permet de gérer le changement de couleur du Step correspondant
        /// </summary>
        private void BT_StepRoomSupervision_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidationResult resultNameRoom;

                // On valide notre IdRoom 
                ValidationData(out resultNameRoom);

                // On regarde si notre IdRoom est validée
                if (resultNameRoom.IsValid)
                {
                    // On affiche nos données de la tâche d'avant
                    if (MainWindow.curentStep == StepsInProject.step1)
                    {
                        MainWindow.listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                    }
                    validationConfig();
                    SupervisionSelected();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction appellée pour modifier la page et l'entête de la première tâche (l'id de la pièce)
        /// Valide la configuration du projet
        /// Appelle la fonction qui permet de gérer le changement de couleur des tâches restantes
        /// </summary>
        public void IdRoomSelected()
        {
            try
            {
                // States are computed before the icons are chosen, so the icon always matches the
                // current data.
                validationConfig();
                // On change la couleur de notre step quand elle est cliquée
                IdRoom.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdRoom.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.complete.name)
                {
                    IdRoom.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdRoom.IM_StepState.Source);
                }
                else
                {
                    IdRoom.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdRoom.IM_StepState.Source);
                }


                // Nos autres steps ne sont pas sélectionnées, donc on leur applique le style associé 
                ChangedColorIdInOutNotSelected();
                ChangedColorIdWiringNotSelected();
                ChangedColorScenarioNotSelected();
                ChangedColorSupervisionNotSelected();

                // On remplit les champs de chaque champs de l'id de la pièce
                Data data = new Data();
                // The three pairs sit at offsets 9, 12 and 15, two characters each. For a
                // 17-character id "AA:BB:CC:DD:EE:FF", that gives "DD", "EE" and "FF". Any other
                // length leaves the three fields empty.
                if (MainWindow.listRoomController.room.peripherals[0].id?.LongCount() == 17)
                {
                    data.TheIdRoomControllerMac1 = MainWindow.listRoomController.room.peripherals[0].id.Substring(9, 2);
                    data.TheIdRoomControllerMac2 = MainWindow.listRoomController.room.peripherals[0].id.Substring(12, 2);
                    data.TheIdRoomControllerMac3 = MainWindow.listRoomController.room.peripherals[0].id.Substring(15, 2);
                }
                // The room name is always read from the first peripheral's info. Every step header
                // and LA_NameProject reads that same entry, so the room list must never be empty
                // when a step is shown.
                data.TheNameRoom = MainWindow.listRoomController.room.peripherals[0].info;

                // On modifie le header de notre page pour l'id de la pièce
                UC_TabItem uC_TabItem = new UC_TabItem();
                uC_TabItem.IM_search.Visibility = Visibility.Collapsed;
                uC_TabItem.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                uC_TabItem.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
                // A new header is built on each step change and replaces the previous one, along
                // with its click handler.
                MainWindow.listRoomController.TI_Item.Header = uC_TabItem;

                // This instance may itself be menu.stepsForARoom. The null test covers the case
                // where it runs from the constructor before the menu stores it.
                if (MainWindow.listRoomController.menu.stepsForARoom != null)
                {
                    MainWindow.listRoomController.menu.stepsForARoom.LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;
                }
                // curentStep is set before the bindings are pushed and the page is shown. The
                // click handlers read it to decide what to save when leaving this step.
                MainWindow.curentStep = StepsInProject.step1;
                // On modifie notre page pour afficher les champs de l'id de la pièce
                MainWindow.listRoomController.menu.userControlIdRoom.DataContext = data;
                // Pushing the freshly bound values back to the source runs the bindings'
                // validation right away against the loaded data.
                MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                MainWindow.listRoomController.menu.userControlIdRoom.TB_IdRoomController3.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                MainWindow.listRoomController.menu.userControlIdRoom.TB_NameRoom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                // On envoie la timezone qui est associée à cette pièce, si elle n'existe pas, envoie la timezone du logiciel.
                if (MainWindow.listRoomController.room.TimeZone != "" && MainWindow.listRoomController.room.TimeZone != null)
                {
                    MainWindow.listRoomController.menu.userControlIdRoom.CB_TimeZone.Text = MainWindow.listRoomController.room.TimeZone;
                }
                else
                {
                    MainWindow.listRoomController.menu.userControlIdRoom.CB_TimeZone.SelectedItem = TimeZoneInfo.Local;
                }

                // On affiche la première tâche
                TI_IdRoom.IsSelected = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction appellée pour modifier la page et l'entête de la deuxième tâche (la liste des périphériques)
        /// Valide la configuration du projet
        /// Appelle la fonction qui permet de gérer le changement de couleur des tâches restantes
        /// </summary>
        public void peripheralSelected()
        {
            try
            {
                // On change la couleur de notre step quand elle est cliquée
                ChangedColorIdRoomNotSelected();
                // Every step resolves the shared style resources through the IdRoom control.
                IdInOut.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdInOut.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    IdInOut.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdInOut.IM_StepState.Source);
                }
                else
                {
                    IdInOut.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdInOut.IM_StepState.Source);
                }

                // Nos autres steps ne sont pas sélectionnées, donc on leur applique le style associé 
                ChangedColorIdWiringNotSelected();
                ChangedColorScenarioNotSelected();
                ChangedColorSupervisionNotSelected();

                // On modifie le header de notre page pour les paramettres de la tâche
                UC_TabItem TI_HeaderInOut = new UC_TabItem();
                TI_HeaderInOut.IM_search.Visibility = Visibility.Collapsed;
                TI_HeaderInOut.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                TI_HeaderInOut.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
                MainWindow.listRoomController.TI_Item.Header = TI_HeaderInOut;

                // On met à jour le nom de la pièce
                LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;

                // On charge la liste des périphériques
                MainWindow.listRoomController.menu.stepsForARoom.peripherals.LoadList();

                // On affiche la deuxième tâche
                MainWindow.listRoomController.menu.uc_PrepheralsListGeneric.LA_Name.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitlePeripheral;
                TI_ListPeripherals.Name = "TI_ListPeripherals";
                TI_ListPeripherals.Content = MainWindow.listRoomController.menu.uc_PrepheralsListGeneric;

                TI_ListPeripherals.IsSelected = true;
                // curentStep is updated last, so if an earlier line throws, the previous step
                // stays recorded as current.
                MainWindow.curentStep = StepsInProject.step2;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction appellée pour modifier la page et l'entête de la troisième tâche (la configuration du câblage)
        /// Valide la configuration du projet
        /// Appelle la fonction qui permet de gérer le changement de couleur des tâches restantes
        /// </summary>
        public void wiringSelected()
        {
            try
            {
                // On change la couleur de notre step quand elle est cliquée
                ChangedColorIdRoomNotSelected();
                ChangedColorIdInOutNotSelected();
                IdWiring.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdWiring.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    IdWiring.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdWiring.IM_StepState.Source);
                }
                else
                {
                    IdWiring.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdWiring.IM_StepState.Source);
                }

                // Nos autres steps ne sont pas sélectionnées, donc on leur applique le style associé 
                ChangedColorScenarioNotSelected();
                ChangedColorSupervisionNotSelected();

                // On modifie le header de notre page pour les paramettres de la tâche
                UC_TabItem TI_HeaderWiring = new UC_TabItem();
                TI_HeaderWiring.IM_search.Visibility = Visibility.Collapsed;
                TI_HeaderWiring.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                TI_HeaderWiring.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
                MainWindow.listRoomController.TI_Item.Header = TI_HeaderWiring;

                // On met à jour le nom de la pièce
                LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;

                // On crée un nouveau userControl de Wiring
                MainWindow.listRoomController.menu.theUserControlWiring = new UC_Wiring();
                MainWindow.listRoomController.menu.theUserControlWiring.LA_Name.Content = MainWindow.translatorManager.translatorManagerTitle.namelabelWiring;
                MainWindow.listRoomController.menu.stepsForARoom.wirings = new Wiring();

                // 385 pixels are taken off the width for the step column and margins. For example,
                // a 1200-pixel window gives a wiring control 815 pixels wide.
                if (MainWindow.actualWnd == null)
                {
                    MainWindow.listRoomController.menu.theUserControlWiring.Width = MainWindow.widthListView - 385;
                }
                else
                {
                    MainWindow.listRoomController.menu.theUserControlWiring.Width = MainWindow.actualWnd.Width - 385;
                }

                // On affiche la troisième tâche
                TI_ListCabling.IsSelected = true;
                TI_ListCabling.Name = "TI_ListWiring";
                TI_ListCabling.Content = MainWindow.listRoomController.menu.theUserControlWiring;
                MainWindow.curentStep = StepsInProject.step3;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction appellée pour modifier la page et l'entête de la quatrième tâche (liste de scénarios)
        /// Valide la configuration du projet
        /// Appelle la fonction qui permet de gérer le changement de couleur des tâches restantes
        /// </summary>
        public void ScenarioSelected()
        {
            try
            {
                ChangedColorIdRoomNotSelected();
                ChangedColorIdInOutNotSelected();
                ChangedColorIdWiringNotSelected();
                Scenario.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigSelected");
                if (Scenario.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    Scenario.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", Scenario.IM_StepState.Source);
                }
                else
                {
                    Scenario.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", Scenario.IM_StepState.Source);
                }

                // On instancie un nouvel objet de type Scenarios
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios == null)
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios = new Scenarios();
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.LoadList();
                }
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.LA_Name.Content = MainWindow.translatorManager.translatorManagerTitle.namelabelScenario;


                ChangedColorSupervisionNotSelected();


                // On modifie le header de notre page pour les paramettres de la tâche
                UC_TabItem TI_HeaderScenario = new UC_TabItem();
                TI_HeaderScenario.IM_search.Visibility = Visibility.Collapsed;
                TI_HeaderScenario.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                TI_HeaderScenario.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
                MainWindow.listRoomController.TI_Item.Header = TI_HeaderScenario;

                // On met à jour le nom de la pièce
                LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;

                // On affiche la quatrième tâche
                TI_ListScenario.IsSelected = true;
                TI_ListScenario.Name = "TI_ListScenario";
                TI_ListScenario.Content = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric;
                MainWindow.curentStep = StepsInProject.step4;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fonction appellée pour modifier la page et l'entête de la cinquième tâche
        /// Valide la configuration du projet
        /// Appelle la fonction qui permet de gérer le changement de couleur des tâches restantes
        /// </summary>
        public void SupervisionSelected()
        {
            // On change la couleur de notre step quand elle est cliquée
            ChangedColorIdRoomNotSelected();
            ChangedColorIdInOutNotSelected();
            ChangedColorIdWiringNotSelected();
            ChangedColorScenarioNotSelected();
            // curentStep is set before any work that can throw. This method has no try/catch, so a
            // later failure still leaves step 5 recorded.
            MainWindow.curentStep = StepsInProject.step5;

            Supervision.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigSelected");

            // On modifie le header de notre page pour les paramettres de la tâche
            UC_TabItem TI_HeaderSupervision = new UC_TabItem();
            TI_HeaderSupervision.IM_search.Visibility = Visibility.Collapsed;
            TI_HeaderSupervision.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
            TI_HeaderSupervision.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
            MainWindow.listRoomController.TI_Item.Header = TI_HeaderSupervision;

            //On met à jour le nom de la pièce
            LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;

            // On affiche la cinquième tâche
            TI_ListScenario.IsSelected = true;
            TI_ListScenario.Name = "TI_Supervision";
            TI_ListScenario.Content = MainWindow.listRoomController.supervision;

            // The width offset here is 380, five pixels less than the wiring page's 385.
            if (MainWindow.actualWnd == null)
            {
                MainWindow.listRoomController.supervision.GB_Supervision.Width = MainWindow.widthListView - 380;
            }
            else
            {
                MainWindow.listRoomController.supervision.GB_Supervision.Width = MainWindow.actualWnd.Width - 380;
            }
            //On load Supervision
            MainWindow.listRoomController.supervision.LoadSupervision();
        }

        #region Changed Color Not Selected

        // Ici on change la couleur de nos steps quand ils ne sont pas cliquées
        private void ChangedColorIdRoomNotSelected()
        {
            try
            {
                // On change la couleur de notre step
                IdRoom.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigNotSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdRoom.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    IdRoom.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdRoom.IM_StepState.Source);
                }
                else
                {
                    IdRoom.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdRoom.IM_StepState.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ChangedColorIdInOutNotSelected()
        {
            try
            {
                // On change la couleur de notre step
                IdInOut.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigNotSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdInOut.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    IdInOut.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdInOut.IM_StepState.Source);
                }
                else
                {
                    IdInOut.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdInOut.IM_StepState.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ChangedColorIdWiringNotSelected()
        {
            try
            {
                // On change la couleur de notre step
                IdWiring.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigNotSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (IdWiring.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    IdWiring.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", IdWiring.IM_StepState.Source);
                }
                else
                {
                    IdWiring.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", IdWiring.IM_StepState.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ChangedColorScenarioNotSelected()
        {
            try
            {
                // On change la couleur de notre step
                Scenario.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigNotSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (Scenario.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    Scenario.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", Scenario.IM_StepState.Source);
                }
                else
                {
                    Scenario.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", Scenario.IM_StepState.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ChangedColorSupervisionNotSelected()
        {
            try
            {
                // On change la couleur de notre step
                Supervision.BT_StepRoom.Style = (Style)IdRoom.FindResource("StyleBtnMenuConfigNotSelected");

                // On modifie son image pour l'état de la tâche en fonction de si elle est validée
                if (Supervision.LA_StepState.Content.ToString() == MainWindow.translatorManager.translatorManagerVariables.incomplete.name)
                {
                    Supervision.IM_StepState.Source = images.ReturnBuildingImages("icons/notValid.png", Supervision.IM_StepState.Source);
                }
                else
                {
                    Supervision.IM_StepState.Source = images.ReturnBuildingImages("icons/valid.png", Supervision.IM_StepState.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        /// <summary>
        /// Fonction pour supprimer les données
        /// </summary>
        public void Dispose()
        {
            if (peripherals != null)
            {
                peripherals.Dispose();
            }
            if (scenarios != null)
            {
                scenarios.Dispose();
            }

        }
    }
}
