using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyThermo.xaml
    /// </summary>
    public partial class UC_SettingPropertyThermo : UserControl
    {
        /// <summary>
        /// Only loads the XAML. WD_SettingThermostat fills both combos and wires them.
        /// </summary>
        public UC_SettingPropertyThermo()
        {
            InitializeComponent();
        }
    }
}
