using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Tools;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Product_Configuration_Tool.Windows.Configuration
{
  /// <summary>
  /// Logique d'interaction pour WD_SettingPeripheral.xaml
  /// </summary>
  public partial class WD_SettingPeripheral : Window
  {
    #region Méthodes privées.
    /// <summary>
    /// Permet d'appliquer les nouveaux paramètres de la sortie et reconstuire aussi la sortie correspondante du device physique
    /// </summary>
    /// <param name="output"> Périphérique </param>
    /// <param name="theOutput"> Copie du périphérique</param>
    /// <param name="i"> Numéro de l'objet dan sla liste </param>
    /// <param name="listItem"> Liste des items </param>
    private void UpdateOuputs(AProject.Peripheral output, AProject.Peripheral theOutput, int x, int i, List<UC_TabItemSettingPeripheral> listItem, bool validNbInstance)
    {
      // Output rows that already exist in the database; they are written together by the bulk
      // update at the end, while new rows (outputId 0) are inserted at once and never added here.
      List<AProject.Output> listeOutputs = new List<AProject.Output>();
      // Scenario outputs re-pointed at the rebuilt outputs, written in one bulk update after the
      // loop.
      List<AProject.ScenarioOutput> listeScenariosOutput = new List<AProject.ScenarioOutput>();
      List<int> listeOutputInstanceId = new List<int>();
      try
      {
        // When the product has too few free instances for the new layout, nothing is rebuilt or
        // written and the peripheral keeps its old outputs.
        if (validNbInstance)
        {
          // Modifier l'outputInstance dans la bdd
          foreach (AProject.Output outputs in output.listOutput)
          {
            // attention si l'output = AUXINPUT, ne pas changer
            if (outputs.choiceOfModeOfUse != "AUXINPUT" && x < listItem.Count)
            {
              // Entry of the room's peripheral list at position i; the shutter cases below read
              // its second and fourth outputs, so that list must hold at least four outputs for
              // those references.
              AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals[i];

              // Récupérer le type de la combobox
              nameType = "";
              // The combobox shows a translated label, so it is turned back into the database type
              // name before comparing it with choiceOfModeOfUse.
              MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x].CB_Type.Text, out nameType);
              // An indicator is stored under the database type "Service", whatever the translation
              // returns.
              if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.indicator)
              {
                nameType = "Service";
              }

              // Links are removed only when the type of the output really changes; a rename alone
              // keeps scenarios and scenes and only updates the supervision values below.
              if (outputs.choiceOfModeOfUse != nameType)
              {
                // Supprimer les mentions de ces ouputs dans les scénarios, dans les scènes et dans les supervisions
                DeleteLinkWithThisOutput(outputs);

                // Cas spécial pour les volets, si les 2 volets vont être effacés car un seul volet est disponible dans le produit
                if (theOutput.reference == "003844" || theOutput.reference == "003844 Shutter" || theOutput.reference == "F411/4 Shutter" || theOutput.reference == "F411/4")
                {
                  // On these four-output references, a shutter on S0 also takes the next output,
                  // so links to the second output of the peripheral are removed as well.
                  if (((listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && outputs.number == "S0")))
                  {
                    DeleteLinkWithThisOutput(temp.listOutput[1]);
                  }
                  // The same for a shutter on S2: it also takes the fourth output, so links to
                  // that output are removed as well.
                  if (((listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && outputs.number == "S2")))
                  {
                    DeleteLinkWithThisOutput(temp.listOutput[3]);
                  }
                }

                // On these references a shutter takes the second output along with the first, so
                // links to that output are dropped too.
                if (theOutput.reference == "F411/2 Shutter" || theOutput.reference == "003842 Shutter" || theOutput.reference == "003842" || theOutput.reference == "F411/2" || theOutput.reference == "F411U2" || theOutput.reference == "003848" || theOutput.reference == "F411/1N" || theOutput.reference == "F411U1" || theOutput.reference == "003847")
                {
                  if ((listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter))
                  {
                    DeleteLinkWithThisOutput(temp.listOutput[1]);
                  }
                }
              }

              // Stockage des valeurs dans une copie temporaire
              AProject.Output tempOut = new AProject.Output
              {
                outputId = outputs.outputId,
                number = outputs.number,
              };
              // The name is taken from the tab as it stands, even when unchanged, so tempOut
              // always carries the current label.
              tempOut.name = listItem[x].TB_Name.Text;
              // Supervision entries refer to an output by its name, so a rename must be carried
              // into every supervision whose value was the old name.
              if (outputs.name != listItem[x].TB_Name.Text)
              {
                // The supervision list is rebuilt entry by entry, in the same order, and then
                // replaces the room's list.
                List<AProject.ModuleValueSupervision> theModuleValueSupervisions = new List<AProject.ModuleValueSupervision>();
                foreach (AProject.ModuleValueSupervision moduleValueSupervision in MainWindow.listRoomController.room.supervisions)
                {
                  // Alias of the current entry, not a copy; the trigger and release fields are
                  // read from it.
                  AProject.ModuleValueSupervision tempModuleValueSupervision = moduleValueSupervision;
                  AProject.ModuleValueSupervision tempMVS = new AProject.ModuleValueSupervision();
                  tempMVS.supervisionId = tempModuleValueSupervision.supervisionId;
                  tempMVS.modeName = tempModuleValueSupervision.modeName;

                  //recupere container
                  tempMVS.eventTriggerRelease.triggerEventName = tempModuleValueSupervision.eventTriggerRelease.triggerEventName;
                  // The Ids, Module and Position fields are copied by reference, so the new entry
                  // shares those values with the old one.
                  tempMVS.eventTriggerRelease.triggerEventNameIds = tempModuleValueSupervision.eventTriggerRelease.triggerEventNameIds;
                  tempMVS.eventTriggerRelease.triggerEventNameModule = tempModuleValueSupervision.eventTriggerRelease.triggerEventNameModule;
                  tempMVS.eventTriggerRelease.triggerSelectedPosition = tempModuleValueSupervision.eventTriggerRelease.triggerSelectedPosition;

                  tempMVS.eventTriggerRelease.releaseEventName = tempModuleValueSupervision.eventTriggerRelease.releaseEventName;
                  tempMVS.eventTriggerRelease.releaseEventNameIds = tempModuleValueSupervision.eventTriggerRelease.releaseEventNameIds;
                  tempMVS.eventTriggerRelease.releaseEventNameModule = tempModuleValueSupervision.eventTriggerRelease.releaseEventNameModule;
                  tempMVS.eventTriggerRelease.releaseSelectedPosition = tempModuleValueSupervision.eventTriggerRelease.releaseSelectedPosition;
                  // modifie le nom seulement

                  if (outputs.name == tempModuleValueSupervision.value)
                  {
                    // Only entries whose value was the old output name get the new name and are
                    // written to the database; the others are kept unchanged and in memory only.
                    tempMVS.value = listItem[x].TB_Name.Text;

                    // met a jour la valeur de supervision dans la BDD.
                    DataAccessTool.UpdateSupervision(tempMVS.supervisionId,
                        MainWindow.listRoomController.room.ElementId,
                        tempMVS.modeName.ToString(),
                        tempMVS.value,
                        tempMVS.eventTriggerRelease.triggerEventName,
                        tempMVS.eventTriggerRelease.triggerEventNameIds,
                        tempMVS.eventTriggerRelease.triggerEventNameModule,
                        tempMVS.eventTriggerRelease.triggerSelectedPosition,
                        tempMVS.eventTriggerRelease.releaseEventName,
                        tempMVS.eventTriggerRelease.releaseEventNameIds,
                        tempMVS.eventTriggerRelease.releaseEventNameModule,
                        tempMVS.eventTriggerRelease.releaseSelectedPosition);
                  }
                  else
                  {
                    // Entries that do not name this output keep their value and are not written
                    // again.
                    tempMVS.value = tempModuleValueSupervision.value;
                  }

                  theModuleValueSupervisions.Add(tempMVS);
                }
                // The rebuilt list replaces the room's list, so later lookups by value find the
                // new name.
                MainWindow.listRoomController.room.supervisions = theModuleValueSupervisions;
              }

              // The type is translated a second time, with the same indicator-to-"Service" rule as
              // above, before it is stored on the rebuilt output.
              nameType = "";
              MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x].CB_Type.Text, out nameType);
              if (listItem[x].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.indicator)
              {
                nameType = "Service";
              }

              // The stored type is the database name, never the translated label.
              tempOut.choiceOfModeOfUse = nameType;
              tempOut.indexPeripheral = outputs.indexPeripheral;
              // For these shutter and actuator references a fresh instance number is reserved from
              // the project pool; other references keep the instance they already had.
              if (theOutput.reference == "003844" || theOutput.reference == "F411/4 Shutter" || theOutput.reference == "003844 Shutter" || theOutput.reference == "F411/4" || theOutput.reference == "003842" || theOutput.reference == "003842 Shutter" || theOutput.reference == "F411/2 Shutter" || theOutput.reference == "F411/2" || theOutput.reference == "F411U2" || theOutput.reference == "003848" || theOutput.reference == "F411/1N" || theOutput.reference == "F411U1" || theOutput.reference == "003847")
              {
                // The new Instance is replaced at once by the output's own instance, so the
                // changes below also alter outputs.instance.
                AProject.Instance tempInstance = new AProject.Instance();
                tempInstance = outputs.instance;
                // The number is cleared first; an actuator that follows a shutter keeps it empty
                // because it is driven through the shutter instance.
                tempInstance.numInstance = "";
                if (tempOut.choiceOfModeOfUse == "Actuator")
                {
                  // Reading the tab before at x - 1 is only possible when x > 0, so the first
                  // output as an actuator always gets its own instance.
                  if (x != 0)
                  {
                    string nameMODE = "";
                    MainWindow.translatorManager.TranslateTypeLanguageToBdd(listItem[x - 1].CB_Type.Text, out nameMODE);
                    if (nameMODE != "Shutter")
                    {
                      tempInstance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS").ToString();
                    }
                  }
                  else
                  {
                    tempInstance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS").ToString();
                  }
                }
                else
                {
                  // Every type other than "Actuator" reserves a shutter instance, whether it is
                  // Shutter, Service or anything else.
                  tempInstance.numInstance = MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_SHUTTER_SCS").ToString();
                }
                tempOut.instance = tempInstance;
              }
              else
              {
                tempOut.instance = outputs.instance;
              }
              // indexPeripheral is set a second time, from the field peripheral, after the
              // instance logic, so this id is the one stored.
              tempOut.indexPeripheral = peripheral.peripheralId;

              // Si on est sur un nouvel output
              if (tempOut.outputId == 0)
              {
                // A new output (id 0) is inserted at once so it gets its database id; existing
                // ones wait for the bulk update after the loop.
                int outputId = DataAccessTool.CreateOutputInstance(tempOut);
                tempOut.outputId = outputId;
              }
              else
              {
                listeOutputs.Add(tempOut);
              }


              // The rebuilt output is appended to the copy, so the copy's list follows the order
              // in which outputs are processed.
              theOutput.listOutput.Add(tempOut);
              // x moves only for outputs that were handled, so AUXINPUT outputs do not use up a
              // tab.
              x++;

              // Mettre à jour les outputInstances dans tous les scenarios
              foreach (AProject.Scenario scenario in MainWindow.listRoomController.room.scenarios)
              {
                // Scenario outputs keep the position of the peripheral in the room list in
                // indexPeripheral, not its id, so that position is found before matching.
                int indexPeriph = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == peripheral.peripheralId);
                // A scenario output is matched by peripheral position and output number, so it
                // still matches after a rename or a type change.
                int indexRO = scenario.scenarioOutputs.FindIndex(aOuput => aOuput.output.indexPeripheral == indexPeriph && aOuput.output.number == outputs.number);
                if (indexRO != -1)
                {
                  AProject.ScenarioOutput tempRO = new AProject.ScenarioOutput();
                  // The new ScenarioOutput is replaced by the existing entry, so the fields set
                  // below change the entry in the scenario itself.
                  tempRO = scenario.scenarioOutputs[indexRO];
                  tempRO.scenarioId = scenario.scenarioId;

                  // Récupération de l'output id pour être cohérent avec la bdd
                  AProject.Output otemp = scenario.scenarioOutputs[indexRO].output;
                  // The scenario keeps the id of the output row it already points to, so the bulk
                  // update matches the same row; this also overwrites tempOut.outputId.
                  tempOut.outputId = otemp.outputId;
                  // Every matching scenario gets the same tempOut instance, and indexPeripheral is
                  // set back to a position on that shared object.
                  tempRO.output = tempOut;
                  tempRO.output.indexPeripheral = indexPeriph;

                  listeScenariosOutput.Add(tempRO);

                  // The entry is removed and put back at the same index so the order of outputs in
                  // the scenario does not change.
                  scenario.scenarioOutputs.RemoveAt(indexRO);
                  scenario.scenarioOutputs.Insert(indexRO, tempRO);
                }
              }
            }
          }

          // Mettre à jour les outputInstances réellement
          DataAccessTool.DeleteOutputInstances(listeOutputInstanceId);
          // The output rows are written before the scenario rows that refer to them.
          DataAccessTool.UpdateBulkOutputInstance(listeOutputs);
          DataAccessTool.UpdateBulkScenarioOutputInstance(listeScenariosOutput);
        }
      }
      catch (Exception ex)
      {
        // Any failure is logged at low priority and ignored; writes done before it stay in the
        // database, with no rollback.
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de reconstruire l'objet Obi des volets car il doit comprendre certains champs en plus de l'actionneur
    /// </summary>
    /// <param name="objectTemp"> Nouvel objet </param>
    /// <param name="objectObi"> Objet obi de la rotation </param>
    /// <param name="listItem"> Liste des items </param>
    /// <param name="indexObjectShutter"> Index du volet dans la liste des items </param>
    /// <param name="shutterRecallEnable"> Valeur du RPC RC </param>
    /// <param name="shutterTimeDelay"> Valeur du RPC RC </param>
    /// <param name="shutterStepSlat"> Valeur du RPC RC </param>
    /// <param name="shutterPeriodSlat"> Valeur du RPC RC </param>
    private void UpdateObiOjectShutterRC(AProject.ObjectSCS objectTemp, AProject.ObjectSCS objectObi, List<UC_TabItemSettingPeripheral> listItem,
        int indexObjectShutter, string shutterRecallEnable, string shutterTimeDelay,
        string shutterStepSlat, string shutterPeriodSlat, List<AProject.ObjectSCS> listTempObjectSCS)
    {
      try
      {
        // A shutter has extra properties beyond the actuator's, so it is rebuilt as a separate
        // object type.
        objectTemp.objectName = "OBJECT_SPECIAL_SHUTTER";
        // The shared field listTempProperties is replaced here, so a caller must not hold on to
        // the previous list.
        listTempProperties = new List<AProject.Property>();
        #region Property.
        foreach (AProject.Property item in objectObi.listeProperties)
        {
          AProject.Property tempProperty = new AProject.Property { propertyId = item.propertyId };
          // Properties not marked isUpdate are copied as they are; only updatable ones take the
          // RPC RC value or the form value.
          if (!item.isUpdate)
          {
            tempProperty.isUpdate = false;
            tempProperty.name = item.name;
            tempProperty.value = item.value;
          }
          else
          {
            tempProperty.isUpdate = true;
            tempProperty.name = item.name;
            string nameProp = item.name;
            // Constuire la valeur de la property en fonction de la valeur de l'actionneur
            switch (nameProp)
            {
              case "PROP_OUTPUT_SHUTTER_STATE_RECALL_ENABLE":
                // A value passed in overrides the form; an empty string means it is read from the
                // shutter tab.
                if (shutterRecallEnable != "")
                {
                  tempProperty.value = shutterRecallEnable;
                }
                else
                {
                  // Disable checked stores "0"; any other state, including unset, stores "1".
                  if (listItem[indexObjectShutter].UC_PropertyShutterRC.RB_Disable.IsChecked == true)
                    tempProperty.value = "0";
                  else
                    tempProperty.value = "1";
                }
                break;
              case "PROP_OUTPUT_SHUTTER_TIME_DELAY":
                if (shutterTimeDelay != "")
                {
                  tempProperty.value = shutterTimeDelay;
                }
                else
                {
                  // The unit suffix is removed so that only the number is stored.
                  tempProperty.value = listItem[indexObjectShutter].UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text.Replace(SECOND, "");
                }
                break;
              case "PROP_OUTPUT_SHUTTER_STEP_SLAT":
                if (shutterStepSlat != "")
                {
                  tempProperty.value = shutterStepSlat;
                }
                else
                {
                  tempProperty.value = listItem[indexObjectShutter].UC_PropertyShutterRC.UC_SliderStepSlat.TB_ValueSetting.Text.Replace(MILISECOND, "");
                }
                break;
              case "PROP_OUTPUT_SHUTTER_PERIOD_SLAT":
                if (shutterPeriodSlat != "")
                {
                  tempProperty.value = shutterPeriodSlat;
                }
                else
                {
                  tempProperty.value = listItem[indexObjectShutter].UC_PropertyShutterRC.UC_SliderPeriodSlat.TB_ValueSetting.Text.Replace(MILISECOND, "");
                }
                break;
            }
          }
          // A property with no id yet is inserted at once to get its database id.
          if (tempProperty.propertyId == 0)
          {
            int theObjectId = DataAccessTool.CreateObjectObiProperty(tempProperty.name, tempProperty.value, objectTemp.objectSCSId, tempProperty.isUpdate);
            tempProperty.propertyId = theObjectId;
          }
          listTempProperties.Add(tempProperty);
        }
        objectTemp.listeProperties = listTempProperties;
        #endregion
        #region Object.
        objectTemp.isActif = true;
        listTempObjectSCS.Add(objectTemp);
        #endregion
        // indexObjectShutter is a value parameter, so this increment is not seen by the caller.
        indexObjectShutter++;
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de reconstruire le  relay obi 
    /// </summary>
    /// <param name="objectTemp"> Nouvel objet </param>
    /// <param name="objectObi"> Objet obi de la rotation </param>
    /// <param name="listItem"> Liste des items </param>
    /// <param name="valueActuator"> Valeur du RPC RC </param>
    private void UpdateObiOjectRelay(AProject.ObjectSCS objectTemp, AProject.ObjectSCS objectObi,
        List<UC_TabItemSettingPeripheral> listItem, string valueActuator, int indexObjectRelay, List<AProject.ObjectSCS> listTempObjectSCS)
    {
      try
      {
        // The relay object holds only actuator properties; every updatable property takes the same
        // value.
        objectTemp.objectName = "OBJECT_RELAY";
        // The shared field listTempProperties is replaced here, as in the shutter method.
        listTempProperties = new List<AProject.Property>();
        #region Property.
        foreach (AProject.Property item in objectObi.listeProperties)
        {
          AProject.Property tempProperty = new AProject.Property { propertyId = item.propertyId };
          if (!item.isUpdate)
          {
            tempProperty.isUpdate = false;
            tempProperty.name = item.name;
            tempProperty.value = item.value;
          }
          else
          {
            tempProperty.isUpdate = true;
            tempProperty.name = item.name;
            // Constuire la valeur de la property en fonction de la valeur de l'actionneur
            if (valueActuator != "")
            {
              tempProperty.value = valueActuator;
            }
            else
            {
              // Disable checked stores "0"; anything else stores "1".
              if (listItem[indexObjectRelay].UC_PropertyActuatorRc.RB_Disable.IsChecked == true)
              {
                tempProperty.value = "0";
              }
              else
              {
                tempProperty.value = "1";
              }
            }

          }
          // A property with no id yet is inserted at once to get its database id.
          if (tempProperty.propertyId == 0)
          {
            int theObjectId = DataAccessTool.CreateObjectObiProperty(tempProperty.name, tempProperty.value, objectTemp.objectSCSId, tempProperty.isUpdate);
            tempProperty.propertyId = theObjectId;
          }
          listTempProperties.Add(tempProperty);
        }
        objectTemp.listeProperties = listTempProperties;
        #endregion
        #region Object.
        objectTemp.isActif = true;
        listTempObjectSCS.Add(objectTemp);
        #endregion

        // indexObjectRelay is a value parameter, so this increment is not seen by the caller.
        indexObjectRelay++;
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet d'orgnaiser les outputInstances pour le dali (pour les groupes)
    /// </summary>
    /// <param name="isBroadcast"> Si c'est en broadcast ou non </param>
    private void BuildOutputDali(bool isBroadcast)
    {
      try
      {
        // The DALI outputs are taken from the first peripheral in the room, and the group or
        // broadcast output is expected at index 14 of its output list.
        List<AProject.Output> listeD = MainWindow.listRoomController.room.peripherals[0].listOutput.FindAll(o => o.choiceOfModeOfUse == "Dimmer");
        // The change is made only when the mode really switches (compared with isBroadcastOld) and
        // exactly one Dimmer output exists.
        if (isBroadcast)
        {
          // On passe en broadcast
          if (listeD.Count == 1 && !isBroadcastOld)
          {
            // Links to that output are removed before it is renamed, since scenarios and
            // supervision refer to it by name.
            AProject.Output tempOut1 = MainWindow.listRoomController.room.peripherals[0].listOutput[14];

            DeleteLinkWithThisOutput(tempOut1);

            AProject.Output TempOut = MainWindow.listRoomController.room.peripherals[0].listOutput[14];
            TempOut.name = "Dali Broadcast";
            TempOut.instance.name = "Dali Broadcast";

            // Removing and inserting at 14 keeps the position of the output in the list.
            MainWindow.listRoomController.room.peripherals[0].listOutput.RemoveAt(14);
            MainWindow.listRoomController.room.peripherals[0].listOutput.Insert(14, TempOut);

            DataAccessTool.UpdateOutputInstance(TempOut);
          }
        }
        else
        {
          // On repasse en groupe
          if (listeD.Count == 1 && isBroadcastOld)
          {

            // Links to the broadcast output are removed before it is renamed as group 0.
            AProject.Output tempOut1 = MainWindow.listRoomController.room.peripherals[0].listOutput[14];

            DeleteLinkWithThisOutput(tempOut1);

            AProject.Output TempOut = MainWindow.listRoomController.room.peripherals[0].listOutput[14];
            TempOut.name = MainWindow.translatorManager.translatorManagerVariables.groupeAdd + "0";
            TempOut.instance.name = MainWindow.translatorManager.translatorManagerVariables.groupeAdd + "0";

            MainWindow.listRoomController.room.peripherals[0].listOutput.RemoveAt(14);
            MainWindow.listRoomController.room.peripherals[0].listOutput.Insert(14, TempOut);

            DataAccessTool.UpdateOutputInstance(TempOut);

            // Groups 1 to 15 are built from the element at index 14. Output is a struct, so each
            // pass changes its own copy and the list holds one output per group.
            List<AProject.Output> tempOuts = new List<AProject.Output>();
            // Pour tous outputs des groupes, changer le nom et les autres
            for (int i = 1; i < 16; i++)
            {
              AProject.Output tempOut = MainWindow.listRoomController.room.peripherals[0].listOutput[14];
              tempOut.name = MainWindow.translatorManager.translatorManagerVariables.groupeAdd + i.ToString();
              tempOut.instance.name = MainWindow.translatorManager.translatorManagerVariables.groupeAdd + i.ToString();
              tempOut.instance.numInstance = i.ToString();
              tempOut.number = "Dali" + i.ToString();
              tempOuts.Add(tempOut);
            }
            // After the bulk insert, the list is read again from the database so that the new
            // outputs carry their database ids.
            DataAccessTool.CreateBulkOutputInstance(tempOuts);
            tempOuts.Clear();

            listeD = DataAccessTool.GetOutputInstances(MainWindow.listRoomController.room.peripherals[0].peripheralId);
            MainWindow.listRoomController.room.peripherals[0].listOutput.Clear();
            foreach (AProject.Output output in listeD)
            {
              MainWindow.listRoomController.room.peripherals[0].listOutput.Add(output);
            }
          }
        }
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de voir s'il y a assez d'instances dispo pour le multi 4 outputs
    /// </summary>
    /// <param name="listItem"> Liste des items </param>
    /// <param name="validNbInstance"> Si il reste des instances disponibles  </param>
    private void VerifIfNbInstanceDispoInMulti4Outputs(List<UC_TabItemSettingPeripheral> listItem, out bool validNbInstance)
    {
      // Defaults to true, so any layout not listed below, or an exception, lets the change go
      // ahead.
      validNbInstance = true;
      try
      {
        // Expects at least four tabs; with fewer, the index throws and the result stays true.
        if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
            listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
            listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
            listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
        {
          // 4 actionneurs
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_ACTUATOR_SCS", 4, out validNbInstance);
        }
        else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && 
                 listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
                 listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
                 listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
        {
          // 1V + 3 act
          bool validNbInstance1 = true;
          bool validNbInstance2 = true;
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_SHUTTER_SCS", 1, out validNbInstance1);
          // Only two actuator instances are asked for, although three actuator tabs are shown.
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_ACTUATOR_SCS", 2, out validNbInstance2);
          if (!validNbInstance1 || !validNbInstance2)
          {
            validNbInstance = false;
          }
        }
        else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
                 listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
                 listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && 
                 listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
        {
          // 1V + 3 act
          bool validNbInstance1 = true;
          bool validNbInstance2 = true;
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_SHUTTER_SCS", 1, out validNbInstance1);
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_ACTUATOR_SCS", 2, out validNbInstance2);
          if (!validNbInstance1 || !validNbInstance2)
          {
            validNbInstance = false;
          }
        }
        else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && 
                 listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && 
                 listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && 
                 listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
        {
          // 2 volets 
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_SHUTTER_SCS", 2, out validNbInstance);
        }
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de voir s'il y a assez d'instances dispo pour le multi 2 outputs
    /// </summary>
    /// <param name="listItem"> Liste des items </param>
    /// <param name="validNbInstance"> Si il reste des instances disponibles  </param>
    private void VerifIfNbInstanceDispoInMulti2Outputs(List<UC_TabItemSettingPeripheral> listItem, out bool validNbInstance)
    {
      validNbInstance = true;
      try
      {
        // Contains is used here, unlike the equality checks for four outputs, so any label
        // containing the shutter text counts.
        if (listItem[0].CB_Type.Text.Contains(MainWindow.translatorManager.translatorManagerVariables.shutter))
        {
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_SHUTTER_SCS", 1, out validNbInstance);
        }
        else
        {
          // Otherwise two actuators are assumed.
          MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct("OBJECT_OUTPUT_ACTUATOR_SCS", 2, out validNbInstance);
        }
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de retirer les "shutter" des listes des modes de supervision si ya plus de volets dans la nouvelle rotation
    /// </summary>
    private void UpdateSupervision()
    {
      try
      {
        // Dans le cas où il n'y a plus de shutter, modifier le mode _shutter en null
        if (MainWindow.listRoomController.room.peripherals[0].listOutput.FindAll(o => o.choiceOfModeOfUse == "Shutter").Count == 0)
        {
          int indexSM = MainWindow.listRoomController.room.supervisions.FindIndex(module => module.modeName == SupervisionStruct.ModuleSupervision.shutter);
          if (indexSM != -1)
          {
            // A new entry holds only mode, id, room and a null value; the trigger and release data
            // of the old entry are dropped.
            AProject.ModuleValueSupervision tempModuleValueSupervision = new AProject.ModuleValueSupervision
            {
              modeName = MainWindow.listRoomController.room.supervisions[indexSM].modeName,
              supervisionId = MainWindow.listRoomController.room.supervisions[indexSM].supervisionId,
              flowControllerId = MainWindow.listRoomController.room.ElementId,
              value = null,
            };

            MainWindow.listRoomController.room.supervisions.RemoveAt(indexSM);
            MainWindow.listRoomController.room.supervisions.Insert(indexSM, tempModuleValueSupervision);
          }
        }
        #region actions spéciales pour les volets
        // A shutter on output 0 clears the mrDndRc entry that named it; output 1 is checked the
        // same way below.
        if (MainWindow.listRoomController.room.peripherals[0].listOutput[0].choiceOfModeOfUse == "Shutter")
        {
          int indexShutter = MainWindow.listRoomController.room.supervisions.FindIndex(module => module.value == MainWindow.listRoomController.room.peripherals[0].listOutput[0].name &&
          module.modeName == SupervisionStruct.ModuleSupervision.mrDndRc);

          if (indexShutter != -1)
          {
            AProject.ModuleValueSupervision tempMVS = new AProject.ModuleValueSupervision();

            tempMVS.modeName = MainWindow.listRoomController.room.supervisions[indexShutter].modeName;
            tempMVS.supervisionId = MainWindow.listRoomController.room.supervisions[indexShutter].supervisionId;
            tempMVS.flowControllerId = MainWindow.listRoomController.room.ElementId;
            tempMVS.value = null;
            MainWindow.listRoomController.room.supervisions.RemoveAt(indexShutter);
            MainWindow.listRoomController.room.supervisions.Insert(indexShutter, tempMVS);
          }
        }
        if (MainWindow.listRoomController.room.peripherals[0].listOutput[1].choiceOfModeOfUse == "Shutter")
        {
          int indexShutter = MainWindow.listRoomController.room.supervisions.FindIndex(module => module.value == MainWindow.listRoomController.room.peripherals[0].listOutput[1].name &&
          module.modeName == SupervisionStruct.ModuleSupervision.mrDndRc);

          if (indexShutter != -1)
          {
            AProject.ModuleValueSupervision tempMVS = new AProject.ModuleValueSupervision();

            tempMVS.modeName = MainWindow.listRoomController.room.supervisions[indexShutter].modeName;
            tempMVS.supervisionId = MainWindow.listRoomController.room.supervisions[indexShutter].supervisionId;
            tempMVS.flowControllerId = MainWindow.listRoomController.room.ElementId;
            tempMVS.value = null;
            MainWindow.listRoomController.room.supervisions.RemoveAt(indexShutter);
            MainWindow.listRoomController.room.supervisions.Insert(indexShutter, tempMVS);
          }
        }
        #endregion
        // All supervisions are written in one bulk update, including entries that did not change.
        DataAccessTool.UpdateBulkSupervision(MainWindow.listRoomController.room.supervisions);
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de reconstruire un objet avec les nouvelles valeurs du RPC RC
    /// </summary>
    /// <param name="objectName"> Nom de l'objet pour le créer </param>
    /// <param name="isActif"> Actif </param>
    /// <param name="ind"> Variable de parcours arbitraire des items de la liste à traiter </param>
    /// <param name="listItem"> Liste des items qui ont été modifiés </param>
    /// <param name="actualObjectSCS"> Objet dont il faut changer les valeurs venant du RPC RC </param>
    /// <param name="objectTemp"> Nouvel objet </param>
    private void UpdateObiObject(string objectName, bool isActif, int ind, List<UC_TabItemSettingPeripheral> listItem, AProject.ObjectSCS actualObjectSCS, out AProject.ObjectSCS objectTemp)
    {
      objectTemp = new AProject.ObjectSCS();
      try
      {
        objectTemp.objectSCSId = actualObjectSCS.objectSCSId;
        objectTemp.objectName = objectName;
        objectTemp.isActif = isActif;
        // listTempProperties is both the shared field and the out argument of the builder, which
        // fills it.
        listTempProperties = new List<AProject.Property>();
        // Reconstruire l'objet volet avec ses différentes propriétés
        BuildingObiActShutter(objectTemp, actualObjectSCS, ind, listItem, out listTempProperties);
        objectTemp.listeProperties = listTempProperties;
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }

    /// <summary>
    /// Permet de supprimer le lien des outputs dans les scénarios, scènes et supervision quand on change le périphérique
    /// </summary>
    /// <param name="output">L'output à effacer dans tous les scénarios, scènes et supervision </param>
    private void DeleteLinkWithThisOutput(AProject.Output output)
    {
      try
      {
        // The peripheral is found by the id in output.indexPeripheral, but scenario outputs and
        // scenes below are compared with its position in the list.
        int indexPeri = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == output.indexPeripheral);
        // If no peripheral matches, indexPeri is -1, this throws, and the error is logged with
        // nothing changed.
        AProject.Peripheral peri = MainWindow.listRoomController.room.peripherals[indexPeri];
        List<AProject.Scenario> lisT = new List<AProject.Scenario>();
        AProject.Scenario tempS = new AProject.Scenario();
        // i follows the position of the scenario in the old list, used to free its instance.
        int i = 0;
        foreach (AProject.Scenario theLink in MainWindow.listRoomController.room.scenarios)
        {
          List<AProject.ScenarioOutput> tempOutP = new List<AProject.ScenarioOutput>();
          List<AProject.ScenarioScene> tempSceP;

          // Suppression des outputs dans les scénarios
          foreach (AProject.ScenarioOutput item in theLink.scenarioOutputs)
          {
            AProject.ScenarioOutput tempO = item;

            // Si c'est le bon périphérique mais pas le même output ou si ce n'est pas le bon périphérique
            if ((indexPeri == tempO.output.indexPeripheral && tempO.output.name != output.name) || indexPeri != tempO.output.indexPeripheral)
            {
              tempOutP.Add(tempO);
            }
            else
            {
              // Si c'est le bon périphérique et le même output, supprimer le lien dans la bdd
              DataAccessTool.DeleteScenarioOutputInstance(tempO.output.outputId);
            }
          }

          // Suppression des outputs dans les scènes
          tempSceP = new List<AProject.ScenarioScene>();
          foreach (AProject.ScenarioScene items in theLink.scenarioScenes)
          {
            // Si c'est le bon périphérique mais pas le même output ou si ce n'est pas le bon périphérique
            if ((indexPeri == items.indexPeripheral && peri.listOutput[items.indexOutputChoise].name != output.name) ||
                indexPeri != items.indexPeripheral)
            {
              tempSceP.Add(items);
            }
            else
            {
              // Si c'est le bon périphérique et le même output, supprimer le lien dans la bdd
              DataAccessTool.DeleteScenarioScene(items.sceneId);
            }
          }

          // Changer le scénario s'il reste des outputs ou des scènes
          if (tempOutP.Count != 0 || tempSceP.Count != 0)
          {
            tempS = theLink;
            tempS.scenarioOutputs = tempOutP;
            tempS.scenarioScenes = tempSceP;
            lisT.Add(tempS);
          }

          // Si c'est fini, on doit retirer le scenarios
          if (tempSceP.Count == 0 && tempOutP.Count == 0)
          {
            // Supprimer le scenario dans la bdd
            DataAccessTool.DeleteScenario(theLink.scenarioId);

            // Rendre disponible une instance pour le scénario à ajouter
            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ChangeToNotOccupiedInstanceIfDeleteLink(i);

            // Changer la valeur de la supervision correspondante en null
            int indexSM = MainWindow.listRoomController.room.supervisions.FindIndex(module => module.value == theLink.name &&
            (module.modeName == SupervisionStruct.ModuleSupervision.scenarioN1 || module.modeName == SupervisionStruct.ModuleSupervision.scenarioN2 ||
             module.modeName == SupervisionStruct.ModuleSupervision.scenarioN3 || module.modeName == SupervisionStruct.ModuleSupervision.scenarioN4 ||
             module.modeName == SupervisionStruct.ModuleSupervision.scenarioN5));

            // The supervision entry keeps its id and gets a null value, so the row is updated and
            // not deleted.
            if (indexSM != -1)
            {
              AProject.ModuleValueSupervision tempModuleValueSupervision = new AProject.ModuleValueSupervision
              {
                modeName = MainWindow.listRoomController.room.supervisions[indexSM].modeName,
                supervisionId = MainWindow.listRoomController.room.supervisions[indexSM].supervisionId,
                flowControllerId = MainWindow.listRoomController.room.ElementId,
                value = null,
              };

              MainWindow.listRoomController.room.supervisions.RemoveAt(indexSM);
              MainWindow.listRoomController.room.supervisions.Insert(indexSM, tempModuleValueSupervision);
            }
            DataAccessTool.UpdateBulkSupervision(MainWindow.listRoomController.room.supervisions);
          }
          i++;
        }
        // The room's scenario list is replaced by the scenarios kept; references held elsewhere to
        // the old list are not updated.
        MainWindow.listRoomController.room.scenarios = lisT;
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
      }
    }
    #endregion
  }
}
