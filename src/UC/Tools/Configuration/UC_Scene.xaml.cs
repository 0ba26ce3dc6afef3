using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;
using System.Linq;
using Product_Configuration_Tool.Windows.Configuration;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using System.Collections.ObjectModel;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using System.Windows.Media;
using Product_Configuration_Tool.UC.Buttons;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    /// <summary>
    /// Contrôle utilisateur UC_Scene qui permet à l'utilisateur d'ajouter des scénarios de environnement
    /// Il permet de choisir la configuration du scénario (Output et état de ce dernier) pour chaque produit 
    /// de la gamme PCT
    /// </summary>
    public partial class UC_Scene : UserControl
    {
        //Constante
        private const string NAMECOMBOSTATEVALUEMINUTES = "CB_StateValueMinutes";
        //Constante
        private const string NAMECOMBOVALUEDIMMER = "CB_StateValueDimmer";
        //Constante
        private const string NAMECOMBOSTATE = "CB_State";
        //Constante
        private const string NAMECOMBOPRIORITY = "CB_Priority";
        //Constante
        private const string NAMEPAGE = "page";
        //Constante
        private const string AVANCED = "Advanced";
        //Constante
        private const int HEIGHTOFITEMINLIST = 38;
        // Objet de type UC_ItemsListCheckBoxScene 
        private UC_ItemsListCheckBoxScene itemCkeckBoxScene = new UC_ItemsListCheckBoxScene();
        //Objet de type UC_BtnPagination
        private UC_BtnPagination btnPagination;
        //Objet de type Images
        private Images images = new Images();
        //Objet de type double
        private double height;
        //Objet de type WrapPanel
        private WrapPanel currentPanel;
        //Objet de type ScenarioScene
        private ScenarioScene newScene;
        //Liste de scenario scène 
        public ObservableCollection<UC_ItemsListCheckBoxScene> collection;
        //Entier contenant le cliqu sur bouton pagination
        public int pagingPressed;
        //Objet de type bool
        public bool isLoaded;
        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public UC_Scene()
        {
            // The label text is read only once, at construction.
            InitializeComponent();

            LA_Filter.Content = MainWindow.translatorManager.translatorManagerLabels.labelSceneFilter;
        }

        /// <summary>
        /// Charge dans la liste listBox les différentes sorties déja dans des scénarios ou provenant des périphériques 
        /// présents dans l'installation
        /// </summary>
        public void LoadList(string namePeripheral, UC_Scene scene, WD_AddScenario wnd, List<ScenarioOutput> listOut, List<ScenarioScene> listScene)
        {
            // The collection and the visible rows are rebuilt from scratch on every call, so the
            // filter can call this method again.
            try
            {
                // variable de type entier
                int itemsCount = 0;
                // Initialisation de la collection 
                scene.collection = new ObservableCollection<UC_ItemsListCheckBoxScene>();
                // Liste d'instance provenant du RC0
                List<Instance> listInstanceRC0 = new List<Instance>();
                // Vidage de la liste des items
                scene.RowsContainer.Items.Clear();
                // variable entière qui correspondant au nombre de sortie
                int numberOutput = MainWindow.listRoomController.room.peripherals[0].listOutput == null ? 0 : MainWindow.listRoomController.room.peripherals[0].listOutput.Count;
                // variable entière qui correspondant au nombre d'input
                int numberInput = MainWindow.listRoomController.room.peripherals[0].listinput == null ? 0 : MainWindow.listRoomController.room.peripherals[0].listinput.Count;

                //Parcours des items de la linster listePeriphériqueItem
                foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                {
                    //Test pour savoir si le périphérique est un thermostat
                    if (p.type != PeripheralType.ActuatorThermostat)
                    {
                        //Compteur des sorties parcourues pour le périphérique
                        int cpt = 0;
                        //variable entière contenant l'index du périphérique
                        int indexPeriph = MainWindow.listRoomController.room.peripherals.FindIndex(periph => periph.info == p.info);
                        //Test pour savoir si le peripherique n'est pas de type méccanique
                        if (p.media != MediaType.MECHANICAL)
                        {
                            // Test pour savoir si le périphérique n'est pas un esclave de thermostat
                            if (!Extension.IsThermostatSlave(p.type))
                            {
                                //Parcours des Output pour envoyer à la listbox tous les périphériques pouvant faire partis d'un ou plusieurs scénarios
                                foreach (Output o in p.listOutput)
                                {
                                    //Test pour savoir si la sortie n'est pas une entrée auxiliaire
                                    if (o.choiceOfModeOfUse != "AUXINPUT")
                                    {
                                        //Instanciation de l'objetItemCkeckBoxScene de type UC_ItemsListCheckBoxScene
                                        itemCkeckBoxScene = new UC_ItemsListCheckBoxScene();
                                        // Changement du nom de l'objet itemCkeckBoxScene 
                                        itemCkeckBoxScene.Name = "itemCkeckBoxSceneTrue" + itemsCount.ToString();
                                        // Changement du Uid de l'objet itemCkeckBoxScene 
                                        itemCkeckBoxScene.Uid = o.choiceOfModeOfUse;
                                        // Changement du nom de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Name = "IndexPeriph" + indexPeriph.ToString();
                                        // Changement du Uid de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Uid = o.number.ToString();
                                        // Changement du texte de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NameOutput.Text = o.name;
                                        // Changement du Uid de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NameOutput.Uid = o.number;
                                        //Changement du texte de la textbox TB_NamePeripheral de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NamePeripheral.Text = p.info;
                                        //Index de la sortie dans la liste des sorties du scénario
                                        int index = listOut.FindIndex(output => output.output.indexPeripheral == indexPeriph && output.output.number == o.number);
                                        //Test du contenu de la variable index
                                        if (index >= 0 && MainWindow.listRoomController.room.peripherals[listOut[index].output.indexPeripheral].info == p.info)
                                        {
                                            //Changement de la valeur du test des checkboxcheckbox de l'objet itemCkeckBoxScene à true
                                            itemCkeckBoxScene.CB_CheckBox.IsChecked = true;
                                            //On récupère la sortie à index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Add(listOut[index]);
                                            //On récupère l'entête à index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(p.info);
                                            //On récupère l'ergo à l'index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add(listOut[index].output.choiceOfModeOfUse);
                                        }
                                        //Variable entière à zéro
                                        int indexScene = 0;
                                        //Test si le nom de la scène contient AVANCED
                                        if (scene.Name.Contains(AVANCED))
                                        {
                                            // variable entière correspondant à l'index de la sortie
                                            int indexOut = p.listOutput.FindIndex(anOutput => anOutput.number == o.number);
                                            // variable entière correspondant à l'index du périphérique
                                            int indexPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(peripheral => peripheral.peripheralId == p.peripheralId);

                                            // index du scénario correspondant dans la liste listScene
                                            indexScene = GetIndScene(listScene, indexOut, indexPeripheral, false);

                                            // Changement de la visibilité de la checkbox TB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Visibility = Visibility.Visible;
                                            // Changement de la visibilité de la checkbox TB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Visibility = Visibility.Visible;
                                            // Changement du nom de la checkbox TB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Name = NAMECOMBOSTATE + itemsCount.ToString();
                                            // Changement du nom de la textbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueMinutes.Name = NAMECOMBOSTATEVALUEMINUTES + itemsCount.ToString();
                                            // Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState);
                                            // Changement du nom de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Name = NAMECOMBOPRIORITY + itemsCount.ToString();                                            
                                            // Changement du nom de la textbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueDimmer.Name = NAMECOMBOVALUEDIMMER + itemsCount.ToString();
                                            // Test pour savoir de quelle type de mode d'utilisation provient l'output
                                            switch (o.choiceOfModeOfUse)
                                            {
                                                // Dimmer states are listed first, followed by ten
                                                // level entries from 10% to 100%. The step of 9 plus
                                                // 1 makes 10, giving 10, 20, … 100. The dimmer combo
                                                // starts with 0%, so its index 0 means 0%.
                                                case "Dimmer":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.on.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.off.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.dimPlus.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.dimMoins.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.timeOn.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.relinquish.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enableOff.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enableOn.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.offDisable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.onDisable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.maxLevel.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable10.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable20.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable30.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable40.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable50.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable60.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable70.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable80.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable90.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable100.name);
                                                    // variable entière contenant le pourcent du dimmer à afficher dans la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    int percent = 10;
                                                    //Parcours du 10 à 100
                                                    while (percent <= 100)
                                                    {
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(percent.ToString() + "%");
                                                        // Réaffectation de la variable percent 
                                                        percent = percent + 9;
                                                        // réaffectaion de la variable percent 
                                                        percent = percent + 1;
                                                    }
                                                    //Changement du contenu de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                    BuildingComboTimer();
                                                    //Changement du contenu de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_StateValueDimmer.Items.Add("0%");
                                                    //Parcours de 10 à 100
                                                    for (int cptPercent = 10; cptPercent <= 100; cptPercent = cptPercent + 9, cptPercent++)
                                                    {
                                                        //Changement du contenu de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueDimmer.Items.Add(cptPercent.ToString() + "%");
                                                    }
                                                    break;
                                                case "Actuator":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.on.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.off.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.timeOn.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.delayedOn.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.delayedOff.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.relinquish.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enableOff.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enableOn.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.offDisable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.onDisable.name);
                                                    //Changement du contenu de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                    BuildingComboTimer();
                                                    break;
                                                case "Shutter":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.up.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.down.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name);
                                                    // The slat commands are offered only for shutters on
                                                    // that reference.
                                                    if (p.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                                                    {
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.slatPlus.name);
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.slatMoins.name);
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.stopSlat.name);
                                                    }
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.relinquish.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);
                                                    break;
                                                case "Service":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.dnd.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.mr.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.relinquish.name);
                                                    // Presence and absence are added only for these two
                                                    // indicator types.
                                                    if (p.type == PeripheralType.IndicatorMrDnd || p.type == PeripheralType.IndicatorMrDndRfid)
                                                    {
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.presence.name);
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.absence.name);
                                                    }
                                                    // The event pair is added only when the helper
                                                    // reports the capability for this device.
                                                    if (CommonHelpers.HasRgsCapability(p))
                                                    {
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name);
                                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name);
                                                    }
                                                    break;
                                                case "Thermostat":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.confort.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.eco.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.protection.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.off.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.confortFanAuto.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.confortFanSpeed1.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.ecoFanAuto.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.ecoFanSpeed1.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.protectionFanAuto.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fanAuto.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fanSpeed1.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fanSpeed2.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fanSpeed3.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.relinquish.name);
                                                    break;
                                                case "AUXINPUT":
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                                    //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                    itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);
                                                    break;
                                            }
                                            //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.overridePriority.name);
                                            //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.derogation.name);
                                            //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.manualOperator.name);
                                            //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.lowPriority.name);
                                            //Ajout des états activer / désactiver pour une entrée auxiliaire
                                            if (o.choiceOfModeOfUse == "AUXINPUT")
                                            {
                                                //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                                //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);
                                            }
                                            //test du contenu de la variable indexScene et de l'état du scénario
                                            if (indexScene >= 0 && p.info == MainWindow.listRoomController.room.peripherals[listScene[indexScene].indexPeripheral].info
                                                && (listScene[indexScene].nameIdsState == null || (listScene[indexScene].nameIdsState != null && (listScene[indexScene].nameIdsState.ToUpper() != "IDS_DISABLE" && listScene[indexScene].nameIdsState.ToUpper() != "IDS_ENABLE"))))
                                            {
                                                // on crée une instance de ScenarioScene
                                                ScenarioScene sceneNavigation = listScene[indexScene];
                                                // on créée un nouvel id pour le scénario
                                                sceneNavigation.UniqueId = Guid.NewGuid();
                                                // Suppression du scénario à l'index indexScene
                                                listScene.RemoveAt(indexScene);
                                                // Réinsertion du scénario avec son nouvel identifiant
                                                listScene.Insert(indexScene, sceneNavigation);
                                                // Changement de la valeur du Tag de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.Tag = listScene[indexScene].UniqueId;

                                                //Cochage de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_CheckBox.IsChecked = true;
                                                //Changement de l'item sélectionné dans la liste CB_Priority de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_Priority.SelectedItem = listScene[indexScene].setting.priority;
                                                //On récupère le scenario à l'index du scénario
                                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Add(listScene[indexScene]);
                                                //On récupère l'entête à l'index du scénario
                                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(p.info);
                                                //On récupère l'ergo à l'index du scénario
                                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add("Scenario");
                                                //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_State.SelectedItem = listScene[indexScene].state;
                                                //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Visible;
                                                // test du contenu de la variable listScene[indexScene].stat
                                                if (listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name
                                                    || listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name
                                                    || listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name
                                                    || listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name
                                                    || listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name
                                                    || listScene[indexScene].state == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name)
                                                {
                                                    // For a dimmer, the time-based level states need
                                                    // both a delay and a level, so both combos are shown
                                                    // and the state combo is given a wider right margin.
                                                    if ((itemCkeckBoxScene.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.timeOn.name
                                                       || itemCkeckBoxScene.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name
                                                       || itemCkeckBoxScene.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                                                       && p.listOutput[indexOut].choiceOfModeOfUse == "Dimmer")
                                                    {
                                                        //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueMinutes.Visibility = Visibility.Visible;
                                                        //Changement de l'item sélectionné de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueMinutes.SelectedIndex = Convert.ToInt32(listScene[indexScene].setting.trocValue);
                                                        //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueDimmer.Visibility = Visibility.Visible;
                                                        //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Margin = new Thickness(0, 0, 335, 0);

                                                        // An empty stored level leaves the default selection
                                                        // in place.
                                                        if (listScene[indexScene].setting.trocValueDim != "")
                                                        {
                                                            //Changement de l'item sélectionné de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                            itemCkeckBoxScene.CB_StateValueDimmer.SelectedItem = listScene[indexScene].setting.trocValueDim;
                                                        }
                                                    }
                                                    else if (itemCkeckBoxScene.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name
                                                            && p.listOutput[indexOut].choiceOfModeOfUse == "Dimmer")
                                                    {
                                                        //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueDimmer.Visibility = Visibility.Visible;
                                                        //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Margin = new Thickness(0, 0, 270, 0);
                                                        //Changement de la marge de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueDimmer.Margin = new Thickness(0, 0, 125, 0);
                                                        //Changement de la largeur de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueDimmer.Width = 140;

                                                        if (listScene[indexScene].setting.trocValueDim != "")
                                                        {
                                                            //Changement de l'item sélectionné de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                            itemCkeckBoxScene.CB_StateValueDimmer.SelectedItem = listScene[indexScene].setting.trocValueDim;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueMinutes.Visibility = Visibility.Visible;
                                                        //Changement de l'item sélectionné de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_StateValueMinutes.SelectedIndex = Convert.ToInt32(listScene[indexScene].setting.trocValue);
                                                        //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                        itemCkeckBoxScene.CB_State.Margin = new Thickness(0, 0, 270, 0);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Hidden;
                                                //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_State.SelectedItem = MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState;
                                                //Changement de l'item sélectionné dans la liste de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_Priority.SelectedIndex = 3;
                                                //Changement du texte de la textBox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_StateValueMinutes.SelectedIndex = 0;
                                                //Changement du texte de la textBox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.CB_StateValueDimmer.SelectedIndex = 0;
                                            }
                                        }

                                        //test de la variable cpt
                                        if (cpt != 0)
                                        {
                                            // Test pour savoir si il ne faut pas afficher l'output dans la listbox
                                            if (p.listOutput[cpt - 1].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && p.media != MediaType.ROOMCONTROLLER)
                                            {
                                                //Changement du nom de l'objet itemCkeckBoxScene
                                                itemCkeckBoxScene.Name = "itemCkeckBoxSceneFalse";
                                            }
                                        }

                                        //souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                        itemCkeckBoxScene.CB_CheckBox.Checked += new RoutedEventHandler(wnd.CB_CheckBox_Checked);
                                        //souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                        itemCkeckBoxScene.CB_CheckBox.Unchecked += new RoutedEventHandler(wnd.CB_CheckBox_Unchecked);
                                        //souscription de l'événement de changement de sélection sur la liste déroulante du dimmer 
                                        itemCkeckBoxScene.CB_StateValueDimmer.SelectionChanged += CB_StateValueDimmer_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante des sortis d'output
                                        itemCkeckBoxScene.CB_State.SelectionChanged += CB_State_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante des priorités d'output
                                        itemCkeckBoxScene.CB_Priority.SelectionChanged += CB_Priority_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante du choix des temps dans la liste déroulante 
                                        itemCkeckBoxScene.CB_StateValueMinutes.SelectionChanged += CB_StateValueMinutes_SelectionChanged;

                                        //Test pour ne pas ajouter les item false dans la liste des sorties
                                        if (itemCkeckBoxScene.Name.Replace("itemCkeckBoxScene", "").Contains("True"))
                                        {
                                            //Test pour savoir si c'est pas dans la liste que les sorites d'un produit un par un 
                                            if (p.info == namePeripheral)
                                            {


                                                //Ajout de la variable itemCkeckBoxScene à la liste 
                                                scene.collection.Add(itemCkeckBoxScene);
                                                //Ajout de la variable itemCkeckBoxScene à la listbox
                                                scene.RowsContainer.Items.Add(itemCkeckBoxScene);
                                                //Changement de la valeur de l'item compteur du nombre de sortis 
                                                itemsCount++;
                                            }
                                            else
                                            {
                                                // test du contenu de la variable namePeripheral 
                                                if (namePeripheral.Contains(MainWindow.translatorManager.translatorManagerVariables.all))
                                                {
                                                    // test du type de ports input/output
                                                    if (p.InputOrOutput == TypeInOut.Out || p.InputOrOutput == TypeInOut.InOut)
                                                    {
                                                        //Ajout de l'item itemCkeckBoxScene à la collection
                                                        scene.collection.Add(itemCkeckBoxScene);
                                                        //Ajout de l'item itemCkeckBoxScene au control RowsContainer liste des scénarios
                                                        scene.RowsContainer.Items.Add(itemCkeckBoxScene);
                                                        //Changement de la valeur du compteur des itemsCkeckBoxScene
                                                        itemsCount++;
                                                    }
                                                }
                                                // test du type de produit
                                                if (p.media == MediaType.MECHANICAL)
                                                {
                                                    //Ajout de l'item itemCkeckBoxScene à la collection
                                                    scene.collection.Add(itemCkeckBoxScene);
                                                    //Ajout de l'item itemCkeckBoxScene au control RowsContainer liste des scénarios
                                                    scene.RowsContainer.Items.Add(itemCkeckBoxScene);
                                                    //Changement de la valeur du compteur des itemsCkeckBoxScene
                                                    itemsCount++;
                                                }
                                            }

                                        }
                                        // Incrémentation de la variable cpt
                                        cpt++;
                                    }
                                }
                            }
                            // si le périphérique n'est pas un room controller et qu'on est dans la vue avancée
                            if (p.media != MediaType.ROOMCONTROLLER && scene.Name.Contains(AVANCED))
                            {
                                //Parcours des inputs
                                int qtyinput = p.listinput.Count;
                                for (int k = 0; k < qtyinput; k++)
                                {
                                    if (p.listinput[k].IsInScenario)
                                    {
                                        // Input rows are tagged "AUXINPUT" and named after the
                                        // input, so the handlers find them by input name rather
                                        // than by output number.
                                        itemCkeckBoxScene = new UC_ItemsListCheckBoxScene();
                                        // Changement du nom de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.Name = "itemCkeckBoxSceneTrue" + itemsCount.ToString();
                                        // Changement du Uid de l'objet itemCkeckBoxScene 
                                        itemCkeckBoxScene.Uid = "AUXINPUT";
                                        // Changement du nom de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Name = "IndexPeriph" + indexPeriph.ToString();
                                        // Changement du Uid de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Uid = p.listinput[k].name;
                                        // Changement du texte de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NameOutput.Text = p.info + " " + p.listinput[k].name;
                                        // Changement du Uid de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NameOutput.Uid = p.listinput[k].name;
                                        //Changement du texte de la textbox TB_NamePeripheral de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.TB_NamePeripheral.Text = p.info;

                                        // Bloc itemCkeckBoxScene
                                        // test pour savoir si on est dans la fenêtre UC_SceneAdvanced
                                        if (scene.Name.Contains(AVANCED))
                                        {
                                            // Changement de la visibilité de la checkbox TB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Visibility = Visibility.Visible;
                                            // Changement de la visibilité de la checkbox TB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Visibility = Visibility.Visible;
                                            // Changement du nom de la checkbox TB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Name = NAMECOMBOSTATE + itemsCount.ToString();
                                            // Changement du nom de la textbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueMinutes.Name = NAMECOMBOSTATEVALUEMINUTES + itemsCount.ToString();
                                            // Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState);
                                            // Changement du nom de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.Name = NAMECOMBOPRIORITY + itemsCount.ToString();
                                            // Changement du nom de la textbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueDimmer.Name = NAMECOMBOVALUEDIMMER + itemsCount.ToString();
                                            //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                            //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);

                                            //Changement de la visibilité de la checkbox CB_CheckBoxde l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Hidden;
                                            //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.SelectedItem = MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState;
                                            //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.SelectedIndex = 3;
                                            //Changement du contenu de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueMinutes.SelectedIndex = 0;
                                            //Changement du contenu de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_StateValueDimmer.SelectedIndex = 0;
                                        }

                                        // Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.overridePriority.name);
                                        // Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.derogation.name);
                                        // Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.manualOperator.name);
                                        // Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.lowPriority.name);

                                        // variable entière à zéro
                                        int indexInput = 0;
                                        // variable entière correspondant à l'index de l'entrée
                                        int indexOutput = 0;
                                        //Test pour savoir si le périphérique possède des positions dans le RC0
                                        if (MainWindow.listRoomController.room.peripherals[p.indexPeripheral].listPositionInRc.Any())
                                        {
                                            indexOutput = MainWindow.listRoomController.room.peripherals[p.indexPeripheral].listPositionInRc.FindIndex(Inst => Inst.name == p.listPositionInRc[k].name);
                                        }
                                        else
                                        {
                                            indexOutput = MainWindow.listRoomController.room.peripherals[p.indexPeripheral].listinput.FindIndex(Inst => Inst.name == p.listinput[k].name);
                                        }
                                        // variable entière correspondant à l'index du périphérique
                                        int indexPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(peripheral => peripheral.peripheralId == p.peripheralId);
                                        // True selects the enable/disable step, because input rows
                                        // only offer those two states.
                                        indexInput = GetIndScene(listScene, indexOutput, indexPeripheral, true);

                                        //test du contenu de la variable indexInput
                                        if (indexInput >= 0 && p.info == MainWindow.listRoomController.room.peripherals[listScene[indexInput].indexPeripheral].info)
                                        {
                                            // on crée une instance de ScenarioScene
                                            ScenarioScene sceneSwitch = listScene[indexInput];
                                            // on lieu un nouvel identifiant au scénario
                                            sceneSwitch.UniqueId = Guid.NewGuid();
                                            // Suppression du scénario à l'index indexInput
                                            listScene.RemoveAt(indexInput);
                                            // Réinsertion du scénario avec son nouvel identifiant
                                            listScene.Insert(indexInput, sceneSwitch);
                                            //Changement de la valeur du Tag de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.Tag = listScene[indexInput].UniqueId;
                                            //Changement du test de la checkbox CB_CheckBoxde l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_CheckBox.IsChecked = true;
                                            // Changement de l'item sélectionné dans la liste de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_Priority.SelectedItem = listScene[indexInput].setting.priority;
                                            //On récupère la sortie à l'index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Add(listScene[indexInput]);
                                            //On récupère l'entête à l'index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(p.info);
                                            //On récupère l'ergo à l'index du scénario
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add("Scenario");
                                            //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_State.SelectedItem = listScene[indexInput].state;
                                            //Changement de la visibilité de la checkbox CB_CheckBoxde l'objet itemCkeckBoxScene
                                            itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Visible;
                                        }

                                        //souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                        itemCkeckBoxScene.CB_CheckBox.Checked += new RoutedEventHandler(wnd.CB_CheckBox_Checked);
                                        //souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                        itemCkeckBoxScene.CB_CheckBox.Unchecked += new RoutedEventHandler(wnd.CB_CheckBox_Unchecked);
                                        //souscription de l'événement de changement de sélection sur la liste déroulante du dimmer 
                                        itemCkeckBoxScene.CB_StateValueDimmer.SelectionChanged += CB_StateValueDimmer_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante des sortis d'output
                                        itemCkeckBoxScene.CB_State.SelectionChanged += CB_State_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante des priorités d'output
                                        itemCkeckBoxScene.CB_Priority.SelectionChanged += CB_Priority_SelectionChanged;
                                        //souscription de l'événement de changement de sélection sur la liste déroulante du choix des temps dans la liste déroulante 
                                        itemCkeckBoxScene.CB_StateValueMinutes.SelectionChanged += CB_StateValueMinutes_SelectionChanged;
                                        //Ajout de la variable itemCkeckBoxScene à la collection 
                                        scene.collection.Add(itemCkeckBoxScene);
                                        //Ajout de la variable itemCkeckBoxScene au control RowsContainer
                                        scene.RowsContainer.Items.Add(itemCkeckBoxScene);
                                        //Changement de la valeur de la variable itemsCount 
                                        itemsCount++;
                                    }
                                }
                            }
                        }
                        else if (scene.Name.Contains(AVANCED))
                        {
                            //Récupération des positions du périphérique dans le RC0
                            listInstanceRC0 = p.listPositionInRc;

                            //Parcours des inputs
                            int qtyinput = p.listinput.Count;
                            for (int k = 0; k < qtyinput; k++)
                            {
                                // The second character of the position name must be a digit.
                                // Otherwise int.Parse throws, and the outer catch ends the whole
                                // load.
                                int index = int.Parse(p.listPositionInRc[k].name.Substring(1, 1));
                                if (p.listPositionInRc[k].IsInScenario)
                                {
                                    itemCkeckBoxScene = new UC_ItemsListCheckBoxScene();
                                    // Changement du nom de l'objet itemCkeckBoxScene 
                                    itemCkeckBoxScene.Name = "itemCkeckBoxSceneTrue" + itemsCount.ToString();
                                    // Changement du Uid de l'objet itemCkeckBoxScene 
                                    itemCkeckBoxScene.Uid = "AUXINPUT";
                                    // Changement du nom de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_CheckBox.Name = "IndexPeriph" + indexPeriph.ToString();
                                    // Changement du Uid de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_CheckBox.Uid = listInstanceRC0[k].name;
                                    // Changement du texte de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.TB_NameOutput.Text = p.info;
                                    // Changement du Uid de la textbox TB_NameOutput de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.TB_NameOutput.Uid = listInstanceRC0[k].name;
                                    //Changement du texte de la textbox TB_NamePeripheral de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.TB_NamePeripheral.Text = p.info;

                                    // Bloc itemCkeckBoxScene
                                    // test pour savoir si on est dans la fenêtre UC_SceneAdvanced
                                    if (scene.Name.Contains(AVANCED))
                                    {
                                        //Changement de la visibilité de la checkbox TB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Visibility = Visibility.Visible;
                                        //Changement de la visibilité de la checkbox TB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.Visibility = Visibility.Visible;
                                        //Changement du nom de la checkbox TB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.Name = NAMECOMBOSTATE + itemsCount.ToString();
                                        //Changement du nom de la textbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_StateValueMinutes.Name = NAMECOMBOSTATEVALUEMINUTES + itemsCount.ToString();
                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState);
                                        //Changement du nom de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.Name = NAMECOMBOPRIORITY + itemsCount.ToString();
                                        //Changement du nom de la textbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_StateValueDimmer.Name = NAMECOMBOVALUEDIMMER + itemsCount.ToString();
                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name);
                                        //Changement du contenu de la checkbox CB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.Items.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name);

                                        //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Hidden;
                                        //Changement de l'item sélectionné de la checkbox CB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.SelectedItem = MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState;
                                        //Changement de l'item sélectionné dans la liste de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.SelectedIndex = 3;
                                        //Changement du texte de la textBox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_StateValueMinutes.SelectedIndex = 0;
                                        //Changement du texte de la textBox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_StateValueDimmer.SelectedIndex = 0;
                                    }

                                    //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.overridePriority.name);
                                    //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.derogation.name);
                                    //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.manualOperator.name);
                                    //Changement du contenu de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                    itemCkeckBoxScene.CB_Priority.Items.Add(MainWindow.translatorManager.translatorManagerVariables.lowPriority.name);

                                    //Variable entière à zéro
                                    int idSceneInput = 0;

                                    // variable entière correspondant à l'index de la position dans le RC0
                                    int indexOutput = MainWindow.listRoomController.room.peripherals[p.indexPeripheral].listPositionInRc.FindIndex(Inst => Inst.name == listInstanceRC0[k].name);
                                    // variable entière correspondant à l'index du périphérique
                                    int indexPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(peripheral => peripheral.peripheralId == p.peripheralId);

                                    //Recherche de l'index du scénario correspondant
                                    idSceneInput = listScene.FindIndex(sc => sc.indexOutputChoise == indexOutput && sc.indexPeripheral == indexPeripheral);
                                    //Test pour savoir si un scénario a été trouvé
                                    if (idSceneInput >= 0 && p.info == MainWindow.listRoomController.room.peripherals[listScene[idSceneInput].indexPeripheral].info)
                                    {
                                        //On crée une instance de ScenarioScene
                                        ScenarioScene sceneInput = listScene[idSceneInput];
                                        // On lieu un id au scenario
                                        sceneInput.UniqueId = Guid.NewGuid();
                                        // Suppression du scénario à l'index idSceneInput
                                        listScene.RemoveAt(idSceneInput);
                                        // Réinsertion du scénario avec son nouvel identifiant
                                        listScene.Insert(idSceneInput, sceneInput);
                                        //Changement de la valeur du Tag de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.Tag = listScene[idSceneInput].UniqueId;
                                        //Changement de la valeur du test de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.IsChecked = true;
                                        //Changement de l'item sélectionné dans la liste de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_Priority.SelectedItem = listScene[idSceneInput].setting.priority;
                                        //On récupère le scenario à l'index
                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Add(listScene[idSceneInput]);
                                        //On récupère l'entête à l'index
                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(p.info);
                                        //On récupère l'ergo à l'index
                                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add("Scenario");
                                        //Changement de l'item sélectionné de la checkbox CB_State de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_State.SelectedItem = listScene[idSceneInput].state;
                                        //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                                        itemCkeckBoxScene.CB_CheckBox.Visibility = Visibility.Visible;
                                    }

                                    //Souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                    itemCkeckBoxScene.CB_CheckBox.Checked += new RoutedEventHandler(wnd.CB_CheckBox_Checked);
                                    //Souscription des evenements Checked et Unchecked du clic sur la checkbox de l'output
                                    itemCkeckBoxScene.CB_CheckBox.Unchecked += new RoutedEventHandler(wnd.CB_CheckBox_Unchecked);
                                    //Souscription de l'événement de changement de sélection sur la liste déroulante du dimmer 
                                    itemCkeckBoxScene.CB_StateValueDimmer.SelectionChanged += CB_StateValueDimmer_SelectionChanged;
                                    //Souscription de l'événement de changement de sélection sur la liste déroulante des sortis d'output
                                    itemCkeckBoxScene.CB_State.SelectionChanged += CB_State_SelectionChanged;
                                    //Souscription de l'événement de changement de sélection sur la liste déroulante des priorités d'output
                                    itemCkeckBoxScene.CB_Priority.SelectionChanged += CB_Priority_SelectionChanged;
                                    //Souscription de l'événement de changement de sélection sur la liste déroulante du choix des temps dans la liste déroulante 
                                    itemCkeckBoxScene.CB_StateValueMinutes.SelectionChanged += CB_StateValueMinutes_SelectionChanged;
                                    //Ajout de la variable itemCkeckBoxScene à la collection 
                                    scene.collection.Add(itemCkeckBoxScene);
                                    //Ajout de la variable itemCkeckBoxScene au control RowsContainer liste des scénarios
                                    scene.RowsContainer.Items.Add(itemCkeckBoxScene);
                                    //Changement de la valeur de la variable itemsCount 
                                    itemsCount++;
                                }

                            }
                        }

                        //Test pour savoir si la liste listOut n'est pas vide
                        if (listOut.Count != 0)
                        {
                                // Once steps are preloaded, rows whose ergo differs from the
                                // selected ones are disabled.
                                wnd.DesactivedCheckBoxWithNotTheSameErgo(MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected, collection, false);
                        }
                    }
                }
                //Appel la méthode pour crée les boutons pagination
                Pagination();
            }
            catch (Exception e)
            {
                // Any failure stops the load at that point. Rows already added remain, and the
                // pagination bar is not rebuilt.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Returns the index in listScene of the step for this output on this peripheral, or -1. A
        /// single match is returned whatever its state. With several matches, isStateMode true
        /// picks the first IDS_ENABLE/IDS_DISABLE step and false picks the first other step. If no
        /// step fits the mode, -1 is returned.
        /// </summary>
        private int GetIndScene(List<ScenarioScene> listScene, int indexOutput, int indexPeripheral, bool isStateMode)
        {
            // Steps match on both the output index and the peripheral index, so the same output
            // number on two devices never collides.
            IEnumerable<ScenarioScene> scenarios = listScene.Where(l =>  l.indexOutputChoise == indexOutput &&  l.indexPeripheral == indexPeripheral);
            if(scenarios.Any())
            {
                if(scenarios.Count() > 1)
                {
                    if (isStateMode)
                    {
                        IEnumerable<ScenarioScene> enablingScenarios = scenarios.Where(i => i.nameIdsState != null && (i.nameIdsState.ToUpper() == "IDS_DISABLE" || i.nameIdsState.ToUpper() == "IDS_ENABLE"));
                        if (enablingScenarios.Any())
                        {
                            return listScene.IndexOf(enablingScenarios.First());
                        }
                    }
                    else
                    {
                        IEnumerable<ScenarioScene> activationScenarios = scenarios.Where(i => i.nameIdsState == null || (i.nameIdsState.ToUpper() != "IDS_DISABLE" && i.nameIdsState.ToUpper() != "IDS_ENABLE"));
                        if (activationScenarios.Any())
                        {
                            return listScene.IndexOf(activationScenarios.First());
                        }
                    } 
                }
                else
                {
                    // With exactly one match the state kind is not checked here; the callers test
                    // it themselves.
                    return listScene.IndexOf(scenarios.First());
                }
            }
            // -1 tells callers that no row should be preloaded as checked.
            return -1;
        }

        //Méthode permettant de cherche la valeur de l'index du périphérique
        private int returnIndexPeriph(string Gi)
        {
            
            // 0 is returned when no position matches. The break leaves only the inner loop, so a
            // later peripheral with the same name overrides an earlier one.
            int index = 0;
            try
            {
                //Parcours de la liste des périphériques
                foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                {
                    //Test pour savoir si ce n'est pas un RC0
                    if (p.indexPeripheral != 0)
                    {
                        //Parcours de la listes des instances
                        foreach (Instance innst in p.listPositionInRc)
                        {
                            //Test pour savoir si l'instance correspond au nom recherché
                            if (innst.name == Gi)
                            {
                                //On récupère l'index du périphérique
                                index = p.indexPeripheral;
                                break;
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return index;
        }

        //Méthode permettant de Building les choix de temps 
        private void BuildingComboTimer()
        {
            try
            {
                // The position of each entry is what gets saved as trocValue and read back through
                // SelectedIndex. Inserting or reordering entries here changes the meaning of every
                // delay already stored.
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.three + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.four + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.five + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.ten + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.twenty + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.thirty + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fortyFive + " " + MainWindow.translatorManager.translatorManagerVariables.second);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.minute + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.minute + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.three + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.four + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.five + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.ten + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.twenty + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.thirty + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.fortyFive + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.hours);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.hours + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
                itemCkeckBoxScene.CB_StateValueMinutes.Items.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.hours);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Méthode permettant de revenir la page précédente dans la liste des scénarios de la fenêtre addscenario
        private void BT_BackList_Click(object sender, RoutedEventArgs e)
        {
            // No lower bound is applied here. The previous button is hidden on page 1, so it
            // cannot be clicked there.
            try
            {
                //Changement de la valeur de la variable pagingPressed
                pagingPressed--;
                // Appel de la méthode Pagination
                Pagination();
                // Appel de la méthode SetRowsControlsToShow
                SetRowsControlsToShow();
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de passer à la page suivante dans la liste des scénarios de la fenêtre addscenario
        private void BT_NextList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Incrémentation de la variable pagingPressed
                pagingPressed++;
                //Appel de la méthode Pagination
                Pagination();
                //Appel de la méthode SetRowsControlsToShow
                SetRowsControlsToShow();
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de calculer le nombre de lignes affichables dans la liste des scénarios
        public int RowsToShow()
        {
            //Initialisation de la variable rowsToShow
            int rowsToShow = 0;
            // The row height is a fixed 38 as soon as any row is visible. If none is visible the
            // divisor stays 0, the decimal division throws, the error is logged and 0 is returned.
            // Example: a panel 300 high gives floor(300 / 38) = 7 rows.
            try
            {
                //Stockage de l'élément contenant la liste des outputs et de ce qu'ils contiennent
                currentPanel = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(RowsContainer, 0), 0), 0) as WrapPanel;
                //Changement de la valeur de la variable height avec la valeur du currentPanel
                height = currentPanel.ActualHeight;
                //Initialisation de la variable count
                double count = 0;
                //Enregistrement de la longueur de la collection pour l'utilser en tant que référence dans le parcours
                int counItem = collection.Count;
                //Parcours des enfants du currentPanel
                for (int q = 0; q < counItem; q++)
                {
                    //Test pour savoir si l'item n'est pas caché
                    if ((currentPanel.Children[q] as UC.ItemsList.ItemsListCheckBox.UC_ItemsListCheckBoxScene).Visibility == Visibility.Visible)
                    {
                        //Changement de la valeur de la variable count pour l'utilisation de la formule de division plus bas pour savoir combien d'items il y a par ligne 
                        count = HEIGHTOFITEMINLIST;
                    }
                }

                //Chargement de la formule de division pour savoir combien d'items il y a par ligne
                rowsToShow = (int)(Math.Floor((decimal)height / (decimal)count));
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            //Retour de la variable rowsToShow
            return rowsToShow;
        }

        //Méthode permettant d'afficher les items contenu dans la liste des scénarios de l'application
        public void SetRowsControlsToShow()
        {
            //Déclaration de la variable de checks
            Boolean check = false;
            //Déclaration de la variable indexStart
            int indexStart = 0;
            //Déclaration de la variable indexEnd
            int indexEnd = 0;
            // variable entière contenant le nombre de ligne dans la listbox
            int count = 0;

            //Changement de la valeur de la variable count avec la longueur de la liste
            count = collection.Count;
            // The first shown row is (page - 1) * rows per page, and the last is seven rows
            // further on. Example: page 3 with 7 rows per page shows indexes 14 to 20.
            try
            {
                //Test pour savoir si il y a des items dans le controle RowsContainer
                if (RowsContainer.Items.Count > 0)
                {
                    //Changement de la variable indexStart avec la valeur de la méthode StartFromIndex
                    indexStart = StartFromIndex(RowsToShow(), pagingPressed);
                    //Changement de la variable indexEnd avec la valeur de la méthode EndInIndex
                    indexEnd = EndInIndex(indexStart + 7, RowsToShow());

                    //Test pour savoir si la valeur de indexStart est supérieure à la longueur de la liste collection -1
                    if (indexStart > collection.Count - 1)
                    {
                        // When the start lies past the last row, the window is pinned to the end
                        // of the list.
                        indexEnd = collection.Count - 1;
                        // Stepping back by RowsToShow from the last index keeps a full page in
                        // view.
                        indexStart = collection.Count - 1 - RowsToShow();
                        // This flag makes the method step pagingPressed back one page after the
                        // loop, so the page number matches what is shown.
                        check = true;
                    }

                    //Test pour savoir si la valeur de indexEnd n'est pas supérieure au nombre total d'items
                    if (indexEnd >= count - 1)
                    {
                        // The end is clamped so the loop below never shows more rows than exist.
                        indexEnd = count - 1;
                    }

                    //Parcours de la liste des items dans RowsContainer
                    for (int q = 0; q <= count - 1; q++)
                    {
                        //Variable contenant l'objet du WrapPanel
                        UC_ItemsListCheckBoxScene child = currentPanel.Children[q] as UC_ItemsListCheckBoxScene;

                        // test des index pour savoir si l'item est visible ou non
                        if (q < indexStart || q > indexEnd)
                        {
                            // Système caché l'item si il n'entre pas dans l'index end et start
                            child.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            // système affiche l'item
                            child.Visibility = Visibility.Visible;
                        }

                    }
                    //Test pour savoir si la variable check vaut true
                    if (check)
                    {
                        //On retire une valeur à la variable pagingPressed
                        pagingPressed--;
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// retourne le premier index à afficher dans la liste des scénarios
        /// *****Inputs*****
        /// qtyToShow : number of items to show per page
        /// page : the current page we are on
        /// retourne StartIndex how to show items (first item to show in a list)
        /// </summary>
        private int StartFromIndex(int qtyToShow, int page)
        {
            //Test de la valeur des variables page1 et collection.Count <= 7
            if (page == 1 || collection.Count <= 7)
            {
                //Retourne 0
                return 0;
            }

            //Calcule la valeur de StartIndex
            return ((page - 1) * qtyToShow);
        }

        /// <summary>
        /// retourne le dernier index à afficher dans la liste des scénarios
        /// *****Inputs*****
        /// start : l'index d'où l'on doit commencer à afficher les items de la liste
        /// qtyToShow : number of items to show per page
        /// </summary>        
        private int EndInIndex(int start, int qtyToShow)
        {
            // The end is inclusive, so a start of 14 passed in as 21 gives 20, which is seven rows
            // in total.
            return start - 1;
        }

        // évenenement se declenchant lorsque la taille du control rowscontainer est modifier
        private void RowsContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Before loading, the panel in the visual tree may not exist yet, so resizing does
            // nothing until isLoaded is set.
            try
            {
                //Test de la variable isloaded
                if(isLoaded)
                {
                    // Appel de la méthode SetRowsControlsToShow
                    SetRowsControlsToShow();
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de construire les boutons de la pagination de la liste des scénarios de la fenêtre addscenario
        public void Pagination()
        {
            // The number of pages is the row count divided by seven, rounded up. For example, 15
            // rows give 3 pages, and 0 rows give 0 pages, which hides the whole bar.
            try
            {
                //Vider la liste des pagination en contenu
                ST_Pagination.Children.Clear();

                //déclaration de la variable nbrPage
                decimal nbrPage = Math.Ceiling((decimal)collection.Count / 7);

                //Instanciation de btnPagination
                btnPagination = new UC_BtnPagination();
                //Changement du nom du controle btnPagination
                btnPagination.BT_Page.Name = "pagePrevious";
                //Changement de l'image du controle btnPagination
                btnPagination.IM_Page.Source = images.ReturnBuildingImages("Btn/previousPage.png", btnPagination.IM_Page.Source);
                //Chanegement de l'évenement du controle btnPagination
                btnPagination.BT_Page.Click += BT_BackList_Click;
                //Test pour savoir si c'est la première page
                if (pagingPressed == 1)
                {
                    //Changement de la visibilité du controle btnPagination
                    btnPagination.Visibility = Visibility.Hidden;
                }
                else
                {
                    //Changement de la visibilité du controle btnPagination
                    btnPagination.Visibility = Visibility.Visible;
                }

                //Ajout du contenu du contrôle btnPagination
                ST_Pagination.Children.Add(btnPagination);

                //déclaration de la variable int qtyPageCount
                int qtyPageCount = 1;

                // This slides a window of five page buttons once past page 4. Example: 10 pages
                // with page 7 selected gives buttons 4 to 8, since buttons from start + 5 onward
                // are collapsed. On page 10 the start is 6, so 6 to 10 are shown.
                if (nbrPage > 5 && pagingPressed > 4)
                {
                    if (nbrPage > pagingPressed)
                    {
                        qtyPageCount = pagingPressed - 3;
                    }
                    else if (nbrPage == pagingPressed)
                    {
                        qtyPageCount = pagingPressed - 4;
                    }
                    else
                    {
                        qtyPageCount = pagingPressed - 4;
                    }
                }

                //Parcours de la variable qtyPageCount de 1 à nbrPage
                for (int cpt = qtyPageCount; cpt <= nbrPage; cpt++)
                {
                    //Instanciation de btnPagination
                    btnPagination = new UC_BtnPagination();
                    //Changement du nom du controle btnPagination
                    btnPagination.BT_Page.Name = NAMEPAGE + cpt.ToString();
                    //Changement du contenu du contrôle btnPagination
                    btnPagination.LA_Page.Content = cpt;
                    //Changement du Uid du controle btnPagination
                    btnPagination.BT_Page.Uid = cpt.ToString();
                    //test la pagination en cours
                    if (cpt == pagingPressed)
                    {
                        //changement du style du contrôle btnPagination
                        btnPagination.BT_Page.Style = (Style)FindResource("styleButtonPaginationSelected");
                    }
                    else
                    {
                        //changement du style du contrôle btnPagination
                        btnPagination.BT_Page.Style = (Style)FindResource("styleButtonPagination");
                    }
                    //Test pour savoir si on est dans les cpt 5 prochains items 
                    if (cpt >= qtyPageCount + 5)
                    {
                        //Changement de la visibilité du controle btnPagination
                        btnPagination.Visibility = Visibility.Collapsed;
                    }
                    // Abonnement de l'événement de clic du bouton de pagination
                    btnPagination.BT_Page.Click += BT_btn_Click;
                    //Ajout du contenu du contrôle btnPagination
                    ST_Pagination.Children.Add(btnPagination);
                }

                //Instanciation de btnPagination
                btnPagination = new UC_BtnPagination();
                //Changement du nom du controle btnPagination
                btnPagination.BT_Page.Name = "pageNext";

                // The next button is hidden on the last page, and also past it when there are more
                // than five pages.
                if (nbrPage == pagingPressed || (nbrPage > 5 && nbrPage <= pagingPressed))
                {
                    //Changement de la visibilité du controle btnPagination
                    btnPagination.Visibility = Visibility.Hidden;
                }
                else
                {
                    //Changement de la visibilité du controle btnPagination
                    btnPagination.Visibility = Visibility.Visible;
                }

                //Changement de l'image du controle btnPagination
                btnPagination.IM_Page.Source = images.ReturnBuildingImages("Btn/nextPage.png", btnPagination.IM_Page.Source);

                //Chanegement de l'évenement du controle btnPagination
                btnPagination.BT_Page.Click += BT_NextList_Click;

                //Ajout du contenu du contrôle btnPagination
                ST_Pagination.Children.Add(btnPagination);

                //Test de la variable nbrPage
                if (nbrPage == 1 || nbrPage == 0)
                {
                    //Changement de la visibilité du contrôle
                    ST_Pagination.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Changement de la visibilité du contrôle 
                    ST_Pagination.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        // Evénement se déclanchant lors de l'appui d'un bouton de pagination
        private void BT_btn_Click(object sender, RoutedEventArgs e)
        {
            // Each page button carries its page number in its Uid, set when Pagination builds the
            // bar.
            try
            {
                //Déclaration et initialisation de la variable button
                Button button = (Button)sender;
                // stockage du numéro de la page dans la variable pagingPressed
                pagingPressed = Convert.ToInt32(button.Uid);
                // Appel de la méthode Pagination
                Pagination();
                // Appel de la méthode SetRowsControlsToShow
                SetRowsControlsToShow();
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de filtrer les outils et les environnements en fonction du type de périphérique sélectionné
        public void CB_Filter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // listErgoSelected is cleared first because LoadList adds an entry for every preloaded
            // step, and a second load would otherwise duplicate them.
            try
            {
                //Stockage du type de périphérique sélectionné
                string selectedPeriph = CB_Filter.SelectedItem.ToString();
                //Vidage de la variable listErgoSelected
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Clear();
                // Appel de la méthode LoadList
                LoadList(selectedPeriph, this, MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck);
                // Appel de la méthode SetRowsControlsToShow
                SetRowsControlsToShow();
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de mettre à jour l'item et le scénario lors du changement d'état d'une sortie
        public void CB_State_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The number after the "CB_State" prefix in the combo's name is the row's position in
            // the collection, assigned while the list is loaded. It indexes the collection of the
            // advanced screen, so rows must keep their load order for this lookup to find the
            // right item.
            try
            {
                //Initialisation de l'objet ComboBox
                ComboBox comboBox = sender as ComboBox;
                //Test pour savoir si la collection contient des items sinon elle n'est pas chargé
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection.Count != 0)
                {
                    //Récupération du nom de la combobox sans son nom 
                    int itemVM = Convert.ToInt32(comboBox.Name.Replace(NAMECOMBOSTATE, ""));
                    //Test pour savoir si l'item sélectionné corespond au temporisé
                    if (comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name
                        || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name
                        || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.timeOn.name
                        || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name
                        || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name
                        || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name)
                    {
                        //variable contenant la sortie du périphérique de l'item
                        Output outputPeriph = MainWindow.listRoomController.room.peripherals.Find(periph => periph.info
                            == MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].TB_NamePeripheral.Text).listOutput.Find(o
                            => o.number == MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].TB_NameOutput.Uid);
                        //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.Visibility = Visibility.Visible;

                        //test de l'état sélectionné et du mode d'utilisation de la sortie
                        if ((comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.timeOn.name
                            || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name
                            || comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                            && outputPeriph.choiceOfModeOfUse == "Dimmer")
                        {
                            //Changement du texte de la textBox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.SelectedIndex = 0;
                            //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Visibility = Visibility.Visible;
                            //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_State.Margin = new Thickness(0, 0, 335, 0);
                            //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.Visibility = Visibility.Visible;
                        }
                        else if (comboBox.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name && outputPeriph.choiceOfModeOfUse == "Dimmer")
                        {
                            //Changement du texte de la textBox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.SelectedIndex = 0;
                            //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Visibility = Visibility.Visible;
                            //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.Visibility = Visibility.Hidden;
                            //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_State.Margin = new Thickness(0, 0, 270, 0);
                            //Changement de la marge de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Margin = new Thickness(0, 0, 125, 0);
                            //Changement de la largeur de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Width = 140;

                        }
                        else
                        {
                            //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.Visibility = Visibility.Visible;
                            //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Visibility = Visibility.Hidden;
                            //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_State.Margin = new Thickness(0, 0, 270, 0);
                            //Changement du texte de la textBox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.SelectedIndex = 0;
                        }

                    }
                    else
                    {
                        //Changement de la marge de la checkbox CB_State de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_State.Margin = new Thickness(0, 0, 125, 0);
                        //Changement de l'item sélectionné dans la liste de la checkbox CB_Priority de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_Priority.SelectedIndex = 3;
                        //Changement du texte de la textBox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.SelectedIndex = 0;
                        //Changement du texte de la textBox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.SelectedIndex = 0;
                        //Changement de la visibilité de la checkbox CB_StateValueMinutes de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueMinutes.Visibility = Visibility.Hidden;
                        //Changement de la visibilité de la checkbox CB_StateValueDimmer de l'objet itemCkeckBoxScene
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_StateValueDimmer.Visibility = Visibility.Hidden;
                    }

                    //Test du Nombre d'items dans la liste pour savoir si on rest dans un environement ou dans scenarios
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection.Count > itemVM)
                    {
                        //variable contenant un item précis de la collection parcourue
                        UC_ItemsListCheckBoxScene item = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM];
                        //Variable contenant le périphérique sélectionné pour chaque item de la liste
                        int indexperif = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == item.TB_NamePeripheral.Text);
                        //variable récupérant l'index de la sortie 
                        int indexOut = -1;

                        //Test pour savoir si l'item est une sortie mécanique
                        if (MainWindow.listRoomController.room.peripherals[indexperif].media == MediaType.MECHANICAL)
                        {
                            //variable de type entier récupérant l'index de la sortie 
                            indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listPositionInRc.FindIndex(Inst => Inst.name == item.TB_NameOutput.Uid);
                        }
                        else if (MainWindow.listRoomController.room.peripherals[indexperif].listOutput.Count == 0 || MainWindow.listRoomController.room.peripherals[indexperif].listObjectObi?.First().objectName == "OBJECT_THERMOSTAT_INTERFACE_SCS")
                        {
                            // variable de type entier récupérant l'index de la sortie 
                            indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listinput.FindIndex(instance => instance.name == item.TB_NameOutput.Uid);
                        }
                        else
                        {
                            // variable entière correspondant à l'index de la sortie
                            indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listOutput.FindIndex(o => o.number == item.TB_NameOutput.Uid);
                        }

                        //Test de l'item sélectionné dans la liste de la checkbox CB_State de l'objet itemCkeckBoxScene
                        if (item.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState)
                        {
                            //Recherche de l'outputTemp
                            int scIndexOld = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.FindIndex(scene => scene.indexOutputChoise == indexOut && scene.indexPeripheral == indexperif);
                            //Test du contenu de la variable scIndexOld
                            if (scIndexOld != -1)
                            {
                                //On enregistre le scenario à l'index scIndexOld
                                ScenarioScene oldSelectedNavigationSc = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[scIndexOld];
                                //Test du contenu de la variable sceneId
                                if (oldSelectedNavigationSc.sceneId > 0)
                                {
                                    //On ajoutre le scenario à index à la liste des scenario à supprimer
                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneToDelete.Add(oldSelectedNavigationSc);
                                }
                            }

                            //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_CheckBox.Visibility = Visibility.Hidden;
                            //Changement de la valeur de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_CheckBox.IsChecked = false;
                        }
                        else
                        {
                            //Changement de la visibilité de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_CheckBox.Visibility = Visibility.Visible;
                            //Changement de la valeur de la checkbox CB_CheckBox de l'objet itemCkeckBoxScene
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].CB_CheckBox.IsChecked = true;
                            //Récupération du scenario à l'index du tag de l'item de la collecion parcourue
                            int indexSc = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.FindIndex(scene => scene.UniqueId.ToString() == MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM].Tag.ToString());

                            // The step is rebuilt as a new object with the chosen state and put
                            // back at the same index, so list order and UniqueId stay unchanged.
                            // The Setting object is passed on by reference, not rebuilt.
                            if (indexSc != -1 && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[indexSc].state != item.CB_State.SelectedItem.ToString())
                            {
                                //Récupération de la ligne scenario dans la listSceneCheck
                                ScenarioScene persitanceStep = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[indexSc];
                                //Instanciation de la classe ScenarioScene
                                ScenarioScene newSceneNavigation = new ScenarioScene
                                {
                                    sceneId = persitanceStep.sceneId,
                                    indexPeripheral = persitanceStep.indexPeripheral,
                                    numInstance = persitanceStep.numInstance,
                                    indexOutputChoise = persitanceStep.indexOutputChoise,
                                    state = item.CB_State.SelectedItem.ToString(),
                                    setting = persitanceStep.setting,
                                    nameIdsState = persitanceStep.nameIdsState,
                                    nameModuleState = persitanceStep.nameModuleState,
                                    UniqueId = persitanceStep.UniqueId
                                };

                                //Suppression du scenario à l'index scIndexItem dans la liste des scenarios à cocher
                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.RemoveAt(indexSc);
                                //on remplace le scenario à l'index scIndexItem dans la liste des scenarios à cocher
                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Insert(indexSc, newSceneNavigation);
                            }
                        }
                    }

                    //Test de la checkbox cb_Typology de la fenêtre addscenario pour savoir si elle n'est pas vide ou null
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == "" || MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == null)
                    {
                        //Changement du l'item sélectionné de la liste de la checkbox cb_Typology de la fenêtre addscenario
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0;
                    }
                    //Test du l'item sélectionné de la liste de la checkbox cb_Typology de la fenêtre addscenario pour savoir si il n'est pas null
                    else if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem == null)
                    {
                        //Changement du l'item sélectionné de la liste de la checkbox cb_Typology de la fenêtre addscenario
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0;
                    }
                    //Test du l'item sélectionné dans la liste de la checkbox cb_Typology de la fenêtre addscenario
                    else if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Items.Contains(MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem.ToString()))
                    {
                        //Changement du l'item sélectionné de la liste de la checkbox cb_Typology de la fenêtre addscenario
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem = MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem.ToString();
                    }
                    else
                    {
                        //Changement du l'item sélectionné de la liste de la checkbox cb_Typology de la fenêtre addscenario
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de récupérer le choix de la priorité des outils ou environnement
        public void CB_Priority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A priority change is written back only when the step already has a real state. Rows
            // still on the first placeholder entry, or with a null state, keep the old step
            // untouched.
            try
            {
                //Initialisation de l'objet ComboBox
                ComboBox comboBox = sender as ComboBox;
                //Test du nombre d'items dans la collection
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection.Count != 0)
                {
                    //Récupération du nom de la combobox sans son nom 
                    int itemVM = Convert.ToInt32(comboBox.Name.Replace(NAMECOMBOPRIORITY, ""));

                    //Test du Nombre d'items dans la collection
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection.Count > itemVM)
                    {
                        //variable contenant un item précis de la collection parcourue
                        UC_ItemsListCheckBoxScene item = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM];
                        //Variable récupérant l'index du périrphérique de l'item sélectionné dans la collection
                        int indexperif = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == item.TB_NamePeripheral.Text);
                        //variable récupérant l'index de la sortie 
                        int indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listOutput.FindIndex(o => o.number == item.TB_NameOutput.Uid);

                        //Récupération du scenario correspondant au périphérique et à la sortie de l'item
                        int indexSc = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.FindIndex(scene => scene.indexPeripheral == indexperif && scene.indexOutputChoise == indexOut);
                        //Test du contenu de la variable indexSc
                        if (indexSc != -1)
                        {
                            //Récupération de la ligne scenario dans la listSceneCheck
                            ScenarioScene persitanceStep = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[indexSc];
                            //Instanciation de la classe ScenarioScene
                            newScene = new ScenarioScene
                            {
                                sceneId = persitanceStep.sceneId,
                                UniqueId = persitanceStep.UniqueId,
                                indexPeripheral = persitanceStep.indexPeripheral,
                                numInstance = persitanceStep.numInstance,
                                indexOutputChoise = persitanceStep.indexOutputChoise,
                                state = persitanceStep.state,
                                setting = new Setting
                                {
                                    priority = item.CB_Priority.SelectedItem.ToString(),
                                    trocValue = persitanceStep.setting.trocValue,
                                    trocValueDim = persitanceStep.setting.trocValueDim
                                },
                                nameIdsState = persitanceStep.nameIdsState,
                                nameModuleState = persitanceStep.nameModuleState
                            };

                            //Test du contenu de la variable state du scenario
                            if (persitanceStep.state != MainWindow.translatorManager.translatorManagerVariables.nameFirstItemState && persitanceStep.state != null)
                            {

                                //Suppression du scenario à l'index scIndexItem dans la liste des scenarios à cocher
                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.RemoveAt(indexSc);
                                //on remplace le scenario à l'index scIndexItem dans la liste des scenarios à cocher
                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Insert(indexSc, newScene);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de gérer la liste déroulante des dimmer dans la fenêtre d'ajout de scénarios
        //Paramètre sender type: objet: ComboBox: La combo déroulante en cha,p
        //Paramètre e: type: objet: SelectionChangedEventArgs : Les options de la combo déroulante d'état
        private void CB_StateValueDimmer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The dimmer level is stored as the displayed text, for example "30%". It is restored
            // later by matching SelectedItem against that text, so the wording of the dimmer
            // entries must stay stable.
            try
            {
                //Initialisation de l'objet ComboBox
                ComboBox comboBox = sender as ComboBox;
                //Récupération du nom de la combobox sans son nom 
                int itemVM = Convert.ToInt32(comboBox.Name.Replace(NAMECOMBOVALUEDIMMER, ""));
                //variable contenant un item précis de la collection parcourue
                UC_ItemsListCheckBoxScene item = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM];
                //Variable récupérant l'index du périrphérique de l'item sélectionné dans la collection
                int indexperif = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == item.TB_NamePeripheral.Text);
                //variable récupérant l'index de la sortie 
                int indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listOutput.FindIndex(o => o.number == item.TB_NameOutput.Uid);
                //Récupération du scenario correspondant au périphérique et à la sortie de l'item
                int indexSc = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.FindIndex(scene => scene.indexPeripheral == indexperif && scene.indexOutputChoise == indexOut);

                //Test du contenu de la variable indexSc
                if (indexSc != -1)
                {
                    //Récupération de la ligne scenario dans la listSceneCheck
                    ScenarioScene persitanceStep = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[indexSc];
                    //Instanciation de la classe ScenarioScene
                    newScene = new ScenarioScene
                    {
                        sceneId = persitanceStep.sceneId,
                        UniqueId = persitanceStep.UniqueId,
                        indexPeripheral = persitanceStep.indexPeripheral,
                        numInstance = persitanceStep.numInstance,
                        indexOutputChoise = persitanceStep.indexOutputChoise,
                        state = persitanceStep.state,
                        setting = new Setting
                        {
                            priority = persitanceStep.setting.priority,
                            trocValue = persitanceStep.setting.trocValue,
                            trocValueDim = item.CB_StateValueDimmer.SelectedItem.ToString()
                        },
                        nameIdsState = persitanceStep.nameIdsState,
                        nameModuleState = persitanceStep.nameModuleState
                    };

                    //Suppression du scenario à l'index scIndexItem dans la liste des scenarios à cocher
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.RemoveAt(indexSc);
                    //on remplace le scenario à l'index scIndexItem dans la liste des scenarios à cocher
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Insert(indexSc, newScene);

                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }

        //Méthode permettant de gérer la liste déroulante des minutes dans la dans la fenêtre d'ajout de scénarios
        //Paramètre sender type: objet: ComboBox: La combo déroulante en cha,p
        //Paramètre e: type: objet: SelectionChangedEventArgs : Les options de la combo déroulante d'état
        private void CB_StateValueMinutes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The delay is stored as the combo's SelectedIndex, not its text. The value is "0" for
            // the first entry of BuildingComboTimer.
            try
            {
                //Initialisation de l'objet ComboBox
                ComboBox comboBox = sender as ComboBox;
                //Récupération du nom de la combobox sans son nom 
                int itemVM = Convert.ToInt32(comboBox.Name.Replace(NAMECOMBOSTATEVALUEMINUTES, ""));
                //variable contenant un item précis de la collection parcourue
                UC_ItemsListCheckBoxScene item = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection[itemVM];
                //Variable récupérant l'index du périrphérique de l'item sélectionné dans la collection
                int indexperif = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == item.TB_NamePeripheral.Text);
                //variable récupérant l'index de la sortie 
                int indexOut = MainWindow.listRoomController.room.peripherals[indexperif].listOutput.FindIndex(o => o.number == item.TB_NameOutput.Uid);
                //Récupération du scenario correspondant au périphérique et à la sortie de l'item
                int indexSc = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.FindIndex(scene => scene.indexPeripheral == indexperif && scene.indexOutputChoise == indexOut);

                //Test du contenu de la variable indexSc
                if (indexSc != -1)
                {
                    //Récupération de la ligne scenario dans la listSceneCheck
                    ScenarioScene persitanceStep = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck[indexSc];
                    //Instanciation de la classe ScenarioScene
                    newScene = new ScenarioScene
                    {
                        sceneId = persitanceStep.sceneId,
                        UniqueId = persitanceStep.UniqueId,
                        indexPeripheral = persitanceStep.indexPeripheral,
                        numInstance = persitanceStep.numInstance,
                        indexOutputChoise = persitanceStep.indexOutputChoise,
                        state = persitanceStep.state,
                        setting = new Setting
                        {
                            priority = persitanceStep.setting.priority,
                            trocValue = item.CB_StateValueMinutes.SelectedIndex.ToString(),
                            trocValueDim = persitanceStep.setting.trocValueDim
                        },
                        nameIdsState = persitanceStep.nameIdsState,
                        nameModuleState = persitanceStep.nameModuleState
                    };

                    //Suppression du scenario à l'index scIndexItem dans la liste des scenarios à cocher
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.RemoveAt(indexSc);
                    //on remplace le scenario à l'index scIndexItem dans la liste des scenarios à cocher
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Insert(indexSc, newScene);
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error);
            }
        }
    }
}
