/*
 * Tab header control whose constructor sets the close button's tooltip from the shared translator.
 */
using System.Windows;
using System.Windows.Controls;



namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Logique d'interaction pour UC_TabItem.xaml
    /// </summary>
    public partial class UC_TabItem : UserControl
    {
        public UC_TabItem()
        {
            InitializeComponent();
            BT_CloseTabItem.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.closeConfig;
        }
    }
}
