using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools
{
    /// <summary>
    /// Logique d'interaction pour UC_RadioBoxCommand.xaml
    /// </summary>
    public partial class UC_RadioBoxCommand : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The host sets RB_Command's group, content and Checked handler.
        /// </summary>
        public UC_RadioBoxCommand()
        {
            InitializeComponent();
        }
    }
}
