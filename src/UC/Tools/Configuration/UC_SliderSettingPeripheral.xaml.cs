using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    /// <summary>
    /// Logique d'interaction pour UC_SliderSettingPeripheral.xaml
    /// </summary>
    public partial class UC_SliderSettingPeripheral : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The host sets the slider's range and writes TB_ValueSetting itself.
        /// </summary>
        public UC_SliderSettingPeripheral()
        {
            InitializeComponent();
        }
    }
}
