/*
 * Fills the window's location combo box with the control that matches the chosen release position
 * of a peripheral, and returns that control through an out parameter. The method walks the
 * peripheral's instances and keeps only those flagged isOccupiedRelease whose name matches the
 * selectedPosition field. For a match it builds a string key from the instance count, the media
 * type, the panel kind reported by CommonHelpers and the peripheral reference.
 * GetUserControlListBoxLocationScenario turns that key into a UC_ListBoxLocationScenario.
 * selectedPosition is only read here and CB_Location is only appended to, so the caller sets the
 * position first, and items from earlier calls stay unless they are cleared.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight.Messaging;
using ICSharpCode.SharpZipLib.Zip;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.Windows.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        /// <summary>
        /// Grid-style instance names (1A, 1B, 2A, 2B, 3A, 3B) are compared with selectedPosition
        /// directly, while numbered names 1 to 6 are first passed through
        /// CommonHelpers.MapFlexTouch2StdDevice. In both cases the count of listinput decides which
        /// layout key is used, because the same position maps to a different control on a 1, 2, 3,
        /// 4, 5, 6 or 8 instance device. The ergonomie argument is not read in this body.
        /// </summary>
        private void GetPositionForErgoActionReleaseSelected(AProject.Peripheral input, List<AProject.Instance> listinput, MediaType media, string ergonomie, out UC.Tools.Configuration.UC_ListBoxLocationScenario itemSelected)
        {
            // Gives the out parameter a value before the try block, so the caller receives a
            // control even when nothing matches or an exception is caught.
            itemSelected = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

            // Any exception stops the loop at once. Items already added to CB_Location stay there,
            // and itemSelected keeps its last assigned value.
            try
            {
                // Every occupied instance whose name matches selectedPosition sets itemSelected
                // again, so with duplicate names the last match in list order wins.
                foreach (Instance i in listinput)
                {
                    // A new temporary control is built for each instance. A key found for one
                    // instance therefore never carries over into the Name check of a later
                    // instance.
                    UC.Tools.Configuration.UC_ListBoxLocationScenario itemSelectedTemp = new UC.Tools.Configuration.UC_ListBoxLocationScenario();

                    // Example: with one instance the key is "Btn1"; with six it is "BtnHD6S"; with
                    // any other count it is "BtnHG" unless the media is MECHANICAL. With two
                    // instances on MECHANICAL media no key is looked up, and itemSelected becomes
                    // the fresh temporary control.
                    if (i.name == "1A" && i.isOccupiedRelease && selectedPosition == "1A")
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD6S", out itemSelectedTemp);
                        }
                        else if (media != MediaType.MECHANICAL)
                        {
                            GetUserControlListBoxLocationScenario("BtnHG", out itemSelectedTemp);
                        }
                        // This assignment runs whenever the outer test passed, even if no inner
                        // branch ran, so itemSelected can be replaced by an empty temporary
                        // control.
                        itemSelected = itemSelectedTemp;
                    }

                    // The branch order matters because the tests overlap. With two instances whose
                    // first is "1A", the "BtnG" test fails and no later count test matches, so the
                    // else branch gives "BtnBG". With two instances whose first is not "1A", the
                    // key is "BtnG". With four instances it is also "BtnBG".
                    if (i.name == "1B" && i.isOccupiedRelease && selectedPosition == "1B")
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 2 && listinput[0].name != "1A")
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD6S", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnD6S", out itemSelectedTemp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Only a six-instance list or non-MECHANICAL media produces a key. For
                    // example, three instances on MECHANICAL media leave the temporary control
                    // untouched.
                    if (i.name == "2A" && i.isOccupiedRelease && selectedPosition == "2A")
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHM6S", out itemSelectedTemp);
                        }
                        else if (media != MediaType.MECHANICAL)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Unlike 2A, this position always ends with a key because of the final else: 6
                    // gives "BtnBM6S", 2 gives "BtnD", 3 gives "BtnM6S", and any other count such
                    // as 4 gives "BtnBD".
                    if (i.name == "2B" && i.isOccupiedRelease && selectedPosition == "2B")
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBM6S", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnM6S", out itemSelectedTemp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // This position has a key only on six-instance lists. Any other count assigns
                    // the fresh temporary control without a lookup.
                    if (i.name == "3A" && i.isOccupiedRelease && selectedPosition == "3A")
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHG6S", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Six instances map to "BtnBG6S" and three to "BtnG6S". Other counts leave the
                    // temporary control as built.
                    if (i.name == "3B" && i.isOccupiedRelease && selectedPosition == "3B")
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG6S", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnG6S", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }




                    // Because && evaluates from the left, MapFlexTouch2StdDevice is called only
                    // for occupied instances named "1". The raw name "1" is translated per
                    // peripheral before it is compared with selectedPosition, so the field holds
                    // the name that helper returns, not the raw instance name.
                    if (i.name == "1" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
                    {
                        // The bedside panel tests come first. A panel with 4, 5 or 6 instances
                        // therefore gets its own "BtnFlexBSP" key before the generic count
                        // branches below can catch the same counts.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                        {
                            // Example: a single-scene touch plate with one instance gets "Btn1". A
                            // one-instance device that is not a single-scene plate skips this test
                            // and reaches the count-below-6 branch, which gives "BtnHG".
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4)
                        {
                            // With four instances on a device that is not a custom bedside panel,
                            // the standard key "BtnHG" is handed to
                            // MapImagesStdDevice2FlexCust4Touch. That helper returns the key that
                            // is actually looked up.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out itemSelectedTemp);
                        }
                        else if (listinput.Count < 6)
                        {
                            // This catches the counts left below 6 (1, 2, 3 and 5 in the cases
                            // that did not match above). For example, three instances give
                            // "BtnHG".
                            GetUserControlListBoxLocationScenario("BtnHG", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            // Six instances on a device that is not a custom panel pass the
                            // standard six-slot key through MapImagesStdDevice2Flex6Touch. A count
                            // of 7 or above 8 matches no branch in this block, so no key is looked
                            // up.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                // On eight-instance devices, the three listed references use the
                                // "V"-suffixed key set ("BtnHG8SV" here) instead of the "8S" keys.
                                // The same reference test repeats for every numbered position.
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8S", out itemSelectedTemp);
                            }
                        }
                        // As in the grid blocks, itemSelected is assigned even when no branch
                        // above ran, for example with seven instances.
                        itemSelected = itemSelectedTemp;
                    }

                    // This block has the same branch order as position 1 but with bottom-left
                    // keys: "BtnBG" for small counts, "BtnBD6S" through the six-touch mapping, and
                    // "BtnBD8S" or "BtnHD8SV" for eight instances. It has no single-scene branch,
                    // so a one-instance device falls to "BtnBG".
                    if (i.name == "2" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out itemSelectedTemp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBD8S", out itemSelectedTemp);
                            }
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Position 3 uses the top-right keys: "BtnHD" for counts below 6, "BtnHM6S"
                    // mapped for six, and "BtnHMD8S" or "BtnHMG8SV" for eight. A four-instance
                    // device that is not a custom panel gets "BtnHD" through the four-touch
                    // mapping.
                    if (i.name == "3" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out itemSelectedTemp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out itemSelectedTemp);
                            }
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Position 4 uses the bottom-right keys: "BtnBD" for counts below 6 (or mapped
                    // for four instances), "BtnBM6S" mapped for six, and "BtnBMD8S" or "BtnHMD8SV"
                    // for eight.
                    if (i.name == "4" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out itemSelectedTemp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out itemSelectedTemp);
                            }
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // There is no four-instance or below-6 fallback here. A five-instance device
                    // that is neither a standard nor a custom bedside panel therefore looks up no
                    // key, and only panels, six-instance and eight-instance devices get a control.
                    if (i.name == "5" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out itemSelectedTemp);
                            }
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Only six-instance and eight-instance devices reach a lookup for position 6.
                    // A custom bedside panel gets "BtnFlexBSP6x6", other six-instance devices get
                    // the mapped "BtnBG6S", and eight-instance devices get the reference-dependent
                    // key.
                    if (i.name == "6" && i.isOccupiedRelease && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
                    {
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out itemSelectedTemp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out itemSelectedTemp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // switch aussi l'orientation du SBR
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out itemSelectedTemp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out itemSelectedTemp);
                            }
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Positions 7 and 8 do not check the instance count. They compare
                    // selectedPosition with the raw name, without going through
                    // MapFlexTouch2StdDevice.
                    if (i.name == "7" && i.isOccupiedRelease && selectedPosition == "7" )
                    {
                        // The same three references select the "V" key for position 7; every other
                        // reference gets "BtnHG8S".
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out itemSelectedTemp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHG8S", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    if (i.name == "8" && i.isOccupiedRelease && selectedPosition == "8")
                    {
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                        {
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out itemSelectedTemp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8S", out itemSelectedTemp);
                        }
                        itemSelected = itemSelectedTemp;
                    }

                    // Only a temporary control with a non-empty Name is added to the combo box.
                    // The combo box therefore depends on the Name that
                    // GetUserControlListBoxLocationScenario set, not on whether the outer position
                    // test matched.
                    if (itemSelectedTemp.Name != "")
                    {
                        // Items are appended one instance at a time inside the loop, so each match
                        // can add an entry and nothing here removes earlier entries.
                        CB_Location.Items.Add(itemSelectedTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the application's shared error handler at low priority
                // with the general error code. The method then returns normally, and the caller
                // gets no other sign of the failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
    }
}
