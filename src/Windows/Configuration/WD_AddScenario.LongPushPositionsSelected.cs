/*
 * Builds the location list for a long-push ergonomic action and picks the entry matching the
 * current selection. GetPositionForErgoActionLongPushSelected walks the peripheral's instances;
 * for each one that is occupied for a long push and matches the window's selectedPosition field,
 * it turns the instance count, media type, product helpers and reference into a location key.
 * GetUserControlListBoxLocationScenario then turns that key into a control. Filled controls are
 * appended to CB_Location, and the matching one is also handed back to the caller. Because
 * selectedPosition is read, not passed in, it must be set before this runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Product_Configuration_Tool.ClassesRessouces.Helpers;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_AddScenario : Window
    {
		#region > Méthodes privées

		/// <summary>
		/// Returns through itemSelected the control for the selected position and fills CB_Location
		/// as a side effect. If several instances match, the last match wins, because each matching
		/// block overwrites itemSelected. Any exception is logged at low priority and not rethrown,
		/// so itemSelected and CB_Location keep whatever was set before the failure.
		/// </summary>
		private void GetPositionForErgoActionLongPushSelected(AProject.Peripheral input, List<AProject.Instance> listinput, MediaType media, String ergonomie, out UC.Tools.Configuration.UC_ListBoxLocationScenario itemSelected)
		{
			// Gives the out parameter a value up front, so the caller gets a control even when no
			// instance matches or an exception cuts the loop short.
			itemSelected = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

			try
			{
				foreach (AProject.Instance instance in listinput)
				{
					// A fresh control for each instance, so a key chosen for one instance never
					// carries into the next iteration's add step.
					UC.Tools.Configuration.UC_ListBoxLocationScenario itemList = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

					#region Symétrie - Ergo Gauche sans les Hospi

					// Standard positions keep their else-if order: the instance count is tested
					// before media. For example, 1A with three instances on mechanical media takes
					// no branch, so itemSelected becomes the fresh, unfilled control.
					if (instance.name == "1A" && instance.isOccupiedLong && selectedPosition == "1A")
					{
						if (listinput.Count == 1)
							GetUserControlListBoxLocationScenario("Btn1", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnHD6S", out itemList);
						else if (listinput.Count == 2)
							GetUserControlListBoxLocationScenario("BtnG", out itemList);
						else if ((media != MediaType.MECHANICAL))
						{
							GetUserControlListBoxLocationScenario("BtnHG", out itemList);
						}
						itemSelected = itemList;
					}

					// With two instances, BtnG is only chosen when the first instance is not 1A.
					// For [1A, 1B] with 1B selected, the count-6 and count-3 tests also fail, so
					// the else branch picks BtnBG.
					if (instance.name == "1B" && instance.isOccupiedLong && selectedPosition == "1B")
					{
						if (listinput.Count == 1)
							GetUserControlListBoxLocationScenario("Btn1", out itemList);
						else if (listinput.Count == 2 && listinput[0].name != "1A")
							GetUserControlListBoxLocationScenario("BtnG", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnBD6S", out itemList);
						else if (listinput.Count == 3)
							GetUserControlListBoxLocationScenario("BtnD6S", out itemList);
						else
						{
							GetUserControlListBoxLocationScenario("BtnBG", out itemList);
						}
						itemSelected = itemList;
					}

					// Unlike 1A there is no single-instance case here; a lone 2A falls to the
					// media test and gets BtnHD only when not mechanical.
					if (instance.name == "2A" && instance.isOccupiedLong && selectedPosition == "2A")
					{
						if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnHM6S", out itemList);
						else if (listinput.Count == 2)
							GetUserControlListBoxLocationScenario("BtnD", out itemList);
						else if ((media != MediaType.MECHANICAL))
						{
							GetUserControlListBoxLocationScenario("BtnHD", out itemList);
						}
						itemSelected = itemList;
					}

					// Any count other than 6, 2 or 3 falls through to BtnBD, whatever the media.
					if (instance.name == "2B" && instance.isOccupiedLong && selectedPosition == "2B")
					{
						if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnBM6S", out itemList);
						else if (listinput.Count == 2)
							GetUserControlListBoxLocationScenario("BtnD", out itemList);
						else if (listinput.Count == 3)
							GetUserControlListBoxLocationScenario("BtnM6S", out itemList);
						else
						{
							GetUserControlListBoxLocationScenario("BtnBD", out itemList);
						}
						itemSelected = itemList;
					}

					// Only a six-instance list gives 3A a key; otherwise the unfilled control is
					// still assigned to itemSelected.
					if (instance.name == "3A" && instance.isOccupiedLong && selectedPosition == "3A")
					{
						if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnHG6S", out itemList);
						itemSelected = itemList;
					}

					// Same as 3A, plus a three-instance case.
					if (instance.name == "3B" && instance.isOccupiedLong && selectedPosition == "3B")
					{
						if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario("BtnBG6S", out itemList);
						else if (listinput.Count == 3)
							GetUserControlListBoxLocationScenario("BtnG6S", out itemList);
						// As in every block, the assignment sits outside the if chain, so a match
						// with no branch taken still replaces any earlier itemSelected.
						itemSelected = itemList;
					}
					#endregion

					#region Devices Flex
					// Flex Touch - device 1
					if (instance.name == "1" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
					{
						// Order matters: the bedside-panel tests must come before the plain count
						// tests, which would otherwise capture counts 4 to 6. A five-instance list
						// that is not a bedside panel reaches the count-below-6 test and gets
						// BtnHG; counts 7 and above 8 take no branch.
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemList);
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out itemList);
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemList);
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out itemList);
						else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
							GetUserControlListBoxLocationScenario("Btn1", out itemList);
						else if (listinput.Count == 4)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out itemList);
						else if (listinput.Count < 6)
							GetUserControlListBoxLocationScenario("BtnHG", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// These three references select the keys ending in V for
							// eight-instance lists; every other reference gets the regular
							// eight-position key.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnHG8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnHD8S", out itemList);
						}
						// Flex devices are matched by mapping their number to a standard position
						// with MapFlexTouch2StdDevice, so the same selectedPosition value works
						// for both families.
						itemSelected = itemList;
					}

					// Flex Touch - device 2
					if (instance.name == "2" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
					{
						// Mirrors device 1, with the B-row keys and no single-scene plate case.
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemList);
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out itemList);
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemList);
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out itemList);
						else if (listinput.Count == 4)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out itemList);
						else if (listinput.Count < 6)
							GetUserControlListBoxLocationScenario("BtnBG", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// Same three-reference split as device 1, choosing between the V and
							// regular eight-position keys.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnHD8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnBD8S", out itemList);
						}
						itemSelected = itemList;
					}

					// Flex Touch - device 3
					if (instance.name == "3" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
					{
						// Mirrors device 1 with the HD/HM keys. Four-instance lists outside the
						// bedside-panel cases pass their default key through
						// MapImagesStdDevice2FlexCust4Touch.
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemList);
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out itemList);
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemList);
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out itemList);
						else if (listinput.Count == 4)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out itemList);
						else if (listinput.Count < 6)
							GetUserControlListBoxLocationScenario("BtnHD", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// The same reference group again selects the V key for eight
							// instances.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnHMG8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnHMD8S", out itemList);
						}
						itemSelected = itemList;
					}

					// Flex Touch - device 4
					if (instance.name == "4" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
					{
						// Mirrors device 3 with the BD/BM keys.
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemList);
						else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out itemList);
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemList);
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out itemList);
						else if (listinput.Count == 4)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out itemList);
						else if (listinput.Count < 6)
							GetUserControlListBoxLocationScenario("BtnBD", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// The same reference group again selects the V key for eight
							// instances.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnHMD8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnBMD8S", out itemList);
						}
						itemSelected = itemList;
					}

					// Flex Touch - device 5
					if (instance.name == "5" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
					{
						// Device 5 has no count-4 or below-6 fallback, so a five-instance list
						// gets a key only through the bedside-panel tests.
						if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemList);
						else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemList);
						else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// The same reference group again selects the V key for eight
							// instances.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnBMG8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnHMG8S", out itemList);
						}
						itemSelected = itemList;
					}

					// Flex Touch - device 6
					if (instance.name == "6" && instance.isOccupiedLong && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
					{
						// Only six- and eight-instance lists give device 6 a key; the custom
						// bedside panel is checked first.
						if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
							GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out itemList);
						else if (listinput.Count == 6)
							GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out itemList);
						else if (listinput.Count == 8)
						{
							// The same reference group again selects the V key for eight
							// instances.
							if (input.reference == "067592" || input.reference == "H4652"
								|| input.reference == "LN4652")
								GetUserControlListBoxLocationScenario("BtnBMD8SV", out itemList);
							else
								GetUserControlListBoxLocationScenario("BtnBMG8S", out itemList);
						}
						itemSelected = itemList;
					}

					// Flex Switch - device 7
					if (instance.name == "7" && instance.isOccupiedLong && selectedPosition == "7")
					{
						// Switch devices compare selectedPosition to the raw instance name, with
						// no Flex mapping and no count test. The key depends only on the
						// reference.
						if (input.reference == "067592" || input.reference == "H4652"
							|| input.reference == "LN4652")
							GetUserControlListBoxLocationScenario("BtnBG8SV", out itemList);
						else
							GetUserControlListBoxLocationScenario("BtnHG8S", out itemList);
						itemSelected = itemList;
					}

					// Flex Switch - device 8
					if (instance.name == "8" && instance.isOccupiedLong && selectedPosition == "8")
					{
						// As device 7: the same references select the V variant.
						if (input.reference == "067592" || input.reference == "H4652"
							|| input.reference == "LN4652")
							GetUserControlListBoxLocationScenario("BtnBD8SV", out itemList);
						else
							GetUserControlListBoxLocationScenario("BtnBG8S", out itemList);
						itemSelected = itemList;
					}
					#endregion

					// Runs once per instance, after every block, so CB_Location receives each
					// instance's control whose Name is not empty, not just the selected one.
					if (itemList.Name != "")
						CB_Location.Items.Add(itemList);
				}
			}
			catch (Exception error)
			{
				// Swallows the error after logging, so a bad instance stops the rest of the loop
				// without stopping the window.
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
					ManagedError.Code_error.CodeErreurGenerale,
				   error, null);
			}
		}

		#endregion
    }
}
