
/*
 * Loads the program's user-interface text through Translator.Translate, one call per field, and
 * keeps each result in a public string field on one of two classes. TranslatorManagerTitle reads
 * every key from the UI_Title category, and TranslatorManagerToolTip reads every key from the
 * UI_ToolTip category. Each class does all of its lookups in its constructor and has no other
 * code. The strings are a snapshot of whatever Translate returns at construction, so showing text
 * for another language takes a new instance. Five title fields get a step-number prefix in front
 * of the translated text.
 */
namespace Product_Configuration_Tool
{
    /// <summary>
    /// Flat container of translated titles, labels, column headers and message-box captions, one
    /// public field per text. The fields are ordinary mutable strings with no change notification.
    /// Code that assigns one later replaces it for every holder of this instance, and nothing is
    /// told about the change. Several fields share a translation key, so they start with identical
    /// text but are independent afterwards.
    /// </summary>
    public class TranslatorManagerTitle
    {
        public string labelTitleSmall;
        public string titleMessageExport;
        public string titleMessageImport;
        public string namelabelWiring;
        public string labelAddRef;
        public string labelUpdateRef;
        public string messageBoxDeleteTitlePeriph;
        public string messageBoxDeleteAllTitlePeriph;
        public string labelTitleSetting;
        public string windowAddScenarioLabelTitle;
        public string windowUpdateScenarioLabelTitle;
        public string messageBoxDeleteTitleScenario;
        public string messageBoxDeleteAllTitleScenario;
        public string titleInput;
        public string titleOutput;
        public string attention;
        public string namelabelScenario;

        public string importantError;
        public string fatalError;

        /// <summary>
        /// Start of the advanced group: a title, then header texts for index, input and output
        /// object, instance and property, external device, and the Troc value and priority, each
        /// from its own key. The Avanced stem is part of these field names and must be used exactly
        /// as written.
        /// </summary>
        public string labeltitleAvanced;
        public string titleAvancedIndexHeader;
        public string titleAvancedInputObjectHeader;
        public string titleAvancedInputInstanceHeader;
        public string titleAvancedInputPropertyHeader;
        public string titleAvancedExternalDeviceHeader;
        public string titleAvancedOutputObjectHeader;
        public string titleAvancedOutputInstanceHeader;
        public string titleAvancedOutputPropertyHeader;
        public string titleAvancedOutputTrocHeader;
        public string titleAvancedTrocValueHeader;
        public string titleAvancedTrocPriorityHeader;
        public string labelTitleAddLineAvanced;
        public string labelTitleUpdateLineAvanced;
        public string labelTitleIdRoom;
        public string labelTitlePeripheral;
        public string titlePeripheral;
        public string titleIdRoom;
        public string titleWiring;
        public string titleScenarios;
        public string titleNameHeader;
        public string titleCreationDateHeader;
        public string titleUpdateDateHeader;
        public string titleOptionsHeader;
        public string titleRcNameHeader;
        public string titleIPAddressHeader;
        public string titleLinkHeader;
        public string titleVersionHeader;
        public string titleMenuHeader;
        public string messageBoxUpdateRefTitle;
        public string messageErrorIDTitle;
        public string avanced;
        public string basic;
        public string modeBasic;
        public string labelScene;
        public string labelCommand;
        public string labelErgonomic;
        public string tabItemBasicHeader;
        public string tabItemAdvancedHeader;
        public string labelLocation;
        public string messageAlert;
        public string nameTabChannel;
        public string labelTitleScenario;
        public string titleOfDoc;
        public string titlePeriph;
        public string titleRoomInfo;
        public string labelWiring;
        public string titleScenario;
        public string titleSystemManagement;
        public string titleColumn1Link;
        public string titleColumn2Link;
        public string titleColumn3Link;
        public string titleColumn4Link;
        public string titleReport;
        public string titleTransfert;
        public string titleMessageSendConfig;
        public string titleMessageSend;
        public string titleTransfertDiagnostic;
        public string messageBoxDeleteTitleProject;
        public string messageBoxDeleteTitleElementWithSubElements;
        public string titleSupervision;
        public string labelTitleSupervision;
        public string labelTitleSupervisionRoom;
        public string labelTitleSupervisionEnergyManagement;
        public string labelTitleSupervisionThermoregulation;
        public string labelTitleSupervisionService;
        public string labelTitleSupervisionScenarios;
        public string titleTableItem;
        public string titleScan;
        public string titleOpenConfig;
        public string titleExport;
        public string titleImport;
        public string titleDeleteProject;
        public string titleDuplicateProject;
        public string titleExportProject;
        public string titleImportProject;
        public string titleUpdateApplication;
        public string labelTitleUpdateSoftwareAvailable;
        public string titleTabItemGeneralThermo;
        public string titleTabItemSettingThermo;
        public string titleTabItemAdvancedThermo;
        public string titleActuators;
        public string titlePumps;
        public string titleProgress;
        public string titleTabItemVirtualKeycard;
        public string titleDeleteConfig;
        public string titleAddRc;
        public string titleGenerateEde;
        public string titleFirmware;
        public string titleresultFirmware;
        public string scheduler;
        public string titleHotelApplication;
        public string titleRef;
        public string titleInstance;
        public string titleExternalScenario;
        public string titleExternalScenarioSupervision;
        public string titleDiagnosticConnection;
        public string titleDiagnosticErrorConnection;
        public string titleDiagnosticDeconnection;

