/*
 * Runs the application's self-update cycle as a chain of background steps.
 * CheckUpdateReleaseAvailable starts registration unless the config file already records a release
 * that still passes verification; registration completion starts the update query, which downloads
 * an archive asynchronously; the download callback starts extraction, and extraction completion
 * verifies the content against meta.xml, stores the technical release note in the config file and
 * shows the update menu on the UI thread. UpdateInstallation later re-verifies, unzips the binary
 * and launches the first HRCS installer before exiting. The private path and release fields are
 * filled by CheckFileAccordingMetaInformation and read by later steps. UpdaterFirmware separately
 * reads one firmware release from its own meta.xml.
 */
using DistCloud;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;
using Application = System.Windows.Application;

namespace Product_Configuration_Tool
{

    public class Updater
    {
        /// <summary>
        /// Written by CheckFileAccordingMetaInformation and read by the config and menu steps;
        /// these fields hold values from the latest successful or partial meta.xml read.
        /// </summary>
        private string technicalReleaseNote = "";
        private string softwareVersion = "";
        private string fileToUnzipPath = "";
        private string extractDirPath = "";

        /// <summary>
        /// The update-query worker has no completion handler: the chain continues from the
        /// WebClient download callback instead.
        /// </summary>
        public Updater()
        {
            _bgWorkerInstallationRegister = new BackgroundWorker();
            _bgWorkerInstallationRegister.DoWork +=
                new DoWorkEventHandler(BgWorkerInstallationRegister_DoWork);
            _bgWorkerInstallationRegister.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(
                    BgWorkerInstallationRegister_RunWorkerCompleted);

            _bgWorkerInstallationGetUpdate = new BackgroundWorker();
            _bgWorkerInstallationGetUpdate.DoWork +=
                new DoWorkEventHandler(BgWorkerInstallationGetUpdate_DoWork);

            _bgWorkerInstallationDecompressUpdate = new BackgroundWorker();
            _bgWorkerInstallationDecompressUpdate.DoWork +=
                new DoWorkEventHandler(BgWorkerInstallationDecompressUpdate_DoWork);
            _bgWorkerInstallationDecompressUpdate.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(BgWorkerInstallationDecompressUpdate_RunWorkerCompleted);
        }

        #region UpdateReleaseAvailable
        
