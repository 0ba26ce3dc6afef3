/*
 * File helpers: opening a stream that yields null instead of throwing, dropping lines from the top
 * of a text file through a temporary copy, and emptying a folder tree. TryOpen and ClearFolder log
 * failures at low priority and swallow them, while RemoveLine lets exceptions reach the caller.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Product_Configuration_Tool
{
    public static class FileClass
    {
        #region METHODS

        public static FileStream TryOpen(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare, int maximumAttempts = 1, int attemptWaitMS = 500)
        {
            FileStream fileStream = null;

            try
            {
                fileStream = File.Open(filePath, fileMode, fileAccess, fileShare);
            }
            catch (Exception excpt) //File in use or being created   
            {
                // After logging, each running process whose main window title contains "LOG.csv"
                // is killed, and null is still returned for this call, so the caller must open the
                // file again to use it.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, excpt, null);
                foreach (Process process in System.Diagnostics.Process.GetProcesses())
                {
                    if (process.MainWindowTitle.Contains("LOG.csv"))
                    {
                        process.Kill();
                    }
                }
                fileStream = null;
            }

            return fileStream;
        }

        public static void RemoveLine(string filePath, int lineToDeleteCnt = 5, bool keepFirstLine = true)
        {
            string tLine = null;

            int tLineCnt = 0;
            int tLineToRemoveCnt = 0;

            // A leftover temp file is removed first because the writer below opens it in append
            // mode and would otherwise add to its old content.
            if (File.Exists(filePath + ".temp"))
                File.Delete(filePath + ".temp");

            using (StreamReader tStreamReader = new StreamReader(filePath, Encoding.Default))
            {
                using (StreamWriter tStreamWriter = new StreamWriter(filePath + ".temp", true, Encoding.Default))
                {
                    while ((tLine = tStreamReader.ReadLine()) != null)
                    {
                        if (keepFirstLine && tLineCnt == 0)  //Add first line
                        {
                            tStreamWriter.WriteLine(tLine);
                        }
                        else
                        {
                            // Drops the first lineToDeleteCnt lines after the optional header. For
                            // example, a header plus 10 lines with the defaults keeps the header
                            // and the last 5 lines. Skipped lines do not advance tLineCnt, which
                            // only marks the header.
                            if (tLineToRemoveCnt < lineToDeleteCnt)  //Ignores line to remove
                            {
                                tLineToRemoveCnt++;
                                continue;
                            }

                            tStreamWriter.WriteLine(tLine);
                        }

                        tLineCnt++;
                    }
                }
            }

            // Runs after both using blocks have closed the reader and writer, so neither file is
            // held open when the copy overwrites the original.
            File.Copy(filePath + ".temp", filePath, true);
            File.Delete(filePath + ".temp");
        }

        public static void ClearFolder(string folderPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(folderPath);

                foreach (FileInfo fileInfo in dir.GetFiles())
                {
                    // Read-only files cannot be deleted, so the flag is cleared first.
                    fileInfo.IsReadOnly = false;

                    fileInfo.Delete();
                }
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    // Each subfolder is emptied recursively before Delete, which without a
                    // recursive flag works only on an empty folder.
                    ClearFolder(subDir.FullName);
                    subDir.Delete();
                }
            }
            catch (Exception E)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
        }
        #endregion
    }
}
