/*
 * Builds a set of user-interface strings by calling Translator.Translate once per field when an
 * instance is constructed, and keeps each result in a public string field for other code to read.
 * The constructor is the class's only code. It passes "UI_Label" as the first argument of every
 * Translate call and a key as the second. Most fields store the returned text unchanged. A few
 * upper-case it, prefix "+ " or append " : ". Nothing in the class reassigns the fields later, so
 * each instance keeps the text Translate returned while it was being built.
 */
namespace Product_Configuration_Tool
{
    /// <summary>
    /// Holds only public, non-readonly string fields plus one constructor. Any code holding an
    /// instance can overwrite a field, and the new value is then what every other reader of that
    /// instance sees.
    /// </summary>
    public class TranslatorManagerLabels
    {
        
        //ConfigurationView
        public string labelTitleParameter;

        //ConfigurationViewModel
        public string labelNameBtnConf;
        /// <summary>
        /// labelNameBtnAdvanced, labelNameBtnDiagnostic and the other button labels here read keys
        /// named after them with an IDS_NAMEBTN prefix, for example IDS_NAMEBTNDIAGNOSTIC. That
        /// makes them easy to find by key.
        /// </summary>
        public string labelNameBtnAdvanced;
        public string labelNameBtnDiagnostic;
        public string labelNameBtnSystemExport;
        public string labelNameBtnSystemImport;
        public string labelNameBtnSystemManagement;
        public string labelNameBtnTransfert;
        public string labelNameBtnRapport;
        /// <summary>
        /// Holds the IDS_ACCESS translation upper-cased, so a translation "Access" is stored as
        /// "ACCESS". labelNameAssistance and labelNameSystem are built the same way from
        /// IDS_ASSISTANCE and IDS_SYSTEM.
        /// </summary>
        public string labelNameAccess ;
        public string labelNameAssistance;
        public string labelNameSystem;

        public string nameBtnLabelAddContinue;
        public string nameBtnLabelSave;
        public string nameBtnLabelUpdate;
        /// <summary>
        /// no and yes hold the translated texts of IDS_BTNNO and IDS_BTNYES. Despite the short
        /// names, they are strings, not booleans.
        /// </summary>
        public string no;
        public string yes;
        public string nameBtnLabelMenu;
        /// <summary>
        /// Filled from IDS_NAMEBTNADDPERIPHERAL alone. No scenario-related key is read for this
        /// field, whatever its name suggests.
        /// </summary>
        public string nameBtnLabelAddPeriphOrScenario;
        /// <summary>
        /// Reads IDS_NAMEBTNDELETESELECTION, so the key name differs from the field name.
        /// </summary>
        public string nameBtnLabelDelete;
        /// <summary>
        /// The five step labels read IDS_STEP1 through IDS_STEP5. The constructor assigns them in
        /// the order 1, 3, 2, 4, 5, which changes nothing about which key each field receives.
        /// </summary>
        public string nameBtnLabelStep1;
        public string nameBtnLabelStep3;
        public string nameBtnLabelStep2;
        public string nameBtnLabelStep4;
        public string nameBtnLabelStep5;
        public string nameBtnLabelAddClose;
        /// <summary>
        /// Reads IDS_NAMEBTNOK, so searching the key list for "finish" won't find its text.
        /// </summary>
        public string nameBtnLabelFinish;
        public string nameBtnLabelAddScenario;
        /// <summary>
        /// Reads IDS_NAMEBTNUPDATE, the same key as nameBtnLabelUpdate, so both fields hold
        /// identical text.
        /// </summary>
        public string nameBtnLabelUpdateScenario;
        public string nameBtnLabelClose;
        public string nameBtnInput;
        public string nameBtnOutput;
        public string media;
        /// <summary>
        /// Reads IDS_NAMEINPUTOUTPUT, the key labelNameObject also uses. The two fields therefore
        /// always match within one instance.
        /// </summary>
        public string name;
        public string reference;
        /// <summary>
        /// Filled from IDS_IDROOMCONTROLLER, the same key as labelIdRoomController. The two hold
        /// the same text even though this field's name speaks of a MAC address.
        /// </summary>
        public string titleRcMacAdress;
        public string information;
        /// <summary>
        /// abort, retry and ignore read IDS_BTNABORT, IDS_BTNRETRY and IDS_BTNIGNORE. They hold
        /// translated strings only.
        /// </summary>
        public string abort;
        public string retry;
        public string ignore;
        public string nameBtnLabelCancel;
        public string labelNameRoom;
        /// <summary>
        /// Reads IDS_PLATFORMTYPE, a key name that doesn't match the field name.
        /// </summary>
        public string labelReferenceRc;
        public string labelIdRoomController;
        /// <summary>
        /// Reads IDS_COMMENTS without any suffix. labelComment reads the same key and appends " :
        /// ".
        /// </summary>
        public string labelNote;
        public string nameBtnLabelPrint;
        public string nameBtnLabelSearch;

        /// <summary>
        /// Built as "+ " followed by the upper-cased IDS_CREATENEWPROJECT translation. A
        /// translation "Create new project" becomes "+ CREATE NEW PROJECT".
        /// </summary>
        public string labelBtnCreateProject;
        public string labelBtnImportProject;

        /// <summary>
        /// Shares IDS_BACNETINSTANCENUMBER with titleBacnetInstanceNumber. This field holds the
        /// bare text, while the title version ends in " : ".
        /// </summary>
        public string labelBacnetInstanceNumber;
        public string labelHostname;

        /// <summary>
        /// labelAddressConfiguration, labelIpAdd, labelIpMaskAdd, labelGateway and labelDnsAdd use
        /// the same keys as titleAddressConfiguration, titleIpAddress, titleIpMaskAddress,
        /// titleGateway and titleDnsServer. Only the title fields carry the extra " : ".
        /// </summary>
        public string labelAddressConfiguration;
        /// <summary>
        /// radioButtonDhcp and radioButtonStatic share IDS_DHCP and IDS_STATIC with
        /// titleDynamicIpAddress and titleStaticIpAddress. Neither side adds a suffix, so each pair
        /// holds identical text.
        /// </summary>
        public string radioButtonDhcp;
        public string radioButtonStatic;
        public string labelIpAdd;
        public string labelIpMaskAdd;
        public string labelGateway;
        public string labelDnsAdd;

        /// <summary>
        /// labelIpConfiguration, labelBacnetConfiguration and labelTimeSetting read the same keys
        /// as titleIpConfiguration, titleBacnetConfiguration and titleTimeSetting, with no suffix
        /// on either side. The label and title versions are therefore equal.
        /// </summary>
        public string labelIpConfiguration;
        public string labelBacnetConfiguration;
        public string labelTimeSetting;

