/*
 * Shows and edits the BACnet instance number kept in the shared system management settings. When
 * no number is stored, the constructor derives one from the id of the first peripheral and writes
 * it back to those settings. It then makes the bound data object the DataContext. A keystroke
 * filter keeps the field numeric.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.SystemConfiguration.Management
{
    /// <summary>
    /// Interaction logic for UC_BacnetManagement.xaml
    /// </summary>
    public partial class UC_BacnetManagement : UserControl
    {
        /// <summary>
        /// Binding source for the view. TheBacnetInstanceNumber holds the number as text, so an
        /// empty string shows a blank field instead of a zero.
        /// </summary>
        public Data data = new Data();


        public UC_BacnetManagement()
        {
            // Must run first, because the named label and validator fields are only created here.
            InitializeComponent();
            LA_BacnetInstanceNumber.Content = MainWindow.translatorManager.translatorManagerLabels.labelBacnetInstanceNumber;
            validationErrorBacnetInstanceNumber.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorBacnetInstanceNumber;

            // A stored value of zero counts as unset. Any other value is shown as it is, and
            // nothing is derived.
            if (MainWindow.listRoomController.systemManagement.bacnetInstance != 0)
            {
                data.TheBacnetInstanceNumber = MainWindow.listRoomController.systemManagement.bacnetInstance.ToString();
            }
            else
            {
                if(MainWindow.listRoomController.room.peripherals[0].id != null)
                {
                    // A number is derived only when the first peripheral's id is non-empty and
                    // differs from the fixed literal checked here.
                    if (MainWindow.listRoomController.room.peripherals[0].id.ToString() != "" && MainWindow.listRoomController.room.peripherals[0].id != "00:04:74:::" && MainWindow.listRoomController.systemManagement.bacnetInstance == 0)
                    {
                        //on initialise le numéro d'instance en fonction de la dernière partie du a MAC du changeover. l'id du changeover se trouve toujours à la position 0 dans la liste des peripheriques

                        int test = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[0].id.Substring(12).Replace(":", ""), 16);
                        // Worked example: for the id "AA:BB:CC:DD:EE:FF", Substring(12) gives
                        // "EE:FF", the colons are removed, and "EEFF" parsed as base 16 gives
                        // 61183.
                        data.TheBacnetInstanceNumber = test.ToString();
                        // Writing the number back makes later constructions take the stored
                        // branch. A result of 0 (last part "00:00") still counts as unset, so it
                        // is derived again next time.
                        MainWindow.listRoomController.systemManagement.bacnetInstance = Convert.ToInt32(data.TheBacnetInstanceNumber.ToString());

                    }
                    else
                    {
                        data.TheBacnetInstanceNumber = "";
                    }
                } else
                {
                    data.TheBacnetInstanceNumber = "";
                }
            }
            
            // Assigned after the value is chosen, so the bindings read the initial number when
            // they are first evaluated.
            this.DataContext = data;
        }

        /// <summary>
        /// Blocks a keystroke unless the last character of the incoming text passes Char.IsNumber,
        /// which also accepts non-ASCII numerals such as '²'. Setting Handled to true stops the
        /// text from reaching the box.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (!Char.IsNumber(e.Text, e.Text.Length - 1))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            catch (Exception ex)
            {

                // An empty e.Text makes the index -1, which throws. The exception is logged at low
                // priority, Handled is left untouched, and the text is not blocked.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
