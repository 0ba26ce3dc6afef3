using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools
{
    /// <summary>
    /// Logique d'interaction pour UC_StepRoom.xaml
    /// </summary>
    public partial class UC_StepRoom : UserControl
    {
        /// <summary>
        /// Only loads the XAML. UC_StepsForARoom fills the step and wires BT_StepRoom.
        /// </summary>
        public UC_StepRoom()
        {
            InitializeComponent();
        }
    }
}
