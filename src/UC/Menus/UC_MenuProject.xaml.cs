/*
 * Hosts the project menu view: the constructor only loads the XAML-defined layout, and the class
 * adds no handlers, fields or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Product_Configuration_Tool.DataAccess;
using System.Data.SQLite;

namespace Product_Configuration_Tool.UC.Menus
{
    /// <summary>
    /// Logique d'interaction pour UC_MenuProject.xaml
    /// </summary>
    public partial class UC_MenuProject : UserControl
    {
        public UC_MenuProject()
        {
            InitializeComponent();
        }
    }
}
