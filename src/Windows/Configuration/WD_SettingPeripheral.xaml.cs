/*
 * Builds a settings window for one peripheral of the current room, with one tab per input or
 * output. LoadListParam takes the peripheral by index from the room controller's list. For inputs
 * it reads the reference's types from the products SQLite database; for outputs it walks the
 * peripheral's output list. Each tab's UC_TabItemSettingPeripheral is filled by buildProperty,
 * which picks an object from listObjectObi based on the tab header and media, fills the type combo
 * box and hands off to a builder for that object. Fields such as indexValue, data, name and
 * modeConfig carry state from one buildProperty call to the next, so tabs are built in order.
 * OpenWindow dims and disables the main window before showing this one; CloseWindow undoes that,
 * and errors are logged through App.managedError at low priority.
 */
using static Product_Configuration_Tool.AProject;
using ICSharpCode.SharpZipLib.Zip;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.UC.Tools.Settings;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Serialization;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.DataAccess;

namespace Product_Configuration_Tool.Windows.Configuration
{
  public partial class WD_SettingPeripheral : Window
  {
    #region variables
    /// <summary>
    /// Prefix of input tab names such as "Instance0"; BuildSettingUsedInScenario strips it to get
    /// the input index back, and buildProperty checks headers for it to recognise input tabs.
    /// </summary>
    private const string INSTANCE = "Instance";
    /// <summary>
    /// Input tabs get headers starting with "Scene ", so buildProperty's StartsWith(SCENE) test
    /// separates them from output tabs, whose headers are output numbers.
    /// </summary>
    private const string SCENE = "Scene";
    private const string NAMEWINDOWSETTINGPERIPHERAL = "WindowParma";
    /// <summary>
    /// Unit suffixes for displayed values: percent per second, percent, seconds and milliseconds.
    /// </summary>
    private const string POURCENTTOSECOND = " %/s";
    private const string POURCENT = " %";
    private const string SECOND = " s";
    private const string MILISECOND = " ms";

    /// <summary>
    /// Set by LoadListParam and read by buildProperty and every builder, so LoadListParam must run
    /// before any tab is built.
    /// </summary>
    private AProject.Peripheral peripheral;
    /// <summary>
    /// The tab content being built; FindTypeOfProduct fills this field's combo box rather than a
    /// parameter, so it must point at the tab in progress when that method is called.
    /// </summary>
    private UC_TabItemSettingPeripheral uc_setting;
    /// <summary>
    /// Empty string means no usage mode was chosen elsewhere; buildProperty then uses its default
    /// combo selection, otherwise it compares this value with ModeOfUse names.
    /// </summary>
    private string modeConfig = "";
    /// <summary>
    /// Its header is compared with each tab's header; on a match the output name is taken from the
    /// tab's text box instead of the stored output. A null header is replaced by "" before the
    /// comparison.
    /// </summary>
    private TabItem tabItemSelect = new TabItem();
    /// <summary>
    /// Running position in the room controller's shutter and relay object lists, shared across
    /// successive buildProperty calls; the header "C1" or a Dali tab resets it to 0.
    /// </summary>
    private int indexValue;
    private AProject.ObjectSCS objectTemp;
    /// <summary>
    /// Properties of the object chosen for the current tab, replaced on each buildProperty call.
    /// </summary>
    private List<Property> list;
    private List<Property> listLuminosity;
    /// <summary>
    /// Holds the output name for the tab being built and becomes that tab's DataContext; a new
    /// instance is created for each output tab.
    /// </summary>
    private Data data;
    private ComboBoxItem comboBoxItem;
    private List<Property> listTempProperties = new List<Property>();
    private WD_WindowWaiting windowWait;
    private string actuatorScsRecallEnable = "";
    private string shutterScsRecallEnable = "";
    private bool ALT_F4;
    /// <summary>
    /// Ends up holding the translated mode of use last selected in a combo box while a tab is
    /// built.
    /// </summary>
    private string modeConfigInitial;
    private int indexObjectShutter;
    /// <summary>
    /// The tab most recently created by LoadListParam.
    /// </summary>
    public TabItem tabItem;
    /// <summary>
    /// Converts the hex color strings used to dim and restore the owner window.
    /// </summary>
    private BrushConverter bc = new BrushConverter();
    // List of all porperties defined by the user to be deleted on database 
    private List<Property> listPropertiesToDelete = new List<Property>();
    // Type of Product
    private string nameType = "";
    // Name of Product
    string name = "";
    private int indexObjectRelay = 2;
    bool isBroadcastOld;
    #endregion

