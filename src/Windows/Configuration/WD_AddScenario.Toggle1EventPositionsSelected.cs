/*
 * Builds the location entries offered for a scenario event. Each method walks the device's
 * instances and keeps those whose name matches the shared selectedPosition field and whose
 * occupancy flags fit the event. For each kept instance it obtains a list control from a key
 * chosen by the instance name and, in the toggle method, by the instance count and the
 * peripheral's kind and reference. Each matched control is added to CB_Location's Items and also
 * returned through itemSelected, so the caller gets the entry to preselect. selectedPosition must
 * be set before any call, and caught exceptions go to App.managedError at low priority instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_AddScenario : Window
    {
        /// <summary>
        /// Picks keys for the first toggle event, where the instance count selects the key: the
        /// same position name gets different keys on 1, 2, 3, 4, 5, 6 or 8 instance devices. Each
        /// instance name can match at most one block, so each instance adds at most one entry; if
        /// several instances match, itemSelected ends as the last one.
        /// </summary>
        private void GetPositionForErgoActionToggle1Selected(AProject.Peripheral input, List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // Assigned before the try so the out parameter is set even when listinput is empty, no
            // instance matches, or an exception is caught; the caller then receives this
            // unconfigured control.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    // A new control for each instance; it stays unconfigured when no block below
                    // matches, and the Name check at the end decides whether it is added.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    // ErgoBtn
                    if (inst.name == "1A" && inst.isOccupiedToggle1 && selectedPosition == "1A")
                    {
                        // Examples: a 1 instance device gives Btn1, a 2 instance device BtnG, a 6
                        // instance device BtnHD6S, and any other count, such as 4, falls to BtnHG.
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);
                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        itemSelected = item;
                    }

                    if (inst.name == "1B" && inst.isOccupiedToggle1 && selectedPosition == "1B")
                    {
                        // The 2 instance case of 1B depends on list order. With 2 instances whose
                        // first is not 1A the key is BtnG. If listinput[0] is 1A, that test fails,
                        // 2 matches neither 6 nor 3, and the final else gives BtnBG.
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 2 && listinput[0].name != "1A")
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "2A" && inst.isOccupiedToggle1 && selectedPosition == "2A")
                    {
                        // 6 instances give BtnHM6S, 2 give BtnD, and anything else, such as 4,
                        // gives BtnHD.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        itemSelected = item;
                    }

                    if (inst.name == "2B" && inst.isOccupiedToggle1 && selectedPosition == "2B")
                    {
                        // 2B shares BtnD with 2A on 2 instance devices; 3 instances give BtnM6S,
                        // and counts other than 2, 3 or 6 give BtnBD.
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBM6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnM6S", out item);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "3A" && inst.isOccupiedToggle1 && selectedPosition == "3A")
                    {
                        // 3A only has a key for 6 instances. With any other count, item stays the
                        // unconfigured control, yet it is still assigned to itemSelected on the
                        // next line.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                        itemSelected = item;
                    }

                    if (inst.name == "3B" && inst.isOccupiedToggle1 && selectedPosition == "3B")
                    {
                        // 3B covers 6 instances (BtnBG6S) and 3 instances (BtnG6S); other counts
                        // leave item unconfigured, as with 3A.
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);
                        }
                        itemSelected = item;
                    }

                    // FlexTouch
                    if (inst.name == "1" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
                    {
                        // For numbered positions, selectedPosition is compared with
                        // MapFlexTouch2StdDevice's result for the instance name, not the raw name.
                        // IsAFlexBedsidePanelStd and IsAFlexBedsidePanelCust are tested first, so
                        // a matching panel never reaches the generic count tests below. Example: 5
                        // instances on a device that is not a bedside panel gives BtnHG through
                        // the Count < 6 test. A 1 instance device that is not a single scene plate
                        // also gets BtnHG there, while a 4 instance one gets the key returned by
                        // MapImagesStdDevice2FlexCust4Touch.
                        if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 4 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out item);
                        else if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out item);
                        else if (listinput.Count == 1 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            // With 8 instances, the peripheral's reference picks the key: the
                            // three listed values get the SV variant, and all others get the plain
                            // 8S key. A count of 7 or above 8 matches no branch and leaves item
                            // unconfigured.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "2" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
                    {
                        // Position 2 follows the same order as position 1 without the single scene
                        // test, so a 1 instance device reaches BtnBG through Count < 6.
                        if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 4 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out item);
                        else if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "3" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
                    {
                        // Position 3 mirrors position 2 with the HD, HM6S and HMG8SV or HMD8S
                        // keys. A 4 instance device passes BtnHD through
                        // MapImagesStdDevice2FlexCust4Touch unless a bedside panel test matched
                        // first.
                        if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 4 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out item);
                        else if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "4" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
                    {
                        // Same order with the BD based keys. Example: 6 instances on a device that
                        // is not a Cust bedside panel give the result of
                        // MapImagesStdDevice2Flex6Touch for BtnBM6S.
                        if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 4 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out item);
                        else if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "5" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
                    {
                        // Position 5 has no Count < 6 fallback and no 4 instance case. A 5
                        // instance device that is neither kind of bedside panel, or any device
                        // with fewer than 5 instances, leaves item unconfigured. Both panel kinds
                        // give the same BtnFlexBSP5x5 key at 5 instances.
                        if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 5 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            // The listed references get BtnBMG8SV, and all others get BtnHMG8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out item);
                        }
                        itemSelected = item;
                    }

                    if (inst.name == "6" && inst.isOccupiedToggle1 && selectedPosition == Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
                    {
                        // Position 6 only has keys for 6 instances (Cust bedside panel first, then
                        // the mapped BtnBG6S) and for 8 instances.
                        if (listinput.Count == 6 && Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(Product_Configuration_Tool.ClassesRessouces.Helpers.CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out item);
                        }
                        itemSelected = item;
                    }

                    // Positions 7 and 8 only exist on 8-entry devices. They test
                    // isOccupiedToggle1 like the others, but compare selectedPosition without the
                    // FlexTouch mapping.
                    if (inst.name == "7" && inst.isOccupiedToggle1 && selectedPosition == "7")
                    {
                        // No count test here: the reference alone picks between BtnBG8SV and
                        // BtnHG8S.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);
                        itemSelected = item;
                    }
                    if (inst.name == "8" && inst.isOccupiedToggle1 && selectedPosition == "8")
                    {
                        // Same reference split for position 8, giving BtnBD8SV or BtnBG8S.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);
                        itemSelected = item;
                    }

                    // Entries are added in listinput order, and only controls with a non-empty
                    // Name are added. Any key passed above must yield a named control to appear in
                    // the list, but a matched control is still returned through itemSelected even
                    // when its Name is empty.
                    if (item.Name != "") CB_Location.Items.Add(item);
                }

            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }

        }



        /// <summary>
        /// Uses isOccupied instead of the toggle flags. Selecting 1 offers the 1A instance as BtnG
        /// only when an instance named 1B is also occupied, selecting 2 pairs 2A with 2B as BtnD,
        /// and selecting 1A offers 1A alone as Btn1.
        /// </summary>
        private void GetPositionForErgoInsertRemoveEventSelected(List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // Set up front so the out parameter holds a control even if the list is empty or an
            // exception is caught.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    if (inst.name == "1A" && inst.isOccupied && selectedPosition == "1")
                    {
                        // The inner scan covers the whole list, so 1B may come before or after 1A.
                        // break stops at the first occupied 1B and only ends this inner loop. If
                        // no 1B is occupied, item stays unconfigured and nothing is added for 1A.
                        foreach (AProject.Instance inst2 in listinput)
                        {
                            if (inst2.name == "1B" && inst2.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("BtnG", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    if (inst.name == "2A" && inst.isOccupied && selectedPosition == "2")
                    {
                        // Same pairing for 2A with an occupied 2B, using BtnD.
                        foreach (AProject.Instance inst2 in listinput)
                        {
                            if (inst2.name == "2B" && inst2.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("BtnD", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // This block and the selectedPosition 1 block test different values, so for
                    // one 1A instance at most one of them assigns item.
                    if (inst.name == "1A" && inst.isOccupied && selectedPosition == "1A")
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    // As in the toggle method, only a named control is added, at most once per
                    // instance.
                    if (item.Name != "") CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        /// <summary>
        /// Offers 1A as Btn1 only when isOccupiedLong and isOccupiedRelease are both set and
        /// selectedPosition is 1A. Otherwise nothing is added, and itemSelected stays the control
        /// created on entry.
        /// </summary>
        private void GetPositionForErgoStartEndEventSelected(List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    if (inst.name == "1A" && inst.isOccupiedLong && inst.isOccupiedRelease && selectedPosition == "1A")
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    if (item.Name != "") CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        /// <summary>
        /// Same single button pattern, but 1A must have both isOccupiedToggle1 and
        /// isOccupiedToggle2 set, so a button occupied on only one toggle is not offered.
        /// </summary>
        private void GetPositionForErgoMinMaxLevelLuminositySelected(List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    if (inst.name == "1A" && inst.isOccupiedToggle1 && inst.isOccupiedToggle2 && selectedPosition == "1A")
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    if (item.Name != "") CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        /// <summary>
        /// Needs only isOccupiedRelease on 1A, unlike GetPositionForErgoStartEndEventSelected,
        /// which also needs isOccupiedLong.
        /// </summary>
        private void GetPositionForErgoEndOrRemoveEventSelected(List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    if (inst.name == "1A" && inst.isOccupiedRelease && selectedPosition == "1A")
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    if (item.Name != "") CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        /// <summary>
        /// Needs only isOccupiedLong on 1A. A 1A with both isOccupiedLong and isOccupiedRelease set
        /// qualifies here, in the method above, and in GetPositionForErgoStartEndEventSelected.
        /// </summary>
        private void GetPositionForErgoStartOrInsertEventSelected(List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (AProject.Instance inst in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    if (inst.name == "1A" && inst.isOccupiedLong && selectedPosition == "1A")
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    if (item.Name != "") CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

    }
}
