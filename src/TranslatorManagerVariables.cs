/*
 * Builds localized labels for the configuration tool when an instance is created, asking
 * Translator for each key of the "Variable" module. Labels that need a reverse lookup are kept as
 * TranslatorDefinition values holding the translated text, the key and the module, and each one is
 * also appended to listTranslatorDefinitionVariable. Plain labels are kept only as translated
 * strings and can't be looked up. The two lookup methods search that list, one from displayed text
 * back to key and module, the other from key and module to text. The list is filled in the
 * constructor's call order, not field order, so lookups reflect what Translator returned at
 * construction time.
 */
using System;
using System.Collections.Generic;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Holds one field per label plus the registry list; every value comes from the constructor, so
    /// creating a new instance is the only way these methods refresh the labels. All fields are
    /// public and writable, so a caller that overwrites a field changes only that field, not the
    /// matching list entry.
    /// </summary>
    public class TranslatorManagerVariables
    {
        /// <summary>
        /// Registry searched by GetTranslationStructureFromReference and
        /// GetReferenceFromTranslationStructure. The field initializer runs before the constructor
        /// body, so the list already exists when BuildStructureTranslatorDefinition first appends
        /// to it. In this class only that method adds entries, and only when its Translator call
        /// succeeds.
        /// </summary>
        public List<TranslatorDefinition> listTranslatorDefinitionVariable = new List<TranslatorDefinition>();

        //=== Public Property ===
        /// <summary>
        /// This variable is provided by external soft (IDS_ACTIONLONGPUSH)
        /// </summary>
        public TranslatorDefinition actionLongPush;
        /// <summary>
        /// This variable is provided by external soft (IDS_ACTIONSHORTPUSH)
        /// </summary>
        public TranslatorDefinition actionShortPush;
        /// <summary>
        /// This variable is provided by external soft (IDS_ACTIONRELEASE)
        /// </summary>
        public TranslatorDefinition actionRelease;

        /// <summary>
        /// This variable is provided by external soft (don't exist in Public Installer database)
        /// In Tools this variable must be IDS_ACTIONTOGGLE1
        /// </summary>
        public TranslatorDefinition actionToggle1;
        /// <summary>
        /// This variable is provided by external soft (don't exist in Public Installer database)
        /// In Tools this variable must be IDS_ACTIONTOGGLE2
        /// </summary>
        public TranslatorDefinition actionToggle2;

        /// <summary>
        /// This variable is provided by external soft (IDS_INSERTAFTERTIMEEVENT)
        /// </summary>
        public TranslatorDefinition actionInsertAfterTimeEvent;
        /// <summary>
        /// This variable is provided by external soft (IDS_REMOVEAFTERTIMEEVENT)
        /// </summary>
        public TranslatorDefinition actionRemoveAfterTimeEvent;
        /// <summary>
        /// This variable is provided by external soft (IDS_STARTEVENT)
        /// </summary>
        public TranslatorDefinition actionStartEvent;
        /// <summary>
        /// This variable is provided by external soft (IDS_ENDEVENT)
        /// </summary>
        public TranslatorDefinition actionEndEvent;

        /// <summary>
        /// Each of the fields from here to overridePriority is set in the constructor through
        /// BuildStructureTranslatorDefinition, so each has a list entry that both lookup methods
        /// can find, unless its Translator call threw.
        /// </summary>
        public TranslatorDefinition onOff1Btn;
        public TranslatorDefinition onOff2Btn;
        public TranslatorDefinition upDownStop;
        public TranslatorDefinition onOffDim;
        public TranslatorDefinition onOffDim1Btn;
        public TranslatorDefinition insertRemoveEvent;
        public TranslatorDefinition startEndEvent;
        public TranslatorDefinition dndStop1Btn;
        public TranslatorDefinition mrStop1Btn;
        public TranslatorDefinition dndStop2Btn;
        public TranslatorDefinition mrStop2Btn;
        public TranslatorDefinition upStop1Btn;
        public TranslatorDefinition upStop2Btn;
        public TranslatorDefinition downStop1Btn;
        public TranslatorDefinition downStop2Btn;
        public TranslatorDefinition dimStop;
        public TranslatorDefinition upDownStopSlat;
        public TranslatorDefinition slatStop;
        public TranslatorDefinition on;
        public TranslatorDefinition off;
        public TranslatorDefinition up;
        public TranslatorDefinition down;
        public TranslatorDefinition stop;
        public TranslatorDefinition dnd;
        public TranslatorDefinition mr;
        public TranslatorDefinition rgs;
        public TranslatorDefinition norgs;
        public TranslatorDefinition Open;
        public TranslatorDefinition Close;
        public TranslatorDefinition PartialOpening;
        public TranslatorDefinition NotUsed;
        public TranslatorDefinition dimPlus;
        public TranslatorDefinition dimMoins;
        public TranslatorDefinition slatPlus;
        public TranslatorDefinition slatMoins;
        public TranslatorDefinition stopSlat;
        public TranslatorDefinition delayedOn;
        public TranslatorDefinition delayedOff;
        public TranslatorDefinition timeOn;
        public TranslatorDefinition relinquish;
        public TranslatorDefinition enable;
        public TranslatorDefinition disable;
        public TranslatorDefinition enableOff;
        public TranslatorDefinition enableOn;
        public TranslatorDefinition offDisable;
        public TranslatorDefinition onDisable;
        public TranslatorDefinition singlePush;
        public TranslatorDefinition singleSwitch;
        public TranslatorDefinition doublePush;
        public TranslatorDefinition doubleSwitch;
        public TranslatorDefinition incomplete;
        public TranslatorDefinition complete;
        public TranslatorDefinition lowPriority;
        public TranslatorDefinition manualOperator;
        public TranslatorDefinition derogation;
        public TranslatorDefinition overridePriority;


        #region Binding

        /// <summary>
        /// String fields in this group hold only translated text with no key or module, and they
        /// are never added to the registry list. Passing one of these texts to
        /// GetTranslationStructureFromReference finds nothing, unless a registered entry happens to
        /// have the same text.
        /// </summary>
        public string nameDataTheInfo;
        public string dimmer;
        public string actuator;
        public string shutter;
        public string command;
        public string sensor;
        public string keycard;
        public string service;

        public string copy;

        public string nameOutput;
        public string defaultRoomControllerPrefix;

        public string all;
        public string second;
        public string minute;
        public string hours;

        public string one;
        public string two;
        public string three;
        public string four;
        public string five;

        public string ten;
        public string twenty;
        public string thirty;
        public string fortyFive;

        public string immediat;

        public string nameFirstItemState;
        public string bus;
        public string mechanical;

        public string nameState;

        public string no;
        public string yes;

        public string valide;
        public string messageSuccess;
        public string messageError;

        public string and;

        public string english;
        public string french;
        public string log;
        public string linear;

        public string low;
        public string medium;
        public string high;
        public string veryHigh;

        public string head1;
        public string head2;

        public string head1OrHead2;
        public string head1AndHead2;

        /// <summary>
        /// select is a TranslatorDefinition among plain strings, so unlike its neighbours it is
        /// registered and can be resolved back to IDS_SELECT. The indicator string below it is not
        /// registered.
        /// </summary>
        public TranslatorDefinition select;
        public string indicator;

        public TranslatorDefinition dndMurEvent;
        public TranslatorDefinition dndEvent;
        public TranslatorDefinition murEvent;
        public TranslatorDefinition rgsEvent;
        public TranslatorDefinition norgsEvent;

        public string italian;
        public string chinese;

        // Heating actuator
        public string actuatorThermo;
        public string thermostat;
        /// <summary>
        /// The heating actuator types below are all built through
        /// BuildStructureTranslatorDefinition, so a stored actuator label can be turned back into
        /// its key with GetTranslationStructureFromReference.
        /// </summary>
        public TranslatorDefinition thermopumpactuator;
        public TranslatorDefinition pipes4fancoilactuatorwith010vvalves;
        public TranslatorDefinition pipes2fancoilactuatorwith010vspeed;
        public TranslatorDefinition pipes4fancoilactuatorwith010vspeed;
        public TranslatorDefinition pipes2fancoilactuatorwith010vvalves;
        public TranslatorDefinition pipes2fancoilactuatoronoff;
        public TranslatorDefinition opencloseactuator;
        public TranslatorDefinition thermoonoffactuator;
        public TranslatorDefinition temperaturecontrol4pipesfancoilactuator;
        public TranslatorDefinition temperaturecontrol4pipesfancoilactuatoronoff;
        public TranslatorDefinition temperaturecontrol2pipesfancoilactuator;
        public TranslatorDefinition thermo3pointsvalveactuator;

        /// <summary>
        /// Installation mode labels (not installed, heating and cooling, cooling, heating), each
        /// registered with its own key.
        /// </summary>
        public TranslatorDefinition notinstaling;
        public TranslatorDefinition heatingandcooling;
        public TranslatorDefinition cooling;
        public TranslatorDefinition heating;

        public TranslatorDefinition confortEvent;
        public TranslatorDefinition confort2Event;
        public TranslatorDefinition ecoEvent;

        public TranslatorDefinition confortConfort2;
        public TranslatorDefinition confortEco;
        public TranslatorDefinition confort2Eco;

        /// <summary>
        /// Comfort, eco and protection modes, alone and combined with fan settings. In the
        /// constructor they are registered in a different order from this declaration order, and
        /// that registration order decides which entry Find reaches first.
        /// </summary>
        public TranslatorDefinition confort;
        public TranslatorDefinition confortFanAuto;
        public TranslatorDefinition confortFanSpeed1;
        public TranslatorDefinition confort2;
        public TranslatorDefinition eco;
        public TranslatorDefinition ecoFanAuto;
        public TranslatorDefinition ecoFanSpeed1;
        public TranslatorDefinition protection;
        public TranslatorDefinition protectionFanAuto;

        public TranslatorDefinition fanAuto;
        public TranslatorDefinition fanSpeed1;
        public TranslatorDefinition fanSpeed2;
        public TranslatorDefinition fanSpeed3;

        public string selectActuator;
        public string selectPump;
        public string selectFunction;
        // EndHeating actuator

        public TranslatorDefinition thermo010VValveActuator;
        public TranslatorDefinition welcomeEvent;
        public TranslatorDefinition openDoorEvent;
        public TranslatorDefinition goodbyeEvent;
        public TranslatorDefinition virtualKeycard;

        // Luminosity
        // Ceiling light
        // Dimplex light
        public TranslatorDefinition maxLevel;

        public TranslatorDefinition presence;
        public TranslatorDefinition absence;
        public TranslatorDefinition presenceAbsence;
        public TranslatorDefinition doorEvent;
        /// <summary>
        /// Ten separate entries, IDS_ENABLE10 through IDS_ENABLE100, one per step of ten. Each is a
        /// distinct key, not a value computed from a number.
        /// </summary>
        public TranslatorDefinition enable10;
        public TranslatorDefinition enable20;
        public TranslatorDefinition enable30;
        public TranslatorDefinition enable40;
        public TranslatorDefinition enable50;
        public TranslatorDefinition enable60;
        public TranslatorDefinition enable70;
        public TranslatorDefinition enable80;
        public TranslatorDefinition enable90;
        public TranslatorDefinition enable100;

        public TranslatorDefinition maxLuminosityLevel;
        public TranslatorDefinition minLuminosityLevel;
        public TranslatorDefinition minLuminosityLevelMaxLuminosityLevel;
        public TranslatorDefinition delayedLevel;
        public TranslatorDefinition goToTimeLevel;

        /// <summary>
        /// Day names are stored as plain strings only. thurday holds the text for the key
        /// IDS_THURSDAY.
        /// </summary>
        public string monday;
        public string tuesday;
        public string wednesday;
        public string thurday;
        public string friday;
        public string saturday;
        public string sunday;

        public string luminosity;
        // EndCeiling light
        // EndDimplex light

        #region Scheduler
        public TranslatorDefinition scheduler;
        public string broadcast;
        public string groupeAdd;
        public string time;

        // End Scheduler
        #endregion

        #region Temperature
        public TranslatorDefinition maxTemperatureLevel;
        public TranslatorDefinition minTemperatureLevel;
        public TranslatorDefinition minTemperatureLevelMaxTemperatureLevel;
        // End Temperature
        #endregion

        public string phobe;
        public string userinterface;
        public string gui;

        // Scenario and schedule
        public string thermostatSlave;
        // EndScenario and schedule

        #region PMS
        public TranslatorDefinition checkIn;
        public TranslatorDefinition checkOut;
        public TranslatorDefinition pms;
        // EndPMS
        #endregion

        #region GUI+V11uniquement
        public TranslatorDefinition externalScenario;
        public TranslatorDefinition enableDisable;
        public TranslatorDefinition enableDisable2b;
        public string externalScenarioSupervision;
        #endregion

        #region RCU
        public string scanGlobal;
        public string scanMAC;

        public TranslatorDefinition stateChanged; //changement d'état (VMC et Clim)
        public TranslatorDefinition endOfTemp;//fin de temporisation
        public TranslatorDefinition durationAfterTimeEvent;

        public TranslatorDefinition DimmerStateChanged; //changement d'état des états logique du luminaire

        public TranslatorDefinition stateChangedStateChanged;//changement d'état des états logique
        public TranslatorDefinition ecocomfortevent;
        public TranslatorDefinition nothermostatevent;
        public TranslatorDefinition date;
        public TranslatorDefinition startScanEvent;
        public TranslatorDefinition stopScanEvent;

        public TranslatorDefinition RCU;
        /// <summary>
        /// Translated names of the project languages, from the IDS_PROJECTLANG_FR, _EN, _IT and _CH
        /// keys. They are separate from the english, french, italian and chinese strings above,
        /// which come from other keys.
        /// </summary>
        public string ProjectLangFrench;
        public string ProjectLangEnglish;
        public string ProjectLangItalian;
        public string ProjectLangChinese;

        // Language
        public string aSwitch = "Interrupteur";
        /// <summary>
        /// The literal values here and in aSwitch are what the fields hold only before the
        /// constructor body runs. The constructor then replaces them with the IDS_PUSH and
        /// IDS_SWITCH translations.
        /// </summary>
        public string aPush = "Poussoir";
        #endregion


        // Default Project prefix
        public string defaultProjectPrefix = "Project ";
        /// <summary>
        /// Like defaultProjectPrefix, these English literals are replaced in the constructor by the
        /// IDS_BUILDING, IDS_ZONE and IDS_ROOM translations. Each literal ends with a space.
        /// </summary>
        public string defaultBuildingPrefix = "Building ";
        public string defaultBuildingStoreyPrefix = "Zone ";
        public string defaultSpacePrefix = "Room ";


        #region Structure
        /// <summary>
        /// Value type. Each copy returned by BuildStructureTranslatorDefinition or Find is
        /// independent, so changing a field of one copy never changes the copy stored in the list
        /// or in another field.
        /// </summary>
        public struct TranslatorDefinition
        {
            /// <summary>
            /// Translated text as Translator returned it. GetTranslationStructureFromReference
            /// compares against this value exactly, with ordinal, case-sensitive string equality.
            /// </summary>
            public string name;
            /// <summary>
            /// Key passed to Translator, for example "IDS_ON". Together with theModule, it is the
            /// search key of GetReferenceFromTranslationStructure.
            /// </summary>
            public string theIds;
            /// <summary>
            /// Module passed to Translator. Every call in the constructor passes "Variable", so
            /// every registered entry holds that module.
            /// </summary>
            public string theModule;
        }
        #endregion

        #endregion

        /// <summary>
        /// Fills every label field once. Calls to BuildStructureTranslatorDefinition register their
        /// result in the list and log any Translator failure. Direct Translator.Translate calls are
        /// not wrapped, so an exception from one of them escapes the constructor. Fields set before
        /// it keep their values, and no instance is returned.
        /// </summary>
        public TranslatorManagerVariables()
        {
            // First registration. For example, the call for IDS_ACTIONLONGPUSH stores its
            // translated text, the key "IDS_ACTIONLONGPUSH" and the module "Variable", and the
            // struct becomes entry 0 of the list.
            actionLongPush = BuildStructureTranslatorDefinition("Variable", "IDS_ACTIONLONGPUSH");
            actionShortPush = BuildStructureTranslatorDefinition("Variable", "IDS_ACTIONSHORTPUSH");
            actionRelease = BuildStructureTranslatorDefinition("Variable", "IDS_ACTIONRELEASE");
           
            actionInsertAfterTimeEvent = BuildStructureTranslatorDefinition("Variable", "IDS_INSERTAFTERTIMEEVENT");
            actionRemoveAfterTimeEvent = BuildStructureTranslatorDefinition("Variable", "IDS_REMOVEAFTERTIMEEVENT");
            actionStartEvent = BuildStructureTranslatorDefinition("Variable", "IDS_STARTEVENT");
            actionEndEvent = BuildStructureTranslatorDefinition("Variable", "IDS_ENDEVENT");

            onOff1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_ONOFF1BTN");
            onOff2Btn = BuildStructureTranslatorDefinition("Variable", "IDS_ONOFF2BTN");
            upDownStop = BuildStructureTranslatorDefinition("Variable", "IDS_UPDOWNSTOP");
            onOffDim = BuildStructureTranslatorDefinition("Variable", "IDS_ONOFFDIM");
            insertRemoveEvent = BuildStructureTranslatorDefinition("Variable", "IDS_INSERTREMOVEEVENT");
            startEndEvent = BuildStructureTranslatorDefinition("Variable", "IDS_STARTENDEVENT");

            // The two-button stop variants take the keys IDS_DNDSTOP and IDS_MRSTOP. The
            // one-button variants, registered further down, take the 1BTN keys.
            dndStop2Btn = BuildStructureTranslatorDefinition("Variable", "IDS_DNDSTOP");
            mrStop2Btn = BuildStructureTranslatorDefinition("Variable", "IDS_MRSTOP");


            upStop1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_UPSTOP1BTN");
            upStop2Btn = BuildStructureTranslatorDefinition("Variable", "IDS_UPSTOP2BTN");
            downStop1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_DOWNSTOP1BTN");
            downStop2Btn = BuildStructureTranslatorDefinition("Variable", "IDS_DOWNSTOP2BTN");
            dimStop = BuildStructureTranslatorDefinition("Variable", "IDS_DIMSTOP");
            upDownStopSlat = BuildStructureTranslatorDefinition("Variable", "IDS_UPDOWNSTOPSLAT");
            slatStop = BuildStructureTranslatorDefinition("Variable", "IDS_SLATSTOP");
            
            
       
            // Single-state labels such as on, off, up, down and stop. Each is registered, so its
            // stored text maps back to keys like IDS_ON.
            on = BuildStructureTranslatorDefinition("Variable", "IDS_ON");
            off = BuildStructureTranslatorDefinition("Variable", "IDS_OFF");
            up = BuildStructureTranslatorDefinition("Variable", "IDS_UP");
            down = BuildStructureTranslatorDefinition("Variable", "IDS_DOWN");
            stop = BuildStructureTranslatorDefinition("Variable", "IDS_STOP");
            dnd = BuildStructureTranslatorDefinition("Variable", "IDS_DND");
            mr = BuildStructureTranslatorDefinition("Variable", "IDS_MR");
            rgs = BuildStructureTranslatorDefinition("Variable", "IDS_RGS");
            norgs = BuildStructureTranslatorDefinition("Variable", "IDS_NORGS");
            Open = BuildStructureTranslatorDefinition("Variable", "IDS_OPEN");
            Close = BuildStructureTranslatorDefinition("Variable", "IDS_CLOSE");
            PartialOpening = BuildStructureTranslatorDefinition("Variable", "IDS_PARTIALOPENING");
            NotUsed = BuildStructureTranslatorDefinition("Variable", "IDS_NOTUSED");

            

            // Registered minus before plus, so in the list dimMoins precedes dimPlus even though
            // the fields are declared the other way round.
            dimMoins = BuildStructureTranslatorDefinition("Variable", "IDS_DIMMOINS");
            dimPlus = BuildStructureTranslatorDefinition("Variable", "IDS_DIMPLUS");
            slatMoins = BuildStructureTranslatorDefinition("Variable", "IDS_SLATMOINS");
            slatPlus = BuildStructureTranslatorDefinition("Variable", "IDS_SLATPLUS");
            stopSlat = BuildStructureTranslatorDefinition("Variable", "IDS_STOPSLAT");

            

            onOffDim1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_ONOFFDIM1BTN");


            dndStop1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_DNDSTOP1BTN");
            mrStop1Btn = BuildStructureTranslatorDefinition("Variable", "IDS_MRSTOP1BTN");

            // actionToggle2 is registered before actionToggle1, which is the reverse of their
            // declaration order.
            actionToggle2 = BuildStructureTranslatorDefinition("Variable", "IDS_ACTIONTOGGLE2");
            actionToggle1 = BuildStructureTranslatorDefinition("Variable", "IDS_ACTIONTOGGLE1");


            // The keys here and for timeOn below don't follow the field names. The reverse lookup
            // reports these key strings, for example IDS_ALLUMAGERETARDER for the delayedOn text.
            delayedOn = BuildStructureTranslatorDefinition("Variable", "IDS_ALLUMAGERETARDER");
            delayedOff = BuildStructureTranslatorDefinition("Variable", "IDS_EXTENSIONRETARDER");

            timeOn = BuildStructureTranslatorDefinition("Variable", "IDS_ALLUMAGETEMPORISER");
            


            relinquish = BuildStructureTranslatorDefinition("Variable", "IDS_RELINQUISH");

            // Input type labels. The 1 and 2 suffixes of the keys map to single and double.
            singlePush = BuildStructureTranslatorDefinition("Variable", "IDS_PUSH1");
            singleSwitch = BuildStructureTranslatorDefinition("Variable", "IDS_SWITCH1");
            doublePush = BuildStructureTranslatorDefinition("Variable", "IDS_PUSH2");
            doubleSwitch = BuildStructureTranslatorDefinition("Variable", "IDS_SWITCH2");

            enable = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE");
            disable = BuildStructureTranslatorDefinition("Variable", "IDS_DISABLE");
            enableOff = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLEOFF");
            enableOn = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLEON");
            offDisable = BuildStructureTranslatorDefinition("Variable", "IDS_OFFDISABLE");
            onDisable = BuildStructureTranslatorDefinition("Variable", "IDS_ONDISABLE");

            complete = BuildStructureTranslatorDefinition("Variable", "IDS_COMPLETE");
            incomplete = BuildStructureTranslatorDefinition("Variable", "IDS_INCOMPLETE");

            // Priority labels. The overridePriority field takes the key IDS_OVERRIDE.
            lowPriority = BuildStructureTranslatorDefinition("Variable", "IDS_LOWPRIORITY");
            manualOperator = BuildStructureTranslatorDefinition("Variable", "IDS_MANUALOPERATOR");
            derogation = BuildStructureTranslatorDefinition("Variable", "IDS_DEROGATION");
            overridePriority = BuildStructureTranslatorDefinition("Variable", "IDS_OVERRIDE");

            // Static Name
            // Generick name for data the info file
            nameDataTheInfo = Translator.Translate("Variable", "IDS_PERIPHERAL");
            // From here on, the plain string fields are filled by calling Translator.Translate
            // directly. These results are not registered, and an exception here is not caught
            // inside this class.
            dimmer = Translator.Translate("Variable", "IDS_DIMMER");
            actuator = Translator.Translate("Variable", "IDS_ACTUATOR");
            shutter = Translator.Translate("Variable", "IDS_SHUTTER");
            command = Translator.Translate("Variable", "IDS_COMMAND");
            sensor = Translator.Translate("Variable", "IDS_DETECTOR");
            keycard = Translator.Translate("Variable", "IDS_KEYCARD");
            service = Translator.Translate("Variable", "IDS_SERVICE");
            aSwitch = Translator.Translate("Variable", "IDS_SWITCH");
            aPush = Translator.Translate("Variable", "IDS_PUSH");
            copy = Translator.Translate("Variable", "IDS_DUPLICATE");
            nameOutput = Translator.Translate("Variable", "IDS_OUTPUT");
            defaultRoomControllerPrefix = Translator.Translate("Variable", "IDS_PREFIXNAMERC");

            // Translate general
            all = Translator.Translate("Variable", "IDS_ALL");
            // General words used in duration and count texts (all, second, minutes, hours, and the
            // numbers that follow). None of them is registered.
            second = Translator.Translate("Variable", "IDS_SECOND");
            minute = Translator.Translate("Variable", "IDS_MINUTES");
            hours = Translator.Translate("Variable", "IDS_HOURS");

            one = Translator.Translate("Variable", "IDS_ONE");
            two = Translator.Translate("Variable", "IDS_TWO");
            three = Translator.Translate("Variable", "IDS_THREE");
            four = Translator.Translate("Variable", "IDS_FOUR");
            five = Translator.Translate("Variable", "IDS_FIVE");

            ten = Translator.Translate("Variable", "IDS_TEN");
            twenty = Translator.Translate("Variable", "IDS_TWENTY");
            thirty = Translator.Translate("Variable", "IDS_THIRTY");
            fortyFive = Translator.Translate("Variable", "IDS_FORTYFIVE");

            immediat = Translator.Translate("Variable", "IDS_IMMEDIAT");

            // Bacnet variable
            nameFirstItemState = Translator.Translate("Variable", "IDS_STATE");
            // nameFirstItemState above and nameState below both use the key IDS_STATE, so both
            // fields hold the same text.
            bus = Translator.Translate("Variable", "IDS_BUS");
            mechanical = Translator.Translate("Variable", "IDS_MECHANICAL");

            nameState = Translator.Translate("Variable", "IDS_STATE");

            // Yes and no answers and result messages, kept as plain strings.
            no = Translator.Translate("Variable", "IDS_NO");
            yes = Translator.Translate("Variable", "IDS_YES");
            valide = Translator.Translate("Variable", "IDS_VALID");
            messageSuccess = Translator.Translate("Variable", "IDS_SUCCESS");
            messageError = Translator.Translate("Variable", "IDS_ERROR");

            and = Translator.Translate("Variable", "IDS_AND");

            english = Translator.Translate("Variable", "IDS_EN");
            french = Translator.Translate("Variable", "IDS_FR");
            log = Translator.Translate("Variable", "IDS_LOG");
            linear = Translator.Translate("Variable", "IDS_LINEAR");

            low = Translator.Translate("Variable", "IDS_LOW");
            medium = Translator.Translate("Variable", "IDS_MEDIUM");
            high = Translator.Translate("Variable", "IDS_HIGH");
            veryHigh = Translator.Translate("Variable", "IDS_VERYHIGH");

            head1 = Translator.Translate("Variable", "IDS_HEAD1");
            head2 = Translator.Translate("Variable", "IDS_HEAD2");

            head1OrHead2 = Translator.Translate("Variable", "IDS_HEAD1ORHEAD2");
            head1AndHead2 = Translator.Translate("Variable", "IDS_HEAD1ANDHEAD2");

            // Default prefix
            defaultProjectPrefix = Translator.Translate("Variable", "IDS_PROJECT");
            // Overwrites the literal prefix initializers with translated ones, in the same way as
            // defaultProjectPrefix just above.
            defaultBuildingPrefix = Translator.Translate("Variable", "IDS_BUILDING");
            defaultBuildingStoreyPrefix = Translator.Translate("Variable", "IDS_ZONE");
            defaultSpacePrefix = Translator.Translate("Variable", "IDS_ROOM");
            defaultSpacePrefix = Translator.Translate("Variable", "IDS_ROOM");

            // select is registered, but indicator on the next line is only translated. Only
            // select's text can be resolved back to a key.
            select = BuildStructureTranslatorDefinition("Variable", "IDS_SELECT");
            indicator = Translator.Translate("Variable", "IDS_INDICATOR");

            // Room state event labels. Each is registered, so the key of a stored event label can
            // be recovered from its text.
            dndMurEvent = BuildStructureTranslatorDefinition("Variable", "IDS_DNDMUREVENT");
            dndEvent = BuildStructureTranslatorDefinition("Variable", "IDS_DNDEVENT");
            murEvent = BuildStructureTranslatorDefinition("Variable", "IDS_MUREVENT");
            rgsEvent = BuildStructureTranslatorDefinition("Variable", "IDS_RGSEVENT");
            norgsEvent = BuildStructureTranslatorDefinition("Variable", "IDS_NORGSEVENT");

            italian = Translator.Translate("Variable", "IDS_ITALIAN");
            chinese = Translator.Translate("Variable", "IDS_CHINESE");

            //== Heating actuator Translator file ===
            actuatorThermo = Translator.Translate("Variable", "IDS_ACTUATORTHERMOSTAT");
            // Plain heating labels. The actuator type definitions that follow are registered.
            thermostat = Translator.Translate("Variable", "IDS_THERMOSTAT");

            // The key strings below are what the reverse lookup reports for each actuator field,
            // and they don't always spell the same words as the field names.
            thermopumpactuator = BuildStructureTranslatorDefinition("Variable", "IDS_THERMOPUMPACTUATOR");
            pipes4fancoilactuatorwith010vvalves = BuildStructureTranslatorDefinition("Variable", "IDS_2PIPESFANCOILACTUATORWITH010VVALVES");
            pipes4fancoilactuatorwith010vspeed = BuildStructureTranslatorDefinition("Variable", "IDS_4PIPESFANCOILACTUATORWITH010VSPEED");
            pipes2fancoilactuatorwith010vspeed = BuildStructureTranslatorDefinition("Variable", "IDS_2PIPESFANCOILACTUATORWITH010VSPEED");
            pipes2fancoilactuatorwith010vvalves = BuildStructureTranslatorDefinition("Variable", "IDS_2PIPESFANCOILACTUATORWITH010V");
            pipes2fancoilactuatoronoff = BuildStructureTranslatorDefinition("Variable", "IDS_2PIPESFANCOILACTUATORONOFF");
            opencloseactuator = BuildStructureTranslatorDefinition("Variable", "IDS_OPENCLOSEACTUATOR");
            thermoonoffactuator = BuildStructureTranslatorDefinition("Variable", "IDS_THERMOONOFFACTUATOR");
            temperaturecontrol4pipesfancoilactuator = BuildStructureTranslatorDefinition("Variable", "IDS_TEMPERATURECONTROL4PIPESFANCOILACTUATOR");
            temperaturecontrol4pipesfancoilactuatoronoff = BuildStructureTranslatorDefinition("Variable", "IDS_TEMPERATURECONTROL4PIPESFANCOILACTUATORONOFF");
            temperaturecontrol2pipesfancoilactuator = BuildStructureTranslatorDefinition("Variable", "IDS_TEMPERATURECONTROL2PIPESFANCOILACTUATOR");
            thermo3pointsvalveactuator = BuildStructureTranslatorDefinition("Variable", "IDS_THERMO3POINTSVALVEACTUATOR");

            notinstaling = BuildStructureTranslatorDefinition("Variable", "IDS_NOTINSTALING");
            heatingandcooling = BuildStructureTranslatorDefinition("Variable", "IDS_HEATINGANDCOOLING");
            cooling = BuildStructureTranslatorDefinition("Variable", "IDS_COOLING");
            heating = BuildStructureTranslatorDefinition("Variable", "IDS_HEATING");

            // Comfort and eco events, then the pairs of modes, each with its own registered key.
            confortEvent = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORTEVENT");
            confort2Event = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORT2EVENT");
            ecoEvent = BuildStructureTranslatorDefinition("Variable", "IDS_ECOEVENT");

            confortConfort2 = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORTCOMFORT2");
            confortEco = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORTECO");
            confort2Eco = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORT2ECO");

            confort = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORT");
            confort2 = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORT2");
            confortFanAuto = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORTFANAUTO");
            confortFanSpeed1 = BuildStructureTranslatorDefinition("Variable", "IDS_COMFORTFANSPEED1");
            
            ecoFanAuto = BuildStructureTranslatorDefinition("Variable", "IDS_ECOFANAUTO");
            ecoFanSpeed1 = BuildStructureTranslatorDefinition("Variable", "IDS_ECOFANSPEED1");
            
            protectionFanAuto = BuildStructureTranslatorDefinition("Variable", "IDS_PROTECTIONFANAUTO");

            // eco and protection are registered after the fan entries, so they sit later in the
            // list than their declarations suggest.
            fanAuto = BuildStructureTranslatorDefinition("Variable", "IDS_FANAUTO");
            fanSpeed1 = BuildStructureTranslatorDefinition("Variable", "IDS_FANSPEED1");
            fanSpeed2 = BuildStructureTranslatorDefinition("Variable", "IDS_FANSPEED2");
            fanSpeed3 = BuildStructureTranslatorDefinition("Variable", "IDS_FANSPEED3");
            eco = BuildStructureTranslatorDefinition("Variable", "IDS_ECO");
            protection = BuildStructureTranslatorDefinition("Variable", "IDS_PROTECTION");

            // Prompt texts for choosing an actuator, pump or function. They are plain strings
            // only.
            selectActuator = Translator.Translate("Variable", "IDS_SELECTACTUATOR");
            selectPump = Translator.Translate("Variable", "IDS_SELECTPUMP");
            selectFunction = Translator.Translate("Variable", "IDS_SELECTFUNCTION");
            // == Heating actuator Translator file ===

            thermo010VValveActuator = BuildStructureTranslatorDefinition("Variable", "IDS_THERMO10VVALVEACTUATOR");
            // Keycard and door event labels, registered like the heating entries.
            welcomeEvent = BuildStructureTranslatorDefinition("Variable", "IDS_WELCOMEEVENT");
            openDoorEvent = BuildStructureTranslatorDefinition("Variable", "IDS_OPENDOOREVENT");
            goodbyeEvent = BuildStructureTranslatorDefinition("Variable", "IDS_GOODBYEEVENT");

            virtualKeycard = BuildStructureTranslatorDefinition("Variable", "IDS_VIRTUALKEYCARD");

            // Translator file for luminosity controler

            // Ceiling light
            // Dimplex light
            maxLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MAXLEVEL");

            // absence takes IDS_NOPRESENCE, and presenceAbsence takes IDS_PRESENCENOPRESENCE.
            presence = BuildStructureTranslatorDefinition("Variable", "IDS_PRESENCE");
            absence = BuildStructureTranslatorDefinition("Variable", "IDS_NOPRESENCE");
            presenceAbsence = BuildStructureTranslatorDefinition("Variable", "IDS_PRESENCENOPRESENCE");
            doorEvent = BuildStructureTranslatorDefinition("Variable", "IDS_DOOREVENT");
            // Ten enable levels registered in ascending order, so they take ten consecutive list
            // entries.
            enable10 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE10");
            enable20 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE20");
            enable30 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE30");
            enable40 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE40");
            enable50 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE50");
            enable60 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE60");
            enable70 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE70");
            enable80 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE80");
            enable90 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE90");
            enable100 = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLE100");

            // Luminosity limits and timed level actions. luminosity itself is a plain string and
            // is not registered.
            maxLuminosityLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MAXLUMINOSITYLEVEL");
            minLuminosityLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MINLUMINOSITYLEVEL");
            minLuminosityLevelMaxLuminosityLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MINMAXLUMINOSITYLEVEL");
            luminosity = Translator.Translate("Variable", "IDS_LUMINOSITY");
            delayedLevel = BuildStructureTranslatorDefinition("Variable", "IDS_DELAYEDLEVEL");
            goToTimeLevel = BuildStructureTranslatorDefinition("Variable", "IDS_GOTOTIMELEVEL");

            monday = Translator.Translate("Variable", "IDS_MONDAY");
            tuesday = Translator.Translate("Variable", "IDS_TUESDAY");
            wednesday = Translator.Translate("Variable", "IDS_WEDNESDAY");
            thurday = Translator.Translate("Variable", "IDS_THURSDAY");
            friday = Translator.Translate("Variable", "IDS_FRIDAY");
            saturday = Translator.Translate("Variable", "IDS_SATURDAY");
            sunday = Translator.Translate("Variable", "IDS_SUNDAY");

            //== Scheduler Translator file ===
            scheduler = BuildStructureTranslatorDefinition("Variable", "IDS_SCHEDULER");
            // scheduler, set just above, is registered. broadcast, groupeAdd and time are plain
            // strings.
            broadcast = Translator.Translate("Variable", "IDS_BROADCAST");
            groupeAdd = Translator.Translate("Variable", "IDS_GROUPADD");
            time = Translator.Translate("Variable", "IDS_TIME");
          
            // Temperature limit entries, registered in the same min, max and min-max pattern as
            // the luminosity limits.
            maxTemperatureLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MAXTEMPERATURELEVEL");
            minTemperatureLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MINTEMPERATURELEVEL");
            minTemperatureLevelMaxTemperatureLevel = BuildStructureTranslatorDefinition("Variable", "IDS_MINMAXTEMPERATURELEVEL");
             

            phobe = Translator.Translate("Variable", "IDS_PHOBE");
            userinterface = Translator.Translate("Variable", "IDS_USERINTERFACE");

            // Property management labels for check-in, check-out and the PMS item itself, all
            // registered.
            checkIn = BuildStructureTranslatorDefinition("Variable", "IDS_PMSCHECKIN");
            checkOut = BuildStructureTranslatorDefinition("Variable", "IDS_PMSCHECKOUT");
            pms = BuildStructureTranslatorDefinition("Variable", "IDS_PMS");

            // externalScenario is registered, while its supervision label on the next line is only
            // translated.
            externalScenario = BuildStructureTranslatorDefinition("Variable", "IDS_EXTERNALSCENARIO");
            externalScenarioSupervision = Translator.Translate("Variable", "IDS_EXTERNALSCENARIOSUPERVISION");

            enableDisable = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLEDISABLE");
            enableDisable2b = BuildStructureTranslatorDefinition("Variable", "IDS_ENABLEDISABLE2B");

            // Scan labels for the RCU region, plain strings only.
            scanGlobal = Translator.Translate("Variable", "IDS_SCANGLOBAL");
            scanMAC = Translator.Translate("Variable", "IDS_SCANMAC");

            //== VirtualThermostat Translator file ===
            stateChanged = BuildStructureTranslatorDefinition("Variable", "IDS_STATECHANGED");
            // State and timing events. stateChangedStateChanged takes the key
            // IDS_DNDMURSTATECHANGED, and startScanEvent takes IDS_STARTSCNEVENT.
            endOfTemp = BuildStructureTranslatorDefinition("Variable", "IDS_ENDOFTEMP");
            durationAfterTimeEvent = BuildStructureTranslatorDefinition("Variable", "IDS_DURATIONAFTERTIMEEVENT");
            DimmerStateChanged = BuildStructureTranslatorDefinition("Variable", "IDS_DIMMERSTATECHANGED");
            stateChangedStateChanged = BuildStructureTranslatorDefinition("Variable", "IDS_DNDMURSTATECHANGED");
            ecocomfortevent = BuildStructureTranslatorDefinition("Variable", "IDS_ECOCOMFORTEVENT");
            nothermostatevent = BuildStructureTranslatorDefinition("Variable", "IDS_NOTHERMOSTATEVENT");
            date = BuildStructureTranslatorDefinition("Variable", "IDS_DATE");
            startScanEvent = BuildStructureTranslatorDefinition("Variable", "IDS_STARTSCNEVENT");
            stopScanEvent = BuildStructureTranslatorDefinition("Variable", "IDS_STOPSCANEVENT");
            // Last registration in the constructor, so RCU becomes the final list entry. The
            // remaining lines only translate plain strings.
            RCU = BuildStructureTranslatorDefinition("Variable", "IDS_RCU");
            gui = Translator.Translate("Variable", "IDS_GUI");
            thermostatSlave = Translator.Translate("Variable", "IDS_THERMOSTATSLAVE");
            // Project language names, set last. They come from different keys than the english and
            // french strings set earlier.
            ProjectLangFrench = Translator.Translate("Variable", "IDS_PROJECTLANG_FR");
            ProjectLangEnglish = Translator.Translate("Variable", "IDS_PROJECTLANG_EN");
            ProjectLangItalian = Translator.Translate("Variable", "IDS_PROJECTLANG_IT");
            ProjectLangChinese = Translator.Translate("Variable", "IDS_PROJECTLANG_CH");
            
        }

        /// <summary>
        /// Function to build struct in one line
        /// </summary>
        /// <param name="nameModule"></param>
        /// <param name="nameIds"></param>
        private TranslatorDefinition BuildStructureTranslatorDefinition(string nameModule, string nameIds)
        {
            // A new struct starts with all three strings null. If Translate throws, nothing below
            // is assigned, so the returned value is still entirely null.
            TranslatorDefinition theStruct = new TranslatorDefinition();

            try
            {
                // Translate is called before the key and module are stored. A failure here
                // therefore skips the assignments below and the list insert.
                theStruct.name = Translator.Translate(nameModule, nameIds);
                theStruct.theIds = nameIds;
                theStruct.theModule = nameModule;

                // Adds a copy of the struct. Only successful builds reach this point, so failed
                // keys never appear in the list.
                this.listTranslatorDefinitionVariable.Add(theStruct);
            }
            catch (Exception theEX)
            {
                // Logs at normal priority and does not rethrow, so construction continues with the
                // next key.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, theEX, null);
            }

            // Returns the struct on both paths. After a failure the caller's field holds null
            // text, null key and null module.
            return (theStruct);
        }

        /// <summary>
        /// Function to get name IDS and name Module of translated word from its name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="nameIds"></param>
        /// <param name="nameModule"></param>
        public void GetTranslationStructureFromReference(string name, out string nameIds, out string nameModule)
        {
            // Both out values must be assigned before any return. Setting them to "" first covers
            // the path where the catch block runs.
            nameIds = "";
            nameModule = "";

            try
            {
                // Find scans in registration order and returns the first entry whose text equals
                // name. If two keys translate to the same text, the earlier constructor call wins.
                // If nothing matches, Find returns a default struct.
                TranslatorDefinition strReslt = this.listTranslatorDefinitionVariable.Find((TranslatorDefinition translate) => { return translate.name == name; });
                // When nothing matched, the default struct has null fields, so both out values
                // become null rather than "". For example, on.name yields "IDS_ON" and "Variable",
                // while an unregistered text such as the indicator string yields null and null.
                nameIds = strReslt.theIds;
                nameModule = strReslt.theModule;

            }
            catch (Exception theException)
            {
                // Any exception, for example when the public list field has been set to null, is
                // logged at low priority. The out values then stay "".
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, theException, null);
            }
        }

        /// <summary>
        /// Function to get name of translated word from IDS and name Module
        /// </summary>
        /// <param name="nameIds"></param>
        /// <param name="nameModule"></param>
        /// <param name="name"></param>

        public void GetReferenceFromTranslationStructure(string nameIds, string nameModule, out string name)
        {
            // Assigned first so that name is still set if the catch path runs.
            name = "";

            try
            {
                // Both key and module must match. Since every registered entry uses "Variable",
                // any other module finds nothing. For example, ("IDS_ON", "Variable") returns the
                // same text stored in the on field.
                TranslatorDefinition strReslt = this.listTranslatorDefinitionVariable.Find((TranslatorDefinition translate) => { return translate.theIds == nameIds && translate.theModule == nameModule; });
                // When nothing matches, Find's default struct makes name null. Callers therefore
                // see null for an unknown key and "" only after an exception.
                name = strReslt.name;

            }
            catch (Exception theException)
            {
                // Logged at low priority and not rethrown, so the method returns normally with
                // name set to "".
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, theException, null);
            }
        }
    }
}