    #region public methods
    /// <summary>
    /// Constructor: set the labels of the buttons.
    /// </summary>
    public WD_SettingPeripheral()
    {
      // Generated controls must exist before the handlers and labels below refer to them.
      InitializeComponent();

      // Cancel only closes the window; the Update button runs BT_Save_Click.
      BT_Cancel.Click += new RoutedEventHandler(BT_Cancel_Click);
      BT_Update.Click += new RoutedEventHandler(BT_Save_Click);

      // language traduction
      LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
      LA_LibBtnUpdate.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave;
      this.listPropertiesToDelete.Clear();
    }

    /// <summary>
    /// Add transparency to the background window (make it dimmer), disable the main window to constraint de user to select this window and open this window.
    /// </summary>
    public void OpenWindow()
    {
      try
      {
        // The owner is the window that hosts the room controller list; CloseWindow relies on this
        // owner to restore it.
        this.Owner = Window.GetWindow(MainWindow.listRoomController);
        // A black background at 0.6 opacity dims the owner while this window is open.
        this.Owner.Background = (SolidColorBrush)bc.ConvertFrom("#000000");
        this.Owner.Opacity = 0.6;
        // Disables the main window by its handle so input goes only to this window until
        // CloseWindow re-enables it.
        MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);
        // Show is not modal, so this method returns as soon as the window appears.
        this.Show();
      }
      catch (Exception ex)
      {
        // Any failure is logged and swallowed, so the owner may stay dimmed or disabled if it
        // happens after those steps.
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }

    /// <summary>
    /// close this window, and go to previous window
    /// </summary>
    public void CloseWindow()
    {
      try
      {
        // Reverses OpenWindow: white background and full opacity. Without an owner the property
        // access throws, the error is logged and the window stays open.
        this.Owner.Background = (SolidColorBrush)bc.ConvertFrom("#FFFFFF");
        this.Owner.Opacity = 1;
        // The main window is re-enabled before this one closes so the user is never left without
        // an active window.
        MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, true);
        this.Close();
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }

