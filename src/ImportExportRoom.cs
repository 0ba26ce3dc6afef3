using static Product_Configuration_Tool.Device_Object;
using ICSharpCode.SharpZipLib.Zip;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace Product_Configuration_Tool
{
    using static Product_Configuration_Tool.AProject;

    /// <summary>
    /// Holds no room data of its own. Every Export method reads, and every import step writes, the
    /// shared MainWindow.listRoomController, so only one export or import should run against it at
    /// a time.
    /// </summary>
    public class ImportExportRoom : INotifyPropertyChanged
    {
        /// <summary>
        /// A new wait window is created on each ExportRoom call and closed at the end of that call
        /// if it is still active; no other method uses it.
        /// </summary>
        private WD_WindowWaiting windowWait;
        /// <summary>
        /// Created once in the constructor. Its SaveImportedConfiguration call in ImportRoom writes
        /// the rebuilt room, and its PropertyChanged events are forwarded into CurrentCount to
        /// drive a progress bar.
        /// </summary>
        private ImportRoomInDatabase importRoomInDatabase;
        /// <summary>
        /// Backing value for CurrentCount; it changes only through the CurrentCount setter.
        /// </summary>
        private int _currCount;
        /// <summary>
        /// Used at the end of ImportRoom to reload the room controller's configuration from the
        /// database after an import attempt.
        /// </summary>
        private LoadRoom loadRoom = new LoadRoom();
        /// <summary>
        /// Set during the first pass of ImportRoom to the reference of each room-controller
        /// peripheral read from the file. When no controller matches, it keeps the reference of the
        /// last one seen; when one matches, it keeps that matching reference.
        /// </summary>
        public string referenceRcFile = "";

        /// <summary>
        /// Passes the given sender and arguments straight to PropertyChanged. The null check skips
        /// the raise when nobody has subscribed, so no exception occurs.
        /// </summary>
        protected virtual void OnCounterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Import progress, copied from ImportRoomInDatabase.CurrentImportedCount. It is compared
        /// against totalCount, which ImportRoom computes before the save.
        /// </summary>
        public int CurrentCount
        {
            get
            {
                return _currCount;
            }
            set
            {
                // The event is raised only when the value changes, so repeated reports of the same
                // count do not reach listeners.
                if (_currCount != value)
                {
                    _currCount = value;
                    // The event names the property "currCount", not "CurrentCount", so a listener
                    // that filters on the property name must match this exact string.
                    OnCounterChanged(this, new PropertyChangedEventArgs("currCount"));
                }
            }
        }
        /// <summary>
        /// Sum of the element counts that ImportRoom gathers before the save, used as the progress
        /// bar's maximum. It is reset to 0 on each import that passes the version checks.
        /// </summary>
        public int totalCount;
        /// <summary>
        /// Filled by ImportPeripheral with one entry per InfoThermo element, and read after the
        /// save to turn saved actuator and pump names back into ids. ImportRoom replaces it with an
        /// empty list before the second pass over the peripherals.
        /// </summary>
        public List<ThermoTempForImport> listTempThermo;

        /// <summary>
        /// The subscription is made once, so every SaveImportedConfiguration call on this instance
        /// updates CurrentCount.
        /// </summary>
        public ImportExportRoom()
        {
            importRoomInDatabase = new ImportRoomInDatabase();
            importRoomInDatabase.PropertyChanged += importRoomInDatabase_PropertyChanged;
        }

        /// <summary>
        /// Event to progress bar
        /// </summary>
        private void importRoomInDatabase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The cast assumes the sender is an ImportRoomInDatabase. If another type were
                // passed, the cast would throw and the catch below would log it at low priority
                // without changing CurrentCount.
                int currCount = ((ImportRoomInDatabase)sender).CurrentImportedCount;
                CurrentCount = currCount;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
        }

        /// <summary>
        /// Export room
        /// </summary>
        public string ExportRoom()
        {
            // A fresh window is made for each call, so the IsActive check at the end refers only
            // to the window this call may have opened.
            windowWait = new WD_WindowWaiting();
            string result = "";
            try
            {
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                saveFileDialog.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                // The pattern "*.CR*" lists any extension that begins with CR, so the dialog also
                // shows files whose extension goes on past those two letters.
                saveFileDialog.Filter = "CR Files (*.CR*)|*.CR*";  // Filter files by extension

                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // confirmation; false or null both give "Cancel".
                bool? res = saveFileDialog.ShowDialog();
                if(res == true)
                {
                    if (saveFileDialog.FileName != "")
                    {
                        string fileNameXml = saveFileDialog.FileName;
                        // Adds the extension only when the chosen name has no ".CR" in it,
                        // ignoring case. For example, "room" becomes "room.CR", while "room.cr"
                        // and "room.crx" are kept as typed.
                        if (!saveFileDialog.SafeFileName.ToUpper().Contains(".CR".ToUpper()))
                        {
                            fileNameXml = fileNameXml + ".CR";
                        }

                        // Any file already at the target path is removed before writing, so if the
                        // export then fails before Save, no earlier content is left under that
                        // name.
                        if (File.Exists(fileNameXml))
                        {
                            File.Delete(fileNameXml);
                        }

                        // The wait window opens only after a non-empty file name has been
                        // confirmed, so cancelling the dialog never shows it.
                        windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleExport,
                            MainWindow.translatorManager.translatorManagerMessages.messageExport);

                        // A room with no ElementName is not written. The result is still "Ok"
                        // because it depends only on the dialog having been confirmed.
                        if (MainWindow.listRoomController.room.ElementName != null)
                        {
                            ExportTheRoom(fileNameXml);
                        }
                    }
                    result = "Ok";
                }
                else
                {
                    result = "Cancel";
                }
                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
                result = "Fail";
            }
            // Closing only an active window covers the paths where OpenWindow was never reached,
            // such as a cancelled dialog or an exception thrown earlier.
            if (windowWait.IsActive)
            {
                windowWait.CloseWindow();
            }

            return result;

        }

        /// <summary>
        /// Builds the complete XML for the open room and saves it to filename, returning "Ok" or
        /// "Fail". The order in which sections are appended matters: ImportRoom walks them in
        /// document order, and the keycard and scenario imports resolve names and indices against
        /// peripherals that must already have been read. That is why ListPeripheral is written
        /// first.
        /// </summary>
        public string ExportTheRoom(string filename)
        {
            string result = "";
            try
            {
                string CreationDate = "";
                DateTime copyCreatedate = MainWindow.listRoomController.room.CreateDate;
                CreationDate = MainWindow.listRoomController.room.CreateDate.ToString();

                XmlDocument doc = new XmlDocument();

                // ExportRoomNode returns a detached Room element; appending it to the empty
                // document makes it the root, and every later section is appended under it.
                XmlElement el_Root = (XmlElement)doc.AppendChild(ExportRoomNode(doc, MainWindow.listRoomController.room, CreationDate));
                XmlElement el_ListPeripheral = doc.CreateElement("ListPeripheral");
                // The list element is created here and passed in; ExportPeripheralsNode fills it
                // and returns the same element, which is then appended to the root.
                el_Root.AppendChild(ExportPeripheralsNode(doc, MainWindow.listRoomController.room.peripherals, el_ListPeripheral));
                // The keycard, PMS and external scenario sections are written only when active. On
                // import, a missing VirtualKeycard section leaves the keycard inactive, because
                // ImportRoom sets isActive to false before reading.
                if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                {
                    XmlElement el_VirtualKeycard = doc.CreateElement("VirtualKeycard");
                    // ExportVirtualKeycardNode builds its own element and returns that one, so the
                    // element created just above is not the one that ends up in the document.
                    el_Root.AppendChild(ExportVirtualKeycardNode(doc, MainWindow.listRoomController.room.VirtualKeycard, el_VirtualKeycard));
                }
                if (MainWindow.listRoomController.room.pms.isActive)
                {
                    XmlElement el_Pms = doc.CreateElement("PMS");
                    el_Root.AppendChild(ExportPms(doc, MainWindow.listRoomController.room.pms, el_Pms));
                }
                if (MainWindow.listRoomController.room.externalScenario.isActive)
                {
                    XmlElement el_ExternalScenario = doc.CreateElement("ExternalScenario");
                    el_Root.AppendChild(ExportExternalScenario(doc, MainWindow.listRoomController.room.externalScenario, el_ExternalScenario));
                }
                // The Schedulers section appears once at least one scheduler is active, and it
                // then contains every scheduler, active or not, because ExportSchedulerNode
                // iterates over the whole list.
                if (MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive))
                {
                    XmlElement el_Schedulers = doc.CreateElement("Schedulers");
                    el_Root.AppendChild(ExportSchedulerNode(doc, MainWindow.listRoomController.room.schedulers, el_Schedulers));
                }

                    XmlElement el_ListScenario = doc.CreateElement("ListScenario");
                el_Root.AppendChild(ExportScenariosNode(doc, MainWindow.listRoomController.room.scenarios, el_ListScenario));
                // An empty advanced-link list produces no ListLinkAdvanced element. On import, the
                // room then keeps the empty list that ImportRoom assigned before reading.
                if (MainWindow.listRoomController.room.advancedLinks.Count != 0)
                {                    
                    XmlElement el_ListAdvancedLinks = doc.CreateElement("ListLinkAdvanced");
                    el_Root.AppendChild(ExportAdvancedLinksNode(doc, MainWindow.listRoomController.room.advancedLinks, el_ListAdvancedLinks));
                }
                // SystemManagement, Transfert and the supervision list are written every time. The
                // import reads most of their attributes without checking for them first, so
                // removing any of them here would make the import fail on such files.
                XmlElement el_SystemManagement = doc.CreateElement("SystemManagement");
                el_Root.AppendChild(ExportSystemManagementNode(doc, MainWindow.listRoomController.systemManagement, el_SystemManagement));

                XmlElement el_Transfer = doc.CreateElement("Transfert");
                el_Root.AppendChild(ExportTransferNode(doc, MainWindow.listRoomController.transfert, el_Transfer));

                // The tag name "ListSupervion" must stay spelled exactly as ImportRoom checks it,
                // or supervision entries would be skipped on import.
                XmlElement el_ListSupervision = doc.CreateElement("ListSupervion");
                el_Root.AppendChild(ExportSupervisionsNode(doc, MainWindow.listRoomController.room.supervisions, el_ListSupervision));

                // Nothing reaches the disk until this call. An exception in any earlier line skips
                // the save, logs the error and returns "Fail".
                doc.Save(filename);
                result = "Ok";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
                result = "Fail";
            }
            return result;
        }

        #region export
        /// <summary>
        /// Writes the external scenario's five scenario names and its single Instance child. The
        /// element passed in is replaced by a new one, so callers must use the returned element.
        /// </summary>
        public XmlElement ExportExternalScenario(XmlDocument doc, ExternalScenario externalScenario, XmlElement el_ExternalScenario)
        {
            el_ExternalScenario = doc.CreateElement("ExternalScenario");
            try
            {
                el_ExternalScenario.SetAttribute("IsActive", externalScenario.isActive.ToString());
                el_ExternalScenario.SetAttribute("scenarioName1", externalScenario.scenarioName1);
                el_ExternalScenario.SetAttribute("scenarioName2", externalScenario.scenarioName2);
                el_ExternalScenario.SetAttribute("scenarioName3", externalScenario.scenarioName3);
                el_ExternalScenario.SetAttribute("scenarioName4", externalScenario.scenarioName4);
                el_ExternalScenario.SetAttribute("scenarioName5", externalScenario.scenarioName5);
                // The Instance child uses the same eight attributes (Name, Occupied, NumInstance,
                // the three Occupied variants, Toggle1, Toggle2) as every other Instance written
                // here, and the import helpers read them back by those names.
                XmlElement el_ExternalScenarioChild = (XmlElement)el_ExternalScenario.AppendChild(doc.CreateElement("Instance"));
                el_ExternalScenarioChild.SetAttribute("Name", externalScenario.instance.name);
                el_ExternalScenarioChild.SetAttribute("Occupied", externalScenario.instance.isOccupied.ToString());
                el_ExternalScenarioChild.SetAttribute("NumInstance", externalScenario.instance.numInstance);
                el_ExternalScenarioChild.SetAttribute("OccupiedShort", externalScenario.instance.isOccupiedShort.ToString());
                el_ExternalScenarioChild.SetAttribute("OccupiedLong", externalScenario.instance.isOccupiedLong.ToString());
                el_ExternalScenarioChild.SetAttribute("OccupiedRelease", externalScenario.instance.isOccupiedRelease.ToString());
                el_ExternalScenarioChild.SetAttribute("Toggle1", externalScenario.instance.isOccupiedToggle1.ToString());
                el_ExternalScenarioChild.SetAttribute("Toggle2", externalScenario.instance.isOccupiedToggle2.ToString());
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_ExternalScenario;
        }

        /// <summary>
        /// Builds the root Room element with its name, comment, time zone, the export time, the
        /// running assembly's version and the UI language. The creationDate argument is not written
        /// to any attribute.
        /// </summary>
        public XmlElement ExportRoomNode(XmlDocument doc, FlowController room, string creationDate)
        {
            XmlElement el_Room = doc.CreateElement("Room");
            try
            {
                el_Room.SetAttribute("Name", room.ElementName);
                el_Room.SetAttribute("Comment", room.Note);
                // UpdateDate records when the file was written, in the current culture's date
                // format; the import does not read it back.
                el_Room.SetAttribute("UpdateDate", DateTime.Now.ToString());
                // SoftVersion is the running assembly's four-part version. ImportRoom strips its
                // dots into one number and compares it with the version of the program doing the
                // import.
                el_Room.SetAttribute("SoftVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                // ImportRoom returns this Language value to its caller through its out parameter.
                el_Room.SetAttribute("Language", Translator.applicationLanguage);
                el_Room.SetAttribute("TimeZone", room.TimeZone);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_Room;
        }

        /// <summary>
        /// Appends one Peripheral element per peripheral, in list order, under el_ListPeripheral
        /// and returns that element. An exception anywhere in the loop ends it through the catch
        /// below, so the peripherals after the failing one are left out of the file.
        /// </summary>
        public XmlElement ExportPeripheralsNode(XmlDocument doc, List<Peripheral> peripherals, XmlElement el_ListPeripheral)
        {
            try
            {
                // Num records the position of the peripheral in the list. The import rebuilds the
                // list in the same order, which is what scenario and keycard indices rely on.
                int numPeripheral = 0;

                foreach (Peripheral bdd in peripherals)
                {
                    Peripheral p = bdd;

                    XmlElement el_Peripheral = (XmlElement)el_ListPeripheral.AppendChild(doc.CreateElement("Peripheral"));

                    el_Peripheral.SetAttribute("Name", p.info);
                    el_Peripheral.SetAttribute("Num", numPeripheral.ToString());
                    el_Peripheral.SetAttribute("Id", p.id);
                    el_Peripheral.SetAttribute("Media", p.media.ToString());
                    el_Peripheral.SetAttribute("Parent", p.parentIndex.ToString());

                    // A reference that contains, but is not equal to, one of the translated push
                    // or switch names has that name replaced by a short code. For example, a
                    // reference made of the single-push name followed by " 2" is written as "1P
                    // 2". Only the first matching branch applies.
                    string pReference = "";
                    if (p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singlePush.name) &&
                        p.reference != MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singlePush.name, "1P");
                    }
                    else if (p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doublePush.name) &&
                        p.reference != MainWindow.translatorManager.translatorManagerVariables.doublePush.name)
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doublePush.name, "2P");
                    }
                    else if (p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name) &&
                        p.reference != MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name, "1S");
                    }
                    else if (p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name) &&
                        p.reference != MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name)
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name, "2S");
                    }   //ajout d'un case pour traduire l'ancien nom du PWA6P en 6P
                    else if (p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aSwitch))
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aSwitch, "6P");
                    }
                    else if(p.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aPush))
                    {
                        pReference = p.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aPush, "3P");
                    }
                    else
                    {
                        pReference = p.reference;
                    }

                    el_Peripheral.SetAttribute("Ref", pReference);
                    el_Peripheral.SetAttribute("IsInput", p.InputOrOutput.ToString());
                    el_Peripheral.SetAttribute("OffsetUnit", p.periphUnits.unitOffset.ToString());
                    el_Peripheral.SetAttribute("NbUnit", p.periphUnits.nbOfUnits.ToString());

                    // Peripherals with no IP address or version get an empty attribute rather than
                    // none, so the element always carries both names.
                    if(p.ipAddress != null)
                    {
                        el_Peripheral.SetAttribute("IpAddress", p.ipAddress.ToString());
                    }
                    else
                    {
                        el_Peripheral.SetAttribute("IpAddress", "");
                    }

                    el_Peripheral.SetAttribute("Type", p.type.ToString());
                    if (p.version != null)
                    {
                        el_Peripheral.SetAttribute("Version", p.version.ToString());
                    }
                    else
                    {
                        el_Peripheral.SetAttribute("Version", "");
                    }

                    string nameIdsPeripherals = "";
                    string nameModule = "";
                    // Only mechanical peripherals get a translation key pair for their reference.
                    // The others keep empty NameIds and NameModule, and ImportPeripheral then
                    // falls back to the Ref attribute.
                    if(p.media == MediaType.MECHANICAL)
                    {
                        MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(p.reference, out nameIdsPeripherals, out nameModule);
                    }                    

                    el_Peripheral.SetAttribute("NameIds", nameIdsPeripherals);
                    el_Peripheral.SetAttribute("NameModule", nameModule);

                    //liste input
                    if (p.listinput.Count != 0)
                    {
                        // The ListInput element is added only when there are inputs, so a
                        // peripheral without inputs has no empty list element in the file.
                        XmlElement el_ListInput = (XmlElement) el_Peripheral.AppendChild(doc.CreateElement("ListInput"));

                        foreach (Instance input in p.listinput)
                        {
                            XmlElement el_Instance = (XmlElement)el_ListInput.AppendChild(doc.CreateElement("Instance"));

                            el_Instance.SetAttribute("Name", input.name);
                            el_Instance.SetAttribute("Occupied", input.isOccupied.ToString());
                            el_Instance.SetAttribute("NumInstance", input.numInstance);
                            el_Instance.SetAttribute("OccupiedShort", input.isOccupiedShort.ToString());
                            el_Instance.SetAttribute("OccupiedLong", input.isOccupiedLong.ToString());
                            el_Instance.SetAttribute("OccupiedRelease", input.isOccupiedRelease.ToString());
                            el_Instance.SetAttribute("Toggle1", input.isOccupiedToggle1.ToString());
                            el_Instance.SetAttribute("Toggle2", input.isOccupiedToggle2.ToString());
                            el_Instance.SetAttribute("IsInScenario", input.IsInScenario.ToString());
                        }
                    }

                    //liste output
                    if (p.listOutput.Count != 0 && p.listOutput != null)
                    {
                        // Each output element records the index of the owning peripheral
                        // (p.indexPeripheral), not any index held by the output itself.
                        XmlElement el_ListOutput = (XmlElement) el_Peripheral.AppendChild(doc.CreateElement("ListOutput"));

                        foreach (Output output in p.listOutput)
                        {
                            Output o = output;
                            XmlElement el_Output = (XmlElement) el_ListOutput.AppendChild(doc.CreateElement("Output"));
                            el_Output.SetAttribute("Name", o.name);
                            el_Output.SetAttribute("Number", o.number);
                            el_Output.SetAttribute("ChoiceOfModeOfUse", o.choiceOfModeOfUse);
                            el_Output.SetAttribute("indexPeripheral", p.indexPeripheral.ToString());

                            XmlElement el_OutputInstance = (XmlElement)el_Output.AppendChild(doc.CreateElement("Instance"));
                                el_OutputInstance.SetAttribute("Name", o.instance.name);
                                el_OutputInstance.SetAttribute("Occupied", o.instance.isOccupied.ToString());
                                el_OutputInstance.SetAttribute("NumInstance", o.instance.numInstance);
                                el_OutputInstance.SetAttribute("OccupiedShort", o.instance.isOccupiedShort.ToString());
                                el_OutputInstance.SetAttribute("OccupiedLong", o.instance.isOccupiedLong.ToString());
                                el_OutputInstance.SetAttribute("OccupiedRelease", o.instance.isOccupiedRelease.ToString());
                                el_OutputInstance.SetAttribute("Toggle1", o.instance.isOccupiedToggle1.ToString());
                                el_OutputInstance.SetAttribute("Toggle2", o.instance.isOccupiedToggle2.ToString());                            
                        }

                        //Nouveauté dans le cadre de bouton au sein de roomcontroller qui peuvent commander des appel logique d'un contact sec 
                        if (p.media == MediaType.ROOMCONTROLLER)
                        {
                            //on balayle chaque periph sans prendre celui du roomcontroller (le 1er de la liste à pour indice 0)
                            for (int i = 1; i < peripherals.Count; i++)
                            {
                                //on balayle chaque listInstancePositionInRc de chaque periph
                                for (int j = 0; j < peripherals[i].listPositionInRc.Count; j++)
                                {
                                    //si la position est "coché" (donc utilisé) alors on l'export en tant que commande possible d'une output
                                    if (peripherals[i].listPositionInRc[j].IsInScenario)
                                    {
                                        Instance positionInRc = peripherals[i].listPositionInRc[j];
                                        // Each ticked position of another peripheral becomes a
                                        // pseudo-output with mode "AUXINPUT". Its Name is the
                                        // other peripheral's name and its Number is the position's
                                        // name; its Instance copies that position's flags.
                                        XmlElement el_Output = (XmlElement)el_ListOutput.AppendChild(doc.CreateElement("Output"));
                                        el_Output.SetAttribute("Name", peripherals[i].info);
                                        el_Output.SetAttribute("Number", positionInRc.name);
                                        el_Output.SetAttribute("ChoiceOfModeOfUse", "AUXINPUT");
                                        el_Output.SetAttribute("indexPeripheral", p.indexPeripheral.ToString());

                                        XmlElement el_OutputInstance = (XmlElement)el_Output.AppendChild(doc.CreateElement("Instance"));
                                        el_OutputInstance.SetAttribute("Name", peripherals[i].info);
                                        el_OutputInstance.SetAttribute("Occupied", positionInRc.isOccupied.ToString());
                                        el_OutputInstance.SetAttribute("NumInstance", positionInRc.numInstance);
                                        el_OutputInstance.SetAttribute("OccupiedShort", positionInRc.isOccupiedShort.ToString());
                                        el_OutputInstance.SetAttribute("OccupiedLong", positionInRc.isOccupiedLong.ToString());
                                        el_OutputInstance.SetAttribute("OccupiedRelease", positionInRc.isOccupiedRelease.ToString());
                                        el_OutputInstance.SetAttribute("Toggle1", positionInRc.isOccupiedToggle1.ToString());
                                        el_OutputInstance.SetAttribute("Toggle2", positionInRc.isOccupiedToggle2.ToString());
                                    }
                                }                                
                            }
                        }
                    }



                    //liste positionInRc
                    if (p.listPositionInRc.Count != 0 && p.listPositionInRc != null)
                    {
                        // These Instance elements carry no IsInScenario attribute, unlike those
                        // under ListInput, and ImportPeripheral does not read one for positions.
                        XmlElement el_ListPositionInRc = (XmlElement)el_Peripheral.AppendChild(doc.CreateElement("ListPositionInRc"));
                        foreach (Instance positionInRc in p.listPositionInRc)
                        {
                            XmlElement el_Instance = (XmlElement)el_ListPositionInRc.AppendChild(doc.CreateElement("Instance"));

                            el_Instance.SetAttribute("Name", positionInRc.name);
                            el_Instance.SetAttribute("Occupied", positionInRc.isOccupied.ToString());
                            el_Instance.SetAttribute("NumInstance", positionInRc.numInstance);
                            el_Instance.SetAttribute("OccupiedShort", positionInRc.isOccupiedShort.ToString());
                            el_Instance.SetAttribute("OccupiedLong", positionInRc.isOccupiedLong.ToString());
                            el_Instance.SetAttribute("OccupiedRelease", positionInRc.isOccupiedRelease.ToString());
                            el_Instance.SetAttribute("Toggle1", positionInRc.isOccupiedToggle1.ToString());
                            el_Instance.SetAttribute("Toggle2", positionInRc.isOccupiedToggle2.ToString());
                        }
                    }

                    //liste objetObi
                    if (p.listObjectObi.Count != 0 && p.listObjectObi != null)
                    {
                        // The container is named ListPropertyObi while its children are ObjectObi
                        // elements. ImportPeripheral looks for the container by that name and
                        // treats each of its children as an object.
                        XmlElement el_ListObjectObi = (XmlElement)el_Peripheral.AppendChild(doc.CreateElement("ListPropertyObi"));

                        foreach (ObjectSCS objetObi in p.listObjectObi)
                        {
                            XmlElement el_ObjectObi = (XmlElement)el_ListObjectObi.AppendChild(doc.CreateElement("ObjectObi"));

                            el_ObjectObi.SetAttribute("Actif", objetObi.isActif.ToString());
                            el_ObjectObi.SetAttribute("ObjectName", objetObi.objectName);

                            // Properties are written as name, value and IsUpdate triples. After
                            // the import, ImportRoom reads the last object's ADDRESS property to
                            // move its address counters forward.
                            foreach (var prop in objetObi.listeProperties)
                            {
                                XmlElement el_Property = (XmlElement)el_ObjectObi.AppendChild(doc.CreateElement("Property"));
                                el_Property.SetAttribute("Name", prop.name);
                                el_Property.SetAttribute("Value", prop.value);
                                el_Property.SetAttribute("IsUpdate", prop.isUpdate.ToString());


                            }
                        }
                    }

                    //export des données thermostat (uniquement les idx des variables)
                    if (p.infoThermo.idThermo != 0 && p.type == PeripheralType.Thermostat)
                    {
                        XmlElement el_ThermoConf = (XmlElement)el_Peripheral.AppendChild(doc.CreateElement("InfoThermo"));

                        // Each of the three type strings is stored twice: as a translation key
                        // pair, which the import uses to rebuild the text in the current language,
                        // and as the raw text, which the import does not read.
                        MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(p.infoThermo.plantType, out nameIdsPeripherals, out nameModule);
                        el_ThermoConf.SetAttribute("NameIdsPlantType", nameIdsPeripherals);
                        el_ThermoConf.SetAttribute("NameModulePlantType", nameModule);
                        el_ThermoConf.SetAttribute("PlantType", p.infoThermo.plantType);

                        MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(p.infoThermo.heatingType, out nameIdsPeripherals, out nameModule);
                        el_ThermoConf.SetAttribute("NameIdsHeatingType", nameIdsPeripherals);
                        el_ThermoConf.SetAttribute("NameModuleHeatingType", nameModule);
                        el_ThermoConf.SetAttribute("HeatingType", p.infoThermo.heatingType);

                        MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(p.infoThermo.coolingType, out nameIdsPeripherals, out nameModule);
                        el_ThermoConf.SetAttribute("NameIdsCoolingType", nameIdsPeripherals);
                        el_ThermoConf.SetAttribute("NameModuleCoolingType", nameModule);
                        el_ThermoConf.SetAttribute("CoolingType", p.infoThermo.coolingType);

                        el_ThermoConf.SetAttribute("Zone", p.infoThermo.z.ToString());

                        // The actuator and pump lists are always written for a thermostat with a
                        // non-zero idThermo, even when empty.
                        XmlElement el_ListActuatorSetting = (XmlElement)el_ThermoConf.AppendChild(doc.CreateElement("ListActuatorSetting"));
                        foreach (ActuatorPumpSetting actuatorSetting in p.infoThermo.listActuatorSetting)
                        {
                            XmlElement el_ActuatorSetting = (XmlElement)el_ListActuatorSetting.AppendChild(doc.CreateElement("ActuatorSetting"));
                            // The actuator is stored by name, not by id, because ids are
                            // reassigned when the room is rebuilt; ImportRoom maps the name back
                            // to the new id after saving. If no peripheral has that id, Find
                            // returns null and the exception ends the whole peripheral loop.
                            el_ActuatorSetting.SetAttribute("ActuatorName", peripherals.Find(thePeriph => thePeriph.peripheralId == actuatorSetting.actuatorId).info);
                            MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(actuatorSetting.nameFunction, out nameIdsPeripherals, out nameModule);
                            el_ActuatorSetting.SetAttribute("NameIdsNameFunction", nameIdsPeripherals);
                            el_ActuatorSetting.SetAttribute("NameModuleNameFunction", nameModule);
                            el_ActuatorSetting.SetAttribute("NameFunction", actuatorSetting.nameFunction);
                            el_ActuatorSetting.SetAttribute("Number", actuatorSetting.n.ToString());
                            el_ActuatorSetting.SetAttribute("TypeActuatorPump", actuatorSetting.typeActuatorPump.ToString());
                        }
                        XmlElement el_ListPumSetting = (XmlElement)el_ThermoConf.AppendChild(doc.CreateElement("ListPumSetting"));
                        foreach (ActuatorPumpSetting pumpSetting in p.infoThermo.listPumpSetting)
                        {
                            XmlElement el_PumpSetting = (XmlElement)el_ListPumSetting.AppendChild(doc.CreateElement("PumpSetting"));
                            // Pumps are stored exactly like actuators. On import, both lists feed
                            // one temporary list and are separated again by their TypeActuatorPump
                            // attribute.
                            el_PumpSetting.SetAttribute("ActuatorName", peripherals.Find(thePeriph => thePeriph.peripheralId == pumpSetting.actuatorId).info);
                            MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(pumpSetting.nameFunction, out nameIdsPeripherals, out nameModule);
                            el_PumpSetting.SetAttribute("NameIdsNameFunction", nameIdsPeripherals);
                            el_PumpSetting.SetAttribute("NameModuleNameFunction", nameModule);
                            el_PumpSetting.SetAttribute("NameFunction", pumpSetting.nameFunction);
                            el_PumpSetting.SetAttribute("Number", pumpSetting.n.ToString());
                            el_PumpSetting.SetAttribute("TypeActuatorPump", pumpSetting.typeActuatorPump.ToString());
                        }

                        XmlElement el_ListThermoConf = (XmlElement)el_ThermoConf.AppendChild(doc.CreateElement("ListThermoSetting"));
                        foreach (ThermoSetting item in p.infoThermo.settingThermo)
                        {
                            XmlElement el_Setting = (XmlElement)el_ListThermoConf.AppendChild(doc.CreateElement("ThermoSetting"));
                            // Thermostat parameters are kept as index/value pairs; the value is
                            // written as the string it already is.
                            el_Setting.SetAttribute("IndexParam", item.index.ToString());
                            el_Setting.SetAttribute("Value", item.value);
                        }
                    }

                    //export des données thermostat slave (uniquement les idx des variables)
                    if (p.infoThermo.idThermo != 0 && p.type == PeripheralType.ThermostatSlave)
                    {
                        // Slave thermostats store only their zone, slave number and parameter
                        // pairs, with no actuator, pump or type data.
                        XmlElement el_ThermoConf = (XmlElement)el_Peripheral.AppendChild(doc.CreateElement("InfoThermoSlave"));

                        el_ThermoConf.SetAttribute("Zone", p.infoThermo.z.ToString());
                        el_ThermoConf.SetAttribute("SlaveNumber", p.infoThermo.slaveNumber.ToString());

                        XmlElement el_ListThermoConf = (XmlElement)el_ThermoConf.AppendChild(doc.CreateElement("ListThermoSlaveSetting"));
                        foreach (ThermoSlaveSetting item in p.infoThermo.settingThermoSlave)
                        {
                            XmlElement el_ThermoSlaveSetting = (XmlElement)el_ListThermoConf.AppendChild(doc.CreateElement("ThermoSlaveSetting"));
                            el_ThermoSlaveSetting.SetAttribute("IndexParam", item.index.ToString());
                            el_ThermoSlaveSetting.SetAttribute("Value", item.value);
                        }
                    }

                    //Export Additional Parameters
                    if(p.media == MediaType.SCS)
                    {
                        // The extra parameters come from the database by peripheralId, not from
                        // the in-memory peripheral, so they reflect what has been stored for that
                        // peripheral.
                        List<ParameterSetting> paramlist = DataAccessTool.GetParameterList4ItemId(p.peripheralId);
                        if(paramlist.Any())
                        {
                            XmlElement el_Parameters = (XmlElement)el_Peripheral.AppendChild(doc.CreateElement("ListUserSettings"));
                            foreach(ParameterSetting item in paramlist)
                            {
                                XmlElement el_Param = (XmlElement)el_Parameters.AppendChild(doc.CreateElement("UserSetting"));
                                el_Param.SetAttribute("Index", item.parameterIndex.ToString());
                                el_Param.SetAttribute("Value", item.parameterValue);
                            }
                        }
                    }

                    // The counter is incremented at the end of each pass, so Num is 0 for the
                    // first peripheral, 1 for the second, and so on.
                    numPeripheral++;
                    
                }

                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_ListPeripheral;
        }

        /// <summary>
        /// Writes the keycard's two delays, its Instance, and its door contacts and sensors by
        /// peripheral name. The element passed in is replaced by a new one and returned.
        /// </summary>
        public XmlElement ExportVirtualKeycardNode(XmlDocument doc, VitualKeycard virtualKeycard, XmlElement el_VirtualKeycard)
        {
            el_VirtualKeycard = doc.CreateElement("VirtualKeycard");
            try
            {
                el_VirtualKeycard.SetAttribute("IsActive", virtualKeycard.isActive.ToString());
                el_VirtualKeycard.SetAttribute("TempoWithoutPresence", virtualKeycard.tempoWithoutPresence.ToString());
                el_VirtualKeycard.SetAttribute("TempoWithPresence", virtualKeycard.tempoWithPresence.ToString());

                XmlElement el_VirtualKeycartChild = (XmlElement)el_VirtualKeycard.AppendChild(doc.CreateElement("Instance"));
                el_VirtualKeycartChild.SetAttribute("Name", virtualKeycard.instance.name);
                el_VirtualKeycartChild.SetAttribute("Occupied", virtualKeycard.instance.isOccupied.ToString());
                el_VirtualKeycartChild.SetAttribute("NumInstance", virtualKeycard.instance.numInstance);
                el_VirtualKeycartChild.SetAttribute("OccupiedShort", virtualKeycard.instance.isOccupiedShort.ToString());
                el_VirtualKeycartChild.SetAttribute("OccupiedLong", virtualKeycard.instance.isOccupiedLong.ToString());
                el_VirtualKeycartChild.SetAttribute("OccupiedRelease", virtualKeycard.instance.isOccupiedRelease.ToString());
                el_VirtualKeycartChild.SetAttribute("Toggle1", virtualKeycard.instance.isOccupiedToggle1.ToString());
                el_VirtualKeycartChild.SetAttribute("Toggle2", virtualKeycard.instance.isOccupiedToggle2.ToString());

                XmlElement el_ListDoorcontact = (XmlElement)el_VirtualKeycard.AppendChild(doc.CreateElement("ListDoorContact"));
                // A door contact entry is either a peripheral id or the BacNet sentinel value. The
                // sentinel is written as the literal name "Bacnet", and ImportVirtualKeycard
                // checks for that same literal.
                foreach (int periphId in virtualKeycard.listDoorContact)
                {
                    XmlElement el_DoorContact = (XmlElement)el_ListDoorcontact.AppendChild(doc.CreateElement("DoorContact"));
                    
                    if(periphId == (int)VKActivationMode.BacNet)
                    {
                        el_DoorContact.SetAttribute("Name", "Bacnet");
                    }
                    else
                    {
                        // Peripherals are looked up in the open room's list rather than in a
                        // parameter; a missing id gives null, and the exception that follows is
                        // caught below, leaving a partial keycard element.
                        Peripheral phSensor = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == periphId);
                        el_DoorContact.SetAttribute("Name", phSensor.info);
                    }
                    
                }

                XmlElement el_ListSensor = (XmlElement)el_VirtualKeycard.AppendChild(doc.CreateElement("ListSensor"));
                // Sensors hold peripheral ids with no sentinel case; each is written by the
                // peripheral's name so the import can map it back.
                foreach (int periphId in virtualKeycard.listSensor)
                {
                    XmlElement el_Sensor = (XmlElement)el_ListSensor.AppendChild(doc.CreateElement("Sensor"));
                    Peripheral phSensor = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == periphId);
                    el_Sensor.SetAttribute("Name", phSensor.info);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_VirtualKeycard;
        }

        /// <summary>
        /// Writes every scheduler with its name, time, Instance, and day and month flags. The
        /// element passed in is replaced and the new one is returned.
        /// </summary>
        public XmlElement ExportSchedulerNode(XmlDocument doc, List<Scheduler> schedulers, XmlElement el_Schedulers)
        {
            el_Schedulers = doc.CreateElement("Schedulers");
            try
            {
                foreach (Scheduler item in schedulers)
                {
                    Scheduler sc = item;
                    XmlElement el_Scheduler = (XmlElement)el_Schedulers.AppendChild(doc.CreateElement("Scheduler"));  
                    
                    el_Scheduler.SetAttribute("Name", sc.sceneName);
                    el_Scheduler.SetAttribute("IsActive", sc.isActive.ToString());

                    // Hour and Minutes are written as the strings the scheduler holds, with no
                    // formatting, and ImportScheduler reads them back as strings.
                    el_Scheduler.SetAttribute("Hour", sc.hour);
                    el_Scheduler.SetAttribute("Minutes", sc.minutes);

                    XmlElement el_SchedulerChild = (XmlElement)el_Scheduler.AppendChild(doc.CreateElement("Instance"));
                    el_SchedulerChild.SetAttribute("Name", sc.instance.name);
                    el_SchedulerChild.SetAttribute("Occupied", sc.instance.isOccupied.ToString());
                    el_SchedulerChild.SetAttribute("NumInstance", sc.instance.numInstance);
                    el_SchedulerChild.SetAttribute("OccupiedShort", sc.instance.isOccupiedShort.ToString());
                    el_SchedulerChild.SetAttribute("OccupiedLong", sc.instance.isOccupiedLong.ToString());
                    el_SchedulerChild.SetAttribute("OccupiedRelease", sc.instance.isOccupiedRelease.ToString());
                    el_SchedulerChild.SetAttribute("Toggle1", sc.instance.isOccupiedToggle1.ToString());
                    el_SchedulerChild.SetAttribute("Toggle2", sc.instance.isOccupiedToggle2.ToString());

                    // Days and months carry only an IsChecked flag and no identifier, so the
                    // position of each element alone says which day or month it is;
                    // ImportScheduler rebuilds the lists in the same order.
                    XmlElement el_Days = (XmlElement)el_Scheduler.AppendChild(doc.CreateElement("Days"));
                    foreach (DayMonth d in sc.listDay)
                    {
                        XmlElement el_Day = (XmlElement)el_Days.AppendChild(doc.CreateElement("Day"));
                        el_Day.SetAttribute("IsChecked", d.isChecked.ToString());                        
                    }

                    XmlElement el_Months = (XmlElement)el_Scheduler.AppendChild(doc.CreateElement("Months"));
                    foreach (DayMonth m in sc.listMonth)
                    {
                        XmlElement el_Month = (XmlElement)el_Months.AppendChild(doc.CreateElement("Month"));
                        el_Month.SetAttribute("IsChecked", m.isChecked.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }

            return el_Schedulers;
        }

        /// <summary>
        /// Appends one Scenario element per scenario, with its selected inputs, scenes and outputs.
        /// ListInstanceSelected is always written, while ListScene and ListOutput are written only
        /// when non-empty.
        /// </summary>
        public XmlElement ExportScenariosNode(XmlDocument doc, List<Scenario> listScenario, XmlElement el_ListScenario)
        {
            try
            {
                //liste scénarios
                foreach (Scenario scenario in listScenario)
                {
                    XmlElement el_Scenario = (XmlElement)el_ListScenario.AppendChild(doc.CreateElement("Scenario"));
                    el_Scenario.SetAttribute("Name", scenario.name);
                    el_Scenario.SetAttribute("IndexPeripheral", scenario.indexPeripheral.ToString());

                    //Traduit le nom de l'ergo pour l'export en arrière plan
                    string nameIdsErgo = "";
                    string nameModuleErgo = "";
                    // The ergonomics text is written both raw and as a translation key pair.
                    // ImportScenario prefers the key pair when both parts are non-empty and falls
                    // back to the raw text otherwise.
                    MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(scenario.ergonomics, out nameIdsErgo, out nameModuleErgo);

                    el_Scenario.SetAttribute("Ergonomics", scenario.ergonomics);
                    el_Scenario.SetAttribute("NameIdsErgonomics", nameIdsErgo);
                    el_Scenario.SetAttribute("NameModuleErgonomics", nameModuleErgo);
                    el_Scenario.SetAttribute("SelectedPosition", scenario.selectedPosition); //sélection du bouton
                    

                    //liste inputInstanceSelected
                    XmlElement el_ListInstanceSelected = (XmlElement)el_Scenario.AppendChild(doc.CreateElement("ListInstanceSelected"));
                    foreach (InputInstanceSelected instanceSelect in scenario.selectedInputInstance)
                    {
                        XmlElement el_instanceSelect = (XmlElement)el_ListInstanceSelected.AppendChild(doc.CreateElement("InstanceSelected"));
                        el_instanceSelect.SetAttribute("Name", instanceSelect.inputInstanceName);
                    }

                    //liste listScenes
                    if (scenario.scenarioScenes.Count != 0)
                    {
                        XmlElement el_ListScene = (XmlElement)el_Scenario.AppendChild(doc.CreateElement("ListScene"));

                        foreach (ScenarioScene scene in scenario.scenarioScenes)
                        {
                            ScenarioScene s = scene;                           
                            XmlElement el_Scene = (XmlElement)el_ListScene.AppendChild(doc.CreateElement("Scene"));
                            el_Scene.SetAttribute("State", s.state);

                            //on traduit les nom pour export en arrière plan
                            string nameIdsState = "";
                            string nameModuleState = "";
                            // The scene state gets the same treatment: raw text plus a key pair
                            // that the import translates back into the current language.
                            MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(s.state, out nameIdsState, out nameModuleState);

                            el_Scene.SetAttribute("NameIdsState", nameIdsState);
                            el_Scene.SetAttribute("NameModuleState", nameModuleState);
                            el_Scene.SetAttribute("IndexPeripheral", s.indexPeripheral.ToString());
                            el_Scene.SetAttribute("NumInstance", s.numInstance);

                            //Setting de la scene
                            XmlElement el_Setting = (XmlElement)el_Scene.AppendChild(doc.CreateElement("Setting"));

                            //idx pour retraduction en arriere plan
                            string nameIdsPriority = "";
                            string nameModulesPriority = "";
                            // The priority is likewise stored as raw text and as a key pair.
                            // ImportScenario restores it only from the key pair and ignores the
                            // raw priority attribute.
                            MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(s.setting.priority, out nameIdsPriority, out nameModulesPriority);
                            
                            el_Setting.SetAttribute("NameIdsPriority", nameIdsPriority);
                            el_Setting.SetAttribute("NameModulePriority", nameModulesPriority);
                            el_Setting.SetAttribute("priority", s.setting.priority);
                            el_Setting.SetAttribute("trocValue", s.setting.trocValue);
                            el_Setting.SetAttribute("trocValueDim", s.setting.trocValueDim);
                            // IndexOutput goes on the Scene element, not on its Setting child, and
                            // ImportScenario reads it from the scene node.
                            el_Scene.SetAttribute("IndexOutput", s.indexOutputChoise.ToString());
                        }
                    }

                    //liste outputs
                    if (scenario.scenarioOutputs.Count != 0)
                    {
                        XmlElement el_ListOutput = (XmlElement)el_Scenario.AppendChild(doc.CreateElement("ListOutput"));

                        foreach (ScenarioOutput so in scenario.scenarioOutputs)
                        {
                            ScenarioOutput scenarioOutput = so;
                            XmlElement el_Output = (XmlElement)el_ListOutput.AppendChild(doc.CreateElement("Output"));

                            Output output = scenarioOutput.output;

                            el_Output.SetAttribute("Name", output.name);
                            el_Output.SetAttribute("Number", output.number);
                            el_Output.SetAttribute("ChoiceOfModeOfUse", output.choiceOfModeOfUse);
                            // Outputs in a scenario carry their own indexPeripheral, which
                            // ImportScenario reads back; the peripheral-level output list does not
                            // read it.
                            el_Output.SetAttribute("indexPeripheral", output.indexPeripheral.ToString());

                            XmlElement el_ScenarioInstance = (XmlElement)el_Output.AppendChild(doc.CreateElement("Instance"));
                            el_ScenarioInstance.SetAttribute("Name", output.instance.name);
                            el_ScenarioInstance.SetAttribute("Occupied", output.instance.isOccupied.ToString());
                            el_ScenarioInstance.SetAttribute("NumInstance", output.instance.numInstance);
                            el_ScenarioInstance.SetAttribute("OccupiedShort", output.instance.isOccupiedShort.ToString());
                            el_ScenarioInstance.SetAttribute("OccupiedLong", output.instance.isOccupiedLong.ToString());
                            el_ScenarioInstance.SetAttribute("OccupiedRelease", output.instance.isOccupiedRelease.ToString());
                            el_ScenarioInstance.SetAttribute("Toggle1", output.instance.isOccupiedToggle1.ToString());
                            el_ScenarioInstance.SetAttribute("Toggle2", output.instance.isOccupiedToggle2.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_ListScenario;
        }

        /// <summary>
        /// Writes one LinkAdvanced element per mapping line, each with an Input part and an Output
        /// part that both have Object and Property children. The same local variable is reused for
        /// all four children.
        /// </summary>
        public XmlElement ExportAdvancedLinksNode(XmlDocument doc, List<MAP_DATA_LINE> listMapDataAvanced, XmlElement el_ListLinkAdvanced)
        {
            try
            {
                //liste linkAdvanced
                foreach (MAP_DATA_LINE linkDataAdvanced in listMapDataAvanced)
                {
                    MAP_DATA_LINE m = linkDataAdvanced;
                    XmlElement el_LinkAdvanced = (XmlElement)el_ListLinkAdvanced.AppendChild(doc.CreateElement("LinkAdvanced"));                    
                    XmlElement el_InputLinkAdvanced = (XmlElement)el_LinkAdvanced.AppendChild(doc.CreateElement("Input"));
                    // Instance numbers and object values are written with ToString, and
                    // ImportLineConfAvanced parses them with Convert.ToUInt32, so they must be
                    // non-negative integers within the uint range to import.
                    el_InputLinkAdvanced.SetAttribute("Name", m.mapInput.instance.ToString());

                    XmlElement el_additionnalInputElement = (XmlElement)el_InputLinkAdvanced.AppendChild(doc.CreateElement("Object"));
                    el_additionnalInputElement.SetAttribute("ObjectName", m.mapInput.objectIdentifier.objectName);
                    el_additionnalInputElement.SetAttribute("ObjectValue", m.mapInput.objectIdentifier.objectValue.ToString());

                    el_additionnalInputElement = (XmlElement)el_InputLinkAdvanced.AppendChild(doc.CreateElement("Property"));
                    el_additionnalInputElement.SetAttribute("ObjectName", m.mapInput.propertyIdentifier.objectName);
                    el_additionnalInputElement.SetAttribute("ObjectValue", m.mapInput.propertyIdentifier.objectValue.ToString());

                    XmlElement el_OuputLinkAdvanced = (XmlElement)el_LinkAdvanced.AppendChild(doc.CreateElement("Output"));
                    el_OuputLinkAdvanced.SetAttribute("Name", m.mapOutput.instance.ToString());
                    // The output side also carries DeviceIndentifier and TrocValue. The attribute
                    // name keeps that exact spelling on both the export and the import side.
                    el_OuputLinkAdvanced.SetAttribute("DeviceIndentifier", m.mapOutput.deviceIndentifier.ToString());
                    el_OuputLinkAdvanced.SetAttribute("TrocValue", m.mapOutput.trocValue.ToString());

                    el_additionnalInputElement = (XmlElement)el_OuputLinkAdvanced.AppendChild(doc.CreateElement("Object"));
                    el_additionnalInputElement.SetAttribute("ObjectName", m.mapOutput.objectIdentifier.objectName);
                    el_additionnalInputElement.SetAttribute("ObjectValue", m.mapOutput.objectIdentifier.objectValue.ToString());

                    el_additionnalInputElement = (XmlElement)el_OuputLinkAdvanced.AppendChild(doc.CreateElement("Property"));
                    el_additionnalInputElement.SetAttribute("ObjectName", m.mapOutput.propertyIdentifier.objectName);
                    el_additionnalInputElement.SetAttribute("ObjectValue", m.mapOutput.propertyIdentifier.objectValue.ToString());
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_ListLinkAdvanced;
        }

        /// <summary>
        /// Fills the element passed in with the network, BACnet and time-server settings and
        /// returns it. ImportRoom reads these attributes back, except BacnetInstance, which the
        /// import sets to 0 instead.
        /// </summary>
        public XmlElement ExportSystemManagementNode(XmlDocument doc, SystemManagement systemManagement, XmlElement el_SystemManagement)
        {
            try
            {
                el_SystemManagement.SetAttribute("IsStatic", systemManagement.isStatic.ToString());
                el_SystemManagement.SetAttribute("IpAddress", systemManagement.ipAddress);
                el_SystemManagement.SetAttribute("IpMaskAddress", systemManagement.ipMaskAddress);
                el_SystemManagement.SetAttribute("Gateway", systemManagement.gateway);
                el_SystemManagement.SetAttribute("DnsServer", systemManagement.dnsServer);
                el_SystemManagement.SetAttribute("BacnetInstance", systemManagement.bacnetInstance.ToString());
                el_SystemManagement.SetAttribute("IsSntp", systemManagement.isSntp.ToString());
                el_SystemManagement.SetAttribute("SntpServer", systemManagement.sntpServer);
                // IsBacnetOpen is the only attribute here that the import treats as optional,
                // defaulting to false when it is absent.
                el_SystemManagement.SetAttribute("IsBacnetOpen", systemManagement.isBacnetOpen.ToString());

            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_SystemManagement;
        }

        /// <summary>
        /// Fills the passed element with the five transfer flags as "True"/"False" text; ImportRoom
        /// requires all five and parses each with Convert.ToBoolean.
        /// </summary>
        public XmlElement ExportTransferNode(XmlDocument doc, Transfert transfert, XmlElement el_Transfer)
        {
            try
            {
                el_Transfer.SetAttribute("ConnectionStatus", transfert.connectionStatus.ToString());
                el_Transfer.SetAttribute("FileTransfert", transfert.fileTransfert.ToString());
                el_Transfer.SetAttribute("Reset", transfert.reset.ToString());
                el_Transfer.SetAttribute("ScsConf", transfert.scsConf.ToString());
                el_Transfer.SetAttribute("Test", transfert.test.ToString());
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_Transfer;
        }

        /// <summary>
        /// Writes one Supervision element per entry, with its module name, value and the trigger
        /// and release event fields. On import, empty strings leave the corresponding fields unset.
        /// </summary>
        public XmlElement ExportSupervisionsNode(XmlDocument doc, List<ModuleValueSupervision> listParmameterSupervison, XmlElement el_ListSupervision)
        {
            try
            {

                foreach (ModuleValueSupervision item in listParmameterSupervison)
	            {
                    ModuleValueSupervision m = item;
                    XmlElement el_Supervision = (XmlElement)el_ListSupervision.AppendChild(doc.CreateElement("Supervision"));


                    #region Attributes  

                    // The module is written as the enum member's name, which ImportSupervision
                    // parses back with Enum.TryParse.
                    el_Supervision.SetAttribute("Module", m.modeName.ToString());
                    el_Supervision.SetAttribute("Value", m.value);

                    el_Supervision.SetAttribute("TriggerEventName", m.eventTriggerRelease.triggerEventName);
                    el_Supervision.SetAttribute("TriggerEventNameIds", m.eventTriggerRelease.triggerEventNameIds);
                    el_Supervision.SetAttribute("TriggerEventNameModule", m.eventTriggerRelease.triggerEventNameModule);
                    el_Supervision.SetAttribute("TriggerSelectedPosition", m.eventTriggerRelease.triggerSelectedPosition);

                    el_Supervision.SetAttribute("ReleaseEventName", m.eventTriggerRelease.releaseEventName);
                    el_Supervision.SetAttribute("ReleaseEventNameIds", m.eventTriggerRelease.releaseEventNameIds);
                    el_Supervision.SetAttribute("ReleaseEventNameModule", m.eventTriggerRelease.releaseEventNameModule);
                    el_Supervision.SetAttribute("ReleaseSelectedPosition", m.eventTriggerRelease.releaseSelectedPosition);


                    #endregion
	            }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_ListSupervision;
        }

        /// <summary>
        /// Writes whether PMS is active and its single Instance. The passed element is replaced by
        /// a new one, so only the returned element is used.
        /// </summary>
        public XmlElement ExportPms(XmlDocument doc, Pms pms, XmlElement el_Pms)
        {
            el_Pms = doc.CreateElement("PMS");
            try
            {

                el_Pms.SetAttribute("IsActive", pms.isActive.ToString());

                XmlElement el_PmsInstance = (XmlElement)el_Pms.AppendChild(doc.CreateElement("Instance"));
                el_PmsInstance.SetAttribute("Name", pms.instance.name);
                el_PmsInstance.SetAttribute("Occupied", pms.instance.isOccupied.ToString());
                el_PmsInstance.SetAttribute("NumInstance", pms.instance.numInstance);
                el_PmsInstance.SetAttribute("OccupiedShort", pms.instance.isOccupiedShort.ToString());
                el_PmsInstance.SetAttribute("OccupiedLong", pms.instance.isOccupiedLong.ToString());
                el_PmsInstance.SetAttribute("OccupiedRelease", pms.instance.isOccupiedRelease.ToString());
                el_PmsInstance.SetAttribute("Toggle1", pms.instance.isOccupiedToggle1.ToString());
                el_PmsInstance.SetAttribute("Toggle2", pms.instance.isOccupiedToggle2.ToString());

            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return el_Pms;
        }

        #endregion

        #region import

        /// <summary>
        /// import file .CR
        /// </summary>
        public string ImportRoom(string fileName, out string language)
        {            
            // The result starts as "Ok" and is replaced only by a rejection or an exception, so a
            // full import returns "Ok" without setting it again.
            string result = "Ok";
            language = "";
            try
            {
                bool sameCR = false;
                XmlDocument doc = new XmlDocument();
                XmlTextReader xtr = null;
                xtr = new XmlTextReader(fileName);
                // With no resolver, the reader does not load external resources that the file
                // refers to, such as a DTD or external entities.
                xtr.XmlResolver = null;

                doc.Load(xtr);

                //recherche du RC actif
                Peripheral currentRoomController = new Peripheral();
                // The open room's controller is the first peripheral whose media is
                // ROOMCONTROLLER. If there is none, the freshly constructed Peripheral stays in
                // place and the reference test below compares against its default reference.
                var theRc = MainWindow.listRoomController.room.peripherals.Where(periph => periph.media == MediaType.ROOMCONTROLLER);
                if (theRc.Count() > 0)
                {
                    currentRoomController = theRc.First();
                }

                // Only the first Room element is used; a file without one makes Item(0) return
                // null, and the next line throws, giving "Fail".
                XmlNode node_Room = doc.GetElementsByTagName("Room").Item(0);

                // Language is read before the version checks, so the caller gets it back even when
                // the import is then rejected.
                language = node_Room.Attributes.GetNamedItem("Language").Value;

                long iNumSoftVer = Convert.ToInt64(node_Room.Attributes.GetNamedItem("SoftVersion").Value.Replace(".", ""));

                // AllowToImportProject rejects files written by a newer major or build than the
                // running program, before the older-version threshold is checked.
                if (AllowToImportProject(node_Room.Attributes.GetNamedItem("SoftVersion").Value))
                {
                    if (iNumSoftVer >= 1210)
                    {
                        //calcul du nombre de maj en bdd pour affichage progress bar synchro bdd
                        XmlNodeList peripheral = doc.GetElementsByTagName("Peripheral");
                        XmlNodeList instance = doc.GetElementsByTagName("Instance");
                        XmlNodeList output = doc.GetElementsByTagName("Output");
                        XmlNodeList objObi = doc.GetElementsByTagName("ObjectObi");
                        XmlNodeList property = doc.GetElementsByTagName("Property");
                        XmlNodeList scenario = doc.GetElementsByTagName("Scenario");
                        XmlNodeList instanceSelect = doc.GetElementsByTagName("InstanceSelected");
                        XmlNodeList scene = doc.GetElementsByTagName("Scene");
                        totalCount = 0;
                        totalCount += peripheral.Count;
                        totalCount += instance.Count;
                        totalCount += output.Count;
                        totalCount += objObi.Count;
                        totalCount += property.Count;
                        totalCount += scenario.Count;
                        totalCount += instanceSelect.Count;
                        totalCount += scene.Count;
                        // The Comment attribute is required, while TimeZone below is optional and
                        // leaves the room's time zone unchanged when absent.
                        MainWindow.listRoomController.room.Note = node_Room.Attributes.GetNamedItem("Comment").Value;

                        if(node_Room.Attributes.GetNamedItem("TimeZone") != null)
                        {
                            MainWindow.listRoomController.room.TimeZone = node_Room.Attributes.GetNamedItem("TimeZone").Value;
                        }

                        XmlNodeList RoomChildNodes = node_Room.ChildNodes;

                        // This first pass reads only the first ListPeripheral element and stops at
                        // the first matching controller. Each peripheral is parsed in full by
                        // ImportPeripheral, with all its side effects, even though only its type
                        // and reference are used here.
                        foreach (XmlNode theRoomNode in RoomChildNodes)
                        {
                            if (theRoomNode.Name == "ListPeripheral")
                            {
                                XmlNodeList peripherals = theRoomNode.ChildNodes;
                                Peripheral newRconImported = new Peripheral();
                                //recherche du RC importé
                                foreach (XmlNode p in peripherals)
                                {
                                    // ImportPeripheral runs here before listTempThermo is reset
                                    // for the second pass, so any entries it adds now are
                                    // discarded at that reset.
                                    newRconImported = ImportPeripheral(p, currentRoomController);

                                    // Every room-controller peripheral read updates
                                    // referenceRcFile, so when none matches it holds the reference
                                    // of the last one seen.
                                    if(newRconImported.type == PeripheralType.RoomController)
                                    {
                                        referenceRcFile = newRconImported.reference;
                                    }
                                   
                                    //si le Rc actif est le même que dans le fichier importé alors on continue
                                    if (newRconImported.type == PeripheralType.RoomController && newRconImported.reference == currentRoomController.reference)
                                    {
                                        sameCR = true;
                                        break;
                                    }
                                }
                                // The outer loop stops after the first ListPeripheral element,
                                // whether or not a match was found.
                                break;
                            }
                        }

                        //si le Rc du fichier CR importé match le même Rc qu'actuellement
                        if (sameCR)
                        {
                            // nouveau MemoryFiles
                            MainWindow.fileObiRC = new FilesObiRc();

                            // The stored configuration of this flow controller is deleted before
                            // anything is rebuilt, so the database is filled only from the file.
                            DataAccessTool.DeleteFlowControllerConfiguration(MainWindow.listRoomController.room.ElementId);
                            //on recupere l'id avant que les variables soient reinstancies
                            int rconIdToImport = currentRoomController.peripheralId;
                            //on initialise tout les flags isOccuped des instances du roomController a false (attention les peripheriques sont reajoutes plus tard automatiquement pas touche)
                            for (int i = 0; i < currentRoomController.listinput.Count(); i++)
                            {
                                // Copying the instance out, changing it and storing it back
                                // updates the list entry whether Instance is a class or a struct.
                                Instance tmpInstance = currentRoomController.listinput[i];
                                tmpInstance.isOccupied = false;
                                currentRoomController.listinput[i] = tmpInstance;
                            }

                            //reintialiser les listes qu'on vais reimporter a partir du fichier
                            MainWindow.listRoomController.room.peripherals = new List<Peripheral>();
                            MainWindow.listRoomController.room.scenarios = new List<Scenario>();
                            MainWindow.listRoomController.room.advancedLinks = new List<MAP_DATA_LINE>();
                            // The mapping-line index restarts at 0 and ImportLineConfAvanced adds
                            // one for each line it parses without error, so afterwards it equals
                            // the number of advanced links read.
                            MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine = 0;
                            MainWindow.listRoomController.systemManagement = new SystemManagement();
                            MainWindow.listRoomController.transfert = new Transfert();
                            MainWindow.listRoomController.room.supervisions.Clear();
                            // Only the keycard's isActive flag is reset here; if the file has a
                            // VirtualKeycard section, ImportVirtualKeycard replaces the whole
                            // keycard. PMS is not reset and changes only when the file has a PMS
                            // section.
                            MainWindow.listRoomController.room.VirtualKeycard.isActive = false;
                            MainWindow.listRoomController.room.schedulers = new List<Scheduler>();
                            MainWindow.listRoomController.room.externalScenario = new ExternalScenario();

                            // The second pass handles the Room's children in document order.
                            // ListPeripheral must come before VirtualKeycard and ListScenario,
                            // because both resolve names or indices against room.peripherals; the
                            // export writes it first.
                            foreach (XmlNode theRoomNode in RoomChildNodes)
                            {
                                if (theRoomNode.Name == "ListPeripheral")
                                {
                                    AProject p = new AProject();
                                    p.GetInstancesObject();

                                    //initialisation du nombre de périphérique du projet
                                    MainWindow.listRoomController.menu.stepsForARoom.peripherals.nbPerpheral = 0;

                                    XmlNodeList peripherals = theRoomNode.ChildNodes;

                                    //init de la liste des temp des thermostats pour les rajouter en fin d'import
                                    listTempThermo = new List<ThermoTempForImport>();

                                    foreach (XmlNode peripheralNode in peripherals)
                                    {
                                        // Peripherals are appended in file order, so each one's
                                        // index in room.peripherals equals the Num written by the
                                        // export, which scenario and keycard indices rely on.
                                        Peripheral periph = ImportPeripheral(peripheralNode, currentRoomController);
                                        MainWindow.listRoomController.room.peripherals.Add(periph);
                                        //comptage du nombre de périphérique du projet
                                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.nbPerpheral++;
                                    }
                                }

                                if (theRoomNode.Name == "VirtualKeycard")
                                {
                                    // The keycard import gets a separate list holding the same
                                    // peripherals in the same order, so the indices it returns are
                                    // valid positions in room.peripherals.
                                    List<Peripheral> listTempPeripherals = new List<Peripheral>();
                                    foreach (Peripheral item in MainWindow.listRoomController.room.peripherals)
                                    {
                                        listTempPeripherals.Add(item);
                                    }
                                    // Passing the field as the out argument lets
                                    // ImportVirtualKeycard replace the room's keycard object
                                    // outright.
                                    ImportVirtualKeycard(theRoomNode, listTempPeripherals, out MainWindow.listRoomController.room.VirtualKeycard);
                                }

                                if (theRoomNode.Name == "PMS")
                                {
                                    ImportPms(theRoomNode, out MainWindow.listRoomController.room.pms);
                                }

                                if (theRoomNode.Name == "ExternalScenario")
                                {
                                    ImportExternalScenario(theRoomNode, out MainWindow.listRoomController.room.externalScenario);
                                }

                                if (theRoomNode.Name == "Schedulers")
                                {
                                    ImportScheduler(theRoomNode, out MainWindow.listRoomController.room.schedulers);
                                }

                                if (theRoomNode.Name == "ListScenario")
                                {
                                    // Each scenario is parsed against room.peripherals as it now
                                    // stands, after the peripherals section has been read.
                                    foreach (XmlNode scenarioNode in theRoomNode.ChildNodes)
                                    {
                                        //la ou on ajoute
                                        Scenario scen = ImportScenario(scenarioNode, MainWindow.listRoomController.room.peripherals);
                                        MainWindow.listRoomController.room.scenarios.Add(scen);
                                    }
                                }

                                if (theRoomNode.Name == "ListLinkAdvanced")
                                {
                                    foreach (XmlNode confNodeAvanced in theRoomNode.ChildNodes)
                                    {
                                        MAP_DATA_LINE m = ImportLineConfAvanced(confNodeAvanced);
                                        MainWindow.listRoomController.room.advancedLinks.Add(m);
                                    }
                                }
                                if (theRoomNode.Name == "SystemManagement")
                                {
                                    MainWindow.listRoomController.systemManagement.isStatic = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("IsStatic").Value);
                                    // The IP address is kept only when the mask attribute is
                                    // non-empty. For example, a file with an address but an empty
                                    // IpMaskAddress imports with an empty address.
                                    if (theRoomNode.Attributes.GetNamedItem("IpMaskAddress").Value != "")
                                    {
                                        MainWindow.listRoomController.systemManagement.ipAddress = theRoomNode.Attributes.GetNamedItem("IpAddress").Value;
                                    }
                                    else
                                    {
                                        MainWindow.listRoomController.systemManagement.ipAddress = "";
                                    }

                                    MainWindow.listRoomController.systemManagement.ipMaskAddress = theRoomNode.Attributes.GetNamedItem("IpMaskAddress").Value;
                                    MainWindow.listRoomController.systemManagement.gateway = theRoomNode.Attributes.GetNamedItem("Gateway").Value;
                                    MainWindow.listRoomController.systemManagement.dnsServer = theRoomNode.Attributes.GetNamedItem("DnsServer").Value;
                                    // The BacnetInstance attribute in the file is not read; the
                                    // import sets the value to 0.
                                    MainWindow.listRoomController.systemManagement.bacnetInstance = 0;
                                    MainWindow.listRoomController.systemManagement.isSntp = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("IsSntp").Value);
                                    MainWindow.listRoomController.systemManagement.sntpServer = theRoomNode.Attributes.GetNamedItem("SntpServer").Value;
                                    // IsBacnetOpen may be missing from a file and then defaults to
                                    // false; the other attributes here are required, and a missing
                                    // one throws, giving "Fail".
                                    if (theRoomNode.Attributes["IsBacnetOpen"] != null)
                                    {
                                        MainWindow.listRoomController.systemManagement.isBacnetOpen = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("IsBacnetOpen").Value);
                                    }
                                    else
                                    {
                                        MainWindow.listRoomController.systemManagement.isBacnetOpen = false;
                                    }
                                }

                                if (theRoomNode.Name == "Transfert")
                                {
                                    // All five transfer flags must be present and hold text that
                                    // Convert.ToBoolean accepts, such as "True" or "False".
                                    MainWindow.listRoomController.transfert.connectionStatus = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("ConnectionStatus").Value);
                                    MainWindow.listRoomController.transfert.fileTransfert = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("FileTransfert").Value);
                                    MainWindow.listRoomController.transfert.reset = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("Reset").Value);
                                    MainWindow.listRoomController.transfert.scsConf = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("ScsConf").Value);
                                    MainWindow.listRoomController.transfert.test = Convert.ToBoolean(theRoomNode.Attributes.GetNamedItem("Test").Value);
                                }

                                if (theRoomNode.Name == "ListSupervion")
                                {
                                    foreach (XmlNode supervision in theRoomNode.ChildNodes)
	                                {
                                        // Each supervision child is parsed independently, and the
                                        // entry is added even if parsing stopped part way, because
                                        // ImportSupervision returns whatever it has filled.
                                        ModuleValueSupervision m = ImportSupervision(supervision);
                                        MainWindow.listRoomController.room.supervisions.Add(m);
	                                }
                                }
                            }

                            //sauvegarde en bus SCS et en bdd
                            importRoomInDatabase.SaveImportedConfiguration();
                            #region miseAJour
                            //liste periphs de type Thermostat(Master & Slave)
                            List<Peripheral> listTempThermoMasterSlave = MainWindow.listRoomController.room.peripherals.FindAll(peripheral => peripheral.type.IsThermostatSlaveOrMaster());


                            //on re-balaye au-dessus pour les thermos afin de traduire le noms des actuators et pump temp en id car on sauvais le nom
                            //lors de l'export or il peux être modifié entre 2 import ou export... alors on reconvertie le nom en id
                            for (int j = 0; j < listTempThermoMasterSlave.Count; j++)
                            {
                                Peripheral theNewThermo = new Peripheral();
                                theNewThermo = listTempThermoMasterSlave[j];
                                // The thermostat's position is found by name with FindIndex, which
                                // returns the first match, so peripheral names are expected to be
                                // unique within the room.
                                int index = MainWindow.listRoomController.room.peripherals.FindIndex(peripheral => peripheral.info == theNewThermo.info);

                                // Both lists are rebuilt from the names saved in the file,
                                // replacing whatever ImportPeripheral left in them.
                                theNewThermo.infoThermo.listActuatorSetting = new List<ActuatorPumpSetting>();
                                theNewThermo.infoThermo.listPumpSetting = new List<ActuatorPumpSetting>();

                                // Settings come from the entry recorded under the thermostat's
                                // name. When that entry has no list, the thermostat keeps the
                                // empty actuator and pump lists assigned just above.
                                if (listTempThermo.Find(p => p.thermoName == theNewThermo.info).listTempActOrPumpSetting != null)
                                {
                                    foreach (var setting in listTempThermo.Find(p => p.thermoName == theNewThermo.info).listTempActOrPumpSetting)
                                    {
                                        ActuatorPumpSetting a = new ActuatorPumpSetting();

                                        // An empty actuator name gives actuatorId -1; any other
                                        // name is looked up among the imported peripherals by
                                        // their name and replaced by that peripheral's current id.
                                        if (setting.actuatorName != "")
                                        {
                                            a.actuatorId = MainWindow.listRoomController.room.peripherals.Find(periph => periph.info == setting.actuatorName).peripheralId;
                                        }
                                        else
                                        {
                                            a.actuatorId = -1;
                                        }

                                        a.idThermo = theNewThermo.infoThermo.idThermo;
                                        a.n = setting.n;
                                        // A null function name is stored as an empty string, so
                                        // later code never sees null here.
                                        if (setting.nameFunction == null)
                                        {
                                            a.nameFunction = "";
                                        }
                                        else
                                        {
                                            a.nameFunction = setting.nameFunction;
                                        }

                                        a.typeActuatorPump = setting.typeActuatorPump;

                                        // Entries from both XML lists were merged into one
                                        // temporary list; the TypeActuatorPump value alone decides
                                        // the list each goes back into. Actuator goes to the
                                        // actuator list and any other value to the pump list.
                                        if (setting.typeActuatorPump == ModeOfUse.Actuator)
                                        {
                                            theNewThermo.infoThermo.listActuatorSetting.Add(a);
                                        }
                                        else
                                        {
                                            theNewThermo.infoThermo.listPumpSetting.Add(a);
                                        }
                                    }
                                }
                               
                                // The rebuilt thermostat is written back at the position of the
                                // first peripheral with its name, keeping the list order that
                                // other indices depend on.
                                MainWindow.listRoomController.room.peripherals.RemoveAt(index);
                                MainWindow.listRoomController.room.peripherals.Insert(index, theNewThermo);

                                // The actuator and pump settings are stored in two separate bulk
                                // calls, both keyed by the thermostat's idThermo.
                                DataAccessTool.CreateBulkActuatorOrPumpsSetting(theNewThermo.infoThermo.idThermo, theNewThermo.infoThermo.listActuatorSetting);
                                DataAccessTool.CreateBulkActuatorOrPumpsSetting(theNewThermo.infoThermo.idThermo, theNewThermo.infoThermo.listPumpSetting);
                            }

                            //traduction des periphs de notre liste doorConact et listSensor en ids
                            if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                            {
                                List<int> listDoorContactId = new List<int>();
                                // ImportVirtualKeycard stored list positions; each one is now
                                // replaced by the peripheral's id, and the BacNet sentinel is kept
                                // as it is.
                                foreach (int index in MainWindow.listRoomController.room.VirtualKeycard.listDoorContact)
                                {
                                    if(index == (int)VKActivationMode.BacNet)
                                    {
                                        listDoorContactId.Add((int)VKActivationMode.BacNet);
                                    }
                                    else
                                    {
                                        listDoorContactId.Add(MainWindow.listRoomController.room.peripherals[index].peripheralId);
                                    }                                    
                                }

                                MainWindow.listRoomController.room.VirtualKeycard.listDoorContact = listDoorContactId;

                                List<int> listSensorId = new List<int>();
                                // ImportVirtualKeycard records -1 for a sensor whose name was not
                                // found; indexing with -1 throws, which ends the import with
                                // "Fail".
                                foreach (int index in MainWindow.listRoomController.room.VirtualKeycard.listSensor)
                                {
                                    listSensorId.Add(MainWindow.listRoomController.room.peripherals[index].peripheralId);
                                }

                                MainWindow.listRoomController.room.VirtualKeycard.listSensor = listSensorId;

                                // The keycard is written to the database only when it is active,
                                // after both lists hold ids.
                                DataAccessTool.UpdateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard);
                            }

                            // For each SCS peripheral with OBI objects, the ADDRESS value of its
                            // last object is read, and the counter chosen by its first object's
                            // name is raised to that address plus one if needed. For example, with
                            // ADDR at 5, a last address of 7 sets ADDR to 8, while 3 leaves it at
                            // 5.
                            foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                            {
                                
                                if(p.media == MediaType.SCS)
                                {
                                    int lenghtListObj = p.listObjectObi.Count;

                                    if (lenghtListObj > 0)
                                    {
                                        // The first property whose name contains "ADDRESS" is
                                        // used. If the last object has none, Find returns null and
                                        // the exception ends the import with "Fail".
                                        int lastAddr = Convert.ToInt32(p.listObjectObi[(lenghtListObj - 1)].listeProperties.Find(property => property.name.Contains("ADDRESS")).value);

                                        if (p.listObjectObi[0].objectName == "OBJECT_INPUT_CENTRALIZATION_SCS")
                                        {
                                            if (lastAddr >= MainWindow.fileObiRC.ADDR)
                                            {
                                                MainWindow.fileObiRC.ADDR = (lastAddr + 1);
                                            }
                                        }
                                        else if (p.listObjectObi[0].objectName == "OBJECT_KEYCARD_SCS")
                                        {
                                            if (lastAddr >= MainWindow.fileObiRC.adressKeyCard)
                                            {
                                                MainWindow.fileObiRC.adressKeyCard = (lastAddr + 1);
                                            }
                                        }
                                        else if (p.listObjectObi[0].objectName == "OBJECT_DND_MUR_CDE_SCS" || p.listObjectObi[0].objectName == "OBJECT_DND_MUR_IND_SCS")
                                        {
                                            if (lastAddr >= MainWindow.fileObiRC.adressAccessCode)
                                            {
                                                MainWindow.fileObiRC.adressAccessCode = (lastAddr + 1);
                                            }
                                        }
                                        else if (p.listObjectObi[0].objectName != "OBJECT_THERMOSTAT_INTERFACE_SCS"
                                            && p.listObjectObi[0].objectName != "OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS")
                                        {
                                            if (lastAddr >= MainWindow.fileObiRC.adress)
                                            {
                                                MainWindow.fileObiRC.adress = (lastAddr + 1);
                                            }
                                        }
                                    }
                                }
                                
                            }
                            #endregion
                            VersionCompatibility migrateTo = new VersionCompatibility();
                            // Runs only after a successful rebuild and save, once the address
                            // counters have been updated.
                            migrateTo.ResolveCompatibilityVersion();
                        }

                        else
                        {
                            result = "Fail RC";
                        }
                    }
                    else
                    {
                        result = "Fail old";
                    }
                }
                else
                {
                    result = "Fail to import greater project version";
                }
                xtr.Close();

                // Reached after every non-exception outcome, including "Fail RC" and "Fail old",
                // so in those cases the room is reloaded from the database using the id of the
                // first peripheral in the list.
                DataModel.RoomController currentController = DataAccessTool.GetRoomController(MainWindow.listRoomController.room.peripherals[0].peripheralId);
                loadRoom.LoadFromDatabase(currentController.FlowControllerId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
                result = "Fail";
            }

            return result;
        }

        /// <summary>
        /// To allow or not the import of a project version greater than app version
        /// </summary>
        private bool AllowToImportProject(string importProjectVersion)
        {
            VersionApp objVer = new VersionApp();
            return !objVer.IsMajorBuildGreaterThanCurrent(importProjectVersion);
        }

        /// <summary>
        /// Reads the active flag, the five scenario names and the Instance child into a new
        /// ExternalScenario. The out value is assigned before parsing, so the caller receives an
        /// object even when a missing attribute stops the parse.
        /// </summary>
        public void ImportExternalScenario(XmlNode title, out ExternalScenario externalScenario)
        {
            externalScenario = new ExternalScenario();
            try
            {
                externalScenario.isActive = Convert.ToBoolean(title.Attributes.GetNamedItem("IsActive").Value);
                externalScenario.scenarioName1 = title.Attributes.GetNamedItem("scenarioName1").Value;
                externalScenario.scenarioName2 = title.Attributes.GetNamedItem("scenarioName2").Value;
                externalScenario.scenarioName3 = title.Attributes.GetNamedItem("scenarioName3").Value;
                externalScenario.scenarioName4 = title.Attributes.GetNamedItem("scenarioName4").Value;
                externalScenario.scenarioName5 = title.Attributes.GetNamedItem("scenarioName5").Value;

                // An empty Instance is set first so the scenario has one even without an Instance
                // child; if several exist, the last one wins.
                externalScenario.instance = new Instance();

                foreach (XmlNode childNode in title.ChildNodes)
                {
                    if (childNode.Name == "Instance")
                    {
                        Instance appInstance = new Instance();
                        appInstance.name = childNode.Attributes.GetNamedItem("Name").Value;
                        appInstance.numInstance = childNode.Attributes.GetNamedItem("NumInstance").Value;
                        appInstance.isOccupied = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Occupied").Value);
                        appInstance.isOccupiedLong = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedLong").Value);
                        appInstance.isOccupiedRelease = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedRelease").Value);
                        appInstance.isOccupiedShort = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedShort").Value);
                        appInstance.isOccupiedToggle1 = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Toggle1").Value);
                        appInstance.isOccupiedToggle2 = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Toggle2").Value);

                        externalScenario.instance = appInstance;
                    }                    
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
        }

        /// <summary>
        /// Builds a new scheduler list from every Scheduler child of the node. A parsing error
        /// stops the loop, and the list keeps the schedulers completed before it.
        /// </summary>
        public void ImportScheduler(XmlNode title, out List<Scheduler> listScheduler)
        {
            listScheduler = new List<Scheduler>();
            try
            {
                foreach (XmlNode childNode in title.ChildNodes)
                {
                    if (childNode.Name == "Scheduler")
                    {
                        Scheduler scheduler = new Scheduler();

                        scheduler.sceneName = childNode.Attributes.GetNamedItem("Name").Value;
                        scheduler.hour = childNode.Attributes.GetNamedItem("Hour").Value;
                        scheduler.minutes = childNode.Attributes.GetNamedItem("Minutes").Value;
                        scheduler.isActive = Convert.ToBoolean(childNode.Attributes.GetNamedItem("IsActive").Value);

                        foreach (XmlNode childChildNode in childNode.ChildNodes)
                        {
                            if (childChildNode.Name == "Instance")
                            {
                                scheduler.instance = new Instance()
                                {
                                    name = childChildNode.Attributes.GetNamedItem("Name").Value, 
                                    numInstance = childChildNode.Attributes.GetNamedItem("NumInstance").Value, 
                                    isOccupied = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("Occupied").Value), 
                                    isOccupiedLong = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("OccupiedLong").Value), 
                                    isOccupiedRelease = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("OccupiedRelease").Value), 
                                    isOccupiedShort = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("OccupiedShort").Value), 
                                    isOccupiedToggle1 = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("Toggle1").Value), 
                                    isOccupiedToggle2 = Convert.ToBoolean(childChildNode.Attributes.GetNamedItem("Toggle2").Value)
                                };
                            }

                            if(childChildNode.Name == "Days")
                            {
                                // Days are rebuilt in file order with IsDay set to true; their
                                // position in the list is the only thing that says which day each
                                // flag belongs to.
                                scheduler.listDay = new List<DayMonth>();

                                foreach (XmlNode day in childChildNode.ChildNodes)
                                {
                                    DayMonth dayMonth = new DayMonth();
                                    dayMonth.isChecked = Convert.ToBoolean(day.Attributes.GetNamedItem("IsChecked").Value);
                                    dayMonth.IsDay = true;

                                    scheduler.listDay.Add(dayMonth);
                                }
                            }

                            if(childChildNode.Name == "Months")
                            {
                                // Months follow the same position-based rule with IsDay set to
                                // false. If either element is missing, the list stays as the
                                // Scheduler constructor made it.
                                scheduler.listMonth = new List<DayMonth>();

                                foreach (XmlNode month in childChildNode.ChildNodes)
                                {
                                    DayMonth dayMonth = new DayMonth();
                                    dayMonth.isChecked = Convert.ToBoolean(month.Attributes.GetNamedItem("IsChecked").Value);
                                    dayMonth.IsDay = false;

                                    scheduler.listMonth.Add(dayMonth);
                                }
                            }
                        }
                        listScheduler.Add(scheduler);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
        }

        /// <summary>
        /// Parses one Peripheral element into a new Peripheral. A room-controller reference takes
        /// its identity from currentRoomController; other peripherals keep the values in the file.
        /// On an exception, the partly filled peripheral is still returned, and ImportRoom adds it.
        /// </summary>
        public Peripheral ImportPeripheral(XmlNode peripheral, Peripheral currentRoomController)
        {
            Peripheral newPeripheral = new Peripheral();

            try
            {
                string nameIds = "";
                string module = "";

                // TryParse leaves the enum's default value if the Media text is not a member name,
                // and the media is then treated as that default.
                Enum.TryParse<MediaType>(peripheral.Attributes.GetNamedItem("Media").Value, out newPeripheral.media);

                // For a mechanical peripheral with both translation keys, the reference is rebuilt
                // from the keys in the current language, and the keys are kept on the peripheral.
                // Otherwise the reference is the Ref attribute.
                if(newPeripheral.media == MediaType.MECHANICAL && peripheral.Attributes.GetNamedItem("NameIds") != null && peripheral.Attributes.GetNamedItem("NameModule") != null)
                {
                    nameIds = peripheral.Attributes.GetNamedItem("NameIds").Value;
                    module = peripheral.Attributes.GetNamedItem("NameModule").Value;

                    MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, module, out newPeripheral.reference);

                    newPeripheral.nameIds = nameIds;
                    newPeripheral.nameModule = module;
                    
                }
                else if (peripheral.Attributes.GetNamedItem("Ref").Value == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                {
                    newPeripheral.reference = EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12);
                }
                else if (peripheral.Attributes.GetNamedItem("Ref").Value == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                {
                    newPeripheral.reference = EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8);
                }
                else
                {
                    newPeripheral.reference = peripheral.Attributes.GetNamedItem("Ref").Value;
                }

                //test de reference pour savoir si c'est une reference de RC commercial ou produit par nos soins
                bool isCommercialRcf = false;
                // isCommercialRcf is true when the reference equals the description of some
                // RoomControllerReference member, which means the peripheral is a room controller.
                isCommercialRcf = EnumClass.IsValidDescription<RoomControllerReference>(newPeripheral.reference);

                if (!isCommercialRcf)
                {
                    // For an ordinary peripheral, name, version and id come straight from the
                    // file; all three attributes must be present.
                    newPeripheral.info = peripheral.Attributes.GetNamedItem("Name").Value;
                    newPeripheral.version = peripheral.Attributes.GetNamedItem("Version").Value;
                    newPeripheral.id = peripheral.Attributes.GetNamedItem("Id").Value;

                }
                else
                {
                    // export holds the last three characters of the document's BaseURI. For
                    // example, a file URI ending in "room.hrc" gives "hrc".
                    string export = peripheral.BaseURI.Substring(peripheral.BaseURI.Length - 3, 3);

                    if (currentRoomController.info != "" || currentRoomController.info != null)
                    {
                        newPeripheral.id = MainWindow.listRoomController.IdRc;
                    }
                    else if (currentRoomController.info == "" || currentRoomController.info == null)
                    {
                        newPeripheral.info = peripheral.Attributes.GetNamedItem("Name").Value;
                    }

                    // id is set by one of these three branches in every case: taken from the file
                    // when the URI ends in HRC or hrc, or in "PCT_CONF.CR", and set to empty
                    // otherwise.
                    if (export == "HRC" || export == "hrc")
                    {
                        newPeripheral.id = peripheral.Attributes.GetNamedItem("Id").Value;
                    }
                    else if(peripheral.BaseURI.Substring(peripheral.BaseURI.Length - 11, 11) == "PCT_CONF.CR")
                    {
                        newPeripheral.id = peripheral.Attributes.GetNamedItem("Id").Value;
                    }
                    else
                    {
                        newPeripheral.id = "";
                    }

                    if (currentRoomController.info != "" || currentRoomController.info != null)
                    {
                        newPeripheral.info = peripheral.Attributes.GetNamedItem("Name").Value;
                    }
                    else if(currentRoomController.info == "" || currentRoomController.info == null)
                    {
                        newPeripheral.info = currentRoomController.info;
                    }

                    // The imported controller takes the version and peripheralId of the open
                    // room's controller, and its media is forced to ROOMCONTROLLER whatever the
                    // file said.
                    newPeripheral.version = currentRoomController.version;
                    newPeripheral.peripheralId = currentRoomController.peripheralId;
                    newPeripheral.media = MediaType.ROOMCONTROLLER;
                }

                
                // IsInput accepts "True" and "False" as well as an enum member name such as
                // "InOut". Any other text makes Enum.Parse throw, which ends the parse of this
                // peripheral.
                if (peripheral.Attributes.GetNamedItem("IsInput").Value == "False")
                {
                    newPeripheral.InputOrOutput = TypeInOut.Out;
                }
                else if (peripheral.Attributes.GetNamedItem("IsInput").Value == "True")
                {
                    newPeripheral.InputOrOutput = TypeInOut.In;
                }
                else
                {
                    newPeripheral.InputOrOutput = ((TypeInOut)Enum.Parse(typeof(TypeInOut), peripheral.Attributes.GetNamedItem("IsInput").Value));
                }

                if(peripheral.Attributes.GetNamedItem("OffsetUnit") != null)
                {
                    newPeripheral.periphUnits.unitOffset = Convert.ToInt32(peripheral.Attributes.GetNamedItem("OffsetUnit").Value);
                }
                else
                {
                    newPeripheral.periphUnits.nbOfUnits = 0;
                }

                // NbUnit is required and must be an integer; OffsetUnit above is optional.
                newPeripheral.periphUnits.nbOfUnits = Convert.ToInt32(peripheral.Attributes.GetNamedItem("NbUnit").Value);

                Enum.TryParse<PeripheralType>(peripheral.Attributes.GetNamedItem("Type").Value, out newPeripheral.type);

                //pour regler le bug lors du refresh de la list des niveaux
                if(newPeripheral.type == PeripheralType.RoomController)
                {
                    // A room controller is forced to InOut even if the file gave another
                    // direction.
                    newPeripheral.InputOrOutput = TypeInOut.InOut;
                    
                }
                
                


                string reference = "";
                // The reference is first passed through TranslateMechanical, and the result is the
                // value looked up in the product database below.
                MainWindow.translatorManager.TranslateMechanical(out reference, newPeripheral.reference);

                // Single quotes in the reference are doubled so it stays one SQL string literal;
                // for example, O'X becomes O''X. When several rows match, the last object name
                // read is kept.
                var dr = MainWindow.bddProducts.Command("Select o.objet_Nom From objet_has_reference as ohr "
                + "LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id "
                + "LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id "
                + "WHERE reference_Ref='" + (reference ?? "").Replace("'", "''") + "' AND object_Id!=''");
                string type = "";
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        type = dr["objet_Nom"].ToString();
                    }
                }

                // Parent is optional and defaults to -1.
                newPeripheral.parentIndex = peripheral.Attributes.GetNamedItem("Parent") != null ? Convert.ToInt32(peripheral.Attributes.GetNamedItem("Parent").Value) : -1;

                XmlNodeList pChildNodes = peripheral.ChildNodes;
                // All four lists start empty, so a peripheral without a given child element ends
                // up with an empty list rather than a missing one.
                newPeripheral.listinput = new List<Instance>();
                newPeripheral.listOutput = new List<Output>();
                newPeripheral.listPositionInRc = new List<Instance>(); 
                newPeripheral.listObjectObi = new List<ObjectSCS>();

                

                foreach (XmlNode pChildNode in pChildNodes)
                {
                    if (pChildNode.Name == "ListInput")
                    {
                        foreach (XmlNode listinputChildNode in pChildNode.ChildNodes)
                        {
                            if (listinputChildNode.Name == "Instance")
                            {
                                Instance instance = new Instance();


                                instance.name = listinputChildNode.Attributes.GetNamedItem("Name").Value;
                                instance.numInstance = listinputChildNode.Attributes.GetNamedItem("NumInstance").Value;
                                instance.isOccupied = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("Occupied").Value);
                                instance.isOccupiedLong = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("OccupiedLong").Value);
                                instance.isOccupiedRelease = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("OccupiedRelease").Value);
                                instance.isOccupiedShort = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("OccupiedShort").Value);
                                instance.isOccupiedToggle1 = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("Toggle1").Value);
                                instance.isOccupiedToggle2 = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("Toggle2").Value);

                                if (listinputChildNode.Attributes["IsInScenario"] != null)
                                {
                                    instance.IsInScenario = Convert.ToBoolean(listinputChildNode.Attributes.GetNamedItem("IsInScenario").Value);
                                }
                                else
                                {
                                    instance.IsInScenario = false;
                                }

                                // For a switch (Interrupteur), inputs named "1A" and "2A" are
                                // dropped; ImportScenario drops the same names from selected
                                // inputs, so scenarios do not refer to inputs that were not kept.
                                if (newPeripheral.type != PeripheralType.Interrupteur)
                                {
                                    newPeripheral.listinput.Add(instance);
                                    // Only ordinary peripherals register their instances with the
                                    // project, using the database object name and the instance
                                    // number, which must parse as an integer.
                                    if (!isCommercialRcf)
                                    {
                                        MainWindow.listRoomController.menu.projet.ImportInitialiseInstance(type, Convert.ToInt32(instance.numInstance));
                                    }
                                }
                                else
                                {
                                    if (instance.name != "1A" && instance.name != "2A")
                                    {
                                        newPeripheral.listinput.Add(instance);
                                        if (!isCommercialRcf)
                                        {
                                            MainWindow.listRoomController.menu.projet.ImportInitialiseInstance(type, Convert.ToInt32(instance.numInstance));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (pChildNode.Name == "ListOutput")
                    {
                        foreach (XmlNode outputChildNode in pChildNode.ChildNodes)
                        {
                            if (outputChildNode.Name == "Output")
                            {
                                Output output = new Output();

                                // Only name, number, mode and Instance are read here; the
                                // indexPeripheral attribute written by the export is not restored
                                // on the peripheral's outputs.
                                output.name = outputChildNode.Attributes.GetNamedItem("Name").Value;
                                output.number = outputChildNode.Attributes.GetNamedItem("Number").Value;
                                output.choiceOfModeOfUse = outputChildNode.Attributes.GetNamedItem("ChoiceOfModeOfUse").Value;

                                foreach (XmlNode instanceOutput in outputChildNode.ChildNodes)
                                {
                                    if (instanceOutput.Name == "Instance")
                                    {
                                        // If an output has no Instance child, its instance stays
                                        // as the Output constructor left it; if it has several,
                                        // the last one wins.
                                        output.instance = new Instance()
                                        {
                                            name = instanceOutput.Attributes.GetNamedItem("Name").Value, 
                                            numInstance = instanceOutput.Attributes.GetNamedItem("NumInstance").Value, 
                                            isOccupied = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("Occupied").Value), 
                                            isOccupiedLong = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("OccupiedLong").Value), 
                                            isOccupiedRelease = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("OccupiedRelease").Value), 
                                            isOccupiedShort = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("OccupiedShort").Value), 
                                            isOccupiedToggle1 = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("Toggle1").Value), 
                                            isOccupiedToggle2 = Convert.ToBoolean(instanceOutput.Attributes.GetNamedItem("Toggle2").Value)
                                        };
                                    }
                                }
                                 
                                newPeripheral.listOutput.Add(output);
                            }
                        }
                    }

                    if (pChildNode.Name == "ListPositionInRc")
                    {
                        foreach (XmlNode listPosition in pChildNode.ChildNodes)
                        {
                            if (listPosition.Name == "Instance")
                            {
                                Instance instance = new Instance();
                                // Position instances get their flags from the file, while
                                // IsInScenario is not read and keeps its default.
                                instance.name = listPosition.Attributes.GetNamedItem("Name").Value;
                                instance.numInstance = listPosition.Attributes.GetNamedItem("NumInstance").Value;
                                instance.isOccupied = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("Occupied").Value);
                                instance.isOccupiedLong = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("OccupiedLong").Value);
                                instance.isOccupiedRelease = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("OccupiedRelease").Value);
                                instance.isOccupiedShort = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("OccupiedShort").Value);
                                instance.isOccupiedToggle1 = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("Toggle1").Value);
                                instance.isOccupiedToggle2 = Convert.ToBoolean(listPosition.Attributes.GetNamedItem("Toggle2").Value);
                                newPeripheral.listPositionInRc.Add(instance);
                            }
                        }
                    }

                    if (pChildNode.Name == "ListPropertyObi")
                    {
                        XmlNodeList objetChildXmlNodeList = pChildNode.ChildNodes;
                        List<ObjectSCS> listObj = new List<ObjectSCS>();

                        // Every child of ListPropertyObi is treated as an object and must carry
                        // Actif and ObjectName; only children named Property become properties.
                        foreach (XmlNode obj in objetChildXmlNodeList)
                        {
                            ObjectSCS obj1 = new ObjectSCS();
                            obj1.isActif = Convert.ToBoolean(obj.Attributes.GetNamedItem("Actif").Value);
                            obj1.objectName = obj.Attributes.GetNamedItem("ObjectName").Value;

                            List<Property> listProp = new List<Property>();

                            foreach (XmlNode prop in obj.ChildNodes)
                            {
                                if (prop.Name == "Property")
                                {
                                    Property prop1 = new Property();
                                    prop1.name = prop.Attributes.GetNamedItem("Name").Value;
                                    prop1.value = prop.Attributes.GetNamedItem("Value").Value;
                                    prop1.isUpdate = Convert.ToBoolean(prop.Attributes.GetNamedItem("IsUpdate").Value);
                                    listProp.Add(prop1);
                                }
                            }

                            obj1.listeProperties = listProp;

                            listObj.Add(obj1);
                        }

                        // The list built here replaces the empty one set before the loop, so a
                        // peripheral with several ListPropertyObi elements keeps only the last.
                        newPeripheral.listObjectObi = listObj;
                    }

                    //liste thremo + thermo settings (import thermostat)
                    if (pChildNode.Name == "InfoThermo")
                    {
                        ThermoTempForImport thermoTemp = new ThermoTempForImport();
                        string nameIdsPeripherals = pChildNode.Attributes.GetNamedItem("NameIdsPlantType").Value;
                        string nameIdsModule = pChildNode.Attributes.GetNamedItem("NameModulePlantType").Value;
                        // The plant, heating and cooling types are rebuilt only from their
                        // translation keys; the raw text attributes written alongside them are
                        // ignored.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPeripherals, nameIdsModule, out newPeripheral.infoThermo.plantType);

                        nameIdsPeripherals = pChildNode.Attributes.GetNamedItem("NameIdsHeatingType").Value;
                        nameIdsModule = pChildNode.Attributes.GetNamedItem("NameModuleHeatingType").Value;
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPeripherals, nameIdsModule, out newPeripheral.infoThermo.heatingType);

                        nameIdsPeripherals = pChildNode.Attributes.GetNamedItem("NameIdsCoolingType").Value;
                        nameIdsModule = pChildNode.Attributes.GetNamedItem("NameModuleCoolingType").Value;
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPeripherals, nameIdsModule, out newPeripheral.infoThermo.coolingType);

                        newPeripheral.infoThermo.z = Convert.ToInt32(pChildNode.Attributes.GetNamedItem("Zone").Value);

                        newPeripheral.infoThermo.settingThermo = new List<ThermoSetting>();
                        XmlNodeList thermoNodes = pChildNode.ChildNodes;

                        // The temporary entry is keyed by the name already read from the Name
                        // attribute, and ImportRoom later finds it by that same name.
                        thermoTemp.thermoName = newPeripheral.info;
                        thermoTemp.listTempActOrPumpSetting = new List<ActuatorPumpSettingTempForImport>();

                        foreach (XmlNode thermoNode in thermoNodes)
                        {
                            
                            if (thermoNode.Name == "ListThermoSetting")
                            {
                                foreach (XmlNode setting in thermoNode.ChildNodes)
                                {
                                    if (setting.Name == "ThermoSetting")
                                    {
                                        ThermoSetting thermoSetting = new ThermoSetting();
                                        thermoSetting.index = Convert.ToInt32(setting.Attributes.GetNamedItem("IndexParam").Value);
                                        thermoSetting.value = setting.Attributes.GetNamedItem("Value").Value;

                                        newPeripheral.infoThermo.settingThermo.Add(thermoSetting);
                                    }
                                }
                            }
                            //temporary list to stock the name of actuator an pump load from cr file
                            //Because we cannot get the theRoomContoller.peripherals to collect and stock their data for thermostat (like we do when we export)
                            if (thermoNode.Name == "ListActuatorSetting")
                            {
                                foreach (XmlNode setting in thermoNode.ChildNodes)
                                {
                                    if (setting.Name == "ActuatorSetting")
                                    {
                                        #region traduction to temp idx values

                                        ActuatorPumpSettingTempForImport actuatorSetting = new ActuatorPumpSettingTempForImport();
                                        actuatorSetting.actuatorName = setting.Attributes.GetNamedItem("ActuatorName").Value;

                                        string nameIdsPeripherals2 = setting.Attributes.GetNamedItem("NameIdsNameFunction").Value;
                                        string moduleNameFunction = setting.Attributes.GetNamedItem("NameModuleNameFunction").Value;
                                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPeripherals2, moduleNameFunction, out actuatorSetting.nameFunction);
                                        actuatorSetting.n = Convert.ToInt32(setting.Attributes.GetNamedItem("Number").Value);

                                        // If TypeActuatorPump does not parse, modeOfUse holds the
                                        // enum's default value, and that value decides which list
                                        // ImportRoom puts the setting in.
                                        Enum.TryParse(setting.Attributes.GetNamedItem("TypeActuatorPump").Value, out ModeOfUse modeOfUse);
                                        actuatorSetting.typeActuatorPump = modeOfUse;

                                        #endregion

                                        thermoTemp.listTempActOrPumpSetting.Add(actuatorSetting);
                                    }
                                }
                            }

                            if (thermoNode.Name == "ListPumSetting")
                            {
                                foreach (XmlNode setting in thermoNode.ChildNodes)
                                {
                                    if (setting.Name == "PumpSetting")
                                    {
                                        #region traduction to temp idx values

                                        ActuatorPumpSettingTempForImport actuatorSetting = new ActuatorPumpSettingTempForImport();
                                        actuatorSetting.actuatorName = setting.Attributes.GetNamedItem("ActuatorName").Value;

                                        string nameIdsPeripherals2 = setting.Attributes.GetNamedItem("NameIdsNameFunction").Value;
                                        string moduleNameFunction = setting.Attributes.GetNamedItem("NameModuleNameFunction").Value;
                                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPeripherals2, moduleNameFunction, out actuatorSetting.nameFunction);
                                        actuatorSetting.n = Convert.ToInt32(setting.Attributes.GetNamedItem("Number").Value);

                                        Enum.TryParse(setting.Attributes.GetNamedItem("TypeActuatorPump").Value, out ModeOfUse modeOfUse);
                                        actuatorSetting.typeActuatorPump = modeOfUse;

                                        #endregion

                                        thermoTemp.listTempActOrPumpSetting.Add(actuatorSetting);
                                    }
                                }
                            }
                        }
                        // One entry is added per InfoThermo element, even when it lists no
                        // actuators or pumps.
                        listTempThermo.Add(thermoTemp);
                    }

                    if (pChildNode.Name == "InfoThermoSlave")
                    {
                        // A slave thermostat gets its zone, slave number and parameter pairs here;
                        // no entry is added to listTempThermo.
                        newPeripheral.infoThermo.z = Convert.ToInt32(pChildNode.Attributes.GetNamedItem("Zone").Value);
                        newPeripheral.infoThermo.slaveNumber = Convert.ToInt32(pChildNode.Attributes.GetNamedItem("SlaveNumber").Value);

                        newPeripheral.infoThermo.settingThermoSlave = new List<ThermoSlaveSetting>();
                        XmlNodeList thermoNodes = pChildNode.ChildNodes;

                        foreach (XmlNode thermoNode in thermoNodes)
                        {
                            if (thermoNode.Name == "ListThermoSlaveSetting")
                            {
                                foreach (XmlNode setting in thermoNode.ChildNodes)
                                {
                                    if (setting.Name == "ThermoSlaveSetting")
                                    {
                                        ThermoSlaveSetting thermoSetting = new ThermoSlaveSetting();
                                        thermoSetting.index = Convert.ToInt32(setting.Attributes.GetNamedItem("IndexParam").Value);
                                        thermoSetting.value = setting.Attributes.GetNamedItem("Value").Value;

                                        newPeripheral.infoThermo.settingThermoSlave.Add(thermoSetting);
                                    }
                                }
                            }
                        }
                    }

                    //Recovery of the fiels " Additional parameters"
                    if (pChildNode.Name == "ListUserSettings")
                    {
                        XmlNodeList parameterChildNodeList = pChildNode.ChildNodes;
                        List<ParameterSetting> tmpList = new List<ParameterSetting>();

                        foreach(XmlNode item in parameterChildNodeList)
                        {
                            // Each parameter takes the peripheralId that newPeripheral holds at
                            // this point: the open controller's id for a room controller,
                            // otherwise the value from the Peripheral constructor.
                            ParameterSetting p = new ParameterSetting()
                            {
                                peripheralId = newPeripheral.peripheralId,
                                parameterIndex = Convert.ToInt32(item.Attributes.GetNamedItem("Index").Value),
                                parameterValue = item.Attributes.GetNamedItem("Value").Value
                            };

                            tmpList.Add(p);
                        }

                        newPeripheral.listParameters = tmpList;
                    }


                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }

            // Returned even after a caught exception, so callers receive a peripheral whose fields
            // are filled only up to the failing attribute.
            return newPeripheral;
        }

        /// <summary>
        /// Reads the keycard flag, its two delays, its Instance and its door-contact and sensor
        /// names. Names are turned into positions in listTempPeripherals, which ImportRoom later
        /// converts into peripheral ids.
        /// </summary>
        public void ImportVirtualKeycard(XmlNode theNodeVirtualKeycard, List<Peripheral> listTempPeripherals, out VitualKeycard virtualKeycard)
        {
            virtualKeycard = new VitualKeycard();
            try
            {

                virtualKeycard.isActive = Convert.ToBoolean(theNodeVirtualKeycard.Attributes.GetNamedItem("IsActive").Value);
                // Both delays must parse as integers; a non-numeric value stops the parse, leaving
                // the keycard partly filled.
                virtualKeycard.tempoWithoutPresence = Convert.ToInt32(theNodeVirtualKeycard.Attributes.GetNamedItem("TempoWithoutPresence").Value);
                virtualKeycard.tempoWithPresence = Convert.ToInt32(theNodeVirtualKeycard.Attributes.GetNamedItem("TempoWithPresence").Value);

                foreach (XmlNode theChildNode in theNodeVirtualKeycard.ChildNodes)
                {
                    if (theChildNode.Name == "Instance")
                    {
                        Instance newInstance = new Instance();
                        newInstance.name = theChildNode.Attributes.GetNamedItem("Name").Value;
                        newInstance.numInstance = theChildNode.Attributes.GetNamedItem("NumInstance").Value;
                        newInstance.isOccupied = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("Occupied").Value);
                        newInstance.isOccupiedLong = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("OccupiedLong").Value);
                        newInstance.isOccupiedRelease = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("OccupiedRelease").Value);
                        newInstance.isOccupiedShort = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("OccupiedShort").Value);
                        newInstance.isOccupiedToggle1 = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("Toggle1").Value);
                        newInstance.isOccupiedToggle2 = Convert.ToBoolean(theChildNode.Attributes.GetNamedItem("Toggle2").Value);

                        virtualKeycard.instance = newInstance;
                    }
                    if (theChildNode.Name == "ListDoorContact")
                    {
                        XmlNodeList listDoorContact = theChildNode.ChildNodes;
                        virtualKeycard.listDoorContact = new List<int>();
                        foreach (XmlNode periphName in listDoorContact)
                        {
                            // The literal name "Bacnet" becomes the BacNet sentinel value,
                            // matching what ExportVirtualKeycardNode writes for it.
                            if(periphName.Attributes.GetNamedItem("Name").Value == "Bacnet")
                            {
                                virtualKeycard.listDoorContact.Add((int)VKActivationMode.BacNet);
                            }
                            else
                            {
                                int index = listTempPeripherals.FindIndex(p => p.info == periphName.Attributes.GetNamedItem("Name").Value);
                                // A door contact whose name is not among the peripherals is
                                // skipped, so the list may be shorter than in the file.
                                if (index >= 0)
                                {
                                    virtualKeycard.listDoorContact.Add(index);
                                }
                            }                            
                        }
                    }

                    if (theChildNode.Name == "ListSensor")
                    {
                        XmlNodeList listSensor = theChildNode.ChildNodes;
                        virtualKeycard.listSensor = new List<int>();
                        foreach (XmlNode periphName in listSensor)
                        {
                            int index = listTempPeripherals.FindIndex(p => p.info == periphName.Attributes.GetNamedItem("Name").Value);
                            // Sensors are added without a range check, so a name not found is
                            // stored as -1.
                            virtualKeycard.listSensor.Add(index);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }        
        }

        /// <summary>
        /// Parses one Scenario element into a new Scenario. Selected inputs are filtered according
        /// to the peripheral they point at, and scene states and priorities are rebuilt from
        /// translation keys when present.
        /// </summary>
        public Scenario ImportScenario(XmlNode scenario, List<Peripheral> peripherals)
        {
            #region importedScenario
            Scenario importedScenario = new Scenario();

            try
            {
                // All parsing of the scenario happens inside this try block; a throw returns importedScenario
                // partly filled.
                importedScenario.name = scenario.Attributes.GetNamedItem("Name").Value;
                // IndexPeripheral must be an integer; values from -1 to -4 mean the scenario is
                // not tied to a peripheral in the list, as the filter below shows.
                importedScenario.indexPeripheral = Convert.ToInt32(scenario.Attributes.GetNamedItem("IndexPeripheral").Value);

                if (scenario.Attributes.GetNamedItem("NameIdsErgonomics") != null && scenario.Attributes.GetNamedItem("NameModuleErgonomics") != null)
                {
                    if (scenario.Attributes.GetNamedItem("NameIdsErgonomics").Value != "" && scenario.Attributes.GetNamedItem("NameModuleErgonomics").Value != "")
                    {

                        string nameIds = scenario.Attributes.GetNamedItem("NameIdsErgonomics").Value;
                        string module = scenario.Attributes.GetNamedItem("NameModuleErgonomics").Value;

                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, module, out importedScenario.ergonomics);
                    }
                    else
                    {
                        //'normalized' ergo name is given "Ergonomics1" "Ergonomics2"...
                        importedScenario.ergonomics = scenario.Attributes.GetNamedItem("Ergonomics").Value;                      
                    }
                }
                else
                {
                    //'normalized' ergo name is given "Ergonomics1" "Ergonomics2"...
                    importedScenario.ergonomics = scenario.Attributes.GetNamedItem("Ergonomics").Value;
                }
               

                // SelectedPosition is required and kept as text; the three lists are created empty
                // before the children are read.
                importedScenario.selectedPosition = scenario.Attributes.GetNamedItem("SelectedPosition").Value;
                importedScenario.scenarioOutputs = new List<ScenarioOutput>();
                importedScenario.scenarioScenes = new List<ScenarioScene>();
                importedScenario.selectedInputInstance = new List<InputInstanceSelected>();

                foreach (XmlNode titleChildNode in scenario.ChildNodes)
                {
                    if (titleChildNode.Name == "ListInstanceSelected")
                    {
                        foreach (XmlNode instanceSelectChildNode in titleChildNode.ChildNodes)
                        {
                            if (instanceSelectChildNode.Name == "InstanceSelected")
                            {
                                InputInstanceSelected instanceSelecte = new InputInstanceSelected();
                                instanceSelecte.inputInstanceName = instanceSelectChildNode.Attributes.GetNamedItem("Name").Value;

                                // For values from -1 to -4 every selected input is kept. Otherwise
                                // the index must be valid in peripherals; an out-of-range index
                                // throws and leaves the scenario partly filled.
                                if (importedScenario.indexPeripheral != -1
                                    && importedScenario.indexPeripheral != -2
                                    && importedScenario.indexPeripheral != -3
                                    && importedScenario.indexPeripheral != -4)
                                {
                                    if (peripherals[importedScenario.indexPeripheral].type != PeripheralType.Interrupteur)
                                    {
                                        importedScenario.selectedInputInstance.Add(instanceSelecte);
                                    }
                                    else
                                    {
                                        // This drops the same "1A" and "2A" names that
                                        // ImportPeripheral removes from a switch's inputs.
                                        if (instanceSelecte.inputInstanceName != "1A" && instanceSelecte.inputInstanceName != "2A")
                                        {
                                            importedScenario.selectedInputInstance.Add(instanceSelecte);
                                        }
                                    }
                                }
                                else
                                {
                                    importedScenario.selectedInputInstance.Add(instanceSelecte);
                                }
                            }
                        }
                    }

                    if (titleChildNode.Name == "ListScene")
                    {
                        foreach (XmlNode sceneChildNode in titleChildNode.ChildNodes)
                        {
                            if (sceneChildNode.Name == "Scene")
                            {
                                ScenarioScene scenarioScene = new ScenarioScene();

                                scenarioScene.indexPeripheral = Convert.ToInt32(sceneChildNode.Attributes.GetNamedItem("IndexPeripheral").Value);
                                scenarioScene.numInstance = sceneChildNode.Attributes.GetNamedItem("NumInstance").Value;

                                // Unlike the ergonomics attributes, the state key attributes must
                                // be present; a missing one makes GetNamedItem return null, and
                                // reading its Value throws.
                                if (!string.IsNullOrEmpty(sceneChildNode.Attributes.GetNamedItem("NameIdsState").Value) &&
                                    !string.IsNullOrEmpty(sceneChildNode.Attributes.GetNamedItem("NameModuleState").Value))
                                {
                                    string idx = sceneChildNode.Attributes.GetNamedItem("NameIdsState").Value;
                                    string module = sceneChildNode.Attributes.GetNamedItem("NameModuleState").Value;
                                    MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(idx, module, out scenarioScene.state);

                                    scenarioScene.nameIdsState = idx;
                                    scenarioScene.nameModuleState = module;
                                }
                                else
                                {
                                    scenarioScene.state = sceneChildNode.Attributes.GetNamedItem("State").Value;
                                }
                                // IndexOutput is read from the Scene element, matching where
                                // ExportScenariosNode writes it.
                                scenarioScene.indexOutputChoise = Convert.ToInt32(sceneChildNode.Attributes.GetNamedItem("IndexOutput").Value);

                                foreach (XmlNode settingChildNode in sceneChildNode.ChildNodes)
                                {
                                    if (settingChildNode.Name == "Setting")
                                    {
                                        // The priority is set only from its key pair; without the
                                        // pair it keeps its default, because the raw priority
                                        // attribute is not read.
                                        if(settingChildNode.Attributes.GetNamedItem("NameIdsPriority") != null && settingChildNode.Attributes.GetNamedItem("NameModulePriority") != null)
                                        {

                                            string nameIds = settingChildNode.Attributes.GetNamedItem("NameIdsPriority").Value;
                                            string module = settingChildNode.Attributes.GetNamedItem("NameModulePriority").Value;

                                            MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, module, out scenarioScene.setting.priority);

                                            scenarioScene.setting.nameIdsPriority = nameIds;
                                            scenarioScene.setting.nameModulePriority = module;
                                        }
                                       
                                        // An empty trocValue is stored as "0"; trocValueDim is
                                        // copied as it is.
                                        if (settingChildNode.Attributes.GetNamedItem("trocValue").Value == "")
                                        {
                                            scenarioScene.setting.trocValue = "0";
                                        }
                                        else
                                        {
                                            scenarioScene.setting.trocValue = settingChildNode.Attributes.GetNamedItem("trocValue").Value;
                                        }
                                        scenarioScene.setting.trocValueDim = settingChildNode.Attributes.GetNamedItem("trocValueDim").Value;
                                    }
                                }
                                importedScenario.scenarioScenes.Add(scenarioScene);
                            }
                        }
                    }

                    if (titleChildNode.Name == "ListOutput")
                    {
                        foreach (XmlNode outputChildNode in titleChildNode.ChildNodes)
                        {
                            if (outputChildNode.Name == "Output")
                            {
                                ScenarioOutput scenarioOutput = new ScenarioOutput();
                                Output output = new Output();

                                output.name = outputChildNode.Attributes.GetNamedItem("Name").Value;
                                output.number = outputChildNode.Attributes.GetNamedItem("Number").Value;
                                output.choiceOfModeOfUse = outputChildNode.Attributes.GetNamedItem("ChoiceOfModeOfUse").Value;
                                // Scenario outputs restore indexPeripheral from their own
                                // attribute, which must be an integer.
                                output.indexPeripheral = Convert.ToInt32(outputChildNode.Attributes.GetNamedItem("indexPeripheral").Value);

                                foreach (XmlNode instanceChildNode in outputChildNode.ChildNodes)
                                {
                                    if (instanceChildNode.Name == "Instance")
                                    {
                                        output.instance = new Instance()
                                        {
                                            name = instanceChildNode.Attributes.GetNamedItem("Name").Value,
                                            numInstance = instanceChildNode.Attributes.GetNamedItem("NumInstance").Value,
                                            isOccupied = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("Occupied").Value),
                                            isOccupiedLong = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("OccupiedLong").Value),
                                            isOccupiedRelease = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("OccupiedRelease").Value),
                                            isOccupiedShort = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("OccupiedShort").Value),
                                            isOccupiedToggle1 = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("Toggle1").Value),
                                            isOccupiedToggle2 = Convert.ToBoolean(instanceChildNode.Attributes.GetNamedItem("Toggle2").Value)
                                        };
                                    }
                                }
                                scenarioOutput.output = output;
                                importedScenario.scenarioOutputs.Add(scenarioOutput);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            #endregion importedScenario

            return importedScenario;
        }

        /// <summary>
        /// Parses one LinkAdvanced element into a new mapping line. All numeric fields go through
        /// Convert.ToUInt32, so a negative or non-numeric value throws; the partly filled line is
        /// still returned and added by ImportRoom.
        /// </summary>
        public MAP_DATA_LINE ImportLineConfAvanced(XmlNode mapDataAvanced)
        {
            MAP_DATA_LINE mapDataLine = new MAP_DATA_LINE();

            try
            {
                foreach (XmlNode lineAdvancedChildNode in mapDataAvanced.ChildNodes)
                {
                    if (lineAdvancedChildNode.Name == "Input")
                    {
                        // The Input's Name holds the instance number as text and is parsed back
                        // into the uint written by ExportAdvancedLinksNode.
                        mapDataLine.mapInput.instance = Convert.ToUInt32(lineAdvancedChildNode.Attributes.GetNamedItem("Name").Value);

                        foreach (XmlNode inputChildNode in lineAdvancedChildNode.ChildNodes)
                        {
                            if (inputChildNode.Name == "Object")
                            {
                                MyObject objectIdentifier = new MyObject();

                                objectIdentifier.objectName = inputChildNode.Attributes.GetNamedItem("ObjectName").Value;
                                objectIdentifier.objectValue = Convert.ToUInt32(inputChildNode.Attributes.GetNamedItem("ObjectValue").Value);

                                mapDataLine.mapInput.objectIdentifier = objectIdentifier;
                            }
                            if (inputChildNode.Name == "Property")
                            {
                                MyObject propertyIdentifier = new MyObject();

                                propertyIdentifier.objectName = inputChildNode.Attributes.GetNamedItem("ObjectName").Value;
                                propertyIdentifier.objectValue = Convert.ToUInt32(inputChildNode.Attributes.GetNamedItem("ObjectValue").Value);

                                mapDataLine.mapInput.propertyIdentifier = propertyIdentifier;
                            }
                        }
                    }

                    if (lineAdvancedChildNode.Name == "Output")
                    {
                        mapDataLine.mapOutput.instance = Convert.ToUInt32(lineAdvancedChildNode.Attributes.GetNamedItem("Name").Value);
                        // The output part also restores DeviceIndentifier and TrocValue, both of
                        // which must be present and parse as uint.
                        mapDataLine.mapOutput.deviceIndentifier = Convert.ToUInt32(lineAdvancedChildNode.Attributes.GetNamedItem("DeviceIndentifier").Value);
                        mapDataLine.mapOutput.trocValue = Convert.ToUInt32(lineAdvancedChildNode.Attributes.GetNamedItem("TrocValue").Value);

                        foreach (XmlNode outputChildNode in lineAdvancedChildNode.ChildNodes)
                        {
                            if (outputChildNode.Name == "Object")
                            {
                                MyObject objectIdentifier = new MyObject();

                                objectIdentifier.objectName = outputChildNode.Attributes.GetNamedItem("ObjectName").Value;
                                objectIdentifier.objectValue = Convert.ToUInt32(outputChildNode.Attributes.GetNamedItem("ObjectValue").Value);

                                mapDataLine.mapOutput.objectIdentifier = objectIdentifier;
                            }
                            if (outputChildNode.Name == "Property")
                            {
                                MyObject propertyIdentifier = new MyObject();

                                propertyIdentifier.objectName = outputChildNode.Attributes.GetNamedItem("ObjectName").Value;
                                propertyIdentifier.objectValue = Convert.ToUInt32(outputChildNode.Attributes.GetNamedItem("ObjectValue").Value);

                                mapDataLine.mapOutput.propertyIdentifier = propertyIdentifier;
                            }
                        }
                    }
                }
                // The shared mapping-line index advances only when the whole line parsed; a caught
                // exception skips the increment.
                MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine++;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            
            return mapDataLine;                
        }

        /// <summary>
        /// Parses one Supervision element. An empty Value becomes null, and the trigger and release
        /// groups are read only when their name attribute exists; inside a group, empty strings
        /// leave fields at the EventTriggerRelease defaults.
        /// </summary>
        public ModuleValueSupervision ImportSupervision(XmlNode supervision)
        {
            ModuleValueSupervision supervisionToAdd = new ModuleValueSupervision();
            try
            {
                // If the Module text is not a member name, modeName keeps the enum's default
                // value.
                Enum.TryParse<SupervisionStruct.ModuleSupervision>(supervision.Attributes.GetNamedItem("Module").Value, out supervisionToAdd.modeName);

                if (supervision.Attributes.GetNamedItem("Value").Value != "")
                {
                    supervisionToAdd.value = supervision.Attributes.GetNamedItem("Value").Value;
                }
                else
                {
                    supervisionToAdd.value = null;
                }

                supervisionToAdd.eventTriggerRelease = new EventTriggerRelease();


                // Once TriggerEventName exists, the other three trigger attributes are required; a
                // missing one throws and leaves the release fields unread.
                if (supervision.Attributes.GetNamedItem("TriggerEventName") != null)
                {

                    if (supervision.Attributes.GetNamedItem("TriggerEventName").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.triggerEventName = supervision.Attributes.GetNamedItem("TriggerEventName").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("TriggerEventNameIds").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.triggerEventNameIds = supervision.Attributes.GetNamedItem("TriggerEventNameIds").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("TriggerEventNameModule").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.triggerEventNameModule = supervision.Attributes.GetNamedItem("TriggerEventNameModule").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("TriggerSelectedPosition").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.triggerSelectedPosition = supervision.Attributes.GetNamedItem("TriggerSelectedPosition").Value;
                    }
                }

                // The release group follows the same rule, keyed on ReleaseEventName.
                if (supervision.Attributes.GetNamedItem("ReleaseEventName") != null)
                {
                    if (supervision.Attributes.GetNamedItem("ReleaseEventName").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.releaseEventName = supervision.Attributes.GetNamedItem("ReleaseEventName").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("ReleaseEventNameIds").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.releaseEventNameIds = supervision.Attributes.GetNamedItem("ReleaseEventNameIds").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("ReleaseEventNameModule").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.releaseEventNameModule = supervision.Attributes.GetNamedItem("ReleaseEventNameModule").Value;
                    }

                    if (supervision.Attributes.GetNamedItem("ReleaseSelectedPosition").Value != "")
                    {
                        supervisionToAdd.eventTriggerRelease.releaseSelectedPosition = supervision.Attributes.GetNamedItem("ReleaseSelectedPosition").Value;
                    }
                }                
                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
            return supervisionToAdd;
        }

        /// <summary>
        /// Reads the PMS active flag and its single Instance into a new Pms. The out value is
        /// assigned first, so the caller receives an object even when parsing stops.
        /// </summary>
        public void ImportPms(XmlNode aNode, out Pms pms)
        {

            pms = new Pms();
            try
            {
                pms.isActive = Convert.ToBoolean(aNode.Attributes.GetNamedItem("IsActive").Value);

                // An empty Instance is set before reading so PMS has one without an Instance
                // child; if several exist, the last one wins.
                pms.instance = new Instance();
                foreach (XmlNode childNode in aNode.ChildNodes)
                {
                    if (childNode.Name == "Instance")
                    {
                        Instance instanceToadd = new Instance();
                        instanceToadd.name = childNode.Attributes.GetNamedItem("Name").Value;
                        instanceToadd.numInstance = childNode.Attributes.GetNamedItem("NumInstance").Value;
                        instanceToadd.isOccupied = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Occupied").Value);
                        instanceToadd.isOccupiedLong = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedLong").Value);
                        instanceToadd.isOccupiedRelease = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedRelease").Value);
                        instanceToadd.isOccupiedShort = Convert.ToBoolean(childNode.Attributes.GetNamedItem("OccupiedShort").Value);
                        instanceToadd.isOccupiedToggle1 = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Toggle1").Value);
                        instanceToadd.isOccupiedToggle2 = Convert.ToBoolean(childNode.Attributes.GetNamedItem("Toggle2").Value);

                        pms.instance = instanceToadd;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur
                    (ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex, null);
            }
        }

        #endregion
    }
}