        /// <summary>
        /// Fills each field with one Translate call per line, in source order. No call depends on
        /// another, so the lines can be reordered without changing any result. Nothing here catches
        /// exceptions, so a throwing lookup aborts construction and no instance is produced.
        /// Translate's result is stored unchanged, except in the five fields that get a step
        /// prefix.
        /// </summary>
        public TranslatorManagerTitle()
        {
            // Every call passes UI_Title as the first argument and a key as the second. The key is
            // passed verbatim, so it must match its resource entry exactly, including spellings
            // such as IDS_DATEUPTATE and IDS_TITILECREATEEDEFILE.
            labelTitleSmall = Translator.Translate("UI_Title", "IDS_SMALLTITLE");
            titleMessageExport = Translator.Translate("UI_Title", "IDS_RESULTEXPORT");
            titleMessageImport = Translator.Translate("UI_Title", "IDS_RESULTIMPORT");
            // Prepends the step number to the translated wiring title: if Translate returns
            // "Wiring", the field becomes "3- Wiring". String concatenation treats null as empty,
            // so a null result would still give "3- " rather than null.
            namelabelWiring = "3- " + Translator.Translate("UI_Title", "IDS_TITLEWIRING");
            labelAddRef = Translator.Translate("UI_Title", "IDS_TITLEADDPERIPHERAL");
            labelUpdateRef = Translator.Translate("UI_Title", "IDS_TITLEUPDATEPERIPHERAL");
            messageBoxDeleteTitlePeriph = Translator.Translate("UI_Title", "IDS_DELETEPERIPH");
            messageBoxDeleteAllTitlePeriph = Translator.Translate("UI_Title", "IDS_DELETEALLPERIPH");
            labelTitleSetting = Translator.Translate("UI_Title", "IDS_TITLESETTING");
            windowAddScenarioLabelTitle = Translator.Translate("UI_Title", "IDS_TITLEADDSCENARIO");
            windowUpdateScenarioLabelTitle = Translator.Translate("UI_Title", "IDS_TITLEUPDATESCENARIO");
            messageBoxDeleteTitleScenario = Translator.Translate("UI_Title", "IDS_DELETESCENARIO");
            messageBoxDeleteAllTitleScenario = Translator.Translate("UI_Title", "IDS_DELETEALLSCENARIO");
            // Same pattern for step 4: the field is "4- " followed by the IDS_TITLESCENARIOS text.
            namelabelScenario = "4- " + Translator.Translate("UI_Title", "IDS_TITLESCENARIOS");
            titleInput = Translator.Translate("UI_Title", "IDS_TITLEINPUTS");
            titleOutput = Translator.Translate("UI_Title", "IDS_TITLEOUTPUTS");
            attention = Translator.Translate("UI_Title", "IDS_ATTENTION");
            importantError = Translator.Translate("UI_Title", "IDS_IMPORTANTERROR");
            fatalError = Translator.Translate("UI_Title", "IDS_FATALERROR");

            labeltitleAvanced = Translator.Translate("UI_Title", "IDS_TITLEADVANCED");
            titleAvancedIndexHeader = Translator.Translate("UI_Title", "IDS_INDEX");
            titleAvancedInputObjectHeader = Translator.Translate("UI_Title", "IDS_INPUTOBJECT");
            titleAvancedInputInstanceHeader = Translator.Translate("UI_Title", "IDS_INSTANCEIN");
            titleAvancedInputPropertyHeader = Translator.Translate("UI_Title", "IDS_PROPERTYIN");
            titleAvancedExternalDeviceHeader = Translator.Translate("UI_Title", "IDS_EXTERNALDEVICE");
            titleAvancedOutputObjectHeader = Translator.Translate("UI_Title", "IDS_OUTPUTOBJECT");
            titleAvancedOutputInstanceHeader = Translator.Translate("UI_Title", "IDS_INSTANCEOUT");
            titleAvancedOutputPropertyHeader = Translator.Translate("UI_Title", "IDS_PROPERTYOUT");
            titleAvancedOutputTrocHeader = Translator.Translate("UI_Title", "IDS_TROC");
            titleAvancedTrocValueHeader = Translator.Translate("UI_Title", "IDS_VALUE");
            titleAvancedTrocPriorityHeader = Translator.Translate("UI_Title", "IDS_PRIORITY");
            labelTitleAddLineAvanced = Translator.Translate("UI_Title", "IDS_AVANCEDTITLEADD");
            labelTitleUpdateLineAvanced = Translator.Translate("UI_Title", "IDS_AVANCEDTITLEUPDATE");
            // Steps 1 and 2 are prefixed here. The next four lines read IDS_TITLEIDROOM,
            // IDS_TITLEPERIPHERAL, IDS_TITLEWIRING and IDS_TITLESCENARIOS again without a prefix,
            // so each of those four titles exists in both a numbered and an unnumbered form.
            labelTitleIdRoom = "1- " + Translator.Translate("UI_Title", "IDS_TITLEIDROOM");
            labelTitlePeripheral = "2- " + Translator.Translate("UI_Title", "IDS_TITLEPERIPHERAL");
            titlePeripheral = Translator.Translate("UI_Title", "IDS_TITLEPERIPHERAL");
            titleIdRoom = Translator.Translate("UI_Title", "IDS_TITLEIDROOM");
            titleWiring = Translator.Translate("UI_Title", "IDS_TITLEWIRING");
            titleScenarios = Translator.Translate("UI_Title", "IDS_TITLESCENARIOS");
            titleNameHeader = Translator.Translate("UI_Title", "IDS_PROJECT");
            titleCreationDateHeader = Translator.Translate("UI_Title", "IDS_DATECREATE");
            titleUpdateDateHeader = Translator.Translate("UI_Title", "IDS_DATEUPTATE");
            titleOptionsHeader = Translator.Translate("UI_Title", "IDS_OPTION");
            titleRcNameHeader = Translator.Translate("UI_Title", "IDS_RC");
            titleIPAddressHeader = Translator.Translate("UI_Title", "IDS_IP");
            titleLinkHeader = Translator.Translate("UI_Title", "IDS_LINK");
            titleVersionHeader = Translator.Translate("UI_Title", "IDS_VERSION");
            titleMenuHeader = Translator.Translate("UI_Title", "IDS_MENU");
            // The text comes from IDS_DELETESCENARIOPERIPH. The key, not the field name, decides
            // which string lands in a field, so check the key before reusing this field for
            // another caption.
            messageBoxUpdateRefTitle = Translator.Translate("UI_Title", "IDS_DELETESCENARIOPERIPH");
            messageErrorIDTitle = Translator.Translate("UI_Title", "IDS_ERRORID");
            // avanced and tabItemAdvancedHeader both read IDS_TABITEMAVANCED. basic, modeBasic and
            // tabItemBasicHeader all read IDS_TABITEMBASIC. Editing one of those resource entries
            // therefore changes the starting text of every field that shares it.
            avanced = Translator.Translate("UI_Title", "IDS_TABITEMAVANCED");
            basic = Translator.Translate("UI_Title", "IDS_TABITEMBASIC");
            modeBasic = Translator.Translate("UI_Title", "IDS_TABITEMBASIC");
            labelScene = Translator.Translate("UI_Title", "IDS_SUBTITLESCENE");
            labelCommand = Translator.Translate("UI_Title", "IDS_SUBTITLECOMMAND");
            labelErgonomic = Translator.Translate("UI_Title", "IDS_SUBTITLEERGONOMICCHOICE");
            tabItemBasicHeader = Translator.Translate("UI_Title", "IDS_TABITEMBASIC");
            tabItemAdvancedHeader = Translator.Translate("UI_Title", "IDS_TABITEMAVANCED");
            labelLocation = Translator.Translate("UI_Title", "IDS_LOCATIONCOMMAND");
            messageAlert = Translator.Translate("UI_Title", "IDS_ALERT");
            nameTabChannel = Translator.Translate("UI_Title", "IDS_CHANNEL");
            labelTitleScenario = Translator.Translate("UI_Title", "IDS_TITLESCENARIO");
            titleOfDoc = Translator.Translate("UI_Title", "IDS_NAMEREPORT");
            titlePeriph = Translator.Translate("UI_Title", "IDS_LISTPERIPHERAL");
            titleRoomInfo = Translator.Translate("UI_Title", "IDS_INFOROOM");
            labelWiring = Translator.Translate("UI_Title", "IDS_WIRING");
            titleScenario = Translator.Translate("UI_Title", "IDS_SCENARIO");
            titleSystemManagement = Translator.Translate("UI_Title", "IDS_NAMEBTNSYSTEMMANAGEMENT");
            // Four column titles, each from its own numbered key, IDS_TITLECOLUMNLINK1 to
            // IDS_TITLECOLUMNLINK4. Adding a fifth column would take a new field and a matching
            // key.
            titleColumn1Link = Translator.Translate("UI_Title", "IDS_TITLECOLUMNLINK1");
            titleColumn2Link = Translator.Translate("UI_Title", "IDS_TITLECOLUMNLINK2");
            titleColumn3Link = Translator.Translate("UI_Title", "IDS_TITLECOLUMNLINK3");
            titleColumn4Link = Translator.Translate("UI_Title", "IDS_TITLECOLUMNLINK4");
            titleReport = Translator.Translate("UI_Title", "IDS_TITLERAPPORT");
            titleTransfert = Translator.Translate("UI_Title", "IDS_TITLETRANSFERT");
            // These three read IDS_SENDCONFIGURATION, IDS_TRANSFERTDIAGNOSTIC and IDS_PARAMETER in
            // that order. As elsewhere the key decides the text, so titleMessageSend carries the
            // IDS_TRANSFERTDIAGNOSTIC entry and titleTransfertDiagnostic carries the IDS_PARAMETER
            // entry.
            titleMessageSendConfig = Translator.Translate("UI_Title", "IDS_SENDCONFIGURATION");
            titleMessageSend = Translator.Translate("UI_Title", "IDS_TRANSFERTDIAGNOSTIC");
            titleTransfertDiagnostic = Translator.Translate("UI_Title", "IDS_PARAMETER");
            // IDS_DELETEPROJECT is read twice, here and for titleDeleteProject further down,
            // giving two independent fields with the same starting text.
            messageBoxDeleteTitleProject = Translator.Translate("UI_Title", "IDS_DELETEPROJECT");
            messageBoxDeleteTitleElementWithSubElements = Translator.Translate("UI_Title", "IDS_DELETEELEMENTWITHSUBELEMENTS");
            titleSupervision = Translator.Translate("UI_Title", "IDS_SUPERVISION");
            // Step 5: labelTitleSupervision is the IDS_SUPERVISION text with a "5- " prefix, while
            // the line above keeps the plain form in titleSupervision.
            labelTitleSupervision = "5- " + Translator.Translate("UI_Title", "IDS_SUPERVISION");
            labelTitleSupervisionRoom = Translator.Translate("UI_Title", "IDS_SUPERVISIONROOM");
            labelTitleSupervisionEnergyManagement = Translator.Translate("UI_Title", "IDS_SUPERVISIONENERGYMANAGEMENT");
            labelTitleSupervisionThermoregulation = Translator.Translate("UI_Title", "IDS_SUPERVISIONTHERMOREGULATION");
            labelTitleSupervisionService = Translator.Translate("UI_Title", "IDS_SUPERVISIONSERVICE");
            labelTitleSupervisionScenarios = Translator.Translate("UI_Title", "IDS_SUPERVISIONSCENARIO");
            titleTableItem = Translator.Translate("UI_Title", "IDS_TITLETABLEITEM");
            titleScan = Translator.Translate("UI_Title", "IDS_TITLESCAN");
            titleOpenConfig = Translator.Translate("UI_Title", "IDS_OPENCONFIG");
            // titleExport and titleImport read IDS_TITLEEXPORTWAIT and IDS_TITLEIMPORTWAIT. These
            // keys are separate from IDS_TITLEEXPORTPROJECT and IDS_TITLEIMPORTPROJECT, which fill
            // titleExportProject and titleImportProject a few lines below.
            titleExport = Translator.Translate("UI_Title", "IDS_TITLEEXPORTWAIT");
            titleImport = Translator.Translate("UI_Title", "IDS_TITLEIMPORTWAIT");
            titleDeleteProject = Translator.Translate("UI_Title", "IDS_DELETEPROJECT");
            titleDuplicateProject = Translator.Translate("UI_Title", "IDS_TITLEDUPLICATEPROJECT");
            titleExportProject = Translator.Translate("UI_Title", "IDS_TITLEEXPORTPROJECT");
            titleImportProject = Translator.Translate("UI_Title", "IDS_TITLEIMPORTPROJECT");
            titleUpdateApplication = Translator.Translate("UI_Title", "IDS_TITLEUPDATEAPPLICATION");
            labelTitleUpdateSoftwareAvailable = Translator.Translate("UI_Title", "IDS_TITLEUPDATESOFTWAREAVAILABLE");
            titleTabItemGeneralThermo = Translator.Translate("UI_Title", "IDS_GENERALTHERMO");
            titleTabItemSettingThermo = Translator.Translate("UI_Title", "IDS_SETTINGTHERMO");
            titleTabItemAdvancedThermo = Translator.Translate("UI_Title", "IDS_ADVANCEDTHERMO");
            titleActuators = Translator.Translate("UI_Title", "IDS_ACTUATOR");
            titlePumps = Translator.Translate("UI_Title", "IDS_PUMP");
            titleProgress = Translator.Translate("UI_Title", "IDS_PROGRESS");
            titleTabItemVirtualKeycard = Translator.Translate("UI_Title", "IDS_VIRTUALKEYCARD");
            titleDeleteConfig = Translator.Translate("UI_Title", "IDS_DELETECONFIG");
            titleAddRc = Translator.Translate("UI_Title", "IDS_ADDRC");
            titleGenerateEde = Translator.Translate("UI_Title", "IDS_TITILECREATEEDEFILE");
            titleFirmware = Translator.Translate("UI_Title", "IDS_FIRMWARE");
            titleresultFirmware = Translator.Translate("UI_Title", "IDS_RESULTFIRMWARE");
            scheduler = Translator.Translate("UI_Title", "IDS_SCHEDULER");
            titleHotelApplication = Translator.Translate("UI_Title", "IDS_HOTELAPP");
            titleRef = Translator.Translate("UI_Title", "IDS_REFERENCE");
            titleInstance = Translator.Translate("UI_Title", "IDS_INSTANCE");
            titleExternalScenario = Translator.Translate("UI_Title", "IDS_EXTERNALSCENARIO");
            titleExternalScenarioSupervision = Translator.Translate("UI_Title", "IDS_EXTERNALSCENARIOSUPERVISION");
            titleDiagnosticConnection = Translator.Translate("UI_Title", "IDS_DIAGNOSTICCONNECTION");
            titleDiagnosticErrorConnection = Translator.Translate("UI_Title", "IDS_DIAGNOSTICERRORCONNECTION");
            // Last lookup. Its key, IDS_DIAGNOSTICDECONNETION, is passed as written, so changing
            // its spelling here means changing the resource key too.
            titleDiagnosticDeconnection = Translator.Translate("UI_Title", "IDS_DIAGNOSTICDECONNETION");
        }
    }

