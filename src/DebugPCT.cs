using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Interop;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// A small collection of methods for debugging the application
    /// </summary>
    public class DebugPCT
    {
        /// <summary>
        /// The max amount of lines for the debug file. This must not be set above 2^31 - 1.
        /// </summary>
        private const int LINE_NUMBER_LIMIT = 10000;

        /// <summary>
        /// Class constructor
        /// </summary>
        public DebugPCT()
        {

        }

        /// <summary>
        /// Write the date and time plus information to the debug file.
        /// NOTE: If the debug file becomes greater than LINE_NUMBER_LIMIT, the top 5 line entries are deleted.
        /// </summary>
        public static void Trace(string information)
        {
            string debugFile = ApplicationSettings.DebugFilePath;
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                if (!File.Exists(debugFile))
                {
                    fs = FileClass.TryOpen(debugFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }
                else
                { 
                    // The whole file is read on every call just to count its lines, so the cost of
                    // each trace grows with the log, up to LINE_NUMBER_LIMIT lines.
                    if (File.ReadAllLines(debugFile).Length >= LINE_NUMBER_LIMIT)
                    {
                        // Trimming happens before the file is opened for append, so the new entry
                        // lands after the shortened content.
                        FileClass.RemoveLine(debugFile, 5, true);
                    }

                    fs = FileClass.TryOpen(debugFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }

                // When no stream is obtained, the entry is dropped without an error.
                if (fs != null)
                {
                    // FileShare.ReadWrite above lets other readers and writers keep the file open
                    // while this writes.
                    sw = new StreamWriter(fs, Encoding.Default);
                    // Add a header if the file is newly created
                    if (fs.Length == 0)
                    {
                        sw.WriteLine("Date and time;Information");
                    }
                    sw.WriteLine(DateTime.Now.ToString() + ";" + information);
                    // Disposing the writer first flushes its buffered text into the stream before
                    // the stream closes; the second Dispose in finally has no further effect.
                    sw.Dispose();
                    fs.Dispose();
                }
            }
            finally
            {
                // Make sure that we release the file handles.
                if (sw != null)
                {
                    sw.Dispose();
                }
                if (fs != null)
                {
                    fs.Dispose();
                }
            }
        }   
    }
}
