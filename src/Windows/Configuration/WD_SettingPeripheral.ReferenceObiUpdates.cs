/*
 * Builds in-memory copies of a peripheral's OBI objects and properties from the settings tabs. The
 * dimmer and actuator routines fill the properties of the shared objectTemp field for one output.
 * The multifunction routines release the project's actuator and shutter instances and check that
 * enough are free. They then either rebuild one object per output through UpdateObiObject, or take
 * the instances back and warn the user. The room-controller routine walks every OBI object and
 * passes relay, special-shutter and DALI-dimmer objects to helpers. Any object or property with id
 * 0 is created through DataAccessTool as it is met.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using Product_Configuration_Tool.UC.Tools.Configuration;

using DataAccessTool = Product_Configuration_Tool.DataAccess.DataAccessTool;
using System.Linq;
using System.Windows;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Classe partielle - Etapes de la gestion de la mise a jours des natures fonctionnelles 
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        #region Method - Mise à jour Nature fontionelle dimmer ou Télérupteur

        /// <summary>
        /// Mise a jours des naturefonctionnelle en dimmer
        /// </summary>
        /// <param name="output"></param>
        /// <param name="theOutput"></param>
        /// <param name="i"></param>
        /// <param name="nbOutput"></param>
        /// <param name="listItem"></param>
        /// <param name="listTempProperties"></param>
        private void UpdateObiDimmerRef(AProject.Peripheral output, AProject.Peripheral theOutput, int i, int nbOutput, List<UC_TabItemSettingPeripheral> listItem, string dimmerScsRecallEnable, string dimmerScsMinLevel, string dimmerScsMaxLevel, string dimmerScsFadeRateOnOff, string dimmerScsFadeRateDim, string dimmerScsFadeRateLevel, string dimmerScsLoadType, out List<AProject.Property> listTempProperties)
        {
            // Assigned before the try so the out parameter is set even when an exception is
            // logged. The method relies on this.objectTemp already being this output's object, and
            // on nbOutput indexing both peripheral.listObjectObi and listItem.
            listTempProperties = new List<AProject.Property>();
            try
            {
                // Only the name of the shared objectTemp field is overwritten here; its id and
                // active flag stay as the caller set them.
                this.objectTemp.objectName = "OBJECT_OUTPUT_DIMMER_SCS";
                // Mise a jour du OBI .....
                if (objectTemp.objectSCSId == 0)
                {
                    // An id of 0 means the object has no database row yet. The new id is stored
                    // back on objectTemp so the property rows created below are linked to it.
                    int objectSCSId = DataAccessTool.CreateObjectObi(objectTemp.objectName, this.peripheral.peripheralId, objectTemp.isActif);
                    this.objectTemp.objectSCSId = objectSCSId;
                }

                listTempProperties = new List<AProject.Property>();

                /* A la page R-34 du pdf sur l'adressage SCS - Pour les produits dimmmer on charge trois propriétés celle ci sont pour le controle soit on update ou soit
                 * on charge les infos de fonctionnement */
                foreach (AProject.Property property in peripheral.listObjectObi[nbOutput].listeProperties)
                {
                    // Each stored property becomes a fresh copy that keeps its id, so the
                    // originals in peripheral.listObjectObi are not modified by this method.
                    var tempProp = new AProject.Property();
                    tempProp.propertyId = property.propertyId;
                    // Properties not flagged isUpdate are carried over with their stored value;
                    // only flagged ones are recomputed from the string parameters or the tab
                    // controls.
                    if (!property.isUpdate)
                    {
                        tempProp.isUpdate = false;
                        tempProp.name = property.name;
                        tempProp.value = property.value;
                    }
                    else
                    {
                        tempProp.isUpdate = true;
                        tempProp.name = property.name;

                        // Cette sortie est bien un dimmer 
                        switch (property.name)
                        {
                            case "PROP_SCS_OUTPUT_DIMMER_STATE_RECALL_ENABLE":

                                // A non-empty dimmerScsRecallEnable is stored as given; otherwise
                                // the Disable radio button chooses between "0" and "1".
                                if (dimmerScsRecallEnable != "")
                                {
                                    tempProp.value = dimmerScsRecallEnable;
                                }
                                else
                                {
                                    if (listItem[nbOutput].UC_PropertyDimmer.RB_Disable.IsChecked == true)
                                    {
                                        tempProp.value = "0";// On envoi le message uniqument si celui ci change 
                                    }
                                    else
                                    {
                                        tempProp.value = "1"; // On envoi systematiquement le message - Message 13 (page 10 de la doc unbsi) 
                                    }
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_MIN_LEVEL":
                                // A non-empty dimmerScsMinLevel wins; otherwise the minimum-level
                                // slider's text is used.
                                if (dimmerScsMinLevel != "")
                                {
                                    tempProp.value = dimmerScsMinLevel;
                                }
                                else
                                {
                                    // The slider's text box is stored with every occurrence of
                                    // POURCENT removed.
                                    tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text.ToString().Replace(POURCENT, "");
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_MAX_LEVEL":
                                if (dimmerScsMaxLevel != "")
                                {
                                    tempProp.value = dimmerScsMaxLevel;
                                }
                                else
                                {
                                    // Same conversion as the minimum level: the slider text with
                                    // every POURCENT removed.
                                    tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text.ToString().Replace(POURCENT, "");
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_FADE_RATE_ON_OFF":
                                if (dimmerScsFadeRateOnOff != "")
                                {
                                    tempProp.value = dimmerScsFadeRateOnOff;
                                }
                                else
                                {
                                    // After POURCENTTOSECOND is removed, a "0" is appended, so a
                                    // remaining "2" is stored as "20".
                                    tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderFadeRateOnOff.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "") + "0";
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_FADE_RATE_DIM":
                                if (dimmerScsFadeRateDim != "")
                                {
                                    tempProp.value = dimmerScsFadeRateDim;
                                }
                                else
                                {
                                    // Decimal text is scaled by dropping the comma, and whole
                                    // numbers by appending "0". After POURCENTTOSECOND is removed,
                                    // "1,5" becomes "15" and "2" becomes "20", so both hold the
                                    // value times ten when at most one decimal digit is shown.
                                    if(listItem[nbOutput].UC_PropertyDimmer.UC_SliderFadeRateDim.TB_ValueSetting.Text.Contains(","))
                                    {
                                        tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderFadeRateDim.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "").Replace(",", "");
                                    }
                                    else
                                    {
                                        tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderFadeRateDim.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "").Replace(",", "") + "0";
                                    }
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_FADE_RATE_LEVEL":
                                if (dimmerScsFadeRateLevel != "")
                                {
                                    tempProp.value = dimmerScsFadeRateLevel;
                                }
                                else
                                {
                                    // Same scaling as the on/off fade rate: POURCENTTOSECOND
                                    // removed, then "0" appended.
                                    tempProp.value = listItem[nbOutput].UC_PropertyDimmer.UC_SliderFadeRateLevel.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "") + "0";
                                }
                                break;
                            case "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE":
                                if (dimmerScsLoadType != "")
                                {
                                    tempProp.value = dimmerScsLoadType;
                                }
                                else
                                {
                                    // The stored load type is the Tag of the selected combo item,
                                    // not its displayed text.
                                    ComboBoxItem _item = (ComboBoxItem)listItem[nbOutput].UC_PropertyDimmer.CB_LoadType.SelectedItem;
                                    tempProp.value = _item.Tag.ToString();
                                }
                                break;
                        }
                    }

                    // Mise a jour de l'identifiant de la propriété ...
                    if (tempProp.propertyId == 0)
                    {
                        // Only properties without a database row are created here, with the value
                        // just computed and the objectTemp id from above. Existing rows keep their
                        // id and are not written by this method.
                        tempProp.propertyId = DataAccessTool.CreateObjectObiProperty(tempProp.name, tempProp.value, this.objectTemp.objectSCSId, tempProp.isUpdate);
                    }

                    // The list is returned through the out parameter only; it is not attached to
                    // objectTemp here.
                    listTempProperties.Add(tempProp);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at low priority and not rethrown; the out list keeps
                // whatever was added before the failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Mise a jours des naturefonctionnelle en Telerupteur
        /// </summary>
        /// <param name="output"></param>
        /// <param name="theOutput"></param>
        /// <param name="i"></param>
        /// <param name="nbOutput"></param>
        /// <param name="listItem"></param>
        /// <param name="listTempProperties"></param>
        private void UpdateObiActuatorRef(AProject.Peripheral output, AProject.Peripheral theOutput, int i, int nbOutput, List<UC_TabItemSettingPeripheral> listItem, out List<AProject.Property> listTempProperties)
        {
            // Same pattern as the dimmer routine, for an actuator output. objectTemp must already
            // be this output's object, nbOutput indexes both peripheral.listObjectObi and
            // listItem, and the list exists even after a logged failure.
            listTempProperties = new List<AProject.Property>();
            try
            {
                // Only the name of the shared objectTemp field is changed; its id and active flag
                // come from the caller.
                this.objectTemp.objectName = "OBJECT_OUTPUT_ACTUATOR_SCS";
                // Mise a jour du OBI .....
                if (objectTemp.objectSCSId == 0)
                {
                    // A zero id is replaced by a newly created database row, so the property rows
                    // below can reference it.
                    int objectSCSId = DataAccessTool.CreateObjectObi(objectTemp.objectName, this.peripheral.peripheralId, objectTemp.isActif);
                    this.objectTemp.objectSCSId = objectSCSId;
                }

                /* Mis a jour de la nature fonctionnelle des sorties */
                foreach (AProject.Property property in peripheral.listObjectObi[nbOutput].listeProperties)
                {
                    var tempProp = new AProject.Property();
                    tempProp.propertyId = property.propertyId;
                    // Unflagged properties are copied with their stored value and stay unflagged.
                    if (!property.isUpdate)
                    {
                        tempProp.isUpdate = false;
                        tempProp.name = property.name;
                        tempProp.value = property.value;
                    }
                    else
                    {
                        tempProp.isUpdate = true;
                        tempProp.name = property.name;
                        // Every flagged property receives the recall-enable value, whatever its
                        // name. A non-empty actuatorScsRecallEnable field overrides the Disable
                        // radio button on listItem[nbOutput].
                        if (actuatorScsRecallEnable != "")
                        {
                            tempProp.value = actuatorScsRecallEnable;
                        }
                        else
                        {
                            if (listItem[nbOutput].UC_PropertyActuatorScs.RB_Disable.IsChecked == true)
                            {
                                tempProp.value = "0";// On envoi le message uniqument si celui ci change 
                            }
                            else
                            {
                                tempProp.value = "1"; // On envoi systematiquement le message - Message 13 (page 10 de la doc unbsi) 
                            }
                        }
                    }

                    // Mise a jour de l'identifiant de la propriété ...
                    if (tempProp.propertyId == 0)
                    {
                        // Rows are created only for properties with id 0, using the value chosen
                        // above.
                        tempProp.propertyId = DataAccessTool.CreateObjectObiProperty(tempProp.name, tempProp.value, this.objectTemp.objectSCSId, tempProp.isUpdate);
                    }

                    listTempProperties.Add(tempProp);
                }
            }
            catch (Exception ex)
            {
                // Logged at low priority and not rethrown; the returned list holds the properties
                // built before the failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Method - Mise à jour Nature fontionelle Multifontion 2 ou 4 sorties

        /// <summary>
        /// Mis a jour de la nature fonctionnelle des sorties (Multifontion 2 outputs)
        /// </summary>
        /// <param name="output"></param>
        /// <param name="theOutput"></param>
        /// <param name="i"></param>
        /// <param name="listItem"></param>
        /// <param name="validNbInstance"></param>
        private void UpdateObiRefMiltiFuction2Outputs(AProject.Peripheral output, AProject.Peripheral theOutput, int i, List<UC_TabItemSettingPeripheral> listItem, bool validNbInstance, out List<AProject.ObjectSCS> listTempObjectSCS)
        {
            // Set before the try so the caller always receives a list. It stays empty when
            // instances are lacking or when an exception occurs first.
            listTempObjectSCS = new List<AProject.ObjectSCS>();
            try
            {
                /* On décrémente d'abord tout sauvegardé à 0 - pour ensuite repartir sur des bases saines par rapport à l'objet instancier */
                for (int y = 0; y < output.listOutput.Count; y++)
                {
                    // Each output's saved choiceOfModeOfUse decides which instance list it is
                    // released from. Any value other than "Actuator" is released as a shutter
                    // instance.
                    if (output.listOutput[y].choiceOfModeOfUse == "Actuator")
                    {
                        // An actuator right after a shutter is skipped. With saved modes Shutter,
                        // Actuator only one shutter instance is released; with Actuator, Actuator
                        // two actuator instances are released.
                        if (y != 0)
                        {
                            // On empêche le calcul d'occurrence pour les premières valeurs choisit autrement l'on sera en négatif
                            if (output.listOutput[y - 1].choiceOfModeOfUse != "Shutter")
                            {
                                MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                        }
                    }
                    else
                    {
                        MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS);
                    }
                }

                // Availability is checked after the releases, so instances held by this
                // peripheral's previous configuration count as free. The check's result replaces
                // the incoming validNbInstance.
                VerifIfNbInstanceDispoInMulti2Outputs(listItem, out validNbInstance);

                if (validNbInstance)
                {
                    #region Mise à jours des variables - Nature fonctionelle

                    // Output Volet (Choix utilisateur en premiére sortie)
                    if (listItem[0].CB_Type.Text.Contains(MainWindow.translatorManager.translatorManagerVariables.shutter))
                    {
                        // If the first tab's type text contains the translated shutter label, the
                        // layout is shutter then actuator; anything else is treated as two
                        // actuators. objectTemp is reset before each UpdateObiObject call, which
                        // replaces it through its out parameter.
                        this.objectTemp = new AProject.ObjectSCS();
                        AProject.ObjectSCS theObjectSCS = this.peripheral.listObjectObi[0];
                        UpdateObiObject("OBJECT_OUTPUT_SHUTTER_SCS", true, 0, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[1];
                        // The output that follows the shutter is rebuilt with false as the second
                        // argument. nbOfUnits then records 1, the number of calls made with true.
                        UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", false, 1, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);
                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 1;
                    }
                    else // Sinon Actuator - Actuator (Choix utilisateur en premiére sortie)
                    {
                        // Both outputs become actuator objects passed true, each read from its own
                        // tab item, and nbOfUnits records 2.
                        AProject.ObjectSCS theObjectSCS = new AProject.ObjectSCS();
                        for (int y = 0; y < 2; y++)
                        {
                            this.objectTemp = new AProject.ObjectSCS();
                            theObjectSCS = this.peripheral.listObjectObi[y];
                            UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", true, y, listItem, theObjectSCS, out this.objectTemp);
                            listTempObjectSCS.Add(this.objectTemp);
                        }
                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 2;
                    }

                    #endregion
                }
                else
                {
                    // When instances are lacking, the release pattern is walked again with
                    // getInstance, taking one instance for each release made above. No object list
                    // is built.
                    for (int y = 0; y < output.listOutput.Count; y++)
                    {
                        if (output.listOutput[y].choiceOfModeOfUse == "Actuator")
                        {
                            if (y != 0)
                            {
                                // On empêche le calcul d'occurrence pour les premières valeurs choisit autrement l'on sera en négatif
                                if (output.listOutput[y - 1].choiceOfModeOfUse != "Shutter")
                                {
                                    MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS");
                                }
                            }
                            else
                            {
                                MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS");
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_SHUTTER_SCS");
                        }
                    }
                    // The user is warned with the translated attention title and the instance
                    // message; listTempObjectSCS stays empty in this branch.
                    var message = new WD_Message
                    {
                        LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                        TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNbInstance, Margin = new Thickness(-22, 5, 10, 10) }
                    };
                    message.SetOnlyCloseProperty();
                    message.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                // Logged at low priority; objects already added to the out list stay in it.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Mis a jour de la nature fonctionnelle des sorties (Multifontion 4 outputs)
        /// </summary>
        /// <param name="output"></param>
        /// <param name="theOutput"></param>
        /// <param name="i"></param>
        /// <param name="listItem"></param>
        /// <param name="validNbInstance"></param>
        private void UpdateObiRefMiltiFuction4Outputs(AProject.Peripheral output, AProject.Peripheral theOutput, int i, List<UC_TabItemSettingPeripheral> listItem, bool validNbInstance, out List<AProject.ObjectSCS> listTempObjectSCS)
        {
            // Same sequence as the two-output routine for four outputs. When the check passes,
            // listItem and this.peripheral.listObjectObi must each hold at least four entries.
            listTempObjectSCS = new List<AProject.ObjectSCS>();
            try
            {
                /* On décrémente d'abord tout sauvegardé à 0 - pour ensuite repartire sur des bases saines par rapport à l'objet instancier */
                for (int y = 0; y < output.listOutput.Count; y++)
                {
                    // Release rule as in the two-output routine. With saved modes Shutter,
                    // Actuator, Shutter, Actuator only two shutter instances are released, since
                    // each actuator follows a shutter.
                    if (output.listOutput[y].choiceOfModeOfUse == "Actuator")
                    {
                        if (y != 0)
                        {
                            // On empêche le calcul d'occurrence pour les premières valeurs choisit autrement l'on sera en négatif
                            if (output.listOutput[y - 1].choiceOfModeOfUse != "Shutter")
                            {
                                MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                        }
                    }
                    else
                    {
                        MainWindow.listRoomController.menu.projet.ReleaseAInstance(output.listOutput[y].instance, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS);
                    }
                }

                // The check runs against counts that now include this peripheral's released
                // instances; its result replaces the incoming validNbInstance.
                VerifIfNbInstanceDispoInMulti4Outputs(listItem, out validNbInstance);

                if (validNbInstance)
                {
                    #region Mise à jours des variables - Nature fonctionelle

                    // Output 1 actuator - 2 actuator - 3 actuator - 4 actuator (Premier cas - Choix utilisateur en premiére sortie)
                    if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
                    {
                        // Layouts are matched by exact equality of all four tab type texts with
                        // the translated labels, unlike the two-output routine. A layout that
                        // matches none of the four branches adds no objects and leaves nbOfUnits
                        // unchanged. In every branch nbOfUnits equals the number of
                        // UpdateObiObject calls made with true: 4 here.
                        AProject.ObjectSCS theObjectSCS = new AProject.ObjectSCS();
                        for (int y = 0; y < 4; y++)
                        {
                            this.objectTemp = new AProject.ObjectSCS();
                            theObjectSCS = this.peripheral.listObjectObi[y];
                            UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", true, y, listItem, theObjectSCS, out this.objectTemp);
                            listTempObjectSCS.Add(this.objectTemp);
                        }
                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 4;
                    }
                    // Output 1 shutter - 2 actuator - 3 actuator - 4 actuator (Deuxiéme cas - Choix utilisateur en premiére sortie)
                    else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
                    {
                        // Shutter on output 1, then three actuators. The actuator at index 1,
                        // right after the shutter, gets false, giving three true calls and
                        // nbOfUnits 3.
                        this.objectTemp = new AProject.ObjectSCS();
                        /* Sortie Volet */
                        AProject.ObjectSCS theObjectSCS = this.peripheral.listObjectObi[0];
                        UpdateObiObject("OBJECT_OUTPUT_SHUTTER_SCS", true, 0, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        /* Sortie Actionneur 1 */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[1];
                        UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", false, 1, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        // Sorties Actionneur 2 & 3
                        for (int y = 2; y < 4; y++)
                        {
                            this.objectTemp = new AProject.ObjectSCS();
                            theObjectSCS = this.peripheral.listObjectObi[y];
                            UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", true, y, listItem, theObjectSCS, out this.objectTemp);
                            listTempObjectSCS.Add(this.objectTemp);
                        }

                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 3;
                    }
                    // Output 1 actuator - 2 actuator - 3 shutter - 4 actuator (Troisiéme cas - Choix utilisateur en premiére sortie)
                    else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
                    {
                        // Shutter on output 3. The two leading actuators and the shutter are
                        // passed true, and the actuator at index 3 that follows the shutter is
                        // passed false, so nbOfUnits is 3.
                        AProject.ObjectSCS theObjectSCS = new AProject.ObjectSCS();
                        for (int y = 0; y < 2; y++)
                        {
                            this.objectTemp = new AProject.ObjectSCS();
                            theObjectSCS = this.peripheral.listObjectObi[y];
                            UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", true, y, listItem, theObjectSCS, out this.objectTemp);
                            listTempObjectSCS.Add(this.objectTemp);
                        }

                        /* Sortie Volet */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[2];
                        UpdateObiObject("OBJECT_OUTPUT_SHUTTER_SCS", true, 2, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        /* Sortie Actionneur */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[3];
                        UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", false, 3, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);
                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 3;
                    }
                    // Output 1 shutter - 2 actuator - 3 shutter - 4 actuator (Quatriéme cas - Choix utilisateur en premiére sortie)
                    else if (listItem[0].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && listItem[1].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator && listItem[2].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.shutter && listItem[3].CB_Type.Text == MainWindow.translatorManager.translatorManagerVariables.actuator)
                    {
                        /* Sortie Volet */
                        this.objectTemp = new AProject.ObjectSCS();
                        // Two shutter pairs. Indices 0 and 2 are shutters passed true and indices
                        // 1 and 3 are actuators passed false, giving nbOfUnits 2.
                        AProject.ObjectSCS theObjectSCS = this.peripheral.listObjectObi[0];
                        UpdateObiObject("OBJECT_OUTPUT_SHUTTER_SCS", true, 0, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        /* Sortie Actionneur */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[1];
                        UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", false, 1, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        /* Sortie Volet */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[2];
                        UpdateObiObject("OBJECT_OUTPUT_SHUTTER_SCS", true, 2, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);

                        /* Sortie Actionneur */
                        this.objectTemp = new AProject.ObjectSCS();
                        theObjectSCS = this.peripheral.listObjectObi[3];
                        UpdateObiObject("OBJECT_OUTPUT_ACTUATOR_SCS", false, 3, listItem, theObjectSCS, out this.objectTemp);
                        listTempObjectSCS.Add(this.objectTemp);
                        // Sauvegarde du nombre d'unité enregistrée pour l'actionneur
                        theOutput.periphUnits.nbOfUnits = 2;
                    }

                    #endregion
                }
                else
                {
                    // When instances are lacking, the same pattern is walked with getInstance, one
                    // call per release made above, and the user is warned; no objects are built.
                    for (int y = 0; y < output.listOutput.Count; y++)
                    {
                        if (output.listOutput[y].choiceOfModeOfUse == "Actuator")
                        {
                            if (y != 0)
                            {
                                // On empêche le calcul d'occurrence pour les premières valeurs choisit autrement l'on sera en négatif
                                if (output.listOutput[y - 1].choiceOfModeOfUse != "Shutter")
                                {
                                    MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS");
                                }
                            }
                            else
                            {
                                MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_ACTUATOR_SCS");
                            }
                        }
                        else
                        {
                            MainWindow.listRoomController.menu.projet.getInstance("OBJECT_OUTPUT_SHUTTER_SCS");
                        }
                    }
                    var message = new WD_Message
                    {
                        LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention },
                        TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNbInstance, Margin = new Thickness(-22, 5, 10, 10) }
                    };
                    message.SetOnlyCloseProperty();
                    message.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                // Logged at low priority; objects already added to the out list stay in it.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion
        
        #region Method - Mise à jour Obi - RC
        
        /// <summary>
        /// Mise a jour Obi - RC
        /// </summary>
        /// <param name="output"></param>
        /// <param name="i"></param>
        /// <param name="listItem"></param>
        private void UpdateObiRoomController(AProject.Peripheral output, int i, List<UC_TabItemSettingPeripheral> listItem, out List<AProject.ObjectSCS> listTempObjectSCS, out bool isBroadcast)
        {
            // Both outs are set before the try so they hold defined values even when an exception
            // is logged. isBroadcast stays false unless a DALI dimmer object sets it.
            listTempObjectSCS = new List<AProject.ObjectSCS>();
            isBroadcast = false;
            try
            {
                string output1ModeOfOperation = ""; // OUTPUT_1_MODE_OF_OPERATION
                // indexObjectRelay and indexObjectShutter are fields passed to the helpers. The
                // shutter index starts at 0 and rises by one per OBJECT_SPECIAL_SHUTTER met, while
                // the relay index stays at 2 throughout this routine.
                this.indexObjectRelay = 2;
                this.indexObjectShutter = 0;
                // Output 1 Shutter
                string output1MinimumTimeLength = ""; // OUTPUT_1_MINIMUM_TIME_LENGTH
                string output1Speed = ""; // OUTPUT_1_SPEED
                string output1Position = ""; // OUTPUT_1_POSITION
                // All output1 strings stay empty in this routine and are handed unchanged to the
                // relay and shutter helpers.
                string output1Above = ""; // OUTPUT_1_ABOVE

                // On parcourt la liste des objet OBI presentent parmi ceux ci : OBJECT_INFORMATIONS_GENETAL/OBJECT_HWCONFIGURATION/OBJECT_RELAY/OBJECT_SPECIAL_SHUTTER
                foreach (AProject.ObjectSCS objectObi in this.peripheral.listObjectObi)
                {
                    // Each stored object is mirrored in a fresh objectTemp with the same id and
                    // name, forced active. The field is replaced on every pass and given to the
                    // helper for this object.
                    this.objectTemp = new AProject.ObjectSCS();
                    this.objectTemp.objectSCSId = objectObi.objectSCSId;
                    this.objectTemp.objectName = objectObi.objectName;
                    this.objectTemp.isActif = true;

                    // Mise a jour du OBI .....
                    if (objectTemp.objectSCSId == 0)
                    {
                        // Objects without a row are created first, so any property rows made for
                        // them point to the new id.
                        int objectSCSId = DataAccessTool.CreateObjectObi(objectTemp.objectName, this.peripheral.peripheralId, this.objectTemp.isActif);
                        this.objectTemp.objectSCSId = objectSCSId;
                    }

                    // Three object names are handed to helpers that receive listTempObjectSCS;
                    // every other object is copied property by property in the last branch.
                    if (objectObi.objectName == "OBJECT_RELAY")
                    {
                        UpdateObiOjectRelay(this.objectTemp, objectObi, listItem, output1ModeOfOperation, this.indexObjectRelay, listTempObjectSCS);
                    }
                    else if (objectObi.objectName == "OBJECT_SPECIAL_SHUTTER")
                    {
                        UpdateObiOjectShutterRC(this.objectTemp, objectObi, listItem, this.indexObjectShutter, output1MinimumTimeLength, output1Speed, output1Position, output1Above, listTempObjectSCS);
                        this.indexObjectShutter++;
                    }
                    else if (objectObi.objectName == "OBJECT_OUTPUT_DIMMER_DALI")
                    {
                        // isBroadcast is overwritten by each call, so with several DALI dimmer
                        // objects it reflects the last one processed.
                        UpdateObiOjectDimmerDali(this.objectTemp, objectObi, listItem, listTempObjectSCS, out isBroadcast);
                    }
                    else
                    {
                        this.objectTemp.objectName = objectObi.objectName;

                        // The shared listTempProperties field gets a new list per object, so each
                        // object keeps its own list even though the field is reused.
                        this.listTempProperties = new List<AProject.Property>();

                        foreach (AProject.Property objectProperty in objectObi.listeProperties)
                        {
                            var tempProp = new AProject.Property();
                            tempProp.propertyId = objectProperty.propertyId;
                            // Properties of these other objects keep their stored value and are
                            // flagged isUpdate false.
                            tempProp.isUpdate = false;
                            tempProp.name = objectProperty.name;
                            tempProp.value = objectProperty.value;

                            // Mise a jour de l'identifiant de la propriété ...
                            if (tempProp.propertyId == 0)
                            {
                                // Missing property rows are created under the object id obtained
                                // above.
                                int objectPropId = DataAccessTool.CreateObjectObiProperty(tempProp.name, tempProp.value, this.objectTemp.objectSCSId, tempProp.isUpdate);
                                tempProp.propertyId = objectPropId;
                            }

                            listTempProperties.Add(tempProp);
                        }

                        this.objectTemp.listeProperties = this.listTempProperties;
                        this.objectTemp.isActif = true;

                        listTempObjectSCS.Add(this.objectTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at low priority; objects processed before the failure remain in the out
                // list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void UpdateObiOjectDimmerDali(AProject.ObjectSCS objectTemp, AProject.ObjectSCS objectObi, List<UC_TabItemSettingPeripheral> listItem, List<AProject.ObjectSCS> listTempObjectSCS, out bool isBroadcast) 
        {
            // isBroadcast is set before the try so it is defined even if an exception occurs
            // before the addressing property is reached. The objectTemp parameter hides the field
            // of the same name; the room-controller routine passes that field, so both refer to
            // the same object.
            isBroadcast = false;
            try
            {
                objectTemp.objectName = "OBJECT_OUTPUT_DIMMER_DALI";

                // The shared field gets a new list here, which the object keeps once it is
                // assigned below.
                this.listTempProperties = new List<AProject.Property>();

                foreach (AProject.Property objectProperty in objectObi.listeProperties)
                {
                    var tempProp = new AProject.Property();

                    tempProp.propertyId = objectProperty.propertyId;
                    // Every property here is flagged isUpdate, including those whose stored value
                    // is kept by the default branch.
                    tempProp.isUpdate = true;
                    tempProp.name = objectProperty.name;

                    switch (objectProperty.name)
                    {
                        case "PROP_DALI_OUTPUT_DIMMER_STATE_RECALL_ENABLE":

                            // All DALI settings are read from the panel on listItem[14], so the
                            // tab list must hold at least fifteen items.
                            if (listItem[14].UC_PropertyDali.RB_Disable.IsChecked == true)
                            {
                                tempProp.value = "0";// On envoi le message uniqument si celui ci change 
                            }
                            else
                            {
                                tempProp.value = "1"; // On envoi systematiquement le message - Message 13 (page 10 de la doc unbsi) 
                            }

                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_MIN_LEVEL":
                            // Minimum, maximum and physical minimum levels are stored as slider
                            // text with every POURCENT removed.
                            tempProp.value = listItem[14].UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text.ToString().Replace(POURCENT, "");
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_MAX_LEVEL":
                            tempProp.value = listItem[14].UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text.ToString().Replace(POURCENT, "");
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_FADE_RATE_ON_OFF":
                            // After POURCENTTOSECOND is removed, a "0" is appended, so a remaining
                            // "3" is stored as "30".
                            tempProp.value = listItem[14].UC_PropertyDali.UC_SliderFadeRateOnOff.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "") + "0";
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_FADE_RATE_DIM":
                            // As in the SCS dimmer, "1,5" becomes "15" by dropping the comma, and
                            // "2" becomes "20" by appending a zero.
                            if (listItem[14].UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text.Contains(","))
                            {
                                tempProp.value = listItem[14].UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "").Replace(",", "");
                            }
                            else
                            {
                                tempProp.value = listItem[14].UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "") + "0";

                            }
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_FADE_RATE_LEVEL":
                            tempProp.value = listItem[14].UC_PropertyDali.UC_SliderFadeRateLevel.TB_ValueSetting.Text.ToString().Replace(POURCENTTOSECOND, "") + "0";
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_PHYSICAL_MIN_LEVEL":
                            tempProp.value = listItem[14].UC_PropertyDali.UC_PhysicalMinLevel.TB_ValueSetting.Text.ToString().Replace(POURCENT, "");
                            break;
                        case "PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING":
                            // The radio button picks the stored addressing value, "254" when
                            // Broadcast is checked and "128" otherwise, and reports the choice
                            // through isBroadcast.
                            if (listItem[14].UC_PropertyDali.RB_Broadcast.IsChecked == true)
                            {
                                tempProp.value = "254";
                                isBroadcast = true;
                            }
                            else
                            {
                                tempProp.value = "128";
                                isBroadcast = false;
                            }
                            break;
                        default:
                            // Names without a case keep their stored value.
                            tempProp.value = objectProperty.value;
                            break;
                    }

                    // Mise a jour de l'identifiant de la propriété ...
                    if (tempProp.propertyId == 0)
                    {
                        // Property rows missing from the database are created under objectTemp's
                        // id with the value just set.
                        int objectPropId = DataAccessTool.CreateObjectObiProperty(tempProp.name, tempProp.value, objectTemp.objectSCSId, tempProp.isUpdate);
                        tempProp.propertyId = objectPropId;
                    }

                    listTempProperties.Add(tempProp);
                }

                // The finished list and the active flag are set on the object, which is then
                // appended to the caller's list.
                objectTemp.listeProperties = this.listTempProperties;
                objectTemp.isActif = true;

                listTempObjectSCS.Add(objectTemp);
            }
            catch (Exception ex)
            {
                // Logged at low priority; after a failure the object is not appended to
                // listTempObjectSCS.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion
    }
}