    /// <summary>
    /// Same pattern as TranslatorManagerTitle, but for tooltip texts: one public mutable string per
    /// tooltip, all read from the UI_ToolTip category when the instance is constructed. The field
    /// names mix casings, such as ToolTipYes beside tooltipTitleOpenProjectOK, so callers must use
    /// each name exactly as declared.
    /// </summary>
    public class TranslatorManagerToolTip
    {
        public string duplicateProjectHome;
        public string exportProjectHome;
        public string deleteProjectHome;
        public string doubleclickHome;
        public string nameSearchHome;
        public string helpHome;
        public string minimizeWindowHome;
        public string closeAppliHome;
        public string doubleclickProject;
        public string addRcProject;
        public string openConfProject;
        public string deleteConfProject;
        public string closeProjet;
        public string rcNoDetected;
        public string addBuildingProject;
        public string addZoneProject;
        public string addRoomProject;
        public string deleteElemntProject;
        public string sheachRcProject;
        public string closeConfig;
        public string openExpert;
        public string addLineExpert;
        public string addLineToExpert;
        public string updateLineExpert;
        public string deleteLineExpert;
        public string saveExpert;
        public string moveUpToFirstExpert;
        public string moveDownToLastExpert;
        public string moveUpALine;
        public string moveDownALine;
        public string nameRcStept1;
        public string addressMacStep1;
        public string btnHotelStep2;
        public string btnproductStep2;
        public string updateProductStep2;
        public string deleteProductStep2;
        public string selectReferenceStep2;
        public string identifierStep2;
        public string descriptionStep2;
        public string duplicateScenarioStep4;
        public string viewScenarioStep4;
        public string updateScenarioStep4;
        public string deleteScenarioStep4;
        public string createfileEDE;
        public string ToolTipYes;
        public string ToolTipNo;
        public string ToolTipResetEvent;
        public string ToolTipResetDefaultValueUserSettings;
        public string disableProject;