        /// <summary>
        /// labelSNTP and labelSntpServer share IDS_SNTP and IDS_SNTPSERVER with titleSntp and
        /// titleSntpServer. Only the titles end in " : ".
        /// </summary>
        public string labelSNTP;
        public string labelSntpServer;
        /// <summary>
        /// The on and off choices read IDS_SNTPON and IDS_SNTPOFF.
        /// </summary>
        public string radioButtonSntpOn;
        public string radioButtonSntpOff;
        /// <summary>
        /// Reads IDS_EXTERNAL, not a key containing "NAME".
        /// </summary>
        public string labelNameExternal;

        /// <summary>
        /// Reads IDS_ID. labelIdentifiant reads the separate key IDS_IDENTIFIANT, so the two can
        /// differ.
        /// </summary>
        public string labelId;
        public string labelNameObject;
        public string labelInstance;
        public string labelProperties;
        public string labelPriority;
        /// <summary>
        /// labelTroc and labelTrocValue read IDS_TROC and IDS_TROCVALUE respectively.
        /// </summary>
        public string labelTroc;
        public string labelTrocValue;
        /// <summary>
        /// Reads IDS_FILTER, the same key as labelSceneFilter.
        /// </summary>
        public string labelFilter;
        /// <summary>
        /// Reads IDS_ACTUATORSTATERECALL, and labelEnableDisable reads IDS_STATERECALL. The keys
        /// speak of state recall rather than enable/disable, so search by key when locating this
        /// text.
        /// </summary>
        public string labelEnableDisableActuator;
        public string labelEnableDisable;
        public string labelMinLevel;
        public string labelMaxLevel;
        /// <summary>
        /// The three fade-rate labels read IDS_FADERATEONOFF, IDS_FADERATEDIM and
        /// IDS_FADERATELEVEL.
        /// </summary>
        public string labelFadeRateOnOff;
        public string labelFadeRateDim;
        public string labelFadeRateLevel;
        public string labelTimeDelay;
        public string labelTimeBetween;
        public string labelHead1Sensitivity;
        public string labelHead2Sensitivity;
        public string labelScheme;
        public string labelLoadType;
        public string labelInsertTime;
        public string labelRemoveTime;
        /// <summary>
        /// Reads IDS_RELEASETIMEKEYCARD, whose name differs from the field name.
        /// </summary>
        public string labelReleaseMessage;
        /// <summary>
        /// labelTimeDelayShutter, labelStepSlat and labelPeriodSlat read keys with an IDS_SHUTTER
        /// prefix: IDS_SHUTTERTIMEDELAY, IDS_SHUTTERSTEPSLAT and IDS_SHUTTERPERIODSLAT.
        /// </summary>
        public string labelTimeDelayShutter;
        public string labelStepSlat;
        public string labelPeriodSlat;

        public string labelType;
        public string labelBtnScan;
        public string labelBtnAdd;
        /// <summary>
        /// Reads the plural key IDS_PROPERTIES, whereas labelProperties reads the singular
        /// IDS_PROPERTY. The two fields can hold different text.
        /// </summary>
        public string labelPropertyHeader;
        public string labelExternalDeviceBacnetHeader;
        /// <summary>
        /// Reads IDS_TYPEPERIPH, while the field media reads IDS_MEDIA. Despite their similar
        /// names, the two are independent.
        /// </summary>
        public string labelMedia;
        public string labelIdentifiant;
        /// <summary>
        /// labelRef reads IDS_REFERENCE and the field reference reads IDS_REF. They look alike but
        /// come from different keys.
        /// </summary>
        public string labelRef;
        /// <summary>
        /// Reads IDS_NAME, unlike the field name, which reads IDS_NAMEINPUTOUTPUT.
        /// </summary>
        public string labelName;

        /// <summary>
        /// Reads IDS_SAVEASPDF.
        /// </summary>
        public string nameBtnLabelSavePdf;
        public string quantity;
        public string titleIpConfiguration;
        public string titleBacnetConfiguration;
        public string titleTimeSetting;

        public string labelPlatform;
        public string labelApplicationVersion;
        public string labelDate;
        public string labelRCVersion;
        public string labelLocation;
        public string labelConfigurationOk;
        /// <summary>
        /// Appends " : " to the IDS_COMMENTS translation. With "Comments", the stored value is
        /// "Comments : ".
        /// </summary>
        public string labelComment;
        /// <summary>
        /// labelNameScenario reads IDS_SCENARIO and labelNameCommand reads IDS_COMMAND. Neither key
        /// carries a NAME prefix.
        /// </summary>
        public string labelNameScenario;
        public string labelNameCommand;
        /// <summary>
        /// labelErgonomie and labelPosition read IDS_NAMEERGONOMIC and IDS_NAMEPOSITION.
        /// </summary>
        public string labelErgonomie;
        public string labelPosition;
        public string labelListOutputsBasic;
        /// <summary>
        /// Reads IDS_LISTAVANCED, spelled as it stands in both the key and the field name.
        /// </summary>
        public string labelListOutputsAvanced;


        public string titleStaticIpAddress;
        public string titleDynamicIpAddress;
        public string titleAddressConfiguration;
        /// <summary>
        /// Title fields like this one store the translation plus " : ". With "IP address",
        /// titleIpAddress holds "IP address : ", ready to precede a value.
        /// </summary>
        public string titleIpAddress;
        public string titleIpMaskAddress;
        public string titleGateway;
        public string titleDnsServer;
        public string titleBacnetInstanceNumber;
        public string titleSntp;
        public string titleSntpServer;

        public string labelScene;

        /// <summary>
        /// The textBox fields hold strings, not controls. This one reads IDS_CONNECTIONSTATUS, and
        /// the next three read IDS_FILETRANSFERT, IDS_RESET and IDS_CONFIGURATION.
        /// </summary>
        public string textBoxConnecctionStatus;
        public string textBoxFileTransfer;
        public string textBoxReset;
        public string textBoxConfiguration;

        /// <summary>
        /// The start label reads IDS_NAMEBTNSTART, but the stop label reads IDS_STOPBTNTRANSFERT,
        /// so the pair doesn't follow one naming pattern.
        /// </summary>
        public string nameBtnLabelStart;
        public string nameBtnLabelStop;
        /// <summary>
        /// Reads IDS_LANGUAGE.
        /// </summary>
        public string labelrefLangue;
        /// <summary>
        /// Reads IDS_PHYSICALMINLEVEL. It is separate from labelMinLevel, which reads IDS_MINLEVEL.
        /// </summary>
        public string labelPhysicalMinLevel;
        public string labelChoiceInterface;

