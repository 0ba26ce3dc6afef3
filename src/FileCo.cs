/*
 * Writes CONFIG.CO into the configured directory as one <OBJECT> block of KEY=VALUE lines. The
 * values come from static state on MainWindow: the first peripheral's info becomes the hostname,
 * the system management settings supply the DHCP mode and addresses, and one user and password
 * pair is written for the web, FTP and Telnet entries. Any exception goes to App.managedError
 * instead of reaching the caller.
 */
using System;
using System.IO;

namespace Product_Configuration_Tool
{
    internal class FileCo
    {
        public void WriteFileCo()
        {
            try
            {
                string text = ApplicationSettings.FileConfigDirPath + "\\CONFIG.CO";
                // Any earlier file is removed, so the output holds only the lines written below.
                if (File.Exists(text))
                {
                    File.Delete(text);
                }
                StreamWriter streamWriter = new StreamWriter(text);
                streamWriter.WriteLine("<OBJECT>");
                streamWriter.WriteLine("PROP_CONFIG_IP_IDENTIFIER=0x0000");
                streamWriter.WriteLine("PROP_CONFIG_IP_OBJECT_NAME=NETIP1");
                streamWriter.WriteLine("PROP_CONFIG_IP_OBJECT_TYPE=513");
                // Needs at least one peripheral. Spaces become underscores and colons are dropped,
                // so "Room A: 1" gives "Room_A:_1" and then "Room_A_1".
                streamWriter.WriteLine("PROP_CONFIG_IP_HOSTNAME=" + MainWindow.listRoomController.room.peripherals[0].info.Replace(" ", "_").Replace(":", ""));
                // A static address turns DHCP off, and a non-static one turns it on.
                if (!MainWindow.listRoomController.systemManagement.isStatic)
                {
                    streamWriter.WriteLine("PROP_CONFIG_IP_DHCP=ON");
                }
                else
                {
                    streamWriter.WriteLine("PROP_CONFIG_IP_DHCP=OFF");
                }
                streamWriter.WriteLine("PROP_CONFIG_IP_IP_ADDRESS=" + MainWindow.listRoomController.systemManagement.ipAddress);
                streamWriter.WriteLine("PROP_CONFIG_IP_MASK_ADDRESS=" + MainWindow.listRoomController.systemManagement.ipMaskAddress);
                streamWriter.WriteLine("PROP_CONFIG_IP_GATEWAY_ADDRESS=" + MainWindow.listRoomController.systemManagement.gateway);
                streamWriter.WriteLine("PROP_CONFIG_IP_DNS_ADDRESS_1=" + MainWindow.listRoomController.systemManagement.dnsServer);
                // The second DNS entry and the SNTP address are written with no value.
                streamWriter.WriteLine("PROP_CONFIG_IP_DNS_ADDRESS_2=");
                streamWriter.WriteLine("PROP_CONFIG_IP_SNTP=OFF");
                streamWriter.WriteLine("PROP_CONFIG_IP_SNTP_ADDRESS=");
                streamWriter.WriteLine("PROP_CONFIG_IP_WEB=ON");
                streamWriter.WriteLine("PROP_CONFIG_IP_WEB_LOGIN=" + MainWindow.user);
                streamWriter.WriteLine("PROP_CONFIG_IP_WEB_PASSWORD=" + MainWindow.password);
                streamWriter.WriteLine("PROP_CONFIG_IP_FTP=ON");
                streamWriter.WriteLine("PROP_CONFIG_IP_FTP_LOGIN=" + MainWindow.user);
                streamWriter.WriteLine("PROP_CONFIG_IP_FTP_PASSWORD=" + MainWindow.password);
                streamWriter.WriteLine("PROP_CONFIG_IP_TELNET=ON");
                streamWriter.WriteLine("PROP_CONFIG_IP_TELNET_LOGIN=" + MainWindow.user);
                streamWriter.WriteLine("PROP_CONFIG_IP_TELNET_PASSWORD=" + MainWindow.password);
                streamWriter.WriteLine("</OBJECT>");
                streamWriter.Dispose();
            }
            catch (Exception ex)
            {
                // The failure is recorded at normal priority under the general error code, and the
                // method returns without rethrowing.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
    }
}
