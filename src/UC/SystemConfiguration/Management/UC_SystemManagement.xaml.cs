/*
 * Edits a room controller's network and BACnet settings through three child controls and writes
 * them to the database. The constructor fills labels from the translator, hosts the IP
 * configuration, BACnet management and BACnet object controls, and copies values from the shared
 * MainWindow.listRoomController.systemManagement into them. When no instance is stored, it derives
 * a BACnet instance from the first peripheral's id. Save validates the fields, rewrites the first
 * peripheral's OBJECT_DEVICE properties, copies the controls back into systemManagement and
 * creates or updates its record. OK saves and returns to the room menu only when Save succeeds;
 * Cancel returns without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;
using System.Windows.Media.Animation;
using Product_Configuration_Tool.DataAccess;
using static Product_Configuration_Tool.AProject;

namespace Product_Configuration_Tool.UC.SystemConfiguration.Management
{
    /// <summary>
    /// Logique d'interaction pour UC_SystemManagement.xaml
    /// </summary>
    /// 
    public partial class UC_SystemManagement : UserControl
    {
        /// <summary>
        /// Child controls are created once in the constructor; Save reads their text boxes, radio
        /// buttons and validation rules directly through these references.
        /// </summary>
        public UC_IpConguration uc_ipConfiguration;
        public UC_BacnetManagement uc_bacnetManagement;
        public UC_BacnetObject uc_bacnetObjet;
        public UC_SystemManagement()
        {
            InitializeComponent();

            // Assumes the room has at least one peripheral; peripherals[0] is the one peripheral
            // this class reads and edits, for the title, the BACnet instance and the OBJECT_DEVICE
            // update.
            LA_Title.Content = MainWindow.listRoomController.room.peripherals[0].info + " - " + MainWindow.translatorManager.translatorManagerLabels.labelNameBtnSystemManagement;
            LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_IpConfiguration.Content = MainWindow.translatorManager.translatorManagerLabels.labelIpConfiguration;
            LA_BacnetConfiguration.Content = MainWindow.translatorManager.translatorManagerLabels.labelBacnetConfiguration;


            // The menu button carries the cancel label and is wired to the cancel handler, so it
            // leaves without saving.
            BT_Menu.Click += new RoutedEventHandler(BT_Cancel_Click);
            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelFinish;
            BT_Ok.Click += new RoutedEventHandler(BT_OK_Click);

            //Création des sous UC
            this.uc_ipConfiguration = new UC_IpConguration();
            // Each child is created before the initialisation below, which writes straight into
            // these instances.
            this.GD_ContentIpConfiguration.Children.Add(uc_ipConfiguration);

            this.uc_bacnetManagement = new UC_BacnetManagement();
            this.GD_ContentBacnetConfiguration.Children.Add(uc_bacnetManagement);

            this.uc_bacnetObjet = new UC_BacnetObject();
            this.GD_ContentbacnetObjectProprietaire.Children.Add(uc_bacnetObjet);

            //Initialise ipconfiguration
            if (MainWindow.listRoomController.systemManagement.isStatic == true)
            {
                // isStatic true checks the static button, and any other value checks DHCP, so
                // exactly one of the two starts checked.
                uc_ipConfiguration.RB_Static.IsChecked = true;
            }
            else
            {
                uc_ipConfiguration.RB_Dhcp.IsChecked = true;
            }

            //Initialise visibilité bacnet objet
            if (MainWindow.listRoomController.systemManagement.isBacnetOpen == true)
            {
                // Same pattern for object visibility: isBacnetOpen true checks Visible, and
                // anything else checks Hidden.
                uc_bacnetObjet.RB_Visible.IsChecked = true;
            }
            else
            {
                uc_bacnetObjet.RB_Hidden.IsChecked = true;
            }

            if (MainWindow.listRoomController.systemManagement.ipAddress != null && MainWindow.listRoomController.systemManagement.ipAddress != "")
            {
                string[] ipChar = MainWindow.listRoomController.systemManagement.ipAddress.Split('.');
                uc_ipConfiguration.data.TheIpAdd = ipChar[0];
                uc_ipConfiguration.data.TheIpAdd1 = ipChar[1];
                uc_ipConfiguration.data.TheIpAdd2 = ipChar[2];
                uc_ipConfiguration.data.TheIpAdd3 = ipChar[3];
            }
            else if (MainWindow.AddressIp != "")
            {
                // This fallback exists for the IP address only; mask, gateway and DNS have no
                // fallback and keep whatever the data object holds when nothing is stored.
                string[] ipChar = MainWindow.AddressIp.Split('.');
                uc_ipConfiguration.data.TheIpAdd = ipChar[0];
                uc_ipConfiguration.data.TheIpAdd1 = ipChar[1];
                uc_ipConfiguration.data.TheIpAdd2 = ipChar[2];
                uc_ipConfiguration.data.TheIpAdd3 = ipChar[3];
            }

            // Mask, gateway and DNS use the same four-part split, each only when its stored string
            // is non-empty.
            if (MainWindow.listRoomController.systemManagement.ipMaskAddress != null && MainWindow.listRoomController.systemManagement.ipMaskAddress != "")
            {
                string[] ipMaskChar = MainWindow.listRoomController.systemManagement.ipMaskAddress.Split('.');
                uc_ipConfiguration.data.TheIpMaskAdd = ipMaskChar[0];
                uc_ipConfiguration.data.TheIpMaskAdd1 = ipMaskChar[1];
                uc_ipConfiguration.data.TheIpMaskAdd2 = ipMaskChar[2];
                uc_ipConfiguration.data.TheIpMaskAdd3 = ipMaskChar[3];
            }

            if (MainWindow.listRoomController.systemManagement.gateway != null && MainWindow.listRoomController.systemManagement.gateway != "")
            {
                string[] ipGatewayChar = MainWindow.listRoomController.systemManagement.gateway.Split('.');
                uc_ipConfiguration.data.TheIpGateway = ipGatewayChar[0];
                uc_ipConfiguration.data.TheIpGateway1 = ipGatewayChar[1];
                uc_ipConfiguration.data.TheIpGateway2 = ipGatewayChar[2];
                uc_ipConfiguration.data.TheIpGateway3 = ipGatewayChar[3];
            }

            if (MainWindow.listRoomController.systemManagement.dnsServer != null && MainWindow.listRoomController.systemManagement.dnsServer != "")
            {
                string[] ipDnsChar = MainWindow.listRoomController.systemManagement.dnsServer.Split('.');
                uc_ipConfiguration.data.TheDnsAdd = ipDnsChar[0];
                uc_ipConfiguration.data.TheDnsAdd1 = ipDnsChar[1];
                uc_ipConfiguration.data.TheDnsAdd2 = ipDnsChar[2];
                uc_ipConfiguration.data.TheDnsAdd3 = ipDnsChar[3];
            }


            //Met a jour le Bacnet inqtance si l'id est different de l'id initial, c'ets a dire apres un paire

            if (MainWindow.listRoomController.room.peripherals[0].id != "" && MainWindow.listRoomController.room.peripherals[0].id != "00:04:74:::" && MainWindow.listRoomController.systemManagement.bacnetInstance == 0)
            {
                // Runs only when the id is non-empty, differs from "00:04:74:::" and no instance
                // is stored (0). Characters from index 12 on, with colons removed, are parsed as
                // hexadecimal: "00:04:74:12:34:56" gives "34:56", then "3456", then 13398. The id
                // must therefore be at least 12 characters long.
                int value = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[0].id.Substring(12).Replace(":", ""),16);
                
                // The derived value goes into systemManagement at once, so it stays in memory even
                // if the page is cancelled; it reaches the database only through Save.
                MainWindow.listRoomController.systemManagement.bacnetInstance = value;

                // The child control's data object may be null at this point, so one is created
                // before the instance number is shown.
                if (uc_bacnetManagement.data == null)
                {
                    uc_bacnetManagement.data = new Data();
                }
                uc_bacnetManagement.data.TheBacnetInstanceNumber = MainWindow.listRoomController.systemManagement.bacnetInstance.ToString();
            }

        }





       
        /// <summary>
        /// En cliquant sur le bouton Ok, j'enregistre les données puis je retourne au menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_OK_Click(object sender, RoutedEventArgs e)
        {
            // Navigation happens only when Save returns true; when a check fails, the page stays
            // open with the user's entries. Save logs its own exceptions, so this catch covers
            // getting and showing the room menu.
            try
            {
                if (Save())
                {
                    MainWindow.curentStep = StepsInProject.menu;
                    // The room menu returned by TheMenu replaces this control as the content of
                    // TI_Item.
                    Menus.UC_MenuRoom uc_menuRoom = MainWindow.listRoomController.menu.TheMenu();
                    MainWindow.listRoomController.TI_Item.Content = uc_menuRoom;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Sauve data
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Stays false unless every check passes and the database calls return. A failed
            // validation writes nothing, because every write sits inside the innermost condition.
            // An exception is logged and also yields false, but changes made before it stay in
            // place.
            bool blSave = false;
            try
            {
                //On vérifie tout les données
                ValidationResult VrbacnetInstanceNumberIsValid = uc_bacnetManagement.validationErrorBacnetInstanceNumber.Validate(uc_bacnetManagement.TB_BacnetInstanceNumber.Text, new CultureInfo("en-US"));

                // Every field is validated against its current text with an en-US culture before
                // anything is written. The rules live in the child controls' validator objects, so
                // this method only combines their IsValid results.
                ValidationResult vr0ipIsValid = uc_ipConfiguration.validationErrorIp.Validate(uc_ipConfiguration.TB_IpAdd.Text, new CultureInfo("en-US"));
                ValidationResult vr0ipIsValid1 = uc_ipConfiguration.validationErrorIp1.Validate(uc_ipConfiguration.TB_IpAdd1.Text, new CultureInfo("en-US"));
                ValidationResult vr0ipIsValid2 = uc_ipConfiguration.validationErrorIp2.Validate(uc_ipConfiguration.TB_IpAdd2.Text, new CultureInfo("en-US"));
                ValidationResult vr0ipIsValid3 = uc_ipConfiguration.validationErrorIp3.Validate(uc_ipConfiguration.TB_IpAdd3.Text, new CultureInfo("en-US"));

                ValidationResult vripMaskIsValid = uc_ipConfiguration.validationErrorIpMask.Validate(uc_ipConfiguration.TB_IpMaskAdd.Text, new CultureInfo("en-US"));
                ValidationResult vripMaskIsValid1 = uc_ipConfiguration.validationErrorIpMask1.Validate(uc_ipConfiguration.TB_IpMaskAdd1.Text, new CultureInfo("en-US"));
                ValidationResult vripMaskIsValid2 = uc_ipConfiguration.validationErrorIpMask2.Validate(uc_ipConfiguration.TB_IpMaskAdd2.Text, new CultureInfo("en-US"));
                ValidationResult vripMaskIsValid3 = uc_ipConfiguration.validationErrorIpMask3.Validate(uc_ipConfiguration.TB_IpMaskAdd3.Text, new CultureInfo("en-US"));

                ValidationResult vrgatewayIsValid = uc_ipConfiguration.validationErrorGateway.Validate(uc_ipConfiguration.TB_Gateway.Text, new CultureInfo("en-US"));
                ValidationResult vrgatewayIsValid1 = uc_ipConfiguration.validationErrorGateway1.Validate(uc_ipConfiguration.TB_Gateway1.Text, new CultureInfo("en-US"));
                ValidationResult vrgatewayIsValid2 = uc_ipConfiguration.validationErrorGateway2.Validate(uc_ipConfiguration.TB_Gateway2.Text, new CultureInfo("en-US"));
                ValidationResult vrgatewayIsValid3 = uc_ipConfiguration.validationErrorGateway3.Validate(uc_ipConfiguration.TB_Gateway3.Text, new CultureInfo("en-US"));


                ValidationResult vrdnsIsValid = uc_ipConfiguration.validationErrorDns.Validate(uc_ipConfiguration.TB_DnsAdd.Text, new CultureInfo("en-US"));
                ValidationResult vrdnsIsValid1 = uc_ipConfiguration.validationErrorDns1.Validate(uc_ipConfiguration.TB_DnsAdd1.Text, new CultureInfo("en-US"));
                ValidationResult vrdnsIsValid2 = uc_ipConfiguration.validationErrorDns2.Validate(uc_ipConfiguration.TB_DnsAdd2.Text, new CultureInfo("en-US"));
                ValidationResult vrdnsIsValid3 = uc_ipConfiguration.validationErrorDns3.Validate(uc_ipConfiguration.TB_DnsAdd3.Text, new CultureInfo("en-US"));

                //IpConfiguration
                bool isConfigurationNotDhcp = true;
                // isConfigurationNotDhcp stays true when RB_Dhcp is checked or its state is null.
                // It turns false only when RB_Dhcp is explicitly unchecked, meaning static
                // addressing, and decides below whether the IP octets must be valid.
                if (uc_ipConfiguration.RB_Dhcp.IsChecked == false)
                {
                    isConfigurationNotDhcp = false;
                }

                // Pushes the four IP text boxes into their binding source. The mask, gateway and
                // DNS boxes are not pushed; their text is read directly further down when the
                // strings are built.
                uc_ipConfiguration.TB_IpAdd.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                uc_ipConfiguration.TB_IpAdd1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                uc_ipConfiguration.TB_IpAdd2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                uc_ipConfiguration.TB_IpAdd3.GetBindingExpression(TextBox.TextProperty).UpdateSource();



                //BacnetInstanceNumber
                if ((VrbacnetInstanceNumberIsValid.IsValid == true) || uc_bacnetManagement.TB_BacnetInstanceNumber.Text == "")
                {


                    //ipConfiguration
                    if (((vr0ipIsValid.IsValid == true && vr0ipIsValid1.IsValid == true && vr0ipIsValid2.IsValid == true && vr0ipIsValid3.IsValid == true && isConfigurationNotDhcp == false) || isConfigurationNotDhcp == true))
                    {
                        // The checks run in order. The BACnet instance must be valid or empty. The
                        // four IP octets must be valid only under static addressing. Mask, gateway
                        // and DNS octets must all be valid in either mode. For example, DHCP with
                        // empty IP boxes passes the IP check even if those octets fail validation.
                        if ((vripMaskIsValid.IsValid == true && vripMaskIsValid1.IsValid == true && vripMaskIsValid2.IsValid == true && vripMaskIsValid3.IsValid == true && vrgatewayIsValid.IsValid && vrgatewayIsValid1.IsValid && vrgatewayIsValid2.IsValid && vrgatewayIsValid3.IsValid && vrdnsIsValid.IsValid == true && vrdnsIsValid1.IsValid == true && vrdnsIsValid2.IsValid == true && vrdnsIsValid3.IsValid == true))
                        {

                            //Je modifie si il y a le param
                            ObjectSCS newObject = new ObjectSCS();
                            // The new object and list replace the OBJECT_DEVICE entry as a whole;
                            // the entry is not edited in place.
                            List<Property> newListProperties = new List<Property>();
                            // FindIndex returns -1 when the first peripheral has no OBJECT_DEVICE
                            // object; the property rewrite is then skipped, but the settings are
                            // still saved.
                            int index = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindIndex(o => o.objectName == "OBJECT_DEVICE");

                            /*
                            modifie model name
                            modifie object name
                            modifie location
                                      
                             */
                            if (index != -1)
                            {
                                // Only the name, isActif and property list are set on the
                                // replacement; anything else keeps the defaults of a new
                                // ObjectSCS. isActif becomes true whatever the old object held.
                                newObject.objectName = MainWindow.listRoomController.room.peripherals[0].listObjectObi[index].objectName;
                                newObject.isActif = true;

                                // Walks the old list in order, so the new list keeps the same
                                // order and count. The three named properties get fresh Property
                                // objects with new values, and every other property is added as
                                // the same instance.
                                foreach (Property itemProperty in MainWindow.listRoomController.room.peripherals[0].listObjectObi[index].listeProperties)
                                {
                                    Property newProperty = new Property();
                                    if (itemProperty.name == "PROP_MODEL_NAME")
                                    {
                                        newProperty.name = "PROP_MODEL_NAME";

                                        // The model name is taken from the peripheral's reference.
                                        newProperty.value = MainWindow.listRoomController.room.peripherals[0].reference;
                                        
                                        newListProperties.Add(newProperty);
                                    }
                                    else if (itemProperty.name == "PROP_OBJECT_NAME")
                                    {
                                        newProperty.name = "PROP_OBJECT_NAME";
                                        // Spaces become underscores, e.g. an info of "Room
                                        // Controller A" gives "Room_Controller_A"; info must not
                                        // be null here.
                                        newProperty.value = MainWindow.listRoomController.room.peripherals[0].info.Replace(" ", "_");

                                        newListProperties.Add(newProperty);
                                    }
                                    else if (itemProperty.name == "PROP_LOCATION")
                                    {
                                        newProperty = new Property();
                                        newProperty.name = "PROP_LOCATION";   
                                        // A null room name falls back to "Room1"; an empty name is
                                        // not null, so it is kept as an empty value.
                                        if (MainWindow.listRoomController.room.ElementName != null)
                                        {
                                            newProperty.value = MainWindow.listRoomController.room.ElementName.Replace(" ", "_");
                                        }
                                        else
                                        {
                                            newProperty.value = "Room1";
                                        }
                                        newListProperties.Add(newProperty);
                                    }
                                    else
                                    {
                                        newListProperties.Add(itemProperty);
                                    }


                                }
                                newObject.listeProperties = newListProperties;

                                // Removing and then inserting at the same index keeps the object's
                                // position in listObjectObi.
                                MainWindow.listRoomController.room.peripherals[0].listObjectObi.RemoveAt(index);
                                MainWindow.listRoomController.room.peripherals[0].listObjectObi.Insert(index, newObject);
                            }

                            //Configuration
                            if (uc_ipConfiguration.RB_Dhcp.IsChecked == false)
                            {
                                // Uses the same test as isConfigurationNotDhcp: only an explicitly
                                // unchecked DHCP button stores static addressing.
                                MainWindow.listRoomController.systemManagement.isStatic = true;
                            }
                            else
                            {
                                MainWindow.listRoomController.systemManagement.isStatic = false;
                            }

                            //Visibilité du bacnet object
                            if (uc_bacnetObjet.RB_Hidden.IsChecked == true)
                            {
                                // Only a checked Hidden button stores isBacnetOpen false; a null
                                // state counts as open.
                                MainWindow.listRoomController.systemManagement.isBacnetOpen = false;
                            }
                            else
                            {
                                MainWindow.listRoomController.systemManagement.isBacnetOpen = true;
                            }


                            //Adresse IP

                            string ipString = "";

                            if (uc_ipConfiguration.TB_IpAdd.Text != "" || uc_ipConfiguration.TB_IpAdd1.Text != "" || uc_ipConfiguration.TB_IpAdd2.Text != "" || uc_ipConfiguration.TB_IpAdd3.Text != "")
                            {
                                ipString = uc_ipConfiguration.TB_IpAdd.Text + "." + uc_ipConfiguration.TB_IpAdd1.Text + "." + uc_ipConfiguration.TB_IpAdd2.Text + "." + uc_ipConfiguration.TB_IpAdd3.Text;
                            }
                            MainWindow.listRoomController.systemManagement.ipAddress = ipString.Replace(" ", "");

                            string ipMaskString = "";
                            // Mask, gateway and DNS follow the same rule: joined with dots when
                            // any box has text, spaces removed, and an empty string otherwise.
                            if (uc_ipConfiguration.TB_IpMaskAdd.Text != "" || uc_ipConfiguration.TB_IpMaskAdd1.Text != "" || uc_ipConfiguration.TB_IpMaskAdd2.Text != "" || uc_ipConfiguration.TB_IpMaskAdd3.Text != "")
                            {
                                ipMaskString = uc_ipConfiguration.TB_IpMaskAdd.Text + "." + uc_ipConfiguration.TB_IpMaskAdd1.Text + "." + uc_ipConfiguration.TB_IpMaskAdd2.Text + "." + uc_ipConfiguration.TB_IpMaskAdd3.Text;
                            }
                            MainWindow.listRoomController.systemManagement.ipMaskAddress = ipMaskString.Replace(" ", "");

                            string gatewayString = "";
                            if (uc_ipConfiguration.TB_Gateway.Text != "" || uc_ipConfiguration.TB_Gateway1.Text != "" || uc_ipConfiguration.TB_Gateway2.Text != "" || uc_ipConfiguration.TB_Gateway3.Text != "")
                            {
                                gatewayString = uc_ipConfiguration.TB_Gateway.Text + "." + uc_ipConfiguration.TB_Gateway1.Text + "." + uc_ipConfiguration.TB_Gateway2.Text + "." + uc_ipConfiguration.TB_Gateway3.Text;
                            }
                            MainWindow.listRoomController.systemManagement.gateway = gatewayString.Replace(" ", "");

                            string dnsString = "";
                            if (uc_ipConfiguration.TB_DnsAdd.Text != "" || uc_ipConfiguration.TB_DnsAdd1.Text != "" || uc_ipConfiguration.TB_DnsAdd2.Text != "" || uc_ipConfiguration.TB_DnsAdd3.Text != "")
                            {
                                dnsString = uc_ipConfiguration.TB_DnsAdd.Text + "." + uc_ipConfiguration.TB_DnsAdd1.Text + "." + uc_ipConfiguration.TB_DnsAdd2.Text + "." + uc_ipConfiguration.TB_DnsAdd3.Text;
                            }
                            MainWindow.listRoomController.systemManagement.dnsServer = dnsString.Replace(" ", "");

                            //bacnet instance number
                            MainWindow.listRoomController.systemManagement.bacnetInstance = 0;

                            // The instance is reset to 0 and replaced only when the box has text,
                            // so an empty box stores 0, and the next opening derives the instance
                            // from the peripheral id again. Non-numeric text makes Convert.ToInt32
                            // throw, which the catch below turns into a false result.
                            if (uc_bacnetManagement.TB_BacnetInstanceNumber.Text != "")
                            {
                                MainWindow.listRoomController.systemManagement.bacnetInstance = Convert.ToInt32(uc_bacnetManagement.TB_BacnetInstanceNumber.Text);
                            }

                            // Links the settings to the room through its ElementId before the
                            // record is written.
                            MainWindow.listRoomController.systemManagement.flowControllerId = MainWindow.listRoomController.room.ElementId;

                            // A systemManagementId of 0 means no database row exists yet.
                            // CreateSystemManagement is called and the id it returns is stored, so
                            // later saves take the update branch.
                            if (MainWindow.listRoomController.systemManagement.systemManagementId != 0)
                            {
                                DataAccessTool.UpdateSystemManagement(MainWindow.listRoomController.systemManagement);
                            }
                            else
                            {
                                MainWindow.listRoomController.systemManagement.systemManagementId = DataAccessTool.CreateSystemManagement(MainWindow.listRoomController.systemManagement);
                            }

                            // Runs after either branch, so a newly created record also receives an
                            // update call straight after creation.
                            DataAccessTool.UpdateSystemManagement( MainWindow.listRoomController.systemManagement);

                            blSave = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged at normal priority with the general code, and the method
                // returns false, so the OK handler does not navigate.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return blSave;
        }
 
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns to the room menu without calling Save, so nothing is written to the
                // database here. Values the constructor already placed in systemManagement, such
                // as a derived BACnet instance, stay in memory.
                MainWindow.curentStep = StepsInProject.menu;
                Menus.UC_MenuRoom uc_menuRoom = MainWindow.listRoomController.menu.TheMenu();
                MainWindow.listRoomController.TI_Item.Content = uc_menuRoom;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