        /// <summary>
        /// Separate group, also assigned after the main block in the constructor. allowToProjectBut
        /// reads IDS_ALLOWTOOPENPROJECTBUT, and the three tooltipTitleOpenProject fields read the
        /// OK, BLOCKED and WARNING variants of one key stem.
        /// </summary>
        public string allowToProjectBut;
        public string tooltipTitleOpenProjectOK;
        public string tooltipTitleOpenProjectBlock;
        public string tooltipTitleOpenProjectWarning;
        public string tooltipTransferImpossibleOnFirmwareIncompatible;
        public string tooltipIncompatibilityBetweenProjectAndDetectedHardware;

        /// <summary>
        /// Fills the tooltip fields with independent Translate calls, so assignment order carries
        /// no meaning. For example, disableProject is declared last in the first group but assigned
        /// fifth. An exception from any call aborts construction, and results are stored unchanged.
        /// </summary>
        public TranslatorManagerToolTip()
        {
            // Keys are passed verbatim as the second argument, including spellings such as
            // IDS_ADDBUILDINDPROJECT and IDS_UPDATEPDROUCTSTEP2. They must stay identical to the
            // resource entries they look up.
            duplicateProjectHome = Translator.Translate("UI_ToolTip", "IDS_DUPLICATEHOME");
            exportProjectHome = Translator.Translate("UI_ToolTip", "IDS_EXPORTPROJECTHOME");
            deleteProjectHome = Translator.Translate("UI_ToolTip", "IDS_DELETEPROJETHOME");
            doubleclickHome = Translator.Translate("UI_ToolTip", "IDS_DOUBLECLICKHOME");
            disableProject = Translator.Translate("UI_ToolTip", "IDS_PROJECTISDISABLE");
            nameSearchHome = Translator.Translate("UI_ToolTip", "IDS_NAMESEARCH");
            helpHome = Translator.Translate("UI_ToolTip", "IDS_HELPHOME");
            minimizeWindowHome = Translator.Translate("UI_ToolTip", "IDS_MINIMIZEWINDOWHOME");
            closeAppliHome = Translator.Translate("UI_ToolTip", "IDS_CLOSEAPPLIHOME");
            doubleclickProject = Translator.Translate("UI_ToolTip", "IDS_DOUBLECLICKPROJECT");
            addRcProject = Translator.Translate("UI_ToolTip", "IDS_ADDRCPROJECT");
            openConfProject = Translator.Translate("UI_ToolTip", "IDS_OPENCONFPROJECT");
            deleteConfProject = Translator.Translate("UI_ToolTip", "IDS_DELETECONFPROJECT");
            closeProjet = Translator.Translate("UI_ToolTip", "IDS_CLOSEPROJECT");
            rcNoDetected = Translator.Translate("UI_ToolTip", "IDS_RCNODETECTED");
            addBuildingProject = Translator.Translate("UI_ToolTip", "IDS_ADDBUILDINDPROJECT");
            addZoneProject = Translator.Translate("UI_ToolTip", "IDS_ADDZONEPROJECT");
            addRoomProject = Translator.Translate("UI_ToolTip", "IDS_ADDROOMPROJECT");
            deleteElemntProject = Translator.Translate("UI_ToolTip", "IDS_DELETEELEMENTPROJECT");
            sheachRcProject = Translator.Translate("UI_ToolTip", "IDS_SEARCHRCPROJECT");
            closeConfig = Translator.Translate("UI_ToolTip", "IDS_CLOSECONFIG");
            openExpert = Translator.Translate("UI_ToolTip", "IDS_OPENEXPERT");
            addLineExpert = Translator.Translate("UI_ToolTip", "IDS_ADDLINEEXPERT");
            addLineToExpert = Translator.Translate("UI_ToolTip", "IDS_ADDLINETOEXPERT");
            updateLineExpert = Translator.Translate("UI_ToolTip", "IDS_UPDATELINEEXPERT");
            deleteLineExpert = Translator.Translate("UI_ToolTip", "IDS_DELETELINEEXPERT");
            saveExpert = Translator.Translate("UI_ToolTip", "IDS_SAVEEXPERT");
            moveUpToFirstExpert = Translator.Translate("UI_ToolTip", "IDS_MOVETOFIRSTEXPERT");
            moveDownToLastExpert = Translator.Translate("UI_ToolTip", "IDS_MOVETOLASTEXPERT");
            moveUpALine = Translator.Translate("UI_ToolTip", "IDS_MOVEUPALINEEXPERT");
            moveDownALine = Translator.Translate("UI_ToolTip", "IDS_MOVEDOWNALINEEXPERT");
            // Unlike the numbered titles, the step-named tooltip fields get no prefix; the step
            // number appears only in the field and key names.
            nameRcStept1 = Translator.Translate("UI_ToolTip", "IDS_NAMERCSTEP1");
            addressMacStep1 = Translator.Translate("UI_ToolTip", "IDS_ADDRESSMACSTEP1");
            btnHotelStep2 = Translator.Translate("UI_ToolTip", "IDS_BTNHOTELSTEP2");
            btnproductStep2 = Translator.Translate("UI_ToolTip", "IDS_BTNPRODUCTSTEP2");
            updateProductStep2 = Translator.Translate("UI_ToolTip", "IDS_UPDATEPDROUCTSTEP2");
            deleteProductStep2 = Translator.Translate("UI_ToolTip", "IDS_DELETEPRODUCTSTEP2");
            selectReferenceStep2 = Translator.Translate("UI_ToolTip", "IDS_SELECTREFERENCESTEP2");
            identifierStep2 = Translator.Translate("UI_ToolTip", "IDS_IDENTIFIERSTEP2");
            descriptionStep2 = Translator.Translate("UI_ToolTip", "IDS_DESCRIPTIONSTEP2");
            duplicateScenarioStep4 = Translator.Translate("UI_ToolTip", "IDS_DUPLICATESCENARIOSTEP4");
            viewScenarioStep4 = Translator.Translate("UI_ToolTip", "IDS_VIEWSCENARIOSTEP4");
            updateScenarioStep4 = Translator.Translate("UI_ToolTip", "IDS_UPDATESCENARIOSTEP4");
            deleteScenarioStep4 = Translator.Translate("UI_ToolTip", "IDS_DELETESCENARIOSTEP4");
            createfileEDE = Translator.Translate("UI_ToolTip", "IDS_EXPORTEDE");
            ToolTipYes = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPYES");
            ToolTipNo = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPNO");
            ToolTipResetEvent = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPRESETEVENT");
            ToolTipResetDefaultValueUserSettings = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPRESETDEFAULTVALUEUSERSETTINGS");

            allowToProjectBut = Translator.Translate("UI_ToolTip", "IDS_ALLOWTOOPENPROJECTBUT");
            tooltipTitleOpenProjectOK = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPTITLEALLOWTOOPENPROJECTOK");
            tooltipTitleOpenProjectBlock = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPTITLEALLOWTOOPENPROJECTBLOCKED");
            tooltipTitleOpenProjectWarning = Translator.Translate("UI_ToolTip", "IDS_TOOLTIPTITLEALLOWTOOPENPROJECTWARNING");
            // This field reads IDS_FIRWMARENOTCOMPATIBLEWITHSOFTWAREVERSION. The key is passed as
            // written, and the field name plays no part in the lookup.
            tooltipTransferImpossibleOnFirmwareIncompatible = Translator.Translate("UI_ToolTip", "IDS_FIRWMARENOTCOMPATIBLEWITHSOFTWAREVERSION");
            tooltipIncompatibilityBetweenProjectAndDetectedHardware = Translator.Translate("UI_ToolTip", "IDS_INCOMPATIBILITYBETWEENPROJECTANDDETECTEDHARDWARE");
        }
    }
}
