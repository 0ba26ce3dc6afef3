/*
 * Writes a project's building tree to an XML file and reads such a file back into a new project
 * stored in the database. Export builds a Project root with one ListBuilding child and, for each
 * room, a fixed run of section elements produced by the shared ImportExportRoom helper. Import
 * passes the file to a StreamingParser, with ImportSpaceFromXmlToCollection as its callback for
 * turning space nodes into Space objects. After the version checks and renaming, it saves the
 * parsed project and then rebuilds each thermostat's actuator and pump settings against the saved
 * peripherals. Progress reaches listeners through CurrentCount, which follows the database
 * importer's count, alongside totalCount taken from the parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using Microsoft.Win32;
using static Product_Configuration_Tool.AProject;
using System.Reflection;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;


namespace Product_Configuration_Tool
{
    public class ImportExportProject : INotifyPropertyChanged
    {

        /// <summary>
        /// Shared helper for the per-room sections in both directions; its listTempThermo also
        /// carries thermostat data from parsing to the settings pass at the end of ImportProject.
        /// </summary>
        ImportExportRoom importExportRoom;
        ImportProjectInDatabase importProjectInDatabase;
        /// <summary>
        /// Replaced with a fresh copy each time a VirtualKeycard node is read, so it only ever
        /// holds the peripherals of the room being parsed.
        /// </summary>
        private List<Peripheral> listTempPeripherals;
        private int _currCount;
        /// <summary>
        /// Public field copied from the parser once parsing is done; unlike CurrentCount, assigning
        /// it raises no PropertyChanged.
        /// </summary>
        public int totalCount = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Forwards the event with the sender it was given, so listeners see this object as the
        /// source when called from CurrentCount.
        /// </summary>
        protected virtual void OnCounterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }
        public int CurrentCount
        {
            get { return _currCount; }
            set
            {
                // Assigning the value it already holds raises nothing, so repeated equal counts
                // from the importer do not flood listeners.
                if (_currCount != value)
                {
                    this._currCount = value;
                    // The event carries the name "currCount", not "CurrentCount", so a listener
                    // that filters by property name has to test for that string.
                    OnCounterChanged(this, new PropertyChangedEventArgs("currCount"));
                }
            }
        }

        public ImportExportProject()
        {
            this.importExportRoom = new ImportExportRoom();
            this.importProjectInDatabase = new ImportProjectInDatabase();
            this.importProjectInDatabase.PropertyChanged += ImportProjectInDatabase_PropertyChanged;
        }

        /// <summary>
        /// Any property change on the database importer is treated as progress: its
        /// CurrentImportedCount is copied into CurrentCount whatever property was named. A failing
        /// cast or read is logged at low priority and does not stop the import.
        /// </summary>
        private void ImportProjectInDatabase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                int nbrOfImportedRooms = ((ImportProjectInDatabase)sender).CurrentImportedCount;
                CurrentCount = nbrOfImportedRooms;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Returns "Ok" or "Fail" rather than throwing; every exception, including I/O errors on
        /// delete or save, is logged and turned into "Fail".
        /// </summary>
        public string ExportProject(string fileName, Projet theProject, string safeName)
        {
            string resultat = "";
            try
            {
                string safeFile = fileName;
                // The comparison upper-cases both sides, so ".hrc", ".Hrc" and ".HRC" all count.
                // The test is made on safeName but the suffix is added to fileName: safeName
                // "site.hrc" leaves fileName unchanged, while safeName "site" turns fileName
                // "C:\x\site" into "C:\x\site.HRC".
                if (!safeName.ToUpper().Contains(".HRC".ToUpper()))
                {
                    safeFile += ".HRC";
                }

                // Any existing file at the target path is deleted before anything is built. When
                // the project has no name the method then writes nothing and still returns "Ok".
                if (System.IO.File.Exists(safeFile))
                {
                    System.IO.File.Delete(safeFile);
                }
                if (theProject.Name != null)
                {
                    string creationDate = "";
                    if (theProject.UpdateDate != null)
                    {
                        creationDate = theProject.UpdateDate.ToString();
                    }

                    XmlDocument doc = new XmlDocument();
                    ((XmlElement)doc.AppendChild(ExportProjectNode(doc, theProject.Name, creationDate))).AppendChild(ExportBuildingsNode(doc, theProject));
                    doc.Save(safeFile);
                }
                resultat = "Ok";
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
                resultat = "Fail";
            }
            return resultat;
        }
        public XmlElement ExportProjectNode(XmlDocument doc, string nameProject, string creationDate)
        {
            XmlElement eltProject = doc.CreateElement("Project");
            eltProject.SetAttribute("Name", nameProject);
            eltProject.SetAttribute("DateExport", creationDate);
            // The running assembly's version is stored so that ImportProject can compare it
            // through AllowToImportProject and ImportVersionGreaterThan121.
            eltProject.SetAttribute("SoftVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
            eltProject.SetAttribute("Language", Translator.applicationLanguage);
            return eltProject;
        }
        /// <summary>
        /// Each Building gets two lists: ListBuildingStorey, holding storeys with their spaces and
        /// rooms, and a second ListSpace for spaces attached directly to the building. Rooms in
        /// both lists get the same sections in the same order, so a change to one block has to be
        /// repeated in the other.
        /// </summary>
        public XmlElement ExportBuildingsNode(XmlDocument doc, Projet aProject)
        {
            XmlElement eltListBuilding = doc.CreateElement("ListBuilding");
            foreach (Building building in aProject.Buildings)
            {
                XmlElement eltBuilding = (XmlElement)eltListBuilding.AppendChild(doc.CreateElement("Building"));
                eltBuilding.SetAttribute("Name", building.ElementName);

                #region Export building storey in building
                XmlElement eltListBuildingStorey = (XmlElement)eltBuilding.AppendChild(doc.CreateElement("ListBuildingStorey"));
                foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                {
                    XmlElement eltBuildingStorey = (XmlElement)eltListBuildingStorey.AppendChild(doc.CreateElement("BuildingStorey"));
                    eltBuildingStorey.SetAttribute("Name", buildingStorey.ElementName);

                    XmlElement eltListSpace = (XmlElement)eltBuildingStorey.AppendChild(doc.CreateElement("ListSpace"));
                    foreach (Space space in buildingStorey.Spaces)
                    {
                        XmlElement eltSpace = (XmlElement)eltListSpace.AppendChild(doc.CreateElement("Space"));
                        eltSpace.SetAttribute("Name", space.ElementName);

                        XmlElement eltListFlowController = (XmlElement)eltSpace.AppendChild(doc.CreateElement("ListFlowController"));
                        // ListPeripheral is written first in every room because
                        // ImportSpaceFromXmlToCollection reads children in document order and
                        // needs the room's peripherals before it reads VirtualKeycard and
                        // ListScenario.
                        foreach (FlowController room in space.FlowControllers)
                        {
                            XmlElement eltRoom = (XmlElement)eltListFlowController.AppendChild(doc.CreateElement("FlowController"));
                            eltRoom.SetAttribute("Name", room.ElementName);
                            eltRoom.SetAttribute("Comment", room.Note);
                            eltRoom.SetAttribute("TimeZone", room.TimeZone);

                            #region Export of peripherals 
                            XmlElement eltListPeripheral = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListPeripheral"));
                            // The list element is created and attached first, then whatever
                            // ExportPeripheralsNode returns is appended to the room; the scenario,
                            // link, system management, transfer and supervision sections below use
                            // the same pattern.
                            eltRoom.AppendChild(importExportRoom.ExportPeripheralsNode(doc, room.peripherals, eltListPeripheral));
                            #endregion

                            #region Export des virtual keycard
                            if (room.VirtualKeycard.isActive)
                            {
                                XmlElement eltVirtualKeycard = doc.CreateElement("VirtualKeycard");

                                // The keycard export receives no peripheral list, so this room's
                                // list is put on the shared MainWindow room for the duration of
                                // the call. Afterwards that shared room is left with an empty
                                // list, not with whatever it held before.
                                MainWindow.listRoomController.room.peripherals = room.peripherals;

                                eltRoom.AppendChild(importExportRoom.ExportVirtualKeycardNode(doc, room.VirtualKeycard, eltVirtualKeycard));

                                //Raz listePeripheral for export connectionOption
                                MainWindow.listRoomController.room.peripherals = new List<Peripheral>();

                            }
                            #endregion

                            #region Export du Pms

                            // PMS and ExternalScenario are written only when active; on import a
                            // missing element leaves the room with a newly constructed default
                            // object.
                            if (room.pms.isActive)
                            {
                                System.Xml.XmlElement eltPms = doc.CreateElement("PMS");
                                eltRoom.AppendChild(importExportRoom.ExportPms(doc, room.pms, eltPms));
                            }
                            #endregion

                            #region Export du ExternalScenario

                            if (room.externalScenario.isActive)
                            {
                                System.Xml.XmlElement eltExternalScenario = doc.CreateElement("ExternalScenario");
                                eltRoom.AppendChild(importExportRoom.ExportExternalScenario(doc, room.externalScenario, eltExternalScenario));
                            }
                            #endregion

                            #region Export du scheduler
                            // The Schedulers element is written when at least one scheduler is
                            // active, and it then receives the whole list, inactive ones included;
                            // without it the imported room gets an empty scheduler list.
                            if (room.schedulers.Exists(scheduler => scheduler.isActive))
                            {
                                System.Xml.XmlElement eltScheduler = doc.CreateElement("Schedulers");
                                eltRoom.AppendChild(importExportRoom.ExportSchedulerNode(doc, room.schedulers, eltScheduler));

                            }
                            #endregion
                            #region Export de la liste des scenario
                            // Scenario, advanced link, system management, transfer and supervision
                            // sections are always written, even when empty, so every room in the
                            // file carries them.
                            XmlElement eltListScenario = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListScenario"));
                            eltRoom.AppendChild(importExportRoom.ExportScenariosNode(doc, room.scenarios, eltListScenario));
                            #endregion

                            #region Export de la liste des Link advanced 
                            XmlElement eltListLink = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListLinkAdvanced"));
                            eltRoom.AppendChild(importExportRoom.ExportAdvancedLinksNode(doc, room.advancedLinks, eltListLink));
                            #endregion

                            #region Export of the system management
                            // Import reads every SystemManagement attribute except IsBacnetOpen
                            // without a null check, so the helper must write all of them for the
                            // file to load again.
                            XmlElement eltSystemManagement = (XmlElement)eltRoom.AppendChild(doc.CreateElement("SystemManagement"));
                            eltRoom.AppendChild(importExportRoom.ExportSystemManagementNode(doc, room.SystemManagementSynthesis, eltSystemManagement));
                            #endregion

                            #region Export of the Transfert
                            XmlElement eltTransfert = (XmlElement)eltRoom.AppendChild(doc.CreateElement("Transfert"));
                            eltRoom.AppendChild(importExportRoom.ExportTransferNode(doc, room.TransferSynthesis, eltTransfert));
                            #endregion

                            #region Export of the supervion
                            // The element name "ListSupervion" must stay identical to the name
                            // tested in ImportSpaceFromXmlToCollection, or supervisions are
                            // silently dropped on import.
                            XmlElement eltListSupervision = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListSupervion"));
                            eltRoom.AppendChild(importExportRoom.ExportSupervisionsNode(doc, room.supervisions, eltListSupervision));
                            #endregion

                        }
                    }
                }
                #endregion

                #region Export of space in building
                // Appended after ListBuildingStorey, this second ListSpace is a sibling of it
                // inside the Building element.
                XmlElement eltListSpaceOutSideBuilding = (XmlElement)eltBuilding.AppendChild(doc.CreateElement("ListSpace"));
                foreach (Space space in building.Spaces)
                {
                    XmlElement eltSpace = (XmlElement)eltListSpaceOutSideBuilding.AppendChild(doc.CreateElement("Space"));
                    eltSpace.SetAttribute("Name", space.ElementName);

                    XmlElement eltListFlowController = (XmlElement)eltSpace.AppendChild(doc.CreateElement("ListFlowController"));
                    foreach (FlowController room in space.FlowControllers)
                    {
                        // Rooms under building-level spaces are written as "Space" elements.
                        // ImportSpaceFromXmlToCollection reads room nodes
                        // without checking their name and treats TimeZone as optional.
                        XmlElement eltRoom = (XmlElement)eltListFlowController.AppendChild(doc.CreateElement("Space"));
                        eltRoom.SetAttribute("Name", room.ElementName);
                        eltRoom.SetAttribute("Comment", room.Note);
                        eltRoom.SetAttribute("TimeZone", room.TimeZone);

                        #region Export of peripherals 
                        XmlElement eltListPeripheral = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListPeripheral"));
                        eltRoom.AppendChild(importExportRoom.ExportPeripheralsNode(doc, room.peripherals, eltListPeripheral));
                        #endregion

                        #region Export des virtual keycard
                        // Same shared-room handling as for storey rooms: the room's peripherals
                        // are set on MainWindow's room around the keycard export and replaced by
                        // an empty list afterwards.
                        if (room.VirtualKeycard.isActive)
                        {
                            XmlElement eltVirtualKeycard = doc.CreateElement("VirtualKeycard");

                            MainWindow.listRoomController.room.peripherals = room.peripherals;

                            eltRoom.AppendChild(importExportRoom.ExportVirtualKeycardNode(doc, room.VirtualKeycard, eltVirtualKeycard));

                            //Raz listePeripheral for export connectionOption
                            MainWindow.listRoomController.room.peripherals = new List<Peripheral>();

                        }
                        #endregion

                        #region Export du Pms
                        if (room.pms.isActive)
                        {
                            System.Xml.XmlElement eltPms = doc.CreateElement("PMS");
                            eltRoom.AppendChild(importExportRoom.ExportPms(doc, room.pms, eltPms));
                        }
                        #endregion

                        #region Export du ExternalScenario
                        if (room.externalScenario.isActive)
                        {
                            System.Xml.XmlElement eltExternalScenario = doc.CreateElement("ExternalScenario");
                            eltRoom.AppendChild(importExportRoom.ExportExternalScenario(doc, room.externalScenario, eltExternalScenario));
                        }
                        #endregion

                        #region Export du scheduler
                        if (room.schedulers.Exists(scheduler => scheduler.isActive))
                        {
                            System.Xml.XmlElement eltScheduler = doc.CreateElement("Schedulers");
                            eltRoom.AppendChild(importExportRoom.ExportSchedulerNode(doc, room.schedulers, eltScheduler));
                        }
                        #endregion

                        #region Export de la liste des scenario
                        XmlElement eltListScenario = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListScenario"));
                        eltRoom.AppendChild(importExportRoom.ExportScenariosNode(doc, room.scenarios, eltListScenario));
                        #endregion

                        #region Export de la liste des Link advanced
                        XmlElement eltListLink = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListLinkAdvanced"));
                        eltRoom.AppendChild(importExportRoom.ExportAdvancedLinksNode(doc, room.advancedLinks, eltListLink));
                        #endregion

                        #region Export du system management
                        XmlElement eltSystemManagement = (XmlElement)eltRoom.AppendChild(doc.CreateElement("SystemManagement"));
                        eltRoom.AppendChild(importExportRoom.ExportSystemManagementNode(doc, room.SystemManagementSynthesis, eltSystemManagement));
                        #endregion

                        #region Export du Transfert de fichier
                        XmlElement eltTransfert = (XmlElement)eltRoom.AppendChild(doc.CreateElement("Transfert"));
                        eltRoom.AppendChild(importExportRoom.ExportTransferNode(doc, room.TransferSynthesis, eltTransfert));
                        #endregion

                        #region Export de la supervion
                        XmlElement eltListSupervision = (XmlElement)eltRoom.AppendChild(doc.CreateElement("ListSupervion"));
                        eltRoom.AppendChild(importExportRoom.ExportSupervisionsNode(doc, room.supervisions, eltListSupervision));
                        #endregion
                    }
                }
                #endregion
            }
            return eltListBuilding;
        }
        /// <summary>
        /// Returns "Ok", "Fail", "Fail old" or "Fail to import greater project version"; the last
        /// two are plain returns, not exceptions. The out project is a new empty Projet until
        /// parsing succeeds, and language is filled as soon as the parser has read it, so the
        /// caller gets it even when a version check fails.
        /// </summary>
        public string ImportProject(out Projet project, out string language, string fileName)
        {
            project = new Projet();

            // Reset before parsing, because the thermostat pass below matches entries in this list
            // and removes each one it uses.
            importExportRoom.listTempThermo = new List<AProject.ThermoTempForImport>();

            string resultat = "";
            language = "";
            try
            {
                StreamingParser streamingParser = new StreamingParser(fileName, ImportSpaceFromXmlToCollection);
                language = streamingParser.Language;

                // A file whose major build is newer than the running application is rejected
                // first; only then is the lower bound checked.
                if (!AllowToImportProject(streamingParser.SoftVersion))
                {
                    return "Fail to import greater project version";
                }

                if (!ImportVersionGreaterThan121(streamingParser.SoftVersion))
                {
                    return "Fail old";
                }

                // The parser's ProjectName field is passed by ref, so a renamed value is stored in
                // the parser before ParseProjectFile is called on it.
                RenameProjectIfNameIsAlreadyUsed(ref streamingParser.ProjectName);

                project = streamingParser.ParseProjectFile();
                totalCount = streamingParser.totalCount;
                var timer = new PrintingStopWatch("Writing to DB");
                timer.Start();



                #region Save project in database
                // The saved project returned here is used for the peripheral lookup that follows,
                // in place of the parsed one.
                Projet projectSaved = importProjectInDatabase.SaveProject(project);
                timer.printPartial("After SaveProject");
                DebugHelper.PrintMemory("after SaveProject");

                #endregion

                #region Reload peripheral in DataBase
                List<Peripheral> listPeriphericalInDataBase = new List<Peripheral>();


                timer.Restart();
                // The out argument replaces the empty list created above; the result holds every
                // peripheral of the saved project, including actuators from all rooms.
                importProjectInDatabase.FindAllPeripheralInProject(projectSaved, out listPeriphericalInDataBase);
                timer.printPartial("After FindAllPeripheralInProject");
                DebugHelper.PrintMemory("after FindAllPeripheralInProject");

                timer.Restart();
                // Only thermostats need this second pass: their settings name actuators by info
                // text, and the matching peripheral ids are only available after saving.
                List<Peripheral> listThermostats = listPeriphericalInDataBase.FindAll(peripheral => peripheral.type == PeripheralType.Thermostat);
                Console.WriteLine("Found {0} thermostats (by querying the DB)", listThermostats.Count());



                for (int i = 0; i < listThermostats.Count(); i++)
                {
                    Peripheral theNewThermo = new Peripheral();
                    // theNewThermo refers to the peripheral loaded from the database, so the
                    // infoThermo lists assigned below belong to that object.
                    theNewThermo = listThermostats[i];


                    // Thermostats are matched to parsed data by their info text, in file order:
                    // an entry used is taken out, so a name repeated in another room gets that
                    // room's entry. Find returns null when none matches; the foreach below then
                    // throws and the import reports "Fail", with the project already saved.
                    ThermoTempForImport thermoTempImport = importExportRoom.listTempThermo.Find(x => x.thermoName == theNewThermo.info);
                    importExportRoom.listTempThermo.Remove(thermoTempImport);
                    theNewThermo.infoThermo.listActuatorSetting = new List<ActuatorPumpSetting>();
                    theNewThermo.infoThermo.listPumpSetting = new List<ActuatorPumpSetting>();

                    foreach (var setting in thermoTempImport.listTempActOrPumpSetting)
                    {
                        ActuatorPumpSetting actuatorOrPumpSetting = new ActuatorPumpSetting();
                        // An empty actuator name is stored as id -1. A non-empty name is resolved
                        // only within the thermostat's own flow controller: name "V1" with
                        // flowControllerId 7 takes the peripheralId of the peripheral whose info
                        // is "V1" and whose flowControllerId is 7. If no such peripheral exists,
                        // Find returns null and reading peripheralId throws, which ends the import
                        // with "Fail".
                        if (setting.actuatorName != "")
                        {
                            actuatorOrPumpSetting.actuatorId = listPeriphericalInDataBase.Find(actuator => actuator.info == setting.actuatorName && actuator.flowControllerId == theNewThermo.flowControllerId).peripheralId;
                        }
                        else
                        {
                            actuatorOrPumpSetting.actuatorId = -1;
                        }


                        actuatorOrPumpSetting.idThermo = theNewThermo.infoThermo.idThermo;
                        actuatorOrPumpSetting.n = setting.n;
                        // A missing function name is stored as an empty string.
                        if (setting.nameFunction == null)
                        {
                            actuatorOrPumpSetting.nameFunction = "";
                        }
                        else
                        {
                            actuatorOrPumpSetting.nameFunction = setting.nameFunction;
                        }

                        actuatorOrPumpSetting.typeActuatorPump = setting.typeActuatorPump;
                        // Only ModeOfUse.Actuator goes to the actuator list; every other mode is
                        // filed as a pump setting.
                        if (setting.typeActuatorPump == ModeOfUse.Actuator)
                        {
                            theNewThermo.infoThermo.listActuatorSetting.Add(actuatorOrPumpSetting);
                        }
                        else
                        {
                            theNewThermo.infoThermo.listPumpSetting.Add(actuatorOrPumpSetting);
                        }
                    }
                    // Both bulk writes run for every thermostat, even when one of its lists is
                    // empty.
                    DataAccessTool.CreateBulkActuatorOrPumpsSetting(theNewThermo.infoThermo.idThermo, theNewThermo.infoThermo.listActuatorSetting);
                    DataAccessTool.CreateBulkActuatorOrPumpsSetting(theNewThermo.infoThermo.idThermo, theNewThermo.infoThermo.listPumpSetting);
                }

                DebugHelper.PrintMemory("after processing listThermostat");
                timer.printPartial("After Actuators and Pumps");
                timer.printTotal();
                timer.Stop();
                #endregion


                resultat = "Ok";
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
                resultat = "Fail";
            }
            return resultat;
        }
        /// <summary>
        /// Uses an exact, case-sensitive comparison: "Plant" clashes only with an existing "Plant",
        /// not with "plant". At the first clash it asks GetDuplicateProjectName for a replacement
        /// and returns, without checking the new name against the list again.
        /// </summary>
        private void RenameProjectIfNameIsAlreadyUsed(ref string projectName)
        {
            var projects = DataAccessTool.GetProjectsList();

            // De-duplicate the name
            for (int i = 0; i < projects.Count; i++)
            {
                if (projects[i].Name == projectName)
                {
                    string oldName = projectName;
                    projectName = DataAccessTool.dbProject.GetDuplicateProjectName(oldName);
                    Console.WriteLine("A project called '{0}' is already present in the DB: importing the new one as '{1}'",
                                        oldName, projectName);
                    return;
                }
            }
        }

        /// <summary>
        /// Used as the parser's callback for space nodes. Each child of the space is treated as a
        /// list element and each of its children as a room, whatever their element names, so rooms
        /// written as "FlowController" and rooms written as "Space" are read the same way.
        /// </summary>
        private Product_Configuration_Tool.DataModel.Space ImportSpaceFromXmlToCollection(XmlNode xmlSpace, bool resetThermo)
        {
            // GetNamedItem returns null for a missing attribute, so a space or room without Name,
            // or a room without Comment, throws a NullReferenceException here.
            Product_Configuration_Tool.DataModel.Space theNewSpace = new Product_Configuration_Tool.DataModel.Space(xmlSpace.Attributes.GetNamedItem("Name").Value);
            theNewSpace.FlowControllers = new System.Collections.ObjectModel.ObservableCollection<Product_Configuration_Tool.DataModel.FlowController>();
            foreach (XmlNode xmlListFlowController in xmlSpace.ChildNodes)
            {
                foreach (XmlNode xmlFlowController in xmlListFlowController.ChildNodes)
                {
                    FlowController flowController = new FlowController(xmlFlowController.Attributes.GetNamedItem("Name").Value);
                    flowController.Note = xmlFlowController.Attributes.GetNamedItem("Comment").Value;
                    if (xmlFlowController.Attributes.GetNamedItem("TimeZone") != null) flowController.TimeZone = xmlFlowController.Attributes.GetNamedItem("TimeZone").Value;
                    XmlNodeList childNodes = xmlFlowController.ChildNodes;
                    var peripherals = new List<Peripheral>();
                    var scenarios = new List<AProject.Scenario>();
                    var advancedLinks = new List<Device_Object.MAP_DATA_LINE>();
                    var systemManagement = new AProject.SystemManagement();
                    var supervisions = new List<AProject.ModuleValueSupervision>();
                    var transfer = new AProject.Transfert();
                    var schedulers = new List<Scheduler>();

                    AProject.Pms pms = new AProject.Pms();
                    AProject.ExternalScenario externalScenario = new AProject.ExternalScenario();

                    // Children are dispatched by element name in document order and unknown names
                    // are ignored. VirtualKeycard and ListScenario use only the peripherals read
                    // so far, so they must follow ListPeripheral in the file.
                    foreach (XmlNode infoFC in childNodes)
                    {
                        if (infoFC.Name == "ListPeripheral")
                        {
                            XmlNodeList listPeripherals = infoFC.ChildNodes;

                            // indexPeripheral is the 0-based position inside ListPeripheral: the
                            // third peripheral gets 2.
                            int indexPeriph = 0;
                            foreach (XmlNode nodePeriph in listPeripherals)
                            {
                                Peripheral periph = new Peripheral();
                                periph = importExportRoom.ImportPeripheral(nodePeriph, new Peripheral());
                                periph.indexPeripheral = indexPeriph;
                                indexPeriph += 1;
                                peripherals.Add(periph);
                            }
                        }
                        if (infoFC.Name == "VirtualKeycard")
                        {
                            XmlNode virtualKeycard = infoFC;

                            // VirtualKeycard gets its own list holding the same Peripheral
                            // objects, and its result is written straight into
                            // flowController.VirtualKeycard through the out argument.
                            listTempPeripherals = new List<Peripheral>();

                            foreach (Peripheral item in peripherals)
                            {
                                listTempPeripherals.Add(item);
                            }

                            importExportRoom.ImportVirtualKeycard(virtualKeycard, listTempPeripherals, out flowController.VirtualKeycard);
                        }
                        // When the element is present, PMS, ExternalScenario and Schedulers
                        // replace the defaults created before the loop.
                        if (infoFC.Name == "PMS")
                        {
                            pms = new AProject.Pms();
                            this.importExportRoom.ImportPms(infoFC, out pms);
                        }
                        if (infoFC.Name == "ExternalScenario")
                        {
                            externalScenario = new AProject.ExternalScenario();
                            this.importExportRoom.ImportExternalScenario(infoFC, out externalScenario);
                        }
                        if (infoFC.Name == "Schedulers")
                        {
                            schedulers = new List<Scheduler>();
                            this.importExportRoom.ImportScheduler(infoFC, out schedulers);
                        }
                        if (infoFC.Name == "ListScenario")
                        {
                            foreach (XmlNode sc in infoFC.ChildNodes)
                            {
                                AProject.Scenario scenario = importExportRoom.ImportScenario(sc, peripherals);
                                scenarios.Add(scenario);
                            }
                        }
                        if (infoFC.Name == "ListLinkAdvanced")
                        {
                            foreach (XmlNode line in infoFC.ChildNodes)
                            {
                                Device_Object.MAP_DATA_LINE newLine = importExportRoom.ImportLineConfAvanced(line);
                                advancedLinks.Add(newLine);
                            }
                        }
                        if (infoFC.Name == "SystemManagement")
                        {
                            XmlNode xmlSysteme = infoFC;
                            // Convert.ToBoolean accepts only "True" or "False" in any case, and
                            // Convert.ToInt32 only an integer; any other text throws a
                            // FormatException.
                            systemManagement.isStatic = System.Convert.ToBoolean(xmlSysteme.Attributes.GetNamedItem("IsStatic").Value);
                            systemManagement.ipAddress = (xmlSysteme.Attributes.GetNamedItem("IpAddress")).Value;
                            systemManagement.ipMaskAddress = (xmlSysteme.Attributes.GetNamedItem("IpMaskAddress")).Value;
                            systemManagement.gateway = (xmlSysteme.Attributes.GetNamedItem("Gateway")).Value;
                            systemManagement.dnsServer = (xmlSysteme.Attributes.GetNamedItem("DnsServer")).Value;
                            systemManagement.bacnetInstance = System.Convert.ToInt32((xmlSysteme.Attributes.GetNamedItem("BacnetInstance")).Value);
                            systemManagement.isSntp = System.Convert.ToBoolean(xmlSysteme.Attributes.GetNamedItem("IsSntp").Value);
                            systemManagement.sntpServer = (xmlSysteme.Attributes.GetNamedItem("SntpServer")).Value;
                            if (xmlSysteme.Attributes["IsBacnetOpen"] != null)
                            {
                                systemManagement.isBacnetOpen = System.Convert.ToBoolean(xmlSysteme.Attributes.GetNamedItem("IsBacnetOpen").Value);
                            }
                            else
                            {
                                //For project which not contained this attribut in XML
                                systemManagement.isBacnetOpen = false;
                            }

                        }
                        // All five Transfert attributes are required; if any is missing, the read
                        // throws.
                        if (infoFC.Name == "Transfert")
                        {
                            XmlNode xmlTransfert = infoFC;
                            transfer.connectionStatus = System.Convert.ToBoolean(xmlTransfert.Attributes.GetNamedItem("ConnectionStatus").Value);
                            transfer.fileTransfert = System.Convert.ToBoolean(xmlTransfert.Attributes.GetNamedItem("FileTransfert").Value);
                            transfer.reset = System.Convert.ToBoolean(xmlTransfert.Attributes.GetNamedItem("Reset").Value);
                            transfer.scsConf = System.Convert.ToBoolean(xmlTransfert.Attributes.GetNamedItem("ScsConf").Value);
                            transfer.test = System.Convert.ToBoolean(xmlTransfert.Attributes.GetNamedItem("Test").Value);
                        }
                        if (infoFC.Name == "ListSupervion")
                        {
                            foreach (XmlNode xS in infoFC.ChildNodes)
                            {
                                var supervision = importExportRoom.ImportSupervision(xS);
                                supervisions.Add(supervision);
                            }
                        }
                    }
                    // Sections absent from the file leave the room with the empty lists and
                    // default objects created before the loop.
                    flowController.peripherals = peripherals;
                    flowController.scenarios = scenarios;
                    flowController.advancedLinks = advancedLinks;
                    flowController.SystemManagementSynthesis = systemManagement;
                    flowController.TransferSynthesis = transfer;
                    flowController.supervisions = supervisions;
                    flowController.schedulers = schedulers;
                    flowController.pms = pms;
                    flowController.externalScenario = externalScenario;
                    theNewSpace.FlowControllers.Add(flowController);
                }
            }
            return theNewSpace;
        }

        #region Import de Scs
        /// <summary>
        /// This function checks that the project version is not higher than the current version
        /// </summary>
        /// <param name="importProjectVersion"></param>
        /// <returns>false if the project's major build is greater than the current one</returns>
        private bool AllowToImportProject(string importProjectVersion)
        {
            VersionApp version = new VersionApp();

            if (version.IsMajorBuildGreaterThanCurrent(importProjectVersion))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Uses &gt;=, so version 1.2.1 itself is accepted: "1.2.0" gives false, leading to "Fail
        /// old", while "1.2.1" and "1.3.0" give true.
        /// </summary>
        private bool ImportVersionGreaterThan121(string importProjectVersion)
        {
            return VersionApp.ConvertToSemVer(importProjectVersion) >= VersionApp.ConvertToSemVer("1.2.1");
        }

        /// <summary>
        /// Walks only storey-level spaces; peripherals in spaces attached directly to a building
        /// are not collected.
        /// </summary>
        private List<Peripheral> GetPeriphericalImported(Product_Configuration_Tool.DataModel.Projet project)
        {
            List<Peripheral> listPeripherals = new List<Peripheral>();

            foreach (Product_Configuration_Tool.DataModel.Building b in project.Buildings)
            {
                foreach (Product_Configuration_Tool.DataModel.BuildingStorey bs in b.BuildingStoreys)
                {
                    foreach (Product_Configuration_Tool.DataModel.Space s in bs.Spaces)
                    {
                        foreach (Product_Configuration_Tool.DataModel.FlowController fc in s.FlowControllers)
                        {
                            listPeripherals.AddRange(fc.peripherals);
                        }
                    }
                }
            }
            return listPeripherals;
        }
        #endregion

    }
}
