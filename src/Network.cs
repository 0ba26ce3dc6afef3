/*
 * Chooses the network adapter the application works on and publishes its IPv4 address.
 * InitializeNetworkInterface reads the adapter description saved under
 * Configuration/InterfaceReseaux in the config ini file and looks for an adapter with that
 * description. When there is no file or no match, it falls back to GetFirstInterface, which picks
 * a non-Bluetooth wired or wireless adapter and writes its description back to the ini file so
 * later runs can match it. The chosen address and name end up in BacnetTool.ipAddress and
 * MainWindow.listRoomController.interfaceSelected. Exceptions are reported through
 * App.managedError instead of propagating.
 */
using Product_Configuration_Tool.Windows;
using System;
using System.Net.NetworkInformation;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows;
using System.Net.Sockets;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Network Class
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Permet de récupérer la liste des différents interfaces réseaux si il existe un fichier de config.ini utilise l interface enregistré
        /// Si valeur non trouvé sélectionne le premiere interface possible
        /// </summary>
        public void InitializeNetworkInterface()
        {
            try
            {
                ///Récupération des interfaces réseaux
                string fillConfig = ApplicationSettings.ConfigIniFilePath;
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                WD_UpdateParameters.Interfaces listInterfaces = new WD_UpdateParameters.Interfaces();

                if (System.IO.File.Exists(fillConfig))
                {
                    string networkInterfaceName = "";
                    ConfigIniParser parser = new ConfigIniParser(fillConfig);

                    string an_Interface = parser.GetKey("Configuration", "InterfaceReseaux");

                    if (!String.IsNullOrEmpty(an_Interface))
                    {
                        networkInterfaceName = an_Interface;
                        // The saved name is published before any adapter is checked, so it stays
                        // selected even when no adapter with that description exists and no
                        // fallback with an address replaces it.
                        MainWindow.listRoomController.interfaceSelected = an_Interface;
                    }

                    foreach (NetworkInterface adapter in networkInterfaces)
                    {
                        adapter.GetIPProperties();

                        // Adapters are matched on their Description, not their Name or Id, with a
                        // case-sensitive ordinal comparison.
                        if (adapter.Description == networkInterfaceName)
                        {
                            listInterfaces.Name = adapter.Description;
                            foreach (UnicastIPAddressInformation ip in adapter.GetIPProperties().UnicastAddresses)
                            {
                                if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    // Each IPv4 address overwrites the previous one, so the last
                                    // one listed wins. An adapter with only IPv6 addresses gets a
                                    // Name but no IPAdress.
                                    listInterfaces.IPAdress = ip.Address.ToString();
                                }
                            }
                        }
                    }

                    // Name stays null only when no adapter's description matched the saved value.
                    if (listInterfaces.Name == null)
                    {
                        // The out parameter replaces listInterfaces with a fresh object built by
                        // GetFirstInterface.
                        GetFirstInterface(networkInterfaces, out listInterfaces);
                    }
                }
                else
                {
                    GetFirstInterface(networkInterfaces, out listInterfaces);
                }

                // A null or empty IPAdress fails this test, so ipAddress is only overwritten
                // when an IPv4 address was found.
                if (!String.IsNullOrEmpty(listInterfaces.IPAdress))
                {
                    BacnetTool.ipAddress = listInterfaces.IPAdress;
                    MainWindow.listRoomController.interfaceSelected = listInterfaces.Name;
                }
            }
            catch (Exception e)
            {
                // Errors are swallowed after being reported, so BacnetTool.ipAddress keeps
                // whatever value it had before.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }

        }

        /// <summary>
        /// Récupère la première interface valide
        /// </summary>
        private void GetFirstInterface(NetworkInterface[] adapters, out WD_UpdateParameters.Interfaces an_Interface)
        {
            an_Interface = new WD_UpdateParameters.Interfaces();
            try
            {
                // The first wired or wireless adapter that is not Bluetooth is examined; if there
                // is none, the result stays empty and nothing is saved. An empty adapter
                // array throws here and is reported by the catch.
                int first = Array.FindIndex(adapters, a => (a.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || a.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    && a.Description.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0);
                // FindIndex returns -1 when no adapter qualifies. Falling back to 0 keeps the
                // index usable, and the same type and Bluetooth checks below then reject that
                // adapter, so nothing is saved.
                if (first < 0)
                {
                    first = 0;
                }
                adapters[first].GetIPProperties();

                if (adapters[first].NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || adapters[first].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    if (adapters[first].Description.IndexOf("bluetooth", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        an_Interface.Name = adapters[first].Description;

                        foreach (UnicastIPAddressInformation ip in adapters[first].GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                an_Interface.IPAdress = ip.Address.ToString();
                            }
                        }
                        // The description is saved even when no IPv4 address was found, so the
                        // next run selects this adapter by name. Without SaveSettings the key
                        // would not be written to the file.
                        ConfigIniParser parser = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
                        parser.SetKey("Configuration", "InterfaceReseaux", an_Interface.Name);
                        parser.SaveSettings();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures here leave an_Interface as the empty object created above, and the
                // caller then skips updating the address.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }
    }
}