    /// <summary>
    /// initialize all information about a parameter
    /// </summary>
    /// <param name="i"></param>
    public void LoadListParam(int i)
    {
      try
      {
        // i indexes the room's peripheral list; an index out of range throws, is logged at the
        // end, and no tab is built.
        peripheral = MainWindow.listRoomController.room.peripherals[i];

        if (peripheral.InputOrOutput == TypeInOut.In)
        {
          // Inputs listed in the type combo boxes and read for IsInScenario come from the first
          // peripheral of the room, not from the selected one.
          List<Instance> inputs = MainWindow.listRoomController.room.peripherals[0].listinput;

          string reference = "";
          // The reference is translated with TranslateMechanical before the database lookup, so
          // the query uses the translated text.
          MainWindow.translatorManager.TranslateMechanical(out reference, peripheral.reference);

          // Recherche dans la table type_has_reference. 
          // Cette table permet de lier les references avec les types.
          SQLiteDataReader reader = MainWindow.bddProducts.Command("Select t.type_Descriptor, t.type_Id From type_has_reference as thr LEFT JOIN reference as r ON r.reference_Id = thr.reference_Id LEFT JOIN type as t ON t.type_Id = thr.type_Id Where reference_Ref='" + (reference ?? "").Replace("'", "''") + "'");
          if (reader.HasRows)
          {
            // Every type row returned for the reference adds its own tabs, so a reference linked
            // to several types builds tabs for each of them.
            while (reader.Read())
            {
              // Cas special pour le shutter
              if (reader["type_Id"].ToString() == "7" || reader["type_Id"].ToString() == "8")
              {
                // Aux input objects of the first peripheral; the channel's polarity is read from
                // one of them below.
                var listObjectSCS = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll((o) =>
                {
                  return o.objectName == "OBJECT_AUX_INPUT";
                });

                // One tab per unit of the peripheral, channel j running from 0 to nbOfUnits - 1.
                for (int j = 0; j < this.peripheral.periphUnits.nbOfUnits; j++)
                {
                  tabItem = new TabItem();
                  // The header has a space between the label and the channel number, while the
                  // Name just below joins them.
                  tabItem.Header = MainWindow.translatorManager.translatorManagerTitle.nameTabChannel + " " + j.ToString();
                  tabItem.Name = MainWindow.translatorManager.translatorManagerTitle.nameTabChannel + j.ToString();
                  #region ajout tabitem dans le Tabcontrol
                  tabItem.Header.ToString();
                  uc_setting = new UC_TabItemSettingPeripheral();
                  uc_setting.UC_SettingPropertyMecanical = new UC_SettingPropertyMecanical();
                  uc_setting.CA_Content.Content = uc_setting.UC_SettingPropertyMecanical;
                  // Suffixing names and group names with j gives each channel its own radio button
                  // group, so checking Open on one tab does not clear another tab's choice.
                  uc_setting.UC_SettingPropertyMecanical.Name = "UC_SettingPropertyMecanical" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanical.RB_NormallyOpen.Name = "Open" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanical.RB_NormallyClose.Name = "Close" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanical.RB_NormallyOpen.GroupName = "GroupName" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanical.RB_NormallyClose.GroupName = "GroupName" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanical.LA_NormallyOpenClose.Name = "label" + j.ToString();

                  // Name and apply controls are hidden for these channels, and the type combo is
                  // moved up 35 units to fill the gap.
                  uc_setting.LA_Name.Visibility = Visibility.Hidden;
                  uc_setting.TB_Name.Visibility = Visibility.Hidden;
                  uc_setting.LA_Apply.Visibility = Visibility.Hidden;
                  uc_setting.LA_Type.Margin = new Thickness(0, -35, 0, 0);
                  uc_setting.CB_Type.Margin = new Thickness(0, -35, 0, 0);
                  // The database type_Id minus 7 gives the index, so ids 7 and 8 map to
                  // 0 and 1; the index found here is then used for the inputs.
                  int index = (int.Parse(reader["type_Id"].ToString())) - 7;
                  uc_setting.CB_Type.SelectedIndex = index;
                  uc_setting.CB_Type.Height = 28;
                  uc_setting.CB_Type.VerticalAlignment = VerticalAlignment.Top;

                  // The polarity UpdatePolarity saves on the controller's aux input at this channel's
                  // position; any value other than "0" shows normally closed.
                  if (listObjectSCS[Convert.ToInt32(this.peripheral.listPositionInRc[j].numInstance)].listeProperties.Find(o => o.name == "PROP_AUX_POLARITY").value == "0")
                  {
                    uc_setting.UC_SettingPropertyMecanical.RB_NormallyOpen.IsChecked = true;
                    uc_setting.UC_SettingPropertyMecanical.RB_NormallyClose.IsChecked = false;
                  }
                  else
                  {
                    uc_setting.UC_SettingPropertyMecanical.RB_NormallyClose.IsChecked = true;
                    uc_setting.UC_SettingPropertyMecanical.RB_NormallyOpen.IsChecked = false;
                  }

                  // A second panel holds the scenario yes/no choice; its group names carry an "Sc"
                  // suffix so they never join the polarity group of the same channel.
                  uc_setting.UC_SettingPropertyMecanicalScenario = new UC_SettingPropertyMecanicalScenario();
                  uc_setting.CA_ContentSc.Content = uc_setting.UC_SettingPropertyMecanicalScenario;
                  uc_setting.UC_SettingPropertyMecanicalScenario.Name = "UC_SettingPropertyMecanicalScenario" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyYes.Name = "Yes" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyNo.Name = "No" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyYes.GroupName = "GroupNameSc" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyNo.GroupName = "GroupNameSc" + j.ToString();
                  uc_setting.UC_SettingPropertyMecanicalScenario.LA_NormallyYesNo.Name = "labelYesNo" + j.ToString();

                  // The scenario flag is read from inputs[index], the combo index, not from
                  // channel j: for type_Id 8, index is 1, so every channel shows
                  // inputs[1].IsInScenario.
                  if (inputs[index].IsInScenario == true)
                  {
                    uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyYes.IsChecked = true;
                    uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyNo.IsChecked = false;
                  }
                  else
                  {
                    uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyNo.IsChecked = true;
                    uc_setting.UC_SettingPropertyMecanicalScenario.RB_NormallyYes.IsChecked = false;
                  }


                  // The combo box lists every input of the first peripheral in order; inputs
                  // already occupied get a gradient background so they stand out.
                  foreach (Instance instance in inputs)
                  {
                    ComboBoxItem cb = new ComboBoxItem();
                    cb.Content = instance.name;
                    if (instance.isOccupied)
                    {

                      LinearGradientBrush myBrush = new LinearGradientBrush();

                      myBrush.StartPoint = new System.Windows.Point(0.5, 0);
                      myBrush.EndPoint = new System.Windows.Point(0.5, 1);

                      Color colorOne = new Color();
                      colorOne.A = 255;
                      colorOne.B = 17;
                      colorOne.G = 33;
                      colorOne.R = 206;
                      GradientStop gs = new GradientStop();
                      gs.Color = colorOne;
                      gs.Offset = 1;
                      myBrush.GradientStops.Add(gs);

                      Color colorTow = new Color();
                      colorTow.A = 255;
                      colorTow.B = 0;
                      colorTow.G = 0;
                      colorTow.R = 255;
                      GradientStop gsTow = new GradientStop();
                      gsTow.Color = colorTow;
                      gsTow.Offset = 1;
                      myBrush.GradientStops.Add(gsTow);

                      cb.Background = myBrush;
                      uc_setting.CB_Type.Items.Add(cb);
                    }
                    else
                    {
                      uc_setting.CB_Type.Items.Add(cb);
                    }
                  }

                  ToolTip toolTip = new ToolTip();
                  toolTip.Content = "Flip switch to turn on.";
                  // The tab content is set before the tab is added, so the tab appears fully
                  // built.
                  tabItem.Content = uc_setting;
                  TC_ListOutputs.Items.Add(tabItem);
                  #endregion
                }
              }
              else if ((peripheral.type != PeripheralType.Sensor) || (peripheral.type == PeripheralType.Sensor && reader["type_Id"].ToString() != "15"))
              {
                // One tab per input of the selected peripheral, named in order.
                for (int j = 0; j < peripheral.listinput.Count; j++)
                {
                  #region ajout tabitem dans le Tabcontrol
                  string output = j.ToString();
                  if (j < peripheral.listinput.Count)
                  {
                    output = peripheral.listinput[j].name;
                  }
                  tabItem = new TabItem();
                  // The "Scene " header marks this as an input tab for buildProperty, and the Name
                  // "Instance" + j lets BuildSettingUsedInScenario recover j.
                  tabItem.Header = "Scene " + output;
                  tabItem.Name = INSTANCE + j.ToString();
                  uc_setting = new UC_TabItemSettingPeripheral();
                  // The tab's content keeps its input index j in Tag.
                  uc_setting.Tag = j;
                  uc_setting.LA_Name.Visibility = Visibility.Hidden;
                  uc_setting.TB_Name.Visibility = Visibility.Hidden;
                  uc_setting.LA_Type.Visibility = Visibility.Hidden;
                  uc_setting.CB_Type.Visibility = Visibility.Hidden;
                  // buildProperty runs before the content is attached and uses the header set
                  // above to choose the object.
                  buildProperty(uc_setting, tabItem);
                  tabItem.Content = uc_setting;
                  TC_ListOutputs.Items.Add(tabItem);
                  #endregion
                }
              }

            }
          }
        }
        else
        {
          // Outputs are read from the selected peripheral.
          Peripheral Temp = peripheral;

          if (Temp.listOutput.Count > 0)
          {
            int count = 0;
            foreach (Output Output in Temp.listOutput)
            {
              // Room controller outputs stop after the first 15; later outputs get no tab, because
              // count only grows in this branch.
              if (Temp.media == MediaType.ROOMCONTROLLER)
              {
                if (count < 15)
                {
                  // The output number becomes the header that buildProperty parses, for example
                  // "C3", "A1" or "Dali1".
                  string id = Output.number;
                  tabItem = new TabItem();
                  tabItem.Header = id;
                  uc_setting = new UC_TabItemSettingPeripheral();
                  buildProperty(uc_setting, tabItem);
                  tabItem.Content = uc_setting;
                  TC_ListOutputs.Items.Add(tabItem);
                  count++;
                }
              }
              else
              {
                tabItem = new TabItem();
                tabItem.Header = Output.number;
                // Other media also name the tab "Tab" plus the output number and give the content
                // the bare number as its Name.
                tabItem.Name = "Tab" + Output.number;
                uc_setting = new UC_TabItemSettingPeripheral();
                uc_setting.Name = Output.number;
                buildProperty(uc_setting, tabItem);
                tabItem.Content = uc_setting;
                TC_ListOutputs.Items.Add(tabItem);
              }

            }
          }
        }

      }
      catch (Exception ex)
      {
        // Errors are logged and swallowed; tabs added before the failure remain in the tab
        // control.
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }

    /// <summary>
    /// traduction de type de produit
    /// </summary>
    /// <param name="reference"></param>
    private void FindTypeOfProduct(string reference)
    {
      try
      {
        // Recupere toutes les types d'une reference.
        SQLiteDataReader reader = MainWindow.bddProducts.Command("Select t.type_Descriptor FROM reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id WHERE reference_Ref='" + (reference ?? "").Replace("'", "''") + "'");

        if (reader.HasRows)
        {
          while (reader.Read())
          {
            // The shared name field is reset before each translation and holds the last translated
            // type afterwards.
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(reader["type_Descriptor"].ToString(), out name);
            uc_setting.CB_Type.Items.Add(name);
          }
        }
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }

    private void BT_Cancel_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // Cancel only restores and closes the window; nothing is saved.
        this.CloseWindow();
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Build the UI depends on the UC_TabItemSettingPeripheral
    /// </summary>
    /// <param name="uc_setting">This parameter represent all UI information about the input or output</param>
    /// <param name="itemTab">the item selected by the user in the TabControl</param>
    private void buildProperty(UC_TabItemSettingPeripheral uc_setting, TabItem itemTab)
    {
      // Stays 0 unless a header is parsed, and it is used below on every path to check whether the
      // object is active.
      int indexSelect = 0;

      try
      {
        string nameObject = "";
        Output Output = default(Output);
        list = new List<Property>();
        // For the room controller, the header text decides the object kind: "A" or "B" means
        // shutter, "Dali" means dimmer, anything else means relay.
        if (peripheral.media == MediaType.ROOMCONTROLLER)
        {
          // CAS SHUTTER ET OUTPUT
          if (itemTab.Header.ToString().Contains("A") || itemTab.Header.ToString().Contains("B"))
          {
            // Recupéré la liste d'objets dont le nom est OBJECT_SPECIAL_SHUTTER.
            List<ObjectSCS> listObjectSCS = this.peripheral.listObjectObi.FindAll((o) =>
            {
              return o.objectName == "OBJECT_SPECIAL_SHUTTER";
            });

            if (itemTab.Header.ToString() == "C1")
            {
              indexValue = 0;
            }
            list = listObjectSCS[indexValue].listeProperties;
            nameObject = listObjectSCS[indexValue].objectName;
            indexValue++;
          }
          else if (itemTab.Header.ToString().Contains("Dali"))
          {
            // CAS OUTPUT DIMMER 
            // Variable initialisée à 0 pour ne pas lui faire des effets de bord.
            indexValue = 0;
            List<ObjectSCS> listObjectSCS = this.peripheral.listObjectObi.FindAll((o) =>
            {
              return o.objectName == "OBJECT_OUTPUT_DIMMER_DALI";
            });
            list = listObjectSCS[indexValue].listeProperties;
            nameObject = listObjectSCS[indexValue].objectName;
          }
          else
          {
            // The header minus its first character is parsed, so "C3" gives 3; a header whose
            // remaining text is not a number throws and the tab stays unbuilt.
            indexSelect = Convert.ToInt32(itemTab.Header.ToString().Substring(1));

            // CAS OUTPUT RELAY
            // Recupéré la liste d'objets dont le nom est OBJECT_RELAY.
            List<ObjectSCS> listObjectSCS = this.peripheral.listObjectObi.FindAll((o) =>
            {
              return o.objectName == "OBJECT_RELAY";
            });

            if (itemTab.Header.ToString() == "C1")
            {
              indexValue = 0;
            }

            list = listObjectSCS[indexValue].listeProperties;
            nameObject = listObjectSCS[indexValue].objectName;
            indexValue++;
          }
        }
        else
        {
          // on verifie si le nom de l'itemTab est INSTANCE car s'il s'agit d'un produit d'entrée.
          if (itemTab.Header.ToString().Contains(INSTANCE) || itemTab.Header.ToString().StartsWith(SCENE))
          {
            indexSelect = 0;
            list = peripheral.listObjectObi[indexSelect].listeProperties;
            nameObject = peripheral.listObjectObi[indexSelect].objectName;
          }
          else
          {
            // Output headers such as "S2" give index 2 into the peripheral's object list.
            indexSelect = Convert.ToInt32(itemTab.Header.ToString().Substring(1));

            // Protection pour ne pas avoir acces à un indice non voulu.
            if (peripheral.listObjectObi.Count > indexSelect)
            {
              list = peripheral.listObjectObi[indexSelect].listeProperties;

              // CAS SHUTTER SCS
              if (modeConfig == ModeOfUse.Shutter.ToString())
              {
                nameObject = "OBJECT_OUTPUT_SHUTTER_SCS";
              }
              // CAS ACTUATOR SCS
              else if (modeConfig == ModeOfUse.Actuator.ToString())
              {
                nameObject = "OBJECT_OUTPUT_ACTUATOR_SCS";
              }
              // CAS OUTPUT DIMMER SCS
              else
              {
                nameObject = peripheral.listObjectObi[indexSelect].objectName;
              }
            }
            else
            {
              nameObject = "OBJECT_OUTPUT_ACTUATOR_SCS";
            }
          }
        }
        
        // The tab is disabled when the object at indexSelect is inactive; for relay tabs this
        // indexes the whole object list, not the relay list.
        if (peripheral.listObjectObi[indexSelect].isActif == false)
        {
          // On bloque l'acces au tabItem.
          itemTab.IsEnabled = false;
        }

        // On ne s'occupe pas des choix dans les cbox pour les produits d'entrée.
        // Attention, c'est dans la fonction CB_Type_SelectionChanged qu'il faut changer des comportements.
        if (itemTab.Header.ToString().Contains(INSTANCE) == false && !itemTab.Header.ToString().StartsWith(SCENE))
        {
          data = new Data();
          // Retrieve the name of all output
          if (tabItemSelect.Header == null)
          {
            tabItemSelect.Header = "";
          }
          // The tab currently being edited keeps the name typed by the user instead of reloading
          // the stored one.
          if (tabItemSelect.Header.ToString() == itemTab.Header.ToString())
          {
            data.TheNameOutput = uc_setting.TB_Name.Text;
          }
          else if (peripheral.InputOrOutput == TypeInOut.Out || peripheral.InputOrOutput == TypeInOut.InOut)
          {
            // Retrieve the name of the output
            Output = peripheral.listOutput.Find(o => { return o.number == itemTab.Header.ToString(); });
            data.TheNameOutput = Output.name;
          }
          else
          {
            data.TheNameOutput = itemTab.Header.ToString();
          }

          if (peripheral.media != MediaType.ROOMCONTROLLER)
          {
            // Naming the combo after the header lets it be told apart from the combo boxes of
            // other tabs.
            uc_setting.CB_Type.Name = "Combo" + itemTab.Header.ToString();

            // References outside the fixed list get every type the database links to them.
            if (peripheral.reference != "003842 Shutter" && peripheral.reference != "F411/2 Shutter" &&
               peripheral.reference != "003842" && peripheral.reference != "F411U2" &&
               peripheral.reference != "003848" &&
               peripheral.reference != "003844" && peripheral.reference != "F411/1N" &&
               peripheral.reference != "F411U1" &&
               peripheral.reference != "003847" && peripheral.reference != "F411/4" &&
               peripheral.reference != "003844 Shutter" && peripheral.reference != "F411/4 Shutter" &&
               peripheral.reference != "F411/2")
            {
              if (uc_setting.CB_Type.Items.Count != 0)
              {
                uc_setting.CB_Type.Items.Clear();
              }
              FindTypeOfProduct(peripheral.reference);
            }

            // on cherche s'il s'agit d'un cas de shutter 
            if (peripheral.reference == "003842 Shutter" || peripheral.reference == "F411/2 Shutter" ||
               peripheral.reference == "003842" || peripheral.reference == "F411U2" ||
               peripheral.reference == "003848" ||
               peripheral.reference == "003844" || peripheral.reference == "F411/1N" ||
               peripheral.reference == "F411U1" ||
               peripheral.reference == "003847" || peripheral.reference == "F411/4" ||
               peripheral.reference == "003844 Shutter" || peripheral.reference == "F411/4 Shutter" ||
               peripheral.reference == "F411/2")
            {

              // on verifie si l'output est paire, auquel cas il s'agit d'un shutter
              if (IntegerTools.IsEven(Convert.ToInt32(itemTab.Header.ToString().Replace("S", ""))))
              {
                if (uc_setting.CB_Type.Items.Count != 0)
                {
                  uc_setting.CB_Type.Items.Clear();
                }
                FindTypeOfProduct(peripheral.reference);
              }
              else
              {
                name = "";
                MainWindow.translatorManager.TranslateTypeBddToLanguage(
                  ModeOfUse.Actuator.ToString(),
                  out name);
                uc_setting.CB_Type.Items.Add(name);
              }
            }
          }
          else if (itemTab.Header.ToString().Contains("A") || itemTab.Header.ToString().Contains("B"))
          {
            // Translate Type bdd in language
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              ModeOfUse.Shutter.ToString(),
              out name);
            uc_setting.CB_Type.Items.Add(name);
            modeConfigInitial = name;
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              ModeOfUse.Service.ToString(),
              out name);
            uc_setting.CB_Type.Items.Add(name);
            modeConfigInitial = name;
            // Translate Type bdd in language
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              Output.choiceOfModeOfUse,
              out name);
            uc_setting.CB_Type.SelectedItem = name;
            modeConfigInitial = name;
          }
          else if (itemTab.Header.ToString().Contains("Dali"))
          {
            // Translate Type bdd in language
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              ModeOfUse.Dimmer.ToString(),
              out name);
            uc_setting.CB_Type.Items.Add(name);
          }
          else
          {
            // Translate Type bdd in language
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              ModeOfUse.Actuator.ToString(),
              out name);
            uc_setting.CB_Type.Items.Add(name);
          }

