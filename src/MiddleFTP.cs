using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Product_Configuration_Tool;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Code for middle layer to execute comandes between application and FTP driver
    /// </summary>
    public class MiddleFTP
    {
        //Variables

        /// <summary>
        /// List of all files
        /// </summary>
        private ArrayList filesList = new ArrayList();
        /// <summary>
        /// Shows download or upload status
        /// </summary>
        private bool isFileTransfertSucceed = true;
        /// <summary>
        /// FTP Driver
        /// </summary>
        public DriverFTP ftpdrv = new DriverFTP();
        ///CR Extension
        private const string RC = ".RC";
        ///OBI Extension
        private const string OBI = ".OBI";
        ///CSV Extension
        private const string CSV = ".csv";
        ///CO Extension
        private const string CO = ".CO";
        /// <summary>
        /// local list of all files in the local directory
        /// </summary>
        private string[] local_filesList;

        //Method called to download all files in a connection to the server
        public void DownloadFiles(string adressFtp, string user, string pass)
        {
            try
            { 
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                //liste des fichiers sur le serveur
                filesList = ftpdrv.List();

                foreach (string s in filesList)
                {
                    // Only entries with these extensions are pulled from the server; CSV files are
                    // uploaded but never downloaded here.
                    if (s.Contains(CO) || s.Contains(".BIN") || s.Contains(RC) || s.Contains(OBI))
                    {
                        //Download files from server via FTP
                        Download(s);
                    }
                }
                //We close connection
                ftpdrv.Disconnect();
            }
            catch (Exception a)
            {
                 App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, a);
            }
        }

        //Method called to download one file in a connection to the server
        public void DownloadFileMap(string fileName, string adressFtp, string user, string pass)
        {
            try
            { 
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                //Download files from server via FTP
                Download(fileName);
                //We close connection
                ftpdrv.Disconnect();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Method called to download a file in a connection to the server
        public bool DownloadFile(string fileName, string adressFtp, string user, string pass)
        {
            bool isFilesDownloaded = false;
            
            try
            {
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                //liste des fichiers sur le serveur
                filesList = ftpdrv.List();

                foreach (string s in filesList)
                {
                    // For every listed name containing "CR" the requested file is downloaded
                    // again; the result is true as soon as one such entry is found, whatever
                    // Download did.
                    if (s.Contains("CR"))
                    {
                        //Download files from server via FTP
                        Download(fileName);
                        isFilesDownloaded = true;
                    }
                }
                //We close connection
                ftpdrv.Disconnect();
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFilesDownloaded;
        }

        public bool DownloadFileSysteme(string fileName, string adressFtp, string user, string pass)
        {
            bool isFilesDownloaded = false;
            
            try
            {
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                ftpdrv.ChangeDir(@"/SYS/");
                //liste des fichiers sur le serveur
                filesList = ftpdrv.List();

                foreach (string s in filesList)
                {
                    // The test is on any listed name containing "CO", but the requested file name
                    // is downloaded for every match, so the flag only says at least one such entry
                    // exists.
                    if (s.Contains("CO"))
                    {
                        //Download files from server via FTP
                        Download(fileName);
                        isFilesDownloaded = true;
                    }
                }
                // The driver is returned to the application folder before disconnecting, matching
                // the directory the other methods assume.
                ftpdrv.ChangeDir(@"/APPLI/");
                //We close connection
                ftpdrv.Disconnect();
            }
            catch (Exception a)  
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFilesDownloaded;
        }

        public bool DownloadFileSYS(string fileName, string adressFtp, string user, string pass)
        {
            bool isFilesDownloaded = false;
            
            try
            {
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                //liste des fichiers sur le serveur
                filesList = ftpdrv.List();

                foreach (string s in filesList)
                {
                    if (s.Contains("CR"))
                    {
                        //Download files from server via FTP
                        Download(fileName);
                        isFilesDownloaded = true;
                    }
                }
                //We close connection
                ftpdrv.Disconnect();
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFilesDownloaded;
        }

        //Method called to upload all files in a connection to the server
        public bool UploadFiles(string adressFtp, string user, string pass)
        {
            bool isFilesUploaded = false;
            isFileTransfertSucceed = true;

            try
            {
                string dirpath = ApplicationSettings.FileConfigDirPath + "\\";

                //list files on disk local in fileConfig directory
                filesList = ListFiles(dirpath);

                //connect by ftp
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);

                //Upload local files on server via FTP
                foreach (string s in filesList)
                {
                    // Order of tests matters: a name matching any of these extensions is uploaded
                    // to the application folder even if it also contains the CO extension.
                    if (s.Contains(".BIN") || s.Contains(RC) || s.Contains(OBI) || s.Contains(CSV) || s.Contains(".CR"))
                    {
                        //stop transfering if previous transfer failed
                        if (!isFileTransfertSucceed)
                            break;

                        // The result of each upload feeds the check at the top of the next
                        // iteration, so the first failure stops the remaining uploads.
                        isFileTransfertSucceed = Upload(s);
                    }
                    else if (s.Contains(CO))
                    {
                        //stop transfering if previous transfer failed
                        if (!isFileTransfertSucceed)
                            break;

                        // Files matching the CO extension go to the system folder and the driver
                        // is moved back to the application folder afterwards, because the
                        // following files are uploaded into whatever directory is current.
                        ftpdrv.ChangeDir(@"/SYS/");
                        // The return value of this upload is not kept, so a failed upload into the
                        // system folder does not stop the loop or change the overall result.
                        Upload(s);
                        ftpdrv.ChangeDir(@"/APPLI/");
                    }
                }

                // The method reports success only when the last upload attempted succeeded and no
                // exception was raised.
                if (isFileTransfertSucceed)
                    isFilesUploaded = true;

                // A short pause before closing, kept responsive through DoEvents, lets the last
                // transfer settle before the connection is dropped.
                MakePause(1000);
                //We close connection
                Close();
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFilesUploaded;
        }


        //Method called to upload a file in the system directory of the server
        public bool UploadFileSYS(string file, string adressFtp, string user, string pass)
        {
            bool isFilesUploaded = false;
            
            try
            {

                //connect by ftp
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);

                //Upload local files on server via FTP
                ftpdrv.ChangeDir(@"/SYS/");
                isFilesUploaded = UploadSYS(file);
                ftpdrv.ChangeDir(@"/APPLI/");

                MakePause(1000);
                //We close connection
                Close();
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFilesUploaded;
        }

        //Method called to open connection
        public void Open(string adressFtp, string user, string pass)
        {
            try
            {
                //Connection to the server via FTP
                Console.WriteLine("--> Connecting...");
                // Only "open " with its trailing space is stripped here, unlike the other connect
                // calls which strip "open" alone.
                ftpdrv.Connect(Regex.Replace(adressFtp, "open ", ""), user, pass);
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, a);
            }
        }
        //Method called to close connection
        public void Close()
        {
            try
            {
                // Disconnect is only attempted on a live connection, so calling Close twice or
                // after a timeout disconnect does nothing.
                if (ftpdrv.IsConnected)
                {
                    //Deconnection on server via FTP
                    Console.WriteLine("--> Disconnecting.");
                    ftpdrv.Disconnect();
                    // A half-second pause after disconnecting keeps the UI pumping messages while
                    // the server side closes.
                    MakePause(500);
                }
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
            }
        }
        /// <summary>
        /// Method called to list all files in a directory to upload him on server
        /// or create zip files
        /// </summary>
        /// <param name="dirPath">directory path that we browse files on it</param>
        public ArrayList ListFiles(string dirPath)
        {
            try
            {
                local_filesList = System.IO.Directory.GetFiles(dirPath);
                filesList = new ArrayList();
                foreach (string s in local_filesList)
                {
                    // Matching is by substring anywhere in the full path, so a folder name
                    // containing one of these extensions makes every file in it match.
                    if (s.Contains(CO) || s.Contains(".BIN") || s.Contains(RC) || s.Contains(OBI) || s.Contains(CSV) || s.Contains(".CR"))
                    {
                        filesList.Add(s);
                    }
                }

                return filesList;
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
                // Callers that loop over the result receive null on failure, which throws inside
                // their own try block and is reported there.
                return null;
            }
        }
        /// <summary>
        /// Method called to download a file from the server to recieve it in fileConfig directory
        /// fileName is taken from server at first
        /// fileName to save on file is taken from fileName
        /// </summary>
        /// <param name="fileName">file received from server</param>
        public void Download(string fileName)
        {
            try
            {
                int lastper = 0;

                //test connection
                if (!ftpdrv.IsConnected)
                {
                    Console.WriteLine("E: Must be connected to a server.");
                    return;
                }

                string localPath = ApplicationSettings.FileConfigDirPath + "\\" + fileName;
                // Download writes to the local config folder under the name the server listed, so
                // any name that resolves outside that folder (for example one holding "..\") is
                // refused before a local file is opened.
                if (!IsInsideFolder(ApplicationSettings.FileConfigDirPath + "\\", localPath))
                {
                    Console.WriteLine("E: Invalid file name: " + fileName);
                    return;
                }

                //ouverture du flux download
                ftpdrv.OpenDownload(
                    Regex.Replace(fileName, "get ", ""),
                    localPath
                    );

                while (ftpdrv.DoDownload() > 0)
                {
                    Console.Write("\rDownloading: {0}/{1} {2}%", ftpdrv.BytesTotal, ftpdrv.FileSize, lastper);
                    Console.Out.Flush();
                }
                Console.WriteLine("");
            }
            catch (Exception b)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, b);
            }
        }
        /// <summary>
        /// Method called to upload a file on server with fileName
        /// </summary>
        /// <param name="fileName">file to send to the server</param>
        public bool Upload(string fileName)
        {
            try
            {
                int lastper = 0;
                // The flag starts false and only becomes true once a chunk is sent within the time
                // limit, so a failed open or an exception before the loop leaves it false and is
                // reported as a failed upload.
                isFileTransfertSucceed = false;
                MainWindow.listRoomController.menu.wdTransfer.startTime = Environment.TickCount; 
                string nomfic = Regex.Replace(fileName, "put ", "");

                //test connection
                if (!ftpdrv.IsConnected)
                {
                    Console.WriteLine("E: Must be connected to a server.");
                }

                //ouverture du flux upload
                ftpdrv.OpenUpload(nomfic, System.IO.Path.GetFileName(nomfic));

                while (ftpdrv.DoUpload() > 0)
                {
                    // Each file gets five minutes (300000 ms) counted from the start time stored
                    // on the transfer window; past that the connection is dropped and the upload
                    // reported as failed, which makes UploadFiles stop at its next file.
                    if (Environment.TickCount < MainWindow.listRoomController.menu.wdTransfer.startTime + 300000)
                    {
                        // BytesTotal is multiplied by 100 before dividing so integer division
                        // still yields a percentage, for example 512 of 2048 bytes gives 51200 /
                        // 2048 = 25.
                        lastper = (int)((ftpdrv.BytesTotal * 100) / (ftpdrv.FileSize));
                        Console.Write("\rUpload: {0}/{1} {2}%", ftpdrv.BytesTotal, ftpdrv.FileSize, lastper);
                        Console.Out.Flush();
                        isFileTransfertSucceed = true;
                    }
                    else
                    {
                        ftpdrv.Disconnect();
                        isFileTransfertSucceed = false;
                        break;
                    }
                }
                Console.WriteLine("");
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return isFileTransfertSucceed;
        }
        //**************************************
        public bool UploadSYS(string fileName)
        {
            try
            {
                int lastper = 0;
                isFileTransfertSucceed = false;
                MainWindow.listRoomController.menu.diagnostic.startTime = Environment.TickCount;
                string nomfic = Regex.Replace(fileName, "put ", "");

                //test connection
                if (!ftpdrv.IsConnected)
                {
                    Console.WriteLine("E: Must be connected to a server.");
                }

                //ouverture du flux upload
                ftpdrv.OpenUpload(nomfic, System.IO.Path.GetFileName(nomfic));

                while (ftpdrv.DoUpload() > 0)
                {
                    // Same five-minute limit as Upload, but timed from the diagnostic window's
                    // start time, so the two upload paths keep separate clocks.
                    if (Environment.TickCount < MainWindow.listRoomController.menu.diagnostic.startTime + 300000)
                    {
                        lastper = (int)((ftpdrv.BytesTotal * 100) / (ftpdrv.FileSize));
                        Console.Write("\rUpload: {0}/{1} {2}%", ftpdrv.BytesTotal, ftpdrv.FileSize, lastper);
                        Console.Out.Flush();
                        isFileTransfertSucceed = true;
                    }
                    else
                    {
                        ftpdrv.Disconnect();
                        isFileTransfertSucceed = false;
                        break;
                    }
                }
                Console.WriteLine("");
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return isFileTransfertSucceed;
        }
        //**************************************
        /// <summary>
        /// Delete a on server file with filename
        /// </summary>
        /// <param name="adressFtp"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <param name="fileName">file name to delete</param>
        public void Delete(string adressFtp, string user, string pass, string fileName)
        {
            try
            {
                ftpdrv.Connect(Regex.Replace(adressFtp, "rm", ""), user, pass);

                if (!ftpdrv.IsConnected)
                {
                    Console.WriteLine("E: Must be connected to a server.");
                    return;
                }

                ftpdrv.RemoveFile(Regex.Replace(fileName, "rm ", ""));
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_High, ManagedError.Code_error.CodeErreurGenerale, a);
            }
        }

        /// <summary>
        /// Method called to Deleted all files to a connection to the server
        /// </summary>
        /// <param name="adressFtp"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        public bool DeletedFiles(string adressFtp, string user, string pass)
        {
            bool isFileDeleted = false;
            try
            {
                //Connexion
                ftpdrv.Connect(Regex.Replace(adressFtp, "open", ""), user, pass);
                // liste des fichiers a supprimer sur le serveur
                filesList = ftpdrv.List();

               // Each matching entry opens a fresh connection through Delete, reusing the same
               // driver that is being listed.
               foreach (string s in filesList)
               {

                   if (s.Contains(".BIN") || s.Contains(RC) || s.Contains(OBI) ||
                       s.Contains(CSV) || s.Contains(".CR") || s.Contains(".pdf"))
                   {
                       Delete(adressFtp, user, pass, s);
                   }
               }
                //We close connection

                ftpdrv.Disconnect();
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFileDeleted;
        }

        /// <summary>
        /// delete all files type format existing in fileconfig
        /// </summary>
        /// <returns>always false</returns>
        public bool DeletedFilesInFileConfig()
        {
            // Nothing sets this flag to true, so the method always returns false.
            bool isFileDeleted = false;
            try
            {
                string dirpath = ApplicationSettings.FileConfigDirPath + "\\";
                //liste des fichiers locaux
                filesList = ListFiles(dirpath);

                foreach (string s in filesList)
                {

                    if (s.Contains(".BIN") || s.Contains(RC) || s.Contains(OBI) ||
                        s.Contains(CSV) || s.Contains(CO))
                    {
                        // Files removed since the listing are skipped, and a file locked by
                        // another process only logs its message so the remaining files are still
                        // deleted.
                        if (System.IO.File.Exists(s))
                        {
                            try
                            {
                                System.IO.File.Delete(s);
                            }
                            catch (System.IO.IOException e)
                            {
                                Console.WriteLine(e.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, a);
            }

            return isFileDeleted;
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = System.IO.Path.GetFullPath(baseDir);
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            // The length check rejects the folder itself, so only paths strictly inside it pass;
            // the trailing separator added above keeps a sibling such as "fileConfig2" from
            // matching "fileConfig" by prefix.
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void MakePause(int milliseconds)
        {
            int stop = System.Environment.TickCount;
            while (System.Environment.TickCount < stop + milliseconds)
            {
                // The busy wait keeps the window responsive by pumping messages; TickCount wraps
                // after about 24.9 days of uptime, which would end the wait early.
                Application.DoEvents();
            }
        }
    }
}
