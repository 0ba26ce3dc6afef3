    /*
     * Applies the edits made in the peripheral settings window to the room model in
     * MainWindow.listRoomController.room and to the database through DataAccessTool. updateOutput
     * is the entry point. It copies the window's peripheral into a new Peripheral with an empty
     * output list, then picks the OBI object builder and the output updater from the peripheral
     * type and reference string. Finally it saves through SaveUpdate and calls BuildOutputDali.
     * The helpers pass work through fields of the window, namely peripheral, nameType, objectTemp,
     * listTempProperties and the two recall-enable strings, so they rely on those fields being set
     * for the peripheral being edited. Other helpers prune scenario scenes, create AUXINPUT
     * outputs, write an auxiliary input's polarity and build actuator or shutter properties from
     * the product database.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using System.Data.SQLite;
    using Product_Configuration_Tool.UC.Tools.Configuration;
    using static Product_Configuration_Tool.ManagedError;
    using Product_Configuration_Tool.DataAccess;
    using static Product_Configuration_Tool.AProject;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    namespace Product_Configuration_Tool.Windows.Configuration
    {
        /// <summary>
        /// Logique d'interaction pour WD_SettingPeripheral.xaml
        /// </summary>
        public partial class WD_SettingPeripheral : Window
        {


            #region PrivateMethods

            /// <summary>
            /// Rebuilds room.scenarios after a change to the peripheral at position i. For an
            /// input, each scene is removed whose indexPeripheral equals i and equals
            /// p.indexPeripheral, and a scenario with no scene and no output left is removed too.
            /// Their ids are collected and deleted from the database in two bulk calls. The
            /// database deletions run before the list is replaced, so if either throws,
            /// room.scenarios keeps its old content and the error is only logged.
            /// </summary>
            public void VerifIfHaveLinkWithThisProduct(int i, int listPositionInRcIndex)
            {
                try
                {
                    // An i outside room.peripherals throws here and ends in the catch block, which
                    // leaves every list unchanged.
                    Peripheral p = MainWindow.listRoomController.room.peripherals[i];
                    List<Scenario> scenarios = new List<Scenario>();
                    Scenario scenario = new Scenario();
                    List<int> listScenarioToDelete = new List<int>();
                    List<int> listScenarioSceneToDelete = new List<int>();
                    // The loop reads the current list and writes only to new lists, so the
                    // collection is not modified while it is enumerated.
                    foreach (Scenario scenario1 in MainWindow.listRoomController.room.scenarios)
                    {
                        // Scenes are filtered only when the peripheral at index i is an input. For
                        // any other peripheral, every scenario is kept unchanged.
                        if ((int)p.InputOrOutput == (int)TypeInOut.In)
                        {
                            List<ScenarioScene> listScenarioScenes = new List<ScenarioScene>();
                            if (scenario1.scenarioScenes.Count != 0)
                            {
                                foreach (ScenarioScene scenarioScene in scenario1.scenarioScenes)
                                {
                                    // Example: with i = 3, a scene whose indexPeripheral is 5 is
                                    // kept at once and the next scene is examined.
                                    if (i != scenarioScene.indexPeripheral)
                                    {
                                        listScenarioScenes.Add(scenarioScene);
                                        continue;
                                    }
                                    if (p.indexPeripheral == scenarioScene.indexPeripheral)
                                    {
                                        // Only the scene id is queued here, and the scene is left
                                        // out of listScenarioScenes, so it vanishes both in memory
                                        // and in the database.
                                        listScenarioSceneToDelete.Add(scenarioScene.sceneId);
                                        continue;
                                    }
                                    listScenarioScenes.Add(scenarioScene);
                                }
                            }

                            // A scenario survives only if it still has at least one scene or one
                            // output. A scenario left empty is dropped from the in-memory list and
                            // queued for database deletion.
                            if (((listScenarioScenes.Count != 0) || (scenario1.scenarioOutputs.Count != 0)))
                            {

                                // A new Scenario is built for each survivor so that its scene list
                                // can be the filtered one, while the other fields are taken from
                                // the original.
                                scenario = new Scenario();
                                scenario.scenarioId = scenario1.scenarioId;
                                scenario.ergonomics = scenario1.ergonomics;
                                scenario.selectedInputInstance = scenario1.selectedInputInstance;
                                scenario.scenarioOutputs = scenario1.scenarioOutputs;
                                scenario.scenarioScenes = listScenarioScenes;
                                scenario.name = scenario1.name;
                                scenario.selectedPosition = scenario1.selectedPosition;

                                scenario.indexPeripheral = scenario1.indexPeripheral;
                                scenarios.Add(scenario);
                            }
                            else
                            {
                                // Example: a scenario whose only scene pointed at the removed
                                // input and which has zero outputs ends up here and is deleted.
                                listScenarioToDelete.Add(scenario1.scenarioId);
                            }

                        }
                        else
                        {
                            scenarios.Add(scenario1);
                        }
                    }

                    // Both bulk calls are made even when their lists are empty.
                    DataAccessTool.DeleteBulkScenarioScene(listScenarioSceneToDelete);
                    DataAccessTool.DeleteBulkScenario(listScenarioToDelete);
                    // The room's scenario list is replaced by the rebuilt copies (the originals for
                    // a non-input). Scenario outputs are shared by reference with the old objects,
                    // but scene lists are new.
                    MainWindow.listRoomController.room.scenarios = scenarios;
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }
            }

            /// <summary>
            /// Creates one output of mode AUXINPUT for instance inst. The output is named after
            /// p.info, numbered with the instance name and tied to peripheralId. It is inserted in
            /// the database first, to obtain its id, and then appended to the output lists of both
            /// the room's first peripheral and p.
            /// </summary>
            private void InitialiseOutPutPeripheralAUXINPUT(Peripheral p, Instance inst, int peripheralId)
            {
                try
                {
                    Output nbWeekProfile1 = new Output();
                    nbWeekProfile1.name = p.info;
                    nbWeekProfile1.choiceOfModeOfUse = "AUXINPUT";
                    nbWeekProfile1.indexPeripheral = peripheralId;

                    nbWeekProfile1.instance = inst;
                    nbWeekProfile1.number = inst.name;

                    // The id returned by the insert is stored before the output is added to any
                    // list, so both lists get the output with its database id. The name is passed
                    // twice, once as the name and once in the later text argument.
                    nbWeekProfile1.outputId = DataAccessTool.CreateOutputInstance(nbWeekProfile1.name, inst.name, nbWeekProfile1.choiceOfModeOfUse, peripheralId, nbWeekProfile1.name, false, inst.numInstance);

                    // The same Output object is added to the first peripheral's list and to p's
                    // list.
                    MainWindow.listRoomController.room.peripherals[0].listOutput.Add(nbWeekProfile1);
                    p.listOutput.Add(nbWeekProfile1);


                }
                catch (Exception ex)
                {
                    // If the insert throws, neither list receives the output.
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }

            }


            /// <summary>
            /// Sets the polarity property of one auxiliary input of the room's first peripheral.
            /// index is a decimal string giving the position among the OBJECT_AUX_INPUT objects
            /// only, so other objects are not counted. Example: with objects [A, AUX, B, AUX, AUX]
            /// and index "1", the AUX at overall position 3 is changed. A normally open choice on
            /// tab j writes "0", any other state writes "1". The value is saved at once with
            /// UpdateObiPropertyObject.
            /// </summary>
            private void UpdatePolarity(int j, string index, List<UC_TabItemSettingPeripheral> listItem)
            {
                try
                {

                    List<ObjectSCS> colObjectObi = new List<ObjectSCS>();
                    // A non-numeric index throws a FormatException here, which is caught and
                    // logged before anything changes.
                    int inde = Convert.ToInt32(index);
                    int x = 0;
                    foreach (ObjectSCS objectSCS0 in MainWindow.listRoomController.room.peripherals[0].listObjectObi)
                    {
                        ObjectSCS objectSCS = new ObjectSCS();
                        objectSCS = objectSCS0;
                        // x counts only auxiliary input objects, which is why it is incremented
                        // inside this test and not for every object.
                        if (objectSCS0.objectName == "OBJECT_AUX_INPUT")
                        {
                            if (x == inde)
                            {
                                // If the object has no PROP_AUX_POLARITY, FindIndex returns -1 and
                                // the indexer throws. The catch then runs before the list is
                                // cleared, so listObjectObi keeps its content.
                                int positionpolar = objectSCS0.listeProperties.FindIndex(prop => prop.name == "PROP_AUX_POLARITY");
                                Property pp = new Property();
                                pp = objectSCS0.listeProperties[positionpolar];
                                // IsChecked is a nullable bool, so an indeterminate radio button
                                // counts as not checked and gives "1".
                                if (listItem[j].UC_SettingPropertyMecanical.RB_NormallyOpen.IsChecked == true)
                                    pp.value = "0";
                                else
                                    pp.value = "1";

                                // RemoveAt followed by Insert at the same index puts the updated
                                // property back at its former position.
                                objectSCS.listeProperties.RemoveAt(positionpolar);
                                objectSCS.listeProperties.Insert(positionpolar, pp);

                                DataAccessTool.UpdateObjectObiProperty(pp.propertyId, pp.name, pp.value, pp.objectObiId, pp.isUpdate);
                            }
                            x++;
                        }
                        colObjectObi.Add(objectSCS);
                    }
                    // The list is cleared and refilled from colObjectObi, which holds every object
                    // in its original order, so only the changed property differs.
                    if (MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count != 0)
                    {
                        MainWindow.listRoomController.room.peripherals[0].listObjectObi.Clear();
                    }
                    foreach (ObjectSCS outobj in colObjectObi)
                    {
                        MainWindow.listRoomController.room.peripherals[0].listObjectObi.Add(outobj);
                    }
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }
            }
            /// <summary>
            /// Builds the OBI properties of an actuator or shutter object from the product
            /// database. The rows read are those of table propriete whose object has the name
            /// objectSCS.objectName and whose propriete_Obi is 1. Identifier, name, type and
            /// address come from fixed positions 0, 1, 2 and 6 of actualObjectSCS.listeProperties,
            /// so that list needs at least seven entries. listTempProperties is assigned before the
            /// try block, so on an error the caller gets the properties read so far. The error is
            /// logged at normal priority.
            /// </summary>
            private void BuildingObiActShutter(ObjectSCS objectSCS, ObjectSCS actualObjectSCS, int j, List<UC_TabItemSettingPeripheral> listItem, out List<Property> listTempProperties)
            {
                listTempProperties = new List<Property>();
                try
                {
                    string objectName = objectSCS.objectName;
                    // Single quotes in the name are doubled so that the name stays inside the SQL
                    // string literal, and a null name becomes an empty string.
                    SQLiteDataReader Values = MainWindow.bddProducts.Command("SELECT p.*, o.objet_TypeId FROM propriete as p left join objet as o on o.objet_Id=p.objet_Id WHERE objet_Nom ='" + (objectName ?? "").Replace("'", "''") + "'AND propriete_Obi=1");
                    if (Values.HasRows)
                    {
                        while (Values.Read())
                        {
                            Property property = new Property();
                            property.name = Values["propriete_Nom"].ToString();
                            Property propTemp = new Property();

                            // Looks up a property of the same name on the peripheral's object at
                            // position j. j must therefore be a valid index into both
                            // peripheral.listObjectObi and listItem.
                            Property propTempIfExist = peripheral.listObjectObi[j].listeProperties.Find(p => p.name == property.name);
                            if (propTemp.propertyId != 0) { propTemp = propTempIfExist; }

                            // A non-empty label in the database marks the property with isUpdate =
                            // true.
                            if (Values["propriete_Libelle"].ToString() != "")
                            {
                                property.isUpdate = true;
                            }
                            // The name tests are substring matches tried in this order. A name
                            // containing both "ADDRESS" and "OBJECT_NAME" therefore takes the
                            // address branch.
                            if (Values["propriete_Nom"].ToString().Contains("ADDRESS"))
                            {
                                property.value = actualObjectSCS.listeProperties[6].value;
                                property.propertyId = actualObjectSCS.listeProperties[6].propertyId;
                            }
                            else if (Values["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                            {
                                property.value = actualObjectSCS.listeProperties[1].value;
                                property.propertyId = actualObjectSCS.listeProperties[1].propertyId;
                            }
                            else if (Values["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                            {
                                // The value is the object's type id from the joined objet table,
                                // while the property id comes from position 2 of the current
                                // object.
                                property.value = Values["objet_TypeId"].ToString();
                                property.propertyId = actualObjectSCS.listeProperties[2].propertyId;
                            }
                            else if (Values["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER"))
                            {
                                property.value = actualObjectSCS.listeProperties[0].value;
                                property.propertyId = actualObjectSCS.listeProperties[0].propertyId;
                            }
                            else if (Values["propriete_Nom"].ToString().Contains("STATE_RECALL_ENABLE"))
                            {
                                // The recall-enable value stored in the matching field wins when
                                // it is not empty. Otherwise the tab's Disable radio button gives
                                // "0" when checked and "1" in any other state. The actuator field
                                // and controls are used for OBJECT_OUTPUT_ACTUATOR_SCS, and the
                                // shutter ones for every other object name.
                                if (objectName == "OBJECT_OUTPUT_ACTUATOR_SCS")
                                {
                                    if (actuatorScsRecallEnable != "") { property.value = actuatorScsRecallEnable; }
                                    else
                                    {
                                        if (listItem[j].UC_PropertyActuatorScs.RB_Disable.IsChecked == true)
                                            property.value = "0";
                                        else
                                            property.value = "1";
                                    }
                                }
                                else
                                {
                                    if (shutterScsRecallEnable != "") { property.value = shutterScsRecallEnable; }
                                    else
                                    {
                                        if (listItem[j].UC_PropertyShutterScs.RB_Disable.IsChecked == true)
                                            property.value = "0";
                                        else
                                            property.value = "1";
                                    }
                                }

                                property.propertyId = propTemp.propertyId;
                            }
                            else
                            {
                                // Any other property takes its database default with every "%"
                                // removed, so "50%" becomes "50".
                                property.value = Values["propriete_DefaultValue"].ToString().Replace("%", "");
                                property.propertyId = propTemp.propertyId;
                            }
                            listTempProperties.Add(property);
                        }
                    }

                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
                }
            }
            #endregion
            #region PublicMethods
            /// <summary>
            /// Entry point for saving a peripheral's output settings. theOutput receives the
            /// identity and lists of the window's peripheral field, not those of the output
            /// argument, and starts with an empty output list that the updater fills. The OBI
            /// object list produced by the chosen builder is returned through listTempObjectSCS.
            /// SaveUpdate then puts theOutput at position i in the room, and BuildOutputDali
            /// receives the broadcast flag reported for a room controller.
            /// </summary>
            public void updateOutput(Peripheral output, int i, List<UC_TabItemSettingPeripheral> listItem, out List<ObjectSCS> listTempObjectSCS)
            {
                listTempObjectSCS = new List<ObjectSCS>();
                int x = 0;
                bool validNbInstance = true;
                try
                {
                    Peripheral theOutput = new Peripheral();
                    theOutput.peripheralId = peripheral.peripheralId;
                    theOutput.indexPeripheral = peripheral.indexPeripheral;
                    theOutput.id = peripheral.id;
                    theOutput.info = peripheral.info;
                    theOutput.reference = peripheral.reference;
                    theOutput.parentIndex = peripheral.parentIndex;
                    theOutput.InputOrOutput = peripheral.InputOrOutput;
                    // These assignments share the window peripheral's list objects, so both
                    // peripherals see the same input and OBI lists until SaveUpdate gives
                    // theOutput a new OBI list.
                    theOutput.listinput = peripheral.listinput;
                    theOutput.listObjectObi = peripheral.listObjectObi;
                    theOutput.periphUnits = peripheral.periphUnits;
                    theOutput.listPositionInRc = peripheral.listPositionInRc;
                    theOutput.media = peripheral.media;
                    theOutput.type = peripheral.type;
                    theOutput.listOutput = new List<Output>();

                    // Stays false except when UpdateObiRoomController sets it, so the DALI
                    // broadcast handling only applies to room controllers.
                    bool isBroadcast = false;

                    if ((int)output.type == (int)PeripheralType.RoomController)
                    {
                        UpdateObiRoomController(output, i, listItem, out listTempObjectSCS, out isBroadcast);

                        // && binds tighter than ||, so the plain updater is used for an RCIP_12
                        // with exactly 15 outputs or for any RCIP_8. Example: an RCIP_12 with 14
                        // outputs takes the DALI group path.
                        if ((output.listOutput.Count == 15 && output.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12)) || output.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                        {
                            UpdateOuputs(output, theOutput, x, i, listItem, validNbInstance);
                        }
                        else
                        {

                            UpdateOuputsWithDaliGroup(output, theOutput, x, i, listItem, validNbInstance, isBroadcast);
                        }
                    }
                    else
                    {
                        // These four references take the four-output builder. The OBI objects are
                        // built before the outputs are updated, because the loop below reads
                        // instance numbers that only the output update assigns.
                        if (output.reference == "003844" || output.reference == "003844 Shutter" || output.reference == "F411/4 Shutter" || output.reference == "F411/4")
                        {
                            UpdateObiRefMiltiFuction4Outputs(output, theOutput, i, listItem, validNbInstance, out listTempObjectSCS);
                            UpdateOuputs(output, theOutput, x, i, listItem, validNbInstance);
                            // Pairs OBI object j with output j by position and writes that
                            // output's instance number into property 0. theOutput.listOutput must
                            // therefore hold at least as many outputs as there are objects.
                            for (int j = 0; j < listTempObjectSCS.Count; j++)
                            {
                                Property prop = new Property();
                                prop = listTempObjectSCS[j].listeProperties[0];
                                prop.value = theOutput.listOutput[j].instance.numInstance;
                                listTempObjectSCS[j].listeProperties[0] = prop;
                            }
                        }
                        else if (output.reference == "F411/2 Shutter" || output.reference == "003842 Shutter" || output.reference == "003842" || output.reference == "F411U2" || output.reference == "003848" || output.reference == "F411/1N" || output.reference == "F411U1" || output.reference == "003847" || output.reference == "F411/2")
                        {
                            // Same sequence as above for the two-output and single-output
                            // references listed here.
                            UpdateObiRefMiltiFuction2Outputs(output, theOutput, i, listItem, validNbInstance, out listTempObjectSCS);
                            UpdateOuputs(output, theOutput, x, i, listItem, validNbInstance);
                            for (int j = 0; j < listTempObjectSCS.Count; j++)
                            {
                                Property prop = new Property();
                                prop = listTempObjectSCS[j].listeProperties[0];
                                prop.value = theOutput.listOutput[j].instance.numInstance;
                                listTempObjectSCS[j].listeProperties[0] = prop;
                            }
                        }
                        else
                        {
                            // Any other reference keeps the instance numbers set by
                            // UpdateObiOtherRef, so no write-back loop follows.
                            UpdateObiOtherRef(output, theOutput, i, listItem, out listTempObjectSCS);
                            UpdateOuputs(output, theOutput, x, i, listItem, validNbInstance);
                        }
                    }


                    if (validNbInstance)
                    {
                        SaveUpdate(theOutput, listTempObjectSCS, i);
                    }

                    // Runs after the save step with the broadcast flag reported by the room
                    // controller builder, or false for any other type.
                    BuildOutputDali(isBroadcast);
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }
            }
            /// <summary>
            /// Updates a room controller's non-AUXINPUT outputs, pairing them in order with the
            /// settings tabs. While tabs remain, each output takes its new name and mode from tab
            /// x. Outputs beyond the last tab are deleted when isBroadcast is set and otherwise
            /// copied unchanged into theOutput. Deletions, output updates and scenario output
            /// updates are collected and then written in three bulk calls at the end. x is received
            /// by value, so the caller's counter does not change.
            /// </summary>
            private void UpdateOuputsWithDaliGroup(Peripheral output, Peripheral theOutput, int x, int i, List<UC_TabItemSettingPeripheral> listItem, bool validNbInstance, bool isBroadcast)
            {
                List<Output> listUpdateOutput = new List<Output>();
                List<ScenarioOutput> listUpdateScenarioOutput = new List<ScenarioOutput>();
                List<int> listDelete = new List<int>();
                try
                {

                    if (validNbInstance)
                    {
                        foreach (var o in output.listOutput)
                        {
                            if (o.choiceOfModeOfUse != "AUXINPUT")
                            {
                                // recupère la valeur de l'ihm du setting;
                                if (x < listItem.Count)
                                {
                                    Peripheral p = MainWindow.listRoomController.room.peripherals[i];
                                    nameType = "";
                                    // The tab's displayed type is translated to its database name,
                                    // and the indicator entry is then mapped to the Service mode.
                                    MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x].CB_Type.Text, out nameType);

                                    if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.indicator)
                                    {
                                        nameType = ModeOfUse.Service.ToString("G"); ;
                                    }

                                    // A change of mode first removes every link to the output.
                                    if (o.choiceOfModeOfUse != nameType)
                                    {

                                        DeleteLinkWithThisOutput(o);

                                        // On four-output references a shutter uses two channels,
                                        // so choosing shutter on S0 or S2 also unlinks the next
                                        // output, at position 1 or 3 of the peripheral's list.
                                        if (theOutput.reference == "003844" || theOutput.reference == "F411/4 Shutter" || theOutput.reference == "003844 Shutter" || theOutput.reference == "F411/4")
                                        {
                                            if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && o.number == "S0")
                                            {
                                                DeleteLinkWithThisOutput(p.listOutput[1]);
                                            }
                                            if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && o.number == "S2")
                                            {
                                                DeleteLinkWithThisOutput(p.listOutput[3]);
                                            }
                                        }

                                        else if (theOutput.reference == "003842 Shutter" || theOutput.reference == "F411/2 Shutter" || theOutput.reference == "003842" || theOutput.reference == "F411/2" || theOutput.reference == "F411U2" || theOutput.reference == "003848" || theOutput.reference == "F411/1N" || theOutput.reference == "F411U1" || theOutput.reference == "003847")
                                        {
                                            // On the two-output references, choosing shutter
                                            // always also unlinks the output at position 1.
                                            if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter)
                                            {
                                                DeleteLinkWithThisOutput(p.listOutput[1]);
                                            }
                                        }
                                    }

                                    Output outputTemp = new Output();
                                    outputTemp.outputId = o.outputId;
                                    outputTemp.number = o.number;
                                    outputTemp.name = listItem[x].TB_Name.Text;

                                    // On a rename, each supervision whose value equals the old
                                    // name takes the new name and is updated in the database. The
                                    // room's supervision list is replaced by rebuilt copies in the
                                    // same order.
                                    if (o.name != listItem[x].TB_Name.Text)
                                    {
                                        List<ModuleValueSupervision> colSupervisions = new List<ModuleValueSupervision>();

                                        foreach (var s in MainWindow.listRoomController.room.supervisions)
                                        {

                                            ModuleValueSupervision moduleValueSupervisionTemp = s;
                                            ModuleValueSupervision moduleValueSupervision = new ModuleValueSupervision();
                                            moduleValueSupervision.supervisionId = moduleValueSupervisionTemp.supervisionId;
                                            moduleValueSupervision.modeName = moduleValueSupervisionTemp.modeName;

                                            moduleValueSupervision.eventTriggerRelease.triggerEventName = moduleValueSupervisionTemp.eventTriggerRelease.triggerEventName;
                                            moduleValueSupervision.eventTriggerRelease.triggerEventNameIds = moduleValueSupervisionTemp.eventTriggerRelease.triggerEventNameIds;
                                            moduleValueSupervision.eventTriggerRelease.triggerEventNameModule = moduleValueSupervisionTemp.eventTriggerRelease.triggerEventNameModule;
                                            moduleValueSupervision.eventTriggerRelease.triggerSelectedPosition = moduleValueSupervisionTemp.eventTriggerRelease.triggerSelectedPosition;

                                            moduleValueSupervision.eventTriggerRelease.releaseEventName = moduleValueSupervisionTemp.eventTriggerRelease.releaseEventName;
                                            moduleValueSupervision.eventTriggerRelease.releaseEventNameIds = moduleValueSupervisionTemp.eventTriggerRelease.releaseEventNameIds;
                                            moduleValueSupervision.eventTriggerRelease.releaseEventNameModule = moduleValueSupervisionTemp.eventTriggerRelease.releaseEventNameModule;
                                            moduleValueSupervision.eventTriggerRelease.releaseSelectedPosition = moduleValueSupervisionTemp.eventTriggerRelease.releaseSelectedPosition;
                                            if (o.name == moduleValueSupervisionTemp.value)
                                            {
                                                moduleValueSupervision.value = listItem[x].TB_Name.Text;
                                                DataAccessTool.UpdateSupervision(moduleValueSupervision.supervisionId, MainWindow.listRoomController.room.ElementId, moduleValueSupervision.modeName.ToString("G"), moduleValueSupervision.value, moduleValueSupervision.eventTriggerRelease.triggerEventName, moduleValueSupervision.eventTriggerRelease.triggerEventNameIds, moduleValueSupervision.eventTriggerRelease.triggerEventNameModule, moduleValueSupervision.eventTriggerRelease.triggerSelectedPosition, moduleValueSupervision.eventTriggerRelease.releaseEventName, moduleValueSupervision.eventTriggerRelease.releaseEventNameIds, moduleValueSupervision.eventTriggerRelease.releaseEventNameModule, moduleValueSupervision.eventTriggerRelease.releaseSelectedPosition);
                                            }
                                            else
                                            {
                                                moduleValueSupervision.value = moduleValueSupervisionTemp.value;
                                            }
                                            colSupervisions.Add(moduleValueSupervision);
                                        }
                                        MainWindow.listRoomController.room.supervisions = colSupervisions;
                                    }

                                    nameType = "";
                                    MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x].CB_Type.Text, out nameType);

                                    if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.indicator)
                                    {
                                        nameType = ModeOfUse.Service.ToString("G"); ;
                                    }

                                    outputTemp.choiceOfModeOfUse = nameType;
                                    outputTemp.indexPeripheral = o.indexPeripheral;
                                    // For the multifunction references the instance number is
                                    // reassigned from the project counters. A shutter gets a new
                                    // shutter instance. An actuator gets a new actuator instance
                                    // unless the previous tab is a shutter, in which case it stays
                                    // empty. Example: with tabs [Shutter, Actuator], output 0 gets
                                    // a shutter instance and output 1 gets "".
                                    if (theOutput.reference == "003844" || theOutput.reference == "F411/4 Shutter" || theOutput.reference == "003844 Shutter" || theOutput.reference == "F411/4" || theOutput.reference == "003842" || theOutput.reference == "003842 Shutter" || theOutput.reference == "F411/2 Shutter" || theOutput.reference == "F411/2" || theOutput.reference == "F411U2" || theOutput.reference == "003848" || theOutput.reference == "F411/1N" || theOutput.reference == "F411U1" || theOutput.reference == "003847")
                                    {
                                        Instance instance = new Instance();
                                        instance = o.instance;
                                        instance.numInstance = "";
                                        if (outputTemp.choiceOfModeOfUse == "Actuator")
                                        {
                                            if (x == 0)
                                            {
                                                instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS").ToString("G");
                                            }
                                            else
                                            {
                                                string previousType = "";
                                                MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x - 1].CB_Type.Text, out previousType);
                                                if (previousType != "Shutter")
                                                {
                                                    instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS").ToString("G");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_SHUTTER_SCS").ToString("G");
                                        }
                                        outputTemp.instance = instance;
                                    }
                                    else
                                    {
                                        outputTemp.instance = o.instance;
                                    }
                                    outputTemp.indexPeripheral = peripheral.peripheralId;

                                    // An output with id 0 has no row yet, so it is inserted at
                                    // once and gets its id. Outputs that already have a row wait
                                    // for the bulk update.
                                    if (outputTemp.outputId == 0)
                                    {
                                        outputTemp.outputId = DataAccessTool.CreateOutputInstance(outputTemp);

                                    }
                                    else
                                    {
                                        listUpdateOutput.Add(outputTemp);
                                    }

                                    theOutput.listOutput.Add(outputTemp);

                                    // x moves to the next tab before the scenario pass, which
                                    // matches scenario outputs by output number and not by x.
                                    x++;

                                    foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                                    {
                                        int indexPeriph = MainWindow.listRoomController.room.peripherals.FindIndex(periph => periph.peripheralId == peripheral.peripheralId);

                                        // A scenario output matches when its output belongs to
                                        // this peripheral's position in the room and has the same
                                        // number, for example "S0". If the peripheral is not
                                        // found, indexPeriph is -1.
                                        int indexScenarioOuput = scenario.scenarioOutputs.FindIndex(aOuput => aOuput.output.indexPeripheral == indexPeriph && aOuput.output.number == o.number);


                                        if (indexScenarioOuput != -1)
                                        {
                                            ScenarioOutput actualScenarioOutput = new ScenarioOutput();
                                            actualScenarioOutput = scenario.scenarioOutputs[indexScenarioOuput];
                                            actualScenarioOutput.scenarioId = scenario.scenarioId;
                                            Output output1 = scenario.scenarioOutputs[indexScenarioOuput].output;
                                            // outputTemp takes the output id stored on the
                                            // scenario output before it is attached to that
                                            // scenario output.
                                            outputTemp.outputId = output1.outputId;
                                            actualScenarioOutput.output = outputTemp;


                                            actualScenarioOutput.output.indexPeripheral = indexPeriph;
                                            listUpdateScenarioOutput.Add(actualScenarioOutput);

                                            // RemoveAt followed by Insert keeps the scenario
                                            // output at its former position in the scenario.
                                            scenario.scenarioOutputs.RemoveAt(indexScenarioOuput);
                                            scenario.scenarioOutputs.Insert(indexScenarioOuput, actualScenarioOutput);
                                        }
                                    }
                                }

                                else
                                {
                                    if (isBroadcast)
                                    {

                                        listDelete.Add(o.outputId);
                                        DeleteLinkWithThisOutput(o);
                                    }
                                    else
                                    {
                                        Output noChangedOutput = new Output();
                                        noChangedOutput = o;
                                        theOutput.listOutput.Add(noChangedOutput);
                                    }

                                }
                            }
                        }

                        // The three bulk writes run only after every output has been handled, and
                        // only when validNbInstance holds.
                        DataAccessTool.DeleteOutputInstances(listDelete);
                        DataAccessTool.UpdateBulkOutputInstance(listUpdateOutput);
                        DataAccessTool.UpdateBulkScenarioOutputInstance(listUpdateScenarioOutput);
                    }

                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }

            }
            /// <summary>
            /// Stores the rebuilt OBI objects and puts theOutput in place of the peripheral at
            /// position i. When properties are pending deletion, or the reference is one of the
            /// multifunction ones, the objects of the window's peripheral are deleted from the
            /// database and recreated. Their properties are then created against the new object
            /// ids, and the ids and property lists read back are copied onto theOutput.
            /// UpdateSupervision runs last.
            /// </summary>
            private void SaveUpdate(Peripheral theOutput, List<ObjectSCS> listTempObjectSCS, int i)
            {
                try
                {
                    theOutput.listObjectObi = listTempObjectSCS;
                    List<ObjectSCS> colObjectObi = new List<ObjectSCS>();

                    if (listPropertiesToDelete.Count > 0 || theOutput.reference == "003844" || theOutput.reference == "F411/4" || theOutput.reference == "003844 Shutter" || theOutput.reference == "F411/4 Shutter" || theOutput.reference == "003842" || theOutput.reference == "003842 Shutter" || theOutput.reference == "F411/2 Shutter" || theOutput.reference == "F411/2" || theOutput.reference == "F411U2" || theOutput.reference == "003848" || theOutput.reference == "F411/1N" || theOutput.reference == "F411U1" || theOutput.reference == "003847")
                    {
                        foreach (var objectSCS in peripheral.listObjectObi)
                        {
                            DataAccessTool.DeleteObjectObi(objectSCS.objectSCSId);
                        }

                        List<ObjectSCS> colObjectSCS = new List<ObjectSCS>();
                        foreach (var obi in listTempObjectSCS)
                        {
                            ObjectSCS newobi = new ObjectSCS();
                            newobi = obi;
                            // Each object is tied to the peripheral's database id before the bulk
                            // insert.
                            newobi.peripheralId = theOutput.peripheralId;
                            colObjectSCS.Add(newobi);
                        }
                        DataAccessTool.CreateBulkObjectObi(colObjectSCS);
                        // The new object ids are read back here. The loop below pairs them with
                        // listTempObjectSCS by position, which assumes GetObjectObis returns them
                        // in creation order. Example: two created objects give two rows, and the
                        // first property batch gets the id of row 0.
                        colObjectObi = DataAccessTool.GetObjectObis(theOutput.peripheralId);

                        int index = 0;

                        foreach (var obi in listTempObjectSCS)
                        {
                            List<Property> listTempProp = new List<Property>();

                            foreach (var tempProp in obi.listeProperties)
                            {
                                Property newProp = new Property();
                                newProp = tempProp;
                                newProp.objectObiId = colObjectObi[index].objectSCSId;
                                listTempProp.Add(newProp);
                            }
                            DataAccessTool.CreateBulkObjectObiProperty(listTempProp);
                            index++;
                        }

                        // This second read returns the objects together with the properties just
                        // created.
                        colObjectObi = DataAccessTool.GetObjectObis(theOutput.peripheralId);
                        int l = 0;
                        // Bounded by the number of rows read back, so theOutput.listObjectObi
                        // needs at least that many entries.
                        while (l < colObjectObi.Count)
                        {

                            ObjectSCS objectSCS = theOutput.listObjectObi[l];
                            objectSCS.objectSCSId = colObjectObi[l].objectSCSId;
                            theOutput.listObjectObi[l] = objectSCS;

                            // After the id is assigned at l, this lookup finds position l unless
                            // an earlier object has the same id.
                            int position = theOutput.listObjectObi.FindIndex(o => o.objectSCSId == colObjectObi[l].objectSCSId);
                            ObjectSCS objScsTemp = theOutput.listObjectObi[position];
                            objScsTemp.listeProperties = colObjectObi[l].listeProperties;
                            theOutput.listObjectObi[position] = objScsTemp;
                            l++;
                        }
                    }

                    // RemoveAt followed by Insert at i keeps the peripheral's position in the
                    // room.
                    MainWindow.listRoomController.room.peripherals.RemoveAt(i);
                    MainWindow.listRoomController.room.peripherals.Insert(i, theOutput);

                    UpdateSupervision();
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }
            }
            /// <summary>
            /// Builds the OBI objects for references without a dedicated builder, one per output of
            /// the window's peripheral, at the same position indice. The mode is Dimmer if the
            /// tab's type list offers the dimmer entry, Service if it offers the indicator entry,
            /// and otherwise the translated selected text. For the first two cases the choice
            /// depends on what the list offers, not on the selected text. Actuator and dimmer modes
            /// rebuild the properties, and any other mode reuses the stored object and properties.
            /// listItem and peripheral.listObjectObi need at least as many entries as there are
            /// outputs.
            /// </summary>
            private void UpdateObiOtherRef(Peripheral output, Peripheral theOutput, int i, List<UC_TabItemSettingPeripheral> listItem, out List<ObjectSCS> listTempObjectSCS)
            {
                listTempObjectSCS = new List<ObjectSCS>();
                try
                {
                    string mode = "";
                    int indice = 0;
                    string targetedPress = "";
                    string actualPress = "";
                    string queuedPress = "";
                    string mediumLongPress = "";
                    string longPress = "";
                    string shortPress = "";
                    // The press strings stay empty and are passed unchanged to the dimmer builder.
                    string doublePress = "";
                    foreach (var originalObject in peripheral.listOutput)
                    {
                        // objectTemp and listTempProperties are window fields that the actuator
                        // and dimmer builders work with. That is why a new object is created here
                        // for each output before the switch.
                        objectTemp = new ObjectSCS();
                        objectTemp.objectSCSId = peripheral.listObjectObi[indice].objectSCSId;
                        objectTemp.isActif = true;

                        if (listItem[indice].CB_Type.Items.Contains(MainWindow.translatorManager.translatorManagerVariables.dimmer))
                        {
                            mode = ModeOfUse.Dimmer.ToString("G");
                        }
                        else if (listItem[indice].CB_Type.Items.Contains(MainWindow.translatorManager.translatorManagerVariables.indicator))
                        {
                            mode = ModeOfUse.Service.ToString("G");
                        }
                        else
                        {
                            nameType = "";
                            MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[indice].CB_Type.Text, out nameType);
                            mode = nameType;
                        }

                        switch (mode)
                        {
                            case "Actuator":
                                UpdateObiActuatorRef(output, theOutput, i, indice, listItem, out listTempProperties);
                                break;
                            case "Dimmer":
                                UpdateObiDimmerRef(output, theOutput, i, indice, listItem, targetedPress, actualPress, queuedPress, mediumLongPress, longPress, shortPress, doublePress, out listTempProperties);
                                break;

                            default:
                                // The default branch replaces the new object with the stored one,
                                // so its id and properties are the existing ones.
                                objectTemp = peripheral.listObjectObi[indice];

                                listTempProperties = peripheral.listObjectObi[indice].listeProperties;

                                break;
                        }
                        objectTemp.listeProperties = listTempProperties;

                        // Objects without a name are skipped, so the result can hold fewer objects
                        // than there are outputs. After an exception the result keeps the objects
                        // added so far.
                        if (objectTemp.objectName != null)
                        {
                            listTempObjectSCS.Add(objectTemp);
                        }

                        indice++;
                    }
                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
                }
            }

            #endregion

        }
    }
