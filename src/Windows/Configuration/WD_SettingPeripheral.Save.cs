/*
 * Saves the settings edited in this peripheral window into the room's peripheral list and the
 * database. BT_Save_Click gathers the output tabs and checks their names, then takes either an
 * input path (updateInput, an optional luminosity object for sensors, a per-instance scenario
 * flag) or an output path (updateOutput, an indicator parameter, shutter property values, bulk
 * object and property updates). ActuToShutter repeats the output path for a peripheral chosen by
 * index. Both read and write MainWindow.listRoomController.room.peripherals, re-read the entry
 * after the update helpers, and refresh the room's steps only when every check passed.
 */
#region Using Directives
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
#endregion
namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Interaction logic for WD_SettingPeripheral.xaml
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        /// <summary>
        /// This function updates the outputs of the peripheral, the objects and properties of a shutter, saves them and refreshes the steps of the room.
        /// </summary>
        /// <param name="per">The actual peripheral</param>
        /// <param name="i">Index of the actual peripheral</param>
        public void ActuToShutter(Peripheral per, int i)
        {
            // Follows the output path of BT_Save_Click without the wait window, the indicator
            // parameter or closing the window. The index i selects the room entry that is re-read
            // and updated, while per is only handed to updateOutput.
            try
            {
                //List of outputs
                List<UC_TabItemSettingPeripheral> listUCOutput = new List<UC_TabItemSettingPeripheral>();

                //Peripheral actu
                Peripheral pertemp = per;

                // Turns false as soon as any tab has an empty name; that skips every save step and
                // the step refresh, and leaves the offending tab selected.
                bool AllCorrectNameOutput = true;

                // Each tab's content is cast to UC_TabItemSettingPeripheral; a tab holding
                // anything else throws InvalidCastException, which the catch at the end logs.
                foreach (TabItem tab in TC_ListOutputs.Items)
                {
                    UC_TabItemSettingPeripheral uc = (UC_TabItemSettingPeripheral)tab.Content;

                    #region Fill list
                    if (!string.IsNullOrEmpty(uc.TB_Name.Text))
                    {
                        listUCOutput.Add(uc);
                    }
                    else
                    {
                        AllCorrectNameOutput = false;
                        // If several tabs are empty, the last one in tab order stays selected,
                        // because each assignment replaces the one before.
                        TC_ListOutputs.SelectedItem = tab;
                    }
                    #endregion
                }

                if (AllCorrectNameOutput)
                {
                    // updateOutput fills this through its out parameter; its count decides whether
                    // the shutter values and the bulk updates run.
                    List<ObjectSCS> listObjectTemp = new List<ObjectSCS>();

                    //We check Outputs checkbox to see are checked shutters Output or not
                    updateOutput(pertemp, i, listUCOutput, out listObjectTemp);

                    //We test if there is shutter (003842/F411/2 - F411/4) or not
                    pertemp = MainWindow.listRoomController.room.peripherals[i];

                    // Re-reading the entry at index i picks up what updateOutput left in the room
                    // list, so the reference test and listOutput below see current data. Only
                    // references in this fixed set of strings take the per-output value step.
                    if (pertemp.reference == "003842 Shutter" || pertemp.reference == "F411/2 Shutter" ||
                       pertemp.reference == "003842" || pertemp.reference == "F411U2" || pertemp.reference == "003848" || pertemp.reference == "003844" ||
                       pertemp.reference == "F411/1N" || pertemp.reference == "F411U1" || pertemp.reference == "003847" || pertemp.reference == "F411/4" || pertemp.reference == "F411/4 Shutter" || pertemp.reference == "003844 Shutter" || pertemp.reference == "F411/2")
                    {
                        if (listObjectTemp.Count != 0)
                        {
                            // And then we change property value in function of checkbox is check and update object
                            for (int indexObject = 0; indexObject < pertemp.listOutput.Count; indexObject++)
                            {
                                // For each output n, property slot 0 of listObjectTemp[n] gets
                                // that output's instance number; outputs with instances "1" and
                                // "2" set object 0's first property to "1" and object 1's to "2".
                                // listObjectTemp needs at least listOutput.Count objects, each
                                // with a property, or the index throws into the catch.
                                Property propTemp = new Property();
                                propTemp = listObjectTemp[indexObject].listeProperties[0];
                                propTemp.value = pertemp.listOutput[indexObject].instance.numInstance;
                                listObjectTemp[indexObject].listeProperties[0] = propTemp;
                            }
                        }
                    }

                    if (listObjectTemp.Count != 0)
                    {
                        List<ObjectSCS> listObject = new List<ObjectSCS>();
                        List<Property> listProp = new List<Property>();
                        // The bulk update sends the objects stored on the room entry. It stamps
                        // each object with the peripheral id and each property with its owning
                        // object's objectSCSId, so the parent links are set before writing.
                        Peripheral tempPer = MainWindow.listRoomController.room.peripherals[i];

                        for (int indexListObject = 0; indexListObject < tempPer.listObjectObi.Count; indexListObject++)
                        {
                            ObjectSCS tempObj = tempPer.listObjectObi[indexListObject];
                            tempObj.peripheralId = pertemp.peripheralId;
                            listObject.Add(tempObj);

                            for (int indexListProp = 0; indexListProp < tempObj.listeProperties.Count; indexListProp++)
                            {
                                Property tempProp = tempObj.listeProperties[indexListProp];
                                tempProp.objectObiId = tempObj.objectSCSId;
                                listProp.Add(tempProp);
                            }
                        }

                        // Objects are written before their properties, with one bulk call for each
                        // list.
                        DataAccessTool.UpdateBulkObjectObi(listObject);
                        DataAccessTool.UpdateBulkObjectObiProperty(listProp);
                    }

                    //We update list object
                    if (listObjectTemp.Count != 0)
                    {
                        // An empty result leaves the peripheral's existing object list as it was.
                        pertemp.listObjectObi = listObjectTemp;
                    }
                }

                if (AllCorrectNameOutput)
                {
                    // validationConfig runs before peripheralSelected, and both run only when
                    // every output tab had a name.
                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with low priority and the general error code; database
                // writes made before it stay in place.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// This function is a Event for the Button Save Setting Peripheral
        /// It creates or updates Links between peripherals and instance with its scenario
        /// It updates and creates List of object and property, for all kind of peripheral
        /// </summary>
        private void BT_Save_Click(object sender, RoutedEventArgs e)
        {
            // Handles the save button. It collects the tabs, takes the input or output path, and
            // closes the window and refreshes the room steps only when AllCorrectNameOutput is
            // still true at the end. Any step that sets the flag to false keeps the window open
            // for correction.
            try
            {
                #region Recup Name and Peripheral
                List<UC_TabItemSettingPeripheral> listUCOutput = new List<UC_TabItemSettingPeripheral>();
                //Recup variable
                int index = Convert.ToInt32(this.Name.Replace(NAMEWINDOWSETTINGPERIPHERAL, ""));
                Peripheral per = MainWindow.listRoomController.room.peripherals[index];
                bool AllCorrectNameOutput = true;
                #endregion

                #region Wait window
                // The wait window stays open over the whole save and is closed once both paths
                // have finished.
                windowWait = new WD_WindowWaiting();
                windowWait.OpenWindow(per.info + MainWindow.translatorManager.translatorManagerTitle.labelTitleSetting, MainWindow.translatorManager.translatorManagerMessages.messageSavePeripheral);
                #endregion

                #region Create and Update if peripheral==input,shutter or StandAlone KSB or Switch

                foreach (TabItem tab in TC_ListOutputs.Items)
                {
                    UC_TabItemSettingPeripheral uc = (UC_TabItemSettingPeripheral)tab.Content;

                    #region Fill list
                    // When InputOrOutput has underlying value 0, every tab is kept, even one
                    // without a name. For any other value a name is required, as in ActuToShutter.
                    if ((int)per.InputOrOutput == 0)
                    {
                        //Create list Output with all instance
                        listUCOutput.Add(uc);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(uc.TB_Name.Text))
                        {
                            //Create list Output with all instance
                            listUCOutput.Add(uc);
                        }
                        else
                        {
                            AllCorrectNameOutput = false;
                            TC_ListOutputs.SelectedItem = tab;
                        }
                    }
                    #endregion
                }

                if (AllCorrectNameOutput)
                {
                    List<ObjectSCS> listTempObject = new List<ObjectSCS>();
                    // Value 0 or MECHANICAL media takes the input path; every other peripheral
                    // takes the output path in the else branch.
                    if ((int)per.InputOrOutput == 0 || per.media == MediaType.MECHANICAL)
                    {

                        // Update.Create input in BDD and in room controller
                        AllCorrectNameOutput = updateInput(per, index, listUCOutput, out listTempObject);

                        //GESTION OBJECT INPUT LUMINOSITY
                        if (per.type == PeripheralType.Sensor)
                        {
                            if (AllCorrectNameOutput)
                            {
                                // The checkbox is read from uc_setting, but the levels are read
                                // from the first collected tab's detector, so listUCOutput must
                                // hold at least one tab here.
                                if (uc_setting.UC_PropertyDetector.CK_Luminosity.IsChecked == true)
                                {
                                    //VERIF UC_PROPERY DETECTOR AlLCORRECT
                                    ValidationResult valid = listUCOutput[0].UC_PropertyDetector.validationErrorInfoMaxLevel.Validate(listUCOutput[0].UC_PropertyDetector.CB_MaxLevel.Text, new CultureInfo("en-US"));
                                    ValidationResult valid2 = listUCOutput[0].UC_PropertyDetector.validationErrorInfoMinLevel.Validate(listUCOutput[0].UC_PropertyDetector.CB_MinLevel.Text, new CultureInfo("en-US"));

                                    if (valid.IsValid && valid2.IsValid)
                                    {
                                        // Values above 65535 are clamped down to 65535, with no
                                        // lower clamp. Entering 70000 for both min and max gives
                                        // 65535 and 65535, which then fails the max-over-min
                                        // check.
                                        int tempIntMin = Convert.ToInt32(listUCOutput[0].UC_PropertyDetector.CB_MinLevel.Text);
                                        if (tempIntMin > 65535)
                                        {
                                            tempIntMin = 65535;
                                        }
                                        int tempIntMax = Convert.ToInt32(listUCOutput[0].UC_PropertyDetector.CB_MaxLevel.Text);
                                        if (tempIntMax > 65535)
                                        {
                                            tempIntMax = 65535;
                                        }

                                        // check Max supérieur à Min
                                        bool validate = true;
                                        // Max must be strictly greater than min: min 100 with max
                                        // 100 opens the warning message and blocks the save.
                                        if (tempIntMax <= tempIntMin)
                                        {
                                            validate = false;
                                            WD_Message cp = new WD_Message();
                                            cp.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                                            cp.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageMinMaxErrorLevelLuminosity;
                                            cp.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                                            cp.SetOnlyCloseProperty();
                                            cp.OpenWindow();
                                        }
                                        if (validate)
                                        {
                                            // With more than one object, index 1 is taken as the
                                            // existing luminosity object and updated in place.
                                            // Otherwise FilesObiRc builds a new one from the tab
                                            // and the two levels.
                                            if (per.listObjectObi.Count > 1)
                                            {
                                                #region Object luminosity

                                                //ADD OBJECT LUMONOSITY
                                                objectTemp = new ObjectSCS();
                                                // A fresh ObjectSCS reuses the stored object's id,
                                                // so the database row is updated rather than
                                                // duplicated.
                                                objectTemp.objectName = "OBJECT_INPUT_LUMINOSITY_SCS";
                                                objectTemp.isActif = true;
                                                objectTemp.objectSCSId = per.listObjectObi[1].objectSCSId;
                                                objectTemp.peripheralId = per.peripheralId;

                                                // An id above 0 updates the row only when the new
                                                // object differs from the entry at index 0. An id of
                                                // 0 creates a row and stores the returned id. A
                                                // negative id is neither updated nor created.
                                                if (objectTemp.objectSCSId > 0 && !objectTemp.Equals(per.listObjectObi[0]))
                                                {
                                                    DataAccessTool.UpdateObjectObi(objectTemp.objectSCSId, objectTemp.objectName, per.peripheralId, objectTemp.isActif);
                                                }
                                                else if (objectTemp.objectSCSId == 0)
                                                {
                                                    // getInstance is called with the object name before
                                                    // the row is created, as it is before the FilesObiRc
                                                    // path.
                                                    MainWindow.listRoomController.menu.projet.getInstance(objectTemp.objectName);
                                                    int id = DataAccessTool.CreateObjectObi(objectTemp.objectName, per.peripheralId, objectTemp.isActif);
                                                    objectTemp.objectSCSId = id;
                                                }

                                                //List property object
                                                listTempProperties = new List<Property>();

                                                foreach (Property propertyObject in per.listObjectObi[1].listeProperties)
                                                {
                                                    // Each stored property is copied into a new Property
                                                    // that keeps its id, so the write below can tell
                                                    // update from create.
                                                    Property property = new Property();
                                                    property.propertyId = propertyObject.propertyId;
                                                    // Properties not flagged isUpdate keep their stored
                                                    // value. Flagged ones take the new max or min level
                                                    // by name, and any other flagged name is left at
                                                    // Property's default value.
                                                    if (!propertyObject.isUpdate)
                                                    {
                                                        property.isUpdate = false;
                                                        property.name = propertyObject.name;
                                                        property.value = propertyObject.value;
                                                    }
                                                    else
                                                    {
                                                        property.isUpdate = true;
                                                        property.name = propertyObject.name;
                                                        switch (propertyObject.name)
                                                        {
                                                            case "PROP_SCS_LUMINOSITY_MAX_LEVEL": property.value = tempIntMax.ToString(); break;
                                                            case "PROP_SCS_LUMINOSITY_MIN_LEVEL": property.value = tempIntMin.ToString(); break;
                                                        }
                                                    }

                                                    // Writes use the same rule as the object: update
                                                    // when the id is above 0 and the copy differs,
                                                    // create and store the new id when the id is 0.
                                                    if (property.propertyId > 0 && !property.Equals(propertyObject))
                                                    {
                                                        DataAccessTool.UpdateObjectObiProperty(property.propertyId, property.name, property.value, objectTemp.objectSCSId, property.isUpdate);
                                                    }
                                                    else if (property.propertyId == 0)
                                                    {
                                                        int idp = DataAccessTool.CreateObjectObiProperty(property.name, property.value, objectTemp.objectSCSId, property.isUpdate);
                                                        property.propertyId = idp;
                                                    }
                                                    listTempProperties.Add(property);
                                                }

                                                //retour object
                                                objectTemp.listeProperties = listTempProperties;
                                                // The luminosity object is appended to whatever
                                                // updateInput returned, and the combined list
                                                // becomes the sensor's object list below.
                                                listTempObject.Add(objectTemp);
                                                //FIN LUMINOSITY
                                                #endregion
                                            }
                                            else
                                            {
                                                FilesObiRc fileObi = new FilesObiRc();
                                                MainWindow.listRoomController.menu.projet.getInstance("OBJECT_INPUT_LUMINOSITY_SCS");
                                                listTempObject = fileObi.BuildingObjectObiLuminosity(per, index, listUCOutput, tempIntMax, tempIntMin, listTempObject);
                                            }
                                        }
                                        else
                                        {
                                            // A rejected range keeps the current objects and holds
                                            // the window open.
                                            listTempObject = per.listObjectObi;
                                            AllCorrectNameOutput = false;
                                        }

                                        //UPDATE LIST OF THIS SENSOR
                                        per.listObjectObi = listTempObject;
                                        // The changed peripheral is stored back at its index so
                                        // the room list reflects the new object list.
                                        MainWindow.listRoomController.room.peripherals[index] = per;
                                    }
                                    else
                                    {
                                        // Invalid level text blocks the save the same way an empty
                                        // name does.
                                        AllCorrectNameOutput = false;
                                    }
                                }
                                else //checkbox not checked
                                {
                                    // Unchecking removes the object at index 1: its row, the
                                    // luminosity instances and then all of its property rows by
                                    // id. Scenarios are checked afterwards, and per is re-read
                                    // from the room so later steps use the entry as it stands
                                    // after that call.
                                    if (per.listObjectObi.Count > 1)
                                    {
                                        DataAccessTool.DeleteObjectObi(per.listObjectObi[1].objectSCSId);
                                        MainWindow.listRoomController.menu.projet.ReleaseListInstanceLuminosity();
                                        List<int> propertyToDelete = new List<int>();
                                        foreach (Property prop in per.listObjectObi[1].listeProperties)
                                        {
                                            propertyToDelete.Add(prop.propertyId);
                                        }

                                        DataAccessTool.DeleteBulkObjectObiProperties(propertyToDelete);
                                        CheckIfScenarioWithSensorLuminosity(per);
                                        per = MainWindow.listRoomController.room.peripherals[index];
                                        MainWindow.listRoomController.room.peripherals[index] = per;
                                    }
                                }
                            }
                        }

                        if (per.type == PeripheralType.Command || per.type == PeripheralType.Sensor)
                        {
                            // Each input instance is matched to the tab whose Tag parses to the
                            // same index. A Tag that is not an integer string throws into the
                            // catch, and an instance with no tab is skipped.
                            for(int indexInstance = 0; indexInstance < per.listinput.Count;indexInstance++)
                            {
                                IEnumerable<UC_TabItemSettingPeripheral> ucTempTabItems = listUCOutput.Where(l => int.Parse(l.Tag.ToString()) == indexInstance);
                                if(ucTempTabItems.Any())
                                {
                                    UC_TabItemSettingPeripheral ucTempTabItem = ucTempTabItems.First();

                                    if(ucTempTabItem.UC_SettingPropertySCSUsedInScenario != null) //ce n'est pas un sensor donc il a pas besoin de cette propriété c'est normal s'il est null //on reconnait le sensor à l'aide de UC_PropertyDetector qui n'existe que chez eux
                                    {
                                        // IsChecked is nullable; a null state leaves the
                                        // instance's scenario flag unchanged.
                                        bool? choice = ucTempTabItem.UC_SettingPropertySCSUsedInScenario.RB_NormallyYes.IsChecked;
                                        if(choice.HasValue)
                                        {
                                            // The flag is written to the instance, the instance
                                            // goes back into the list, the peripheral goes back
                                            // into the room, and the value is then persisted by
                                            // peripheral id and the instance number parsed as an
                                            // integer.
                                            Peripheral tempperipheral = per;
                                            Instance tempinstance = tempperipheral.listinput[indexInstance];
                                            tempinstance.IsInScenario = choice.Value;
                                            tempperipheral.listinput[indexInstance] = tempinstance;
                                            MainWindow.listRoomController.room.peripherals[index] = tempperipheral;
                                            DataAccessTool.UpdateInputInstanceSCS(per.peripheralId, int.Parse(per.listinput[indexInstance].numInstance), choice.Value);
                                            // Clearing the flag makes the window check links to
                                            // this instance through
                                            // VerifIfHaveLinkWithThisProduct, using the
                                            // peripheral's indexPeripheral rather than the window
                                            // index.
                                            if(!choice.Value)
                                            {
                                                VerifIfHaveLinkWithThisProduct(tempperipheral.indexPeripheral, indexInstance);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        //Update Output link and object link
                        updateOutput(per, index, listUCOutput, out listTempObject);

                        //Update Command Case for STANDALONE KSB
                        if (per.type.IsIndicator())
                        {
                            // For indicator types, parameter index 10 receives the backlight
                            // slider value as text in a one-item bulk update.
                            ParameterSetting paraSet = new ParameterSetting();
                            paraSet.peripheralId = per.peripheralId;
                            paraSet.parameterIndex = 10;
                            paraSet.parameterValue = uc_setting.SliderBackLightIntensity.Value.ToString();
                            DataAccessTool.UpdateBulkParameterSettings(new List<ParameterSetting> { paraSet });
                        }
                        
                        //We test if there is shutter (003842/F411/2 - F411/4) or not
                        per = MainWindow.listRoomController.room.peripherals[index];
                     
                        if (per.reference == "003842 Shutter" || per.reference == "F411/2 Shutter" ||
                         per.reference == "003842" || per.reference == "F411U2" || per.reference == "003848" || per.reference == "003844" ||
                         per.reference == "F411/1N" || per.reference == "F411U1" || per.reference == "003847" || per.reference == "F411/4" || per.reference == "F411/4 Shutter" || per.reference == "003844 Shutter" || per.reference == "F411/2")
                        {
                            if (listTempObject.Count != 0)
                            {
                                // And then we change property value in function of checkbox is check and update object
                                for (int indexObject = 0; indexObject < per.listOutput.Count; indexObject++)
                                {
                                    // Same per-output step as in ActuToShutter: slot 0 of object n
                                    // receives output n's instance number, and listTempObject must
                                    // be at least as long as listOutput.
                                    Property propTemp = new Property();
                                    propTemp = listTempObject[indexObject].listeProperties[0];
                                    propTemp.value = per.listOutput[indexObject].instance.numInstance;
                                    listTempObject[indexObject].listeProperties[0] = propTemp;
                                }
                            }
                        }

                        if (listTempObject.Count != 0)
                        {
                            List<ObjectSCS> listObject = new List<ObjectSCS>();
                            List<Property> listProp = new List<Property>();
                            // The objects stored on the room entry are sent, each stamped with the
                            // peripheral id, and each property gets its object's id before the
                            // bulk writes.
                            Peripheral tempPer = MainWindow.listRoomController.room.peripherals[index];

                            for (int indexListObject = 0; indexListObject < tempPer.listObjectObi.Count; indexListObject++)
                            {
                                ObjectSCS tempObj = tempPer.listObjectObi[indexListObject];
                                tempObj.peripheralId = per.peripheralId;
                                listObject.Add(tempObj);

                                for (int indexListProp = 0; indexListProp < tempObj.listeProperties.Count; indexListProp++)
                                {
                                    Property tempProp = tempObj.listeProperties[indexListProp];
                                    tempProp.objectObiId = tempObj.objectSCSId;
                                    listProp.Add(tempProp);
                                }
                            }

                            DataAccessTool.UpdateBulkObjectObi(listObject);
                            DataAccessTool.UpdateBulkObjectObiProperty(listProp);
                        }
                    }

                    //We update list object
                    if (listTempObject.Count != 0)
                    {
                        // This runs after both paths. An empty list keeps the peripheral's current
                        // objects, so an empty out value never clears them.
                        per.listObjectObi = listTempObject;
                    }

                    // After a valid input-side save, every input instance of the peripheral at
                    // index 0 of the room list is written with its name and occupied flag through
                    // UpdateInputInstanceInRoomController.
                    if ((int)per.InputOrOutput == 0 || per.media == MediaType.MECHANICAL)
                    {
                        if (AllCorrectNameOutput)
                        {
                            //We update the input instance in the peripheral controller
                            for (int indexInstance = 0; indexInstance < MainWindow.listRoomController.room.peripherals[0].listinput.Count; indexInstance++)
                            {
                                var instance = MainWindow.listRoomController.room.peripherals[0].listinput[indexInstance];
                                DataAccessTool.UpdateInputInstanceInRoomController(MainWindow.listRoomController.room.peripherals[0].peripheralId, instance.name, instance.isOccupied);
                            }
                        }
                    }
                }

                // The wait window closes on both outcomes, before the check that decides whether
                // this window closes.
                windowWait.Close();

                if (AllCorrectNameOutput)
                {
                    // The window closes first, then validationConfig and peripheralSelected
                    // refresh the room's steps in that order. On failure none of these run and the
                    // window stays open.
                    this.CloseWindow();

                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions from any step are logged with low priority and the general error
                // code; database writes made before the failure are kept.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
