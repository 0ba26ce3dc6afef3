using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Menus
{
    /// <summary>
    /// Logique d'interaction pour UC_MenuRoom.xaml
    /// </summary>
    public partial class UC_MenuRoom : UserControl
    {
        /// <summary>
        /// Only loads the XAML. MenuRoom.TheMenu fills the labels and wires the buttons.
        /// </summary>
        public UC_MenuRoom()
        {
            InitializeComponent();
        }
    }
}
