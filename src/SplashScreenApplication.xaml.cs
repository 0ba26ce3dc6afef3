/*
 * Writes the running assembly's version into the splash screen's LA_version label, in full when
 * Integration.IsInteg is true and cut to three parts otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Logique d'interaction pour SplashScreenApplication.xaml
    /// </summary>
    public partial class SplashScreenApplication : Window
    {
        public SplashScreenApplication()
        {
            // Must run before LA_version is used, since it creates the label from the XAML.
            InitializeComponent();

            string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (Integration.IsInteg)
            {
                LA_version.Content = "V " + version;
            }
            else
            {
                string[] versTab = version.Split('.');
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("V ");
                sb.Append(versTab[0]);
                sb.Append(".");
                sb.Append(versTab[1]);
                sb.Append(".");
                sb.Append(versTab[2]);
                LA_version.Content = sb.ToString();
            }
        }
    }
}
