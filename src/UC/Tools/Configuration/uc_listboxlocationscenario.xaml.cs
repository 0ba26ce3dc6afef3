/*
 * WPF code-behind for a user control that only loads its XAML markup when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
	/// <summary>
	/// Logique d'interaction pour UC_ListBoxLocationScenario.xaml
	/// </summary>
	public partial class UC_ListBoxLocationScenario : UserControl
	{
		public UC_ListBoxLocationScenario()
		{
			// Builds the elements declared in the XAML; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
