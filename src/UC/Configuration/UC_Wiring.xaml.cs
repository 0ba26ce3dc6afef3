/*
 * Shows the wiring step with translated menu and print labels, and returns to the room menu when
 * the menu button is clicked. The click sets the shared step to menu, shows the room controller's
 * menu control in its tab item and sets three creat flags to 1.
 */
using Product_Configuration_Tool.UC.Menus;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Configuration
{
    /// <summary>
    /// Logique d'interaction pour UC_Wiring.xaml
    /// </summary>
    public partial class UC_Wiring : UserControl
    {
        public UC_Wiring()
        {
            InitializeComponent();
            LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            LA_LibBtnPrint.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelPrint;

            BT_Menu.Click += BT_OK_Click;
        }

        private void BT_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MainWindow.curentStep = StepsInProject.menu;
                UC_MenuRoom userControlMenuRoom = MainWindow.listRoomController.menu.TheMenu();

                MainWindow.listRoomController.TI_Item.Content = userControlMenuRoom;
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                // Failures are logged at low priority and not rethrown, so any changes made before
                // the exception, such as the step, stay in place.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
    }
}
