/*
 * Shows a small window that previews where a scenario's command sits on a device, by choosing one
 * location image for IM_Command. The choice uses the scenario's reference, peripheral, ergonomics
 * name and selected position. buildingPosition first builds the list of instances to scan: the
 * single instance of a room-level object for the special negative references, otherwise the
 * peripheral's own input list. It then compares the ergonomics name with translator names to pick
 * one GetPositionForErgo* method, which scans the instances and overwrites IM_Command.Source
 * whenever a name, an occupancy flag and the selected position match. OpenWindow dims the owner
 * and disables the process main window until CloseWindow restores them, and Alt+F4 is intercepted
 * so that the shortcut alone does not close the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Properties;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.Windows.Configuration
{
	/// <summary>
	/// Logique d'interaction pour WD_VisualizationScenario.xaml
	/// </summary>
	public partial class WD_VisualizationScenario : Window
	{
		#region Properties

		/// <summary>
		/// Shared by every image change in this class: each call passes a path under Btn/Location
		/// together with the current IM_Command.Source to ReturnBuildingImages, and stores what it
		/// returns back into IM_Command.Source. That is why every assignment reads the source it is
		/// about to replace.
		/// </summary>
		private Images images = new Images();
		/// <summary>
		/// Value forwarded unchanged by BT_Update_Click to UpdateScenarioClick of the scenarios
		/// view. Nothing in this class sets it, so it keeps its default of 0 unless the code that
		/// creates the window assigns it before the Update button is pressed.
		/// </summary>
		public int IndexScenario { get; set; }
		/// <summary>
		/// Set by Window_KeyDown when Alt and F4 are down together and cleared by Window_Closing.
		/// While it is true, Window_Closing cancels exactly one close request, so a close started
		/// from CloseWindow only goes through when no Alt+F4 press is pending.
		/// </summary>
		private bool ALT_F4 = false;
		
		#endregion

		#region Attributes

		#region private Attributes

		/// <summary>
		/// One converter shared by OpenWindow and CloseWindow to turn their hex colour strings into
		/// brushes. ConvertFrom returns object, hence the cast to Brush at each use.
		/// </summary>
		private readonly System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();

		#endregion

		#endregion

		#region Constructeurs

		/// <summary>
		/// Only sets the captions of the static labels from MainWindow's translator. IM_Command is
		/// left untouched here; its image changes only when buildingPosition runs, and
		/// IndexScenario keeps its default.
		/// </summary>
		public WD_VisualizationScenario()
		{
			// Must run before the caption assignments because it creates LA_Title, LA_NameScene,
			// LA_Command, LA_Ergonomic and LA_Name. Before it those fields are null and the
			// assignments would throw.
			this.InitializeComponent();
			LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleScenario;
			LA_NameScene.Content = MainWindow.translatorManager.translatorManagerTitle.labelScene;
			LA_Command.Content = MainWindow.translatorManager.translatorManagerTitle.labelCommand;
			LA_Ergonomic.Content = MainWindow.translatorManager.translatorManagerTitle.labelErgonomic;
			LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.labelName;
		}

		#endregion
		
		#region Methods

		#region public Methods

		/// <summary>
		/// Open the window and format the "parent" window
		/// </summary>
		public void OpenWindow()
		{
			try
			{
                // The owner is whichever window hosts MainWindow.listRoomController.
                // Window.GetWindow returns null when that control is not inside a window, and then
                // the next statement throws. The catch logs the exception and this window is never
                // shown.
                Owner = Window.GetWindow(MainWindow.listRoomController);
                // A black background at 0.6 opacity dims the owner while the preview is up.
                // CloseWindow later sets a white background and full opacity, so the two methods
                // have to change together if either look changes.
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#000000");
				Owner.Opacity = 0.6;
				// Input to the process's main window handle is disabled through MouseUtilities.
				// Show is non-modal and returns at once instead of blocking like ShowDialog, so
				// the main window stays disabled only until CloseWindow re-enables the same
				// handle.
				MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
				Show();
			}
			catch (Exception ex)
			{
				// A failure at any step is logged at low priority and swallowed. Steps that
				// already ran, such as the dimmed owner or the disabled main window, are not
				// undone here.
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Close the window and format the "parent" window
		/// </summary>
		public void CloseWindow()
		{
			try
			{
                // Undoes OpenWindow in order: the owner's look, then the main window handle, then
                // closing this window. Owner is used without a null check, so this expects
                // OpenWindow to have set it. Without an owner the first statement throws, the
                // catch logs it, and Close is never reached.
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFFFF");
				Owner.Opacity = 1;
				MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
				// Close raises Window_Closing. That handler lets the close proceed and activates
				// the owner unless ALT_F4 is still set from an Alt+F4 press.
				Close();
            }
			catch (Exception ex)
            {
                // Logged at low priority. The window may stay open if the exception occurred
                // before Close.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
		}

		/// <summary>
		/// Close the window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void BT_Close_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Delegates entirely to CloseWindow, which catches its own exceptions, so this
				// handler's catch only sees failures outside that method.
				CloseWindow();
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Update a scenario and close the window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void BT_Update_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The window is closed and the owner and main window restored before the update is
				// requested. Because CloseWindow logs its own failures and returns normally, the
				// update call still runs even if closing failed.
				CloseWindow();
				// Reaches the scenarios view through
				// MainWindow.listRoomController.menu.stepsForARoom and passes this click's sender
				// and event args, IndexScenario and the literal true. A null link anywhere on that
				// path throws into the catch below, after this window has already been closed.
				MainWindow.listRoomController.menu.stepsForARoom.scenarios.UpdateScenarioClick(sender, e, IndexScenario, true);
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Put the correct image in accordance with the reference, the peripheral name and the ergonomics of the scenario
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="namePeriph"></param>
		/// <param name="ergonomie"></param>
		/// <param name="selectedPosition"></param>
		public void buildingPosition(int reference, string namePeriph, string ergonomie, string selectedPosition)
		{
			// Looks up the peripheral whose info equals namePeriph; List.Find gives null when
			// nothing matches. For the special negative references this is the input the handlers
			// receive. The lookup runs before the try, so a null room or peripheral list throws
			// out of buildingPosition to the caller instead of being logged.
			Peripheral input = MainWindow.listRoomController.room.peripherals.Find(p => p.info == namePeriph);
			try
			{
				// A null or empty ergonomics name skips everything and leaves IM_Command as it
				// was. Otherwise, once listInstance is built, the name is compared with translator
				// names group by group, and the first group that contains it picks the handler.
				// When no group matches, a scheduler (-2) falls back to the on/off one-button
				// handler, an external scenario (-4) falls back to the external-scenario handler,
				// and any other case sets no image.
				if (ergonomie != "" && ergonomie != null)
				{
					// For the special references this ends up holding exactly one instance, so
					// handlers that test Count see 1. For any other reference, including other
					// negative values, it is replaced by the peripheral's own listinput list
					// itself rather than a copy; the handlers only read it.
					List<Instance> listInstance = new List<Instance>();
					if (reference == -1 ||// Virtual keycard
						reference == -2 || // Schedule
						reference == -3 || // PMS
						reference == -4) // External Scenario
					{
						// Each special reference contributes the single instance of one room-level
						// object: the virtual keycard, a scheduler, the PMS object or the external
						// scenario. In handlers that test it, a one-instance list typically leads
						// to the single-position image Btn1.png.
						if (reference == -1)
							listInstance.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);
						else if (reference == -2)
						{
							// The scheduler is chosen by its sceneName matching the ergonomics
							// string, not by namePeriph. With no match, FindIndex returns -1 and
							// the indexer throws ArgumentOutOfRangeException, which the catch
							// logs, so no image is set.
							int index = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
							listInstance.Add(MainWindow.listRoomController.room.schedulers[index].instance);
						}
						else if (reference == -3)
							listInstance.Add(MainWindow.listRoomController.room.pms.instance);
						else if (reference == -4)
							listInstance.Add(MainWindow.listRoomController.room.externalScenario.instance);
					}
					else
					{
						// Repeats the peripheral lookup, now inside the try. If no peripheral
						// matches, input is null and reading listinput throws
						// NullReferenceException, which the catch logs instead of letting it
						// escape.
						input = MainWindow.listRoomController.room.peripherals.Find(p => p.info == namePeriph);
						listInstance = input.listinput;
						namePeriph = input.reference;
					}
					//OnOff 
					if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Event.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.doorEvent.name)
						GetPositionForErgoOnOffOneBtn(input, listInstance, selectedPosition);
					//OnOffDim
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff2Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStop.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop2Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop2Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop2Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop2Btn.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimStop.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStopSlat.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatStop.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortConfort2.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Eco.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEco.name)
						GetPositionForErgoOnOffTwoBtn(input, listInstance, selectedPosition);
					//Action Short Push
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name)
						GetPositionForErgoActionShortPush(input, listInstance, selectedPosition);
					//Action Long Push
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name)
						GetPositionForErgoActionLongPush(input, listInstance, selectedPosition);
					//Action Release
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name)
						GetPositionForErgoActionRelease(input, listInstance, selectedPosition);
					//Action insert After Time
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name)
						GetPositionForErgoInsertEvent(listInstance, selectedPosition);
					//Action remove After Time
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name)
						GetPositionForErgoRemoveEvent(listInstance, selectedPosition);
					//Action insert/remove
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name)
						GetPositionForErgoInsertRemoveEvent(listInstance, selectedPosition);
					//Action Start/End | Action Start/act | Action act/End
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
						GetPositionForErgoStartEndEvent(listInstance, selectedPosition);
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name)
						GetPositionForErgoMinMaxLevelLuminosity(listInstance, selectedPosition);
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name)
						GetPositionForErgoActionToggle1(input, listInstance, selectedPosition);
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name
						|| ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name)
						GetPositionForErgoActionToggle2(input, listInstance, selectedPosition);
					else if (reference == -2) //scheduler
						GetPositionForErgoOnOffOneBtn(input, listInstance, selectedPosition);
					else if (reference == -4) // External Scenario
						GetPositionForErgoExternalScenario(input, listInstance, ergonomie, selectedPosition);
				}
			}
			catch (Exception ex)
			{
				// Covers building listInstance and the name comparisons themselves. The handlers
				// catch their own exceptions, so failures inside them never reach this catch.
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		#endregion

		#region private Methods

		/// <summary>
		/// Get the position of the buttons for External Scenario
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="ergonomie"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoExternalScenario(Peripheral input, List<Instance> listInstance, string ergonomie, string selectedPosition)
		{
			try
			{
				// Only an instance named 1A, with selectedPosition 1A, can change the image. The
				// five branches pair the short, long, release, toggle 1 and toggle 2 flags with
				// the room's scenarioName1 to scenarioName5 in that order, and all of them show
				// Btn1.png.
				foreach (Instance instance in listInstance)
				{
					// Example: ergonomie equal to scenarioName3 with 1A flagged isOccupiedRelease
					// sets Btn1.png. If scenarioName3 differs from the other names and only
					// isOccupiedShort is set, no branch matches, because each flag is checked only
					// against its own name, and the image stays as it was.
					if (instance.name == "1A" && instance.isOccupiedShort && selectedPosition == "1A"
						&& ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName1)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1A" && instance.isOccupiedLong && selectedPosition == "1A"
						&& ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName2)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1A" && instance.isOccupiedRelease && selectedPosition == "1A"
						&& ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName3)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1A" && instance.isOccupiedToggle1 && selectedPosition == "1A"
						&& ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName4)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1A" && instance.isOccupiedToggle2 && selectedPosition == "1A"
						&& ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName5)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
				}
			}
			catch (Exception ex)
			{
				// Logs at low priority; any image already set by an earlier iteration stays.
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Toggle 2
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoActionToggle2(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Scans every instance without stopping. A match needs the instance name,
				// isOccupiedToggle2 and the selected position, and each matching block overwrites
				// IM_Command.Source. If several instances match, the one later in the list
				// decides. Within a block, the image is then chosen by listInstance.Count and, for
				// numbered positions, by the kind of peripheral.
				foreach (var instance in listInstance)
				{
					// Example: with three instances the chain misses the 1, 6 and 2 tests and
					// falls back to BtnHG.png. Four or five instances end on the same image.
					if (instance.name == "1A" && instance.isOccupiedToggle2 && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
					}
					// Order matters here. A list of two starting with 1A fails the first-name
					// test, also fails the three- and six-count tests, and lands on BtnBG.png. A
					// three-instance list shows BtnD6S.png only when 1B is first; otherwise it
					// also ends on BtnBG.png.
					if (instance.name == "1B" && instance.isOccupiedToggle2 && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 3 && listInstance[0].name == "1B")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					// Example: a four-instance list misses the 6 and 2 tests and shows BtnHD.png.
					if (instance.name == "2A" && instance.isOccupiedToggle2 && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// Unlike 2A, three instances get their own image, BtnM6S.png, while one, four
					// or five instances fall through to BtnBD.png.
					if (instance.name == "2B" && instance.isOccupiedToggle2 && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					// Only six-instance lists give 3A an image; with any other count a matching 3A
					// leaves the source unchanged.
					if (instance.name == "3A" && instance.isOccupiedToggle2 && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					// 3B has images only for six and three instances. In a two- or four-instance
					// list a matching 3B sets nothing.
					if (instance.name == "3B" && instance.isOccupiedToggle2 && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// Numbered positions compare selectedPosition with what
					// CommonHelpers.MapFlexTouch2StdDevice returns for this input and name, not
					// with the raw name. The block body reads input.reference and passes input to
					// helpers, so input must be a found peripheral once it is entered.
					// Bedside-panel kinds are tested first: standard with five instances, custom
					// with four to six. A single-scene plate comes next, then plain counts.
					if (instance.name == "1" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						// Example: four instances on a peripheral that IsAFlexBedsidePanelCust
						// rejects reach the four-count branch, and the image name is whatever
						// MapImagesStdDevice2FlexCust4Touch returns for BtnHG, plus .png. Three
						// instances show BtnHG.png. Seven instances match no branch and leave the
						// source unchanged.
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							// With eight instances the image set depends on input.reference. The
							// three fixed reference strings select the image whose name ends in
							// 8SV, and every other reference selects the 8S image.
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					// Same order of tests as position 1, but there is no single-scene branch. A
					// one-instance list therefore reaches the under-six branch and shows
					// BtnBG.png.
					if (instance.name == "2" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					// Example: five instances on a standard bedside panel show BtnFlexBSP5x3.png.
					// Five instances on a peripheral that neither bedside helper accepts fall
					// through to BtnHD.png.
					if (instance.name == "3" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					// Six instances on a custom bedside panel show BtnFlexBSP6x4.png. Six
					// instances on any other peripheral use the name MapImagesStdDevice2Flex6Touch
					// returns for BtnBM6S.
					if (instance.name == "4" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					// Position 5 has no four-count or under-six fallback. Five instances that
					// neither bedside helper accepts, or any count other than 5, 6 or 8, leave the
					// image as it was.
					if (instance.name == "5" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					// Only counts 6 and 8 can give position 6 an image.
					if (instance.name == "6" && instance.isOccupiedToggle2 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// Positions 7 and 8 compare selectedPosition with the literal name and do not
					// test Count. Only the reference test picks between the 8SV and 8S images.
					if (instance.name == "7" && instance.isOccupiedToggle2 && selectedPosition == "7")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupiedToggle2 && selectedPosition == "8")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				// An exception from a helper call or from a null input stops the scan at that
				// instance and is logged. Any image set earlier in the scan stays.
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Toggle 1
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoActionToggle1(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Same structure as the toggle 2 method but gated on isOccupiedToggle1.
				// buildingPosition sends actionToggle1, minLuminosityLevel, minTemperatureLevel
				// and checkIn here.
				foreach (Instance instance in listInstance)
				{
					// Example: six instances with 1A toggle-1 occupied and selected skip the Count
					// 1 test and stop at BtnHD6S.png.
					if (instance.name == "1A" && instance.isOccupiedToggle1 && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
					}
					// Here six is tested before three, and the three-count test has no first-name
					// condition. A three-instance list therefore shows BtnD6S.png whatever
					// instance comes first, whereas the toggle 2 method also requires 1B to be
					// first.
					if (instance.name == "1B" && instance.isOccupiedToggle1 && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					// Two instances show BtnD.png, the same image 2B uses in a two-instance list.
					if (instance.name == "2A" && instance.isOccupiedToggle1 && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// A one-instance list misses the 6, 2 and 3 tests and shows BtnBD.png.
					if (instance.name == "2B" && instance.isOccupiedToggle1 && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					// A matching 3A in a three-instance list sets nothing, while a matching 3B in
					// the same list shows BtnG6S.png.
					if (instance.name == "3A" && instance.isOccupiedToggle1 && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					if (instance.name == "3B" && instance.isOccupiedToggle1 && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// Example: a one-instance peripheral that IsAFlexTouchPlateSingleScene accepts
					// shows Btn1.png. One that it rejects falls to the under-six branch and shows
					// BtnHG.png.
					if (instance.name == "1" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					// A four-instance custom bedside panel shows BtnFlexBSP4x2.png before the
					// generic four-count branch is reached. The mapped name from
					// MapImagesStdDevice2FlexCust4Touch is used only for other four-instance
					// peripherals.
					if (instance.name == "2" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					// Counts of 7 or more than 8 match no branch here, so the image is left as it
					// was.
					if (instance.name == "3" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					// Five instances on either a standard or a custom bedside panel end at
					// BtnFlexBSP5x4.png, the standard one through the first branch.
					if (instance.name == "4" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					// Five instances on a standard or custom bedside panel both give
					// BtnFlexBSP5x5.png; other five-instance peripherals get nothing.
					if (instance.name == "5" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					// Six instances on a peripheral that is not a custom bedside panel use the
					// name MapImagesStdDevice2Flex6Touch returns for BtnBG6S.
					if (instance.name == "6" && instance.isOccupiedToggle1 && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// Matched on the literal names 7 and 8 with no count test, the same as in the
					// toggle 2 method.
					if (instance.name == "7" && instance.isOccupiedToggle1 && selectedPosition == "7")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupiedToggle1 && selectedPosition == "8")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for On/Off One button
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoOnOffOneBtn(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Gated on plain isOccupied. buildingPosition sends the one-button on/off group
				// and unmatched scheduler ergonomics here. Unlike the toggle, push and release
				// methods, numbered positions are compared with selectedPosition directly, without
				// MapFlexTouch2StdDevice. The six-count images are fixed names, and there is
				// neither a single-scene branch nor a mapped four-count branch.
				foreach (Instance instance in listInstance)
				{
					UC_ListBoxLocationScenario ucListBoxLocationScenario = new UC_ListBoxLocationScenario();
					// Example: a scheduler's list holds its single instance, so if that instance
					// is 1A, occupied and selected, Count 1 gives Btn1.png.
					if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
					}
					// Six is tested before three, so a three-instance list shows BtnD6S.png
					// whatever comes first. A two-instance list starting with 1A shows BtnBG.png.
					if (instance.name == "1B" && instance.isOccupied && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					// A matching 2A in a list of one, three, four or five instances falls to
					// BtnHD.png.
					if (instance.name == "2A" && instance.isOccupied && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// 2B has its own image for three instances, BtnM6S.png; one, four or five
					// instances show BtnBD.png.
					if (instance.name == "2B" && instance.isOccupied && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					// 3A and 3B give images only for six instances, and 3B also for three.
					if (instance.name == "3A" && instance.isOccupied && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					if (instance.name == "3B" && instance.isOccupied && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// Example: four instances on a peripheral that is not a custom bedside panel
					// fall to the under-six branch and show BtnHG.png, since this method has no
					// mapped four-count branch. Six instances on such a peripheral show
					// BtnHD6S.png.
					if (instance.name == "1" && instance.isOccupied && selectedPosition == "1")
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					// Standard bedside panels are singled out only at five instances. With six
					// they fall through to BtnBD6S.png like any non-custom peripheral.
					if (instance.name == "2" && instance.isOccupied && selectedPosition == "2")
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					// A five-instance custom bedside panel shows BtnFlexBSP5x3.png, the same image
					// as a five-instance standard one.
					if (instance.name == "3" && instance.isOccupied && selectedPosition == "3")
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					// For positions 1 to 4 in this method, counts of 7 or more than 8 leave the
					// image unchanged.
					if (instance.name == "4" && instance.isOccupied && selectedPosition == "4")
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					// Position 5 gets no image with fewer than five instances, nor with five on a
					// peripheral that neither bedside helper accepts.
					if (instance.name == "5" && instance.isOccupied && selectedPosition == "5")
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					// Only six or eight instances give position 6 an image.
					if (instance.name == "6" && instance.isOccupied && selectedPosition == "6")
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// As in the other methods, 7 and 8 look only at the reference, never at Count.
					if (instance.name == "7" && instance.isOccupied && selectedPosition == "7")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupied && selectedPosition == "8")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for On/Off Two button
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoOnOffTwoBtn(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Two-button ergonomics show one image for a pair of positions. When the selected
				// instance and its partner are both occupied, the pair's image is set; the pairs
				// are 1A/1B, 2A/2B, 3A/3B, 1/2, 3/4, 5/6, 7/8 and 2/4. selectedPosition usually
				// names the pair, such as 1, 2 or 3, though some two-instance cases test 1A, 2A or
				// 2B. Each break leaves only the inner search, so the outer scan goes on and later
				// matches can still overwrite the image.
				foreach (Instance instance in listInstance)
				{
					UC_ListBoxLocationScenario ucListBoxLocationScenario = new UC_ListBoxLocationScenario();
					// Example: six instances with 1A and 1B both occupied and selectedPosition 1
					// give BtnD6S.png, while any other count gives BtnG.png. If 1B is not
					// occupied, the inner search finds nothing and this block sets no image.
					if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "1B" && instanceBis.isOccupied)
							{
								if (listInstance.Count == 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
									break;
								}
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
								break;
							}
						}
					}
					// With a single instance there is no 1B to pair with, and this branch shows
					// Btn1.png. The else is tested only when that first condition fails. For
					// example, a two-instance list starting with 1A, with 1A occupied and selected
					// as 1A, shows BtnG.png.
					if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1" && listInstance.Count == 1)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1A" && listInstance.Count == 2 && listInstance[0].name == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);

					// These 1B tests ignore selectedPosition. An occupied 1B sets Btn1.png in a
					// one-instance list and BtnG.png in a two-instance list that does not start
					// with 1A, whichever position was selected.
					if (instance.name == "1B" && instance.isOccupied && listInstance.Count == 1)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
					else if (instance.name == "1B" && instance.isOccupied && listInstance.Count == 2 && listInstance[0].name != "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);

					// The 2A/2B pair selected as 2 shows BtnM6S.png for six instances and BtnD.png
					// otherwise. The else is tested only when the pair condition fails, so 2A
					// occupied and selected as 2A in a two-instance list also shows BtnD.png.
					if (instance.name == "2A" && instance.isOccupied && selectedPosition == "2")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "2B" && instanceBis.isOccupied)
							{
								if (listInstance.Count == 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
									break;
								}
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
								break;
							}
						}
					}
					else if (instance.name == "2A" && instance.isOccupied && selectedPosition == "2A" && listInstance.Count == 2)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
					if (instance.name == "2B" && instance.isOccupied && listInstance.Count == 2 && selectedPosition == "2B")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
					// The 3A/3B pair has an image only for six instances; with any other count the
					// inner search ends without a match and nothing is set.
					if (instance.name == "3A" && instance.isOccupied && selectedPosition == "3")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "3B" && instanceBis.isOccupied && listInstance.Count == 6)
							{
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
								break;
							}
						}
					}
					// Selecting 2 with instances 2 and 4 both occupied shows Btn2Push.png, the
					// only use of that image in this class.
					if (instance.name == "2" && instance.isOccupied && selectedPosition == "2")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "4" && instanceBis.isOccupied)
							{
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn2Push.png", IM_Command.Source);
								break;
							}
						}
					}
					// Example: eight instances, a reference outside the three listed, 1 and 2
					// occupied and selectedPosition 1 give BtnD8S.png. With seven instances none
					// of the count tests match, no break runs, and the inner search simply
					// continues.
					if (instance.name == "1" && instance.isOccupied && selectedPosition == "1")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "2" && instanceBis.isOccupied)
							{
								if (listInstance.Count < 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
									break;
								}
								if (listInstance.Count == 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
									break;
								}
								if (listInstance.Count == 8)
								{
									if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
									{
										IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnH8SV.png", IM_Command.Source);
										break;
									}
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD8S.png", IM_Command.Source);
									break;
								}
							}
						}
					}
					// Pair 3/4 uses the same count tests as pair 1/2 with its own images. For
					// example, five instances with 3 and 4 occupied and 3 selected show BtnD.png.
					if (instance.name == "3" && instance.isOccupied && selectedPosition == "3")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "4" && instanceBis.isOccupied)
							{
								if (listInstance.Count < 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
									break;
								}
								if (listInstance.Count == 6)
								{
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
									break;
								}
								if (listInstance.Count == 8)
								{
									if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
									{
										IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnMH8SV.png", IM_Command.Source);
										break;
									}
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnMD8S.png", IM_Command.Source);
									break;
								}
							}
						}
					}
					// Pair 5/6 has images only for six and eight instances. There is no break, so
					// the inner search keeps going after a match; this only matters if the list
					// holds more than one instance named 6.
					if (instance.name == "5" && instance.isOccupied && selectedPosition == "5")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "6" && instanceBis.isOccupied)
							{
								if (listInstance.Count == 6)
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
								else if (listInstance.Count == 8)
								{
									if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
										IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnMB8SV.png", IM_Command.Source);
									else
										IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnMG8S.png", IM_Command.Source);
								}
							}
						}
					}
					// Pair 7/8 tests only the reference, not Count, and likewise has no break.
					if (instance.name == "7" && instance.isOccupied && selectedPosition == "7")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "8" && instanceBis.isOccupied)
							{
								if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnB8SV.png", IM_Command.Source);
								else
									IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG8S.png", IM_Command.Source);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Short Push
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoActionShortPush(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Gated on isOccupiedShort, with the same layout rules as the toggle methods. Two
				// details differ: at position 1 the bedside-panel helpers receive the whole
				// peripheral instead of input.reference, and positions 7 and 8 are also compared
				// through MapFlexTouch2StdDevice.
				foreach (Instance instance in listInstance)
				{
					// Example: a two-instance list with 1A short-push occupied and selected shows
					// BtnG.png.
					if (instance.name == "1A" && instance.isOccupiedShort && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
					}
					// Three instances with 1B selected show BtnD6S.png whatever comes first in the
					// list.
					if (instance.name == "1B" && instance.isOccupiedShort && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					// Three, four or five instances fall through to BtnHD.png.
					if (instance.name == "2A" && instance.isOccupiedShort && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// Two instances give BtnD.png, the same image 2A uses in that list.
					if (instance.name == "2B" && instance.isOccupiedShort && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					if (instance.name == "3A" && instance.isOccupiedShort && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					// A matching 3B in a two-instance list sets nothing.
					if (instance.name == "3B" && instance.isOccupiedShort && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// The bedside-panel and single-scene helpers here are passed input, while the
					// other numbered positions of this method pass input.reference to the bedside
					// helpers.
					if (instance.name == "1" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					// Example: six instances on a custom bedside panel, with selectedPosition
					// equal to the mapped name of 2, show BtnFlexBSP6x2.png.
					if (instance.name == "2" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					// A four-instance peripheral that IsAFlexBedsidePanelCust rejects reaches the
					// four-count branch, whose image name comes from
					// MapImagesStdDevice2FlexCust4Touch for BtnHD.
					if (instance.name == "3" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					// With three instances a matching 4 shows BtnBD.png.
					if (instance.name == "4" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					// Positions 5 and 6 need five, six or eight instances to produce an image.
					if (instance.name == "5" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "6" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// In this method positions 7 and 8 also go through MapFlexTouch2StdDevice.
					// selectedPosition must therefore equal that helper's result for 7 or 8, not
					// the literal name.
					if (instance.name == "7" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "7"))
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "8"))
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Long Push
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoActionLongPush(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Gated on isOccupiedLong for the long-push group of ergonomics names. Apart from
				// that flag, the branches and images are the same as in the toggle 1 method.
				foreach (Instance instance in listInstance)
				{
					UC_ListBoxLocationScenario ucListBoxLocationScenario = new UC_ListBoxLocationScenario();
					// Example: a one-instance list with 1A long-push occupied and selected shows
					// Btn1.png.
					if (instance.name == "1A" && instance.isOccupiedLong && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);

					}
					// A two-instance list that starts with 1B shows BtnG.png for 1B; one that
					// starts with 1A shows BtnBG.png.
					if (instance.name == "1B" && instance.isOccupiedLong && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					if (instance.name == "2A" && instance.isOccupiedLong && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// With eight instances 2B misses the 6, 2 and 3 tests and shows BtnBD.png.
					if (instance.name == "2B" && instance.isOccupiedLong && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					if (instance.name == "3A" && instance.isOccupiedLong && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					if (instance.name == "3B" && instance.isOccupiedLong && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// With eight instances the reference test chooses BtnHG8SV.png for the three
					// listed references and BtnHD8S.png for any other.
					if (instance.name == "1" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					// A one-instance list shows BtnBG.png here, since position 2 has no
					// single-scene branch.
					if (instance.name == "2" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "3" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					// Six instances on a peripheral that is not a custom bedside panel use the
					// name MapImagesStdDevice2Flex6Touch returns for BtnBM6S.
					if (instance.name == "4" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					// Position 5 on a four-instance peripheral sets nothing.
					if (instance.name == "5" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "6" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// Compared with the literal 7 and 8, not through MapFlexTouch2StdDevice as in
					// the short-push method.
					if (instance.name == "7" && instance.isOccupiedLong && selectedPosition == "7")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupiedLong && selectedPosition == "8")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Release
		/// </summary>
		/// <param name="input"></param>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoActionRelease(Peripheral input, List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Gated on isOccupiedRelease for the release group (actionRelease, actionEndEvent,
				// goodbyeEvent). The branches and images are the same as in the long-push method.
				foreach (Instance instance in listInstance)
				{
					UC_ListBoxLocationScenario ucListBoxLocationScenario = new UC_ListBoxLocationScenario();
					// Example: three instances with 1A release occupied and selected fall back to
					// BtnHG.png.
					if (instance.name == "1A" && instance.isOccupiedRelease && selectedPosition == "1A")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);

					}
					if (instance.name == "1B" && instance.isOccupiedRelease && selectedPosition == "1B")
					{
						if (listInstance.Count == 1)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 2 && listInstance[0].name != "1A")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
					}
					if (instance.name == "2A" && instance.isOccupiedRelease && selectedPosition == "2A")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
					}
					// Three instances give BtnM6S.png; one, four or five give BtnBD.png.
					if (instance.name == "2B" && instance.isOccupiedRelease && selectedPosition == "2B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBM6S.png", IM_Command.Source);
						else if (listInstance.Count == 2)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnM6S.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
					}
					if (instance.name == "3A" && instance.isOccupiedRelease && selectedPosition == "3A" && listInstance.Count == 6)
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG6S.png", IM_Command.Source);
					if (instance.name == "3B" && instance.isOccupiedRelease && selectedPosition == "3B")
					{
						if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG6S.png", IM_Command.Source);
						else if (listInstance.Count == 3)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG6S.png", IM_Command.Source);
					}
					// Example: five instances on a standard bedside panel, with release occupied
					// on 1 and the mapped name of 1 selected, show BtnFlexBSP5x1.png.
					if (instance.name == "1" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x1.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x1.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x1.png", IM_Command.Source);
						else if (listInstance.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "2" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x2.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x2.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x2.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8S.png", IM_Command.Source);
						}
					}
					// Four instances on a custom bedside panel show BtnFlexBSP4x3.png before the
					// generic four-count branch is reached.
					if (instance.name == "3" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x3.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x3.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x3.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "4" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP4x4.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x4.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x4.png", IM_Command.Source);
						else if (listInstance.Count == 4)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD") + ".png", IM_Command.Source);
						else if (listInstance.Count < 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "5" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP5x5.png", IM_Command.Source);
						else if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x5.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHMG8S.png", IM_Command.Source);
						}
					}
					if (instance.name == "6" && instance.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						if (listInstance.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input.reference))
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnFlexBSP6x6.png", IM_Command.Source);
						else if (listInstance.Count == 6)
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/" + CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S") + ".png", IM_Command.Source);
						else if (listInstance.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMD8SV.png", IM_Command.Source);
							else
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBMG8S.png", IM_Command.Source);
						}
					}
					// Images for 7 and 8 depend only on the reference test.
					if (instance.name == "7" && instance.isOccupiedRelease && selectedPosition == "7")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnHG8S.png", IM_Command.Source);
					}
					if (instance.name == "8" && instance.isOccupiedRelease && selectedPosition == "8")
					{
						if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBD8SV.png", IM_Command.Source);
						else
							IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnBG8S.png", IM_Command.Source);
					}
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Insert After Time
		/// </summary>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoInsertEvent(List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Only 1A with long-push occupancy and selectedPosition 1A sets an image,
				// Btn1.png. Any other state leaves the source as it was.
				foreach (Instance instance in listInstance)
				{
					if (instance.name == "1A" && instance.isOccupiedLong && selectedPosition == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
                }
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Remove After Time
		/// </summary>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoRemoveEvent(List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				foreach (Instance instance in listInstance)
				{
					// Remove-after-time reads the release flag, while insert-after-time reads the
					// long-push flag. Both show only Btn1.png, and only for 1A.
					if (instance.name == "1A" && instance.isOccupiedRelease && selectedPosition == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
				}
			}

			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Insert/Remove
		/// </summary>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoInsertRemoveEvent(List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				// Pairs 1A/1B and 2A/2B selected as 1 or 2 show BtnG.png and BtnD.png without any
				// count test. As elsewhere, break ends only the inner search.
				foreach (Instance instance in listInstance)
				{
					// Example: with 1A and 1B both occupied and selectedPosition 1, BtnG.png is
					// set; with 1B unoccupied nothing is set for 1.
					if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "1B" && instanceBis.isOccupied)
							{
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnG.png", IM_Command.Source);
								break;
							}
						}
					}
					if (instance.name == "2A" && instance.isOccupied && selectedPosition == "2")
					{
						foreach (Instance instanceBis in listInstance)
						{
							if (instanceBis.name == "2B" && instanceBis.isOccupied)
							{
								IM_Command.Source = images.ReturnBuildingImages("Btn/Location/BtnD.png", IM_Command.Source);
								break;
							}
						}
					}
					// 1A selected on its own, rather than as pair 1, shows Btn1.png.
					if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
				}
			}
			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action Start/End | Action Start/act | Action act/End
		/// </summary>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoStartEndEvent(List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				foreach (Instance instance in listInstance)
				{
					// Uses the long-push flag, the same one insert-after-time reads; only an
					// occupied, selected 1A gives Btn1.png.
					if (instance.name == "1A" && instance.isOccupiedLong && selectedPosition == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
				}
			}

			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Get the position of the buttons for Action min luminosity/max luminosity | min temperature/max temperature
		/// </summary>
		/// <param name="listInstance"></param>
		/// <param name="selectedPosition"></param>
		void GetPositionForErgoMinMaxLevelLuminosity(List<Instance> listInstance, string selectedPosition)
		{
			try
			{
				foreach (Instance instance in listInstance)
				{
					// Both the min/max luminosity and the min/max temperature ergonomics land here
					// and read only the toggle 1 flag of 1A.
					if (instance.name == "1A" && instance.isOccupiedToggle1 && selectedPosition == "1A")
						IM_Command.Source = images.ReturnBuildingImages("Btn/Location/Btn1.png", IM_Command.Source);
				}
			}

			catch (Exception ex)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
			}
		}

		/// <summary>
		/// Don't close the window with the ALT F4 key
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Window_Closing(object sender, CancelEventArgs e)
		{
			// While ALT_F4 is set, this close is cancelled and the flag is cleared, so one close
			// is blocked for each Alt+F4 press detected by Window_KeyDown. Any close after that
			// goes through.
			if (ALT_F4)
			{
				e.Cancel = true;
				ALT_F4 = false;
				return;
			}
			// On a close that goes through, the owner is activated so focus returns to it. The
			// null check covers a window closed before OpenWindow set an owner.
			if (Owner != null)
				Owner.Activate();
		}

		/// <summary>
		/// Keydown for closing the window with the ALT F4 key
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// Reads the live keyboard state instead of e.Key, because WPF reports a key pressed
			// while Alt is held with e.Key set to Key.System. F4 is checked only while either Alt
			// key is down.
			if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
			{
				// Only raises the flag; Window_Closing is what cancels the close that Alt+F4
				// triggers.
				if (Keyboard.IsKeyDown(Key.F4))
					ALT_F4 = true;
			}
		}

		#endregion
		#endregion
	}
}
