/*
 * Fills the CB_Location list with the positions on a peripheral where a scenario action or event
 * can still be placed. Each method is tied to one kind of action or event and checks the occupancy
 * flag that matters for it. It walks the instances and turns each qualifying one into a list item
 * through GetUserControlListBoxLocationScenario. The image name for that item comes from the
 * instance name, the number of instances and, for some layouts, the peripheral's panel type or
 * reference. Items whose Name stays empty are dropped, and the methods only append, so earlier
 * entries in CB_Location stay. Exceptions are logged at low priority through App.managedError and
 * not rethrown.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScnenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        #region ResistorsBack
        /// <summary>
        /// Adds one item for each instance whose isOccupiedToggle1 is false and whose name and
        /// count match a branch below. An instance matches at most one name block, so it adds zero
        /// or one item. The layout is read from listinput.Count: the same position name maps to
        /// different pictures for 1, 2, 3, 4, 5, 6 or 8 instances. Branches for a given name are
        /// tested in order, and the first match wins.
        /// </summary>
        private void GetPositionForErgoActionToggle1(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            // itemSelected is not assigned again in this method, so callers get an unnamed control
            // here and receive the actual choices through CB_Location.Items.
            itemSelected = new UC_ListBoxLocationScenario();

            // An exception inside the loop ends the whole loop, but items already added to
            // CB_Location stay there, and the error is only logged.
            try
            {
                foreach (Instance item in listinput)
                {


                    // Each instance starts from a new control whose WPF Name is the default empty
                    // string. It keeps that empty Name unless a branch below renames it, and the
                    // empty Name is what the final check uses to mean "no choice".
                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    // A position counts as free for this action only while isOccupiedToggle1 is
                    // false. Other occupancy flags are ignored here.
                    if (item.name == "1A" && item.isOccupiedToggle1 == false)
                    {
                        // For 1A, a count of 1 gives Btn1, 6 gives BtnHD6S, 2 gives BtnG, and
                        // every other count (3, 4, 5, 8…) falls to BtnHG.
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD6S", out obj);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHG", out obj);
                        }
                    }
                    if (item.name == "1B" && item.isOccupiedToggle1 == false)
                    {
                        // The count-2 branch below applies only when the first instance is not 1A.
                        // For [1A, 1B], 1A gets BtnG, while 1B skips the 6 and 3 tests and ends on
                        // BtnBG. For [1B, 2B], 1B gets BtnG.
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out obj);
                        }
                        else if (listinput.Count == 2 && listinput[0].name != "1A")
                        {
                            GetUserControlListBoxLocationScenario("BtnG", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD6S", out obj);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnD6S", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out obj);
                        }
                    }
                    // For 2A, 6 instances give BtnHM6S, 2 give BtnD, and anything else gives
                    // BtnHD.
                    if (item.name == "2A" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHM6S", out obj);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out obj);
                        }
                    }
                    // For 2B, 3 instances map to BtnM6S, the same count that sends 1B to BtnD6S
                    // and 3B to BtnG6S.
                    if (item.name == "2B" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBM6S", out obj);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out obj);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnM6S", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out obj);
                        }
                    }
                    // 3A only has a picture for the six-instance layout. With any other count obj
                    // keeps its empty Name and nothing is added for this instance.
                    if (item.name == "3A" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHG6S", out obj);
                        }
                    }
                    // 3B is listed only with 6 or 3 instances; other counts add nothing.
                    if (item.name == "3B" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG6S", out obj);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnG6S", out obj);
                        }
                    }
                    #region [ Scenario Add FlexTouch ]
                    // For numbered positions the bedside-panel tests run first, so panel layouts
                    // win over the generic count rules. For item "1": 5 instances on a standard
                    // panel give BtnFlexBSP5x1, and 5 on a non-panel device reach the Count < 6
                    // rule and give BtnHG. 4 on a non-custom device go through
                    // MapImagesStdDevice2FlexCust4Touch. Counts of 7 or above 8 match nothing.
                    if (item.name == "1" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out obj);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out obj);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out obj);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out obj);
                        }
                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out obj);
                        }
                        else if (listinput.Count == 4)
                        {
                            // The helper gets the standard picture name as a default. Whatever
                            // string it returns becomes both the control Name and the image file
                            // name.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out obj);
                        }
                        else if (listinput.Count < 6)
                        {
                            // Count 4 is always taken by the branch above, so this rule only sees
                            // counts 1, 2, 3 and 5 that no panel test claimed. A count of 1
                            // reaches it only when the device is not a single-scene plate.
                            GetUserControlListBoxLocationScenario("BtnHG", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            // Six-instance devices that are not custom bedside panels get their
                            // picture through MapImagesStdDevice2Flex6Touch, starting from the
                            // standard six-button name.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            // These three references select the picture set ending in 8SV, and any
                            // other reference uses the 8S set. The test is exact, case-sensitive
                            // string equality, so a reference with different case or padding goes
                            // to the 8S set.
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8S", out obj);
                            }
                        }
                    }
                    // Same ladder as item "1" without the single-scene plate test. A one-instance
                    // list therefore falls to the Count < 6 rule and gives BtnBG.
                    if (item.name == "2" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out obj);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out obj);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out obj);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out obj);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out obj);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            // With 8 instances and one of the three references, item "2" gets
                            // BtnHD8SV; otherwise it gets BtnBD8S.
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBD8S", out obj);
                            }
                        }
                    }
                    // Item "3" follows the same order as item "2"; the standard pictures are BtnHD
                    // for small counts and the mapped BtnHM6S for six instances.
                    if (item.name == "3" && item.isOccupiedToggle1 == false)
                    {

                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out obj);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out obj);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out obj);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out obj);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out obj);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                // Example: an eight-instance device with reference H4652 shows
                                // item "3" as BtnHMG8SV, while any other reference shows BtnHMD8S.
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out obj);
                            }
                        }
                    }
                    // Item "4" mirrors item "3", using BtnBD for small counts and the mapped
                    // BtnBM6S for six instances.
                    if (item.name == "4" && item.isOccupiedToggle1 == false)
                    {

                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out obj);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out obj);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out obj);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out obj);
                        }
                        else if (listinput.Count == 4)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out obj);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out obj);
                            }
                        }
                    }
                    // Item "5" has no count-4 or Count < 6 rule. A five-instance device that is
                    // neither kind of bedside panel therefore adds nothing for position 5, and
                    // neither does any list with 7 or fewer than 5 instances.
                    if (item.name == "5" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out obj);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out obj);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out obj);
                            }
                        }
                    }
                    // Item "6" only appears with 6 or 8 instances, and custom bedside panels take
                    // precedence over the mapped six-button picture.
                    if (item.name == "6" && item.isOccupiedToggle1 == false)
                    {
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        {
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out obj);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out obj);
                        }
                        else if (listinput.Count == 8)
                        {
                            if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                            {
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out obj);
                            }
                            else
                            {
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out obj);
                            }
                        }
                    }
                    // Positions 7 and 8 do not check the count, because only the reference decides
                    // the picture.
                    if (item.name == "7" && item.isOccupiedToggle1 == false)
                    {
                        if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnHG8S", out obj);
                        }
                    }
                    // Same reference test as position 7; the 8SV set gives BtnBD8SV and the 8S set
                    // gives BtnBG8S.
                    if (item.name == "8" && item.isOccupiedToggle1 == false)
                    {
                        if (input.reference == "067592"
                                || input.reference == "H4652"
                                || input.reference == "LN4652")
                        {
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out obj);
                        }
                        else
                        {
                            GetUserControlListBoxLocationScenario("BtnBG8S", out obj);
                        }
                    }
                    #endregion
                    // An empty Name means no branch matched this instance, either because the flag
                    // was set or because the count had no picture, so the instance is skipped.
                    if (obj.Name != "")
                    {
                        // Items are appended in listinput order, so the list shows positions in
                        // the order the instances are stored.
                        CB_Location.Items.Add(obj);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is logged with low priority and the general error code, and the
                // method returns normally with whatever was added so far.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds one list item: the given name becomes the control's Name and selects its picture.
        /// All position methods here use it, and they treat a non-empty Name on the result as "show
        /// this item".
        /// </summary>
        public void GetUserControlListBoxLocationScenario(string nameBtn, out UC_ListBoxLocationScenario itemListBox)
        {
            // A new control is created on every call, so the out value is never null, even when
            // the rest fails.
            itemListBox = new UC_ListBoxLocationScenario();

            try
            {
                // Name is set before the picture is loaded, so if loading the image fails the
                // control still carries its name and the caller still adds it. WPF rejects a name
                // that is not a valid XAML name with an ArgumentException; in that case Name stays
                // empty and callers skip the item.
                itemListBox.Name = nameBtn;
                // The picture path is built from the name, for example "BtnHG" becomes
                // "Btn/Location/BtnHG.png". The control's current Source is passed along with it.
                itemListBox.IM_Location.Source = images.ReturnBuildingImages(@"Btn/Location/" + nameBtn + ".png", itemListBox.IM_Location.Source);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Uses the plain isOccupied flag and only offers pairs. An entry is produced from an A
        /// instance whose matching B instance is also free, and B instances never add an entry of
        /// their own. Example: [1A, 1B, 2A, 2B] all free gives BtnG and BtnD; if 2B is taken, only
        /// BtnG.
        /// </summary>
        private void GetPositionForErgoInsertRemoveEvent(List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance item in listinput)
                {


                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupied == false)
                    {
                        // The whole list is scanned for the partner, so it does not have to follow
                        // 1A. The scan does not stop at the first match, and a repeated free 1B
                        // just rebuilds the same BtnG item.
                        foreach (Instance _item in listinput)
                        {
                            if (_item.name == "1B" && _item.isOccupied == false)
                            {
                                GetUserControlListBoxLocationScenario("BtnG", out obj);
                            }
                        }

                    }
                    // A one-instance list cannot contain 1B, so this never competes with the pair
                    // rule above. A lone free 1A is offered as Btn1.
                    if (item.name == "1A" && item.isOccupied == false && listinput.Count == 1)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    // This scan stops at the first free 2B, so at most one BtnD item is built for
                    // each 2A.
                    if (item.name == "2A" && item.isOccupied == false)
                    {
                        foreach (Instance _item in listinput)
                        {
                            if (_item.name == "2B" && _item.isOccupied == false)
                            {
                                GetUserControlListBoxLocationScenario("BtnD", out obj);
                                break;
                            }
                        }
                    }
                    // A free A instance whose partner is taken or absent keeps its empty Name and
                    // is left out here.
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }


                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Offers only 1A, and only when both its long and release slots are free. The instance
        /// count is not checked.
        /// </summary>
        private void GetPositionForErgoStartEndEvent(List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance item in listinput)
                {

                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupiedLong == false
                        && item.isOccupiedRelease == false)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// 1A is offered only when both toggle slots are free, because this action takes both of
        /// them.
        /// </summary>
        private void GetPositionForErgoMinMaxLevelLuminosity(List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();

            try
            {
                foreach (Instance item in listinput)
                {


                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupiedToggle1 == false && item.isOccupiedToggle2 == false)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Only the release slot of 1A is checked; its other flags do not matter here.
        /// </summary>
        private void GetPositionForErgoRemoveEvent(List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance item in listinput)
                {

                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupiedRelease == false)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Only the long slot of 1A is checked, which makes this the counterpart of
        /// GetPositionForErgoRemoveEvent.
        /// </summary>
        private void GetPositionForErgoInsertEvent(List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();
            try
            {
                foreach (Instance item in listinput)
                {

                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupiedLong == false)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Unlike GetPositionForErgoActionToggle1, this only covers a one-instance device. A free
        /// 1A on any larger list adds nothing.
        /// </summary>
        private void GetPositionForErgoActionRGS(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();

            try
            {
                foreach (Instance item in listinput)
                {

                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A"
                        && item.isOccupiedToggle1 == false
                        && listinput.Count == 1)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Offers the position that is already taken by toggle1 instead of a free one, but only
        /// when the selectedPosition field equals "1A". The same control is handed back through
        /// itemSelected.
        /// </summary>
        private void GetPositionForErgoActionRGSSelected(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();

            try
            {
                foreach (Instance item in listinput)
                {
                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    // All three conditions are required. If toggle1 is free, or selectedPosition
                    // holds anything else, the instance is skipped and itemSelected stays the
                    // unnamed control from the start.
                    if (item.name == "1A"
                        && item.isOccupiedToggle1 == true
                        && selectedPosition == "1A")
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out obj);
                        }
                        // itemSelected refers to the same instance that is added to CB_Location
                        // just below. With more than one instance obj is still unnamed, so
                        // itemSelected gets an empty control and nothing is added.
                        itemSelected = obj;
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same as GetPositionForErgoActionRGS but checks the toggle2 slot, so a 1A taken only on
        /// toggle1 is still offered here.
        /// </summary>
        private void GetPositionForErgoActionNoRGS(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();

            try
            {
                foreach (Instance item in listinput)
                {
                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    if (item.name == "1A" && item.isOccupiedToggle2 == false && listinput.Count == 1)
                    {
                        GetUserControlListBoxLocationScenario("Btn1", out obj);
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// The toggle2 counterpart of GetPositionForErgoActionRGSSelected. It lists 1A when that
        /// slot is taken and selectedPosition is "1A", and returns the same control through
        /// itemSelected.
        /// </summary>
        private void GetPositionForErgoActionNoRGSSelected(Peripheral input, List<Instance> listinput, out UC_ListBoxLocationScenario itemSelected)
        {
            itemSelected = new UC_ListBoxLocationScenario();

            try
            {
                foreach (Instance item in listinput)
                {


                    UC_ListBoxLocationScenario obj = new UC_ListBoxLocationScenario();

                    // With a taken toggle2 and selectedPosition "1A" this branch always runs, but
                    // only a one-instance list gives the control a name.
                    if (item.name == "1A" && item.isOccupiedToggle2 == true && selectedPosition == "1A")
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out obj);
                        }
                        // The item handed back is the one added below when it is named; with more
                        // than one instance it is an empty control that is not added.
                        itemSelected = obj;
                    }
                    if (obj.Name != "")
                    {
                        CB_Location.Items.Add(obj);
                    }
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
