/*
 * Runs BACnet command-line tools as hidden child processes and turns their text output into
 * BacnetDevice records. A Who-Is run is parsed into the static DeviceDetected array: the instance
 * number and IP endpoint come from each row, ConnectionStatus from a ping, and MacAdress from the
 * Windows ARP table. Device properties are then read into DicProperty, and the array is narrowed
 * to devices whose model name matches a RoomControllerReference description. The decoders and
 * isCompatibleProduct address devices by index into whatever DeviceDetected holds at that moment,
 * so property reads must finish before the array is replaced by its filtered copy. Port and
 * interface environment variables must be set before the tools run.
 */
namespace Product_Configuration_Tool
{
    using Product_Configuration_Tool.ClassesRessouces;
    using Product_Configuration_Tool.ClassesRessouces.Helpers;
    using Product_Configuration_Tool.Windows;
    using GalaSoft.MvvmLight.Messaging;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Text;

    /// <summary>
    /// This class is use to excute a direct access to the bacnet dos exe(bacrp) providing a scan of the device accessible on LAN/WAN.
    /// </summary>
    public class BacnetTool
    {
        /// <summary>
        /// Static, so every BacnetTool instance shares it. Each scan decoder replaces it with a new
        /// array sized from the "Total Devices" count, and later with the compatible subset. The
        /// property decoders and isCompatibleProduct index into whichever array is current.
        /// </summary>
        public static BacnetDevice[] DeviceDetected = new BacnetDevice[0];
        /// <summary>
        /// Filled only by DecodeOneScanMAC with copies of the devices whose MAC tail matched. It is
        /// recreated only when that decode finds a non-zero device count; otherwise the previous
        /// list stays.
        /// </summary>
        public static List<BacnetDevice> DeviceDetectedMAC = new List<BacnetDevice>();
        public static Process proc = new Process();

        /// <summary>
        /// Exported as BACNET_IFACE to the child tools. It must hold the wanted interface before
        /// the first tool run, because the read, write and multiple-read helpers do not set the
        /// variables themselves and rely on values already present in the process environment.
        /// </summary>
        public static string ipAddress = "";

        #region CONSTANTS
        /// <summary>
        /// BACnet object type of the Device object. Read-property calls address the Device object
        /// whose instance equals the device's own instance number.
        /// </summary>
        private const int OBJECT_DEVICE = 8;
        private const int OBJECT_AUXINPUT = 501;
        private const int OBJECT_SPECIAL_SHUTTER = 516;
        private const int OBJECT_RELAY = 502;
        private const int CALBERIX_ID = 294;
        /// <summary>
        /// Milliseconds allowed to WaitForConnection, compared against Environment.TickCount.
        /// </summary>
        private const int WAITING_FOR_CONNECTION = 65000; //65s

        ///Path of the executable
        private const string BACNET_RP = @"\Library\bacnetool\bacrp.exe";

        #endregion

        /// <summary>
        /// This structure models a device detected by the scan
        /// </summary>
        public struct BacnetDevice
        {
            /// <summary>
            /// BacnetDevice is a value type. Writing DeviceDetected[i].Field changes the array slot
            /// in place, while adding an element to a list stores a copy. IpDevice stays null until
            /// a Who-Is row is decoded into the slot, and the ping and some ARP loops check for
            /// that.
            /// </summary>
            public IPEndPoint IpDevice;
            /// <summary>
            /// Holds the ARP-derived address in colon form, such as "00:1a:2b:3c:4d:5e".
            /// DecodePropertyMacAddress can overwrite it with the raw text of a property reply.
            /// </summary>
            public string MacAdress;
            /// <summary>
            /// Kept as the text token from the Who-Is row and passed unchanged as the tool
            /// argument.
            /// </summary>
            public string BacnetInstance;
            /// <summary>
            /// Set only by the ping step. It is false both for an unanswered ping and for a device
            /// that was never pinged.
            /// </summary>
            public bool ConnectionStatus;
            /// <summary>
            /// Keyed by property identifier; the value is the last non-empty fragment of that
            /// property's reply. The scan creates the dictionary for each slot while building the
            /// array, and copies of the struct share the same dictionary.
            /// </summary>
            public Dictionary<int, string> DicProperty;
        }

        /// <summary>
        /// When non-empty, ARP matching stores a MAC only if it equals this value ignoring case;
        /// the other devices keep their previous MacAdress. It must be in colon form, because the
        /// dashes from the ARP output are converted before the comparison.
        /// </summary>
        public string search_mac;

        public System.IO.Stream Serialisation { set; get; }

        #region Event Handler

        /// <summary>
        /// Receives the array current at the end of a decode: the compatible devices after a scan,
        /// or the MAC-matched copies in DecodeOneScanMAC.
        /// </summary>
        public delegate void BacnetDeviceDetectedEventHandler(BacnetDevice[] BacnetDeviceList);

        /// <summary>
        /// Event fired when the scan procedure succeed
        /// </summary>        
        public event BacnetDeviceDetectedEventHandler BacnetDeviceDetected;

        #endregion

        /// <summary>
        /// Runs a console program hidden, with both streams redirected, and returns its standard
        /// output as one string. A true result only means the process was started and awaited;
        /// neither the exit code nor the collected error text is examined, so callers search the
        /// returned text for error messages. An exception, such as a missing executable, is logged
        /// and gives false with an empty response.
        /// </summary>
        public bool Execute(out string response, string executable, string arguments, bool withCarriageReturn = false)
        {
            try
            {
                response = "";

                // The data handlers run on thread-pool threads while the process writes, which is
                // why each builder is locked before appending.
                var output = new StringBuilder();
                var errors = new StringBuilder();

                using (var process = new Process()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        FileName = executable,
                        Arguments = arguments,
                    },
                })
                {
                    process.OutputDataReceived += (s, e) =>
                    {
                        lock (output)
                        {
                            // Without withCarriageReturn the lines are joined with no separator,
                            // so parsers that split on "\n" see a single element. With it, every
                            // line ends in "\r\n", and the final null Data at end of stream still
                            // adds one "\r\n".
                            output.Append(withCarriageReturn ? e.Data + "\r\n" : e.Data);
                        }
                    };

                    process.ErrorDataReceived += (s, e) =>
                    {
                        lock (errors)
                        {
                            errors.Append(e.Data);
                        }
                    };
                    // Both asynchronous reads start right after Start and before the wait, so the
                    // pipes are drained while the process runs rather than after it exits.
                    process.Start();
                    process.BeginErrorReadLine();
                    process.BeginOutputReadLine();
                    // The parameterless WaitForExit also waits for the redirected streams to reach
                    // end of file after asynchronous reading, so the builders are complete when
                    // they are read below.
                    process.WaitForExit();
                }