        /// <summary>
        /// Reads IDS_EXPORTEDEFILE. generateEde reads the different key IDS_GENERATEEDE.
        /// </summary>
        public string labelBtnExportEdeFile;

        /// <summary>
        /// The supervision fields read keys prefixed IDS_SUPERVISER. supervisionShutter reads
        /// IDS_SUPERVISERVR, whose ending differs from the field name.
        /// </summary>
        public string supervisionPresence;
        public string supervisionPowerCircuit;
        public string supervisionLightingCircuit;
        public string supervisionShutter;
        public string supervisionConsumption;
        public string supervisionGreenSensitive;
        public string supervisionRazConso;
        public string supervisionHeatingMode;
        public string supervisionAmbientTemperature;
        public string supervisionTemperatureSetpoint;
        public string supervisionSummerWinter;
        public string supervisionThermostatFan;
        public string supervisionMRDND;
        public string supervisionRoomService;
        public string supervisionResetRoomService;
        public string supervisionSOSAlarm;
        /// <summary>
        /// Reads IDS_SUPERVISERSCENARIO with no N1 ending. N2 to N5 read IDS_SUPERVISERSCENARION2
        /// through IDS_SUPERVISERSCENARION5.
        /// </summary>
        public string supervisionScenarioN1;
        public string supervisionScenarioN2;
        public string supervisionScenarioN3;
        public string supervisionScenarioN4;
        public string supervisionScenarioN5;
        /// <summary>
        /// Shares IDS_FILTER with labelFilter, so both hold the same text.
        /// </summary>
        public string labelSceneFilter;

        public string temperatureFormat;
        /// <summary>
        /// Reads IDS_TEMPTODISPLAY. ambient and setpoint below read IDS_AMBIENTTEMPERATURE and
        /// IDS_SETPOINTTEMPERATURE.
        /// </summary>
        public string temperatureChoice;
        public string ambient;
        public string setpoint;
        public string plantType;
        public string heatingType;
        public string coolingType;

        /// <summary>
        /// Reads the key IDS_NUMBEROFOUTPUT_FORF430ACTUATOR as written.
        /// </summary>
        public string numberOfOutputUsedOnActuator;
        /// <summary>
        /// tempoDoorWithoutPresence and tempoDoorWithPresence read IDS_TEMPODOORWITHOUTPRESENCE and
        /// IDS_TEMPODOORWITHPRESENCE.
        /// </summary>
        public string tempoDoorWithoutPresence;
        public string tempoDoorWithPresence;
        public string doorContact;
        public string sensor;

        public string activationVirtual;
        /// <summary>
        /// Reads IDS_SUPERVISERRESETGREENSENSITIVE. The constructor assigns it next to
        /// activationVirtual rather than with the other supervision fields.
        /// </summary>
        public string supervisionResetGreenSensitive;

        public string version;
        public string generateEde;

        /// <summary>
        /// labelNameFirmware reads IDS_FIRMWARE and labelInstallVersion reads IDS_INSTALLVERSION.
        /// </summary>
        public string labelNameFirmware;
        public string labelInstallVersion;

        public string luminosityMaxLevel;
        public string luminosityMinLevel;
        public string enableLuminosity;

        //Labels pour la planification horaire
        public string month;
        public string day;
        /// <summary>
        /// Reads IDS_NAMESCENE, while labelScene reads IDS_SCENE.
        /// </summary>
        public string namescene;
        public string timeZone;
        public string typeAdd;
        /// <summary>
        /// The four "normally" fields are assigned in a different order from their declarations.
        /// Each still reads its own matching key, for example normallyNotInScenario reads
        /// IDS_NORMALLYNOTINSCENARIO.
        /// </summary>
        public string normallyNotInScenario;
        public string normallyInScenario;
        public string normallyOpen;
        public string normallyClose;
        public string polarity;
        /// <summary>
        /// Reads IDS_MECAISCONTROLINSCENARIO.
        /// </summary>
        public string mecaIsControlInScenario;

        public string heating;
        public string maxHeating;
        public string minHeating;
        /// <summary>
        /// The heating and cooling labels read keys that mirror their field names in upper case
        /// with an IDS_ prefix. For example, confortHeating reads IDS_CONFORTHEATING, spelled as it
        /// stands.
        /// </summary>
        public string confortHeating;
        public string ecoHeating;
        public string antifreeze;
        public string cooling;
        public string maxCooling;
        public string minCooling;
        public string confortCooling;
        public string ecoCooling;
        public string thermalProtection;
        /// <summary>
        /// importFromFiles and importFromRc read IDS_IMPORTFROMFILES and IDS_IMPORTFROMRC.
        /// </summary>
        public string importFromFiles;
        public string importFromRc;
        public string temperatureMaxLevel;
        public string temperatureMinLevel;

        public string pms;
        public string pmsActiveFunction;
        /// <summary>
        /// Reads IDS_PMSFUNCTIONAVAILABLE, so its key groups with the pms keys even though the
        /// field name lacks that prefix.
        /// </summary>
        public string functionAvailable;
        public string nameExternalScenario;
        public string triggerEvent;
        public string releaseEvent;

        //BackLightSetting
        public string backLightSetting;
        public string backLightSettingDisplay;
        /// <summary>
        /// Reads IDS_BACKLIGHTSTANDBYLEVEL. BacklightIntensityStandByLevel reads a different key,
        /// IDS_BACKLIGHTINTENSITYSTANDBYLEVEL, so the two texts are independent.
        /// </summary>
        public string backLightStandByLevel;

        public string advancedHeating;
        public string autoChoice;
        /// <summary>
        /// Reads IDS_CONTINOUSCHOICE, spelled as it stands.
        /// </summary>
        public string continousChoice;
        public string enableChoice;
        public string disableChoice;
        public string heatingFancoilVentilation;

        /// <summary>
        /// Reads IDS_HEATINGPUSHBUTTONFANCOILVENTILATION. The key mentions ventilation where the
        /// field name says auto speed.
        /// </summary>
        public string pushbuttonHeatingFancoilAutoSpeed;
        public string advancedCooling;
        public string coolingFancoilVentilation;

