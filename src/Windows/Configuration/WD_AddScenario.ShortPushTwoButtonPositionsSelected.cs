/*
 * Lists the button locations a scenario can be placed on for one peripheral. Both methods walk the
 * peripheral's instance list and match each instance against the window's selectedPosition field,
 * which they read but never change. For a match they pick a key from the instance name, the
 * instance count and, for eight-instance lists, the peripheral's reference.
 * GetUserControlListBoxLocationScenario turns that key into a control, which is added to
 * CB_Location and handed back through an out parameter so the caller can select it. One method
 * handles a single short-push position tested on isOccupiedShort; the other handles two-button
 * on/off pairs tested on isOccupied, where the partner instance must also be occupied. Exceptions
 * are passed to App.managedError rather than rethrown.
 */
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using System;
using System.Collections.Generic;
using System.Windows;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        #region MEMBERS
        #endregion

        #region METHODS
        /// <summary>
        /// Fills CB_Location with at most one entry per instance. An instance adds an entry only
        /// when its name matches selectedPosition and its short-push flag is set. Because of the
        /// selectedPosition test, normally only the chosen location is listed. The ergonomie
        /// parameter is never read here.
        /// </summary>
        private void GetPositionForErgoActionShortPushSelected(AProject.Peripheral input, List<AProject.Instance> listinput, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
        {
            // Assigned before the try, so the out parameter is set even when an exception is
            // caught. If no instance matches, the caller receives this fresh control.
            itemSelected = new UC_ListBoxLocationScenario();

            // An exception logs the error and ends the method. Controls already added to
            // CB_Location stay in the list, and itemSelected keeps its last assigned value.
            try
            {
                // Instances are handled one at a time. If several match, for example with
                // duplicate names, each of their controls is added and itemSelected ends up
                // holding the last one.
                foreach (AProject.Instance instanceDb in listinput)
                {
                    // A new control for each instance, so an instance that matches no branch
                    // cannot reuse the previous instance's control. The Name check after the
                    // branches then leaves it out.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    // The key depends only on the count: 1 gives Btn1, 6 gives BtnHD6S, 2 gives
                    // BtnG, and any other count, such as 4, gives BtnHG.
                    if (instanceDb.name == "1A" && instanceDb.isOccupiedShort && selectedPosition == "1A")
                    {
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1", out item);

                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);

                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG", out item);

                        // Every branch ends the same way: the control it obtained becomes
                        // itemSelected. It is then also added to CB_Location by the Name check at
                        // the end of the loop body.
                        itemSelected = item;
                    }

                    else if (instanceDb.name == "1B" && instanceDb.isOccupiedShort && selectedPosition == "1B")
                    {

                        // Test order matters here. With 2 instances, BtnG is used only when the
                        // first instance is not 1A. A two-instance list that starts with 1A fails
                        // the 6 and 3 tests and gets BtnBG.
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1", out item);

                        else if (listinput.Count == 2 && listinput[0].name != "1A")
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);

                        else if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG", out item);

                        itemSelected = item;
                    }

                    else if (instanceDb.name == "2A" && instanceDb.isOccupiedShort && selectedPosition == "2A")
                    {
                        // With 6 instances the key is BtnHM6S, with 2 it is BtnD, and any other
                        // count, such as 3 or 4, gives BtnHD.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);

                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);

                        else
                            GetUserControlListBoxLocationScenario("BtnHD", out item);

                        itemSelected = item;
                    }

                    else if (instanceDb.name == "2B" && instanceDb.isOccupiedShort && selectedPosition == "2B")
                    {

                        // A count of 2 gives BtnD, the same key the 2A branch uses. A count of 3
                        // gives BtnM6S, and other counts, such as 4, give BtnBD.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBM6S", out item);

                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        else if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnM6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBD", out item);

                        itemSelected = item;
                    }

                    else if (instanceDb.name == "3A" && instanceDb.isOccupiedShort && selectedPosition == "3A")
                    {

                        // Unlike the other named positions, 3A uses one key whatever the instance
                        // count.
                        GetUserControlListBoxLocationScenario("BtnHG6S", out item);

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "3B" && instanceDb.isOccupiedShort && selectedPosition == "3B")
                    {
                        // Three instances give BtnG6S; any other count gives BtnBG6S.
                        if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);

                        else
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);

                        itemSelected = item;
                    }

                    /*FlexTouch*/
                    else if (instanceDb.name == "1" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "1"))
                    {
                        // The bedside-panel tests come first because the general Count == 4 and
                        // Count < 6 tests below would otherwise catch 4 and 5. For example, 5
                        // instances on a peripheral that is neither bedside variant fall through
                        // to Count < 6 and get BtnHG. One instance gives Btn1 on a single-scene
                        // touch plate and BtnHG otherwise. Counts of 7 or above 8 choose no key.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out item);

                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                            GetUserControlListBoxLocationScenario("Btn1", out item);

                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            // For 8 instances, the three references listed get the V-suffixed key
                            // and every other reference gets BtnHD8S. The branches for touches 2
                            // to 8 repeat this reference test with their own key pairs.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);
                        }

                        // This is assigned even when no count test chose a key, for example with 7
                        // instances. In that case itemSelected is the fresh, unfilled control.
                        itemSelected = item;
                    }
                    else if (instanceDb.name == "2" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "2"))
                    {
                        // This follows the same ladder as touch 1 but has no single-scene touch
                        // plate test. One instance therefore falls through to Count < 6 and gets
                        // BtnBG.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out item);

                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the listed references get BtnHD8SV and all others
                            // get BtnBD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);
                        }

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "3" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "3"))
                    {
                        // Touch 3 uses the same order as touches 1 and 2. Four instances that are
                        // not a custom bedside panel get the mapped BtnHD key, and 1, 2, 3 or 5
                        // get BtnHD itself.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out item);

                        }

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "4" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "4"))
                    {
                        // Touch 4 uses the same ladder with the BtnBD family and BtnBM6S for six
                        // instances.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out item);
                        else if (listinput.Count == 4)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out item);
                        }

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "5" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "5"))
                    {
                        // Touch 5 has no Count == 4 or Count < 6 fallback. Five instances on a
                        // peripheral that is neither bedside variant choose no key, and
                        // itemSelected becomes the fresh control.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out item);
                        }

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "6" && instanceDb.isOccupiedShort && selectedPosition == CommonHelpers.MapFlexTouch2StdDevice(input, "6"))
                    {
                        // Touch 6 is handled only for 6 or 8 instances; every other count leaves
                        // the control unfilled.
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out item);
                        }

                        itemSelected = item;
                    }
                    else if (instanceDb.name == "7" && (instanceDb.isOccupiedShort) && selectedPosition == "7")
                    {
                        // Touches 7 and 8 appear only on eight-button devices. They are tested
                        // with isOccupiedShort like the others, and compared with
                        // selectedPosition directly, without the Flex mapping.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);

                        // Touches 7 and 8 choose their key from the reference alone and never look
                        // at the instance count.
                        itemSelected = item;
                    }

                    else if (instanceDb.name == "8" && (instanceDb.isOccupiedShort) && selectedPosition == "8")
                    {
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);

                        // After the branches, the control goes into CB_Location only when its Name
                        // is not empty. This leaves out instances that matched nothing and
                        // branches where no key was chosen.
                        itemSelected = item;
                    }
                    /*FlexTouch*/

                    if (item.Name != "")
                        CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null); }
        }

        /// <summary>
        /// Lists on/off locations that use two buttons. Every test is a separate if rather than an
        /// else-if chain, so later tests for the same instance can replace item, and only the
        /// control held at the end of the iteration is added. Pairs are matched when
        /// selectedPosition names the pair: 1A with 1B, 2A with 2B and 3A with 3B for "1", "2" and
        /// "3", and touch 1 with 2, 2 with 4, 3 with 4, 5 with 6 and 7 with 8 for "1", "2", "3",
        /// "5" and "7". Single positions 1A, 1B, 2A and 2B are also covered for lists of one or two
        /// instances.
        /// </summary>
        private void GetPositionForErgoOnOffTwoBtnSelected(AProject.Peripheral input, List<AProject.Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // Set before the try for the same reason as in the short-push method: the out
            // parameter must hold a value on every path, including after a caught exception.
            itemSelected = new UC_ListBoxLocationScenario();


            try
            {
                // The same selectedPosition can match tests for different instance names. For
                // example, "1" matches both the 1A pair test and the touch-1 pair test, but each
                // instance only meets the test that carries its own name.
                foreach (AProject.Instance instanceDb in listinput)
                {
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();


                    // The 1A/1B pair is offered when 1A is occupied and an occupied 1B is found
                    // anywhere in the list. Six instances give BtnD6S and any other count gives
                    // BtnG.
                    if (instanceDb.name == "1A" && instanceDb.isOccupied && selectedPosition == "1")
                    {
                        // The partner is searched for across the whole list, not just the next
                        // element. The break stops at the first occupied 1B.
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "1B" && instance.isOccupied)
                            {
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnD6S", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnG", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // The single 1A position with BtnG is listed only for a two-instance list
                    // whose first element is 1A.
                    if (instanceDb.name == "1A" && instanceDb.isOccupied && selectedPosition == "1A" && listinput.Count == 2 && listinput[0].name == "1A")
                    {
                        GetUserControlListBoxLocationScenario("BtnG", out item);
                        itemSelected = item;
                    }

                    // une seule position disponible pour display 1 bp vers la gauche
                    else if (instanceDb.name == "1A" && instanceDb.isOccupied && selectedPosition == "1A" && listinput.Count == 1)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    // The 1B tests do not look at selectedPosition. A one-instance list with 1B
                    // occupied gets Btn1 whatever the current selection.
                    if (instanceDb.name == "1B" && instanceDb.isOccupied && listinput.Count == 1)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                        itemSelected = item;
                    }

                    else if (instanceDb.name == "1B" && instanceDb.isOccupied && listinput.Count == 2 && listinput[0].name != "1A")
                    {
                        // A two-instance list whose first element is not 1A gets BtnG for an
                        // occupied 1B, again without a selectedPosition test.
                        GetUserControlListBoxLocationScenario("BtnG", out item);
                        itemSelected = item;
                    }

                    // The 2A/2B pair needs both instances occupied. Six instances give BtnM6S and
                    // any other count gives BtnD.
                    if (instanceDb.name == "2A" && instanceDb.isOccupied && selectedPosition == "2")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "2B" && instance.isOccupied)
                            {
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnM6S", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnD", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // The single 2A position is offered only with exactly two instances and always
                    // uses BtnD.
                    if (instanceDb.name == "2A" && instanceDb.isOccupied && selectedPosition == "2A" && listinput.Count == 2)
                    {
                        GetUserControlListBoxLocationScenario("BtnD", out item);
                        itemSelected = item;
                    }

                    // The single 2B position also requires exactly two instances and uses the same
                    // BtnD key as 2A.
                    if (instanceDb.name == "2B" && instanceDb.isOccupied && listinput.Count == 2 && selectedPosition == "2B")
                    {
                        GetUserControlListBoxLocationScenario("BtnD", out item);
                        itemSelected = item;
                    }

                    // The 3A/3B pair uses BtnG6S whatever the instance count.
                    if (instanceDb.name == "3A" && instanceDb.isOccupied && selectedPosition == "3")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "3B" && instance.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("BtnG6S", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // Touch 1 pairs with an occupied touch 2. Fewer than 6 instances give BtnG,
                    // exactly 6 give BtnD6S, and 8 depend on the reference. With 7 instances no
                    // key is chosen, but itemSelected is still set to the unfilled control.
                    if (instanceDb.name == "1" && instanceDb.isOccupied && selectedPosition == "1")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "2" && instance.isOccupied)
                            {
                                if (listinput.Count < 6)
                                    GetUserControlListBoxLocationScenario("BtnG", out item);
                                else if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnD6S", out item);
                                else if (listinput.Count == 8)
                                {
                                    if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                        GetUserControlListBoxLocationScenario("BtnH8SV", out item);
                                    else
                                        GetUserControlListBoxLocationScenario("BtnD8S", out item);
                                }
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // Touch 2 pairs with touch 4, not touch 3, and always gets Btn2Push.
                    if (instanceDb.name == "2" && instanceDb.isOccupied && selectedPosition == "2")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "4" && instance.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("Btn2Push", out item);
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // Touch 3 also pairs with touch 4. Fewer than 6 instances give BtnD, 6 give
                    // BtnM6S, and 8 depend on the reference.
                    if (instanceDb.name == "3" && instanceDb.isOccupied && selectedPosition == "3")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "4" && instance.isOccupied)
                            {
                                if (listinput.Count < 6)
                                    GetUserControlListBoxLocationScenario("BtnD", out item);
                                else if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnM6S", out item);
                                else if (listinput.Count == 8)
                                {
                                    if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                        GetUserControlListBoxLocationScenario("BtnMH8SV", out item);
                                    else
                                        GetUserControlListBoxLocationScenario("BtnMD8S", out item);
                                }
                                itemSelected = item;
                                break;
                            }
                        }
                    }

                    // Touch 5 pairs with touch 6 only for 6 or 8 instances. Other counts choose no
                    // key.
                    if (instanceDb.name == "5" && instanceDb.isOccupied && selectedPosition == "5")
                    {
                        // This scan and the one for touches 7 and 8 have no break, so they run to
                        // the end of the list. With a single occupied partner the result is the
                        // same as stopping at it.
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "6" && instance.isOccupied)
                            {
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnG6S", out item);
                                else if (listinput.Count == 8)
                                {
                                    if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                        GetUserControlListBoxLocationScenario("BtnMB8SV", out item);
                                    else
                                        GetUserControlListBoxLocationScenario("BtnMG8S", out item);
                                }
                                itemSelected = item;
                            }
                        }
                    }

                    // Touch 7 pairs with touch 8. The reference alone picks between BtnB8SV and
                    // BtnG8S.
                    if (instanceDb.name == "7" && instanceDb.isOccupied && selectedPosition == "7")
                    {
                        foreach (AProject.Instance instance in listinput)
                        {
                            if (instance.name == "8" && instance.isOccupied)
                            {
                                if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                    GetUserControlListBoxLocationScenario("BtnB8SV", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnG8S", out item);
                                itemSelected = item;
                            }
                        }
                    }
                    // Only a control whose Name was set by one of the tests above is added to
                    // CB_Location; the rest are dropped.
                    if (item.Name != "")
                        CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null); }
        }
        #endregion
    }
}
