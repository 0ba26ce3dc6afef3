/*
 * Builds a room-controller report as HTML from the room model and converts it to PDF with
 * wkhtmltopdf, saved to a chosen path or written to the temp folder and opened for printing. The
 * constructor localizes the window, hides the hotel option unless the keycard or a scheduler is
 * active, and may set the BACnet instance from the first peripheral's id. The save and print
 * buttons each gather the ticked section titles in a fixed order, open the shared writer, run one
 * Print method per title, close the writer and wait up to ten seconds for the converter. Scenario
 * rows get button pictures from buildingPosition.
 */
using Product_Configuration_Tool.ClassesRessouces.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.BACnet;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows.Report
{
    public partial class WD_Report : Window, IDisposable
    {
        /// <summary>
        /// File-type filter for the save dialog in GeneratePdf. It only shapes the list the dialog
        /// offers; the name the user returns is checked separately for a .pdf part, and .pdf is
        /// appended when that part is missing.
        /// </summary>
        private const string FILEFILTER = "PDF Files (*.pdf*)|*.pdf*";

        /// <summary>
        /// Folder URI prefix for every button picture. Each image helper returns this text followed
        /// by a file name such as Btn1.png, and PrintScenario writes the result as the src of an
        /// image input. The pictures must therefore exist under the Images/Btn/Location folder
        /// below the application's startup folder, or the report shows an empty image.
        /// </summary>
        private String baseOfUri = System.Windows.Forms.Application.StartupPath + "/Images/Btn/Location/";

        /// <summary>
        /// Writer shared by every Print and Build method. They all append to it, so they may only
        /// run after CreatePdfRoom or BT_Print_Click has opened it and before it is disposed. A
        /// null or closed writer makes each section throw into its own catch, so that section is
        /// logged and left out.
        /// </summary>
        private StreamWriter file;

        /// <summary>
        /// Translated titles of the ticked sections, rebuilt from the checkboxes on each click.
        /// CreatePdfRoom and BT_Print_Click compare each entry with the same translated titles to
        /// choose the Print method, so the order of this list is the order of the sections in the
        /// report.
        /// </summary>
        private List<string> listeItemReport = new List<string>();
        /// <summary>
        /// Target PDF path. This starting value is never used as it stands: GeneratePdf replaces it
        /// with the dialog's choice and BT_Print_Click with the temp-folder path before any file
        /// operation.
        /// </summary>
        private string fileName = "\\Rapport.pdf";

        /// <summary>
        /// Input rows built by PrintWiring: one per SCS input peripheral, or one per position a
        /// non-SCS input peripheral takes in the room controller. The list is replaced on each
        /// PrintWiring call, so rows never accumulate across reports.
        /// </summary>
        private List<AProject.InOutput> listTempsInput;
        /// <summary>
        /// Output rows built by PrintWiring: one per output of each output peripheral, except that
        /// outputs numbered A or B give two rows each. Replaced on each PrintWiring call.
        /// </summary>
        private List<AProject.InOutput> listTempsOutput;

        /// <summary>
        /// Turns hex colour text into brushes; OpenWindow uses it to paint the owner black and
        /// CloseWindow to paint it white again.
        /// </summary>
        private BrushConverter bc = new BrushConverter();

        /// <summary>
        /// Message box used for the warning shown when no section is ticked and for the message
        /// after the PDF viewer exits; a new one is created for each message, replacing the
        /// previous reference.
        /// </summary>
        private WD_Message windowsMessage = null;
        /// <summary>
        /// Set by Window_KeyDown when Alt and F4 are down together and cleared by Window_Closing
        /// after it cancels the close that follows.
        /// </summary>
        bool ALT_F4 = false;

        /// <summary>
        /// Localized delay labels indexed by the stored setting of a scenario step.
        /// ConvertIndexToTime reads it by position, so the order of the Add calls in the
        /// constructor is the mapping from stored index to label and must not change.
        /// </summary>
        private List<string> listTimes = new List<string>();

        #region Constructor

        public WD_Report()
        {
            // Builds the XAML-defined controls; every later line sets properties on them, so it
            // must come first.
            InitializeComponent();

            this.LA_LibBtnSavePDF.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSavePdf;
            // The save button runs BT_Start_Click, which shows a warning when no section is ticked
            // and otherwise asks for a file name and builds the PDF there.
            this.BT_SavePDF.Click += new RoutedEventHandler(this.BT_Start_Click);

            this.LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            // The menu button closes through CloseWindow, which restores the owner window's
            // colour, opacity and input before closing this window.
            this.BT_Menu.Click += new RoutedEventHandler(this.BT_Close_Click);

            this.LA_LibBtnPrint.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelPrint;
            // The print button builds the PDF in the temp folder and then opens it with the
            // program associated with PDF files.
            this.BT_Print.Click += new RoutedEventHandler(this.BT_Print_Click);

            // Reads peripherals[0] without a guard and the constructor has no catch, so the room
            // must hold at least one peripheral or construction throws. The same first
            // peripheral's info is the large title of the generated report.
            this.LA_TitleReport.Content = MainWindow.listRoomController.room.peripherals[0].info + " - " + MainWindow.translatorManager.translatorManagerTitle.titleReport;
            // The section labels here are the same translated titles that GeneratePdf stores and
            // CreatePdfRoom matches, so a change in the translation files changes the window and
            // the report dispatch together.
            this.LA_RoomInfo.Content = MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo;
            this.LA_MaterialList.Content = MainWindow.translatorManager.translatorManagerTitle.titlePeriph;
            this.LA_PhysicalLinks.Content = MainWindow.translatorManager.translatorManagerTitle.labelWiring;
            this.LA_LogicalLinks.Content = MainWindow.translatorManager.translatorManagerTitle.titleScenario;
            this.LA_SystemManagement.Content = MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement;
            
            // Each section also gets a description text from translatorManagerMessages, one per
            // checkbox.
            this.TB_enunciate.Text = MainWindow.translatorManager.translatorManagerMessages.messageEnunciate;
            this.TB_RoomInfo.Text = MainWindow.translatorManager.translatorManagerMessages.messageRoomInfo;
            this.TB_MaterialList.Text = MainWindow.translatorManager.translatorManagerMessages.messageMaterialList;
            this.TB_PhysicalLinks.Text = MainWindow.translatorManager.translatorManagerMessages.messagePhysicalLinks;
            this.TB_LogicalLinks.Text = MainWindow.translatorManager.translatorManagerMessages.messageLogicalLinks;
            this.TB_SystemManagement.Text = MainWindow.translatorManager.translatorManagerMessages.messageSystemManagement;
            this.LA_Supervision.Content = MainWindow.translatorManager.translatorManagerTitle.titleSupervision;
            this.TB_Supervision.Text = MainWindow.translatorManager.translatorManagerMessages.messageSupervisionReport;

            // Same test as in PrintHotelApp: the hotel section exists only when the virtual
            // keycard is active or at least one scheduler is active, so its checkbox, label and
            // text are shown only in that case.
            if (MainWindow.listRoomController.room.VirtualKeycard.isActive || MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive == true))
            {
                this.CB_HotelApp.Visibility = Visibility.Visible;
                this.TB_HotelApp.Visibility = Visibility.Visible;
                this.LA_HotelApp.Visibility = Visibility.Visible;
                this.LA_HotelApp.Content = MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication;
                this.TB_HotelApp.Text = MainWindow.translatorManager.translatorManagerMessages.messageHotelAppReport;
            }
            else
            {
                this.CB_HotelApp.Visibility = Visibility.Collapsed;
                this.TB_HotelApp.Visibility = Visibility.Collapsed;
                this.LA_HotelApp.Visibility = Visibility.Collapsed;
                // With the hotel row collapsed, the three rows below it move up to close the gap.
                // Each checkbox sits at left 50 and its description at left 95, 25 units lower;
                // the rows are 70 units apart, at 250, 320 and 390.
                this.CB_LogicalLinks.Margin = new Thickness(50, 250, 0, 0);
                this.TB_LogicalLinks.Margin = new Thickness(95, 275, 0, 0);
                this.CB_Supervision.Margin = new Thickness(50, 320, 0, 0);
                this.TB_Supervision.Margin = new Thickness(95, 345, 0, 0);
                this.CB_SystemManagement.Margin = new Thickness(50, 390, 0, 0);
                this.TB_SystemManagement.Margin = new Thickness(95, 415, 0, 0);
            }

            #region Bacnet set Instance

            // Derives a default BACnet instance from the first peripheral's id, but only when the
            // id is not null, differs from the fixed text in the next test and from empty, and no
            // instance has been stored yet. An instance that is already non-zero is never
            // overwritten here.
            if (MainWindow.listRoomController.room.peripherals[0].id != null)
            {

                if (MainWindow.listRoomController.room.peripherals[0].id != "00:04:74:::" && MainWindow.listRoomController.room.peripherals[0].id != "")
                {
                    if (MainWindow.listRoomController.systemManagement.bacnetInstance == 0)
                    {
                        // Takes everything from character 12 on and drops the colons, leaving the
                        // last two groups of a colon-separated id. For AA:BB:CC:11:22:33,
                        // Substring(12) is 22:33, which becomes 2233. An id shorter than 12
                        // characters makes Substring throw, and the constructor has no catch.
                        string macAdress = MainWindow.listRoomController.room.peripherals[0].id.Substring(12).Replace(":", "");

                        // Parses the remaining digits as hexadecimal: 2233 becomes 8755. A non-hex
                        // character makes Convert.ToInt32 throw.
                        int hexa = Convert.ToInt32(macAdress, 16);

                        // Writes into the shared system-management state, so merely opening the
                        // report window changes the instance that PrintSectionSystemManagement
                        // later prints.
                        MainWindow.listRoomController.systemManagement.bacnetInstance = hexa;
                    }
                }
            }

            #endregion

            // Index 0 is the immediate label; indices 1 to 5 are one to five followed by the
            // translated second word.
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.immediat);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.three + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.four + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.five + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            // Indices 6 to 9 are ten, twenty, thirty and forty-five seconds.
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.ten + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.twenty + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.thirty + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.fortyFive + " " + MainWindow.translatorManager.translatorManagerVariables.second);
            // Index 10 is one minute; index 11 appends the translated twenty after the minute
            // word, and indices 12 and 13 repeat this pattern for two minutes.
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.minute + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.minute + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
            // Indices 14 to 20 are three, four, five, ten, twenty, thirty and forty-five minutes.
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.three + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.four + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.five + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.ten + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.twenty + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.thirty + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.fortyFive + " " + MainWindow.translatorManager.translatorManagerVariables.minute);
            // Indices 21 to 23 end the table: one hour, one hour followed by twenty, and two
            // hours. That makes 24 entries, so a stored index above 23 has no label.
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.hours);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.one + " " + MainWindow.translatorManager.translatorManagerVariables.hours + " " + MainWindow.translatorManager.translatorManagerVariables.twenty);
            this.listTimes.Add(MainWindow.translatorManager.translatorManagerVariables.two + " " + MainWindow.translatorManager.translatorManagerVariables.hours);
        }

        #endregion
        #region Method

        /// <summary>
        /// Method to open the report window
        /// </summary>
        public void OpenWindow()
        {
            // Attaches the report to the window hosting the room controller, dims that owner to a
            // black background at 60 percent opacity, disables input on the process main window,
            // then shows this window without blocking. CloseWindow undoes each of these steps, so
            // the two methods are meant to be called as a pair.
            try
            {
                this.Owner = Window.GetWindow(MainWindow.listRoomController);
                this.Owner.Background = (Brush)bc.ConvertFrom("#000000");
                this.Owner.Opacity = 0.6;
                // With the main window disabled by its handle, only this report window takes input
                // until CloseWindow enables it again.
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);
                this.Show();
            }
            catch(Exception ex)
            {
                // A failure is logged at low priority; depending on where it happened the window
                // may not be shown.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to close the report window
        /// </summary>
        public void CloseWindow()
        {
            // Reverses OpenWindow in order: owner background back to white, full opacity, main
            // window input enabled, and only then Close, so the main window is usable again as
            // soon as the report disappears. When Owner was never set, the first line throws and
            // the catch logs it without closing.
            try
            {
                this.Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                this.Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, true);

                this.Close();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Generate pdf
        /// </summary>
        private void GeneratePdf()
        {
            // Collects the ticked sections, asks for a target file and hands both to
            // CreatePdfRoom. Nothing is written when the dialog is cancelled or returns an empty
            // name; any exception is logged at normal priority.
            try
            {
                // The list is reused across clicks, so it is cleared before the checkboxes are
                // read again.
                this.listeItemReport.Clear();

                // The order of these tests fixes the report order: room info, material list,
                // wiring, hotel application, scenarios, supervision, system management. IsChecked
                // is a nullable bool, so only a definite true adds a title.
                if (this.CB_RoomInfo.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo);
                }
                if (this.CB_MaterialList.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titlePeriph);
                }
                if (this.CB_PhysicalLinks.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.labelWiring);
                }
                // The hotel checkbox is read even when collapsed, since hiding a checkbox does not
                // change its checked state; PrintHotelApp tests the hotel condition again and
                // writes nothing when it no longer holds.
                if (this.CB_HotelApp.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication);
                }
                if (this.CB_LogicalLinks.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleScenario);
                }
                if (this.CB_Supervision.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleSupervision);
                }
                if (this.CB_SystemManagement.IsChecked == true)
                {
                    this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement);
                }

                // The dialog opens in the documents folder set in ApplicationSettings and shows
                // the PDF filter.
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                sfd.Filter = FILEFILTER;

                // ShowDialog returns a nullable bool; only an explicit true together with a
                // non-empty file name continues.
                if (sfd.ShowDialog() == true && sfd.FileName != "")
                {
                    this.fileName = sfd.FileName;
                    // Any name containing .pdf anywhere is kept as typed; otherwise .pdf is
                    // appended, so a name ending in room becomes room.pdf.
                    if (!this.fileName.Contains(".pdf"))
                    {
                        this.fileName += ".pdf";
                    }
                    // An existing file at the target path is deleted before conversion, so a
                    // conversion that fails leaves no earlier PDF at that path.
                    if (File.Exists(this.fileName))
                    {
                        File.Delete(this.fileName);
                    }

                    // The HTML always goes to the same temp file, Report.html, which is rewritten
                    // on each run.
                    string fileHtml = ApplicationSettings.TempDirPath + @"\Report.html";
                    string filepdf = this.fileName;
                    // CreatePdfRoom disposes the shared writer in its finally block, so each save
                    // opens a fresh writer.
                    this.CreatePdfRoom(fileHtml, filepdf, this.listeItemReport);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Create pdf class
        /// </summary>
        /// <param name="fileHtml">file Html </param>
        /// <param name="filePdf">file Pdf</param>
        /// <param name="listeItemReport">List item to create report</param>
        public void CreatePdfRoom(String fileHtml, String filePdf, List<string> listeItemReport)
        {
            // Writes the whole HTML document through the shared writer and converts it. The writer
            // is opened (StreamWriter replaces an existing file), the head and title block are
            // written, each Print method whose translated title is in listeItemReport runs, the
            // body is closed, the writer is disposed so the text reaches disk, and wkhtmltopdf
            // runs with at most ten seconds of waiting. The finally block disposes the writer
            // again, which also closes it when something throws midway.
            try
            {
                this.file = new StreamWriter(fileHtml);

                this.file.WriteLine("<HTML>");
                this.file.WriteLine("<head>");
                // Declares UTF-8 in the HTML head; a StreamWriter built from a path without an
                // encoding writes UTF-8, so the declaration and the bytes agree for accented
                // translated text.
                this.file.WriteLine("<meta content='text/html; charset=utf-8' http-equiv='Content-Type' />");
                this.file.WriteLine("</head>");
                this.file.WriteLine("<body>");

                #region Tile
                // Title block: the first peripheral's info in large grey text, then two breaks and
                // its id after the translated label.
                this.file.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:65px'>" + MainWindow.listRoomController.room.peripherals[0].info + "</label>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:24px'>" + MainWindow.translatorManager.translatorManagerLabels.titleRcMacAdress + " : " + MainWindow.listRoomController.room.peripherals[0].id + "</label>");
                #endregion

                #region
                // Each item is tested against every title instead of with else-if. If two titles
                // translated to the same text, a single item would print both sections.
                foreach (string item in listeItemReport)
                {
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo)
                    {
                        this.PrintInfoOfRoom();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titlePeriph)
                    {
                        this.PrintListPeripheral();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.labelWiring)
                    {
                        this.PrintWiring();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication)
                    {
                        this.PrintHotelApp();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titleScenario)
                    {
                        this.PrintScenario();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titleSupervision)
                    {
                        this.PrintSupervision();
                    }
                    if (item == MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement)
                    {
                        this.PrintSectionSystemManagement();
                    }
                }
                #endregion

                // A section that throws is logged by its own catch and the document continues with
                // the next one, so the body and document are always closed here.
                this.file.WriteLine("</body>");
                this.file.WriteLine("</HTML>");

                // Disposing flushes and closes the file before the converter opens it; without
                // this the HTML on disk could be cut short or locked.
                this.file.Dispose();
                Process proc = new Process();
                // Hidden window style keeps the converter's console window out of sight.
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The converter is expected in a Pdf folder under the startup folder and gets two
                // quoted arguments, input HTML then output PDF; the quotes keep paths containing
                // spaces as single arguments.
                proc.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + @"\Pdf\wkhtmltopdf.exe";
                proc.StartInfo.Arguments = "\"" + fileHtml + "\" \"" + filePdf + "\"";
                proc.Start();

                // Deadline 10000 milliseconds ahead on the Environment.TickCount clock.
                var timeout = Environment.TickCount + 10000;

                // Busy-waits on the UI thread while pumping messages with DoEvents, so the window
                // keeps repainting; the loop ends when the converter exits or when the deadline
                // has passed.
                while (!proc.HasExited)
                {
                    System.Windows.Forms.Application.DoEvents();
                    if (Environment.TickCount > timeout)
                    {
                        break;
                    }
                }
                // Dispose releases the Process object only; it does not end a converter still
                // running after the deadline.
                proc.Dispose();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                // Runs after success or error, so the writer is released whether or not the
                // document was completed.
                this.Dispose();
            }
        }

        #region Print

        /// <summary>
        /// Method to create list peripheral in report
        /// </summary>
        private void PrintListPeripheral()
        {
            // Writes the material list: an underlined section heading, four identical
            // Reference/Quantity column headers side by side, then one floating cell per distinct
            // non-empty reference with its count, so the cells wrap four to a line under the four
            // headers.
            try
            {
                List<string> listReferences = new List<string>();
                int nbReference = 0;

                // Distinct references in first-seen order; peripherals whose reference is empty
                // are left out of the list and of the counts.
                foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
                {
                    if (listReferences.Contains(periph.reference) == false && periph.reference != "")
                    {
                        listReferences.Add(periph.reference);
                    }
                }

                #region HeadTarray
                // Two breaks separate this section from whatever section came before it.
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                // Heading table with an empty body; it only draws the section title with a line
                // under the whole width.
                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width:100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:450px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titlePeriph + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");
                #endregion

                #region HeadTable

                this.file.WriteLine("<br>");

                #region 1
                // Four copies of this header block, each 25 percent wide, line up with the four
                // columns formed by the floating cells written below.
                this.file.WriteLine("<div style='float:left; width:25%;'>");

                this.file.WriteLine("<table frame='void' rules='none'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='padding-right:5px; padding-left:0px; font-size:16px; text-align:left;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header2' style='padding-right:5px; padding-left:5px; font-size:16px; text-align:right; width:170px;'>" + MainWindow.translatorManager.translatorManagerLabels.quantity + "</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");

                this.file.WriteLine("</div>");
                #endregion

                #region 2
                this.file.WriteLine("<div style='float:left; width: 25%;'>");

                this.file.WriteLine("<table frame='void' rules='none'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='padding-right:5px; padding-left:0px; font-size:16px; text-align:left;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header2' style='padding-right:5px; padding-left:5px; font-size:16px; text-align:right; width:170px;'>" + MainWindow.translatorManager.translatorManagerLabels.quantity + "</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");

                this.file.WriteLine("</div>");
                #endregion

                #region 3
                this.file.WriteLine("<div style='float:left; width: 25%;'>");

                this.file.WriteLine("<table frame='void' rules='none'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='padding-right:5px; padding-left:0px; font-size:16px; text-align:left;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header2' style='padding-right:5px; padding-left:5px; font-size:16px; text-align:right; width:170px;'>" + MainWindow.translatorManager.translatorManagerLabels.quantity + "</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");

                this.file.WriteLine("</div>");
                #endregion

                #region 4
                this.file.WriteLine("<div style='float:left; width: 25%;'>");

                this.file.WriteLine("<table frame='void' rules='none'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='padding-right:5px; padding-left:0px; font-size:16px; text-align:left;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header2' style='padding-right:5px; padding-left:5px; font-size:16px; text-align:right; width:170px;'>" + MainWindow.translatorManager.translatorManagerLabels.quantity + "</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");

                this.file.WriteLine("</div>");
                #endregion
                #endregion


                // Each distinct reference gets its own 25 percent wide floating div, so the fifth
                // reference starts a new line under the first.
                for (int nb = 0; nb < listReferences.Count; nb++)
                {
                    this.file.WriteLine("<div style='float:left; width: 25%;'>");

                    this.file.WriteLine("<table frame='void' rules='none'>");
                    this.file.WriteLine("<tbody style='color:#8A8A8A; padding-bottom:0px; padding-top:0px;'>");

                    // Reset for each reference; the loop below counts every peripheral carrying
                    // exactly this reference.
                    nbReference = 0;
                    int nbEspace = 0;
                    int nbMax = 60;
                    // Length of the reference in characters, counted through LINQ Count on the
                    // string.
                    int nbChar = listReferences[nb].ToString().Count();

                    // A full pass over the peripherals for each reference, so the work grows with
                    // references times peripherals.
                    foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
                    {
                        if (periph.reference == listReferences[nb].ToString())
                        {
                            nbReference += 1;
                        }
                    }

                    // Pads with dots so the quantities line up: 60 minus twice the reference
                    // length, twice the digit count of the quantity and 2. For a 7-character
                    // reference seen 3 times: 60 - (14 + 2 + 2) = 42, then 2 fewer because it is
                    // longer than 6 characters, giving 40 dots. A negative result gives no dots.
                    nbEspace = nbMax - ((nbChar * 2) + (nbReference.ToString().Length * 2) + 2);
                    if (nbChar > 6)
                    {
                        nbEspace -= 2;
                    }
                    string text = "";
                    for (int nb2 = 0; nb2 < nbEspace; nb2++)
                    {
                        text += ".";
                    }
                    // Four references equal to the translated push and switch names get extra dots
                    // on top of the computed padding: 4, 8, 4 and 7 in the order tested.
                    if (listReferences[nb] == MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                    {
                        text += "....";
                    }
                    if (listReferences[nb] == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                    {
                        text += "........";
                    }
                    if (listReferences[nb] == MainWindow.translatorManager.translatorManagerVariables.doublePush.name)
                    {
                        text += "....";
                    }
                    if (listReferences[nb] == MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name)
                    {
                        text += ".......";
                    }
                    // A short table row whose first cell holds a list bullet and whose second
                    // holds the text.
                    this.file.WriteLine("<tr style='height:10px; padding-bottom:0px; padding-top:0px;'>");
                    this.file.WriteLine("<td><li style='color:black'></td>");
                    // The cell reads reference, dots, X and count; the example above gives the
                    // reference, 40 dots and X3.
                    this.file.WriteLine("<td style='padding-right:0px; padding-left:5px; font-size:12px; text-align:left;'>" + listReferences[nb].ToString() + text + "X" + nbReference.ToString() + "</td>");
                    this.file.WriteLine("</tr>");
                    this.file.WriteLine("</tbody>");
                    this.file.WriteLine("</table>");

                    // After the last reference, two breaks inside its div leave space before the
                    // next section.
                    if (nb == listReferences.Count - 1)
                    {
                        this.file.WriteLine("<br>");
                        this.file.WriteLine("<br>");
                    }

                    this.file.WriteLine("</div>");
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create room info section
        /// </summary>
        private void PrintInfoOfRoom()
        {
            // Writes the room-information table: two columns of label and value pairs for date,
            // project, controller version, building, application version, floor, configuration
            // status and space, followed by two full-width rows for time zone and note.
            try
            {
                // The menu's check decides the status text: the translated valid text when it
                // passes, the translated incomplete name otherwise.
                bool isOk = MainWindow.listRoomController.menu.VerificationIfConfigIsOk();

                string ConfigOK = MainWindow.translatorManager.translatorManagerVariables.incomplete.name;
                if (isOk)
                {
                    ConfigOK = MainWindow.translatorManager.translatorManagerVariables.valide;
                }

                // The room-controller software version comes from the BACnet device's property
                // dictionary; it stays empty when the dictionary is null or lacks the
                // application-software-version entry.
                string RcVersion = "";
                if (MainWindow.deviceBacnet.DicProperty != null)
                {
                    if (MainWindow.deviceBacnet.DicProperty.ContainsKey((int)PropertyIdentifier.PROP_APPLICATION_SOFTWARE_VERSION) == true)
                    {
                        // The stored property is printed with ToString, whatever its type.
                        RcVersion = MainWindow.deviceBacnet.DicProperty[(int)PropertyIdentifier.PROP_APPLICATION_SOFTWARE_VERSION].ToString();
                    }
                }

                #region Csv 
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                // The first header cell carries the title; the empty second cell only extends the
                // underline across the page.
                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("<tr>");
                // Today's date with format yyyy/MM/dd; in a custom .NET format the slash is
                // replaced by the current culture's date separator.
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelDate' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.labelDate + "</label></b><label id='LabelDate1' style='font-size:16px; color:#8A8A8A;'> " + DateTime.Today.ToString("yyyy/MM/dd") + "</label></td>");
                // Project, building, floor and space names come from the room's project info, each
                // after its translated prefix and a colon.
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelProject' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.defaultProjectPrefix + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.infoProject.nameProject + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelRCVersion' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.labelRCVersion + "</label></b><label id='LabelRcVersion1' style='font-size:16px; color:#8A8A8A;'> " + RcVersion + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelBuilding' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.defaultBuildingPrefix + " : </label></b></b><label id='LabelConfOk' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.infoProject.nameBuilding + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // The application version is the executing assembly's version, printed as four
                // dotted numbers.
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelApplicationVersion' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.labelApplicationVersion + "</label></b><label id='LabelAppVersion' style='font-size:16px; color:#8A8A8A;'> " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelFloor' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.defaultBuildingStoreyPrefix + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.infoProject.nameFloor + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelConfStatus' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.labelConfigurationOk + "</label></b></b><label id='LabelConfOk' style='font-size:16px; color:#8A8A8A;'> " + ConfigOK + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><b><label id='LabelSpace' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.defaultSpacePrefix + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.infoProject.nameSpace + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // Time zone and note span both columns through colspan 2.
                this.file.WriteLine("<td style='padding:5px;' colspan='2'><b><label id='LabelTimeZone' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.timeZone + " </label></b><label id='LabelTimeZone1' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.TimeZone + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;' colspan='2'><b><label id='LabelComments' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.labelComment + "</label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + MainWindow.listRoomController.room.Note + "</label></td>");
                this.file.WriteLine("</tr>");

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create wiring section
        /// </summary>
        private void PrintWiring()
        {
            // Writes the wiring section. It builds the input and output row lists from the
            // peripherals, prints a heading and the controller picture, then splits each list over
            // two tables side by side, and adds a thermoregulation block when thermostat masters
            // or slaves exist.
            try
            {
                int nbInputTotal = 0;
                #region Build All Input
                // Rebuilt on each call so repeated reports do not accumulate rows.
                this.listTempsInput = new List<AProject.InOutput>();

                foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
                {
                    AProject.Peripheral peripheral = periph;
                    // InOut peripherals appear both here and in the output list below.
                    if (peripheral.InputOrOutput == TypeInOut.In || peripheral.InputOrOutput == TypeInOut.InOut)
                    {
                        // An SCS peripheral gives one row whose media column is the media name;
                        // other media give one row per entry of listPositionInRc, with the
                        // position's name in the media column. A non-SCS peripheral without
                        // positions gives no row.
                        if (peripheral.media == MediaType.SCS)
                        {
                            AProject.InOutput input = new AProject.InOutput();
                            input.media = peripheral.media.ToString();
                            input.reference = peripheral.reference;
                            input.name = peripheral.info;
                            input.id = peripheral.id;
                            this.listTempsInput.Add(input);
                            nbInputTotal += 1;
                        }
                        else
                        {
                            foreach (AProject.Instance pos in peripheral.listPositionInRc)
                            {
                                AProject.InOutput input = new AProject.InOutput();
                                input.media = pos.name;
                                input.reference = peripheral.reference;
                                input.name = peripheral.info;
                                input.id = peripheral.id;
                                this.listTempsInput.Add(input);
                                nbInputTotal += 1;
                            }
                        }
                    }
                }
                // Rows for the left table: half the count rounded up. With 5 inputs height is 3,
                // so rows 0 to 2 go left and 3 to 4 right; with 0 inputs both tables are empty.
                double height = Math.Ceiling(nbInputTotal / 2.0);
                #endregion

                int nbOutputTotal = 0;
                #region Build All Output
                this.listTempsOutput = new List<AProject.InOutput>();

                List<AProject.ActuatorPumpSetting> listActuatorPumpSetting = new List<AProject.ActuatorPumpSetting>();

                foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
                {
                    if (periph.InputOrOutput == TypeInOut.Out || periph.InputOrOutput == TypeInOut.InOut)
                    {
                        // For thermostat actuators, Wiring fills listActuatorPumpSetting with
                        // settings used below to name outputs by index. The list is replaced for
                        // each such peripheral and read only for that type, so it always belongs
                        // to the current peripheral.
                        if (periph.type == PeripheralType.ActuatorThermostat)
                        {
                            listActuatorPumpSetting = new List<AProject.ActuatorPumpSetting>();
                            Wiring wiring = new Wiring();
                            wiring.FindAllOutputHeatingCooling(periph, out listActuatorPumpSetting);
                        }

                        foreach (AProject.Output output in periph.listOutput)
                        {

                            // Outputs numbered A or B each give two rows, A1 and A2 or B1 and B2,
                            // both with the output's name and the peripheral's reference and id.
                            if (output.number == "A" || output.number == "B")
                            {
                                AProject.InOutput input = new AProject.InOutput();
                                input.media = output.number + "1";
                                input.reference = periph.reference;
                                input.name = output.name;
                                input.id = periph.id;
                                this.listTempsOutput.Add(input);

                                nbOutputTotal += 1;

                                input = new AProject.InOutput();
                                input.media = output.number + "2";
                                input.reference = periph.reference;
                                input.name = output.name;
                                input.id = periph.id;
                                this.listTempsOutput.Add(input);

                                nbOutputTotal += 1;
                            }
                            else if (periph.listOutput[0].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && output.number == "S1")
                            {
                                AProject.InOutput input = new AProject.InOutput();
                                input.media = output.number;
                                input.reference = periph.reference;
                                input.name = periph.listOutput[0].name;
                                input.id = periph.id;
                                this.listTempsOutput.Add(input);

                                nbOutputTotal += 1;
                            }
                            else if (periph.listOutput.Count == 4)
                            {
                                if (periph.listOutput[2].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && output.number == "S3")
                                {
                                    AProject.InOutput input = new AProject.InOutput();
                                    input.media = output.number;
                                    input.reference = periph.reference;
                                    input.name = periph.listOutput[2].name;
                                    input.id = periph.id;
                                    this.listTempsOutput.Add(input);

                                    nbOutputTotal += 1;
                                }
                                else
                                {
                                    AProject.InOutput input = new AProject.InOutput();
                                    input.media = output.number;
                                    input.reference = periph.reference;
                                    input.name = output.name;
                                    input.id = periph.id;
                                    this.listTempsOutput.Add(input);

                                    nbOutputTotal += 1;
                                }
                            }
                            else
                            {
                                AProject.InOutput input = new AProject.InOutput();
                                input.media = output.number;
                                input.reference = periph.reference;
                                // Thermostat actuators name the row from the heating and cooling
                                // settings; when the index is out of range the name is left unset.
                                if (periph.type == PeripheralType.ActuatorThermostat)
                                {
                                    // The output number without its S is the settings index: S2
                                    // gives 2, and when 2 is below the setting count the row gets
                                    // that setting's function name and actuator type in
                                    // parentheses. A number that is not an integer after removing
                                    // S makes Convert throw, ending the section in the catch.
                                    if (Convert.ToInt32(output.number.Replace("S", "")) < listActuatorPumpSetting.Count)
                                    {
                                        AProject.ActuatorPumpSetting actuator = listActuatorPumpSetting[Convert.ToInt32(output.number.Replace("S", ""))];
                                        input.name = actuator.nameFunction + " (" + actuator.typeActuatorPump.ToString() + ")";
                                    }
                                }
                                else if (periph.type.IsThermostatSlaveOrMaster() == true)
                                {
                                    // Thermostat masters and slaves show the peripheral's info
                                    // instead of the output name.
                                    input.name = periph.info;
                                }
                                else
                                {
                                    input.name = output.name;
                                }
                                input.id = periph.id;
                                this.listTempsOutput.Add(input);

                                nbOutputTotal += 1;
                            }
                        }
                    }
                }
                // Same split as for inputs: 7 outputs give 4 rows on the left and 3 on the right.
                double heightOutput = Math.Ceiling(nbOutputTotal / 2.0);
                #endregion

                #region HeadTable
                // Section heading with an empty body, followed by two breaks before the controller
                // picture.
                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.labelWiring + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                #endregion

                // The controller picture depends on whether the first peripheral's reference
                // equals the text EnumClass returns for RoomControllerReference.RCIP_12; both
                // images are given as absolute paths under the startup folder and centred.
                if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                {
                    this.file.WriteLine("<input name='imageRC' type='image' src='" + System.Windows.Forms.Application.StartupPath + @"/Images/Rc.png'" + " style='margin:0px auto;display:block'/>");
                }
                else
                {
                    this.file.WriteLine("<input name='imageRC' type='image' src='" + System.Windows.Forms.Application.StartupPath + @"/Images/048408RC8Modules.png'" + " style='margin:0px auto;display:block'/>");
                }

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                // Title above the two input tables.
                this.file.WriteLine("<label id='Input' style='color:black; font-size:24px'>" + MainWindow.translatorManager.translatorManagerTitle.titleInput + "</label>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                #region First column
                // Two blocks 47 percent wide, one floating left and one right, leave a gap between
                // the tables.
                this.file.WriteLine("<div style='float:left; width: 47%;'>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                this.file.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header3' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                this.file.WriteLine("<th id='header4' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Left input table: indices 0 to height minus 1.
                for (int i = 0; i < (int)height; i++)
                {
                    this.file.WriteLine("<tr>");
                    // Each row starts with an HTML checkbox, drawn as a tick box in the printed
                    // report.
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox'></td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].media + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].reference + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].name + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].id + "</td>");
                    this.file.WriteLine("</tr>");
                }

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("</div>");
                #endregion

                #region Second column

                this.file.WriteLine("<div style='float:right; width: 47%;'>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                this.file.WriteLine("<th id='header5' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                this.file.WriteLine("<th id='header6' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header7' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                this.file.WriteLine("<th id='header8' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Right input table: indices from height up to the total, so each row appears in
                // exactly one of the two tables.
                for (int i = (int)height; i < nbInputTotal; i++)
                {
                    this.file.WriteLine("<tr>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox'></td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].media + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].reference + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].name + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsInput[i].id + "</td>");
                    this.file.WriteLine("</tr>");
                }
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("</div>");

                #endregion

                // A full-width floating block starts below the two input columns and holds the
                // outputs title.
                this.file.WriteLine("<div style='float:left; width: 100%;'>");
                this.file.WriteLine("<label id='Output' style='color:black; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleOutput + "</label>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("</div>");

                #region Third column  

                this.file.WriteLine("<div style='float:left; width: 47%;'>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                this.file.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header3' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                this.file.WriteLine("<th id='header4' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Left output table: indices 0 to heightOutput minus 1.
                for (int i = 0; i < (int)heightOutput; i++)
                {
                    this.file.WriteLine("<tr>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox'></td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].media + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].reference + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].name + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].id + "</td>");
                    this.file.WriteLine("</tr>");
                }
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("</div>");
                #endregion

                #region Fourth column

                this.file.WriteLine("<div style='float:right; width: 47%;'>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'></th>");
                this.file.WriteLine("<th id='header5' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.media + "</th>");
                this.file.WriteLine("<th id='header6' style='border-bottom:1px solid black; padding:5px; width:80px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.reference + "</th>");
                this.file.WriteLine("<th id='header7' style='border-bottom:1px solid black; padding:5px; width:130px; font-size:16px;'>" + MainWindow.translatorManager.translatorManagerLabels.name + "</th>");
                this.file.WriteLine("<th id='header8' style='border-bottom:1px solid black; padding:5px; width:100px; font-size:16px;'>ID</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Right output table: indices from heightOutput up to the output total.
                for (int i = (int)heightOutput; i < nbOutputTotal; i++)
                {
                    this.file.WriteLine("<tr>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'><INPUT type='checkbox'></td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].media + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].reference + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].name + "</td>");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + this.listTempsOutput[i].id + "</td>");
                    this.file.WriteLine("</tr>");
                }

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("</div>");
                #endregion

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                // Thermostat masters and slaves, in room order, each get a block with plant,
                // heating and cooling types; with none, the block and its heading are not written.
                List<AProject.Peripheral> periphs = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type.IsThermostatSlaveOrMaster() == true);
                if (periphs.Count != 0)
                {
                    #region Head
                    this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                    this.file.WriteLine("<thead>");
                    this.file.WriteLine("<tr style='border:0px;'>");
                    this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation + "</th>");
                    this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                    this.file.WriteLine("</tr>");
                    this.file.WriteLine("</thead>");
                    this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                    this.file.WriteLine("</tbody>");
                    this.file.WriteLine("</table>");

                    this.file.WriteLine("<br>");
                    this.file.WriteLine("<br>");

                    #endregion

                    #region Thermo info
                    // One table holds all thermostats; each adds a name row, a plant and heating
                    // row, a cooling row and an empty row as spacer.
                    this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                    this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                    foreach (AProject.Peripheral periph in periphs)
                    {
                        AProject.Peripheral peripheral = periph;

                        string valve2Tube = "";
                        string heatingType = "";
                        string coolingType = "";

                        // A field still equal to the translated select name is printed blank; any
                        // other value is printed as stored.
                        if (peripheral.infoThermo.plantType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            valve2Tube = peripheral.infoThermo.plantType;
                        }
                        if (peripheral.infoThermo.heatingType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            heatingType = peripheral.infoThermo.heatingType;
                        }
                        if (peripheral.infoThermo.coolingType != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            coolingType = peripheral.infoThermo.coolingType;
                        }

                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("<td style='padding:5px;'><label id='Thermo' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + peripheral.info + "</label></td>");
                        this.file.WriteLine("</tr>");
                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("<td style='padding:5px;'><b><label id='PlantType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.plantType + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + valve2Tube + "</label></td>");
                        this.file.WriteLine("<td style='padding:5px;'><b><label id='HeatingType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.heatingType + " : </label></b></b><label id='LabelConfOk' style='font-size:16px; color:#8A8A8A;'> " + heatingType + "</label></td>");
                        this.file.WriteLine("</tr>");
                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("<td style='padding:5px;'><b><label id='CoolingType' style='font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.coolingType + " : </label></b><label id='LabelLocation1' style='font-size:16px; color:#8A8A8A;'> " + coolingType + "</label></td>");
                        this.file.WriteLine("</tr>");

                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("</tr>");
                    }
                    this.file.WriteLine("</tbody>");
                    this.file.WriteLine("</table>");
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create hotel section
        /// </summary>
        private void PrintHotelApp()
        {
            // Writes the hotel section only when the keycard is active or a scheduler is active;
            // otherwise nothing is written even if the box was ticked. It opens one table with a
            // heading and lets PrintVirtualKeycard and PrintScheduler add their own tbody blocks
            // before the table is closed here.
            try
            {
                #region Hotel configuration
                if (MainWindow.listRoomController.room.VirtualKeycard.isActive || MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive == true))
                {
                    this.file.WriteLine("<br>");
                    this.file.WriteLine("<br>");

                    #region Head
                    this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                    this.file.WriteLine("<thead>");
                    this.file.WriteLine("<tr style='border:0px;'>");
                    this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication + "</th>");
                    this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                    this.file.WriteLine("</tr>");
                    this.file.WriteLine("</thead>");
                    #endregion

                    // The keycard block comes before the scheduler block when both apply.
                    if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    {
                        this.PrintVirtualKeycard();
                    }

                    if (MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive == true))
                    {
                        this.PrintScheduler();
                    }

                    // Closes the table after both optional bodies, whether or not either of them
                    // was written.
                    this.file.WriteLine("</table>");
                }
                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        
        private void PrintScheduler()
        {
            try
            {
                #region Information

                // Writes a tbody into the table opened by PrintHotelApp: a scheduler heading, then
                // three rows per scheduler that has a scene name, showing scene, months, time and
                // days.
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelIpConf' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.scheduler + "</label></td>");
                this.file.WriteLine("</tr>");

                foreach (AProject.Scheduler scheduler  in MainWindow.listRoomController.room.schedulers)
                {
                    // Schedulers with a null or empty scene name are skipped, even active ones;
                    // inactive schedulers that have a scene name are listed.
                    if (scheduler.sceneName != null && scheduler.sceneName != "")
                    {
                        string month = "";
                        // Months are stored as checkboxes by position, index 0 being month 1.
                        // Checked indices 0 and 2 build the text ", 1, 3".
                        for (int nb = 0; nb < scheduler.listMonth.Count; nb++)
                        {
                            if (scheduler.listMonth[nb].isChecked == true)
                            {
                                month += ", " + (nb + 1).ToString();
                            }
                        }

                        // Drops the leading separator: ", 1, 3" becomes "1, 3"; an empty string
                        // stays empty.
                        if (month.Length >= 2)
                        {
                            month = month.Substring(2);
                        }

                        string day = "";
                        for (int nb = 0; nb < scheduler.listDay.Count; nb++)
                        {
                            if (scheduler.listDay[nb].isChecked == true)
                            {
                                // Index 0 is Monday through index 6 for Sunday; checked entries
                                // beyond index 6 add nothing.
                                switch (nb)
                                {
                                    case 0:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.monday;
                                        break;
                                    case 1:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.tuesday;
                                        break;
                                    case 2:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.wednesday;
                                        break;
                                    case 3:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.thurday;
                                        break;
                                    case 4:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.friday;
                                        break;
                                    case 5:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.saturday;
                                        break;
                                    case 6:
                                        day += ", " + MainWindow.translatorManager.translatorManagerVariables.sunday;
                                        break;
                                }
                            }
                        }

                        // Same trimming as for the months.
                        if (day.Length >= 2)
                        {
                            day = day.Substring(2);
                        }

                        // Three rows per scheduler: scene and months, time and days, then an empty
                        // spacer row.
                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("<td style='padding:5px;'><label id='LabelRCVersion' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.namescene + " : </label><label id='LabelRcVersion1' style='font-size:12px; color:#8A8A8A;'> " + scheduler.sceneName + "</label></td>");
                        this.file.WriteLine("<td style='padding:5px;'><label id='LabelBuilding' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.month + " : </label><label id='LabelConfOk' style='font-size:12px; color:#8A8A8A;'> " + month + "</label></td>");
                        this.file.WriteLine("</tr>");
                        this.file.WriteLine("<tr>");
                        // Time is printed from the stored hour and minutes as hour, h, minutes, m,
                        // without zero padding.
                        this.file.WriteLine("<td style='padding:5px;'><label id='LabelRCVersion' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.time + " </label><label id='LabelRcVersion1' style='font-size:12px; color:#8A8A8A;'> " + scheduler.hour + "h " + scheduler.minutes + "m</label></td>");
                        this.file.WriteLine("<td style='padding:5px;'><label id='LabelBuilding' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.day + " : </label><label id='LabelConfOk' style='font-size:12px; color:#8A8A8A;'> " + day + "</label></td>");
                        this.file.WriteLine("</tr>");
                        this.file.WriteLine("<tr>");
                        this.file.WriteLine("<td></td>");
                        this.file.WriteLine("<td></td>");
                        this.file.WriteLine("</tr>");
                    }
                }
                this.file.WriteLine("</tbody>");

                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void PrintVirtualKeycard()
        {
            try
            {
                // Writes a tbody into the hotel table with the two keycard delays next to the door
                // contacts and the sensors.
                int hour = 0;
                int minute = 0;
                int seconde = 0;
                // The Time helper fills hours, minutes and seconds from the stored delay, which
                // are then formatted as hours h, minutes m, seconds s.
                Time.ConvertSecondToHourMinuteSecond(MainWindow.listRoomController.room.VirtualKeycard.tempoWithoutPresence, out hour, out minute, out seconde);
                string tempoWithoutPresence = hour.ToString() + "h " + minute.ToString() + "m " + seconde.ToString() + "s";

                int hour1 = 0;
                int minute1 = 0;
                int seconde1 = 0;
                Time.ConvertSecondToHourMinuteSecond(MainWindow.listRoomController.room.VirtualKeycard.tempoWithPresence, out hour1, out minute1, out seconde1);
                string tempoWithPresence = hour1.ToString() + "h " + minute1.ToString() + "m " + seconde1.ToString() + "s";

                string doorContact = "";
                // Door contacts are stored as peripheral ids; each is looked up by peripheralId
                // and its info joined with commas. List.Find returns null when no peripheral has
                // that id, the info access then throws, and the catch skips the whole block, since
                // nothing is written before all lookups succeed.
                foreach (int periphId in MainWindow.listRoomController.room.VirtualKeycard.listDoorContact)
                {
                    AProject.Peripheral periph = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == periphId);
                    doorContact += ", " + periph.info;
                }
                if (doorContact.Length >= 2)
                {
                    doorContact = doorContact.Substring(2);
                }

                // Sensors are resolved and joined the same way.
                string sensors = "";
                foreach (int periphId in MainWindow.listRoomController.room.VirtualKeycard.listSensor)
                {
                    AProject.Peripheral periph = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == periphId);
                    sensors += ", " + periph.info;
                }
                if (sensors.Length >= 2)
                {
                    sensors = sensors.Substring(2);
                }



                #region Information

                // Heading row, then two rows pairing each delay with the door contacts or sensors.
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelIpConf' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.titleTabItemVirtualKeycard + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelAddressIPConf' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.tempoDoorWithoutPresence + "</label><label id='LabelRcVersion1' style='font-size:12px; color:#8A8A8A;'> " + tempoWithoutPresence + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelBacnetNumber' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.doorContact + "</label><label id='LabelConfOk' style='font-size:12px; color:#8A8A8A;'> " + doorContact + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelAddressIPConf' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.tempoDoorWithPresence + "</label><label id='LabelRcVersion1' style='font-size:12px; color:#8A8A8A;'> " + tempoWithPresence + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelBacnetNumber' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.sensor + "</label><label id='LabelConfOk' style='font-size:12px; color:#8A8A8A;'> " + sensors + "</label></td>");
                this.file.WriteLine("</tr>");

                this.file.WriteLine("</tbody>");

                #endregion
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create scenario section
        /// </summary>
        private void PrintScenario()
        {
            // Writes the scenarios table: one row per scenario with its name, the trigger source
            // and ergonomics, a button picture, and the outputs and scene steps it drives.
            try
            {
                #region Head
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                // Heading table with an empty body, then two breaks.
                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:450px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleScenario + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                #endregion

                #region Table
                // Full-width block holding the table; its four header columns take 15, 15, 10 and
                // 60 percent of the width.
                this.file.WriteLine("<div style='float:left; width: 100%;'>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='header1' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px; width: 15%;'>" + MainWindow.translatorManager.translatorManagerLabels.labelNameScenario + "</th>");
                this.file.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px; width: 15%;'>" + MainWindow.translatorManager.translatorManagerLabels.labelNameCommand + "</th>");
                this.file.WriteLine("<th id='header2' style='border-bottom:1px solid black; padding:5px; width:60px; font-size:16px; width: 10%;'></th>");
                this.file.WriteLine("<th id='header3' style='border-bottom:1px solid black; padding:5px; width:150px; font-size:16px; width: 60%;'>" + MainWindow.translatorManager.translatorManagerLabels.labelScene + "</th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");

                // Scenarios are listed in stored order.
                foreach (AProject.Scenario scene in MainWindow.listRoomController.room.scenarios)
                {
                    string reference = "";

                    // Negative indexes mark triggers that are not peripherals: -1 keycard, -2
                    // scheduler, -3 pms and -4 external scenario, each shown by its translated
                    // name; any other value indexes room.peripherals directly.
                    if (scene.indexPeripheral == -1)
                    {
                        reference = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                    }
                    else if (scene.indexPeripheral == -2)
                    {
                        reference = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;
                    }
                    else if (scene.indexPeripheral == -3)
                    {
                        reference = MainWindow.translatorManager.translatorManagerVariables.pms.name;
                    }
                    else if (scene.indexPeripheral == -4)
                    {
                        reference = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;
                    }
                    else
                    {
                        // A non-negative index beyond the list throws and the catch ends the
                        // section.
                        reference = MainWindow.listRoomController.room.peripherals[scene.indexPeripheral].info;
                    }

                    this.file.WriteLine("<tr style='border-bottom:1px solid black;' >");
                    this.file.WriteLine("<td style='padding:5px; font-size:12px; color:black;'>" + scene.name + "</td>");
                    // The trigger cell shows the source above its ergonomics text.
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + reference + "<br>" + scene.ergonomics + "</td>");

                    string uriPos = "";
                    // buildingPosition receives the displayed text, not the reference code; for a
                    // real peripheral it finds the peripheral by that info text. An empty result
                    // still writes an image input with an empty src.
                    this.buildingPosition(reference, scene.indexPeripheral, scene.ergonomics, scene.selectedPosition, out uriPos);
                        
                    // The picture sits in the narrow third column.
                    this.file.WriteLine("<td><input name='image' type='image' src='" + uriPos + "' style='margin:0px auto;display:block'/></td>");
                  
                    string output = "";
                    foreach (AProject.ScenarioOutput scenOutput in scene.scenarioOutputs)
                    {
                        AProject.ScenarioOutput sceneOut = scenOutput;
                       
                        // Each plain output adds its name and the info of the peripheral it
                        // belongs to, followed by a comma and space.
                        output += sceneOut.output.name + " (" + MainWindow.listRoomController.room.peripherals[sceneOut.output.indexPeripheral].info + "), ";
                    }

                    foreach (AProject.ScenarioScene scenScene in scene.scenarioScenes)
                    {
                        AProject.ScenarioScene sceneOut = scenScene;

                        string peripheralState = "";
                        string time = "";
                        string pourcent = "";

                        // A delay label is added only for the delayed-off, delayed-on and timed-on
                        // states: the stored setting text is parsed as an index into listTimes, so
                        // 12 gives the two-minute label. A non-numeric value throws and the catch
                        // ends the whole section, leaving later rows unwritten.
                        if (sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name
                           || sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name || sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name)
                        {
                            int timeIndex = Convert.ToInt32(sceneOut.setting.trocValue);
                            this.ConvertIndexToTime(timeIndex, out time);
                        }

                        // The dim value is shown only for those same three states and only when it
                        // is not empty.
                        if (sceneOut.setting.trocValueDim != null && sceneOut.setting.trocValueDim != "")
                        {
                            if (sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name
                            || sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name || sceneOut.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name)
                            {
                                pourcent = " " + sceneOut.setting.trocValueDim + " ";
                            }
                        }

                        // Each step adds the output name, a dash, the state with dim value and
                        // delay, a dash and the peripheral info in parentheses, then a comma and
                        // space; the output is found through the step's peripheral and output
                        // indexes.
                        output += MainWindow.listRoomController.room.peripherals[sceneOut.indexPeripheral].listOutput[sceneOut.indexOutputChoise].name + " - " + sceneOut.state + pourcent + time + " - (" + MainWindow.listRoomController.room.peripherals[sceneOut.indexPeripheral].info + ")" + peripheralState + ", ";
                    }

                    // Removes the final comma and space, so "A, B, " becomes "A, B"; an empty text
                    // stays empty.
                    if (output.Length >= 2)
                    {
                        output = output.Substring(0, output.Length - 2);
                    }

                    // The joined outputs and steps fill the wide last column.
                    this.file.WriteLine("<td style='padding:5px; font-size:12px;'>" + output + "</td>");

                    this.file.WriteLine("</tr>");
                }

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                this.file.WriteLine("</Div>");

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");
                this.file.WriteLine("</Div>");
                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create supervision section
        /// </summary>
        private void PrintSupervision()
        {
            // Writes one supervision table whose body is filled by four builders in a fixed order:
            // room, service, scenarios, external scenarios. Each builder has its own catch, so a
            // failure in one leaves the rows of the others in place.
            try
            {
                #region Head
                // Header of the supervision table; the tbody opened here stays open for the
                // builders' rows.
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleSupervision + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                #endregion

                #region Build Supervision Room
                // Breaks between the builders space the subsections apart inside the shared body.
                this.BuildReportRoomSupervision();
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                #endregion

                #region Build Service

                this.BuildReportService();
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                #endregion

                #region Build Scenario Supervision
                this.BuildReportScenario();
                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");
                #endregion

                #region Build External Scenario Supervision
                this.BuildReportScenarioExterne();
                #endregion

                #region Foot
                // Closes the body and table opened in the head after all four builders, whether or
                // not any of them failed.
                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");
                #endregion
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create Scenario supervision section
        /// </summary>
        private void BuildReportScenario()
        {
            try
            {
                // Reads the five scenario supervision entries and prints them in two rows. Each
                // value is read with List.Find followed by value; when no entry has that mode,
                // Find returns null and the property access throws, so the catch writes nothing
                // for this block.
                string ValScenarioN1 = "";
                string ValScenarioN2 = "";
                string ValScenarioN3 = "";
                string ValScenarioN4 = "";
                string ValScenarioN5 = "";


                ValScenarioN1 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN1).value;

                // Non-empty values get their binary-output number appended: a value Lamp becomes
                // "Lamp (Binary Output 1) ". Null and empty values are printed as they are, which
                // shows nothing.
                if (ValScenarioN1 != null)
                {
                    if (ValScenarioN1 != "")
                    {
                        ValScenarioN1 = ValScenarioN1 + " (Binary Output 1) ";
                    }
                }

                // Scenario N2 follows the same pattern with suffix number 2; N3, N4 and N5
                // continue with 3, 4 and 5.
                ValScenarioN2 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN2).value;

                if (ValScenarioN2 != null)
                {
                    if (ValScenarioN2 != "")
                    {
                        ValScenarioN2 = ValScenarioN2 + " (Binary Output 2) ";
                    }
                }

                ValScenarioN3 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN3).value;

                if (ValScenarioN3 != null)
                {
                    if (ValScenarioN3 != "")
                    {
                        ValScenarioN3 = ValScenarioN3 + " (Binary Output 3) ";
                    }
                }

                ValScenarioN4 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN4).value;

                if (ValScenarioN4 != null)
                {
                    if (ValScenarioN4 != "")
                    {
                        ValScenarioN4 = ValScenarioN4 + " (Binary Output 4) ";
                    }
                }

                ValScenarioN5 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN5).value;

                if (ValScenarioN5 != null)
                {
                    if (ValScenarioN5 != "")
                    {
                        ValScenarioN5 = ValScenarioN5 + " (Binary Output 5) ";
                    }
                }


                // The heading row has three cells to match the three values of the next row.
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenario' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionScenarios + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // First value row holds N1, N3 and N5, the second N2 and N4; each value follows
                // its translated label and a colon.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioN1' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN1 + " : </label><label id='LabelScenarioN11' style='font-size:12px; color:#8A8A8A;'> " + ValScenarioN1 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioN3' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN3 + " : </label><label id='LabelScenarioN31' style='font-size:12px; color:#8A8A8A;'> " + ValScenarioN3 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioN5' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN5 + " : </label><label id='LabelScenarioN51' style='font-size:12px; color:#8A8A8A;'> " + ValScenarioN5 + " </label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioN2' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN2 + " : </label><label id='LabelScenarioN21' style='font-size:12px; color:#8A8A8A;'> " + ValScenarioN2 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioN4' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN4 + " : </label><label id='LabelScenarioN41' style='font-size:12px; color:#8A8A8A;'> " + ValScenarioN4 + " </label></td>");
                this.file.WriteLine("</tr>");
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Methode to create external Scenario supervision
        /// </summary>
        private void BuildReportScenarioExterne()
        {
            try
            {
                // Same layout as BuildReportScenario for the five external scenario entries, whose
                // non-empty values carry binary-output numbers 6 to 10.
                string ValExternalScenarioN1 = "";
                string ValExternalScenarioN2 = "";
                string ValExternalScenarioN3 = "";
                string ValExternalScenarioN4 = "";
                string ValExternalScenarioN5 = "";

                ValExternalScenarioN1 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN1).value;

                if (ValExternalScenarioN1 != null)
                {
                    if (ValExternalScenarioN1 != "")
                    {
                        ValExternalScenarioN1 = ValExternalScenarioN1 + " (Binary Output 6) ";
                    }
                }

                ValExternalScenarioN2 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN2).value;

                if (ValExternalScenarioN2 != null)
                {
                    if (ValExternalScenarioN2 != "")
                    {
                        ValExternalScenarioN2 = ValExternalScenarioN2 + " (Binary Output 7) ";
                    }
                }

                ValExternalScenarioN3 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN3).value;

                if (ValExternalScenarioN3 != null)
                {
                    if (ValExternalScenarioN3 != "")
                    {
                        ValExternalScenarioN3 = ValExternalScenarioN3 + " (Binary Output 8) ";
                    }
                }

                ValExternalScenarioN4 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN4).value;

                if (ValExternalScenarioN4 != null)
                {
                    if (ValExternalScenarioN4 != "")
                    {
                        ValExternalScenarioN4 = ValExternalScenarioN4 + " (Binary Output 9) ";
                    }
                }

                ValExternalScenarioN5 = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN5).value;

                if (ValExternalScenarioN5 != null)
                {
                    if (ValExternalScenarioN5 != "")
                    {
                        ValExternalScenarioN5 = ValExternalScenarioN5 + " (Binary Output 10) ";
                    }
                }

                // Heading row with two empty cells so it spans the three-value rows.
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterne' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.titleExternalScenarioSupervision + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // Labels are the translated external-scenario word followed by the number 1 to 5.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterneN1' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " 1 : </label><label id='LabelScenarioExterneN11' style='font-size:12px; color:#8A8A8A;'> " + ValExternalScenarioN1 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterneN3' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " 3 : </label><label id='LabelScenarioExterneN31' style='font-size:12px; color:#8A8A8A;'> " + ValExternalScenarioN3 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterneN5' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " 5 : </label><label id='LabelScenarioExterneN51' style='font-size:12px; color:#8A8A8A;'> " + ValExternalScenarioN5 + " </label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterneN2' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " 2 : </label><label id='LabelScenarioExterneN21' style='font-size:12px; color:#8A8A8A;'> " + ValExternalScenarioN2 + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelScenarioExterneN4' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " 4 : </label><label id='LabelScenarioExterneN41' style='font-size:12px; color:#8A8A8A;'> " + ValExternalScenarioN4 + " </label></td>");
                this.file.WriteLine("</tr>");
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create service supervision section
        /// </summary>
        private void BuildReportService()
        {
            try
            {
                // Prints the service block: do-not-disturb, room service, SOS alarm and reset room
                // service, in two rows of two.
                string ValmrDnd = "";
                string ValRoomService = "";
                string ValResetRoomService = "";
                string ValSOSAlarm = "";

                // Two entries are found by the mode's name text containing mrDnd or alarmeSos
                // instead of by exact mode; the first entry whose name contains that text wins.
                ValmrDnd = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName.ToString().Contains("mrDnd")).value;

                // Both room-service entries get the same Binary Value 12 suffix when not empty.
                ValRoomService = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs).value;

                if (ValRoomService != null)
                {
                    if (ValRoomService != "")
                    {
                        ValRoomService = ValRoomService + " (Binary Value 12) ";
                    }
                }

                ValResetRoomService = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.roomServiceRc).value;

                if (ValResetRoomService != null)
                {
                    if (ValResetRoomService != "")
                    {
                        ValResetRoomService = ValResetRoomService + " (Binary Value 12) ";
                    }
                }

                ValSOSAlarm = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName.ToString().Contains("alarmeSos")).value;



                if (ValSOSAlarm != null)
                {
                    if (ValSOSAlarm != "")
                    {
                        ValSOSAlarm = ValSOSAlarm + " (Binary Value 13) ";
                    }
                }

                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelService' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionService + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // The do-not-disturb value always gets the Multistate Value 4 suffix, even when
                // the value is empty.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelmrDnd' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionMRDND + " : </label><label id='LabelMrDnd1' style='font-size:12px; color:#8A8A8A;'> " + ValmrDnd + "  (Multistate Value 4) </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelRoomService' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService + " : </label><label id='LabelRoomService1' style='font-size:12px; color:#8A8A8A;'> " + ValRoomService + " </label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelSOSAlarm' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm + " : </label><label id='LabelSOSAlarm1' style='font-size:12px; color:#8A8A8A;'> " + ValSOSAlarm + " </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelResetRoomService' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionResetRoomService + " : </label><label id='LabelResetRoomService1' style='font-size:12px; color:#8A8A8A;'> " + ValResetRoomService + " </label></td>");
                this.file.WriteLine("</tr>");
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create Room supervision section
        /// </summary>
        private void BuildReportRoomSupervision()
        {
            try
            {
                // Prints the room block: presence, power circuit, shutter and lighting circuit in
                // two rows of two.
                string ValPresence = "";
                string ValPowerCircuit = "";
                string ValShutter = "";
                string ValLightingCircuit = "";

                ValPresence = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.presence).value;

                // Only presence gets its suffix conditionally; the other three always print
                // theirs, so an empty value shows only the object-range text.
                if (ValPresence != null)
                {
                    if (ValPresence != "")
                    {
                        ValPresence = ValPresence + " (Binary Input 0)";
                    }
                }

                // Power circuit, shutter and lighting circuit are read the same way; Find
                // returning null for any of them throws and this block is skipped.
                ValPowerCircuit = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.powerCircuit).value;

                ValShutter = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.shutter).value;

                ValLightingCircuit = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.lightingCircuit).value;


                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelRoom' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelPresence' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionPresence + " : </label><label id='LabelPresence1' style='font-size:12px; color:#8A8A8A;'> " + ValPresence + "</label></td>");
                // The object-range suffixes are fixed text written after each value.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelPowerCircuit' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionPowerCircuit + " : </label><label id='LabelPowerCircuit1' style='font-size:12px; color:#8A8A8A;'> " + ValPowerCircuit + " (Binary Value 0-3) </label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelShutter' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionShutter + " : </label><label id='LabelShutter1' style='font-size:12px; color:#8A8A8A;'> " + ValShutter + " (Multistate Value 0-1) </label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelLightingCircuit' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.supervisionLightingCircuit + " : </label><label id='LabelLightingCircuit1' style='font-size:12px; color:#8A8A8A;'> " + ValLightingCircuit + " (Binary Value 4-11) </label></td>");
                this.file.WriteLine("</tr>");
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to create system management section
        /// </summary>
        private void PrintSectionSystemManagement()
        {
            try
            {
                // Writes IP and BACnet configuration: static or dynamic addressing, the BACnet
                // instance, then address, mask, gateway and DNS server values as stored.
                string ipConf = MainWindow.translatorManager.translatorManagerLabels.titleStaticIpAddress;
                if (MainWindow.listRoomController.systemManagement.isStatic == false)
                {
                    ipConf = MainWindow.translatorManager.translatorManagerLabels.titleDynamicIpAddress;
                }

                // An instance of 0 is printed blank; any other value, including one the
                // constructor derived from the first peripheral's id, is printed as a number.
                string bacnetInstance = "";
                if (MainWindow.listRoomController.systemManagement.bacnetInstance != 0)
                {
                    bacnetInstance = MainWindow.listRoomController.systemManagement.bacnetInstance.ToString();
                }

                #region Information

                this.file.WriteLine("<br>");
                this.file.WriteLine("<br>");

                this.file.WriteLine("<table frame='void' rules='none' style='text-align:left; width: 100%;'>");
                this.file.WriteLine("<thead>");
                this.file.WriteLine("<tr style='border:0px;'>");
                this.file.WriteLine("<th id='headerInfo1' style='border-bottom:1px solid black; padding:5px; width:250px; font-size:24px;'>" + MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement + "</th>");
                this.file.WriteLine("<th id='headerInfo2' style='border-bottom:1px solid black; padding:5px;'></th>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("</thead>");
                this.file.WriteLine("<tbody style='color:#8A8A8A;'>");
                this.file.WriteLine("<tr>");
                // IP configuration heads the left column and BACnet configuration the right; only
                // the first data row uses the right column.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelIpConf'  style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleIpConfiguration + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelBacnetConf' style='border-bottom:1px solid black; font-size:16px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleBacnetConfiguration + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelAddressIPConf' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleAddressConfiguration + "</label><label id='LabelRcVersion1' style='font-size:12px; color:#8A8A8A;'> " + ipConf + "</label></td>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelBacnetNumber' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleBacnetInstanceNumber + "</label><label id='LabelConfOk' style='font-size:12px; color:#8A8A8A;'> " + bacnetInstance + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                // Address, mask, gateway and DNS server are printed as stored, whether addressing
                // is static or dynamic.
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelIpAddress' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleIpAddress + "</label><label id='LabelIpAddress1' style='font-size:12px; color:#8A8A8A;'> " + MainWindow.listRoomController.systemManagement.ipAddress + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelIpMaskAddress' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleIpMaskAddress + "</label><label id='LabelIpMaskAddress1' style='font-size:12px; color:#8A8A8A;'> " + MainWindow.listRoomController.systemManagement.ipMaskAddress + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelGatway' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleGateway + "</label><label id='LabelGatway1' style='font-size:12px; color:#8A8A8A;'> " + MainWindow.listRoomController.systemManagement.gateway + "</label></td>");
                this.file.WriteLine("</tr>");
                this.file.WriteLine("<tr>");
                this.file.WriteLine("<td style='padding:5px;'><label id='LabelDnsServer' style='font-size:12px; color:black;'>" + MainWindow.translatorManager.translatorManagerLabels.titleDnsServer + "</label><label id='LabelDnsServer1' style='font-size:12px; color:#8A8A8A;'> " + MainWindow.listRoomController.systemManagement.dnsServer + "</label></td>");
                this.file.WriteLine("</tr>");

                this.file.WriteLine("</tbody>");
                this.file.WriteLine("</table>");

                #endregion
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
        #endregion

        #region Other Method

        /// <summary>
        /// Method to convert list index with time value
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="timeValue">get time</param>
        private void ConvertIndexToTime(int index, out string timeValue)
        {
            // Starts empty so a failed lookup yields an empty label. A valid index gives the entry
            // with one space on each side, so index 0 gives the immediate label; an index below 0
            // or above 23 throws, is logged, and the label stays empty.
            timeValue = "";
            try
            {
                timeValue = " " + this.listTimes[index] + " ";
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Method to click Close button
        /// </summary>
        /// <param name="sender"> Sender </param>
        /// <param name="e"> Event </param>
        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Goes through CloseWindow so the owner window is restored before this one closes.
                this.CloseWindow();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to click start generate pdf
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> Event</param>
        private void BT_Start_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A warning is shown instead of generating when none of these six boxes is ticked.
                if (this.CB_RoomInfo.IsChecked == false && this.CB_MaterialList.IsChecked == false && this.CB_PhysicalLinks.IsChecked == false && this.CB_LogicalLinks.IsChecked == false
                                && this.CB_SystemManagement.IsChecked == false && this.CB_Supervision.IsChecked == false) // If no checkbox is checked
                {
                    this.windowsMessage = new WD_Message();
                    this.windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                    this.windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageCkeckBoxNotCheck;
                    this.windowsMessage.SetOnlyCloseProperty();
                    this.windowsMessage.OpenWindow();
                }
                else
                {
                    // GeneratePdf handles the section list, the save dialog and the conversion.
                    this.GeneratePdf();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to click Print button
        /// </summary>
        /// <param name="sender"> sender </param>
        /// <param name="e"> Event</param>
        private void BT_Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same selection check and warning as the save button.
                if (this.CB_RoomInfo.IsChecked == false && this.CB_MaterialList.IsChecked == false && this.CB_PhysicalLinks.IsChecked == false && this.CB_LogicalLinks.IsChecked == false
                                && this.CB_SystemManagement.IsChecked == false && this.CB_Supervision.IsChecked == false) // If no checkbox is checked
                {
                    this.windowsMessage = new WD_Message();
                    this.windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                    this.windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageCkeckBoxNotCheck;
                    this.windowsMessage.SetOnlyCloseProperty();
                    this.windowsMessage.OpenWindow();
                }
                else
                {
                    // Rebuilds the section list in the same order as GeneratePdf.
                    this.listeItemReport.Clear();

                    if (this.CB_RoomInfo.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo);
                    }
                    if (this.CB_MaterialList.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titlePeriph);
                    }
                    if (this.CB_PhysicalLinks.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.labelWiring);
                    }
                    if (this.CB_HotelApp.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication);
                    }
                    if (this.CB_LogicalLinks.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleScenario);
                    }
                    if (this.CB_Supervision.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleSupervision);
                    }
                    if (this.CB_SystemManagement.IsChecked == true)
                    {
                        this.listeItemReport.Add(MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement);
                    }

                    // Both temp files are deleted first, so a failed conversion does not leave an
                    // earlier report to be opened.
                    string fileHtml = ApplicationSettings.TempDirPath + @"\Report.html";
                    if (File.Exists(fileHtml))
                    {
                        File.Delete(fileHtml);
                    }
                    // The PDF goes to the temp folder as Report.pdf; fileName is replaced, and a
                    // later save replaces it again from the dialog.
                    this.fileName = ApplicationSettings.TempDirPath + @"\Report.pdf";
                    if (File.Exists(this.fileName))
                    {
                        File.Delete(fileName);
                    }

                    string filepdf = this.fileName;
                    // Opens the shared writer and repeats CreatePdfRoom's writing and conversion
                    // steps inline, then opens the result.
                    this.file = new System.IO.StreamWriter(fileHtml);

                    this.file.WriteLine("<HTML>");
                    this.file.WriteLine("<head>");
                    this.file.WriteLine("<meta content='text/html; charset=utf-8' http-equiv='Content-Type' />");
                    this.file.WriteLine("</head>");
                    this.file.WriteLine("<body>");

                    #region Tile
                    // Same title block as CreatePdfRoom: first peripheral's info, then its id.
                    this.file.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:65px'>" + MainWindow.listRoomController.room.peripherals[0].info + "</label>");

                    this.file.WriteLine("<br>");
                    this.file.WriteLine("<br>");
                    this.file.WriteLine("<label id='Title' style='color:#8A8A8A; font-size:24px'>" + MainWindow.translatorManager.translatorManagerLabels.titleRcMacAdress + " : " + MainWindow.listRoomController.room.peripherals[0].id + "</label>");
                    #endregion

                    #region
                    // Same dispatch as CreatePdfRoom: each title runs its Print method in list
                    // order.
                    foreach (string item in this.listeItemReport)
                    {
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titleRoomInfo)
                        {
                            this.PrintInfoOfRoom();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titlePeriph)
                        {
                            this.PrintListPeripheral();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.labelWiring)
                        {
                            this.PrintWiring();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titleHotelApplication)
                        {
                            this.PrintHotelApp();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titleScenario)
                        {
                            this.PrintScenario();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titleSupervision)
                        {
                            this.PrintSupervision();
                        }
                        if (item == MainWindow.translatorManager.translatorManagerTitle.titleSystemManagement)
                        {
                            this.PrintSectionSystemManagement();
                        }
                    }
                    #endregion

                    this.file.WriteLine("</body>");
                    this.file.WriteLine("</HTML>");

                    // Flushes and closes the HTML before the converter reads it.
                    this.file.Dispose();
                    // Converter launched hidden with the quoted input and output paths.
                    Process proc = new Process();
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + @"\Pdf\wkhtmltopdf.exe";
                    proc.StartInfo.Arguments = "\"" + fileHtml + "\" \"" + filepdf + "\"";
                    proc.Start();

                    // Same ten-second wait with message pumping as in CreatePdfRoom.
                    var timeout = Environment.TickCount + 10000;

                    while (!proc.HasExited)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (Environment.TickCount > timeout)
                        {
                            break;
                        }
                    }
                    proc.Dispose();

                    // A process started with the PDF path as file name opens it through the
                    // shell's file association when shell execution is used, the .NET Framework
                    // default.
                    var viewer = new ProcessStartInfo(this.fileName, "");
                    proc = new Process();
                    proc.StartInfo = viewer;
                    proc.Start();
                    // Waits up to ten more seconds for the viewer process, pumping messages as
                    // before.
                    timeout = Environment.TickCount + 10000;

                    while (!proc.HasExited)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        if (Environment.TickCount > timeout)
                        {
                            break;
                        }
                    }
                    // An exit code of 0 within the wait shows the translated
                    // messageAttentionNotProgrammeForOpenFile text. If the viewer is still
                    // running, reading ExitCode throws InvalidOperationException and the catch
                    // logs it, so no message appears.
                    if (proc.ExitCode == 0)
                    {
                        this.windowsMessage = new WD_Message();
                        this.windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                        this.windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNotProgrammeForOpenFile;
                        this.windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        this.windowsMessage.SetOnlyCloseProperty();
                        this.windowsMessage.OpenWindow();
                    }

                    // Releases the viewer's Process object; the viewer itself keeps running.
                    proc.Dispose();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
        #region CLOSE
        /// <summary>
        /// Dispose report
        /// </summary>
        public void Dispose()
        {
            // Releases the shared writer when one was opened; CreatePdfRoom calls this in its
            // finally block. Disposing a StreamWriter that is already closed does nothing, so a
            // second call after CreatePdfRoom's own Dispose is allowed.
            if (this.file != null)
            {
                this.file.Dispose();
                GC.SuppressFinalize(this.file);
            }
        }

        /// <summary>
        /// Define if window was close with ALT_F4
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e">event </param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels the one close that follows Alt+F4 and clears the flag, so that key
            // combination never closes the window. Closing through CloseWindow restores the
            // owner's look and input; a Close with the flag clear proceeds normally.
            if (this.ALT_F4 == true)
            {
                e.Cancel = true;
                this.ALT_F4 = false;
            }
        }

        /// <summary>
        /// Define if ALT_F4
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e">event</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Reads the live keyboard state instead of e.Key, so the flag is set whenever either
            // Alt key and F4 are down together at the time of a key press.
            if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    this.ALT_F4 = true;
                }
            }
        }
        #endregion

        #region Generate Image

        /// <summary>
        /// Method to create url of image
        /// </summary>
        /// <param name="reference">Reference of peripheral</param>
        /// <param name="indexPeriph">Index of peripheral</param>
        /// <param name="ergonomie">Ergonomie Of scenario</param>
        /// <param name="selectedPosition">Index of Position</param>
        /// <param name="image">Url of image</param>
        public void buildingPosition(string reference, int indexPeriph, string ergonomie, string selectedPosition, out string image)
        {
            // Returns the picture URI of the button that triggers a scenario, or empty when none
            // applies. It gathers the input instances of the trigger source, then tests the
            // ergonomics text against groups of translated names in order and calls the helper of
            // the first matching group. Any exception, such as a failed lookup, is logged at low
            // priority.
            image = "";
            try
            {
                // Scenarios without ergonomics get no picture.
                if (ergonomie != "" && ergonomie != null)
                {
                    // Starts empty; each branch supplies the instances for its trigger source.
                    List<AProject.Instance> listInstance = new List<AProject.Instance>();

                    if (indexPeriph == -1)
                    {
                        // The virtual keycard contributes its single instance.
                        listInstance.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);

                    }
                    else if (indexPeriph == -2)
                    {
                        // For schedulers the ergonomics text is matched against each scheduler's
                        // scene name. FindIndex returns -1 when none matches, the indexer then
                        // throws, and the catch leaves the picture empty.
                        int nbPeriph = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
                        listInstance.Add(MainWindow.listRoomController.room.schedulers[nbPeriph].instance);
                    }
                    else if (indexPeriph == -3)
                    {
                        // The pms and the external scenario each contribute their single instance.
                        listInstance.Add(MainWindow.listRoomController.room.pms.instance);
                    }
                    else if (indexPeriph == -4)
                    {
                        listInstance.Add(MainWindow.listRoomController.room.externalScenario.instance);
                    }
                    else
                    {
                        // A real peripheral is found by the displayed info passed as reference;
                        // with duplicate infos the first wins. Its inputs become the instances and
                        // its reference code replaces the text, since the helpers compare the code
                        // with three listed references. A missing peripheral leaves periphSelect
                        // null and the catch ends the lookup.
                        AProject.Peripheral periphSelect = MainWindow.listRoomController.room.peripherals.Find(p => p.info == reference);

                        listInstance = periphSelect.listinput;
                        reference = periphSelect.reference;
                    }

                    // One-button ergonomics. dndEvent and murEvent also appear in later groups,
                    // but this group is tested first, so those two always use the one-button
                    // helper.
                    if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Event.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.presenceAbsence.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.doorEvent.name)
                    {
                        this.GetPositionForErgoOnOffOneBtn(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff2Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStop.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop2Btn.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop2Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop2Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop2Btn.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimStop.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStopSlat.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatStop.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortConfort2.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Eco.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEco.name)
                    {
                        // Paired-button ergonomics, where a selected position such as 1 can stand
                        // for both halves of a row.
                        this.GetPositionForErgoOnOffTwoBtn(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.presence.name)
                    {
                        // Short-press events; the dndEvent test here is never reached, as the
                        // first group already matched it.
                        this.GetPositionForErgoActionShortPush(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name
                        || ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.absence.name)
                    {
                        // Long-press events; murEvent is taken by the first group.
                        this.GetPositionForErgoActionLongPush(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name)
                    {
                        // Release and end events use the release flag.
                        this.GetPositionForErgoActionRelease(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name)
                    {
                        // Keycard insert, remove and start/end events use helpers that look only
                        // at button 1A; insert/remove also knows the 1A-1B and 2A-2B pairs.
                        this.GetPositionForErgoInsertEvent(listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name)
                    {
                        this.GetPositionForErgoRemoveEvent(listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name)
                    {
                        this.GetPositionForErgoInsertRemoveEvent(listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
                    {
                        this.GetPositionForErgoStartEndEvent(listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name)
                    {

                        // Both min/max level ergonomics, luminosity and temperature, use the
                        // first-toggle flag on 1A.
                        this.GetPositionForErgoMinMaxLevelLuminosity(listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name)
                    {
                        // First-toggle ergonomics: toggle 1, the single min levels and check-in.
                        this.GetPositionForErgoActionToggle1(reference, listInstance, selectedPosition, out image);
                    }
                    else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name || ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name)
                    {
                        // Second-toggle ergonomics: toggle 2, the single max levels and check-out.
                        this.GetPositionForErgoActionToggle2(reference, listInstance, selectedPosition, out image);
                    }
                    else if (indexPeriph == -2)
                    {
                        // Schedulers whose ergonomics is a scene name, as in the lookup above,
                        // fall through to the one-button helper.
                        this.GetPositionForErgoOnOffOneBtn(reference, listInstance, selectedPosition, out image);
                    }
                    else if (indexPeriph == -4)
                    {
                        // External scenarios whose ergonomics matches no group get the external
                        // helper, which compares it with the configured scenario names.
                        this.GetPositionForErgoExternalScenario(reference, listInstance, selectedPosition, ergonomie, out image);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Definition of position for external scenario ergonomie to add image in pdf
        /// </summary>
        /// <param name="reference">Périph reference</param>
        /// <param name="listInstance">List instance</param>
        /// <param name="selectedPosition">Position</param>
        /// <param name="ergonomie">Ergonomie</param>
        /// <param name="image">Url for image selected</param>
        private void GetPositionForErgoExternalScenario(string reference, List<AProject.Instance> listInstance, string selectedPosition, string ergonomie, out string image)
        {
            // Only button 1A can yield a picture, Btn1.png. Which of its five occupancy flags
            // counts depends on which configured external scenario name equals the ergonomics:
            // name 1 short press, 2 long press, 3 release, 4 first toggle, 5 second toggle. The
            // selected position must also be 1A; otherwise the result stays empty.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    if (instance.name == "1A")
                    {
                        if (instance.isOccupiedShort && selectedPosition == "1A" && ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName1)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (instance.isOccupiedLong && selectedPosition == "1A" && ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName2)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (instance.isOccupiedRelease && selectedPosition == "1A" && ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName3)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (instance.isOccupiedToggle1 && selectedPosition == "1A" && ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName4)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (instance.isOccupiedToggle2 && selectedPosition == "1A" && ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName5)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for act toggle two btn
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">List instance</param>
        /// <param name="selectedPosition">Specific position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoActionToggle2(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Maps the selected button to a picture when that button is occupied for the second
            // toggle. The picture depends on the button name, the instance count (1, 2, 3, 6, 8 or
            // other) and, for eight-button layouts, whether the reference is one of three listed
            // codes. Every instance is visited and each match overwrites image, so the last match
            // wins; with no match the result stays empty.
            image = "";
            try
            {
                #region Set Url selected
                foreach (AProject.Instance instance in listInstance)
                {
                    #region Switch

                    // button 1A
                    if (instance.name == "1A")
                    {
                        // 1A: one instance gives Btn1, six give BtnHD6S, two give BtnG, and any
                        // other count, such as 3 or 4, gives BtnHG.
                        if (instance.isOccupiedToggle2 && selectedPosition == "1A")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                        }
                    }
                    // button 1B
                    if (instance.name == "1B")
                    {
                        // 1B: with two instances it gives BtnG only when the first is not 1A; a
                        // 1A-1B pair falls to the last branch and gives BtnBG. Three instances
                        // give BtnD6S and six give BtnBD6S.
                        if (instance.isOccupiedToggle2 && selectedPosition == "1B")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 2 && listInstance[0].name != "1A") // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                        }
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // 2A: six instances give BtnHM6S, two give BtnD, any other count BtnHD.
                        if (instance.isOccupiedToggle2 && selectedPosition == "2A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                        }
                    }
                    // button 2B
                    if (instance.name == "2B")
                    {
                        // 2B: six give BtnBM6S, two BtnD, three BtnM6S, other counts BtnBD.
                        if (instance.isOccupiedToggle2 && selectedPosition == "2B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnM6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                        }
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // 3A has a picture only in a six-instance layout.
                        if (instance.isOccupiedToggle2 && selectedPosition == "3A" && listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHG6S.png";
                        }
                    }
                    // button 3B
                    if (instance.name == "3B")
                    {
                        // 3B: six give BtnBG6S, three BtnG6S; other counts leave image unchanged.
                        if (instance.isOccupiedToggle2 && selectedPosition == "3B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnG6S.png";
                            }
                        }
                    }

                    // Push button 1

                    if (instance.name == "1")
                    {
                        // Numbered push buttons: counts below 6 use the small-layout picture, 6
                        // the six-button picture, and 8 one of two eight-button pictures chosen by
                        // reference. A count of 7 or above 8 gives nothing. Button 1 with 8
                        // instances and an unlisted reference gives BtnHD8S.
                        if (instance.isOccupiedToggle2 && selectedPosition == "1")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2")
                    {
                        // Button 2: below 6 BtnBG, 6 BtnBD6S, 8 BtnHD8SV for the listed references
                        // or BtnBD8S otherwise.
                        if (instance.isOccupiedToggle2 && selectedPosition == "2")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        // Button 3: below 6 BtnHD, 6 BtnHM6S, 8 BtnHMG8SV or BtnHMD8S.
                        if (instance.isOccupiedToggle2 && selectedPosition == "3")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 4
                    if (instance.name == "4")
                    {
                        // Button 4: below 6 BtnBD, 6 BtnBM6S, 8 BtnHMD8SV or BtnBMD8S.
                        if (instance.isOccupiedToggle2 && selectedPosition == "4")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMD8S.png";
                                }
                            }
                        }
                    }

                    // Push button 5
                    if (instance.name == "5")
                    {
                        // Buttons 5 and 6 exist only in six- and eight-button layouts; smaller
                        // counts give nothing.
                        if (instance.isOccupiedToggle2 && selectedPosition == "5")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 6
                    if (instance.name == "6")
                    {
                        // Button 6: 6 instances give BtnBG6S, 8 give BtnBMD8SV or BtnBMG8S by
                        // reference.
                        if (instance.isOccupiedToggle2 && selectedPosition == "6")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7")
                    {
                        // Buttons 7 and 8 have no count test; the reference alone chooses the
                        // picture.
                        if (instance.isOccupiedToggle2 && selectedPosition == "7")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG8S.png";
                            }
                        }
                    }
                    // Push button 8
                    if (instance.name == "8")
                    {
                        if (instance.isOccupiedToggle2 && selectedPosition == "8")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG8S.png";
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for act toggle one btn
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">List instance</param>
        /// <param name="selectedPosition">Specific position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoActionToggle1(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same mapping as GetPositionForErgoActionToggle2, but a button counts only when its
            // first-toggle flag is set; the same names, counts and references give the same
            // pictures.
            image = "";
            try
            {
                #region Set Url selected
                foreach (AProject.Instance instance in listInstance)
                {
                    #region Switch

                    // button 1A
                    if (instance.name == "1A")
                    {
                        // Example: a four-instance layout with 1A selected and occupied for toggle
                        // 1 falls through to BtnHG.
                        if (instance.isOccupiedToggle1 && selectedPosition == "1A")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                        }
                    }
                    // button 1B
                    if (instance.name == "1B")
                    {
                        // A three-instance layout selecting 1B gives BtnD6S; a two-instance layout
                        // starting with 1A gives BtnBG.
                        if (instance.isOccupiedToggle1 && selectedPosition == "1B")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 2 && listInstance[0].name != "1A") // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                        }
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // Two instances with 2A selected give BtnD, the same picture as 2B in that
                        // layout.
                        if (instance.isOccupiedToggle1 && selectedPosition == "2A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                        }
                    }
                    // button 2B
                    if (instance.name == "2B")
                    {
                        // A three-instance layout selecting 2B gives BtnM6S; a four-instance
                        // layout gives BtnBD.
                        if (instance.isOccupiedToggle1 && selectedPosition == "2B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnM6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }

                        }
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // Outside a six-instance layout, 3A leaves image empty.
                        if (instance.isOccupiedToggle1 && selectedPosition == "3A" && listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHG6S.png";
                        }
                    }
                    // button 3B
                    if (instance.name == "3B")
                    {
                        // With 4 instances, 3B leaves image unchanged, as neither count test
                        // matches.
                        if (instance.isOccupiedToggle1 && selectedPosition == "3B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnG6S.png";
                            }
                        }
                    }

                    // Push button 1

                    if (instance.name == "1")
                    {
                        // Button 1 with four instances gives BtnHG; with eight and a listed
                        // reference, BtnHG8SV.
                        if (instance.isOccupiedToggle1 && selectedPosition == "1")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2")
                    {
                        // Example: eight instances and an unlisted reference, button 2 gives
                        // BtnBD8S.
                        if (instance.isOccupiedToggle1 && selectedPosition == "2")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        // Button 3 with six instances gives BtnHM6S.
                        if (instance.isOccupiedToggle1 && selectedPosition == "3")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 4
                    if (instance.name == "4")
                    {
                        // Button 4 with eight instances and a listed reference gives BtnHMD8SV.
                        if (instance.isOccupiedToggle1 && selectedPosition == "4")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMD8S.png";
                                }
                            }
                        }
                    }

                    // Push button 5
                    if (instance.name == "5")
                    {
                        // A five-instance layout selecting 5 gives nothing, as neither count
                        // branch matches.
                        if (instance.isOccupiedToggle1 && selectedPosition == "5")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 6
                    if (instance.name == "6")
                    {
                        // Button 6 with eight instances and an unlisted reference gives BtnBMG8S.
                        if (instance.isOccupiedToggle1 && selectedPosition == "6")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7")
                    {
                        // Positions 7 and 8 test the first-toggle flag like the other positions; no
                        // count test is made.
                        if (instance.isOccupiedToggle1 && selectedPosition == "7")
                        {
                            // Listed references give the SV variant, others the 8S variant.
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG8S.png";
                            }
                        }
                    }
                    // Push button 8
                    if (instance.name == "8")
                    {
                        if (instance.isOccupiedToggle1 && selectedPosition == "8")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG8S.png";
                            }
                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for On Off one buton
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url image</param>
        private void GetPositionForErgoOnOffOneBtn(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same button-to-picture mapping as the action helpers, but keyed on the general
            // occupied flag. For 1A the two-instance test comes before the six-instance test,
            // which gives the same result since a count cannot be both.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    UC.Tools.Configuration.UC_ListBoxLocationScenario uC_ListBoxLocationScenario = new UC.Tools.Configuration.UC_ListBoxLocationScenario();


                    #region Switch

                    // button 1A
                    if (instance.name == "1A")
                    {
                        // Example: two instances with 1A selected and occupied give BtnG.
                        if (instance.isOccupied && selectedPosition == "1A")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 2)
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                        }
                    }
                    // button 1B
                    if (instance.name == "1B")
                    {
                        // 1B with two instances gives BtnG only when the first instance is not 1A,
                        // otherwise BtnBG; three instances give BtnD6S.
                        if (instance.isOccupied && selectedPosition == "1B")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 2 && listInstance[0].name != "1A")
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 3)
                            {
                                image = this.baseOfUri + "BtnD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                        }
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // 2A with three instances gives BtnHD, the catch-all.
                        if (instance.isOccupied && selectedPosition == "2A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 2)
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                        }
                    }
                    // button 2B
                    if (instance.name == "2B")
                    {
                        // 2B with three instances gives BtnM6S.
                        if (instance.isOccupied && selectedPosition == "2B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 2)
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else if (listInstance.Count == 3)
                            {
                                image = this.baseOfUri + "BtnM6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                        }
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // 3A gives a picture only in six-instance layouts.
                        if (instance.isOccupied && selectedPosition == "3A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                        }
                    }
                    // button 3B
                    if (instance.name == "3B")
                    {
                        // 3B gives BtnBG6S with six instances and BtnG6S with three.
                        if (instance.isOccupied && selectedPosition == "3B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 3)
                            {
                                image = this.baseOfUri + "BtnG6S.png";
                            }
                        }
                    }

                    // Push button 1
                    if (instance.name == "1")
                    {
                        // Push button 1 with three instances gives BtnHG; with six, BtnHD6S.
                        if (instance.isOccupied && selectedPosition == "1")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2")
                    {
                        // Push button 2 with eight instances and an unlisted reference gives
                        // BtnBD8S.
                        if (instance.isOccupied && selectedPosition == "2")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        // Push button 3 with five instances gives BtnHD.
                        if (instance.isOccupied && selectedPosition == "3")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 4
                    if (instance.name == "4")
                    {
                        // Push button 4 with six instances gives BtnBM6S.
                        if (instance.isOccupied && selectedPosition == "4")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMD8S.png";
                                }
                            }
                        }
                    }

                    // Push button 5
                    if (instance.name == "5")
                    {
                        // Push button 5 with four instances gives nothing.
                        if (instance.isOccupied && selectedPosition == "5")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 6
                    if (instance.name == "6")
                    {
                        // Push button 6 with eight instances and a listed reference gives
                        // BtnBMD8SV.
                        if (instance.isOccupied && selectedPosition == "6")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7")
                    {
                        // Push buttons 7 and 8 ignore the instance count; only the reference
                        // chooses the picture.
                        if (instance.isOccupied && selectedPosition == "7")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG8S.png";
                            }
                        }
                    }
                    // Push button 8
                    if (instance.name == "8")
                    {
                        if (instance.isOccupied && selectedPosition == "8")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG8S.png";
                            }
                        }
                    }
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for On Off two buton
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoOnOffTwoBtn(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Pictures for ergonomics that use two buttons together. For a row position such as 1,
            // 2 or 3, the first button of the pair must be occupied; the list is then scanned for
            // its partner, and only when the partner is also occupied is the paired picture set.
            // Some tests for single 1A, 1B, 2A and 2B layouts ignore or differ in
            // selectedPosition. Every instance is visited and the last assignment wins.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    UC.Tools.Configuration.UC_ListBoxLocationScenario uC_ListBoxLocationScenario = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

                    #region Switch
                    // button 1A
                    if (instance.name == "1A")
                    {
                        // Row 1 of a switch needs 1A and 1B both occupied: six instances give
                        // BtnD6S, any other count BtnG. The inner break stops at the first 1B
                        // found.
                        if (instance.isOccupied && selectedPosition == "1")
                        {
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "1B")
                                {
                                    if (instanceTemp.isOccupied)
                                    {
                                        if (listInstance.Count == 6)
                                        {
                                            image = this.baseOfUri + "BtnD6S.png";
                                        }
                                        else
                                        {
                                            image = this.baseOfUri + "BtnG.png";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // One occupied 1A alone with position 1 gives Btn1; two instances starting
                    // with an occupied 1A and position 1A give BtnG.
                    if (instance.name == "1A" && instance.isOccupied && listInstance.Count == 1 && selectedPosition == "1")
                    {
                        image = this.baseOfUri + "Btn1.png";
                    }
                    else if (instance.name == "1A" && instance.isOccupied && listInstance.Count == 2 && listInstance[0].name == "1A" && selectedPosition == "1A")
                    {
                        image = this.baseOfUri + "BtnG.png";
                    }

                    // These 1B tests do not look at selectedPosition: an occupied 1B alone gives
                    // Btn1, and an occupied 1B in a two-instance list not starting with 1A gives
                    // BtnG, replacing any earlier result when the loop reaches 1B.
                    if (instance.name == "1B" && instance.isOccupied && listInstance.Count == 1)
                    {
                        image = this.baseOfUri + "Btn1.png";
                    }
                    else if (instance.name == "1B" && instance.isOccupied && listInstance.Count == 2 && listInstance[0].name != "1A")
                    {
                        image = this.baseOfUri + "BtnG.png";
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // Row 2 with 2A and 2B both occupied gives BtnM6S with six instances and
                        // BtnD otherwise. Without that, position 2A in a two-instance layout still
                        // gives BtnD.
                        if (instance.isOccupied && selectedPosition == "2")
                        {
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "2B")
                                {
                                    if (instanceTemp.isOccupied)
                                    {
                                        if (listInstance.Count == 6)
                                        {
                                            image = this.baseOfUri + "BtnM6S.png";
                                        }
                                        else
                                        {
                                            image = this.baseOfUri + "BtnD.png";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else if (instance.isOccupied && listInstance.Count == 2 && selectedPosition == "2A")
                        {
                            image = this.baseOfUri + "BtnD.png";
                        }
                    }

                    // button 2B
                    if (instance.name == "2B" && instance.isOccupied && listInstance.Count == 2 && selectedPosition == "2B")
                    {
                        // An occupied 2B selected by name in a two-instance layout gives BtnD.
                        image = this.baseOfUri + "BtnD.png";
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // Row 3 has a picture only in six-instance layouts: 3A and 3B both
                        // occupied give BtnG6S.
                        if (instance.isOccupied && selectedPosition == "3")
                        {
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "3B")
                                {
                                    if (instanceTemp.isOccupied)
                                    {
                                        if (listInstance.Count == 6)
                                        {
                                            image = this.baseOfUri + "BtnG6S.png";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Push button 1

                    if (instance.name == "1" && instance.isOccupied && selectedPosition == "1")
                    {
                        // Push buttons 1 and 2 as a pair, both occupied: below 6 instances BtnG,
                        // at 6 BtnD6S, at 8 BtnH8SV for the listed references or BtnD8S. A count
                        // of 7 sets nothing but still breaks.
                        foreach (AProject.Instance instanceTemp in listInstance)
                        {
                            if (instanceTemp.name == "2" && instanceTemp.isOccupied)
                            {
                                if (listInstance.Count < 6)
                                {
                                    image = this.baseOfUri + "BtnG.png";
                                }
                                else if (listInstance.Count == 6)
                                {
                                    image = this.baseOfUri + "BtnD6S.png";
                                }
                                else if (listInstance.Count == 8)
                                {
                                    if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                    {
                                        image = this.baseOfUri + "BtnH8SV.png";
                                    }
                                    else
                                    {
                                        image = this.baseOfUri + "BtnD8S.png";
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2" && instance.isOccupied && selectedPosition == "2")
                    {
                        // Position 2 pairs button 2 with button 4, both occupied, and gives
                        // Btn2Push whatever the count or reference.
                        foreach (AProject.Instance instanceTemp in listInstance)
                        {
                            if (instanceTemp.name == "4" && instanceTemp.isOccupied)
                            {
                                image = this.baseOfUri + "Btn2Push.png";
                                break;
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        if (instance.isOccupied && selectedPosition == "3")
                        {
                            // Buttons 3 and 4 as a pair: BtnD below 6, BtnM6S at 6, and at 8
                            // BtnMH8SV or BtnMD8S by reference.
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "4" && instanceTemp.isOccupied)
                                {
                                    if (listInstance.Count < 6)
                                    {
                                        image = this.baseOfUri + "BtnD.png";
                                    }
                                    else if (listInstance.Count == 6)
                                    {
                                        image = this.baseOfUri + "BtnM6S.png";
                                    }
                                    else if (listInstance.Count == 8)
                                    {
                                        if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                        {
                                            image = this.baseOfUri + "BtnMH8SV.png";
                                        }
                                        else
                                        {
                                            image = this.baseOfUri + "BtnMD8S.png";
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Push button 5
                    if (instance.name == "5" && instance.isOccupied && selectedPosition == "5")
                    {
                        // Buttons 5 and 6 as a pair: BtnG6S at 6, at 8 BtnMB8SV or BtnMG8S; this
                        // scan has no break, so every instance named 6 is checked.
                        foreach (AProject.Instance instanceTemp in listInstance)
                        {
                            if (instanceTemp.name == "6" && instanceTemp.isOccupied)
                            {
                                if (listInstance.Count == 6)
                                {
                                    image = this.baseOfUri + "BtnG6S.png";
                                }
                                else if (listInstance.Count == 8)
                                {
                                    if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                    {
                                        image = this.baseOfUri + "BtnMB8SV.png";
                                    }
                                    else
                                    {
                                        image = this.baseOfUri + "BtnMG8S.png";
                                    }

                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7" && instance.isOccupied && selectedPosition == "7")
                    {
                        // Buttons 7 and 8 as a pair: the reference alone picks BtnB8SV or BtnG8S.
                        foreach (AProject.Instance instanceTemp in listInstance)
                        {
                            if (instanceTemp.name == "8" && instanceTemp.isOccupied)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnB8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnG8S.png";
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for action short push
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoActionShortPush(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same mapping as the toggle helpers, keyed on the short-press flag; used for short
            // pushes and the events grouped with them in buildingPosition.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    #region Switch
                    // button 1A
                    if (instance.name == "1A")
                    {
                        if (instance.isOccupiedShort && selectedPosition == "1A")
                        {
                            // Example: a six-instance layout selecting 1A gives BtnHD6S.
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                        }
                    }
                    // button 1B
                    if (instance.name == "1B")
                    {
                        // 1B with one instance gives Btn1; with six, BtnBD6S.
                        if (instance.isOccupiedShort && selectedPosition == "1B")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 2 && listInstance[0].name != "1A") // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                        }
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // 2A with two instances gives BtnD.
                        if (instance.isOccupiedShort && selectedPosition == "2A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                        }
                    }
                    // button 2B
                    if (instance.name == "2B")
                    {
                        // 2B with four instances gives BtnBD.
                        if (instance.isOccupiedShort && selectedPosition == "2B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnM6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                        }
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // 3A needs six instances; any other layout gives nothing.
                        if (instance.isOccupiedShort && selectedPosition == "3A" && listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHG6S.png";
                        }
                    }
                    // button 3B
                    if (instance.name == "3B")
                    {
                        // 3B with three instances gives BtnG6S.
                        if (instance.isOccupiedShort && selectedPosition == "3B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnG6S.png";
                            }
                        }
                    }

                    // Push button 1

                    if (instance.name == "1")
                    {
                        // With three instances, button 1 gives BtnHG, the same as for counts 1 to
                        // 5.
                        if (instance.isOccupiedShort && selectedPosition == "1")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2")
                    {
                        // Button 2 with six instances gives BtnBD6S.
                        if (instance.isOccupiedShort && selectedPosition == "2")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        // Button 3 with eight instances and an unlisted reference gives BtnHMD8S.
                        if (instance.isOccupiedShort && selectedPosition == "3")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 4
                    if (instance.name == "4")
                    {
                        // Button 4 with two instances gives BtnBD.
                        if (instance.isOccupiedShort && selectedPosition == "4")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMD8S.png";
                                }
                            }
                        }
                    }

                    // Push button 5
                    if (instance.name == "5")
                    {
                        // Button 5 with six instances gives BtnHG6S.
                        if (instance.isOccupiedShort && selectedPosition == "5")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 6
                    if (instance.name == "6")
                    {
                        // Button 6 with seven instances gives nothing.
                        if (instance.isOccupiedShort && selectedPosition == "6")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7")
                    {
                        // Buttons 7 and 8 depend on the reference only.
                        if (instance.isOccupiedShort && selectedPosition == "7")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG8S.png";
                            }
                        }
                    }
                    // Push button 8
                    if (instance.name == "8")
                    {
                        if (instance.isOccupiedShort && selectedPosition == "8")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG8S.png";
                            }
                        }
                    }
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for action long push
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoActionLongPush(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same mapping keyed on the long-press flag. This helper has no catch of its own, so
            // an exception from it reaches the catch in buildingPosition, which logs it.
            image = "";
            foreach (AProject.Instance instance in listInstance)
            {
                UC.Tools.Configuration.UC_ListBoxLocationScenario uC_ListBoxLocationScenario = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

                #region Switch
                // button 1A
                if (instance.name == "1A")
                {
                    // Example: two instances with 1A selected give BtnG.
                    if (instance.isOccupiedLong && selectedPosition == "1A")
                    {
                        if (listInstance.Count == 1)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHD6S.png";
                        }
                        else if (listInstance.Count == 2) // If BTN1A & B
                        {
                            image = this.baseOfUri + "BtnG.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnHG.png";
                        }
                    }
                }
                // button 1B
                if (instance.name == "1B")
                {
                    // 1B in a 1A-1B pair gives BtnBG; in a two-instance list starting elsewhere,
                    // BtnG.
                    if (instance.isOccupiedLong && selectedPosition == "1B")
                    {
                        if (listInstance.Count == 1)
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                        else if (listInstance.Count == 2 && listInstance[0].name != "1A") // If BTN1A & B
                        {
                            image = this.baseOfUri + "BtnG.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBD6S.png";
                        }
                        else if (listInstance.Count == 3) // If HOT
                        {
                            image = this.baseOfUri + "BtnD6S.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnBG.png";
                        }
                    }
                }
                // button 2A
                if (instance.name == "2A")
                {
                    // 2A with six instances gives BtnHM6S.
                    if (instance.isOccupiedLong && selectedPosition == "2A")
                    {
                        if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHM6S.png";
                        }
                        else if (listInstance.Count == 2) // If BTN2A & B
                        {
                            image = this.baseOfUri + "BtnD.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnHD.png";
                        }
                    }
                }
                // button 2B
                if (instance.name == "2B")
                {
                    // 2B with three instances gives BtnM6S.
                    if (instance.isOccupiedLong && selectedPosition == "2B")
                    {
                        if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBM6S.png";
                        }
                        else if (listInstance.Count == 2) // If BTN2A & B
                        {
                            image = this.baseOfUri + "BtnD.png";
                        }
                        else if (listInstance.Count == 3) // If HOT
                        {
                            image = this.baseOfUri + "BtnM6S.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnBD.png";
                        }
                    }
                }
                // button 3A
                if (instance.name == "3A")
                {
                    // 3A gives BtnHG6S only with six instances.
                    if (instance.isOccupiedLong && selectedPosition == "3A" && listInstance.Count == 6)
                    {
                        image = this.baseOfUri + "BtnHG6S.png";
                    }
                }
                // button 3B
                if (instance.name == "3B")
                {
                    // 3B with six instances gives BtnBG6S.
                    if (instance.isOccupiedLong && selectedPosition == "3B")
                    {
                        if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBG6S.png";
                        }
                        else if (listInstance.Count == 3) // If HOT
                        {
                            image = this.baseOfUri + "BtnG6S.png";
                        }
                    }
                }

                // Push button 1

                if (instance.name == "1")
                {
                    // Button 1 with eight instances and a listed reference gives BtnHG8SV.
                    if (instance.isOccupiedLong && selectedPosition == "1")
                    {
                        if (listInstance.Count < 6)
                        {
                            image = this.baseOfUri + "BtnHG.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHD6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnHG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD8S.png";
                            }
                        }
                    }
                }
                // Push button 2
                if (instance.name == "2")
                {
                    // Button 2 with four instances gives BtnBG.
                    if (instance.isOccupiedLong && selectedPosition == "2")
                    {
                        if (listInstance.Count < 6)
                        {
                            image = this.baseOfUri + "BtnBG.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBD6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnHD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD8S.png";
                            }
                        }
                    }
                }
                // Push button 3
                if (instance.name == "3")
                {
                    // Button 3 with six instances gives BtnHM6S.
                    if (instance.isOccupiedLong && selectedPosition == "3")
                    {
                        if (listInstance.Count < 6)
                        {
                            image = this.baseOfUri + "BtnHD.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHM6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnHMG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHMD8S.png";
                            }
                        }
                    }
                }
                // Push button 4
                if (instance.name == "4")
                {
                    // Button 4 with eight instances and an unlisted reference gives BtnBMD8S.
                    if (instance.isOccupiedLong && selectedPosition == "4")
                    {
                        if (listInstance.Count < 6)
                        {
                            image = this.baseOfUri + "BtnBD.png";
                        }
                        else if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBM6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnHMD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBMD8S.png";
                            }
                        }
                    }
                }

                // Push button 5
                if (instance.name == "5")
                {
                    // Button 5 with eight instances and a listed reference gives BtnBMG8SV.
                    if (instance.isOccupiedLong && selectedPosition == "5")
                    {
                        if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHG6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBMG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHMG8S.png";
                            }
                        }
                    }
                }
                // Push button 6
                if (instance.name == "6")
                {
                    // Button 6 with six instances gives BtnBG6S.
                    if (instance.isOccupiedLong && selectedPosition == "6")
                    {
                        if (listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnBG6S.png";
                        }
                        else if (listInstance.Count == 8)
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBMD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBMG8S.png";
                            }
                        }
                    }
                }
                // Push button 7
                if (instance.name == "7")
                {
                    // Buttons 7 and 8 use the reference only.
                    if (instance.isOccupiedLong && selectedPosition == "7")
                    {
                        if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                        {
                            image = this.baseOfUri + "BtnBG8SV.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnHG8S.png";
                        }
                    }
                }
                // Push button 8
                if (instance.name == "8")
                {
                    if (instance.isOccupiedLong && selectedPosition == "8")
                    {
                        if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                        {
                            image = this.baseOfUri + "BtnBD8SV.png";
                        }
                        else
                        {
                            image = this.baseOfUri + "BtnBG8S.png";
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Method to add specific image for action release
        /// </summary>
        /// <param name="reference">Periph reference</param>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoActionRelease(string reference, List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same mapping keyed on the release flag; used for release, end and goodbye events.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    UC.Tools.Configuration.UC_ListBoxLocationScenario uC_ListBoxLocationScenario = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

                    #region Switch
                    // button 1A
                    if (instance.name == "1A")
                    {
                        // Example: one instance with 1A selected gives Btn1.
                        if (instance.isOccupiedRelease && selectedPosition == "1A")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                        }
                    }
                    // button 1B
                    if (instance.name == "1B")
                    {
                        // 1B with three instances gives BtnD6S.
                        if (instance.isOccupiedRelease && selectedPosition == "1B")
                        {
                            if (listInstance.Count == 1)
                            {
                                image = this.baseOfUri + "Btn1.png";
                            }
                            else if (listInstance.Count == 2 && listInstance[0].name != "1A") // If BTN1A & B
                            {
                                image = this.baseOfUri + "BtnG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnD6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                        }
                    }
                    // button 2A
                    if (instance.name == "2A")
                    {
                        // 2A with five instances gives BtnHD.
                        if (instance.isOccupiedRelease && selectedPosition == "2A")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                        }
                    }
                    // button 2B
                    if (instance.name == "2B")
                    {
                        // 2B with two instances gives BtnD.
                        if (instance.isOccupiedRelease && selectedPosition == "2B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 2) // If BTN2A & B
                            {
                                image = this.baseOfUri + "BtnD.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnM6S.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                        }
                    }
                    // button 3A
                    if (instance.name == "3A")
                    {
                        // 3A gives BtnHG6S only with six instances.
                        if (instance.isOccupiedRelease && selectedPosition == "3A" && listInstance.Count == 6)
                        {
                            image = this.baseOfUri + "BtnHG6S.png";
                        }
                    }
                    // button 3B
                    if (instance.name == "3B")
                    {
                        // 3B with three instances gives BtnG6S; with four, nothing.
                        if (instance.isOccupiedRelease && selectedPosition == "3B")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 3) // If HOT
                            {
                                image = this.baseOfUri + "BtnG6S.png";
                            }
                        }
                    }

                    // Push button 1

                    if (instance.name == "1")
                    {
                        // Button 1 with five instances gives BtnHG.
                        if (instance.isOccupiedRelease && selectedPosition == "1")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 2
                    if (instance.name == "2")
                    {
                        // Button 2 with eight instances and a listed reference gives BtnHD8SV.
                        if (instance.isOccupiedRelease && selectedPosition == "2")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBG.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBD6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 3
                    if (instance.name == "3")
                    {
                        // Button 3 with four instances gives BtnHD.
                        if (instance.isOccupiedRelease && selectedPosition == "3")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnHD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMD8S.png";
                                }
                            }
                        }
                    }
                    // Push button 4
                    if (instance.name == "4")
                    {
                        // Button 4 with six instances gives BtnBM6S.
                        if (instance.isOccupiedRelease && selectedPosition == "4")
                        {
                            if (listInstance.Count < 6)
                            {
                                image = this.baseOfUri + "BtnBD.png";
                            }
                            else if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBM6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnHMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMD8S.png";
                                }
                            }
                        }
                    }

                    // Push button 5
                    if (instance.name == "5")
                    {
                        // Button 5 with eight instances and an unlisted reference gives BtnHMG8S.
                        if (instance.isOccupiedRelease && selectedPosition == "5")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnHG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMG8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnHMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 6
                    if (instance.name == "6")
                    {
                        // Button 6 with eight instances and a listed reference gives BtnBMD8SV.
                        if (instance.isOccupiedRelease && selectedPosition == "6")
                        {
                            if (listInstance.Count == 6)
                            {
                                image = this.baseOfUri + "BtnBG6S.png";
                            }
                            else if (listInstance.Count == 8)
                            {
                                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                                {
                                    image = this.baseOfUri + "BtnBMD8SV.png";
                                }
                                else
                                {
                                    image = this.baseOfUri + "BtnBMG8S.png";
                                }
                            }
                        }
                    }
                    // Push button 7
                    if (instance.name == "7")
                    {
                        // Buttons 7 and 8 use the reference only.
                        if (instance.isOccupiedRelease && selectedPosition == "7")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBG8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnHG8S.png";
                            }
                        }
                    }
                    // Push button 8
                    if (instance.name == "8")
                    {
                        if (instance.isOccupiedRelease && selectedPosition == "8")
                        {
                            if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                            {
                                image = this.baseOfUri + "BtnBD8SV.png";
                            }
                            else
                            {
                                image = this.baseOfUri + "BtnBG8S.png";
                            }
                        }
                    }
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for insert event
        /// </summary>
        /// <param name="listInstance">Periph Instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoInsertEvent(List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Gives Btn1.png only when instance 1A is occupied for a long press and 1A is
            // selected; every other case leaves the result empty.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    if (instance.name == "1A")
                    {
                        if (instance.isOccupiedLong && selectedPosition == "1A")
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for remove event
        /// </summary>
        /// <param name="listInstance">Périh Instance</param>
        /// <param name="selectedPosition">Position</param>
        /// <param name="image">Url of image</param>
        private void GetPositionForErgoRemoveEvent(List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Like the insert helper, but keyed on the release flag of 1A.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    if (instance.name == "1A")
                    {
                        if (instance.isOccupiedRelease && selectedPosition == "1A")
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for insert remove event
        /// </summary>
        /// <param name="listInstance">Periph instance</param>
        /// <param name="selectedPosition">Position</param>
        /// <param name="image">Url while event</param>
        private void GetPositionForErgoInsertRemoveEvent(List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Position 1 with 1A and 1B both occupied gives BtnG; position 2 with 2A and 2B both
            // occupied gives BtnD; position 1A with 1A occupied gives Btn1, whatever the layout
            // size.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    #region Switch

                    // button 1A
                    if (instance.name == "1A")
                    {
                        // Row 1 needs both halves occupied; the scan stops at the first occupied
                        // 1B.
                        if (instance.isOccupied && selectedPosition == "1")
                        {
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "1B")
                                {
                                    if (instanceTemp.isOccupied)
                                    {
                                        image = this.baseOfUri + "BtnG.png";
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // button 2A
                    if (instance.name == "2A")
                    {
                        // Row 2 needs both halves occupied; the scan stops at the first occupied
                        // 2B.
                        if (instance.isOccupied && selectedPosition == "2")
                        {
                            foreach (AProject.Instance instanceTemp in listInstance)
                            {
                                if (instanceTemp.name == "2B")
                                {
                                    if (instanceTemp.isOccupied)
                                    {
                                        image = this.baseOfUri + "BtnD.png";
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1A")
                    {
                        image = this.baseOfUri + "Btn1.png";
                    }
                    #endregion
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for start end event
        /// </summary>
        /// <param name="listInstance">Instance periph</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url image</param>
        private void GetPositionForErgoStartEndEvent(List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Same test as the insert helper: the long-press flag of 1A with 1A selected gives
            // Btn1.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    if (instance.name == "1A")
                    {
                        if (instance.isOccupiedLong && selectedPosition == "1A")
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to add specific image for min max level luminosity
        /// </summary>
        /// <param name="listInstance">Périph instance</param>
        /// <param name="selectedPosition">position</param>
        /// <param name="image">Url de image</param>
        private void GetPositionForErgoMinMaxLevelLuminosity(List<AProject.Instance> listInstance, string selectedPosition, out string image)
        {
            // Both min/max level ergonomics, luminosity and temperature, give Btn1.png when 1A is
            // selected and its first-toggle flag is set; otherwise the result stays empty.
            image = "";
            try
            {
                foreach (AProject.Instance instance in listInstance)
                {
                    if (instance.name == "1A")
                    {
                        // Switch to start min or max luminosity
                        if (instance.isOccupiedToggle1 && selectedPosition == "1A")
                        {
                            image = this.baseOfUri + "Btn1.png";
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion
    }
}
