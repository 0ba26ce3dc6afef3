using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Title bar of a window without its own border: dragging it moves the window, X closes it.
    /// </summary>
    public partial class UC_WD_BtnMoveableTitleBar : UserControl
    {
        public UC_WD_BtnMoveableTitleBar()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).DragMove();
        }

        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
