/*
 * Records application errors as semicolon-separated lines in the log file at
 * ApplicationSettings.LogFilePath and, depending on priority, also notifies subscribers of the
 * static ShowError event or shows a WD_Message dialog. Erreur is the single entry point: it opens
 * or creates the file, writes a header when the file is empty, appends one line and then branches
 * on priority. Dialog buttons are wired to the private click handlers, which restart or exit the
 * process or open a follow-up window. Those handlers work through the shared windowsMessage field,
 * so the field refers to the most recently created window.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Product_Configuration_Tool.Windows;

namespace Product_Configuration_Tool
{
    public class ManagedError
    {
        /// <summary>
        /// Last dialog created by Erreur or BT_Ignore_Click; BT_CloseWindow_Click closes whatever
        /// window this field holds at the moment of the click.
        /// </summary>
        WD_Message windowsMessage;

        /// <summary>
        /// Selects what Erreur does besides logging; EnumClass.GetEnumDescription turns the chosen
        /// member into the Priority column text.
        /// </summary>
        public enum Priority_error
        {
            [Description("Very High")]
            Priority_VeryHigh,
            [Description("High")]
            Priority_High,
            [Description("Normal")]
            Priority_Normal,
            [Description("Low")]
            Priority_Low,
            [Description("Very Low")]
            Priority_VeryLow,
        }

        /// <summary>
        /// Written to the Error Code column with ToString, so the member name appears in the log,
        /// e.g. CodeErreurGenerale rather than -1.
        /// </summary>
        public enum Code_error
        {
            CodeErreurGenerale = -1,
            CodeSuppLine = 1,
            
        }

        public delegate void ShowErrorEventHandler(string Message);// Delegate for log all error catch
        /// <summary>
        /// Static, so one set of subscribers receives messages from every ManagedError instance; it
        /// is raised for Low and Normal priorities with the exception message, and from
        /// BT_IgnoreInit_Click with a translated text.
        /// </summary>
        public static event ShowErrorEventHandler ShowError;

        /// <summary>
        /// Erreur compares the existing file's line count against this before each append.
        /// </summary>
        const int LINE_NUMBER_LIMIT = 10000; // log file limitation 

        public ManagedError()
        {

        }

        //Initialize Log File
        public void Init()
        {
            // When the log file already exists, it is opened for append with shared read/write
            // access and closed again at once; nothing is written, and a missing file is left for
            // Erreur to create.
            string logFile = ApplicationSettings.LogFilePath;

            if (File.Exists(logFile))
            {
                FileStream logFileStream = FileClass.TryOpen(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                // A null result means the open did not succeed, and it is ignored here.
                if (logFileStream != null)
                {
                    logFileStream.Dispose();
                }

            }

        }

        /// <summary>
        /// Expects a non-null exception, because its StackTrace and Message are read without a
        /// check; a null moreInformation is concatenated as an empty string, which leaves the last
        /// column blank.
        /// </summary>
        public void Erreur(Priority_error priority, Code_error codeErreur, Exception exception, string moreInformation = null)
        {
            string logFile = ApplicationSettings.LogFilePath;

            FileStream logFileStream = null;          
            StreamWriter sw = null;
            string strTrace = "";
            string strException = "";



            try
            {
                // A missing file is created; an existing one is first checked against
                // LINE_NUMBER_LIMIT, which reads every line of the file on each call.
                if (!File.Exists(logFile))
                {
                    logFileStream = FileClass.TryOpen(logFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }
                else
                {                    
                    if (File.ReadAllLines(logFile).Length >= LINE_NUMBER_LIMIT)
                    {                        
                        // At 10000 lines or more, FileClass.RemoveLine is called with 5 and true
                        // before the file is reopened for append.
                        FileClass.RemoveLine(logFile, 5, true);
                    }               

                    logFileStream = FileClass.TryOpen(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }                

                // A null stream skips all logging and falls through to the warning dialog in the
                // else branch.
                if (logFileStream != null)
                {
                    
                    sw = new StreamWriter(logFileStream, Encoding.Default);
                    // Length is 0 both for a newly created file and for an existing empty one, so
                    // the six-column header lands at the top of the file.
                    if (logFileStream.Length == 0)
                    { //Insert header if it is the beginning
                        sw.WriteLine("Priority;Date and time;Error Code;Error Type;Location;More Information");
                    }

                    // An exception that was never thrown has a null StackTrace; strTrace then
                    // stays empty and the Location column is blank.
                    if (exception.StackTrace != null)
                    {
                        strTrace = StringClass.RemoveReturnCarriage(exception.StackTrace);
                    }
                    strException = StringClass.RemoveReturnCarriage(exception.Message);

                    // Priority_Normal is handled like Priority_Low.
                    switch (priority)
                    {
                        // Log only; no event is raised and no window is opened.
                        case Priority_error.Priority_VeryLow: //write data error in log file

                            sw.WriteLine(EnumClass.GetEnumDescription(priority) + ";" +
                            DateTime.Now.ToString() + ";" +
                            codeErreur.ToString() + ";" +
                            strException + ";" +
                            strTrace + ";" +
                            moreInformation);
                                                        

                            break;

                        case Priority_error.Priority_Normal:
                        case Priority_error.Priority_Low: //write data error in log file and the app different ways 

                            sw.WriteLine(EnumClass.GetEnumDescription(priority) + ";" +
                            DateTime.Now.ToString() + ";" +
                            codeErreur.ToString() + ";" +
                            strException + ";" +
                            strTrace + ";" +
                            moreInformation);


                            // Subscribers receive the unprocessed exception.Message, not the
                            // strException text written to the file.
                            if (ShowError != null)
                            {
                                ShowError(exception.Message);
                            }


                            break;

                        case Priority_error.Priority_High: //save log error and displayed a windowsMessage information 

                            sw.WriteLine(EnumClass.GetEnumDescription(priority) + ";" +
                            DateTime.Now.ToString() + ";" +
                            codeErreur.ToString() + ";" +
                            strException + ";" +
                            strTrace + ";" +
                            moreInformation);

                            // Disposing the writer flushes the line to disk before the dialog
                            // opens; the finally block disposes both objects again.
                            sw.Dispose();
                            logFileStream.Dispose();


                            // Create a windowsMessage to show to user the error in readable way. 
                            // Retry button call restart application.
                            // Ignore button just close the current windowsMessage to continue the process. Next process or step could fall into error because the one precedent.
                            // Close button call application exit.

                            windowsMessage = new WD_Message();
                            // Ignore opens a second warning window, Retry restarts the application
                            // and Abort exits with code 1.
                            windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.importantError;
                            windowsMessage.TB_Title.Text = strException + "\n" + MainWindow.translatorManager.translatorManagerMessages.messageImportantError;
                            windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10);


                            windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.ignore;
                            windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_Ignore_Click;

                            windowsMessage.BO_NoOrRetry.Visibility = System.Windows.Visibility.Visible;
                            windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.retry;
                            windowsMessage.BT_NoOrRetry.Click += BT_Retry_Click;

                            windowsMessage.BO_Abort.Visibility = System.Windows.Visibility.Visible;
                            windowsMessage.LA_Abort.Content = MainWindow.translatorManager.translatorManagerLabels.abort;
                            windowsMessage.BT_Abort.Click += BT_Close_Click;


                            windowsMessage.OpenWindow();
                            break;

                        case Priority_error.Priority_VeryHigh: //save log error and displayed a windowsMessage information 

                            sw.WriteLine(EnumClass.GetEnumDescription(priority) + ";" +
                            DateTime.Now.ToString() + ";" +
                            codeErreur.ToString() + ";" +
                            strException + ";" +
                            strTrace + ";" +
                            moreInformation);

                            sw.Dispose();
                            logFileStream.Dispose();


                            // Create a windowsMessage to show to user the error in readable way. 
                            // Close button call application exit.

                            windowsMessage = new WD_Message();
                            // Only the first button is wired, and its action ends the process.
                            windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.fatalError;
                            windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageFatalError;
                            
                            windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_Close_Click;
                            windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10);

                            windowsMessage.OpenWindow();
  
                            break;
                    }
                }
                else
                {
                    //Create a new window message because the error log file was unable to save
                    windowsMessage = new WD_Message();
                    // Shown when no stream could be obtained; Ignore here raises ShowError with
                    // the no-access message instead of opening the instability warning.
                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerMessages.messageAttentionInit;
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerTitle.attention;

                    windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10);

                    windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.ignore;
                    windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_IgnoreInit_Click;

                    windowsMessage.BO_NoOrRetry.Visibility = System.Windows.Visibility.Visible;
                    windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.retry;
                    windowsMessage.BT_NoOrRetry.Click += BT_Retry_Click;

                    windowsMessage.BO_Abort.Visibility = System.Windows.Visibility.Visible;
                    windowsMessage.LA_Abort.Content = MainWindow.translatorManager.translatorManagerLabels.abort;
                    windowsMessage.BT_Abort.Click += BT_Close_Click;

                    windowsMessage.OpenWindow();
                }
            }
            finally
            {
                if (sw != null) { sw.Dispose(); }
                if (logFileStream != null) { logFileStream.Dispose(); }
            }            
        }


        private void BT_Retry_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Application.Restart starts a new instance, and Environment.Exit(1) then ends this
            // process with exit code 1.
            Application.Restart();
            System.Environment.Exit(1);
        }

        private void BT_IgnoreInit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ShowError != null)
            {
                ShowError(MainWindow.translatorManager.translatorManagerMessages.messageErrorNoAccessLog);
            }            
        }

        private void BT_Ignore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Replaces windowsMessage with an instability warning whose single button closes it
            // through BT_CloseWindow_Click.
            windowsMessage = new WD_Message();
            windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
            windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageErrorProgramInstable;

            windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_CloseWindow_Click;
            windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10);

            windowsMessage.OpenWindow();
        }

        private void BT_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Environment.Exit(1);
        }

        private void BT_CloseWindow_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closes the window currently referenced by windowsMessage, which is the warning
            // created in BT_Ignore_Click.
            windowsMessage.CloseWindow();
        }

    }
}
