/*
 * Provides a settings window for the application language and for the network interface used by
 * BacnetTool. The constructor lists four languages and preselects the current one. The interface
 * combo's Initialized handler fills both the combo and MyInterfaces from the machine's Ethernet
 * and Wi-Fi adapters. BT_Ok_Click maps the chosen language back to a code and finds the chosen
 * adapter in MyInterfaces by name. It writes both values to the ini file through ConfigIniParser
 * and sets the controller's interface and BacnetTool.ipAddress. OpenWindow and CloseWindow dim and
 * restore the owner, and Alt+F4 is blocked by the shared ALT_F4 flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_UpdateParameters.xaml
    /// </summary>
    public partial class WD_UpdateParameters : Window
    {
        private BrushConverter bc = new BrushConverter();
        private BacnetTool bacnet = new BacnetTool();
        /// <summary>
        /// Pairs an adapter's description, stored in Name, with its last IPv4 address. IPAdress
        /// stays null if the adapter has none.
        /// </summary>
        public struct Interfaces
        {
            public string Name;
            public string IPAdress;
        }
        /// <summary>
        /// CB_ChoiceReseaux_Initialized fills this list in the same order as the combo's items.
        /// BT_Ok_Click searches it by Name to get the IP address.
        /// </summary>
        List<Interfaces> MyInterfaces = new List<Interfaces>();
        string BacnetWhoisFilePath = "";
        string BacnetReadPropertiesFilePath = "";

        private bool ALT_F4;

        public WD_UpdateParameters()
        {
            InitializeComponent();

            CB_refLangue.Items.Add(MainWindow.translatorManager.translatorManagerVariables.english);
            CB_refLangue.Items.Add(MainWindow.translatorManager.translatorManagerVariables.french);
			CB_refLangue.Items.Add(MainWindow.translatorManager.translatorManagerVariables.italian);
			CB_refLangue.Items.Add(MainWindow.translatorManager.translatorManagerVariables.chinese);
            // The handler is unhooked while the index is set, so the start-up selection does not
            // open the language message. It is hooked again after the last check.
            CB_refLangue.SelectionChanged -= CB_refLangue_SelectionChanged;
            // Each code maps to the index of its item in the order added above; for example, "it"
            // selects index 2. An unknown code leaves SelectedIndex at -1.
            if (Translator.applicationLanguage == "en")
            {
                CB_refLangue.SelectedIndex = 0;
            }
            if (Translator.applicationLanguage == "fr")
            {
                CB_refLangue.SelectedIndex = 1;
            }
			if (Translator.applicationLanguage == "it")
			{
				CB_refLangue.SelectedIndex = 2;
			}
			if (Translator.applicationLanguage == "ch")
			{
				CB_refLangue.SelectedIndex = 3;
			}
			CB_refLangue.SelectionChanged += CB_refLangue_SelectionChanged;

            LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleTransfertDiagnostic;
            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelUpdate;
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;

            LA_refLangue.Content = MainWindow.translatorManager.translatorManagerLabels.labelrefLangue;
            LA_Version.Content = MainWindow.translatorManager.translatorManagerLabels.version;
            // Shows the executing assembly's version as Major.Minor.Build.Revision.
            TB_MessageLanguage.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LA_MessageReseaux.Content = MainWindow.translatorManager.translatorManagerLabels.labelChoiceInterface;

            // Both paths are built from BacnetTool's executable path plus a fixed relative folder
            // under Library.
            BacnetWhoisFilePath = bacnet.GetExecutablePath() + @"\Library\bacnetool\bacwi.bat";
            BacnetReadPropertiesFilePath = bacnet.GetExecutablePath() + @"\Library\bacnetool\bacrp.bat";
        }

        public void OpenWindow()
        {
            try
            {
                Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                Show();
            }
            catch (Exception e)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
			}
        }

        public void CloseWindow()
        {
            try
            {
                // CloseWindow sets the background to white here; OpenWindow sets it to black.
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
			catch (Exception e)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
			}
        }

        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.CloseWindow();
            }
			catch (Exception exception)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
			}
        }
        private void BT_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SaveSettings is called only after both keys are set, so an exception before it
                // skips that call and leaves the window open.
                ConfigIniParser iniSettings = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
                string languageName = "english";

                // The selected item is compared with each translated language name in turn, and
                // the last match wins. With nothing selected, SelectedItem is null and ToString
                // throws, and the catch logs it. If no name matches, "english" is written while
                // applicationLanguage keeps its old value.
                if (CB_refLangue.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.french)
                {
                    languageName = "french";
                    Translator.applicationLanguage = "fr";
                }
                if (CB_refLangue.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.english)
                {
                    languageName = "english";
                    Translator.applicationLanguage = "en";
                }
				if (CB_refLangue.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.italian)
				{
					languageName = "italian";
					Translator.applicationLanguage = "it";
				}
				if (CB_refLangue.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.chinese)
				{
					languageName = "chinese";
					Translator.applicationLanguage = "ch";
				}
				iniSettings.SetKey("Configuration", "Language", languageName);
                // The combo text is matched against each Name, and the first match sets the
                // controller's interface, the ini key and the static BacnetTool.ipAddress. With no
                // match, for example empty text, none of these three change and only the language
                // key is saved.
                string interfaceSelected = CB_ChoiceReseaux.Text;
                foreach (Interfaces ADMIN in MyInterfaces)
                {
                    if (ADMIN.Name == interfaceSelected)
                    {
                        MainWindow.listRoomController.interfaceSelected = interfaceSelected;
                        iniSettings.SetKey("Configuration", "InterfaceReseaux", MainWindow.listRoomController.interfaceSelected);
                        BacnetTool.ipAddress = ADMIN.IPAdress;
                        break;
                    }
                }
                // Closing through CloseWindow also restores the owner's background and opacity and
                // passes true for the main window.
                iniSettings.SaveSettings();
                this.CloseWindow();
            }
            catch (Exception exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
            }
        }

        /// <summary>
        /// Runs when the combo is initialized, so the list holds the adapters present at that
        /// moment and is not refreshed afterwards.
        /// </summary>
        private void CB_ChoiceReseaux_Initialized(object sender, EventArgs e)
        {
            // Mise  jour de la liste des interfaces
            try
            {
                // Parcours les interfaces rseau
                foreach (System.Net.NetworkInformation.NetworkInterface network in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    System.Net.NetworkInformation.IPInterfaceProperties properties = network.GetIPProperties();

                    // Only Wi-Fi and Ethernet adapters are kept. The Bluetooth exclusion is a
                    // case-sensitive match on the description.
                    if (network.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211 || network.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
                    {
                        // Exclut les interfaces Bluetooth
                        if (!network.Description.Contains("Bluetooth"))
                        {
                            Console.WriteLine(network.Name);
                            Console.WriteLine(network.Description);

                            Interfaces MonINterface = new Interfaces();
                            MonINterface.Name = network.Description;
                            // Each IPv4 unicast address overwrites the previous one, so when an
                            // adapter has two, the second is kept. IPv6 addresses are skipped.
                            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation unicast in network.GetIPProperties().UnicastAddresses)
                            {
                                if (unicast.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                {
                                    Console.WriteLine(unicast.Address.ToString());
                                    MonINterface.IPAdress = unicast.Address.ToString();
                                }
                            }

                            // Ajoute l'interface  la comboBox
                            CB_ChoiceReseaux.Items.Add(MonINterface.Name);
                            // Adding to the combo and to MyInterfaces at the same time keeps the
                            // two in the same order. Two adapters with the same description give
                            // two equal combo items, and BT_Ok_Click then takes the first.
                            MyInterfaces.Add(MonINterface);

                            // This check runs after every addition, so the saved interface is
                            // selected as soon as its description has been added. An empty saved
                            // value selects nothing.
                            if (MainWindow.listRoomController.interfaceSelected != "" && CB_ChoiceReseaux.Items.Contains(MainWindow.listRoomController.interfaceSelected))
                                CB_ChoiceReseaux.SelectedItem = MainWindow.listRoomController.interfaceSelected;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
            }
        }

        private void CB_refLangue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Each user change opens a new WD_Message with the language notice. The choice
                // itself is applied only by BT_Ok_Click.
                WD_Message wD_Message = new WD_Message();
                wD_Message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                wD_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageLanguage;
                // WD_Message.OpenWindow takes the room list's window as its owner, not this
                // window.
                wD_Message.OpenWindow();
            }
            catch (Exception exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window_KeyDown sets this flag. Cancelling once and clearing it lets CloseWindow's
            // Close proceed afterwards.
            if (this.ALT_F4 == true)
            {
                e.Cancel = true;
                this.ALT_F4 = false;
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The current key state is checked, so any key press while Alt and F4 are both held
            // arms the cancel.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    this.ALT_F4 = true;
                }
            }
        }
    }
}