        /// <summary>
        /// Register to Drupal portal, get update from Center, decompress update
        /// </summary>
        public void CheckUpdateReleaseAvailable()
        {
            try
            {
                ConfigIniParser parser =
                    new ConfigIniParser(ApplicationSettings.CommonConfigIniFilePath);
                string UpdateReleaseAvailable = parser.GetKey("Installation", "UpdateReleaseAvailable");
                
                // Check if a release is already downloaded
                
                if (string.IsNullOrWhiteSpace(UpdateReleaseAvailable))
                {
                    // RunWorkerAsync throws if the worker is still busy; that lands in the catch
                    // below and is only reported.
                    _bgWorkerInstallationRegister.RunWorkerAsync();
                }
                else if(!VerifyIfUpdateFileIsCorrect())
                {
                    // Verify that update is not already saved, if not, restart update process
                    
                    parser.DeleteKey("Installation", "UpdateReleaseAvailable");
                    parser.SaveSettings();
                    // A recorded release that no longer verifies is forgotten and the update menu
                    // is hidden before the whole cycle starts again.
                    MainWindow.menuUpdate.Visibility = Visibility.Hidden;
                    _bgWorkerInstallationRegister.RunWorkerAsync();
                    
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Register process into the Drupal portal
        /// </summary>
        private void BgWorkerInstallationRegister_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {         
                // Set when no name was stored, so the name returned by registration is saved even
                // if it equals the default.
                bool applicationConfigNumberUpdated = false;
                
                ConfigIniParser parser =
                    new ConfigIniParser(ApplicationSettings.CommonConfigIniFilePath);
                string InstallationName = parser.GetKey("Installation", "InstallationName");

                if (InstallationName == null || string.IsNullOrEmpty(InstallationName))
                {
                    // Falls back to a fixed default name for the first registration.
                    InstallationName = "hrc";
                    applicationConfigNumberUpdated = true;
                }

                DistPortal distPortal = new DistPortal(false)
                {
                    DrupalUrl = ApplicationSettings.DrupalUrl,
                };
                distPortal.UpdateTechnicalUrls(ApplicationSettings.DispatcherlUrl);

                InstallationDescription installationDescription =
                    this.BuildInstallationDescription(InstallationName);

                RegisterResult registerResult = distPortal.RegisterInstallation(installationDescription);
                // Update config Number if inexistante or different with the drupal portal
                if (applicationConfigNumberUpdated || InstallationName != registerResult.installationName)
                {
                    if (registerResult.statusCode == "OK")
                    {
                        parser.SetKey("Installation", "InstallationName", registerResult.installationName);
                        parser.SaveSettings();
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Register process ends
        /// </summary>
        private void BgWorkerInstallationRegister_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // DoWork catches all its errors, so this step also runs after a failed
                // registration.
                _bgWorkerInstallationGetUpdate.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        
        /// <summary>
        /// Check for update from Center portal
        /// </summary>
        private void BgWorkerInstallationGetUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ConfigIniParser parser = new ConfigIniParser(ApplicationSettings.CommonConfigIniFilePath);
                
                string InstallationName = parser.GetKey("Installation", "InstallationName");

                // Without a stored installation name no update is requested and the chain stops
                // here.
                if (!string.IsNullOrEmpty(InstallationName))
                {
                    DistPortal distPortal = new DistPortal(false);

                    // Init update
                    distPortal.SchedulerUrl = ApplicationSettings.SchedulerUrl;
                    distPortal.UpdateTechnicalUrls(ApplicationSettings.DispatcherlUrl);
                    distPortal.WaitingDuration = ApplicationSettings.WaitingDuration;
                    distPortal.MaxTries = ApplicationSettings.MaxTries;

                    UpdateResponse updateResponse = distPortal.AskSoftwareUpdate(InstallationName, false, true);

                    // Matches the response message against the description text of
                    // UpdateStatus.DATA_AVAILABLE; any other message ends the chain without a
                    // download.
                    if (updateResponse.message == distPortal.GetDescription(UpdateStatus.DATA_AVAILABLE))
                    {
                     // Download update

                     WebClient wc = new WebClient();
                       
                    wc.DownloadFileCompleted +=
                         new AsyncCompletedEventHandler(DownloadUpdateCompleted);

                    Uri uriFileToDownload =
                        new Uri(updateResponse.url);
                    // AbsolutePath excludes the query string, so a URL path
                    // "/files/pkg.tar.gz?x=1" gives "pkg.tar.gz".
                    string fileNameDownload = Path.GetFileName(uriFileToDownload.AbsolutePath);
                    string downloadToPath = ApplicationSettings.TempDirPath + "\\" + fileNameDownload;

                    // The target path is also passed as the user state, which
                    // DownloadUpdateCompleted reads back. DoWork returns at once; the download
                    // continues after this worker has finished.
                    wc.DownloadFileAsync(uriFileToDownload, downloadToPath, downloadToPath);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Decompress process into the update archive
        /// </summary>
        private void DownloadUpdateCompleted(Object sender, AsyncCompletedEventArgs e)
        {
            // Extraction starts whenever a file exists at the target path.
            string filePath = (string)e.UserState;
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                _bgWorkerInstallationDecompressUpdate.RunWorkerAsync(filePath);
            }
        }

        /// <summary>
        /// Decompression process
        /// </summary>
        private void BgWorkerInstallationDecompressUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string filePath = (string)e.Argument;

                // Clear content folder
                if (Directory.Exists(ApplicationSettings.ContentDirPath))
                {
                    // The content folder is emptied before the new archive is extracted.
                    FileClass.ClearFolder(ApplicationSettings.ContentDirPath);
                }

                // Extract file
                TarInputStream fileStreamIn =
                    new TarInputStream(new ICSharpCode.SharpZipLib.GZip.GZipInputStream(File.OpenRead(filePath)));

                TarEntry entry = fileStreamIn.GetNextEntry();
                while (entry != null)
                {
                    string entryFile = entry.Name;
                    if (entryFile != String.Empty)
                    {
                        string fullPath = ApplicationSettings.CommonTempDirPath + "\\" + entryFile;
                        // Entries whose resolved path leaves CommonTempDirPath abort extraction;
                        // the throw is caught below, the archive is not deleted and no result is
                        // set.
                        if (!IsPathInsideFolder(ApplicationSettings.CommonTempDirPath + "\\", fullPath))
                        {
                            throw new InvalidDataException("Archive entry outside extraction folder : " + entryFile);
                        }
                        string fullDir = Path.GetDirectoryName(fullPath);

                        if (!Directory.Exists(fullDir))
                        {
                            Directory.CreateDirectory(fullDir);
                        }
                        
                        // Write file
                        if (!fullPath.EndsWith("/")) 
                        {  
                            long size = entry.Size;  
                            FileStream streamWriter = new FileStream(fullPath, FileMode.Create, FileAccess.Write);  
   
                            int chunkSize = 2048;  
                            byte[] data = new byte[chunkSize];  
                            while (true)   
                            {  
                                // Read returns 0 at the end of the current tar entry, so this loop
                                // copies exactly one entry in 2048-byte chunks.
                                chunkSize = fileStreamIn.Read(data, 0, data.Length);  
                                if (chunkSize > 0) {  
                                    streamWriter.Write(data, 0, chunkSize);  
                                } else {  
                                    break;  
                                }                        
                            }  
   
                            streamWriter.Close();  
                        }  
                    }
                    entry = fileStreamIn.GetNextEntry();
                }

                fileStreamIn.Close();
                // The downloaded archive is deleted only after every entry was extracted.
                File.Delete(filePath);
                e.Result = filePath;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Verify if file extracted is the right one
        /// </summary>
        private void BgWorkerInstallationDecompressUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                
                // Its return value is not used here; on success the method itself updates the
                // config file and the menu.
                VerifyIfUpdateFileIsCorrect();

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Verify all update conditions
        /// </summary>
        /// <returns></returns>
        private bool VerifyIfUpdateFileIsCorrect()
        {
            // Returns true only when the extracted files match meta.xml; then the release note is
            // stored under UpdateReleaseAvailable and the menu is shown. Called both from
            // extraction completion and from CheckUpdateReleaseAvailable.
            bool updateCorrect = false;
            try
            {
                
                // Verify that unzip file is correct with meta.xml file informations
                updateCorrect = CheckFileAccordingMetaInformation();
                

                if (updateCorrect)
                {
                    

                    // Update config file
                    
                    ConfigIniParser parser = new ConfigIniParser(ApplicationSettings.CommonConfigIniFilePath);
                    parser.SetKey("Installation", "UpdateReleaseAvailable", technicalReleaseNote);
                    parser.SaveSettings();
                    
                    // Display menu update on UI thread
                    if (Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                    {
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            DisplayMenuUpdate(technicalReleaseNote);
                        }));
                    }
                    else
                    {
                        DisplayMenuUpdate(technicalReleaseNote);
                    }
                }
            }
            catch (Exception ex)
            {
                updateCorrect = false;
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return updateCorrect;
        }

        /// <summary>
        /// Check that uncompressed file is correct
        /// </summary>
        private bool CheckFileAccordingMetaInformation()
        {
            // Parses meta.xml from ContentDirPath, fills the shared path and release fields, then
            // checks the binary's existence, size and checksum; any missing element or mismatch
            // throws, is reported and yields false.
            bool result = false;
            try
            {
                string extractDir = "";
                string ReleaseNoteBinaryName = "";
                long fileSize = 0;
                string checkSumFormat = "";
                string checkSumToCompare = "";
                
                XmlDocument xmlDoc = new XmlDocument();
                string unzippedDir = ApplicationSettings.ContentDirPath;
                xmlDoc.Load(unzippedDir + "\\meta.xml");

                foreach (XmlNode installationNode in xmlDoc.SelectNodes("//installation"))
                {
                    // The installation name is read and discarded, but a missing name element
                    // still throws and makes the check fail.
                    _ = installationNode["name"].InnerText;
                    break;
                }

                foreach (XmlNode SoftwareReleases in xmlDoc.SelectNodes("//software_releases"))
                {
                    // Only the first child of each software_releases node is read; with several
                    // such nodes the later values overwrite the earlier.
                    foreach (XmlNode releaseNode in SoftwareReleases.ChildNodes[0].ChildNodes)
                    {
                        switch (releaseNode.Name)
                        {
                            case "dir":
                                extractDir = releaseNode.InnerText;
                                break;
                            case "binary":
                                ReleaseNoteBinaryName = releaseNode.InnerText;
                                // If the size attribute does not parse, TryParse leaves fileSize
                                // at 0, so the size check then passes only for an empty file; a
                                // missing attribute throws.
                                long.TryParse(releaseNode.Attributes["size"].Value.ToString(), out fileSize);
                                break;
                            case "checksum":
                                checkSumToCompare = releaseNode.InnerText;
                                checkSumFormat = releaseNode.Attributes["format"].Value;
                                break;
                            case "release_notes":
                                technicalReleaseNote =
                                    releaseNode["technical_release_note"].InnerText;
                                break;
                            case "version":
                                softwareVersion = releaseNode.InnerText;
                                break;
                        }
                    }
                }
                
                // Check folder
                extractDirPath = unzippedDir + "\\" + extractDir;
                if (!Directory.Exists(unzippedDir))
                {
                    throw new Exception("Directory not existing : " + unzippedDir);
                }

                // Check file size
                fileToUnzipPath = extractDirPath + "\\" + ReleaseNoteBinaryName;
                // Example: dir "release" and binary "setup.zip" give ContentDirPath +
                // "\release\setup.zip".
                if (!File.Exists(fileToUnzipPath))
                {
                    throw new Exception("File not existing : " + fileToUnzipPath);
                }
                FileInfo headerFileInfo = new FileInfo(fileToUnzipPath);
                // The byte length must equal the declared size exactly.
                if (headerFileInfo.Length != fileSize)
                {
                    throw new Exception("Size not matching fir file : " + fileToUnzipPath);
                }

                // Check Sha-1
                if (checkSumFormat == "sha-1" && HashingCompute.GetSHA1HashFromFile(fileToUnzipPath) !=
                    checkSumToCompare)
                {
                    throw new Exception("Checksum not matching for file : " + fileToUnzipPath);
                }

                result = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        /// <summary>
        /// Touches WPF controls, so it must run on the UI thread; VerifyIfUpdateFileIsCorrect
        /// arranges that.
        /// </summary>
        private void DisplayMenuUpdate(string releaseNote)
        {
            try
            {
                MainWindow.menuUpdate.Visibility = Visibility.Visible;
                MainWindow.menuUpdate.LA_UpdateVersion.Text = releaseNote;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Build of the Installation Description
        /// </summary>
        private InstallationDescription BuildInstallationDescription(string installationName)
        {
            // On failure the default-constructed description is returned and still sent to
            // registration.
            InstallationDescription installationDescription = new InstallationDescription();
            try
            {
                // Description of PCT
                ProductModel productModel = new ProductModel
                {
                    reference = "HotelRoomController",
                    brand = "ExampleBrand",
                    platform = "1.0"
                };

                string macAddress = GetMacAddress();
                string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                ProductCalberix productCalberix = new ProductCalberix
                {
                    mac_address = macAddress,
                    product_model = productModel,
                    software_release = new ProductSoftware(version)
                };

                List<ProductCalberix> calberixProducts = new List<ProductCalberix>
                {
                    productCalberix
                };

                installationDescription = new InstallationDescription(installationName, calberixProducts);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return installationDescription;
        }

        /// <summary>
        /// Get and format the current Mac Address
        /// </summary>
        private string GetMacAddress()
        {
            string macAddress = string.Empty;
            try
            {
                int orderMetric = 0;
                // Takes the first interface that is up, not a tunnel or loopback, and has an IPv4
                // index above 0; the break means later interfaces are never compared. If none
                // qualifies the result stays empty.
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus == OperationalStatus.Up &&
                        nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                        nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        IPv4InterfaceProperties ipProperties = nic.GetIPProperties().GetIPv4Properties();
                        if (ipProperties.Index > orderMetric)
                        {
                            orderMetric = ipProperties.Index;
                            macAddress = nic.GetPhysicalAddress().ToString();
                            break;
                        }
                    }
                }

                string macAddress2 = macAddress;
                int offset = 0;
                // Inserts a colon after every two hex digits; offset accounts for colons already
                // added. Example: "ABCDEF" becomes "AB:CDEF" at position 2, then "AB:CD:EF" at
                // position 5.
                for (int i = 2; i < macAddress.Length; i += 2)
                {
                    macAddress2 = macAddress2.Insert(i + offset++, ":");
                }

                macAddress = macAddress2;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return macAddress;
        }

        /// <summary>
        /// Lancement install application
        /// </summary>
        public void UpdateInstallation()
        {
            try
            {

                if (CheckFileAccordingMetaInformation())
                {
                    ZipInputStream unZipper = new ZipInputStream(File.OpenRead(fileToUnzipPath));
                    ZipEntry unZipperEntry = unZipper.GetNextEntry();
                    List<string> Unzippedlist = new List<string>();
                    while (unZipperEntry != null)
                    {
                        string unZipperEntryName = unZipperEntry.Name;
                        string unZippedNameFile = Path.Combine(extractDirPath, unZipperEntryName);
                        // Each zip entry must resolve inside extractDirPath, otherwise extraction
                        // stops and the error is reported.
                        if (!IsPathInsideFolder(extractDirPath, unZippedNameFile))
                        {
                            throw new InvalidDataException("Archive entry outside extraction folder : " + unZipperEntryName);
                        }
                        Unzippedlist.Add(unZipperEntryName);
                        byte[] buffer = new byte[4096];

                        //Create directory if neccessary
                        string DirectoryName = Path.GetDirectoryName(unZippedNameFile);
                        if (DirectoryName.Length > 0)
                        {
                            Directory.CreateDirectory(DirectoryName);
                        }

                        //Extraction of the zipped file 
                        if (unZipperEntry.IsFile)
                        using (FileStream streamWriter = File.Create(unZippedNameFile))
                        {
                            StreamUtils.Copy(unZipper, streamWriter, buffer);
                        }

                        unZipperEntry = unZipper.GetNextEntry();
                    }

                    //Sort files to install
                    Unzippedlist.Sort();


                    //Install files according files names
                    foreach (string extractedElem in Unzippedlist)
                    {
                        string unZipPath = Path.Combine(extractDirPath, extractedElem);
                        // The prefix test ignores case, so "hrcs" and "HRCS" both match.
                        if (extractedElem.ToUpper().StartsWith("HRCS"))
                        {
                            // Delete update release information in configuration file
                            ConfigIniParser parser = new ConfigIniParser(ApplicationSettings.CommonConfigIniFilePath);
                            // The recorded release is removed before launching, so the next start
                            // does not offer the same update again.
                            parser.DeleteKey("Installation", "UpdateReleaseAvailable");
                            parser.SaveSettings();

                            System.Diagnostics.Process proc = new System.Diagnostics.Process();
                            proc.StartInfo.FileName = unZipPath;
                            proc.StartInfo.Arguments = string.Format(" /SP- /SILENT /SUPPRESSMSGBOXES /CLOSEAPPLICATIONS /RESTARTAPPLICATIONS");
                            proc.Start();

                            // The application exits right after starting the installer, so no
                            // later entry is processed.
                            Environment.Exit(-1);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Normalises both paths with GetFullPath and adds a trailing separator to the base, so
        /// "C:\Temp2\a" is not accepted for base "C:\Temp". The comparison ignores case; an empty
        /// base means the current directory.
        /// </summary>
        private static bool IsPathInsideFolder(string baseDir, string path)
        {
            string fullBase = string.IsNullOrEmpty(baseDir) ? Directory.GetCurrentDirectory() : Path.GetFullPath(baseDir);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullBase += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each worker handles one run at a time; starting one that is still busy throws.
        /// </summary>
        private BackgroundWorker _bgWorkerInstallationRegister;
        private BackgroundWorker _bgWorkerInstallationGetUpdate;
        private BackgroundWorker _bgWorkerInstallationDecompressUpdate;

        #endregion UpdateReleaseAvailable
    }

    /// <summary>
    /// Class UpdaterFirmware
    /// </summary>
    public class UpdaterFirmware
    {
        ///<summary>
        /// Test if the versions are compatible
        ///</summary>
        public bool isSameVersion = true;
        ///<summary>
        /// Test if the roomcontroller is critical to update
        ///</summary>
        public bool isCritical;
        ///<summary>
        /// Update file name, recovered from meta.xml
        ///</summary>
        public string updateFileName = "";
        ///<summary>
        /// Software version recovered from meta.xml and used to test which software version is the latest
        ///</summary>
        public string softwareVersion = "";
        ///<summary>
        /// Technical release note recovered from meta.xml
        ///</summary>
        public string technicalReleaseNote = "";
        ///<summary>
        /// Temporary path for updater's use
        ///</summary>
        public string tempDirPath = System.Windows.Forms.Application.StartupPath + "\\Firmware";
        
        /// <summary>
        /// Recuperate meta information from meta.xml file 
        /// </summary>
        /// <param name="roomcontroller">roomcontroller to update</param>
        public void RecuperateMetaInformation(AProject.Peripheral roomcontroller)
        {
            // Reads tempDirPath\meta.xml and copies one release's fields into this object; on an
            // exception the error is reported and fields keep whatever was set before it.
            try
            {
                long fileSize = 0;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(tempDirPath + "\\meta.xml");
                foreach (XmlNode SoftwareReleases in xmlDoc.SelectNodes("//software_releases"))
                {
                    XmlNode releaseSelected;
                    // RCIP_12 controllers use the first release child, all others the second; a
                    // missing second child makes releaseSelected null and the loop below throws.
                    if (roomcontroller.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        releaseSelected = SoftwareReleases.ChildNodes[0];
                    }
                    else
                    {
                        releaseSelected = SoftwareReleases.ChildNodes[1];
                    }
                    foreach (XmlNode releaseNode in releaseSelected.ChildNodes)
                    {
                        switch (releaseNode.Name)
                        {
                            case "dir":
                                break;
                            case "criticality":
                                // Only the exact text "False" means not critical; "false" or an
                                // empty value counts as critical.
                                if (releaseNode.InnerText == "False")
                                {
                                    isCritical = false;
                                }
                                else
                                {
                                    isCritical = true;
                                }
                                break;
                            case "binary":
                                updateFileName = releaseNode.InnerText;
                                long.TryParse(releaseNode.Attributes["size"].Value.ToString(), out fileSize);
                                break;
                            case "release_notes":
                                if (releaseNode["release_note"] == null)
                                {
                                    break;
                                }
                                string applicationLanguage = Translator.applicationLanguage;
                                foreach (XmlNode ReleaseNoteNode in releaseNode.ChildNodes)
                                {
                                    // The release note whose lang equals the application language
                                    // is kept, the last match winning; a child without a lang
                                    // attribute throws.
                                    if (ReleaseNoteNode.Attributes["lang"].Value == applicationLanguage)
                                    {
                                        technicalReleaseNote = ReleaseNoteNode.InnerText;
                                    }
                                }
                                break;
                            case "version":
                                softwareVersion = releaseNode.InnerText;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
