using static Product_Configuration_Tool.AProject;
using Microsoft.VisualBasic;
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.UC.Tools;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingPeripheral.xaml
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        private void buildSettingForDimmerScs(UC_TabItemSettingPeripheral uc_setting, String nameHeader)
        {
            try
            {
                uc_setting.UC_PropertyDimmer = new UC_SettingPropertyDimmer();
                uc_setting.CA_Content.Content = uc_setting.UC_PropertyDimmer;
                uc_setting.UC_PropertyDimmer.Visibility = Visibility.Visible;

                // Every control name and radio-button GroupName gets the tab header appended so
                // that outputs shown in separate tabs do not share one radio group; without a
                // distinct GroupName, checking Enable on one output would clear the choice on
                // another.
                uc_setting.UC_PropertyDimmer.Name = "UC_PropertyDimmer" + nameHeader;
                uc_setting.UC_PropertyDimmer.RB_Disable.Name = "RB_Disable" + nameHeader;
                uc_setting.UC_PropertyDimmer.RB_Disable.GroupName = "GroupName" + nameHeader;
                uc_setting.UC_PropertyDimmer.RB_Enable.Name = "RB_Enable" + nameHeader;
                uc_setting.UC_PropertyDimmer.RB_Enable.GroupName = "GroupName" + nameHeader;

                // Index 5 of list holds the enable flag for this output; only the exact string "0"
                // selects Disable, and any other value, including an empty one, selects Enable.
                if (list[5].value == "0")
                    uc_setting.UC_PropertyDimmer.RB_Disable.IsChecked = true;
                else
                    uc_setting.UC_PropertyDimmer.RB_Enable.IsChecked = true;

                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.Name = "UC_SliderMinLevel" + nameHeader;
                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.Maximum = 100;//déclaration du maximum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.Minimum = 1;//déclaration du minimum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.Value = Convert.ToDouble(list[6].value);//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text = list[6].value + POURCENT;
                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.Value;

                uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.ValueChanged += delegate (object sender1, RoutedPropertyChangedEventArgs<double> ee)//si la valeur du slider change grâce à la souris
                {
                    //la valeur du slider est affichée sur le textbox qui est juste a coté du slider
                    (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                    uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENT;
                    //si la valeur du slider change, alors que la valeur du slider maximum est inférieur, nous remmettons la valeur du minimum sur la valeur du maximum pour éviter toutes erreurs
                    if (Convert.ToDouble(ee.NewValue.ToString().Replace(POURCENT, "")) > Convert.ToDouble(uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text.Replace(POURCENT, "")))
                    {
                        // This appends the suffix to text that already ends with it, so the box
                        // briefly reads e.g. "80%%"; the slider assignment below triggers the
                        // handler again, which rewrites the text with a single suffix.
                        uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text + POURCENT;
                        uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text.Replace(POURCENT, ""));
                    }
                };
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.Name = "UC_SliderMaxLevel" + nameHeader;
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.Maximum = 100;//déclaration du maximum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.Minimum = 1;//déclaration du minimum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.Value = Convert.ToDouble(list[7].value);//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text = list[7].value + POURCENT;
                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.Value.ToString() + POURCENT;

                uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.ValueChanged += delegate (object sender1, RoutedPropertyChangedEventArgs<double> ee)//si la valeur du slider change grâce à la souris
                {
                    //la valeur du slider est affichée sur le textbox qui est juste a coté du slider
                    (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                    uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENT;
                    //si la valeur du slider change, alors que la valeur du slider minimum est inférieur, nous remmettons la valeur du maximum sur la valeur du minimum pour éviter toutes erreurs
                    if (Convert.ToDouble(ee.NewValue.ToString().Replace("%", "")) < Convert.ToDouble(uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text.Replace("%", "")))
                    {
                        uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text + "%";
                        uc_setting.UC_PropertyDimmer.UC_SliderMaxLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_PropertyDimmer.UC_SliderMinLevel.TB_ValueSetting.Text.Replace("%", ""));
                    }
                };

                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.Name = "UC_SliderFadeRateOnOff" + nameHeader;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Maximum = 100;//déclaration du maximum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Minimum = 1;//déclaration du minimum possible dans le slider

                
                // The fade-rate value is stored with a one-character suffix, so the digits are
                // taken by length: 3 characters gives 2 digits (as in "15%"), 4 gives 3 digits
                // ("100%"), and any other length falls to the single-digit branch. A suffix longer
                // or shorter than one character, or a 5-character value, would be parsed wrongly
                // or throw inside the try.
                if (list[8].value.Count() == 3)//si la valeur de la propriété contient que 2 chiffres comme '15%', nous recupérons seulement les chiffre, sans le % grace à un subString
                {
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 2));//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 2) + POURCENTTOSECOND;
                }
                else if (list[8].value.Count() == 4)//si la valeur de la propiété contient que 3 chiffres comme '100%', nous recupérons seulement les chiffres, sans le % grâce à un subString
                {
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 3));//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 3) + POURCENTTOSECOND;
                }
                else//si la valeur de la propriété contient que 1 chiffre comme '7%', nous recupérons seulement le chiffre, sans le % grâce à un subString
                {
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 1));//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 1) + POURCENTTOSECOND;
                }
                
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.ToolTip = uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.Value;

                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.SL_Setting.ValueChanged += delegate (object sender1, RoutedPropertyChangedEventArgs<double> ee)//si la valeur du slider change grâce à la souris
                {
                    //la valeur du slider est affichée sur le textbox qui est juste a coté du slider
                    (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                };

                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.Name = "UC_SliderFadeRateDim" + nameHeader;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.Maximum = 100;//déclaration du maximum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.Minimum = 1;//déclaration du minimum possible dans le slider
                // The dim fade rate is stored ten times larger than shown: a stored "250" becomes
                // 25 on the slider and in the text box. The value written back must be multiplied
                // by 10 again, or the stored rate shrinks on every save.
                double value = Convert.ToDouble(list[9].value) / 10;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.Value = value;//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.TB_ValueSetting.Text = value.ToString() + POURCENTTOSECOND;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.ToolTip = uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.Value;

                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.SL_Setting.ValueChanged += delegate (object sender1, RoutedPropertyChangedEventArgs<double> ee)//si la valeur du slider change grâce à la souris
                {
                    //la valeur du slider est affichée sur le textbox qui est juste a coté du slider
                    (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateDim.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                };
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.Name = "UC_SliderFadeRateLevel" + nameHeader;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.Maximum = 100;//déclaration du maximum possible dans le slider
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.Minimum = 1;//déclaration du minimum possible dans le slider
                // Same tenfold scaling as the dim fade rate: a stored "80" is shown as 8.
                value = Convert.ToDouble(list[10].value) / 10;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.Value = value;//déclaration de la valeur du slider récupéré dans la base de données à l'ouverture de la fenêtre
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.TB_ValueSetting.Text = value.ToString() + POURCENTTOSECOND;
                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.Value;

                uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.SL_Setting.ValueChanged += delegate (object sender1, RoutedPropertyChangedEventArgs<double> ee)//si la valeur du slider change grâce à la souris
                {
                    //la valeur du slider est affichée sur le textbox qui est juste a coté du slider
                    (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                    uc_setting.UC_PropertyDimmer.UC_SliderFadeRateLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                };

                // Tag holds the code written to the database and Content holds the translated
                // label; the items must be added in Tag order because selection is restored by
                // index.
                comboBoxItem = new ComboBoxItem();
                comboBoxItem.Tag = 0;//le tag sera la valeur qui sera stocké dans la base de données
                comboBoxItem.Content = MainWindow.translatorManager.translatorManagerVariables.log;//le content sera la valeur qui sera affiché dans la combobox
                uc_setting.UC_PropertyDimmer.CB_LoadType.Items.Add(comboBoxItem);

                comboBoxItem = new ComboBoxItem();
                comboBoxItem.Tag = 1;//le tag sera la valeur qui sera stocké dans la base de données
                comboBoxItem.Content = MainWindow.translatorManager.translatorManagerVariables.linear;//le content sera la valeur qui sera affiché dans la combobox
                uc_setting.UC_PropertyDimmer.CB_LoadType.Items.Add(comboBoxItem);

                // The selected index is the stored value itself, so the combobox item order must
                // match the stored codes: 0 for log, 1 for linear.
                uc_setting.UC_PropertyDimmer.CB_LoadType.SelectedIndex = Convert.ToInt32(list[11].value);
                uc_setting.UC_PropertyDimmer.CB_LoadType.Name = "CB_LoadType" + nameHeader;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Méthode pour construire les propriétés d'un peripherique detector
        /// </summary>
        /// <param name="uc_setting"></param>
        private void buildSettingForDetector(UC_TabItemSettingPeripheral uc_setting)
        {
            try
            {
                uc_setting.UC_PropertyDetector = new UC_SettingPropertyDetector();
                uc_setting.CA_Content.Content = uc_setting.UC_PropertyDetector;
                // The apply label is hidden for detectors, and the negative top margin pulls the
                // panel up into the space it leaves.
                uc_setting.LA_Apply.Visibility = Visibility.Hidden;

                uc_setting.UC_PropertyDetector.Margin = new Thickness(0, -60, 0, 0);//on met un marge a notre contenu
                uc_setting.UC_PropertyDetector.Visibility = Visibility.Visible;
         
                int Hour, Minutes, Secondes;
                // The two detector delays are stored as a total number of seconds and split for
                // display; for example 3725 becomes 1 hour, 2 minutes and 5 seconds.
                Time.ConvertSecondToHourMinuteSecond(Convert.ToInt32(list[4].value), out Hour, out Minutes, out Secondes);
                uc_setting.UC_PropertyDetector.UC_TimeDelay.data.TheHour = Hour.ToString();
                uc_setting.UC_PropertyDetector.UC_TimeDelay.data.TheMinutes = Minutes.ToString();
                uc_setting.UC_PropertyDetector.UC_TimeDelay.data.TheSecondes = Secondes.ToString();

                Hour = 0;
                Minutes = 0;
                Secondes = 0;
                Time.ConvertSecondToHourMinuteSecond(Convert.ToInt32(list[5].value), out Hour, out Minutes, out Secondes);
                uc_setting.UC_PropertyDetector.UC_TimeBetween.data.TheHour = Hour.ToString();
                uc_setting.UC_PropertyDetector.UC_TimeBetween.data.TheMinutes = Minutes.ToString();
                uc_setting.UC_PropertyDetector.UC_TimeBetween.data.TheSecondes = Secondes.ToString();

                // Sensitivity items are added in Tag order 0 to 3 because SelectedIndex is set
                // straight from the stored value below; a stored value above 3 leaves the combobox
                // with an out-of-range index.
                uc_setting.UC_PropertyDetector.CB_Head1Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 0, Content = MainWindow.translatorManager.translatorManagerVariables.low });//on ajoute un élément dans la combobox avec comme tag 0 (qui sera enregistré dans la bdd) et comme content 'VAR_LOW' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head1Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 1, Content = MainWindow.translatorManager.translatorManagerVariables.medium });//on ajoute un élément dans la combobox avec comme tag 1 (qui sera enregistré dans la bdd) et comme content 'VAR_MEDIUM' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head1Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 2, Content = MainWindow.translatorManager.translatorManagerVariables.high });//on ajoute un élément dans la combobox avec comme tag 2 (qui sera enregistré dans la bdd) et comme content 'VAR_HIGH' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head1Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 3, Content = MainWindow.translatorManager.translatorManagerVariables.veryHigh });//on ajoute un élément dans la combobox avec comme tag 3 (qui sera enregistré dans la bdd) et comme content 'VAR_VERY_HIGH' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head1Sensitivity.SelectedIndex = Convert.ToInt32(list[6].value);//l'élément de la combobox affiché sera le tag récupéré dans la base de données

                uc_setting.UC_PropertyDetector.CB_Head2Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 0, Content = MainWindow.translatorManager.translatorManagerVariables.low });//on ajoute un élément dans la combobox avec comme tag 0 (qui sera enregistré dans la bdd) et comme content 'VAR_LOW' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head2Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 1, Content = MainWindow.translatorManager.translatorManagerVariables.medium });//on ajoute un élément dans la combobox avec comme tag 1 (qui sera enregistré dans la bdd) et comme content 'VAR_MEDIUM' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head2Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 2, Content = MainWindow.translatorManager.translatorManagerVariables.high });//on ajoute un élément dans la combobox avec comme tag 2 (qui sera enregistré dans la bdd) et comme content 'VAR_HIGH' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head2Sensitivity.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 3, Content = MainWindow.translatorManager.translatorManagerVariables.veryHigh });//on ajoute un élément dans la combobox avec comme tag 3 (qui sera enregistré dans la bdd) et comme content 'VAR_VERY_HIGH' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Head2Sensitivity.SelectedIndex = Convert.ToInt32(list[7].value);//l'élément de la combobox affiché sera le tag récupéré dans la base de données

                // Scheme codes 0 to 3 map to head 1, head 2, head 1 or head 2, and head 1 and head
                // 2; the stored value is used as the index, so order must be kept.
                uc_setting.UC_PropertyDetector.CB_Scheme.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 0, Content = MainWindow.translatorManager.translatorManagerVariables.head1 });//on ajoute un élément dans la combobox avec comme tag 0 (qui sera enregistré dans la bdd) et comme content 'VAR_HEAD1' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Scheme.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 1, Content = MainWindow.translatorManager.translatorManagerVariables.head2 });//on ajoute un élément dans la combobox avec comme tag 1 (qui sera enregistré dans la bdd) et comme content 'VAR_HEAD2' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Scheme.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 2, Content = MainWindow.translatorManager.translatorManagerVariables.head1OrHead2 });//on ajoute un élément dans la combobox avec comme tag 2 (qui sera enregistré dans la bdd) et comme content 'VAR_HEAD1_OR_HEAD2' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Scheme.Items.Add(comboBoxItem = new ComboBoxItem { Tag = 3, Content = MainWindow.translatorManager.translatorManagerVariables.head1AndHead2 });//on ajoute un élément dans la combobox avec comme tag 3 (qui sera enregistré dans la bdd) et comme content 'VAR_HEAD1_AND_HEAD2' qui sera affiché dans la combobox
                uc_setting.UC_PropertyDetector.CB_Scheme.SelectedIndex = Convert.ToInt32(list[8].value);//l'élément de la combobox affiché sera le tag récupéré dans la base de données

                //s'il y a un object dans peripheral
                //nous savons que le detector posséde un object de luminosité dans peripheral
                if (peripheral.listObjectObi.Count > 1)
                {
                    // A second object in listObjectObi is taken to be the luminosity object; with
                    // only one object the luminosity checkbox and levels keep their defaults.
                    uc_setting.UC_PropertyDetector.CK_Luminosity.IsChecked = true;//la checkbox sera checké
                    listLuminosity = peripheral.listObjectObi[1].listeProperties;//remplissons notre list de properties de l'object luminosity
                    Data data = new Data();
                    // In the luminosity property list, index 4 holds the maximum level and index 3
                    // the minimum.
                    data.LuminosityMaxLevel = listLuminosity[4].value;//on récupère la valeur du maximum dans la listLuminosity
                    data.LuminosityMinLevel = listLuminosity[3].value;//on récupère la valeur du minimum dans la listLuminosity

                    uc_setting.UC_PropertyDetector.DataContext = data;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        private void buildSettingForRelay(UC_TabItemSettingPeripheral uc_setting, String nameHeader)
        {

            try
            {
                uc_setting.UC_PropertyActuatorRc = new UC_SettingPropertyActuatorRc();
                uc_setting.CA_Content.Content = uc_setting.UC_PropertyActuatorRc;

                uc_setting.UC_PropertyActuatorRc.Name = "UC_PropertyActuatorRc" + nameHeader;
                uc_setting.UC_PropertyActuatorRc.RB_Disable.Name = "RB_Disable" + nameHeader;
                uc_setting.UC_PropertyActuatorRc.RB_Disable.GroupName = "GroupName" + nameHeader;
                uc_setting.UC_PropertyActuatorRc.RB_Enable.Name = "RB_Enable" + nameHeader;
                uc_setting.UC_PropertyActuatorRc.RB_Enable.GroupName = "GroupName" + nameHeader;

                // As for the dimmer, only the exact string "0" at index 5 selects Disable.
                if (list[5].value == "0")
                    uc_setting.UC_PropertyActuatorRc.RB_Disable.IsChecked = true;
                else
                    uc_setting.UC_PropertyActuatorRc.RB_Enable.IsChecked = true;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        private void buildSettingForActuatorScs(UC_TabItemSettingPeripheral uc_setting, String nameHeader)
        {
            try
            {
                uc_setting.UC_PropertyActuatorScs = new UC_SettingPropertyActuatorScs();
                uc_setting.CA_Content.Content = uc_setting.UC_PropertyActuatorScs;

                uc_setting.UC_PropertyActuatorScs.Name = "UC_PropertyActuatorScs" + nameHeader;
                uc_setting.UC_PropertyActuatorScs.RB_Disable.Name = "RB_Disable" + nameHeader;
                uc_setting.UC_PropertyActuatorScs.RB_Disable.GroupName = "GroupName" + nameHeader;
                uc_setting.UC_PropertyActuatorScs.RB_Enable.Name = "RB_Enable" + nameHeader;
                uc_setting.UC_PropertyActuatorScs.RB_Enable.GroupName = "GroupName" + nameHeader;

                if (list[5].value == "0")
                    uc_setting.UC_PropertyActuatorScs.RB_Disable.IsChecked = true;
                else
                    uc_setting.UC_PropertyActuatorScs.RB_Enable.IsChecked = true;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        public void CB_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox comboBox = sender as ComboBox;

                // Runs only when the combobox has both a visible text and a selection, so a
                // cleared selection during rebuilds does nothing.
                if (comboBox.Text != "" && comboBox.SelectedIndex != -1)//si la combobox cliqué n'est pas vide
                {
                    //changer le combobox radio dimmer en shutter en cas de mise a jour, car avant il y avait que le mode Log
                    //le mode service est comparé à la place du shutter car dans certaine partie du code c'est appelé Service à la place de Shutter (Application + base de données SQLite).
                    if (peripheral.media == MediaType.ROOMCONTROLLER || peripheral.reference == "F411/2 Shutter" || peripheral.reference == "003842 Shutter" || peripheral.reference == "003842" || peripheral.reference == "F411U2" || peripheral.reference == "003848" || peripheral.reference == "003844" || peripheral.reference == "F411/1N" || peripheral.reference == "F411U1" || peripheral.reference == "003847" || peripheral.reference == "003844 Shutter" || peripheral.reference == "F411/4 Shutter" || peripheral.reference == "F411/4" || peripheral.reference == "F411/2")
                    {
                        // For room controllers and the listed shutter-capable references, the user
                        // is warned that changing the type changes the settings. The settings
                        // window is disabled before the message opens so it cannot be edited while
                        // the warning is shown.
                        var wd_Message = new WD_Message();
                        wd_Message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                        wd_Message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype;
                        wd_Message.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        wd_Message.SetOnlyCloseProperty();
                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = false;
                        wd_Message.OpenWindow();
                    }
                    // The raw label is overwritten immediately by TranslateTypeLanguageToBdd,
                    // which turns the displayed, translated name into the name stored in the
                    // database; modeConfig is compared against ModeOfUse names only after that
                    // conversion.
                    modeConfig = comboBox.SelectedItem.ToString();//on récupère le mode sélectionné (Service = Shutter dans l'App Gestion RC et dans la base de données SQLite)
                    
                    MainWindow.translatorManager.TranslateTypeLanguageToBdd(comboBox.SelectedItem.ToString(), out modeConfig);
                    if (peripheral.media == MediaType.ROOMCONTROLLER)
                    {
                        //première partie est ne sert que pour la combobox propriétés et les outputs
                        tabItemSelect = (TabItem)TC_ListOutputs.SelectedItem;//on récupère la tabItem sélectionné
                        uc_setting = (UC_TabItemSettingPeripheral)tabItemSelect.Content;//on récupère la tabControl qui est à l'intérieur de la tabItemSelect qui contient les propriétés
                        uc_setting.Name = tabItemSelect.Header.ToString();//on donne un nom au tabControl avec le nom de la tabItemSelect
                        Output output = peripheral.listOutput.Find(o => o.number == tabItemSelect.Header.ToString());//on recupère l'output associé
                        // In Service mode the time delay is forced to 0 and the slat controls are
                        // hidden; other modes show them again and reset the delay to 60 seconds,
                        // so switching modes always discards a previously entered delay.
                        if(modeConfig == ModeOfUse.Service.ToString())
                        {
                            //si le mode est Service, il faut enlever les propriétés StepSlat / TimeDelay / PeriodSlat / car elle ne correspondent ni au Service, ni aux Scénario
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Value = 0;
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text = "0 s";
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.Visibility = Visibility.Hidden;//on cache
                            uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.Visibility = Visibility.Hidden;//on cache
                            uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.Visibility = Visibility.Hidden;//on cache
                            uc_setting.UC_PropertyShutterRC.LA_TimeDelay.Visibility = Visibility.Hidden;//on cache
                            uc_setting.UC_PropertyShutterRC.LA_StepSlat.Visibility = Visibility.Hidden;//on cache
                            uc_setting.UC_PropertyShutterRC.LA_PeriodSlat.Visibility = Visibility.Hidden;//on cache
                        } else
                        {
                            //si le mode est scénario ou room action, il faut les réafficher
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.LA_TimeDelay.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.LA_StepSlat.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.LA_PeriodSlat.Visibility = Visibility.Visible;//on montre
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Value = 60;
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text = "60 s";
                        }
                        tabItemSelect.Content = uc_setting;//on re-met la modification dans la tabItemSelect
                    }
                    //s'il s'agit d'un actuator ou d'un shutter
                    else if (peripheral.listObjectObi[0].objectName.Contains("ACTUATOR") || peripheral.listObjectObi[0].objectName.Contains("SHUTTER"))
                    {
                        //parcours de la list des objets
                        foreach (ObjectSCS objectSCS in peripheral.listObjectObi)
                            listPropertiesToDelete.AddRange(objectSCS.listeProperties);//remplissage de listPropertiesToDelete

                        tabItemSelect = (TabItem)TC_ListOutputs.SelectedItem;//on récupère la tabItem sélectionné
                        uc_setting = (UC_TabItemSettingPeripheral)tabItemSelect.Content;//on récupère la tabControl qui est à l'intérieur de la tabItemSelect qui contient les propriétés
                        uc_setting.Name = tabItemSelect.Header.ToString();//on donne un nom au tabControl avec le nom de la tabItemSelect
                        buildProperty(uc_setting, tabItemSelect);
                        tabItemSelect.Content = uc_setting;//on re-met la modification dans la tabItemSelect
                        int indexToSelected = 0;
                        //vérifie si l'output sélectionné est un pair pour pouvoir reconfigurer les proporiétés du TABITEMContent d'impaire à paire
                        if (IntegerTools.IsEven(Convert.ToInt32(tabItemSelect.Header.ToString().Replace("S", ""))))
                        {
                            indexToSelected = TC_ListOutputs.SelectedIndex + 1;
                            TC_ListOutputs.SelectedIndex = indexToSelected;
                            if (modeConfig == ModeOfUse.Shutter.ToString())
                                (TC_ListOutputs.SelectedItem as TabItem).IsEnabled = false;
                            else
                                (TC_ListOutputs.SelectedItem as TabItem).IsEnabled = true;
                            // Selecting the original tab again must come last so the user stays on
                            // the output they changed.
                            TC_ListOutputs.SelectedItem = tabItemSelect;
                        }
                        else
                        {
                            indexToSelected = TC_ListOutputs.SelectedIndex - 1;
                            TC_ListOutputs.SelectedIndex = indexToSelected;
                            if (modeConfig == ModeOfUse.Shutter.ToString())
                                (TC_ListOutputs.SelectedItem as TabItem).IsEnabled = false;
                            else
                                (TC_ListOutputs.SelectedItem as TabItem).IsEnabled = true;
                            uc_setting = (UC_TabItemSettingPeripheral)tabItemSelect.Content;
                            TC_ListOutputs.SelectedItem = tabItemSelect;
                        }
                    }
                }
            }
            catch (Exception a)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, a);
            }
        }

        public static void ActuToShutter2(Peripheral per, int i)
        {
            try
            {
                // The method "ActuToShutter" is found by name on this class at run time and called
                // with the same two arguments. If no such public method exists, mInfo is null and
                // the exception is logged by the catch.
                System.Type thisType = MethodInfo.GetCurrentMethod().DeclaringType;
                ConstructorInfo cInfo = thisType.GetConstructor(Type.EmptyTypes);
                MethodInfo mInfo = thisType.GetMethod("ActuToShutter");

                if (mInfo.IsStatic)
                {
                    mInfo.Invoke(null, new object[] { per, i });
                }
                else
                {
                    // For an instance method, the target passed is a new instance of this
                    // window, built with the parameterless constructor.
                    mInfo.Invoke(cInfo.Invoke(null), new object[] { per, i });
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