          // cas normal : Le choix de configuration n'a pas été fait dans le controle cerise
          if (modeConfig == "")
          {
            // on vient de generer une liste de type d'utilisation valable pour un shutter scs : 0 = actor et 1 = shutter

            // le TabControl vient d'afficher l'object output qui est le shutter, donc on affiche en premier le choix de configuration shutter
            if (nameObject == "OBJECT_OUTPUT_SHUTTER_SCS")
            {
              uc_setting.CB_Type.SelectedIndex = 1;
            }
            else if (nameObject == "OBJECT_OUTPUT_DIMMER_SCS")
            {
              // Translate Type bdd in language
              name = "";
              MainWindow.translatorManager.TranslateTypeBddToLanguage(
                peripheral.listOutput[indexSelect].choiceOfModeOfUse,
                out name);
              uc_setting.CB_Type.SelectedItem = name;
              modeConfigInitial = name;
            }
            else if (uc_setting.CB_Type.SelectedItem == null)
            {
              uc_setting.CB_Type.SelectedIndex = 0;
            }
          }
          // Lorsque l'utilisateur est passé par le controle cerise pour changer la configuration on l'applique
          else if (tabItemSelect.Header.ToString() == itemTab.Header.ToString() && modeConfig != "")
          {
            // Translate Type bdd in language
            name = "";
            MainWindow.translatorManager.TranslateTypeBddToLanguage(
              modeConfig,
              out name);
            uc_setting.CB_Type.SelectedItem = name;
            modeConfigInitial = name;
          }

