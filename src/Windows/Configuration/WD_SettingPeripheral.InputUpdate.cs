/*
 * Saves one peripheral's settings tab into the room model and the database. For a mechanical
 * peripheral it first checks the chosen bus input positions against each other and against the
 * occupied flags in the input table held by peripherals[0]. It then updates scenario flags and
 * AUXINPUT outputs slot by slot, and frees the positions held before. Next it rebuilds the
 * peripheral's first object and its properties from the tab controls, with the branch picked by
 * the object's name. Last, when the position count is unchanged, it replaces the stored position
 * records, renames linked AUXINPUT outputs and marks the new positions in the bus input table. The
 * class fields peripheral, objectTemp, listTempProperties, uc_setting and windowWait are read or
 * overwritten along the way.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_SettingPeripheral
    {
        /// <summary>
        /// Saves the controller-input positions of the peripheral at index i for the room, then its
        /// detector, key-card, luminosity or temperature-probe object and its properties. The
        /// return value is true only when no conflict or validation failure was found.
        /// listTempObjectSCS carries back the object list that now stands for the peripheral. Any
        /// exception is logged with low priority and the method returns false, but database writes
        /// made before the throw are not rolled back.
        /// </summary>
        public bool updateInput(AProject.Peripheral input, int i, List<UC_TabItemSettingPeripheral> listItem
            , out List<AProject.ObjectSCS> listTempObjectSCS)
        {
            // isOk is the value returned. isOkToSave only gates the position loop, so a
            // same-position conflict skips every position write while the object and property
            // saving further down still runs.
            bool isOk = true;
            bool isOkToSave = true;
            // Starts empty. Each object branch below either appends the rebuilt object to it or
            // replaces it with the stored list or a copy of that list.
            listTempObjectSCS = new List<ObjectSCS>();
            try
            {
                // Collects one bus instance per accepted slot, in tab order. It stays empty when
                // any slot is refused, when the two tabs conflict or when the media is not
                // mechanical. An empty list turns off both the freeing of old positions and the
                // whole position rewrite at the end.
                List < Instance > newListPositionInRc = new List<Instance>();
                // listInRc is the bus peripheral's list object itself, so the RemoveAt and Insert
                // calls on it further down change the room model directly.
                List<AProject.Instance> listInRc = MainWindow.listRoomController.room.peripherals[0].listinput; // recuperer la liste complète des listes input stocker dans la rc
                // Captured before anything runs. Later steps treat it as the positions the
                // peripheral held before this save, and the final loops delete database rows by
                // its instance ids.
                List<AProject.Instance> oldListPosInRc = peripheral.listPositionInRc; // recuperer old list position in Rc;
                // Id of the peripheral at index i, used as the owner id for every object and
                // position record created or updated below.
                int idProductSCS = MainWindow.listRoomController.room.peripherals[i].peripheralId;
                string numberOuput = "";
                // Only a mechanical peripheral takes bus input positions. For any other media the
                // position part is skipped and newListPositionInRc stays empty.
                if (input.media == MediaType.MECHANICAL)
                {
                    #region verification conflit between the two position
                    // With two tabs, each must point at a different bus input. The Text of the two
                    // combo boxes is compared, and equal texts reject the whole position change
                    // and put both boxes back to the positions stored in input.
                    if (listItem.Count > 1)
                    {
                        if (listItem[0].CB_Type.Text == listItem[1].CB_Type.Text)
                        {
                            WD_Message messageWindow = new WD_Message
                            {
                                LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                                TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageInstanceOccupied, Margin = new Thickness(-22, 5, 10, 10) }
                            };

                            messageWindow.SetOnlyCloseProperty();
                            MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = false;
                            messageWindow.OpenWindow();

                            isOk = false;
                            isOkToSave = false;
                            // Both SelectedItem and Text are set back to the stored names, because
                            // every check in this method compares the combo box Text.
                            listItem[0].CB_Type.SelectedItem = input.listPositionInRc[0].name;
                            listItem[1].CB_Type.SelectedItem = input.listPositionInRc[1].name;
                            listItem[0].CB_Type.Text = input.listPositionInRc[0].name;
                            listItem[1].CB_Type.Text = input.listPositionInRc[1].name;
                        }
                    }
                    #endregion

                    #region verification array position
                    if (isOkToSave)
                    {
                        // A slot is written only when no slot's selection is refused, so a
                        // refused second position leaves the accepted first one unwritten too.
                        bool isOneRefused = listItem.Exists(item => listInRc.Find(ins => ins.name == item.CB_Type.Text).isOccupied && input.listPositionInRc.Find(positionInRc => positionInRc.name == item.CB_Type.Text).name == null);
                        // One pass per tab; slot cpt matches index cpt in the peripheral's
                        // listinput and listPositionInRc.
                        for (int cpt = 0; cpt < listItem.Count; cpt++)
                        {
                            numberOuput = listItem[cpt].CB_Type.Text;
                            // The selection is resolved by name in the bus input table. Instance is
                            // a struct, so a name not in the table gives a default value, not null.
                            AProject.Instance theInstanceSelect = listInRc.Find(ins => ins.name == numberOuput); // recuperer une instance dans le tableau de tout les input
                            AProject.Instance isExist = input.listPositionInRc.Find(positionInRc => positionInRc.name == theInstanceSelect.name); // verifer si l'instance selectionné existe deja dans la liste position in rc

                            // instance still use 
                            if (theInstanceSelect.isOccupied && isExist.name == null)
                            {
                                WD_Message messageWindow = new WD_Message
                                {
                                    LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                                    TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageInstanceOccupied, Margin = new Thickness(-22, 5, 10, 10) }
                                };

                                messageWindow.SetOnlyCloseProperty();
                                MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = false;
                                messageWindow.OpenWindow();
                                isOk = false;

                                // When slot 0 is refused the loop stops here, so slot 1 is checked
                                // on the spot and reset as well if it is also refused. When only
                                // slot 1 is refused, only slot 1 is reset in the branch below.
                                if (cpt == 0)
                                {
                                    listItem[0].CB_Type.SelectedItem = input.listPositionInRc[0].name;
                                    listItem[0].CB_Type.Text = input.listPositionInRc[0].name;

                                    if (listItem.Count == 2)
                                    {
                                        numberOuput = listItem[1].CB_Type.Text;
                                        theInstanceSelect = listInRc.Find(ins => ins.name == numberOuput); // recuperer une instance dans le tableau de tout les input
                                        isExist = input.listPositionInRc.Find(positionInRc => positionInRc.name == theInstanceSelect.name); // verifer si l'instance selectionné existe deja dans la liste position in rc

                                        // instance still use 
                                        if (theInstanceSelect.isOccupied && isExist.name == null)
                                        {
                                            listItem[1].CB_Type.SelectedItem = input.listPositionInRc[1].name;
                                            listItem[1].CB_Type.Text = input.listPositionInRc[1].name;
                                        }
                                    }
                                }
                                else if (listItem.Count == 2 && cpt == 1)
                                {
                                    listItem[1].CB_Type.SelectedItem = input.listPositionInRc[1].name;
                                    listItem[1].CB_Type.Text = input.listPositionInRc[1].name;
                                }
                                // Leaving the loop adds nothing to newListPositionInRc, and
                                // isOneRefused has already kept any earlier slot from being
                                // written.
                                break;
                            }
                            else if (!isOneRefused)
                            {
                                #region Modification of object in input of the peripheral sub and the peripheral bus
                                AProject.Instance instanceToStock = new AProject.Instance(); ;
                                AProject.Peripheral peripheralObjectToEdit = MainWindow.listRoomController.room.peripherals[i];
                                AProject.Peripheral peripheralBus = MainWindow.listRoomController.room.peripherals[0];
                                // instanceToEdit is a copy of the peripheral's own input at this
                                // slot. Its IsInScenario change reaches the model only through the
                                // assignments back into listinput and into peripherals[i].
                                AProject.Instance instanceToEdit = peripheralObjectToEdit.listinput[cpt];

                                // instanceToStock is a copy of theInstanceSelect (Instance is a
                                // struct). The bus input table takes it only in the update loop
                                // at the end.
                                instanceToStock = theInstanceSelect;
                                instanceToStock.name = numberOuput;
                                instanceToStock.isOccupied = true;

                                // res is compared with 0 and 1 only. A 0 with scenario use on
                                // creates an AUXINPUT output through
                                // InitialiseOutPutPeripheralAUXINPUT, and a 1 with it off deletes
                                // one; any other value does neither. The lookup key is the slot's
                                // position name stored before this save, not the new selection.
                                int res = DataAccessTool.ExistOutputInstance(peripheralBus.peripheralId, peripheralObjectToEdit.listPositionInRc[cpt].name);


                                // IsChecked is a nullable bool, so == true treats an unset radio
                                // button the same as an unchecked one.
                                if (listItem[cpt].UC_SettingPropertyMecanicalScenario.RB_NormallyYes.IsChecked == true)
                                {
                                    instanceToEdit.IsInScenario = true;

                                    if (res == 0)
                                        InitialiseOutPutPeripheralAUXINPUT(peripheralObjectToEdit, instanceToStock, peripheralBus.peripheralId);

                                    // numInstance is a string, and int.Parse throws on a
                                    // non-numeric value, which ends in the catch after the earlier
                                    // writes are already made. The flag is set once by instance
                                    // number here and again by the peripheral's own input name on
                                    // the next line.
                                    DataAccessTool.UpdateInputInstanceIsInScenarioGi(peripheralObjectToEdit.peripheralId, int.Parse(instanceToStock.numInstance), true);
                                    DataAccessTool.UpdateInputInstanceIsInScenarioName(peripheralObjectToEdit.peripheralId, peripheralObjectToEdit.listinput[cpt].name, true);
                                    // Setting the flag on instanceToStock as well makes the bus
                                    // input entry written at the end carry scenario use.
                                    instanceToStock.IsInScenario = true;
                                    peripheralObjectToEdit.listinput[cpt] = instanceToEdit;
                                    MainWindow.listRoomController.room.peripherals[i] = peripheralObjectToEdit;
                                }
                                else
                                {
                                    // When scenario use is turned off, the existing AUXINPUT
                                    // output is deleted from the database. The matching output is
                                    // also removed from the bus output list, where it is found by
                                    // mode and by the slot's position name, as in the database.
                                    if (res == 1)
                                    {
                                        // delete output
                                        DataAccessTool.DeleteOutputInstancesAuxInPut(peripheralBus.peripheralId, peripheralObjectToEdit.listPositionInRc[cpt].name);
                                        // Index tracks the foreach position so the matching output
                                        // can be removed by index. peripheralBus.listOutput is the
                                        // same list being enumerated, so the break right after
                                        // RemoveAt is needed: a foreach that goes on after its
                                        // list changes throws InvalidOperationException.
                                        int Index = 0;

                                        // delte from list Output
                                        foreach (AProject.Output output in MainWindow.listRoomController.room.peripherals[0].listOutput)
                                        {
                                            if (output.choiceOfModeOfUse == "AUXINPUT" && output.number == peripheralObjectToEdit.listPositionInRc[cpt].name)
                                            {
                                                peripheralBus.listOutput.RemoveAt(Index);
                                                break;
                                            }
                                            Index++;
                                        }
                                        // The bus input row is rewritten with scenario use false
                                        // but with the occupied flag true taken from
                                        // instanceToStock.
                                        DataAccessTool.UpdateInputInstance(instanceToStock.instanceId, instanceToStock.name, MainWindow.listRoomController.room.peripherals[0].peripheralId,
                                        instanceToStock.isOccupied, instanceToStock.numInstance, instanceToStock.isOccupiedShort, instanceToStock.isOccupiedLong, instanceToStock.isOccupiedRelease,
                                        instanceToStock.isOccupiedToggle1, instanceToStock.isOccupiedToggle2, false);

                                    }

                                    // These two calls run whether or not an output existed. They
                                    // clear scenario use by instance number and by the
                                    // peripheral's input name.
                                    DataAccessTool.UpdateInputInstanceIsInScenarioGi(peripheralObjectToEdit.peripheralId, int.Parse(instanceToStock.numInstance), false);
                                    DataAccessTool.UpdateInputInstanceIsInScenarioName(peripheralObjectToEdit.peripheralId, peripheralObjectToEdit.listinput[cpt].name, false);

                                    // The old flag must be read before instanceToEdit is written
                                    // back below, because that write clears it.
                                    bool oldValue = false;
                                    if (peripheralObjectToEdit.listinput[cpt].IsInScenario)
                                        oldValue = true;

                                    instanceToEdit.IsInScenario = false;
                                    instanceToStock.IsInScenario = false;
                                    peripheralObjectToEdit.listinput[cpt] = instanceToEdit;
                                    MainWindow.listRoomController.room.peripherals[i] = peripheralObjectToEdit;

                                    // Links are checked only on a change from true to false. A
                                    // slot that was already out of scenario use skips
                                    // VerifIfHaveLinkWithThisProduct.
                                    if (oldValue)
                                    {
                                        VerifIfHaveLinkWithThisProduct(peripheralObjectToEdit.indexPeripheral, cpt);

                                    }
                                }
                                // Added on both scenario branches, so each accepted slot yields
                                // one entry whose name is the combo box text and whose occupied
                                // flag is true.
                                newListPositionInRc.Add(instanceToStock);

                                // UpdatePolarity gets the bus instance number resolved from the
                                // new selection, not the stored one.
                                UpdatePolarity(cpt, theInstanceSelect.numInstance, listItem);
                                #endregion


                            }




                        }
                    }

                    // Frees the positions held before only when something was accepted and the
                    // slot count did not change. This runs before the new positions are marked at
                    // the end, so a position kept across the save is first freed and then occupied
                    // again.
                    if (peripheral.listPositionInRc.Count != 0 && newListPositionInRc.Count != 0)
                    {
                        if (peripheral.listPositionInRc.Count == newListPositionInRc.Count)
                        {
                            foreach (var item in peripheral.listPositionInRc)
                            {
                                // Every old position name must be in the bus table. FindIndex
                                // returns -1 otherwise, and listInRc[-1] throws, which ends in the
                                // catch.
                                int index = listInRc.FindIndex(ins => ins.name == item.name);
                                // The fresh Instance keeps only the id, the name and the instance
                                // number. The short, long, release, toggle and scenario flags take
                                // their default values and are written that way to the database.
                                Instance instanceToReset = new Instance();
                                instanceToReset.instanceId = listInRc[index].instanceId;
                                instanceToReset.name = item.name;
                                instanceToReset.numInstance = item.numInstance;
                                instanceToReset.isOccupied = false;
                                DataAccessTool.UpdateInputInstance(instanceToReset.instanceId, instanceToReset.name, MainWindow.listRoomController.room.peripherals[0].peripheralId,
                                        instanceToReset.isOccupied, instanceToReset.numInstance, instanceToReset.isOccupiedShort, instanceToReset.isOccupiedLong, instanceToReset.isOccupiedRelease, instanceToReset.isOccupiedToggle1, instanceToReset.isOccupiedToggle2, instanceToReset.IsInScenario);

                                // Replacing at the same index keeps the table order, and because
                                // listInRc is the bus list itself, the room model changes too.
                                listInRc.RemoveAt(index);
                                listInRc.Insert(index, instanceToReset);
                            }
                        }
                    }


                    #endregion
                }




                #region modification properties of object input of the product
                // Only the first entry of listObjectObi is looked at, and its objectName picks
                // which tab control supplies the values. With an empty list this section is
                // skipped, and the position rewrite later stores the still-empty listTempObjectSCS
                // as pp.listObjectObi.
                if (peripheral.listObjectObi.Count != 0)
                {
                    if (peripheral.listObjectObi[0].objectName == "OBJECT_INPUT_DETECTION_SCS")
                    {
                        ComboBoxItem comboBoxItem;
                        // Each hour, minute and second field of the two time controls is checked
                        // by its own validation rule with en-US culture. The values are parsed
                        // only when all six pass.
                        ValidationResult timeDelay_result_hour = listItem[0].UC_PropertyDetector.UC_TimeDelay.validationErrorHour.Validate(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Hour.Text, new CultureInfo("en-US"));
                        ValidationResult timeDelay_result_min = listItem[0].UC_PropertyDetector.UC_TimeDelay.validationErrorMinutes.Validate(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Minutes.Text, new CultureInfo("en-US"));
                        ValidationResult timeDelay_result_sec = listItem[0].UC_PropertyDetector.UC_TimeDelay.validationErrorSecondes.Validate(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Secondes.Text, new CultureInfo("en-US"));
                        ValidationResult timeBetween_result_hour = listItem[0].UC_PropertyDetector.UC_TimeBetween.validationErrorHour.Validate(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Hour.Text, new CultureInfo("en-US"));
                        ValidationResult timeBetween_result_min = listItem[0].UC_PropertyDetector.UC_TimeBetween.validationErrorMinutes.Validate(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Minutes.Text, new CultureInfo("en-US"));
                        ValidationResult timeBetween_result_sec = listItem[0].UC_PropertyDetector.UC_TimeBetween.validationErrorSecondes.Validate(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Secondes.Text, new CultureInfo("en-US"));
                        bool levelCheked = true;
                        // The luminosity checkbox is read from uc_setting, while the level fields
                        // come from listItem[0]. The max and min level texts must pass validation
                        // only when that box is checked.
                        if (uc_setting.UC_PropertyDetector.CK_Luminosity.IsChecked == true)
                        {
                            ValidationResult maxLevel_result = listItem[0].UC_PropertyDetector.validationErrorInfoMaxLevel.Validate(listItem[0].UC_PropertyDetector.CB_MaxLevel.Text, new CultureInfo("en-US"));
                            ValidationResult minLevel_result = listItem[0].UC_PropertyDetector.validationErrorInfoMinLevel.Validate(listItem[0].UC_PropertyDetector.CB_MinLevel.Text, new CultureInfo("en-US"));

                            if (!maxLevel_result.IsValid || !minLevel_result.IsValid)
                            {
                                levelCheked = false;
                            }
                        }

                        if (levelCheked && timeDelay_result_hour.IsValid && timeDelay_result_min.IsValid && timeDelay_result_sec.IsValid && timeBetween_result_hour.IsValid
                            && timeBetween_result_min.IsValid && timeBetween_result_sec.IsValid)
                        {
                            // An empty field counts as 0. Any other text goes through
                            // Convert.ToInt32, which throws on non-integer text and ends in the
                            // catch.
                            int hour = 0, min = 0, sec = 0;
                            #region Chaange formate time, pass from hour minute second to second
                            if (listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Hour.Text != "")
                            {
                                hour = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Hour.Text);
                            }
                            if (listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Minutes.Text != "")
                            {
                                min = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Minutes.Text);

                            }
                            if (listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Secondes.Text != "")
                            {
                                sec = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeDelay.TB_Secondes.Text);

                            }
                            int second_timeDelay = Time.ConvertHourMinuteSecondToSecond(hour, min, sec);

                            // The total from Time.ConvertHourMinuteSecondToSecond is capped at
                            // 65535, and a total of 0 becomes 1. Example: a computed 70000 is
                            // stored as 65535.
                            if (second_timeDelay > 65535)
                            {
                                second_timeDelay = 65535;
                            }
                            else if (second_timeDelay == 0)
                            {
                                second_timeDelay = 1;
                            }

                            hour = 0; min = 0; sec = 0;
                            if (listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Hour.Text != "")
                            {
                                hour = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Hour.Text);
                            }
                            if (listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Minutes.Text != "")
                            {
                                min = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Minutes.Text);

                            }
                            if (listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Secondes.Text != "")
                            {
                                sec = Convert.ToInt32(listItem[0].UC_PropertyDetector.UC_TimeBetween.TB_Secondes.Text);

                            }
                            int second_timeBetween = Time.ConvertHourMinuteSecondToSecond(hour, min, sec);

                            // Unlike the delay, the time-between total is only capped, so a total
                            // of 0 is kept.
                            if (second_timeBetween > 65535)
                            {
                                second_timeBetween = 65535;
                            }
                            #endregion

                            // objectTemp is a class field, replaced here by a new object that
                            // keeps the stored object id. When that id is above 0 and Equals
                            // reports a difference from the stored object, the row is updated.
                            // When the id is 0 a row is created and its new id kept, and any other
                            // id writes nothing.
                            objectTemp = new ObjectSCS();
                            objectTemp.objectName = "OBJECT_INPUT_DETECTION_SCS";
                            objectTemp.isActif = true;
                            objectTemp.objectSCSId = peripheral.listObjectObi[0].objectSCSId;
                            objectTemp.peripheralId = peripheral.peripheralId;
                            if (objectTemp.objectSCSId > 0 && !objectTemp.Equals(peripheral.listObjectObi[0]))
                            {
                                DataAccessTool.UpdateObjectObi(objectTemp.objectSCSId, objectTemp.objectName, idProductSCS, objectTemp.isActif);
                            }
                            else if (objectTemp.objectSCSId == 0)
                            {
                                int id = DataAccessTool.CreateObjectObi(objectTemp.objectName, idProductSCS, objectTemp.isActif);
                                objectTemp.objectSCSId = id;
                            }

                            listTempProperties = new List<Property>();
                            // Each stored property is rebuilt. One with isUpdate false keeps its
                            // stored name and value. One with isUpdate true takes its value from
                            // the control named in the switch, and a name with no case keeps the
                            // value of a new Property. The same id rule as for the object then
                            // updates, creates or skips the row.
                            foreach (var item in peripheral.listObjectObi[0].listeProperties)
                            {
                                Property prop = new AProject.Property();
                                prop.propertyId = item.propertyId;
                                if (!item.isUpdate)
                                {
                                    prop.isUpdate = false;
                                    prop.name = item.name;
                                    prop.value = item.value;
                                }
                                else
                                {
                                    prop.isUpdate = true;
                                    prop.name = item.name;

                                    switch (item.name)
                                    {
                                        case "PROP_SCS_DETECTION_TIME_DELAY":

                                            prop.value = second_timeDelay.ToString();

                                            break;
                                        case "PROP_SCS_DETECTION_TIME_BETWEEN":

                                            prop.value = second_timeBetween.ToString();
                                            break;
                                        case "PROP_SCS_DETECTION_HEAD1_SENSITIVITY":
                                            // The stored value is the Tag of the selected
                                            // ComboBoxItem. With no selection the cast gives null
                                            // and reading Tag throws, which ends in the catch.
                                            comboBoxItem = (ComboBoxItem)listItem[0].UC_PropertyDetector.CB_Head1Sensitivity.SelectedItem;
                                            prop.value = comboBoxItem.Tag.ToString();
                                            break;
                                        case "PROP_SCS_DETECTION_HEAD2_SENSITIVITY":
                                            comboBoxItem = (ComboBoxItem)listItem[0].UC_PropertyDetector.CB_Head2Sensitivity.SelectedItem;
                                            prop.value = comboBoxItem.Tag.ToString();
                                            break;
                                        case "PROP_SCS_DETECTION_SCHEME":
                                            comboBoxItem = (ComboBoxItem)listItem[0].UC_PropertyDetector.CB_Scheme.SelectedItem;
                                            prop.value = comboBoxItem.Tag.ToString();
                                            break;



                                        default:
                                            break;
                                    }



                                }
                                if (prop.propertyId > 0 && !prop.Equals(item))
                                {
                                    DataAccessTool.UpdateObjectObiProperty(prop.propertyId, prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                }
                                else if (prop.propertyId == 0)
                                {
                                    int id = DataAccessTool.CreateObjectObiProperty(prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                    prop.propertyId = id;

                                }
                                listTempProperties.Add(prop);
                            }

                            objectTemp.listeProperties = listTempProperties;
                            listTempObjectSCS.Add(objectTemp);
                        }
                        else
                        {
                            // On a failed validation the stored object list itself is handed back,
                            // so the assignment to peripheral.listObjectObi below leaves it as it
                            // was. windowWait is closed on this path and on no other in the
                            // method.
                            listTempObjectSCS = peripheral.listObjectObi;
                            windowWait.Close();
                            isOk = false;
                        }

                    }
                    else if (peripheral.listObjectObi[0].objectName == "OBJECT_KEYCARD_SCS")
                    {
                        // Same six-field check as for the detector, applied to the insert and
                        // remove time controls; no level fields apply here.
                        ValidationResult insertTime_result_hour = listItem[0].UC_PropertyKeyCard.UC_InsertTime.validationErrorHour.Validate(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Hour.Text, new CultureInfo("en-US"));
                        ValidationResult insertTime_result_min = listItem[0].UC_PropertyKeyCard.UC_InsertTime.validationErrorMinutes.Validate(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Minutes.Text, new CultureInfo("en-US"));
                        ValidationResult insertTime_result_sec = listItem[0].UC_PropertyKeyCard.UC_InsertTime.validationErrorSecondes.Validate(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Secondes.Text, new CultureInfo("en-US"));
                        ValidationResult removeTimeBetween_result_hour = listItem[0].UC_PropertyKeyCard.UC_RemoveTime.validationErrorHour.Validate(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Hour.Text, new CultureInfo("en-US"));
                        ValidationResult removeTime_result_min = listItem[0].UC_PropertyKeyCard.UC_RemoveTime.validationErrorMinutes.Validate(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Minutes.Text, new CultureInfo("en-US"));
                        ValidationResult removeTime_result_sec = listItem[0].UC_PropertyKeyCard.UC_RemoveTime.validationErrorSecondes.Validate(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Secondes.Text, new CultureInfo("en-US"));
                        if ( insertTime_result_hour.IsValid && insertTime_result_min.IsValid && insertTime_result_sec.IsValid && removeTimeBetween_result_hour.IsValid
                                && removeTime_result_min.IsValid && removeTime_result_sec.IsValid)
                        {
                            int hour = 0, min = 0, sec = 0;
                            #region Chaange formate time, pass from hour minute second to second
                            if (listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Hour.Text != "")
                            {
                                hour = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Hour.Text);
                            }
                            if (listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Minutes.Text != "")
                            {
                                min = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Minutes.Text);

                            }
                            if (listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Secondes.Text != "")
                            {
                                sec = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_InsertTime.TB_Secondes.Text);

                            }
                            int second_timeDelay = Time.ConvertHourMinuteSecondToSecond(hour, min, sec);

                            // The insert time is only capped at 65535, while the remove time below
                            // is capped and also raised from 0 to 1.
                            if (second_timeDelay > 65535)
                            {
                                second_timeDelay = 65535;
                            }

                            hour = 0; min = 0; sec = 0;
                            if (listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Hour.Text != "")
                            {
                                hour = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Hour.Text);
                            }
                            if (listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Minutes.Text != "")
                            {
                                min = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Minutes.Text);

                            }
                            if (listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Secondes.Text != "")
                            {
                                sec = Convert.ToInt32(listItem[0].UC_PropertyKeyCard.UC_RemoveTime.TB_Secondes.Text);

                            }
                            int second_timeBetween = Time.ConvertHourMinuteSecondToSecond(hour, min, sec);

                            if (second_timeBetween > 65535)
                            {
                                second_timeBetween = 65535;
                            }
                            else if (second_timeBetween == 0)
                            {
                                second_timeBetween = 1;
                            }

                            #endregion

                            // Unlike the detector branch, peripheralId is not set on this object,
                            // so it keeps the default of a new ObjectSCS.
                            objectTemp = new ObjectSCS();
                            objectTemp.objectName = "OBJECT_KEYCARD_SCS";
                            objectTemp.isActif = true;
                            objectTemp.objectSCSId = peripheral.listObjectObi[0].objectSCSId;
                            if (objectTemp.objectSCSId > 0 && !objectTemp.Equals(peripheral.listObjectObi[0]))
                            {
                                DataAccessTool.UpdateObjectObi(objectTemp.objectSCSId, objectTemp.objectName, idProductSCS, objectTemp.isActif);
                            }
                            else if (objectTemp.objectSCSId == 0)
                            {
                                int id = DataAccessTool.CreateObjectObi(objectTemp.objectName, idProductSCS, objectTemp.isActif);
                                objectTemp.objectSCSId = id;
                            }

                            listTempProperties = new List<Property>();
                            foreach (var item in peripheral.listObjectObi[0].listeProperties)
                            {
                                Property prop = new AProject.Property();
                                prop.propertyId = item.propertyId;
                                if (!item.isUpdate)
                                {
                                    prop.isUpdate = false;
                                    prop.name = item.name;
                                    prop.value = item.value;
                                }
                                else
                                {
                                    prop.isUpdate = true;
                                    prop.name = item.name;

                                    switch (item.name)
                                    {
                                        case "PROP_SCS_KEYCARD_INSERT_TIME":

                                            prop.value = second_timeDelay.ToString();

                                            break;
                                        case "PROP_SCS_KEYCARD_REMOVE_TIME":

                                            prop.value = second_timeBetween.ToString();
                                            break;

                                        default:
                                            break;
                                    }



                                }
                                if (prop.propertyId > 0 && !prop.Equals(item))
                                {
                                    DataAccessTool.UpdateObjectObiProperty(prop.propertyId, prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                }
                                else if (prop.propertyId == 0)
                                {
                                    int id = DataAccessTool.CreateObjectObiProperty(prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                    prop.propertyId = id;

                                }
                                listTempProperties.Add(prop);
                            }

                            objectTemp.listeProperties = listTempProperties;
                            listTempObjectSCS.Add(objectTemp);
                        }
                        else
                        {
                            // On failure, objectTemp and listTempProperties are whatever earlier
                            // assignments left there. They are appended to a copy of the
                            // peripheral's object list, so the stored list is not changed.
                            listTempObjectSCS = new List<AProject.ObjectSCS>(peripheral.listObjectObi);
                            isOk = false;
                            objectTemp.listeProperties = listTempProperties;
                            listTempObjectSCS.Add(objectTemp);

                        }


                    }
                    else if (peripheral.listObjectObi[0].objectName == "OBJECT_INPUT_LUMINOSITY_SCS")
                    {
                        // The level texts are validated first. Only then are they parsed with
                        // Convert.ToInt32 and each capped at 65535.
                        ValidationResult maxLevel_result = listItem[0].UC_PropertyLuminosity.validationErrorInfoMaxLevel.Validate(listItem[0].UC_PropertyLuminosity.CB_MaxLevel.Text, new CultureInfo("en-US"));
                        ValidationResult minLevel_result = listItem[0].UC_PropertyLuminosity.validationErrorInfoMinLevel.Validate(listItem[0].UC_PropertyLuminosity.CB_MinLevel.Text, new CultureInfo("en-US"));
                        if (maxLevel_result.IsValid && minLevel_result.IsValid)
                        {
                            int min = Convert.ToInt32(listItem[0].UC_PropertyLuminosity.CB_MinLevel.Text);
                            if (min > 65535)
                            {
                                min = 65535;
                            }
                            int max = Convert.ToInt32(listItem[0].UC_PropertyLuminosity.CB_MaxLevel.Text);
                            if (max > 65535)
                            {
                                max = 65535;
                            }
                            bool isValideMaxMin = true;
                            // max must be strictly above min after capping. Example: min 70000 and
                            // max 80000 are both capped to 65535, so max <= min and the pair is
                            // refused with a message.
                            if (max <= min)
                            {
                                isValideMaxMin = false;
                                WD_Message messageWindow = new WD_Message
                                {
                                    LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                                    TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageMinMaxErrorLevelLuminosity, Margin = new Thickness(-22, 5, 10, 10) }
                                };
                                messageWindow.SetOnlyCloseProperty(); messageWindow.OpenWindow();
                            }

                            if (isValideMaxMin)
                            {

                                objectTemp = new ObjectSCS();
                                objectTemp.objectName = "OBJECT_INPUT_LUMINOSITY_SCS";
                                objectTemp.isActif = true;
                                objectTemp.objectSCSId = peripheral.listObjectObi[0].objectSCSId;
                                if (objectTemp.objectSCSId > 0 && !objectTemp.Equals(peripheral.listObjectObi[0]))
                                {
                                    DataAccessTool.UpdateObjectObi(objectTemp.objectSCSId, objectTemp.objectName, idProductSCS, objectTemp.isActif);
                                }
                                else if (objectTemp.objectSCSId == 0)
                                {
                                    int id = DataAccessTool.CreateObjectObi(objectTemp.objectName, idProductSCS, objectTemp.isActif);
                                    objectTemp.objectSCSId = id;
                                }

                                listTempProperties = new List<Property>();
                                foreach (var item in peripheral.listObjectObi[0].listeProperties)
                                {
                                    Property prop = new AProject.Property();
                                    prop.propertyId = item.propertyId;
                                    if (!item.isUpdate)
                                    {
                                        prop.isUpdate = false;
                                        prop.name = item.name;
                                        prop.value = item.value;
                                    }
                                    else
                                    {
                                        prop.isUpdate = true;
                                        prop.name = item.name;

                                        switch (item.name)
                                        {
                                            case "PROP_SCS_LUMINOSITY_MAX_LEVEL":

                                                prop.value = max.ToString();

                                                break;
                                            case "PROP_SCS_LUMINOSITY_MIN_LEVEL":

                                                prop.value = min.ToString();
                                                break;


                                            default:
                                                break;
                                        }



                                    }
                                    if (prop.propertyId > 0 && !prop.Equals(item))
                                    {
                                        DataAccessTool.UpdateObjectObiProperty(prop.propertyId, prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                    }
                                    else if (prop.propertyId == 0)
                                    {
                                        int id = DataAccessTool.CreateObjectObiProperty(prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                        prop.propertyId = id;

                                    }
                                    listTempProperties.Add(prop);
                                }
                            }
                            else
                            {
                                // The object is still appended after this branch ends. On a
                                // refused range, it is appended to a copy of the object list.
                                listTempObjectSCS = new List<AProject.ObjectSCS>(peripheral.listObjectObi);
                                isOk = false;
                            }


                        }
                        else
                        {
                            listTempObjectSCS = new List<AProject.ObjectSCS>(peripheral.listObjectObi);
                            isOk = false;

                        }
                        // This step runs on every path of the luminosity branch. On success, the
                        // new object is added to a fresh list; on failure, to a copy.
                        objectTemp.listeProperties = listTempProperties;
                        listTempObjectSCS.Add(objectTemp);

                    }
                    else if (peripheral.listObjectObi[0].objectName == "OBJECT_INPUT_TEMP_PROBE_SCS")
                    {

                        // The temperature probe has no validation step, so this branch always
                        // appends a rebuilt object and sets isOk to false only through an
                        // exception.
                        objectTemp = new ObjectSCS();
                        objectTemp.objectName = "OBJECT_INPUT_TEMP_PROBE_SCS";
                        objectTemp.isActif = true;
                        objectTemp.objectSCSId = peripheral.listObjectObi[0].objectSCSId;
                        if (objectTemp.objectSCSId > 0 && !objectTemp.Equals(peripheral.listObjectObi[0]))
                        {
                            DataAccessTool.UpdateObjectObi(objectTemp.objectSCSId, objectTemp.objectName, idProductSCS, objectTemp.isActif);
                        }
                        else if (objectTemp.objectSCSId == 0)
                        {
                            int id = DataAccessTool.CreateObjectObi(objectTemp.objectName, idProductSCS, objectTemp.isActif);
                            objectTemp.objectSCSId = id;
                        }

                        listTempProperties = new List<Property>();
                        foreach (var item in peripheral.listObjectObi[0].listeProperties)
                        {
                            Property prop = new AProject.Property();
                            prop.propertyId = item.propertyId;
                            if (!item.isUpdate)
                            {
                                prop.isUpdate = false;
                                prop.name = item.name;
                                prop.value = item.value;
                            }
                            else
                            {
                                prop.isUpdate = true;
                                prop.name = item.name;

                                switch (item.name)
                                {
                                    case "PROP_SCS_INPUT_TEMP_PROBE_MAX_LEVEL":
                                        // The slider value is turned into text and stripped of any
                                        // degree sign. With Fahrenheit selected, the text is
                                        // parsed with Convert.ToInt32, which throws on a
                                        // fractional value, and is then converted by
                                        // Degree.ConvertFarenheitToCelsius. The stored value is
                                        // tenths of the resulting number: a slider at 22 with
                                        // Celsius selected gives "220".
                                        string temp = listItem[0].UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value.ToString().Replace("°", "");
                                        if (listItem[0].UC_SettingPropertyPhobe.RB_Fahrenheit.IsChecked == true)
                                        {
                                            double degreCelsium;
                                            Degree.ConvertFarenheitToCelsius(Convert.ToInt32(temp), out degreCelsium);
                                            temp = degreCelsium.ToString();
                                        }
                                        prop.value = ((Convert.ToDouble(temp)) * 10).ToString();

                                        break;
                                    case "PROP_SCS_INPUT_TEMP_PROBE_MIN_LEVEL":
                                        // Same conversion as for the maximum level: Fahrenheit
                                        // values go through Degree.ConvertFarenheitToCelsius
                                        // first, then the number is stored times ten.
                                        string temp2 = listItem[0].UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value.ToString().Replace("°", "");
                                        if (listItem[0].UC_SettingPropertyPhobe.RB_Fahrenheit.IsChecked == true)
                                        {
                                            double degreCelsium;
                                            Degree.ConvertFarenheitToCelsius(Convert.ToInt32(temp2), out degreCelsium);
                                            temp2 = degreCelsium.ToString();
                                        }
                                        prop.value = ((Convert.ToDouble((temp2))) * 10).ToString();


                                        break;
                                    default:
                                        break;
                                }



                            }
                            if (prop.propertyId > 0 && !prop.Equals(item))
                            {
                                DataAccessTool.UpdateObjectObiProperty(prop.propertyId, prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                            }
                            else if (prop.propertyId == 0)
                            {
                                int id = DataAccessTool.CreateObjectObiProperty(prop.name, prop.value, objectTemp.objectSCSId, prop.isUpdate);
                                prop.propertyId = id;

                            }
                            listTempProperties.Add(prop);
                        }
                        objectTemp.listeProperties = listTempProperties;
                        listTempObjectSCS.Add(objectTemp);

                    }
                    else
                    {
                        // An object name with no branch hands back the stored list unchanged.
                        listTempObjectSCS = peripheral.listObjectObi;
                    }
                    // Every branch ends with listTempObjectSCS holding the list to keep. It is
                    // stored on the peripheral field, and that value replaces the room's entry at
                    // index i, including the entry written there during the position loop.
                    peripheral.listObjectObi = listTempObjectSCS;
                    MainWindow.listRoomController.room.peripherals[i] = peripheral;


                }
                #endregion



                #region Modification of the properties of the input instance
                // pp is taken after that write, so it carries the object list chosen above.
                AProject.Peripheral pp = peripheral;
                AProject.Peripheral peripheralBus2 = MainWindow.listRoomController.room.peripherals[0];
                // Same gate as the freeing step: this runs only when slots were accepted and their
                // count equals the stored position count.
                if (newListPositionInRc.Count != 0)
                {
                    if (peripheral.listPositionInRc.Count == newListPositionInRc.Count)
                    {
                        // Two lists are kept apart here. newListPositionInRc keeps the bus input
                        // ids for the bus table update at the end, while newListPositionInRcToPct
                        // gets the ids of the position records created in this loop.
                        List<Instance> newListPositionInRcToPct = new List<Instance>();
                        for (int index = 0; index < newListPositionInRc.Count(); index++)
                        {
                            Instance newPosInRc = newListPositionInRc[index];
                            // Example: stored positions IN1 and IN2, new ones IN2 and IN3. IN2 is
                            // found at index 1, so the old IN2 row is deleted and a new one
                            // created, while IN3 is not found and is only created. The next loop
                            // deletes IN1, which is only in the old list. With distinct names,
                            // each old row is deleted once, either here or there.
                            int result = pp.listPositionInRc.FindIndex(ins => ins.name == (newPosInRc.name));

                            if (result != -1)
                            {
                                DataAccessTool.DeletePositionInRCInstance(oldListPosInRc[result].instanceId);
                            }
                            int id = DataAccessTool.CreatePositionInRCInstance(newPosInRc.name, idProductSCS, newPosInRc.isOccupied, newPosInRc.numInstance,
                                            newPosInRc.isOccupiedShort, newPosInRc.isOccupiedLong, newPosInRc.isOccupiedRelease, newPosInRc.isOccupiedToggle1, newPosInRc.isOccupiedToggle2);
                            newPosInRc.instanceId = id;
                            newListPositionInRcToPct.Add(newPosInRc);
                        }

                        // Deletes the old records whose names the new selection dropped.
                        for (int index = 0; index < oldListPosInRc.Count(); index++)
                        {
                            Instance oldPosInRc = oldListPosInRc[index];

                            int result = newListPositionInRc.FindIndex(ins => ins.name == (oldPosInRc.name));

                            if (result == -1)
                            {
                                DataAccessTool.DeletePositionInRCInstance(oldListPosInRc[index].instanceId);
                            }

                        }

                        pp.listPositionInRc = newListPositionInRcToPct;
                        pp.listObjectObi = listTempObjectSCS;
                        MainWindow.listRoomController.room.peripherals[i] = pp;
                        //update les liens entre les input et les output aux ait
                        for (int indexOutput = 0; indexOutput < peripheralBus2.listOutput.Count(); indexOutput++)
                        {
                            for (int indexInput = 0; indexInput < oldListPosInRc.Count(); indexInput++)
                            {
                                if (peripheralBus2.listOutput[indexOutput].choiceOfModeOfUse == "AUXINPUT" && peripheralBus2.listOutput[indexOutput].number == oldListPosInRc[indexInput].name)
                                {
                                    // The replacement copies choiceOfModeOfUse, indexPeripheral,
                                    // instance, name and outputId, and any other Output field
                                    // takes its default. The break ends the search for this output
                                    // after one match.
                                    AProject.Output outputCopy = new AProject.Output();
                                    outputCopy.choiceOfModeOfUse = peripheralBus2.listOutput[indexOutput].choiceOfModeOfUse;
                                    outputCopy.indexPeripheral = peripheralBus2.listOutput[indexOutput].indexPeripheral;
                                    outputCopy.instance = peripheralBus2.listOutput[indexOutput].instance;
                                    outputCopy.name = peripheralBus2.listOutput[indexOutput].name;
                                    outputCopy.outputId = peripheralBus2.listOutput[indexOutput].outputId;
                                    outputCopy.number = newListPositionInRcToPct[indexInput].name;
                                    DataAccessTool.UpdateOutputInstanceAUXINPUT(peripheralBus2.listOutput[indexOutput].indexPeripheral, peripheralBus2.listOutput[indexOutput].number, newListPositionInRcToPct[indexInput].name);
                                    MainWindow.listRoomController.room.peripherals[0].listOutput.RemoveAt(indexOutput);
                                    MainWindow.listRoomController.room.peripherals[0].listOutput.Insert(indexOutput, outputCopy);
                                    break;
                                }
                            }
                        }
                        // update la liste des input de la peripherique bus et des instance pct

                        for (int index = 0; index < newListPositionInRc.Count(); index++)
                        {
                            // Each new position is written to the bus input table in the database
                            // with its bus id, occupied flag and scenario flag. In the list, the
                            // entry with the same name is replaced in place. Add is used only when
                            // the bus list has no more entries than the loop index.
                            int result = listInRc.FindIndex(ins => ins.name == (newListPositionInRc[index].name));
                            Instance instanceToUpdate = newListPositionInRc[index];  
                            DataAccessTool.UpdateInputInstance(instanceToUpdate.instanceId, instanceToUpdate.name, MainWindow.listRoomController.room.peripherals[0].peripheralId,
                                        instanceToUpdate.isOccupied, instanceToUpdate.numInstance, instanceToUpdate.isOccupiedShort, instanceToUpdate.isOccupiedLong, instanceToUpdate.isOccupiedRelease, instanceToUpdate.isOccupiedToggle1, instanceToUpdate.isOccupiedToggle2, instanceToUpdate.IsInScenario);
                            if (MainWindow.listRoomController.room.peripherals[0].listinput.Count > index)
                            {

                                MainWindow.listRoomController.room.peripherals[0].listinput.RemoveAt(result);
                                MainWindow.listRoomController.room.peripherals[0].listinput.Insert(result, newListPositionInRc[index]);

                            }
                            else
                            {
                                MainWindow.listRoomController.room.peripherals[0].listinput.Add(newListPositionInRc[index]);

                            }
                        }

                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                isOk = false;
            }
            return isOk;
        }
    }
}
