using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Product_Configuration_Tool.UC.PeripheralConfiguration.DigitaIOModule;
using Product_Configuration_Tool.DataAccess;
using AProject;
using Product_Configuration_Tool.UC.Element;
using Product_Configuration_Tool.UC.ObjectProperty;
using Interop.TRANSLATIONSERVERLib;
using Product_Configuration_Tool.UC.BACnetNetwork;
using Product_Configuration_Tool.UC.PeripheralConfiguration;
using System.Data.SQLite;

namespace Product_Configuration_Tool.UC.Menus
{
    /// <summary>
    /// Logique d'interaction pour UC_MenuProject.xaml
    /// </summary>
    public partial class UC_MenuProject : UserControl
    {
        /// <summary>
        /// Only loads the XAML. GD_TheContent starts empty and gets its content from outside this
        /// class.
        /// </summary>
        public UC_MenuProject()
        {
            InitializeComponent();
        }
    }
}