          // attention il ne faut desactiver l'evenement que pour la combobox du wd_setting
          uc_setting.CB_Type.SelectionChanged -= CB_Type_SelectionChanged;
          uc_setting.CB_Type.SelectionChanged += CB_Type_SelectionChanged;
        }

        // The object name picks the builder for the tab's settings; an object name not listed here
        // leaves the tab with only the common controls.
        switch (nameObject)
        {
          case "OBJECT_RELAY":
          {
            this.buildSettingForRelay(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_OUTPUT_ACTUATOR_SCS":
          {
            this.buildSettingForActuatorScs(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_INPUT_DETECTION_SCS":
          {
            this.buildSettingForDetector(uc_setting);
            // Detectors add the scenario panel in the secondary host only when the products
            // database marks the reference as having enable/disable ergonomics.
            ProductErgonomicEnableDisable productErgonomic = new ProductErgonomicEnableDisable(MainWindow.bddProducts);
            if (productErgonomic.HasEnableDisableErgonomic(this.peripheral.reference))
            {
              // The tab's Name, for example "Instance2", is passed so the scenario panel reads
              // input 2.
              this.BuildSettingUsedInScenario(uc_setting, itemTab.Name.ToString(), this.peripheral, false);
            }
            break;
          }
          case "OBJECT_OUTPUT_DIMMER_SCS":
          {
            this.buildSettingForDimmerScs(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_KEYCARD_SCS":
          {
            this.buildSettingForKeycardScs(uc_setting);
            break;
          }
          case "OBJECT_SPECIAL_SHUTTER":
          {
            this.buildSettingForShutterRC(uc_setting, itemTab.Header.ToString(), Output);
            break;
          }
          case "OBJECT_OUTPUT_SHUTTER_SCS":
          {
            this.buildSettingForShutterScs(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_OUTPUT_DIMMER_DALI":
          {
            this.buildSettingForDimmerDali(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_INPUT_LUMINOSITY_SCS":
          {
            this.buildSettingForLuminosity(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_INPUT_TEMP_PROBE_SCS":
          {
            this.buildSettingForPhobe(uc_setting, itemTab.Header.ToString());
            break;
          }
          case "OBJECT_INPUT_CENTRALIZATION_SCS":
          {
            // Centralization inputs show the scenario choice in the main content area.
            this.BuildSettingUsedInScenario(uc_setting, itemTab.Name.ToString(), this.peripheral);
            break;
          }
        }

        // Indicator peripherals outside the room controller show the backlight slider, loaded from
        // the parameter stored at index 10; a value that does not parse as a number throws and the
        // DataContext below is not set.
        if (this.peripheral.media != MediaType.ROOMCONTROLLER && this.peripheral.type.IsIndicator())
        {
          uc_setting.IndicatorBacklightIntensityParameter.Visibility = Visibility.Visible;
          uc_setting.LabelBackLightIntensity.Content = MainWindow.translatorManager.translatorManagerLabels.ledIntensityLevel;
          ParameterSetting param = DataAccessTool.GetParameter4ItemIdAndIndex(peripheral.peripheralId, 10);
          uc_setting.SliderBackLightIntensity.Value = Double.Parse(param.parameterValue);
        }

        // Binding uses the Data built for this tab, which holds the output name.
        uc_setting.DataContext = data;
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }

    private void BuildSettingUsedInScenario(UC_TabItemSettingPeripheral uc_setting, string nameHeader, AProject.Peripheral peripheral, bool mainPanel = true)
    {
      try
      {
        // The index comes from the tab name with INSTANCE removed: "Instance2" gives 2; a name
        // that does not parse, such as "Tab3", leaves the index at 0.
        int.TryParse(nameHeader.Replace(INSTANCE, ""), out var index);
        // A new panel is created on each call, replacing any panel built earlier for this tab.
        uc_setting.UC_SettingPropertySCSUsedInScenario = new UC_SettingPropertySCSUsedInScenario();
        // mainPanel chooses the host: the main content area by default, or the secondary area when
        // a detector already fills the main one.
        if (mainPanel)
        {
          uc_setting.CA_Content.Content = uc_setting.UC_SettingPropertySCSUsedInScenario;
        }
        else
        {
          uc_setting.CA_ContentSc.Content = uc_setting.UC_SettingPropertySCSUsedInScenario;
        }

        // Command peripherals hide the name and type panels so only the scenario choice is shown.
        if (peripheral.type == PeripheralType.Command)
        {
          // On masque les panels 
          uc_setting.PanelName.Visibility = Visibility.Collapsed;
          uc_setting.PanelType.Visibility = Visibility.Collapsed;
        }

        // The index suffix keeps each tab's yes/no buttons in their own group, like the radio
        // buttons built in LoadListParam.
        uc_setting.UC_SettingPropertySCSUsedInScenario.Name =
          "UC_SettingPropertySCSUsedInScenario" + index;
        uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyYes.Name =
          "Yes" + index;
        uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyNo.Name =
          "No" + index;
        uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyYes.GroupName =
          "GroupNameSc" + index;
        uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyNo.GroupName =
          "GroupNameSc" + index;
        uc_setting.UC_SettingPropertySCSUsedInScenario.LA_NormallyYesNo.Name =
          "labelYesNo" + index;

        // The index must fall inside the peripheral's input list; otherwise the access throws, the
        // error is logged and both buttons keep their default state.
        if (peripheral.listinput[index].IsInScenario == true)
        {
          uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyYes.IsChecked = true;
          uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyNo.IsChecked = false;
        }
        else
        {
          uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyNo.IsChecked = true;
          uc_setting.UC_SettingPropertySCSUsedInScenario.RB_NormallyYes.IsChecked = false;
        }
      }
      catch (Exception ex)
      {
        App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
      }
    }
    #endregion
  }
}
