/*
 * Builds the location entry for the position the user picked (held in selectedPosition) on a
 * peripheral and adds it to CB_Location; it also controls how the scenario window closes.
 * GetPositionForErgoOnOffOneBtnSelected walks the peripheral's instances. For the occupied
 * instance whose name equals selectedPosition, it picks a control key from the instance name, the
 * number of instances, whether CommonHelpers.IsAFlexBedsidePanelStd or IsAFlexBedsidePanelCust
 * accepts the peripheral, and for some layouts the peripheral reference.
 * GetUserControlListBoxLocationScenario turns that key into a control, which is added to
 * CB_Location and handed back through the out parameter. Window_KeyDown and Window_Closing share
 * the ALT_F4 field: the key handler raises it and the closing handler consumes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using System.ComponentModel;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        #region Functions
        /// <summary>
        /// Every branch needs three things at once: the instance name equals selectedPosition, the
        /// instance is occupied, and the name is the one that branch handles. The key is then
        /// chosen mainly from listinput.Count, so the same position maps to different keys for
        /// lists of 1, 2, 3, 6 or 8 instances. When no instance qualifies, itemSelected stays the
        /// blank control created at the start.
        /// </summary>
        private void GetPositionForErgoOnOffOneBtnSelected(AProject.Peripheral input, List<AProject.Instance> listinput, out Product_Configuration_Tool.UC.Tools.Configuration.UC_ListBoxLocationScenario itemSelected)
        {
            // An out parameter must be assigned on every normal return, and the catch below
            // swallows errors. So a blank control is set first, and callers get it unchanged when
            // nothing matches or an exception happens before any match.
            itemSelected = new UC.Tools.Configuration.UC_ListBoxLocationScenario();                        
            try
            {
                // Every instance is tested against every branch, but only instances carrying the
                // selected name can produce an item. With duplicate names, each matching instance
                // is added to CB_Location and the last one becomes itemSelected.
                foreach (AProject.Instance instance in listinput)
                {
                    // A fresh control per instance, so a key chosen for one instance never carries
                    // into the next. It stays unnamed when no branch or inner condition matches.
                    UC.Tools.Configuration.UC_ListBoxLocationScenario item = new UC.Tools.Configuration.UC_ListBoxLocationScenario();
                    if (instance.name == "1A" && instance.isOccupied && selectedPosition == "1A")
                    {
                        // Count alone picks the key here: 1 gives Btn1, 6 gives BtnHD6S and 2
                        // gives BtnG. Any other count, for example 3 or 8, falls to BtnHG.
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
                    if (instance.name == "1B" && instance.isOccupied && selectedPosition == "1B")
                    {
                        // Count 2 gives BtnG only when the first instance is not named 1A. With
                        // listinput [1A, 1B] that test fails, counts 6 and 3 don't match, and the
                        // else picks BtnBG.
                        if (listinput.Count == 1)
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        else if(listinput.Count == 2 && listinput[0].name != "1A")
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        else if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        itemSelected = item;
                    }
                    if (instance.name == "2A" && instance.isOccupied && selectedPosition == "2A")
                    {
                        // Positions 2A and 2B both give BtnD for a count of 2; any count not
                        // listed falls to the last else, which is BtnHD for 2A.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        else if (listinput.Count == 2)
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        itemSelected = item;
                    }
                    if (instance.name == "2B" && instance.isOccupied && selectedPosition == "2B")
                    {
                        // Like 2A, but a count of 3 gets its own key BtnM6S and the fallback is
                        // BtnBD.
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
                    if (instance.name == "3A" && instance.isOccupied && selectedPosition == "3A")
                    {
                        // Only a count of 6 sets a key. For any other count, item stays unnamed
                        // and itemSelected is still replaced by it, so the caller receives the
                        // unnamed control and nothing is added to CB_Location.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                        itemSelected = item;
                    }
                    if (instance.name == "3B" && instance.isOccupied && selectedPosition == "3B")
                    {
                        // Counts 6 and 3 have keys; any other count leaves item unnamed, as for
                        // 3A.
                        if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                        else if (listinput.Count == 3)
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);
                        itemSelected = item;
                    }

                    // Flex
                    if (instance.name == "1" && instance.isOccupied && selectedPosition == "1")
                    {
                        // Order matters: the IsAFlexBedsidePanelStd and IsAFlexBedsidePanelCust
                        // tests come before the generic count < 6 test, or a 4- or 5-instance
                        // panel would get BtnHG. A count of 4 maps to a panel key only when
                        // IsAFlexBedsidePanelCust holds; otherwise it falls to BtnHG. A count of
                        // 7, or one above 8, matches nothing and leaves item unnamed.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);
                        else if (listinput.Count == 8)
                        {
                            // Three references select the keys ending in V, and every other
                            // reference with 8 instances uses the plain key. The same three
                            // references are tested in every eight-instance branch below, so a new
                            // reference must be added to each of them.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);
                        }
                        itemSelected = item;
                    }
                    if (instance.name == "2" && instance.isOccupied && selectedPosition == "2")
                    {
                        // Same ladder as position 1 with keys ending in x2. A 5-instance list that
                        // neither helper accepts gives BtnBG, and a 6-instance one gives BtnBD6S.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);
                        }
                        itemSelected = item;
                    }
                    if (instance.name == "3" && instance.isOccupied && selectedPosition == "3")
                    {
                        // Same ladder again with x3 keys; the generic fallbacks are BtnHD under 6
                        // instances and BtnHM6S at 6.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out item);
                        }
                        itemSelected = item;
                    }
                    if (instance.name == "4" && instance.isOccupied && selectedPosition == "4")
                    {
                        // Same ladder with x4 keys; the generic fallbacks are BtnBD under 6
                        // instances and BtnBM6S at 6.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out item);
                        else if (listinput.Count < 6)
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBM6S", out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out item);
                        }
                        itemSelected = item;
                    }
                    if (instance.name == "5" && instance.isOccupied && selectedPosition == "5")
                    {
                        // Position 5 has no count-4 or count < 6 test, so a 4-instance list, or a
                        // 5-instance list that neither helper accepts, leaves item unnamed. At
                        // count 5, both helpers lead to BtnFlexBSP5x5.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out item);
                        }
                        itemSelected = item;
                    }
                    if (instance.name == "6" && instance.isOccupied && selectedPosition == "6")
                    {
                        // Position 6 has a panel key only when IsAFlexBedsidePanelCust holds at
                        // count 6. Otherwise 6 gives BtnBG6S, 8 goes by reference, and any other
                        // count leaves item unnamed.
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out item);
                        else if (listinput.Count == 6)
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out item);
                        }
                        itemSelected = item;
                    }
                    // Slots "7" and "8" are tested on isOccupied like the others, but
                    // they do not check the slot count at all.
                    if (instance.name == "7" && instance.isOccupied && selectedPosition == "7")
                    {
                        // Only the reference decides here, choosing between the V key and the
                        // plain key for this position.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);
                        itemSelected = item;
                    }
                    if (instance.name == "8" && instance.isOccupied && selectedPosition == "8")
                    {
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item);
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);
                        itemSelected = item;
                    }

                    // Only items whose Name was changed from its empty default by a lookup reach
                    // CB_Location, so an instance that matched no key adds nothing.
                    if (item.Name != "")
                    {
                        // Items are appended, not swapped in, so whatever CB_Location already held
                        // before the call stays in the list.
                        CB_Location.Items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged at low priority and swallowed. Items already added to
                // CB_Location stay, and itemSelected keeps its last assigned value.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }
        #endregion

        #region Events controls 
        /// <summary>
        /// A close that comes while Window_KeyDown has raised ALT_F4 is cancelled once and the flag
        /// is cleared, so the next close request goes through.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
            }
            else
            {
                //Release le focus du parent.
                if (this.Owner != null)
                {
                    // Only done when the window has an owner; Activate brings that owner window to
                    // the foreground as this one closes.
                    this.Owner.Activate();
                }
            }
        }

        /// <summary>
        /// Reads the live keyboard state rather than e.Key, so the flag is raised on any key-down
        /// event that arrives while an Alt key and F4 are both held.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //Gestion de l'appui sur les touches.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightAlt))
            {
                if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F4))
                {
                    // The flag stays set until Window_Closing consumes it, so if no close follows
                    // straight away, the next close request is still cancelled once.
                    ALT_F4 = true;
                }
            }
        }
        #endregion

        #region Events Button control

        private void CB_Location_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }
        #endregion
    }
}