        /// <summary>
        /// Reads IDS_COOLINGPUSHBUTTONFANCOILVENTILATION, mirroring the heating counterpart.
        /// </summary>
        public string pushbuttonCoolingFancoilAutoSpeed;
        public string miscellaneous;
        public string thermostatCalibration;
        /// <summary>
        /// Reads IDS_AUTOMATICCHANGEOVER. thermostatMemory below reads IDS_THERMOSTAT_MEMORY, which
        /// is the only key here with an inner underscore after THERMOSTAT.
        /// </summary>
        public string thermostatChangeOver;
        public string thermostatMemory;
        /// <summary>
        /// Reads IDS_FEEDBACKUPDATE.
        /// </summary>
        public string feedbackUpdate;
        public string userSettings;
        /// <summary>
        /// Reads IDS_LEDINTENSITYLEVEL.
        /// </summary>
        public string ledIntensityLevel;

        //CreateKeypadTVB
        public string B_Input;
        public string B_Output;
        public string B_All;
        public string B_ShowEvent;

        //WindowTableInputs
        public string InputTerminal;
        public string InputName;
        public string InputActivation;
        public string InputState;
        public string InputLinks;

        //WindowTableOutputs        
        public string IOTerminal;
        public string IOName;
        public string IOActivation;
        public string IOState;
        /// <summary>
        /// Reads IDS_OUTPUTPRIORITY.
        /// </summary>
        public string OutpuPriority;
        public string IOLinks;


        //translation for : BaseOutputToTable
        public string RadioBHidden;
        public string RadioBVisible;

        //translation for : BaseEventsToTable
        public string LabelBacnetCO;

        //translation for : SetupValue
        public string FeedbackUpdate;
        /// <summary>
        /// Reads IDS_STATEUNUSEDBUTTON. The constructor assigns it among the thermostat and
        /// user-settings fields rather than with this group.
        /// </summary>
        public string StateUnusedButton;
        public string FeebackUpdate;
        public string LEDIntensityLevel;
        /// <summary>
        /// Reads IDS_LEDFADING.
        /// </summary>
        public string LEDFading ;
        public string BacklightIntensityStandByLevel ;
        /// <summary>
        /// Reads IDS_WHENBACKLIGHTINTENSITYSTANDBYLEVELISOFF.
        /// </summary>
        public string WhenBacklightIntensityStandBy;
        /// <summary>
        /// Reads IDS_DELAYTIMEBACKLIGHT, a more specific key than the field name.
        /// </summary>
        public string DelayTime;
        /// <summary>
        /// ProximityActivation reads IDS_PROXIMITYACTIVATION, and SignboardActivationType reads
        /// IDS_SIGNBOARDACTIVATIONTYPE.
        /// </summary>
        public string ProximityActivation;
        public string SignboardActivationType ;
        /// <summary>
        /// These upper-case names look like constants but are ordinary mutable instance fields.
        /// They read IDS_SIGNBOARDACTIVATIONVALUEZERO, IDS_SIGNBOARDACTIVATIONVALUEONE and
        /// IDS_SIGNBOARDACTIVATIONVALUETWO.
        /// </summary>
        public string SIGNBOARD_VALUE_ZERO;
        public string SIGNBOARD_VALUE_ONE;
        public string SIGNBOARD_VALUE_TWO;
        /// <summary>
        /// The three ventilation fields read IDS_DELAYAFTERSWITCHOFF, IDS_INFINITE and
        /// IDS_FANDELAY, so their keys don't mention ventilation.
        /// </summary>
        public string DelayAfterSwitchOffVentilation;
        public string InfiniteVentilation;
        public string FanDelayVentilation;


