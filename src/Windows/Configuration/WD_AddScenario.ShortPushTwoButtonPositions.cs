/*
 * Fills the CB_Location list of the WD_AddScenario window with one selectable location entry for
 * each free position of a peripheral, in two modes. The short-push method works on single
 * positions whose short press is free. The on/off method works on pairs of positions that are both
 * free. Each method walks the peripheral's instances and picks an image key from the instance
 * name, the number of instances in the list, and for some cases a CommonHelpers classification or
 * the peripheral's reference. It then gets a control for that key through
 * GetUserControlListBoxLocationScenario and appends it. Neither method clears CB_Location, so
 * whatever the list already holds stays and new entries are added after it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC.Tools.Configuration;
using ICSharpCode.SharpZipLib.Zip;
using Product_Configuration_Tool.ClassesRessouces;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    
    public partial class WD_AddScenario 
    {
        /// <summary>
        /// Adds a location entry for every instance whose isOccupiedShort flag is false. The image
        /// key is chosen in this order: the instance name picks a block, then listinput.Count picks
        /// the layout. For numbered positions, the CommonHelpers flex checks or the peripheral
        /// reference can override the count-based choice. The instance names are compared one by
        /// one in separate if statements, so an instance with an unlisted name or an occupied short
        /// press produces no entry.
        /// </summary>
        private void GetPositionForErgoActionShortPush(Peripheral input, List<Instance> listinput, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
        {
            // The out parameter is assigned before the try block so it is set on every path,
            // including the one that ends in the catch block.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance instance in listinput)
                {
                    // A new control is created for each instance so that a position matching no
                    // branch cannot carry over the control chosen for the previous position. The
                    // call through out replaces this control whenever a branch matches.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();
                    // The count decides the image for 1A. For example, 1 gives Btn1, 6 gives
                    // BtnHD6S and 2 gives BtnG. Any other count, such as 3 or 4, falls to BtnHG.
                    if (instance.name == "1A" && !instance.isOccupiedShort)
                    {
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1",out item);
                        else if(listinput.Count == 6 )
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);
                        else if(listinput.Count == 2 )
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                    }
                    // The Count == 2 test also requires that the first list entry is not 1A. When
                    // the list is [1A, 1B], the 1B instance skips that branch and the 3 and 6
                    // branches, and falls to BtnBG. When 1B comes first or stands with another
                    // name, it gets BtnG.
                    if (instance.name == "1B" && !instance.isOccupiedShort)
                    {
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        else if (listinput.Count == 2 && listinput[0].name !="1A")
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else if(listinput.Count == 3 )
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        else if (listinput.Count == 6 )
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                    }
                    // For 2A, a count of 6 gives BtnHM6S and a count of 2 gives BtnD. Every other
                    // count, including 3, gives BtnHD.
                    if (instance.name == "2A" && !instance.isOccupiedShort)
                    {
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                    }
                    // For 2B, a count of 3 gives BtnM6S, while for 2A a count of 3 falls to its
                    // default. Counts other than 2, 3 and 6 give BtnBD.
                    if (instance.name == "2B" && !instance.isOccupiedShort)
                    {
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBM6S", out item);
                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        else if(listinput.Count == 3 )
                            GetUserControlListBoxLocationScenario("BtnM6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                    }
                    // 3A gets BtnHG6S whatever the count of the list.
                    if (instance.name == "3A" && !instance.isOccupiedShort)
                    {                        
                        GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                    }
                    // A count of 3 selects BtnG6S. Every other count, for example 6, gives
                    // BtnBG6S.
                    if (instance.name == "3B" && !instance.isOccupiedShort)
                    {
                        if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                    }
                    // For numbered positions, the order of tests matters. The flex bedside panel
                    // checks for 4, 5 and 6 come first, then the single-scene touch plate for a
                    // count of 1. After that, Count == 4 is tested before Count < 6, so a
                    // four-position device takes the mapped image rather than plain BtnHG.
                    if (instance.name == "1" && !instance.isOccupiedShort)
                    {
                        // Worked cases for position 1. A count of 5 on a standard flex bedside
                        // panel gives BtnFlexBSP5x1, and a count of 3 gives BtnHG. A count of 6
                        // that is not a custom panel goes through MapImagesStdDevice2Flex6Touch
                        // with BtnHD6S. A count of 7, or above 8, matches no branch, so no entry
                        // is added.
                        if(listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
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
                            // With eight positions, the peripheral reference picks between two
                            // image sets. One of the three listed references gives the SV key, and
                            // any other reference gives the 8S key. The same three-way test is
                            // repeated in each eight-position branch below.
                            if(input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);
                        }
                    }
                    // Position 2 follows the same order of tests as position 1, with its own keys.
                    // The base image passed to the mapping helpers is BtnBG for four positions and
                    // BtnBD6S for six.
                    if (instance.name == "2" && !instance.isOccupiedShort)
                    {
                        if(listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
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
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);
                        }
                    }
                    // Position 3 follows the same order of tests, with BtnHD as the base for four
                    // positions and BtnHM6S for six.
                    if (instance.name == "3" && !instance.isOccupiedShort)
                    {
                        if(listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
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
                    }
                    // Position 4 follows the same order of tests, with BtnBD as the base for four
                    // positions and BtnBM6S for six.
                    if (instance.name == "4" && !instance.isOccupiedShort)
                    {
                        if(listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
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
                    }
                    // Position 5 has no branch for a count below 5, or for a count of 5 without a
                    // flex bedside panel. In those cases the instance is skipped.
                    if (instance.name == "5" && !instance.isOccupiedShort)
                    {
                        // For a count of 5, the standard and custom flex bedside panels lead to
                        // the same key, BtnFlexBSP5x5.
                        if(listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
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
                    }
                    // Position 6 only gets an image when the count is 6 or 8. Any other count adds
                    // nothing for it.
                    if (instance.name == "6" && !instance.isOccupiedShort)
                    {
                        if(listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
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
                    }
                    // Positions "7" and "8" check isOccupiedShort like the others.
                    // They only take eight-button images and do not check the count.
                    if (instance.name == "7" && !instance.isOccupiedShort)
                    {
                        // The image is chosen by the same reference test as in the eight-position
                        // branches above.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);
                    }
                    // Position 8 uses the same reference test, with its own pair of keys.
                    if (instance.name == "8" && !instance.isOccupiedShort)
                    {
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);
                    }

                    // The control is added only when its Name is not empty. A control added here
                    // stays in CB_Location even if a later instance throws.
                    if (item.Name != "")
                        CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the loop at the failing instance and is passed to
                // App.managedError at low priority. It is not rethrown, so the caller continues
                // with the entries already added.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds one location entry per free pair of positions, for a two-button on/off action.
        /// Occupancy here is read from isOccupied, not from isOccupiedShort. Each pair is keyed on
        /// its first member, and the nested loops search the whole list for the partner. The pairs
        /// are 1A with 1B, 2A with 2B, 3A with 3B, 1 with 2, 3 with 4, 5 with 6 and 7 with 8, plus
        /// 2 with 4 when the count is 2.
        /// </summary>
        private void GetPositionForErgoOnOffTwoBtn(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // This is assigned first so the out parameter is set on every path, including the
            // catch block.
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance instance in listinput)
                {
                    // A new control for each instance keeps an unmatched instance from reusing the
                    // previous instance's control.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();
                    // A free 1A searches the list for a free 1B to form the pair.
                    if (instance.name == "1A" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "1B" && !instance1.isOccupied)
                            {
                                // Six positions give BtnD6S. Any other count with both 1A and 1B
                                // free gives BtnG.
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnD6S", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnG", out item);
                                // Stops the search at the first free partner found.
                                break;
                            }
                        }
                    }
                    // This test runs after the pair search and can replace its result in the same
                    // pass. With the list [1A, 1B] it sets BtnG again. With a single 1A, no 1B is
                    // found, so the item is only set here, to Btn1.
                    if (instance.name == "1A" && !instance.isOccupied && listinput.Count == 2 && listinput[0].name == "1A")
                    {                        
                        GetUserControlListBoxLocationScenario("BtnG", out item);
                    }
                    else if(instance.name == "1A" && !instance.isOccupied && listinput.Count == 1)
                    {
                        // This handles a one-position list, where 1A has no partner and is offered
                        // alone.
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                    }

                    // 1B gets an entry of its own only when it is the sole position, or when a
                    // two-position list does not start with 1A. With [1A, 1B], the pair is offered
                    // through 1A instead.
                    if (instance.name == "1B" && !instance.isOccupied && listinput.Count == 1)
                    {                        
                        GetUserControlListBoxLocationScenario("Btn1", out item);
                    }
                    else if(instance.name == "1B" && !instance.isOccupied && listinput.Count == 2 && listinput[0].name !="1A")
                    {
                        GetUserControlListBoxLocationScenario("BtnG", out item);
                    }
                    // A free 2A searches for a free 2B. Six positions give BtnM6S and other counts
                    // give BtnD.
                    if (instance.name == "2A" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "2B" && !instance1.isOccupied)
                            {
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnM6S", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnD", out item);
                                break;
                            }
                        }
                        // With a count of 2, a free 2A gives BtnD even when no free 2B was found,
                        // because this test is separate from the partner search.
                        if (instance.name == "2A" && !instance.isOccupied && listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                    }
                    // 2B gets BtnD on its own only in a two-position list.
                    if (instance.name == "2B" && !instance.isOccupied && listinput.Count == 2)
                    {
                        GetUserControlListBoxLocationScenario("BtnD", out item);
                    }
                    // A free 3A with a free 3B always gives BtnG6S, whatever the count.
                    if (instance.name == "3A" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "3B" && !instance1.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("BtnG6S", out item);
                                break;
                            }
                        }
                    }
                    // Position 1 pairs with position 2. A count of 4, or any count below 6, gives
                    // BtnG. A count of 6 gives BtnD6S, and a count of 8 uses the reference test. A
                    // count of 7 sets nothing.
                    if (instance.name == "1" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "2" && !instance1.isOccupied)
                            {
                                if (listinput.Count == 4)
                                    GetUserControlListBoxLocationScenario("BtnG", out item);
                                else if (listinput.Count < 6)
                                    GetUserControlListBoxLocationScenario("BtnG", out item);
                                else if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnD6S", out item);
                                else if (listinput.Count == 8)
                                {
                                    // One of the three listed references selects the SV key. Any
                                    // other reference selects the 8S key.
                                    if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                        GetUserControlListBoxLocationScenario("BtnH8SV", out item);
                                    else
                                        GetUserControlListBoxLocationScenario("BtnD8S", out item);
                                }
                                break;
                            }
                        }
                    }
                    // In a two-position list, position 2 is paired with position 4 and gets
                    // Btn2Push.
                    if (instance.name == "2" && !instance.isOccupied &&listinput.Count == 2)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "4" && !instance1.isOccupied)
                            {
                                GetUserControlListBoxLocationScenario("Btn2Push", out item);
                                break;
                            }
                        }
                    }
                    // Position 3 pairs with position 4. A count below 6 gives BtnD, 6 gives BtnM6S
                    // and 8 uses the reference test.
                    if (instance.name == "3" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "4" && !instance1.isOccupied)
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
                                break;
                            }
                        }
                    }
                    // Position 5 pairs with position 6, but only six- and eight-position lists get
                    // an image. The reference test applies to eight positions.
                    if (instance.name == "5" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "6" && !instance1.isOccupied)
                            {
                                // For a count of 6 the pair is shown as BtnG6S.
                                if (listinput.Count == 6)
                                    GetUserControlListBoxLocationScenario("BtnG6S", out item);
                                else if (listinput.Count == 8)
                                {
                                    if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                        GetUserControlListBoxLocationScenario("BtnMB8SV", out item);
                                    else
                                        GetUserControlListBoxLocationScenario("BtnMG8S", out item);
                                }
                            }
                        }
                    }
                    // Position 7 pairs with position 8 and takes an eight-position image chosen by
                    // the same reference test.
                    if (instance.name == "7" && !instance.isOccupied)
                    {
                        foreach (Instance instance1 in listinput)
                        {
                            if (instance1.name == "8" && !instance1.isOccupied)
                            {
                                if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                    GetUserControlListBoxLocationScenario("BtnB8SV", out item);
                                else
                                    GetUserControlListBoxLocationScenario("BtnG8S", out item);
                            }
                        }
                    }

                    // Only a control with a non-empty Name is appended, following the same rule as
                    // the short-push method.
                    if (item.Name != "")
                        CB_Location.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop at that instance and is passed to App.managedError at
                // low priority. The entries added before it remain in the list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
