/*
 * Shows a non-modal window that lists the visible room controller references from the product
 * database in CB_Reference. While it is open, the window holding the room controller list is
 * dimmed and the main window is disabled. OpenWindow sets Owner and applies both effects, and
 * CloseWindow undoes them, so the window has to be closed through CloseWindow. The KeyDown and
 * Closing handlers together cancel one close started by Alt+F4.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.DataAccess;
using static Product_Configuration_Tool.BacnetTool;
using System.Data.SqlClient;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_AddRoomController.xaml
    /// </summary>
    public partial class WD_AddRoomController : Window
    {
        /// <summary>
        /// Set by Window_KeyDown while Alt+F4 is held, and consumed by Window_Closing, which
        /// cancels that one close and clears the flag.
        /// </summary>
        private bool ALT_F4 = false;
        BrushConverter bc = new BrushConverter();

        public WD_AddRoomController()
        {
            InitializeComponent();
            LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.titleAddRc;
            LA_Cancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelFinish;
            TB_SelectRC.Text = MainWindow.translatorManager.translatorManagerTitle.titleAddRc;
            // Joins each reference to its types and keeps visible references whose type descriptor
            // is RoomController. GROUP BY keeps one row per reference id, and the rows are sorted
            // by reference_Ref, so the combo box shows each reference once in ascending order.
            SQLiteDataReader resultRefRoomController = MainWindow.bddProducts.Command("Select r.* From reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id Where r.reference_Visible=1 AND t.type_Descriptor IN ('RoomController') GROUP BY (r.reference_Id) ORDER BY r.reference_Ref ASC");
            // With no matching rows the combo box stays empty.
            if (resultRefRoomController.HasRows)
            {
                while (resultRefRoomController.Read())
                {
                    string nameReference = resultRefRoomController[("reference_Ref")].ToString();
                    
                    this.CB_Reference.Items.Add(nameReference);
                }
            }
        }

        /// <summary>
        /// METHODS
        /// </summary>
        public void OpenWindow()
        {
            try
            {
                // The dialog belongs to the window hosting the room controller list. Before
                // OpenWindow, Owner is null, so CloseWindow would throw, only log, and leave this
                // window open.
                this.Owner = Window.GetWindow(MainWindow.listRoomController);

                // background the window attach
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                // desactivate site
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);

                // Show is non-modal, so OpenWindow returns at once, and the main window stays
                // disabled until CloseWindow runs.
                this.Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        public void CloseWindow()
        {
            try
            {
                // background the window attach
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;

                // reactivate site
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                this.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.ALT_F4 == true)
            {
                // A close from Alt+F4 would skip CloseWindow and leave the owner dimmed and the
                // main window disabled, so it is cancelled. The flag is reset so a later close
                // through CloseWindow goes through.
                e.Cancel = true;
                this.ALT_F4 = false;
            }
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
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