        /// <summary>
        /// Runs the Translate calls in a single pass and stores each returned string. Statement
        /// order differs from declaration order, but each field's value depends only on its own key
        /// and any fixed prefix or suffix. If any call throws, the exception leaves the
        /// constructor, and the caller gets no instance.
        /// </summary>
        public TranslatorManagerLabels()
        {

            RadioBHidden = Translator.Translate("UI_Label", "IDS_RADIOBHIDDEN");
            RadioBVisible = Translator.Translate("UI_Label", "IDS_RADIOBVISIBLE");
            LabelBacnetCO = Translator.Translate("UI_Label", "IDS_LABELBACNETCO");
            
            //CreateKeypadTVB
            B_Input = Translator.Translate("UI_Label", "IDS_BTNINPUTS");
            B_Output = Translator.Translate("UI_Label", "IDS_BTNOUTPUTS");
            B_All = Translator.Translate("UI_Label", "IDS_BTNALL");
            B_ShowEvent = Translator.Translate("UI_Label", "IDS_BTNSHOWEVENT");
            
            //WindowTableInputs
            InputTerminal = Translator.Translate("UI_Label", "IDS_INPUTTERMINAL");
            InputLinks = Translator.Translate("UI_Label", "IDS_INPUTLINKS");
            
            //WindowTableOutputs
            IOTerminal = Translator.Translate("UI_Label", "IDS_OUTPUTTERMINAL");
            IOName = Translator.Translate("UI_Label", "IDS_OUTPUTNAME");
            IOActivation = Translator.Translate("UI_Label", "IDS_OUTPUTACTIVATION");
            IOState = Translator.Translate("UI_Label", "IDS_OUTPUTSTATE");
            OutpuPriority = Translator.Translate("UI_Label", "IDS_OUTPUTPRIORITY");
            IOLinks = Translator.Translate("UI_Label", "IDS_OUTPUTLINKS");

            // labelTitleParameter is filled from IDS_PARAMETER.
            labelTitleParameter = Translator.Translate("UI_Label", "IDS_PARAMETER");

            
            labelNameBtnConf = Translator.Translate("UI_Label", "IDS_NAMEBTNCONF");
            labelNameBtnSystemExport = Translator.Translate("UI_Label", "IDS_NAMEBTNSYSTEMEXPORT");
            labelNameBtnAdvanced = Translator.Translate("UI_Label", "IDS_NAMEBTNADVANCED");
            labelNameBtnDiagnostic = Translator.Translate("UI_Label", "IDS_NAMEBTNDIAGNOSTIC");
            labelNameBtnSystemImport = Translator.Translate("UI_Label", "IDS_NAMEBTNSYSTEMIMPORT");
            labelNameBtnSystemManagement = Translator.Translate("UI_Label", "IDS_NAMEBTNSYSTEMMANAGEMENT");
            labelNameBtnTransfert = Translator.Translate("UI_Label", "IDS_NAMEBTNTRANSFERT");
            labelNameBtnRapport = Translator.Translate("UI_Label", "IDS_NAMEBTNRAPPORT");
            // ToUpper() with no arguments uses the current culture's casing rules, so the stored
            // text can vary with the thread's culture. For example, Turkish casing maps "i" to a
            // dotted capital. A null return from Translate here would make ToUpper() throw
            // NullReferenceException and stop construction.
            labelNameAccess = Translator.Translate("UI_Label", "IDS_ACCESS").ToUpper();
            labelNameAssistance = Translator.Translate("UI_Label", "IDS_ASSISTANCE").ToUpper();
            labelNameSystem = Translator.Translate("UI_Label", "IDS_SYSTEM").ToUpper();

            nameBtnLabelMenu = Translator.Translate("UI_Label", "IDS_NAMEBTNMENU");
            nameBtnLabelStep1 = Translator.Translate("UI_Label", "IDS_STEP1");
            nameBtnLabelStep3 = Translator.Translate("UI_Label", "IDS_STEP3");
            nameBtnLabelStep2 = Translator.Translate("UI_Label", "IDS_STEP2");
            nameBtnLabelStep4 = Translator.Translate("UI_Label", "IDS_STEP4");
            nameBtnLabelStep5 = Translator.Translate("UI_Label", "IDS_STEP5");
            nameBtnLabelAddPeriphOrScenario = Translator.Translate("UI_Label", "IDS_NAMEBTNADDPERIPHERAL");
            nameBtnLabelDelete = Translator.Translate("UI_Label", "IDS_NAMEBTNDELETESELECTION");
            nameBtnLabelAddContinue = Translator.Translate("UI_Label", "IDS_NAMEBTNADDCONTINU");
            nameBtnLabelAddClose = Translator.Translate("UI_Label", "IDS_NAMEBTNADDCLOSE");
            nameBtnLabelUpdate = Translator.Translate("UI_Label", "IDS_NAMEBTNUPDATE");
            yes = Translator.Translate("UI_Label", "IDS_BTNYES");
            no = Translator.Translate("UI_Label", "IDS_BTNNO");
            nameBtnLabelFinish = Translator.Translate("UI_Label", "IDS_NAMEBTNOK");
            nameBtnLabelAddScenario = Translator.Translate("UI_Label", "IDS_NAMEBTNADDSCENARIO");
            nameBtnLabelUpdateScenario = Translator.Translate("UI_Label", "IDS_NAMEBTNUPDATE");
            nameBtnLabelClose = Translator.Translate("UI_Label", "IDS_NAMEBTNCLOSE");
            nameBtnLabelSave = Translator.Translate("UI_Label", "IDS_NAMEBTNSAVE");
            yes = Translator.Translate("UI_Label", "IDS_BTNYES");
            no = Translator.Translate("UI_Label", "IDS_BTNNO");
            nameBtnInput = Translator.Translate("UI_Label", "IDS_INPUT");
            nameBtnOutput = Translator.Translate("UI_Label", "IDS_OUTPUT");
            media = Translator.Translate("UI_Label", "IDS_MEDIA");
            name = Translator.Translate("UI_Label", "IDS_NAMEINPUTOUTPUT");
            reference = Translator.Translate("UI_Label", "IDS_REF");
            titleRcMacAdress = Translator.Translate("UI_Label", "IDS_IDROOMCONTROLLER");
            information = Translator.Translate("UI_Label", "IDS_INFORMATION");
            abort = Translator.Translate("UI_Label", "IDS_BTNABORT");
            retry = Translator.Translate("UI_Label", "IDS_BTNRETRY");
            ignore = Translator.Translate("UI_Label", "IDS_BTNIGNORE");
            nameBtnLabelCancel = Translator.Translate("UI_Label", "IDS_NAMEBTNCANCEL");
            labelNameRoom = Translator.Translate("UI_Label", "IDS_NAMEROOM");
            labelReferenceRc = Translator.Translate("UI_Label", "IDS_PLATFORMTYPE");
            labelIdRoomController = Translator.Translate("UI_Label", "IDS_IDROOMCONTROLLER");
            labelNote = Translator.Translate("UI_Label", "IDS_COMMENTS");
            nameBtnLabelPrint = Translator.Translate("UI_Label", "IDS_PRINT");
            nameBtnLabelSearch = Translator.Translate("UI_Label", "IDS_SEARCH");

            // Upper-casing applies only to the translation, and the "+ " prefix is concatenated
            // afterwards. A translation "Import a project" is stored as "+ IMPORT A PROJECT".
            labelBtnCreateProject = "+ " + Translator.Translate("UI_Label", "IDS_CREATENEWPROJECT").ToUpper();
            labelBtnImportProject = "+ " + Translator.Translate("UI_Label", "IDS_IMPORTAPROJECT").ToUpper();

            labelBacnetInstanceNumber = Translator.Translate("UI_Label", "IDS_BACNETINSTANCENUMBER");
            labelHostname = Translator.Translate("UI_Label", "IDS_HOSTNAME");

            labelAddressConfiguration = Translator.Translate("UI_Label", "IDS_ADDRESSCONFIGURATION");
            radioButtonDhcp = Translator.Translate("UI_Label", "IDS_DHCP");
            radioButtonStatic = Translator.Translate("UI_Label", "IDS_STATIC");
            labelIpAdd = Translator.Translate("UI_Label", "IDS_IPADDRESS");
            labelIpMaskAdd = Translator.Translate("UI_Label", "IDS_IPMASKADDRESS");
            labelGateway = Translator.Translate("UI_Label", "IDS_GATEWAY");
            labelDnsAdd = Translator.Translate("UI_Label", "IDS_DNSSERVER");

            labelNameBtnSystemManagement = Translator.Translate("UI_Label", "IDS_NAMEBTNSYSTEMMANAGEMENT");
            

            labelIpConfiguration = Translator.Translate("UI_Label", "IDS_IPCONFIGURATION");
            labelBacnetConfiguration = Translator.Translate("UI_Label", "IDS_BACNETCONFIGURATION");
            labelTimeSetting = Translator.Translate("UI_Label", "IDS_TIMESETTING");

            labelSNTP = Translator.Translate("UI_Label", "IDS_SNTP");
            labelSntpServer = Translator.Translate("UI_Label", "IDS_SNTPSERVER");
            radioButtonSntpOn = Translator.Translate("UI_Label", "IDS_SNTPON");
            radioButtonSntpOff = Translator.Translate("UI_Label", "IDS_SNTPOFF");
            labelNameExternal = Translator.Translate("UI_Label", "IDS_EXTERNAL");

            labelId = Translator.Translate("UI_Label", "IDS_ID");
            labelNameObject = Translator.Translate("UI_Label", "IDS_NAMEINPUTOUTPUT");
            labelInstance = Translator.Translate("UI_Label", "IDS_INSTANCE");
            labelProperties = Translator.Translate("UI_Label", "IDS_PROPERTY");
            labelPriority = Translator.Translate("UI_Label", "IDS_PRIORITY");
            labelTroc = Translator.Translate("UI_Label", "IDS_TROC");
            labelTrocValue = Translator.Translate("UI_Label", "IDS_TROCVALUE");
            labelFilter = Translator.Translate("UI_Label", "IDS_FILTER");
            labelEnableDisableActuator = Translator.Translate("UI_Label", "IDS_ACTUATORSTATERECALL");
            labelEnableDisable = Translator.Translate("UI_Label", "IDS_STATERECALL");
            labelMinLevel = Translator.Translate("UI_Label", "IDS_MINLEVEL");
            labelMaxLevel = Translator.Translate("UI_Label", "IDS_MAXLEVEL");
            labelFadeRateOnOff = Translator.Translate("UI_Label", "IDS_FADERATEONOFF");
            labelFadeRateDim = Translator.Translate("UI_Label", "IDS_FADERATEDIM");
            labelFadeRateLevel = Translator.Translate("UI_Label", "IDS_FADERATELEVEL");
            labelTimeDelay = Translator.Translate("UI_Label", "IDS_TIMEDELAY");
            labelTimeBetween = Translator.Translate("UI_Label", "IDS_TIMEBETWEEN");
            labelHead1Sensitivity = Translator.Translate("UI_Label", "IDS_HEAD1SENSITIVITY");
            labelHead2Sensitivity = Translator.Translate("UI_Label", "IDS_HEAD12SENSITIVITY");
            labelScheme = Translator.Translate("UI_Label", "IDS_SCHEME");
            labelLoadType = Translator.Translate("UI_Label", "IDS_LOADTYPE");
            labelInsertTime = Translator.Translate("UI_Label", "IDS_INSERTTIME");
            labelRemoveTime = Translator.Translate("UI_Label", "IDS_REMOVETIME");
            labelReleaseMessage = Translator.Translate("UI_Label", "IDS_RELEASETIMEKEYCARD");
            labelTimeDelayShutter = Translator.Translate("UI_Label", "IDS_SHUTTERTIMEDELAY");
            labelStepSlat = Translator.Translate("UI_Label", "IDS_SHUTTERSTEPSLAT");
            labelPeriodSlat = Translator.Translate("UI_Label", "IDS_SHUTTERPERIODSLAT");
            labelType = Translator.Translate("UI_Label", "IDS_TYPE");
            labelBtnScan = Translator.Translate("UI_Label", "IDS_NAMEBTNSCAN");
            labelBtnAdd = Translator.Translate("UI_Label", "IDS_NAMEBTNADD");
            labelPropertyHeader = Translator.Translate("UI_Label", "IDS_PROPERTIES");
            labelExternalDeviceBacnetHeader = Translator.Translate("UI_Label", "IDS_EXTERNALDEVICEBACNET");
            labelMedia = Translator.Translate("UI_Label", "IDS_TYPEPERIPH");
            labelIdentifiant = Translator.Translate("UI_Label", "IDS_IDENTIFIANT");
            labelRef = Translator.Translate("UI_Label", "IDS_REFERENCE");
            labelName = Translator.Translate("UI_Label", "IDS_NAME");
            nameBtnLabelSavePdf = Translator.Translate("UI_Label", "IDS_SAVEASPDF");
            quantity = Translator.Translate("UI_Label", "IDS_QUANTITY");
            titleIpConfiguration = Translator.Translate("UI_Label", "IDS_IPCONFIGURATION");
            titleBacnetConfiguration = Translator.Translate("UI_Label", "IDS_BACNETCONFIGURATION");
            titleTimeSetting = Translator.Translate("UI_Label", "IDS_TIMESETTING");
            labelPlatform = Translator.Translate("UI_Label", "IDS_PLATFORM");
            labelApplicationVersion = Translator.Translate("UI_Label", "IDS_APPLICATIONVERSION");
            labelDate = Translator.Translate("UI_Label", "IDS_DATE");
            labelRCVersion = Translator.Translate("UI_Label", "IDS_RCVERSION");
            labelLocation = Translator.Translate("UI_Label", "IDS_LOCATION");
            labelConfigurationOk = Translator.Translate("UI_Label", "IDS_CONFIGOK");
            labelComment = Translator.Translate("UI_Label", "IDS_COMMENTS") + " : ";
            labelNameScenario = Translator.Translate("UI_Label", "IDS_SCENARIO");
            labelNameCommand = Translator.Translate("UI_Label", "IDS_COMMAND");
            labelErgonomie = Translator.Translate("UI_Label", "IDS_NAMEERGONOMIC");
            labelPosition = Translator.Translate("UI_Label", "IDS_NAMEPOSITION");
            labelListOutputsBasic = Translator.Translate("UI_Label", "IDS_LISTBASIC");
            labelListOutputsAvanced = Translator.Translate("UI_Label", "IDS_LISTAVANCED");


            // titleStaticIpAddress and titleDynamicIpAddress take no suffix, unlike the titles
            // that follow.
            titleStaticIpAddress = Translator.Translate("UI_Label", "IDS_STATIC");
            titleDynamicIpAddress = Translator.Translate("UI_Label", "IDS_DHCP");
            // From here the title fields append " : " after the translation. If Translate returned
            // null, C# string concatenation would treat it as empty, and the field would hold just
            // " : " instead of throwing.
            titleAddressConfiguration = Translator.Translate("UI_Label", "IDS_ADDRESSCONFIGURATION") + " : ";
            titleIpAddress = Translator.Translate("UI_Label", "IDS_IPADDRESS") + " : ";
            titleIpMaskAddress = Translator.Translate("UI_Label", "IDS_IPMASKADDRESS") + " : ";
            titleGateway = Translator.Translate("UI_Label", "IDS_GATEWAY") + " : ";
            titleDnsServer = Translator.Translate("UI_Label", "IDS_DNSSERVER") + " : ";
            titleBacnetInstanceNumber = Translator.Translate("UI_Label", "IDS_BACNETINSTANCENUMBER") + " : ";
            titleSntp = Translator.Translate("UI_Label", "IDS_SNTP") + " : ";
            titleSntpServer = Translator.Translate("UI_Label", "IDS_SNTPSERVER") + " : ";
            labelScene = Translator.Translate("UI_Label", "IDS_SCENE");
            textBoxConnecctionStatus = Translator.Translate("UI_Label", "IDS_CONNECTIONSTATUS");
            textBoxFileTransfer = Translator.Translate("UI_Label", "IDS_FILETRANSFERT");
            textBoxReset = Translator.Translate("UI_Label", "IDS_RESET");
            textBoxConfiguration = Translator.Translate("UI_Label", "IDS_CONFIGURATION");
            nameBtnLabelStart = Translator.Translate("UI_Label", "IDS_NAMEBTNSTART");
            nameBtnLabelStop = Translator.Translate("UI_Label", "IDS_STOPBTNTRANSFERT");
            labelrefLangue = Translator.Translate("UI_Label", "IDS_LANGUAGE");
            labelPhysicalMinLevel = Translator.Translate("UI_Label", "IDS_PHYSICALMINLEVEL");
            labelChoiceInterface = Translator.Translate("UI_Label", "IDS_CHOICEINTERFACE");
            labelBtnExportEdeFile = Translator.Translate("UI_Label", "IDS_EXPORTEDEFILE");

            supervisionPresence = Translator.Translate("UI_Label", "IDS_SUPERVISERPRESENCE");
            supervisionPowerCircuit = Translator.Translate("UI_Label", "IDS_SUPERVISERPOWERCIRCUIT");
            supervisionLightingCircuit = Translator.Translate("UI_Label", "IDS_SUPERVISERLIGHTINGCIRCUIT");
            supervisionShutter = Translator.Translate("UI_Label", "IDS_SUPERVISERVR");
            supervisionConsumption = Translator.Translate("UI_Label", "IDS_SUPERVISERCONSUMPTION");
            supervisionGreenSensitive = Translator.Translate("UI_Label", "IDS_SUPERVISERGREENSENSITIVE");
            supervisionRazConso = Translator.Translate("UI_Label", "IDS_SUPERVISERRAZCONSO");
            supervisionHeatingMode = Translator.Translate("UI_Label", "IDS_SUPERVISERHEATINGMODE");
            supervisionAmbientTemperature = Translator.Translate("UI_Label", "IDS_SUPERVISERAMBIENTTEMPERATURE");
            supervisionTemperatureSetpoint = Translator.Translate("UI_Label", "IDS_SUPERVISERTEMPERATURESETPOINT");
            supervisionSummerWinter = Translator.Translate("UI_Label", "IDS_SUPERVISERSUMMERWINTER");
            supervisionThermostatFan = Translator.Translate("UI_Label", "IDS_SUPERVISERTHERMOSTATFAN");
            supervisionMRDND = Translator.Translate("UI_Label", "IDS_SUPERVISERMRDND");
            supervisionRoomService = Translator.Translate("UI_Label", "IDS_SUPERVISERROOMSERVICE");
            supervisionResetRoomService = Translator.Translate("UI_Label", "IDS_SUPERVISERRESETROOMSERVICE");
            supervisionSOSAlarm = Translator.Translate("UI_Label", "IDS_SUPERVISERSOS");
            // N1 reads the key without a numeric ending, while N2 to N5 add N2 to N5 to the key.
            supervisionScenarioN1 = Translator.Translate("UI_Label", "IDS_SUPERVISERSCENARIO");
            supervisionScenarioN2 = Translator.Translate("UI_Label", "IDS_SUPERVISERSCENARION2");
            supervisionScenarioN3 = Translator.Translate("UI_Label", "IDS_SUPERVISERSCENARION3");
            supervisionScenarioN4 = Translator.Translate("UI_Label", "IDS_SUPERVISERSCENARION4");
            supervisionScenarioN5 = Translator.Translate("UI_Label", "IDS_SUPERVISERSCENARION5");
            // Reuses IDS_FILTER, already read for labelFilter, so the two stay identical.
            labelSceneFilter = Translator.Translate("UI_Label", "IDS_FILTER");


            temperatureFormat = Translator.Translate("UI_Label", "IDS_TEMPERATUREFORMAT");
            temperatureChoice = Translator.Translate("UI_Label", "IDS_TEMPTODISPLAY");
            ambient = Translator.Translate("UI_Label", "IDS_AMBIENTTEMPERATURE");
            setpoint = Translator.Translate("UI_Label", "IDS_SETPOINTTEMPERATURE");
            plantType = Translator.Translate("UI_Label", "IDS_PLANTTYPE");
            heatingType = Translator.Translate("UI_Label", "IDS_HEATINGTYPE");
            coolingType = Translator.Translate("UI_Label", "IDS_COOLINGTYPE");

            tempoDoorWithoutPresence = Translator.Translate("UI_Label", "IDS_TEMPODOORWITHOUTPRESENCE");
            tempoDoorWithPresence = Translator.Translate("UI_Label", "IDS_TEMPODOORWITHPRESENCE");
            doorContact = Translator.Translate("UI_Label", "IDS_DOORCONTACT");
            sensor = Translator.Translate("UI_Label", "IDS_SENSOR");

            numberOfOutputUsedOnActuator = Translator.Translate("UI_Label", "IDS_NUMBEROFOUTPUT_FORF430ACTUATOR");

            activationVirtual = Translator.Translate("UI_Label", "IDS_ACTIVATIONVIRTUAL");
            supervisionResetGreenSensitive = Translator.Translate("UI_Label", "IDS_SUPERVISERRESETGREENSENSITIVE");

            version = Translator.Translate("UI_Label", "IDS_VERSION");
            generateEde = Translator.Translate("UI_Label", "IDS_GENERATEEDE");
            labelNameFirmware = Translator.Translate("UI_Label", "IDS_FIRMWARE");
            labelInstallVersion = Translator.Translate("UI_Label", "IDS_INSTALLVERSION");

            luminosityMaxLevel = Translator.Translate("UI_Label", "IDS_LUMINOSITYMAXLEVEL");
            luminosityMinLevel = Translator.Translate("UI_Label", "IDS_LUMINOSITYMINLEVEL");
            enableLuminosity = Translator.Translate("UI_Label", "IDS_ENABLELUMINOSITY");

            //Labels pour la planification horaire
            month = Translator.Translate("UI_Label", "IDS_MONTH");
            day = Translator.Translate("UI_Label", "IDS_DAY");
            namescene = Translator.Translate("UI_Label", "IDS_NAMESCENE");
            timeZone = Translator.Translate("UI_Label", "IDS_TIMEZONE");
            typeAdd = Translator.Translate("UI_Label", "IDS_TYPEADD");
            normallyOpen = Translator.Translate("UI_Label", "IDS_NORMALLYOPEN");
            normallyClose = Translator.Translate("UI_Label", "IDS_NORMALLYCLOSE");
            normallyInScenario = Translator.Translate("UI_Label", "IDS_NORMALLYINSCENARIO");
            normallyNotInScenario = Translator.Translate("UI_Label", "IDS_NORMALLYNOTINSCENARIO");
            polarity = Translator.Translate("UI_Label", "IDS_POLARITY");
            mecaIsControlInScenario = Translator.Translate("UI_Label", "IDS_MECAISCONTROLINSCENARIO");

            heating = Translator.Translate("UI_Label", "IDS_HEATING");
            maxHeating = Translator.Translate("UI_Label", "IDS_MAXHEATING");
            minHeating = Translator.Translate("UI_Label", "IDS_MINHEATING");
            confortHeating = Translator.Translate("UI_Label", "IDS_CONFORTHEATING");
            ecoHeating = Translator.Translate("UI_Label", "IDS_ECOHEATING");
            antifreeze = Translator.Translate("UI_Label", "IDS_ANTIFREEZE");
            cooling = Translator.Translate("UI_Label", "IDS_COOLING");
            maxCooling = Translator.Translate("UI_Label", "IDS_MAXCOOLING");
            minCooling = Translator.Translate("UI_Label", "IDS_MINCOOLING");
            confortCooling = Translator.Translate("UI_Label", "IDS_CONFORTCOOLING");
            ecoCooling = Translator.Translate("UI_Label", "IDS_ECOCOOLING");
            thermalProtection = Translator.Translate("UI_Label", "IDS_THERMALPROTECTION");
            importFromFiles = Translator.Translate("UI_Label", "IDS_IMPORTFROMFILES");
            importFromRc = Translator.Translate("UI_Label", "IDS_IMPORTFROMRC");
            temperatureMaxLevel = Translator.Translate("UI_Label", "IDS_TEMPERATUREMAXLEVEL");
            temperatureMinLevel = Translator.Translate("UI_Label", "IDS_TEMPERATUREMINLEVEL");

            pms = Translator.Translate("UI_Label", "IDS_PMS");
            pmsActiveFunction = Translator.Translate("UI_Label", "IDS_PMSACTIVEFUNCTION");
            functionAvailable = Translator.Translate("UI_Label", "IDS_PMSFUNCTIONAVAILABLE");
            nameExternalScenario = Translator.Translate("UI_Label", "IDS_NAMEEXTERNALSCENARIO");
            triggerEvent = Translator.Translate("UI_Label", "IDS_TRIGGEREVENT");
            releaseEvent = Translator.Translate("UI_Label", "IDS_RELEASEEVENT");

            backLightSetting = Translator.Translate("UI_Label", "IDS_BACKLIGHTSETTING");
            backLightSettingDisplay = Translator.Translate("UI_Label", "IDS_BACKLIGHTSETTINGDISPLAY");
            backLightStandByLevel = Translator.Translate("UI_Label", "IDS_BACKLIGHTSTANDBYLEVEL");

            autoChoice = Translator.Translate("UI_Label", "IDS_AUTOCHOICE");
            continousChoice = Translator.Translate("UI_Label", "IDS_CONTINOUSCHOICE");
            enableChoice = Translator.Translate("UI_Label", "IDS_ENABLECHOICE");
            disableChoice = Translator.Translate("UI_Label", "IDS_DISABLECHOICE");
            heatingFancoilVentilation = Translator.Translate("UI_Label", "IDS_HEATINGFANCOILVENTILATION");
            pushbuttonHeatingFancoilAutoSpeed = Translator.Translate("UI_Label", "IDS_HEATINGPUSHBUTTONFANCOILVENTILATION");
            coolingFancoilVentilation = Translator.Translate("UI_Label", "IDS_COOLINGFANCOILVENTILATION");
            pushbuttonCoolingFancoilAutoSpeed = Translator.Translate("UI_Label", "IDS_COOLINGPUSHBUTTONFANCOILVENTILATION");
            miscellaneous = Translator.Translate("UI_Label", "IDS_MISCELLANEOUS");
            thermostatCalibration = Translator.Translate("UI_Label", "IDS_THERMOSTATCALIBRATION");
            thermostatChangeOver = Translator.Translate("UI_Label", "IDS_AUTOMATICCHANGEOVER");
            thermostatMemory = Translator.Translate("UI_Label", "IDS_THERMOSTAT_MEMORY");
            userSettings = Translator.Translate("UI_Label", "IDS_USERSETTINGS");
            StateUnusedButton = Translator.Translate("UI_Label", "IDS_STATEUNUSEDBUTTON");

            feedbackUpdate = Translator.Translate("UI_Label", "IDS_FEEDBACKUPDATE");
            ledIntensityLevel = Translator.Translate("UI_Label", "IDS_LEDINTENSITYLEVEL");
            LEDFading = Translator.Translate("UI_Label", "IDS_LEDFADING");
            BacklightIntensityStandByLevel = Translator.Translate("UI_Label", "IDS_BACKLIGHTINTENSITYSTANDBYLEVEL");
            WhenBacklightIntensityStandBy = Translator.Translate("UI_Label", "IDS_WHENBACKLIGHTINTENSITYSTANDBYLEVELISOFF");
            DelayTime = Translator.Translate("UI_Label", "IDS_DELAYTIMEBACKLIGHT");
            ProximityActivation = Translator.Translate("UI_Label", "IDS_PROXIMITYACTIVATION");
            SignboardActivationType = Translator.Translate("UI_Label", "IDS_SIGNBOARDACTIVATIONTYPE");
            SIGNBOARD_VALUE_ZERO = Translator.Translate("UI_Label", "IDS_SIGNBOARDACTIVATIONVALUEZERO");
            SIGNBOARD_VALUE_ONE = Translator.Translate("UI_Label", "IDS_SIGNBOARDACTIVATIONVALUEONE");
            SIGNBOARD_VALUE_TWO = Translator.Translate("UI_Label", "IDS_SIGNBOARDACTIVATIONVALUETWO");

            DelayAfterSwitchOffVentilation = Translator.Translate("UI_Label", "IDS_DELAYAFTERSWITCHOFF");
            InfiniteVentilation = Translator.Translate("UI_Label", "IDS_INFINITE");
            FanDelayVentilation = Translator.Translate("UI_Label", "IDS_FANDELAY");

        }
    }



}
