/*
 * Adds to CB_Location the location control for the toggle-2 position now selected, and returns
 * that control through an out parameter. GetPositionForErgoActionToggle2Selected walks the
 * peripheral's instances. It keeps only those that are occupied on toggle 2 and whose name matches
 * the selectedPosition member; names "1" to "6" are first passed through
 * CommonHelpers.MapFlexTouch2StdDevice. For each match it builds a key from the instance name, the
 * instance count, the device checks in CommonHelpers and the peripheral reference. That key goes
 * to GetUserControlListBoxLocationScenario, whose control becomes the result. Any failure is
 * reported to App.managedError as a low-priority general error.
 */
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Properties;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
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
        /// The key depends on listinput.Count as well as on the instance name, so the same name
        /// maps to different keys on lists of different sizes. The method reads listinput but never
        /// changes it. It uses input only through its reference and the CommonHelpers calls.
        /// </summary>
        void GetPositionForErgoActionToggle2Selected(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // This is assigned before the try, so the out parameter is set on every path,
            // including when an exception is thrown. When no instance matches, the caller gets
            // this freshly constructed control.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                // The loop visits every instance. If more than one instance matches, itemSelected
                // ends up holding the last match, while each match is still added to CB_Location.
                foreach (Instance list in listinput)
                {
                    // A new temporary is made on each iteration, so a control picked on an earlier
                    // iteration is not added to CB_Location a second time at the end of this one.
                    UC_ListBoxLocationScenario itemSelected_tmp = new UC_ListBoxLocationScenario();

                    // Each block below needs three conditions at once: the instance name, the
                    // instance being occupied on toggle 2, and selectedPosition naming that
                    // position. An instance has only one name, so at most one block runs per
                    // iteration. Example: a two-instance list whose "1A" is occupied, with
                    // selectedPosition "1A", takes the Count == 2 branch and asks for "BtnG".
                    if ((list.name == "1A") && list.isOccupiedToggle2 && (selectedPosition == "1A"))
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD6S", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out itemSelected_tmp);
                        }
                        else
                        {
                            // Any other count, for example 3 or 4, falls back to "BtnHG".
                            GetUserControlListBoxLocationScenario("BtnHG", out itemSelected_tmp);
                        }
                        // The result is copied out only inside a matching block, so an instance
                        // that matches nothing leaves an earlier result untouched.
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "1B") && list.isOccupiedToggle2 && (selectedPosition == "1B"))
                    {
                        // Branch order matters here. Count 2 gives "BtnG" only when the first
                        // instance is not "1A". A two-instance list that starts with "1A" fails
                        // the 6 and 3 tests and lands on "BtnBG". Count 3 gives "BtnD6S" and Count
                        // 6 gives "BtnBD6S".
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelected_tmp);
                        }
                        else if ((listinput.Count == 2) && (listinput[0].name != "1A"))
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD6S", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnD6S", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "2A") && list.isOccupiedToggle2 && (selectedPosition == "2A"))
                    {
                        // Count 2 yields "BtnD" both for "2A" here and for "2B" below, so both
                        // positions of a two-instance list ask for the same key.
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHM6S", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "2B") && list.isOccupiedToggle2 && (selectedPosition == "2B"))
                    {
                        // Besides counts 6 and 2, a three-instance list gives "BtnM6S". Other
                        // counts, such as 4, give "BtnBD".
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBM6S", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnM6S", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "3A") && list.isOccupiedToggle2 && (selectedPosition == "3A"))
                    {
                        // "3A" has no count test, so it uses the same key whatever the size of the
                        // list.
                        GetUserControlListBoxLocationScenario("BtnHG6S", out itemSelected_tmp);
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "3B") && list.isOccupiedToggle2 && (selectedPosition == "3B"))
                    {
                        // Count 3 gives "BtnG6S" and every other count gives "BtnBG6S".
                        if (listinput.Count == 3){
                            GetUserControlListBoxLocationScenario("BtnG6S", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG6S", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    // For the numeric names "1" to "6", selectedPosition is compared with the
                    // value CommonHelpers.MapFlexTouch2StdDevice returns for this peripheral and
                    // name. So selectedPosition can hold a different label from the instance name
                    // itself.
                    if ((list.name == "1") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1")))
                    {
                        //Test BSP
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            // The first true test wins. A five-instance list that passes
                            // IsAFlexBedsidePanelStd takes this key even if
                            // IsAFlexBedsidePanelCust is also true. For position 1 the Cust
                            // five-instance branch asks for the same key anyway.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                        {//new FlexTouchPlate
                            // This is reached only when none of the bedside-panel tests held. A
                            // one-instance list that is not IsAFlexTouchPlateSingleScene falls
                            // through to the Count < 6 branch and gets "BtnHG".
                            GetUserControlListBoxLocationScenario("Btn1", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4)
                        {
                            // A four-instance list that is not a custom bedside panel takes its
                            // key from CommonHelpers.MapImagesStdDevice2FlexCust4Touch, with
                            // "BtnHG" passed in as the standard key.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out itemSelected_tmp);
                        }
                        else if (listinput.Count < 6)
                        {
                            // This catches counts 1, 2, 3 and 5 left over from the tests above;
                            // Count 4 was already handled.
                            GetUserControlListBoxLocationScenario("BtnHG", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            // A six-instance list that is not a custom bedside panel goes through
                            // CommonHelpers.MapImagesStdDevice2Flex6Touch, with "BtnHD6S" as the
                            // standard key.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            // An eight-instance list chooses between two keys by the peripheral's
                            // reference. The same three references are tested in every
                            // eight-instance branch and in the "7" and "8" blocks.
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8S", out itemSelected_tmp);
                            }
                        }
                        // Counts not covered above, such as 7 or more than 8, run no branch. The
                        // fresh temporary from the start of the iteration is then assigned here,
                        // and it is added below only if its Name is not empty.
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "2") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2")))
                    {
                        // This follows the same branch order as position 1, with the keys for
                        // position 2. There is no single-scene test, so a one-instance list goes
                        // straight to the Count < 6 branch and "BtnBG".
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out itemSelected_tmp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBD8S", out itemSelected_tmp);
                            }
                        }
                        // The same rule holds as for position 1: an uncovered count assigns the
                        // unconfigured temporary.
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "3") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3")))
                    {
                        // Position 3 follows the position 2 layout. For example, a six-instance
                        // list that is not a custom bedside panel maps "BtnHM6S" through
                        // MapImagesStdDevice2Flex6Touch, and a three-instance list gives "BtnHD".
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out itemSelected_tmp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out itemSelected_tmp);
                            }
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "4") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4")))
                    {
                        // Position 4 repeats the same layout, with "BtnBD" as the standard key for
                        // lists of fewer than six instances.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out itemSelected_tmp);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out itemSelected_tmp);
                            }
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "5") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5")))
                    {
                        // Position 5 has no Count 4 or Count < 6 branch. Only five-instance
                        // bedside panels, six-instance lists and eight-instance lists produce a
                        // key here; a plain five-instance list gets none.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out itemSelected_tmp);
                            }
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "6") && list.isOccupiedToggle2 && (selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6")))
                    {
                        // Position 6 produces a key only for six- and eight-instance lists. A
                        // six-instance custom bedside panel takes "BtnFlexBSP6x6" before the
                        // general six-instance mapping is tried.
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out itemSelected_tmp);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out itemSelected_tmp);
                        }
                        else if (listinput.Count == 8)
                        {
                            if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out itemSelected_tmp);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out itemSelected_tmp);
                            }
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    // "7" and "8" are compared with selectedPosition directly, without
                    // MapFlexTouch2StdDevice, and have no count test; the reference alone decides
                    // the key.
                    if ((list.name == "7") && list.isOccupiedToggle2 && (selectedPosition == "7"))
                    {
                        if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHG8S", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    if ((list.name == "8") && list.isOccupiedToggle2 && (selectedPosition == "8"))
                    {
                        if ((input.reference == "067592") || (input.reference == "H4652") || (input.reference == "LN4652"))
                        {
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out itemSelected_tmp);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8S", out itemSelected_tmp);
                        }
                        itemSelected = itemSelected_tmp;
                    }

                    // Only a control with a non-empty Name is added to CB_Location. The test runs
                    // on every iteration, so an instance that matched no block adds nothing unless
                    // the freshly constructed control already has a name.
                    if (itemSelected_tmp.Name != "")
                    {
                        CB_Location.Items.Add(itemSelected_tmp);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from GetUserControlListBoxLocationScenario or the
                // CommonHelpers calls, is reported as a low-priority general error and goes no
                // further. Items already added to CB_Location stay, and itemSelected keeps the
                // last value assigned to it.
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
