using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox
{
    /// <summary>
    /// Logique d'interaction pour UC_ItemsListCheckBoxScene.xaml
    /// </summary>
    public partial class UC_ItemsListCheckBoxScene : UserControl
    {
        /// <summary>
        /// Only loads the XAML. UC_Scene fills one output row: the combos stay collapsed until the
        /// advanced scene shows them.
        /// </summary>
        public UC_ItemsListCheckBoxScene()
        {
            InitializeComponent();
        }
    }
}
