/*
 * Resets scene choices when the user switches between the basic and advanced scene tabs, and turns
 * button instances into location entries in CB_Location. On a tab switch it drops the choices of
 * the tab being left, queues saved entries for deletion and resets the other tab's rows.
 * buildingPositionSelected gathers the instance list for a peripheral, or for one of the room's
 * single-instance sources chosen by a negative index, then passes it to a position finder chosen
 * by the ergonomy name. The finders build each entry with GetUserControlListBoxLocationScenario
 * from a position key and add it to CB_Location when its Name is not empty. Shared state lives in
 * the room controller's scenario lists and in the window's collection field. Each method logs any
 * exception through App.managedError at low priority instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Product_Configuration_Tool.UC;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.MainWindow;

namespace Product_Configuration_Tool.Windows.Configuration
{
	public partial class WD_AddScenario : Window
	{
		/// <summary>
		/// SelectionChanged is a bubbling routed event, so combo boxes inside the tabs also reach
		/// this handler. The text test on the first added item keeps only real tab switches, which
		/// it recognises by the translated basic and advanced titles. If AddedItems is empty, the
		/// index throws and the exception is logged.
		/// </summary>
		public void TC_Scene_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try {
				TabItem tabDynamicItem = (TabItem)this.TC_Scene.SelectedItem;
				if (e.AddedItems[0].ToString().Contains(MainWindow.translatorManager.translatorManagerTitle.avanced) || e.AddedItems[0].ToString().Contains(MainWindow.translatorManager.translatorManagerTitle.basic)) {
					this.CB_Typology.Items.Clear();
					this.CB_Location.Items.Clear();
					// Any tab switch clears the typology and location choices and the selected
					// ergonomy list, whichever tab is opened.
					listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Clear();
					// This branch runs when the advanced tab is opened and no scene is checked. It
					// throws away the output choices made on the basic tab: outputs with a
					// non-zero outputId are queued in listScenerioOutputToDelete, and outputs with
					// id 0 are just dropped when the list is cleared.
					if (tabDynamicItem.Header.ToString() == MainWindow.translatorManager.translatorManagerTitle.avanced && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Count == 0) {
						foreach (ScenarioOutput outputs in listRoomController.menu.stepsForARoom.scenarios.listOuputCheck) {
							ScenarioOutput output = outputs;
							if (output.output.outputId != 0)
								listRoomController.menu.stepsForARoom.scenarios.listScenerioOutputToDelete.Add(output.output);
						}
						listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Clear();
						listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Clear();
						// The basic scene control may not exist yet. When it does, each of its
						// rows is unchecked and re-enabled.
						if (listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic != null) {
							// The window's collection field is reassigned here. It keeps pointing
							// at these rows after the handler returns.
							collection = listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.collection;
							foreach (UC_ItemsListCheckBoxScene item in collection) {
								item.CB_CheckBox.IsChecked = false;
								item.IsEnabled = true;
							}
						}
					}
					// This branch runs when the basic tab is opened, no output is checked and at
					// least one scene is. Checked scenes with a non-zero sceneId are queued in
					// listSceneToDelete, then the scene and header lists are emptied. A switch to
					// basic with outputs still checked, or with no scene checked, leaves both
					// lists as they are.
					if (tabDynamicItem.Header.ToString() == MainWindow.translatorManager.translatorManagerTitle.basic && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Count == 0 && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Count != 0) {
						foreach (ScenarioScene scene in listRoomController.menu.stepsForARoom.scenarios.listSceneCheck) {
							if (scene.sceneId != 0)
								listRoomController.menu.stepsForARoom.scenarios.listSceneToDelete.Add(scene);
						}
						listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Clear();
						listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Clear();
						if (listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced != null) {
							// Each advanced row is set back to state index 0 and unchecked, and
							// its check box is hidden rather than disabled.
							collection = listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection;
							foreach (UC_ItemsListCheckBoxScene item in collection) {
								item.CB_State.SelectedIndex = 0;
								item.CB_CheckBox.IsChecked = false;
								item.CB_CheckBox.Visibility = Visibility.Hidden;
							}
						}
					}
				}
			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}
		/// <summary>
		/// Fills CB_Location with the free positions of a peripheral. Each instance that is not
		/// occupied is mapped to a location key. The key depends on the instance name and the
		/// number of instances, and for numbered names also on the panel kind or the reference.
		/// Example with four free instances 1A, 1B, 2A, 2B: 1A gives BtnHG, 1B gives BtnBG, 2A
		/// gives BtnHD and 2B gives BtnBD.
		/// </summary>
		private void GetPositionForErgoOnOffOneBtn(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
		{
			// itemSelected is never reassigned below, so callers always get this new control. It
			// must be set before the try because an out parameter has to be assigned on every
			// path, including the one through the catch.
			itemSelected = new UC_ListBoxLocationScenario();
			try {
				foreach (Instance instance in listinput) {
					// d starts as a fresh control on each pass and is replaced only when a key
					// matches. The Name test at the end keeps unmatched instances out of the list.
					UC_ListBoxLocationScenario d = new UC_ListBoxLocationScenario();

					// For 1A: with one instance the key is Btn1. With two instances whose first
					// entry is 1A the key is BtnG. With six instances it is BtnHD6S. Every other
					// count, three included, gives BtnHG.
					if (instance.name == "1A" && !instance.isOccupied) {
						if (listinput.Count == 1)
						{
							this.GetUserControlListBoxLocationScenario("Btn1", out d);
						}
						else if (listinput.Count == 2 && listinput[0].name == "1A")
						{
							this.GetUserControlListBoxLocationScenario("BtnG", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHD6S", out d);
						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnHG", out d);
						}
					}

					// With two instances, 1B takes BtnG only when the first entry is not 1A, as in
					// the pair 1B, 2B. In the pair 1A, 1B it falls through to BtnBG. With three
					// instances, 1B, 2B and 3B give BtnD6S, BtnM6S and BtnG6S.
					if (instance.name == "1B" && !instance.isOccupied) {
						if (listinput.Count == 1)
						{
							this.GetUserControlListBoxLocationScenario("Btn1", out d);
						}
						else if (listinput.Count == 2 && listinput[0].name != "1A")
						{
							this.GetUserControlListBoxLocationScenario("BtnG", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBD6S", out d);
						}
						else if (listinput.Count == 3)
						{
							this.GetUserControlListBoxLocationScenario("BtnD6S", out d);
						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnBG", out d);
						}
					}

					// With two instances, 2A takes BtnD only when it is the second entry, so the
					// pair 1A, 2A yields BtnG and BtnD.
					if (instance.name == "2A" && !instance.isOccupied) {
						if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHM6S", out d);
						}
						else if (listinput.Count == 2 && listinput[1].name == "2A")
						{
							this.GetUserControlListBoxLocationScenario("BtnD", out d);

						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnHD", out d);
						}
					}

					if (instance.name == "2B" && !instance.isOccupied) {
						if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBM6S", out d);
						}
						else if (listinput.Count == 2)
						{
							this.GetUserControlListBoxLocationScenario("BtnD", out d);
						}
						else if (listinput.Count == 3)
						{
							this.GetUserControlListBoxLocationScenario("BtnM6S", out d);
						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnBD", out d);
						}

					}

					// 3A is listed only when there are six instances. With any other count it gets
					// no entry.
					if (instance.name == "3A" && !instance.isOccupied && listinput.Count == 6)
					{
						this.GetUserControlListBoxLocationScenario("BtnHG6S", out d);
					}

					// 3B is listed for six instances (BtnBG6S) and for three (BtnG6S). Other
					// counts give no entry.
					if (instance.name == "3B" && !instance.isOccupied) {
						if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBG6S", out d);
						}
						else if (listinput.Count == 3)
						{
							this.GetUserControlListBoxLocationScenario("BtnG6S", out d);
						}
					}

					// Numbered names go through an if-else chain where the first true test wins,
					// so the flex bedside panel tests come before the plain count tests. A
					// standard flex panel is tested only with five instances, a custom one with
					// four, five or six. Its key is BtnFlexBSP, then the count, an x and the
					// position. Example: a custom panel of four gives BtnFlexBSP4x1 for position
					// 1.
					if (instance.name == "1" && !instance.isOccupied) {
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out d);
						}
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out d);
						}
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out d);
						}
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out d);
						}
						else if (listinput.Count == 4)
						{
							// The count-4 branch and the under-6 branch below give the same key
							// for position 1. So any non-flex panel with fewer than six instances
							// gets BtnHG here.
							this.GetUserControlListBoxLocationScenario("BtnHG", out d);
						}
						else if (listinput.Count < 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHG", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHD6S", out d);
						}
						else if (listinput.Count == 8)
						{
							// Eight-instance panels split on reference. The three listed
							// references take the SV key set and every other reference takes the
							// 8S set.
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnHG8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnHD8S", out d);
							}
						}
					}

					// Positions 2 to 4 repeat the same chain with their own keys. A four-instance
					// non-flex panel therefore yields BtnHG, BtnBG, BtnHD and BtnBD for positions
					// 1 to 4.
					if (instance.name == "2" && !instance.isOccupied) {
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out d);
						}
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out d);
						}
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out d);
						}
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out d);
						}
						else if (listinput.Count == 4)
						{
							this.GetUserControlListBoxLocationScenario("BtnBG", out d);
						}
						else if (listinput.Count < 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBG", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBD6S", out d);
						}
						else if (listinput.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnHD8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnBD8S", out d);
							}
						}
					}

					if (instance.name == "3" && !instance.isOccupied) {
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out d);
						}
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out d);
						}
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out d);
						}
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out d);
						}
						else if (listinput.Count == 4)
						{
							this.GetUserControlListBoxLocationScenario("BtnHD", out d);
						}
						else if (listinput.Count < 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHD", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHM6S", out d);
						}
						else if (listinput.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnHMG8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnHMD8S", out d);
							}
						}
					}

					if (instance.name == "4" && !instance.isOccupied) {
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out d);
						}
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out d);
						}
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out d);
						}
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out d);
						}
						else if (listinput.Count == 4)
						{
							this.GetUserControlListBoxLocationScenario("BtnBD", out d);
						}
						else if (listinput.Count < 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBD", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBM6S", out d);
						}
						else if (listinput.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnHMD8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnBMD8S", out d);
							}
						}
					}

					// Position 5 has no under-six branch, so a non-flex panel with five instances
					// lists nothing for it. A standard or custom flex panel with five instances
					// gives BtnFlexBSP5x5.
					if (instance.name == "5" && !instance.isOccupied) {
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out d);
						}
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out d);
						}
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnHG6S", out d);
						}
						else if (listinput.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnBMG8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnHMG8S", out d);
							}
						}
					}

					// Position 6 is listed only for six or eight instances. With six, a custom
					// flex panel gives BtnFlexBSP6x6 and any other panel gives BtnBG6S.
					if (instance.name == "6" && !instance.isOccupied) {
						if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
						{
							this.GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out d);
						}
						else if (listinput.Count == 6)
						{
							this.GetUserControlListBoxLocationScenario("BtnBG6S", out d);
						}
						else if (listinput.Count == 8)
						{
							if (input.reference == "067592" || input.reference == "H4652"
							                                || input.reference == "LN4652")
							{
								this.GetUserControlListBoxLocationScenario("BtnBMD8SV", out d);
							}
							else
							{
								this.GetUserControlListBoxLocationScenario("BtnBMG8S", out d);
							}
						}
					}

					// Positions 7 and 8 test isOccupied like the others but do not look at the
					// instance count.
					if (instance.name == "7" && !instance.isOccupied)
					{
						if (input.reference == "067592" || input.reference == "H4652"
						                                || input.reference == "LN4652")
						{
							this.GetUserControlListBoxLocationScenario("BtnBG8SV", out d);
						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnHG8S", out d);
						}
					}

					if (instance.name == "8" && !instance.isOccupied)
					{
						if (input.reference == "067592" || input.reference == "H4652"
						                                || input.reference == "LN4652")
						{
							this.GetUserControlListBoxLocationScenario("BtnBD8SV", out d);
						}
						else
						{
							this.GetUserControlListBoxLocationScenario("BtnBG8S", out d);
						}
					}

					// Only entries whose Name was set by a key lookup reach the combo box. They
					// are added in the order of listinput.
					if (d.Name != "") {
						this.CB_Location.Items.Add(d);
					}
				}
			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}

		/// <summary>
		/// Finds the occupied 1A position of the external scenario for the typology chosen in
		/// CB_Typology. Each of the five scenario names is paired with one occupancy flag: short,
		/// long, release, toggle 1 and toggle 2. Btn1 is built only when the instance is 1A, that
		/// flag is set, selectedPosition is 1A and the typology text equals that scenario name.
		/// Example: typology scenarioName2 with isOccupiedLong true gives Btn1; with only
		/// isOccupiedShort true it gives nothing.
		/// </summary>
		private void GetPositionForErgoExternalScenarioSelected(Peripheral input,
			List<Instance> listInstance, out UC_ListBoxLocationScenario itemSelected)
		{
			itemSelected = new UC_ListBoxLocationScenario();
			try {
				foreach (Instance instance in listInstance) {
					UC_ListBoxLocationScenario d = new UC_ListBoxLocationScenario();

					// The && chain stops before CB_Typology.SelectedItem is read unless the name,
					// flag and selectedPosition tests all pass. An empty typology selection can
					// therefore only throw in that case.
					if (instance.name == "1A" && instance.isOccupiedShort && this.selectedPosition == "1A" && this.CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName1) {
						this.GetUserControlListBoxLocationScenario("Btn1", out d);

					}
					if (instance.name == "1A" && instance.isOccupiedLong && this.selectedPosition == "1A" && this.CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName2) {
						this.GetUserControlListBoxLocationScenario("Btn1", out d);
					}
					if (instance.name == "1A" && instance.isOccupiedRelease && this.selectedPosition == "1A" && this.CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName3) {
						this.GetUserControlListBoxLocationScenario("Btn1", out d);
					}
					if (instance.name == "1A" && instance.isOccupiedToggle1 && this.selectedPosition == "1A" && this.CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName4) {
						this.GetUserControlListBoxLocationScenario("Btn1", out d);
					}
					if (instance.name == "1A" && instance.isOccupiedToggle2 && this.selectedPosition == "1A" && this.CB_Typology.SelectedItem.ToString() == MainWindow.listRoomController.room.externalScenario.scenarioName5) {
						this.GetUserControlListBoxLocationScenario("Btn1", out d);
					}

					// itemSelected is overwritten on every pass, so the caller gets the control of
					// the last instance, whether it matched or not. When buildingPositionSelected
					// passes index -4, the list holds only the external scenario instance.
					itemSelected = d;
					if (d.Name != "") {
						this.CB_Location.Items.Add(d);
					}
				}
			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}

		/// <summary>
		/// Lets a typed character into the name box only if the last character of the composed text
		/// is a letter or a number; spaces and punctuation are blocked. char.IsNumber is also true
		/// for Unicode numeric symbols such as superscript two, so that character is rejected
		/// explicitly. Setting Handled to true is what stops the input.
		/// </summary>
		private void TB_Name_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			try {
				if (char.IsNumber(e.Text, e.Text.Length - 1) || char.IsLetter(e.Text, e.Text.Length - 1)) {
					if (e.Text.Contains("²")) {
						e.Handled = true;
					}
					else {
						e.Handled = false;
					}
				}
				else {
					e.Handled = true;
				}
			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}

		/// <summary>
		/// At source initialisation, a name that is already filled in is written through its
		/// binding to the bound property, as if the user had typed it. An empty name box gets
		/// keyboard focus instead.
		/// </summary>
		private void Window_SourceInitialized(object sender, EventArgs e)
		{
			try {
				if (this.TB_Name.Text != "") this.TB_Name.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				else this.TB_Name.Focus();

			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}

		/// <summary>
		/// Fills CB_Location for one action of a scenario and returns in itemSelected whatever the
		/// chosen finder gives. reference is matched against each room peripheral's info,
		/// indexPeriph chooses where the instances come from, and ergonomie chooses the finder. A
		/// null or empty ergonomie does nothing and leaves itemSelected as the new control.
		/// </summary>
		public void buildingPositionSelected(string reference, int indexPeriph, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
		{
			itemSelected = new UC_ListBoxLocationScenario();
			try {
				if (ergonomie != "" && ergonomie != null) {
					// Find yields null when no peripheral has this info. The non-negative index
					// branch reads input.listinput, and the long-push and release groups read
					// input.media, so those paths need a matching peripheral.
					Peripheral input = MainWindow.listRoomController.room.peripherals.Find((Peripheral p) => p.info == reference);

					List<Instance> listinput = new List<Instance>();
					// Negative indexes stand for single-instance sources. -1 is the virtual
					// keycard, -2 the scheduler whose sceneName equals ergonomie, -3 the pms and
					// -4 the external scenario. Any other value uses all instances of the found
					// peripheral.
					if (indexPeriph == -1) {
						listinput.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);
					}
					else if (indexPeriph == -2) {
						// For -2, ergonomie is used as a scene name. If no scheduler has that
						// name, the lookup fails and is logged before CB_Location is touched.
						int index = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
						listinput.Add(MainWindow.listRoomController.room.schedulers[index].instance);
					}
					else if (indexPeriph == -3)
					{
						listinput.Add(MainWindow.listRoomController.room.pms.instance);
					}
					else if (indexPeriph == -4)
					{
						listinput.Add(MainWindow.listRoomController.room.externalScenario.instance);
					}
					else {
						// This is the peripheral's own list object, not a copy.
						listinput = input.listinput;
					}
					// Ergonomy names are compared with the translated names, so the caller must
					// pass the same translated text. The groups are tested in order and the first
					// match wins.
					if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEvent.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Event.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.doorEvent.name) {

						this.GetPositionForErgoOnOffOneBtnSelected(input, listinput, out itemSelected);
					}

					//ergonomie specifique pour rgs
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name) {
						GetPositionForErgoActionRGSSelected(input, listinput, out itemSelected);
					}
					//ergonomie specifique pour norgs
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name) {
						GetPositionForErgoActionNoRGSSelected(input, listinput, out itemSelected);
					}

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
					    || ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEco.name) {
						this.GetPositionForErgoOnOffTwoBtnSelected(input, listinput, out itemSelected);
					}
					//ergonomie pour actionShortPush
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.presence.name) {
						this.GetPositionForErgoActionShortPushSelected(input, listinput, ergonomie, out itemSelected);
					}

					//ergonomie pour actionLongPush
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.absence.name) {
						this.GetPositionForErgoActionLongPushSelected(input, listinput, input.media, ergonomie, out itemSelected);
					}

					//ergonomie pour actionRelease
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name) {
						GetPositionForErgoActionReleaseSelected(input, listinput, input.media, ergonomie, out itemSelected);
					}

					//ergonomie pour actionStartEvent
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name) {
						this.GetPositionForErgoStartOrInsertEventSelected(listinput, out itemSelected);
					}

					//ergonomie pour actionEndEvent
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name) {
						this.GetPositionForErgoEndOrRemoveEventSelected(listinput, out itemSelected);
					}

					//ergonomie pour insertRemoveEvent
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name) {
						this.GetPositionForErgoInsertRemoveEventSelected(listinput, out itemSelected);
					}

					//ergonomie pour startEndEvent
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name) {
						this.GetPositionForErgoStartEndEventSelected(listinput, out itemSelected);
					}

					//ergonomie pour minLuminosityMaxLuminosity
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name) {
						this.GetPositionForErgoMinMaxLevelLuminositySelected(listinput, out itemSelected);
					}

					//ergonomie pour actionToggle1
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name) {
						GetPositionForErgoActionToggle1Selected(input, listinput, out itemSelected);
					}

					//ergonomie pour actionToggle2
					else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name
					         || ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name) {
						GetPositionForErgoActionToggle2Selected(input, listinput, out itemSelected);
					}
					else if (reference == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
					{
						GetPositionForErgoOnOffOneBtnSelected(input, listinput, out itemSelected);
					}
					else if (reference == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
					{
						GetPositionForErgoExternalScenarioSelected(input, listinput, out itemSelected);
					}

					// When the finder returned an entry without a Name, the first location in
					// CB_Location is selected instead.
					if (itemSelected.Name == "") {
						this.CB_Location.SelectedIndex = 0;
					}
				}
			}
			catch (Exception erreur) {
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, erreur);
			}
		}
	}
}