                response = output.ToString();

                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                response = "";
                return false;
            }
        }

        /// <summary>
        /// Who-Is with the " -1" argument. Line breaks are kept because the scan parser splits rows
        /// on "\n" and looks for the trailing "\r".
        /// </summary>
        public bool ExecuteWhoIs(out string response)
        {
            SetEnvironmentVariablesForBacnet();
            return Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacwi.exe", " -1", true);
        }

        /// <summary>
        /// The same Who-Is tool, with a device instance passed as the argument in place of " -1".
        /// </summary>
        public bool ExecuteWhoIs(out string response, string deviceInstance)
        {
            SetEnvironmentVariablesForBacnet();
            return Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacwi.exe ", deviceInstance, true);
        }

        /// <summary>
        /// Runs bacts.exe with the " -1" argument after exporting the port and the interface.
        /// </summary>
        public bool ExecuteUpdateTime(out string response)
        {
            SetEnvironmentVariablesForBacnet();
            return Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacts.exe", " -1", true);
        }

        /// <summary>
        /// Reads the firmware property, then strips CR, LF and every space, after turning quotes
        /// into spaces. For example, a reply "\"1.2.3\"" becomes "1.2.3". A failed run gives an
        /// empty string; error text from a run that did start passes through the same cleanup.
        /// </summary>
        public string GetVersionOfDevice(string bacnetInstance)
        {
            SetEnvironmentVariablesForBacnet();
            var response = string.Empty;

            if (ExecuteReadProperty(out response, bacnetInstance, (int) ObjectProperty.Firmware))
            {
                return response.Replace("\r", "").Replace("\n", "").Replace('"', ' ').Replace(" ", "");
            }

            return string.Empty;
        }

        /// <summary>
        /// Same cleanup as GetVersionOfDevice, applied to the model name. The two variables are set
        /// inline with the same values SetEnvironmentVariablesForBacnet would use.
        /// </summary>
        public string GetModelOfDevice(string bacnetInstance)
        {
            System.Environment.SetEnvironmentVariable("BACNET_IP_PORT", "47808");
            System.Environment.SetEnvironmentVariable("BACNET_IFACE", ipAddress);
            var response = string.Empty;

            if (ExecuteReadProperty(out response, bacnetInstance, (int) ObjectProperty.Model_Name))
            {
                return response.Replace("\r", "").Replace("\n", "").Replace('"', ' ').Replace(" ", "");
            }

            return string.Empty;
        }

        /// <summary>
        /// Same call as the second ExecuteWhoIs overload, with the parameters in the other order.
        /// </summary>
        public bool ExecuteWhoIsBacnetInstance(string bacnetInstance, out string response)
        {
            SetEnvironmentVariablesForBacnet();
            return Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacwi.exe", bacnetInstance, true);
        }

        /// <summary>
        /// Arguments are, in order, the device instance, object type 8, the object instance and the
        /// property id. The device's own instance doubles as the object instance because the Device
        /// object is being read. If the output contains the APDU timeout text, the read runs once
        /// more and that run's result and text replace the first. Only one retry is made.
        /// </summary>
        public bool ExecuteReadProperty(out string response, string bacnetInstance, int property)
        {
            var result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrp.exe ", bacnetInstance + " " + OBJECT_DEVICE + " " + bacnetInstance + " " + property, false);

            if (response.Contains("Error: APDU Timeout"))
            {
                result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrp.exe ", bacnetInstance + " " + OBJECT_DEVICE + " " + bacnetInstance + " " + property, false);
            }
            return result;
        }

        /// <summary>
        /// proprieteProperty supplies the rest of the bacwp command line after the instance. The
        /// write is retried once when the TSM timeout text appears.
        /// </summary>
        public bool ExecuteWriteProperty(out string response, string bacnetInstance, string proprieteProperty)
        {
            var result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacwp.exe ", bacnetInstance + " " + proprieteProperty, false);

            if (response.Contains("Error: TSM Timeout"))
            {
                result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacwp.exe ", bacnetInstance + " " + proprieteProperty, false);
            }

            return result;
        }

        /// <summary>
        /// Reads one property from object type OBJECT_AUXINPUT at objetInstance, with the same
        /// single retry on an APDU timeout.
        /// </summary>
        public bool ExecuteReadPropertyAUXINPUT(out string response, string bacnetInstance, int objetInstance, int property)
        {
            var result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrp.exe ", bacnetInstance + " " + OBJECT_AUXINPUT + " " + objetInstance + " " + property, false);

            if (response.Contains("Error: APDU Timeout"))
            {
                result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrp.exe ", bacnetInstance + " " + OBJECT_AUXINPUT + " " + objetInstance + " " + property, false);
            }
            return result;
        }

        /// <summary>
        /// ListPropertyObjet is a list of "type instance properties" groups, in the form
        /// CreateBacrpmToggleLevel builds. It is appended after the instance, with one retry on an
        /// APDU timeout.
        /// </summary>
        public bool ExecuteReadPropertyAuxInputMULTIPLE(out string response, string bacnetInstance, string ListPropertyObjet)
        {
            var result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrpm.exe ", bacnetInstance + " " + ListPropertyObjet, false);

            if (response.Contains("Error: APDU Timeout"))
            {
                result = Execute(out response, GetExecutablePath() + @"\Library\bacnetool\bacrpm.exe ", bacnetInstance + " " + ListPropertyObjet, false);
            }
            return result;
        }

        /// <summary>
        /// Rewrites a batch file so that its bacrp line reads the given property from the Device
        /// object of bacnetInstance. The last line containing BACNET_RP is replaced; if none
        /// exists, the command is appended, since count then equals the number of lines. %CD% is
        /// written literally for the command interpreter to expand. A read or write failure is
        /// logged and gives false.
        /// </summary>
        private bool ModifyBacnetReadProp(string bacnetInstance, string property, string BacnetFilePath)
        {
            bool result = false;
            try
            {
                List<string> lines = new List<string>();

                int lnCount = 0;
                string line;
                StreamReader file = new StreamReader(BacnetFilePath);
                while ((line = file.ReadLine()) != null)
                {
                    lines.Add(line);
                    Console.WriteLine(line);
                    lnCount++;
                }

                file.Close();

                int lineToFind = -1;
                int count = 0;

                foreach (var value in lines)
                {

                    // Later matches overwrite earlier ones, so only the last matching line is
                    // replaced.
                    if (value.Contains(BACNET_RP))
                    {
                        lineToFind = count;
                    }
                    count++;
                }

                if (lineToFind != -1)
                {
                    lines[lineToFind] = @"%CD%" + BACNET_RP +" " + bacnetInstance + " " + OBJECT_DEVICE + " " + bacnetInstance + " " + property;
                }
                else
                {
                    lines.Insert(count, @"%CD%" + BACNET_RP + " " + bacnetInstance + " " + OBJECT_DEVICE + " " + bacnetInstance + " " + property);
                }

                File.WriteAllLines(BacnetFilePath, lines);

                result = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return result;
        }

        /// <summary>
        /// 
        /// This method translate the output flux of the exe into a understable value for the application
        /// </summary>
        /// <param name="Line"></param>
        /// <param name="indexDeviceDetected"></param>
        /// <returns></returns>
        public bool Decodage(string Line, string fonction, int indexDeviceDetected = 0, int property = 0)
        {
            // Splits tool output on "\n" and dispatches on fonction. "scan" and "scanconnection"
            // both run DecodeScan as a full scan, which raises BacnetDeviceDetected. "property"
            // stores the reply in DicProperty[property] of DeviceDetected[indexDeviceDetected],
            // and "propertyMacAddress" writes it into that slot's MacAdress. Any other fonction
            // returns false.
            try
            {
                string[] arrayForSeparator2 = { "\n" };
                string[] Tableau = Line.Split(arrayForSeparator2, StringSplitOptions.None);
                bool result = false;

                switch (fonction)
                {
                    case "scan":
                        result = DecodeScan(Tableau);
                        break;

                    case "scanconnection":
                        result = DecodeScan(Tableau);
                        break;

                    case "property":
                        result = DecodeProperty(indexDeviceDetected, Tableau, property);
                        break;

                    case "propertyMacAddress":
                        result = DecodePropertyMacAddress(indexDeviceDetected, Tableau, property);
                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the raw multiple-read reply for the device whose MAC equals adressMacDec, using
        /// 8 or 12 as the controller type according to fonction. Any other fonction, or an
        /// exception, gives an empty string.
        /// </summary>
        public string DecodageDiagnostic(string adressMacDec, string Line, string fonction, int indexDeviceDetected = 0, int property = 0)
        {
            string result = "";
            try
            {
                string[] arrayForSeparator2 = { "\n" };
                string[] Tableau = Line.Split(arrayForSeparator2, StringSplitOptions.None);

                switch (fonction)
                {
                    case "scanPropertyAuxInput8":
                        result = DecodeScanAuxinput(adressMacDec, 8, Tableau);
                        break;
                    case "scanPropertyAuxInput12":
                        result = DecodeScanAuxinput(adressMacDec, 12, Tableau);
                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        /// <summary>
        /// Method to parse the output of the decvice scan.
        /// </summary>
        /// <param name="Tableau"></param>
        private bool DecodeScan(string[] Tableau, bool isFullScan = true)
        {
            // Parses Who-Is rows into DeviceDetected, pings every device, takes MACs from the ARP
            // table, reads four properties per device, and keeps only the compatible ones. Timings
            // for each stage are recorded through WatchHelper. Any exception, such as a malformed
            // row, is logged and gives false, leaving DeviceDetected in whatever state it had
            // reached.
            try
            {
                Guid Decode = WatchHelper.StartWatch("Scan - Decode Scan full");

                // Collects the non-comment rows. It has 2000 slots, so more rows than that throw
                // and end the decode in the catch.
                string[] TableauString = new string[2000];
                int i = 0;
                string[] dec = new string[10];
                int Number = 0;

                for (int k = 0; k < Tableau.Length; k++)
                {
                    if (Tableau[k] != "")
                    {
                        // Lines starting with ";" are tool comments; only the "Total Devices" one
                        // is used. For example, "; Total Devices: 3\r" splits on ":" and "\r" into
                        // "; Total Devices", " 3" and "", and Convert turns " 3" into 3.
                        if (Tableau[k].Substring(0, 1) == ";")
                        {
                            if (Tableau[k].Contains("Total Devices"))
                            {
                                string[] nested = { ":", "\r" };
                                Number = Convert.ToInt32(Tableau[k].Split(nested, StringSplitOptions.None)[1]);
                            }
                        }
                        else
                        {
                            TableauString[i] = Tableau[k];
                            i++;
                        }
                    }
                }

                Guid ipGuid = WatchHelper.StartWatch("Scan - Get IPs address");

                // With a count of 0, no array is built, DeviceDetected keeps its previous
                // contents, no event is raised and the method returns false.
                if (Number != 0)
                {
                    //Specify the array length to avoid dynamic array
                    DeviceDetected = new BacnetDevice[Number];

                    int j = 0;

                    //1st filtering (Get IP address)
                    for (int k = 0; k < Number; k++)
                    {
                        // Only the first Number collected rows are read. A row without a lone "\r"
                        // token leaves j unchanged, so the next row fills the same slot.
                        DeviceDetected[j].DicProperty = new Dictionary<int, string>();

                        if (TableauString[k] != null)
                        {
                            dec = TableauString[k].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                            if (dec.Length > 1)
                            {
                                //Loop to find the useful informations
                                for (int p = 0; p < dec.Length; p++)
                                {
                                    // A token that is exactly "\r" marks the end of a device row,
                                    // which happens when the row ends with a space before the
                                    // appended line break. The fields are counted back from it:
                                    // the instance lies five tokens earlier and the address four
                                    // tokens earlier.
                                    if (dec[p] == "\r")
                                    {
                                        //Get Bacnet Instance ID
                                        DeviceDetected[j].BacnetInstance = dec[p - 5];

                                        //Get IP address
                                        string[] ipExtract = dec[p - 4].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                        //Convert each pieces from hexa to integer
                                        string IP = "";
                                        for (int m = 0; m < 4; m++)
                                        {
                                            ipExtract[m] = Convert.ToUInt32(ipExtract[m], 16).ToString();
                                            if (m < 3)
                                            {
                                                IP += ipExtract[m] + ".";
                                            }
                                            else
                                            {
                                                IP += ipExtract[m];
                                            }
                                        }

                                        //Set the IP address
                                        DeviceDetected[j].IpDevice = new IPEndPoint(IPAddress.Parse(IP), int.Parse(ipExtract[4] + ipExtract[5], System.Globalization.NumberStyles.HexNumber));
                                        j++;
                                    }
                                }
                            }
                        }
                    }
                    // Prepare to get the MAC Address
                    WatchHelper.StopWatch(ipGuid, true);

                    // 2nd filtering (Get MAC address)
                    Guid pingArpGuid = WatchHelper.StartWatch("Scan - Ping and ARP table reading");
                    // The same array is passed in and out, so ConnectionStatus is written into the
                    // current slots. The pings also give the ARP cache entries for devices on the
                    // local subnet, which the next step reads.
                    RefreshBacnetDevice(out DeviceDetected, DeviceDetected);

                    string ReponseArp = "";
                    // arp -a lists each IP address followed by its physical address in dash form.
                    Execute(out ReponseArp, "arp", "-a", true);

                    char[] spearator2 = { '\n' };
                    string[] arrayTablearpa = ReponseArp.Split(spearator2);
                    for (int k = 0; k < arrayTablearpa.Length; k++)
                    {
                        for (int i4 = 0; i4 < DeviceDetected.Length; i4++)
                        {
                            // Sent once for every ARP line and device pair, so the same progress
                            // text repeats for each line of the table.
                            Messenger.Default.Send(new ScanBacnetMessage(string.Format(MainWindow.translatorManager.translatorManagerMessages.messageGetMacAddressForRCU, Environment.NewLine, i4 + 1, Number)));
                            if (DeviceDetected[i4].IpDevice != null)
                            {
                                int result = (arrayTablearpa[k]).IndexOf(DeviceDetected[i4].IpDevice.Address.ToString() + " ");
                                if (result != -1)
                                {
                                    string str = (arrayTablearpa[k].Substring(result + DeviceDetected[i4].IpDevice.Address.ToString().Length)).Trim();

                                    // The first 17 characters after the IP are the MAC in dash
                                    // form; for example, "00-1a-2b-3c-4d-5e" becomes
                                    // "00:1a:2b:3c:4d:5e". A shorter remainder throws and ends the
                                    // decode in the catch.
                                    str = str.Substring(0, 17).Replace("-", ":");
                                    if (search_mac != null && search_mac != "")
                                    {
                                        if (search_mac.ToUpper() == str.ToUpper())
                                        {
                                            DeviceDetected[i4].MacAdress = str;
                                        }
                                    }
                                    else
                                    {
                                        DeviceDetected[i4].MacAdress = str;
                                    }
                                }
                            }
                        }
                    }

                    // Prepare for filtering by product type (need to communcate)
                    WatchHelper.StopWatch(pingArpGuid, true);

                    // 3rd filtering (by model name)
                    Guid filterProductType = WatchHelper.StartWatch("Scan - Filter by Model Name");

                    List<BacnetDevice> filteredDevices = new List<BacnetDevice>();

                    // Reads the properties of every device in the unfiltered array, using index l.
                    // These reads must finish before DeviceDetected is replaced further down.
                    for (int l = 0; l < DeviceDetected.Length; l++)
                    {
                        Guid propertyGuid = WatchHelper.StartWatch("Read properties Vendor Id and Model Name of " + DeviceDetected[l].BacnetInstance);
                        Messenger.Default.Send(new ScanBacnetMessage(string.Format(MainWindow.translatorManager.translatorManagerMessages.messageGetInformationsForRCU, Environment.NewLine, l + 1, Number)));

                        string Reponse = "";
                        string objectInstance = DeviceDetected[l].BacnetInstance;

                        // Each reply is decoded into DicProperty under its property id. A failed
                        // read can leave the key absent, or leave error text as its value.
                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Max_Apdu_Length_Accepted);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Max_Apdu_Length_Accepted);
                        
                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Model_Name);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Model_Name);
                        
                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Vendor_Id);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Vendor_Id);
                        
                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Firmware);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Firmware);

                        // At this point Reponse holds the firmware reply. When it contains
                        // "99.99.99", the MAC property is read and replaces the ARP-derived
                        // MacAdress of this slot.
                        if (Reponse.Contains("99.99.99"))
                        {
                            ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Macaddr);
                            Decodage(Reponse, "propertyMacAddress", l, (int) ObjectProperty.Macaddr);
                        }
                        WatchHelper.StopWatch(propertyGuid, true);

                        // isCompatibleProduct reads DeviceDetected[l], which still refers to this
                        // device only because the array has not been replaced yet.
                        if (isCompatibleProduct(l))
                        {
                            filteredDevices.Add(DeviceDetected[l]);
                        }
                    }

                    // From here on, indices refer to the filtered list, and its length becomes the
                    // returned count.
                    DeviceDetected = filteredDevices.ToArray();
                    WatchHelper.StopWatch(filterProductType, true);

                    if (isFullScan)
                    {
                        // Decodage always passes the default true, so scans raise the event with
                        // the compatible devices.
                        BacnetDeviceDetected?.Invoke(DeviceDetected);
                    }

                    Number = DeviceDetected.Length;
                }

                WatchHelper.StopWatch(Decode, true);

                // True when at least one compatible device remains.
                return Number != 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the same Who-Is parse as DecodeScan, but filters by model name before pinging and
        /// reading the ARP table. It then reads vendor and firmware only for devices whose MAC ends
        /// with MACadress, which is compared against the last eight characters; for example,
        /// "00:11:22:33:44:55" is matched by "33:44:55". Copies of the matches go to
        /// DeviceDetectedMAC and are raised through BacnetDeviceDetected. It returns true when at
        /// least one device matched, and logs and returns false on any exception.
        /// </summary>
        public bool DecodeOneScanMAC(string Line, string MACadress)
        {
            try
            {

                // Set to true and never changed, so the MAC-matching step below always runs.
                bool IsProductVersionFull = true;

                char[] charSeparators = { '\n' };
                string[] arrayForSeparator = Line.Split(charSeparators, StringSplitOptions.None);

                string[] TableauString = new string[2000];
                int i = 0;
                string[] dec = new string[10];
                int Number = 0;

                // Check if there's a device
                for (int k = 0; k < arrayForSeparator.Length; k++)
                {
                    if (arrayForSeparator[k] != "")
                    {
                        if (arrayForSeparator[k].Substring(0, 1) == ";")
                        {
                            if (arrayForSeparator[k].Contains("Total Devices"))
                            {
                                string[] nested = { ":", "\r" };
                                Number = Convert.ToInt32(arrayForSeparator[k].Split(nested, StringSplitOptions.None)[1]);
                            }
                        }
                        else
                        {
                            TableauString[i] = arrayForSeparator[k];
                            i++;
                        }
                    }
                }

                if (Number != 0)
                {
                    //Specify the array length to avoid dynamic array
                    DeviceDetected = new BacnetDevice[Number];
                    // Cleared only when the count is non-zero; with zero devices the previous list
                    // remains.
                    DeviceDetectedMAC = new List<BacnetDevice>();

                    int j = 0;

                    //1st filtering (Get IP address)
                    for (int k = 0; k < Number; k++)
                    {
                        DeviceDetected[j].DicProperty = new Dictionary<int, string>();

                        dec = TableauString[k].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        //Loop to find the useful informations
                        for (int p = 0; p < dec.Length; p++)
                        {
                            if (dec[p] == "\r")
                            {
                                //Get Bacnet Instance ID
                                DeviceDetected[j].BacnetInstance = dec[p - 5];

                                //Get IP address
                                string[] ipExtract = dec[p - 4].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                //Convert each pieces from hexa to integer
                                string IP = "";
                                for (int m = 0; m < 4; m++)
                                {
                                    ipExtract[m] = Convert.ToUInt32(ipExtract[m], 16).ToString();
                                    if (m < 3)
                                    {
                                        IP += ipExtract[m] + ".";
                                    }
                                    else
                                    {
                                        IP += ipExtract[m];
                                    }
                                }
                                //Set the IP address
                                DeviceDetected[j].IpDevice = new IPEndPoint(IPAddress.Parse(IP), int.Parse(ipExtract[4] + ipExtract[5], System.Globalization.NumberStyles.HexNumber));
                                j++;
                            }
                        }
                    }

                    // 3rd filtering (by model name)
                    List<BacnetDevice> filteredDevicesByModelName = new List<BacnetDevice>();

                    // The model filter runs before the ping and ARP steps, so only compatible
                    // devices are pinged and matched.
                    for (int l = 0; l < DeviceDetected.Length; l++)
                    {
                        string Reponse = "";
                        string objectInstance = DeviceDetected[l].BacnetInstance;

                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Model_Name);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Model_Name);

                        if (isCompatibleProduct(l))
                        {
                            filteredDevicesByModelName.Add(DeviceDetected[l]);
                        }


                    }//Pass all device detected in the DeviceDetected array

                    // After this line, the indices used by the vendor and firmware decodes refer
                    // to the filtered array, whose slots line up with i5.
                    DeviceDetected = filteredDevicesByModelName.ToArray();


                    // 2nd filtering (Get MAC address)
                    RefreshBacnetDevice(out DeviceDetected, DeviceDetected);


                    string ReponseArp = "";
                    Execute(out ReponseArp, "arp", "-a", true);

                    char[] spearator2 = { '\n' };
                    string[] arrayTablearpa = ReponseArp.Split(spearator2);
                    for (int k = 0; k < arrayTablearpa.Length; k++)
                    {
                        for (int i4 = 0; i4 < DeviceDetected.Length; i4++)
                        {
                            // Same ARP matching as in DecodeScan, with no progress messages and no
                            // null check on IpDevice.
                            int result = (arrayTablearpa[k]).IndexOf(DeviceDetected[i4].IpDevice.Address.ToString() + " ");
                            if (result != -1)
                            {
                                string str = (arrayTablearpa[k].Substring(result + DeviceDetected[i4].IpDevice.Address.ToString().Length)).Trim();

                                str = str.Substring(0, 17).Replace("-", ":");
                                if (search_mac != null && search_mac != "")
                                {
                                    if (search_mac.ToUpper() == str.ToUpper())
                                    {
                                        DeviceDetected[i4].MacAdress = str;
                                    }
                                }
                                else
                                {
                                    DeviceDetected[i4].MacAdress = str;
                                }
                            }
                        }
                    }

                    // 4th filtering (Get the information of the right MAC address)
                    if (IsProductVersionFull)
                    {
                        for (int i5 = 0; i5 < DeviceDetected.Length; i5++)
                        {
                            string maccomplete = DeviceDetected[i5].MacAdress;
                            // Eight characters are the last three byte groups, e.g.
                            // "00:11:22:33:44:55" gives "33:44:55". A device left without a
                            // MacAdress is skipped.
                            if (maccomplete == null)
                            {
                                continue;
                            }
                            string mac8 = maccomplete.Substring(maccomplete.Length - 8);

                            if (MACadress == mac8)
                            {
                                string Reponse = "";
                                string objectInstance = DeviceDetected[i5].BacnetInstance;

                                ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Vendor_Id);
                                Decodage(Reponse, "property", i5, (int) ObjectProperty.Vendor_Id);

                                ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Firmware);
                                Decodage(Reponse, "property", i5, (int) ObjectProperty.Firmware);

                                // When the firmware reply contains "0.4.", System_Status is read
                                // and decoded through the MAC-address decoder, so its text is
                                // stored in this slot's MacAdress. The copy added below carries
                                // that value.
                                if (Reponse.Contains("0.4."))
                                {
                                    ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.System_Status);
                                    Decodage(Reponse, "propertyMacAddress", i5, (int) ObjectProperty.System_Status);
                                }

                                // Adds a copy of the struct; its DicProperty is the same
                                // dictionary as the array slot's.
                                DeviceDetectedMAC.Add(DeviceDetected[i5]);
                            }
                        }
                        if (BacnetDeviceDetected != null)
                        {
                            BacnetDeviceDetected(DeviceDetectedMAC.ToArray());
                        }
                    }
                    // The number of MAC matches decides the return value.
                    Number = DeviceDetectedMAC.ToArray().Length;
                }
                return Number != 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Takes rows that are already split, runs the same parse, model filter, ping and ARP
        /// steps, and returns the IP text of the device whose full MAC equals adressMacDec ignoring
        /// case; if several match, the last one wins. It returns an empty string when none matches
        /// or on an exception. With isFullScan false, no MAC comparison is made, so the result
        /// stays empty and no event is raised.
        /// </summary>
        public string DecodeDiagnoMAC(string[] Tableau, string adressMacDec, bool isFullScan = true)
        {
            string result = "";

            try
            {
                string[] TableauString = new string[2000];
                int i = 0;
                string[] dec = new string[10];
                int Number = 0;

                for (int k = 0; k < Tableau.Length; k++)
                {
                    if (Tableau[k] != "")
                    {
                        if (Tableau[k].Substring(0, 1) == ";")
                        {
                            if (Tableau[k].Contains("Total Devices"))
                            {
                                string[] nested = { ":", "\r" };
                                Number = Convert.ToInt32(Tableau[k].Split(nested, StringSplitOptions.None)[1]);
                            }
                        }
                        else
                        {
                            TableauString[i] = Tableau[k];
                            i++;
                        }
                    }
                }
                if (Number != 0)
                {
                    //Specify the array length to avoid dynamic array
                    DeviceDetected = new BacnetDevice[Number];

                    int j = 0;

                    //1st filtering (Get IP address)
                    for (int k = 0; k < Number; k++)
                    {
                        DeviceDetected[j].DicProperty = new Dictionary<int, string>();

                        dec = TableauString[k].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        //Loop to find the useful informations
                        for (int p = 0; p < dec.Length; p++)
                        {
                            if (dec[p] == "\r")
                            {
                                //Get Bacnet Instance ID
                                DeviceDetected[j].BacnetInstance = dec[p - 5];

                                //Get IP address 
                                string[] ipExtract = dec[p - 4].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                //Convert each pieces from hexa to integer
                                string IP = "";
                                for (int m = 0; m < 4; m++)
                                {
                                    ipExtract[m] = Convert.ToUInt32(ipExtract[m], 16).ToString();
                                    if (m < 3)
                                    {
                                        IP += ipExtract[m] + ".";
                                    }
                                    else
                                    {
                                        IP += ipExtract[m];
                                    }
                                }

                                //Set the IP address
                                DeviceDetected[j].IpDevice = new IPEndPoint(IPAddress.Parse(IP), int.Parse(ipExtract[4] + ipExtract[5], System.Globalization.NumberStyles.HexNumber));
                                j++;
                            }
                        }
                    }

                    // 3rd filtering (by model name)
                    List<BacnetDevice> filteredDevicesByModelName = new List<BacnetDevice>();

                    for (int l = 0; l < DeviceDetected.Length; l++)
                    {
                        string Reponse = "";
                        string objectInstance = DeviceDetected[l].BacnetInstance;

                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Model_Name);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Model_Name);

                        if (isCompatibleProduct(l))
                        {
                            filteredDevicesByModelName.Add(DeviceDetected[l]);
                        }
                    }//Pass all device detected in the DeviceDetected array

                    DeviceDetected = filteredDevicesByModelName.ToArray();

                    // 2nd filtering (Get MAC address)
                    RefreshBacnetDevice(out DeviceDetected, DeviceDetected);


                    string ReponseArp = "";
                    Execute(out ReponseArp, "arp", "-a", true);

                    char[] spearator2 = { '\n' };
                    string[] arrayTablearpa = ReponseArp.Split(spearator2);
                    for (int k = 0; k < arrayTablearpa.Length; k++)
                    {
                        for (int i4 = 0; i4 < DeviceDetected.Length; i4++)
                        {
                            int result2 = (arrayTablearpa[k]).IndexOf(DeviceDetected[i4].IpDevice.Address.ToString() + " ");
                            if (result2 != -1)
                            {
                                string str = (arrayTablearpa[k].Substring(result2 + DeviceDetected[i4].IpDevice.Address.ToString().Length)).Trim();

                                str = str.Substring(0, 17).Replace("-", ":");
                                if (search_mac != null && search_mac != "")
                                {
                                    if (search_mac.ToUpper() == str.ToUpper())
                                    {
                                        DeviceDetected[i4].MacAdress = str;
                                    }
                                }
                                else
                                {
                                    DeviceDetected[i4].MacAdress = str;
                                }
                            }
                        }
                    }

                    // 4th filtering (Get the information of the right MAC address)
                    if (isFullScan)
                    {
                        for (int i5 = 0; i5 < DeviceDetected.Length; i5++)
                        {
                            // A device without a MacAdress is skipped.
                            if (DeviceDetected[i5].MacAdress != null && DeviceDetected[i5].MacAdress.ToUpper() == adressMacDec.ToUpper())
                            {
                                result = DeviceDetected[i5].IpDevice.Address.ToString();
                            }
                        }
                        if (BacnetDeviceDetected != null)
                        {
                            BacnetDeviceDetected(DeviceDetected);
                        }
                    }
                    Number = DeviceDetected.Length;
                }
                return result;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return "";
            }
        }

        /// <summary>
        /// Runs the same parse, model filter, ping and ARP steps, then for the first device whose
        /// MAC equals adressMacDec builds the object list for TypeRC and returns the raw bacrpm
        /// reply. The result is an empty string when no device matches, when isFullScan is false,
        /// or when an exception is logged.
        /// </summary>
        private string DecodeScanAuxinput(string adressMacDec, int TypeRC, string[] Tableau, bool isFullScan = true)
        {
            string result = "";

            try
            {
                string[] TableauString = new string[2000];
                int i = 0;
                string[] dec = new string[10];
                int Number = 0;

                for (int k = 0; k < Tableau.Length; k++)
                {
                    if (Tableau[k] != "")
                    {
                        if (Tableau[k].Substring(0, 1) == ";")
                        {
                            if (Tableau[k].Contains("Total Devices"))
                            {
                                string[] nested = { ":", "\r" };
                                Number = Convert.ToInt32(Tableau[k].Split(nested, StringSplitOptions.None)[1]);
                            }
                        }
                        else
                        {
                            TableauString[i] = Tableau[k];
                            i++;
                        }
                    }
                }
                if (Number != 0)
                {
                    //Specify the array length to avoid dynamic array
                    DeviceDetected = new BacnetDevice[Number];

                    int j = 0;

                    //1st filtering (Get IP address)
                    for (int k = 0; k < Number; k++)
                    {
                        DeviceDetected[j].DicProperty = new Dictionary<int, string>();

                        dec = TableauString[k].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        //Loop to find the useful informations
                        for (int p = 0; p < dec.Length; p++)
                        {
                            if (dec[p] == "\r")
                            {
                                //Get Bacnet Instance ID
                                DeviceDetected[j].BacnetInstance = dec[p - 5];

                                //Get IP address 
                                string[] ipExtract = dec[p - 4].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                //Convert each pieces from hexa to integer
                                string IP = "";
                                for (int m = 0; m < 4; m++)
                                {
                                    ipExtract[m] = Convert.ToUInt32(ipExtract[m], 16).ToString();
                                    if (m < 3)
                                    {
                                        IP += ipExtract[m] + ".";
                                    }
                                    else
                                    {
                                        IP += ipExtract[m];
                                    }
                                }

                                //Set the IP address
                                DeviceDetected[j].IpDevice = new IPEndPoint(IPAddress.Parse(IP), int.Parse(ipExtract[4] + ipExtract[5], System.Globalization.NumberStyles.HexNumber));
                                j++;
                            }
                        }
                    }

                    // 3rd filtering (by model name)
                    List<BacnetDevice> filteredDevicesByModelName = new List<BacnetDevice>();

                    for (int l = 0; l < DeviceDetected.Length; l++)
                    {
                        string Reponse = "";
                        string objectInstance = DeviceDetected[l].BacnetInstance;

                        ExecuteReadProperty(out Reponse, objectInstance, (int) ObjectProperty.Model_Name);
                        Decodage(Reponse, "property", l, (int) ObjectProperty.Model_Name);

                        if (isCompatibleProduct(l))
                        {
                            filteredDevicesByModelName.Add(DeviceDetected[l]);
                        }
                    }//Pass all device detected in the DeviceDetected array

                    DeviceDetected = filteredDevicesByModelName.ToArray();

                    // 2nd filtering (Get MAC address)
                    RefreshBacnetDevice(out DeviceDetected, DeviceDetected);


                    string ReponseArp = "";
                    Execute(out ReponseArp, "arp", "-a", true);

                    char[] spearator2 = { '\n' };
                    string[] arrayTablearpa = ReponseArp.Split(spearator2);
                    for (int k = 0; k < arrayTablearpa.Length; k++)
                    {
                        for (int i4 = 0; i4 < DeviceDetected.Length; i4++)
                        {
                            int result2 = (arrayTablearpa[k]).IndexOf(DeviceDetected[i4].IpDevice.Address.ToString() + " ");
                            if (result2 != -1)
                            {
                                string str = (arrayTablearpa[k].Substring(result2 + DeviceDetected[i4].IpDevice.Address.ToString().Length)).Trim();

                                str = str.Substring(0, 17).Replace("-", ":");
                                if (search_mac != null && search_mac != "")
                                {
                                    if (search_mac.ToUpper() == str.ToUpper())
                                    {
                                        DeviceDetected[i4].MacAdress = str;
                                    }
                                }
                                else
                                {
                                    DeviceDetected[i4].MacAdress = str;
                                }
                            }
                        }
                    }

                    // 4th filtering (Get the information of the right MAC address)
                    if (isFullScan)
                    {
                        for (int i5 = 0; i5 < DeviceDetected.Length; i5++)
                        {
                            string objectInstance = DeviceDetected[i5].BacnetInstance;
                            // Reset for every device, so the result stays empty unless a matching
                            // device is reached.
                            result = "";

                            // A device without a MacAdress is skipped.
                            if (DeviceDetected[i5].MacAdress != null && DeviceDetected[i5].MacAdress.ToUpper() == adressMacDec.ToUpper())
                            {
                                string objectid = CreateBacrpmToggleLevel(TypeRC);
                                ExecuteReadPropertyAuxInputMULTIPLE(out result, objectInstance, objectid);
                                // The loop stops at the first match; the event is still raised
                                // afterwards with all the filtered devices.
                                break;
                            }
                        }
                        if (BacnetDeviceDetected != null)
                        {
                            BacnetDeviceDetected(DeviceDetected);
                        }
                    }
                    Number = DeviceDetected.Length;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        /// <summary>
        /// Decode the query of the property of device
        /// </summary>
        /// <param name="indexDeviceDetected"></param>
        /// <param name="Tableau"></param>
        /// <returns></returns>
        private bool Multiple(int indexDeviceDetected, string[] tabProperty, int propertyId)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Decode the query of the property of device
        /// </summary>
        /// <param name="indexDeviceDetected"></param>
        /// <param name="Tableau"></param>
        /// <returns></returns>
        private bool DecodeProperty(int indexDeviceDetected, string[] tabProperty, int propertyId)
        {
            // Every non-empty fragment overwrites the entry, so the last one wins. For example, a
            // reply "\"ABC\"" split on '\r' and '"' gives "", "ABC" and "", and "ABC" is stored. A
            // reply without quotes keeps its whole text, error messages included. An index outside
            // the current DeviceDetected throws, and the catch turns that into false.
            try
            {
                //Loop to find the useful informations
                for (int i = 0; i < tabProperty.Length; i++)
                {
                    if (tabProperty[i] != "")
                    {
                        string[] split = tabProperty[i].Split(new Char[] { '\r', '"' });
                        for (int j = 0; j < split.Length; j++)
                        {
                            if (split[j] != "")
                            {
                                DeviceDetected[indexDeviceDetected].DicProperty[propertyId] = split[j];
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }

        }

        private bool DecodePropertyMacAddress(int indexDeviceDetected, string[] tabProperty, int propertyId)
        {
            // Same fragment rule as DecodeProperty, but the last non-empty fragment goes into
            // MacAdress of the indexed slot, whatever property was read.
            try
            {
                //Loop to find the useful informations
                for (int i = 0; i < tabProperty.Length; i++)
                {
                    if (tabProperty[i] != "")
                    {
                        string[] split = tabProperty[i].Split(new Char[] { '\r', '"' });
                        for (int j = 0; j < split.Length; j++)
                        {
                            if (split[j] != "")
                            {
                                DeviceDetected[indexDeviceDetected].MacAdress = split[j];
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }

        }

        /// <summary>
        /// Return true if the model name of the device matches a known reference, else return false
        /// </summary>
        /// <param name="deviceIndex">the index of the device to query</param>
        /// <returns></returns>
        public bool isCompatibleProduct(int deviceIndex)
        {
            // The result depends only on the model check, since this constant is true. The
            // Model_Name text is left-padded with zeros to six characters before it is checked
            // against the RoomControllerReference descriptions; for example, "1234" becomes
            // "001234". A missing Model_Name entry gives false, and an exception, such as a bad
            // index, is logged and also gives false.
            const bool IS_PRODUCT_CALBERIX = true;
            bool isManufacturerName = false;

            Guid customWatchGuid = WatchHelper.StartWatch($"isCompatible, device index {deviceIndex}");
            try
            {
                if (DeviceDetected[deviceIndex].DicProperty.ContainsKey((int) ObjectProperty.Model_Name))
                {
                    isManufacturerName = EnumClass.IsValidDescription<RoomControllerReference>(DeviceDetected[deviceIndex].DicProperty[(int) ObjectProperty.Model_Name].ToString().PadLeft(6, '0'));
                }

                WatchHelper.StopWatch(customWatchGuid, true);
                return IS_PRODUCT_CALBERIX && isManufacturerName;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }

        }

        /// <summary>
        /// Check if the device is accessible or not
        /// </summary>
        /// <returns></returns>
        public bool RefreshBacnetDevice(out BacnetDevice[] actualDeviceList, BacnetDevice[] deviceToCheck)
        {
            // The out parameter receives the same array as deviceToCheck, so its elements are
            // updated in place. Each ping is synchronous with a 1000 ms timeout, so n unreachable
            // devices take about n seconds. A null input gives false. After an exception the out
            // value is null, so a caller passing out DeviceDetected is then left holding null.
            try
            {
                actualDeviceList = deviceToCheck;

                if (actualDeviceList != null)
                {
                    for (int i = 0; i < actualDeviceList.Length; i++)
                    {
                        if (actualDeviceList[i].IpDevice != null)
                        {
                            Ping pingScan = new Ping();
                            PingReply pingResult = pingScan.Send(actualDeviceList[i].IpDevice.Address, 1000);

                            if (pingResult != null)
                            {
                                actualDeviceList[i].ConnectionStatus = pingResult.Status == IPStatus.Success;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                actualDeviceList = null;
                return false;
            }

        }

        /// <summary>
        /// Check if the device is accessible or not
        /// </summary>
        /// <param name="devicesToCheck"></param>
        /// <returns></returns>
        public bool RefreshBacnetDeviceConnection(BacnetDevice[] devicesToCheck)
        {
            // Same ping check as RefreshBacnetDevice, writing ConnectionStatus into the caller's
            // array elements in place.
            try
            {
                if (devicesToCheck != null)
                {
                    for (int i = 0; i < devicesToCheck.Length; i++)
                    {
                        if (devicesToCheck[i].IpDevice != null)
                        {
                            Ping pingScan = new Ping();
                            PingReply pingResult = pingScan.Send(devicesToCheck[i].IpDevice.Address, 1000);

                            if (pingResult != null)
                            {
                                devicesToCheck[i].ConnectionStatus = pingResult.Status == IPStatus.Success;
                            }
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                devicesToCheck = null;
                return false;
            }
        }

        /// <summary>
        /// Applies the same ARP matching and search_mac rule as the scans to the caller's array,
        /// writing MacAdress in place. Every element needs IpDevice set. There is no try/catch
        /// here, so any exception, including one from a line with fewer than 17 characters after
        /// the IP, reaches the caller.
        /// </summary>
        public void GetMacAddressForBacnetDevices(BacnetDevice[] deviceDetected)
        {
            string arpTable = "";

            //2nd filtering (Get MAC address)
            Execute(out arpTable, "arp", "-a", true);

            char[] arpTableSeparator = { '\n' };
            string[] arrayTableArp = arpTable.Split(arpTableSeparator);

            for (int k = 0; k < arrayTableArp.Length; k++)
            {
                for (int i4 = 0; i4 < deviceDetected.Length; i4++)
                {

                    int result = (arrayTableArp[k]).IndexOf(deviceDetected[i4].IpDevice.Address.ToString() + " ");
                    if (result != -1)
                    {
                        string str = (arrayTableArp[k].Substring(result + deviceDetected[i4].IpDevice.Address.ToString().Length)).Trim();

                        str = str.Substring(0, 17).Replace("-", ":");

                        if (search_mac != null && search_mac != "")
                        {
                            if (search_mac.ToUpper() == str.ToUpper())
                            {
                                deviceDetected[i4].MacAdress = str;
                            }
                        }
                        else
                        {
                            deviceDetected[i4].MacAdress = str;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Check if the device is accessible or not if so reset the structure of the deivce
        ///  with the change of the bacnet instance 
        /// </summary>
        /// <returns></returns>
        private void CheckDeviceConnection(out BacnetDevice theDeviceDetected, string macAddress)
        {
            // Runs a full Who-Is scan, whose decode also raises BacnetDeviceDetected, then picks
            // the device whose MAC equals macAddress ignoring case. When nothing matches or an
            // exception is logged, the out value is a default device with a null IpDevice.
            theDeviceDetected = new BacnetDevice();

            try
            {
                string Reponse = "";
                List<BacnetDevice> listDevice = new List<BacnetDevice>();

                // Emptied first because DecodeScan leaves the array untouched when it counts zero
                // devices. Without this, a device from an earlier scan could be matched again.
                DeviceDetected = new BacnetDevice[0];

                ExecuteWhoIs(out Reponse);

                Decodage(Reponse, "scanconnection");
                listDevice = DeviceDetected.ToList();
                // Find returns a default BacnetDevice, with IpDevice null, when no MAC matches.
                // Devices lacking a MacAdress are skipped. WaitForConnection then tries again.
                theDeviceDetected = listDevice.Find(bd => bd.MacAdress != null && bd.MacAdress.ToUpper() == macAddress.ToUpper());
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Wait for the connection of a specific device
        /// </summary>
        public void WaitForConnection(out BacnetDevice theDeviceDetected, string macAddress)
        {
            // The deadline is checked only before each attempt, so a scan started just before 65 s
            // runs to completion and the total can exceed the limit by one scan. The loop ends as
            // soon as a found device has a non-null IpDevice.
            int startTime = Environment.TickCount;
            theDeviceDetected = new BacnetDevice();

            while ((theDeviceDetected.IpDevice == null) && (Environment.TickCount < (startTime + WAITING_FOR_CONNECTION)))
            {
                this.CheckDeviceConnection(out theDeviceDetected, macAddress);
            }
        }

        /// <summary>
        /// Get the path of the execution folder
        /// </summary>
        /// <returns></returns>
        public string GetExecutablePath()
        {
            // The folder of the running executable, which every tool path in this class is built
            // on.
            FileInfo fi = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);
            return fi.DirectoryName;
        }

        /// <summary>
        /// Builds the object list for bacrpm. A value of 8 gives 8 OBJECT_AUXINPUT groups and 6
        /// OBJECT_RELAY groups; any other value gives 16 and 12. Two OBJECT_SPECIAL_SHUTTER groups
        /// always sit between them. Each group is "type instance properties ", so 8 yields 16
        /// groups, starting with "501 0 1004,1007,1008,1009 ", and the string ends with a space.
        /// </summary>
        public string CreateBacrpmToggleLevel(int nbOjet)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                int DI_obj = 0;
                int DO_obj = 0;

                if (nbOjet == 8)
                {
                    DI_obj = 8;
                    DO_obj = 6;
                }
                else
                {
                    DI_obj = 16;
                    DO_obj = 12;
                }

                for (int i = 0; i < DI_obj; i++)
                {
                    sb.Append(OBJECT_AUXINPUT);
                    sb.Append(" ");
                    sb.Append(i);
                    sb.Append(" ");
                    sb.Append("1004,1007,1008,1009");
                    sb.Append(" ");
                }

                for (int i = 0; i < 2; i++)
                {
                    sb.Append(OBJECT_SPECIAL_SHUTTER);
                    sb.Append(" ");
                    sb.Append(i);
                    sb.Append(" ");
                    sb.Append("2114,2115");
                    sb.Append(" ");
                }

                for (int i = 0; i < DO_obj; i++)
                {
                    sb.Append(OBJECT_RELAY);
                    sb.Append(" ");
                    sb.Append(i);
                    sb.Append(" ");
                    sb.Append("2012,2009");
                    sb.Append(" ");
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return sb.ToString();
        }

        private static void SetEnvironmentVariablesForBacnet()
        {
            // These are process-level variables, so every tool started afterwards inherits them.
            // 47808 is the standard BACnet/IP UDP port.
            System.Environment.SetEnvironmentVariable("BACNET_IP_PORT", "47808");
            System.Environment.SetEnvironmentVariable("BACNET_IFACE", ipAddress);
        }
    }
}
