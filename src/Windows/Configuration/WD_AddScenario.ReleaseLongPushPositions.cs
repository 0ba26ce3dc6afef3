/*
 * Fills the CB_Location drop-down with the free key positions of one peripheral, for a release
 * action or for a long-push action. Both methods walk the peripheral's instance list, skip each
 * instance whose occupied flag for that action is set, and turn each remaining instance name into
 * a location key. The key depends on the instance name, the total number of instances in the list,
 * the media type, the peripheral's reference and several CommonHelpers tests on the peripheral.
 * Each key goes to GetUserControlListBoxLocationScenario, which returns the list entry that is
 * appended to CB_Location. The two methods differ only in the flag they read: isOccupiedRelease
 * for a release and isOccupiedLong for a long push.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        /// <summary>
        /// Ajoute à la liste déroulante les emplacements disponibles pour un relâchement
        /// </summary>
        private void GetPositionForErgoActionRelease(AProject.Peripheral input, List<AProject.Instance> listinput, MediaType media, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
        {
            // An out parameter must be assigned on every path, including the one through the catch
            // block, so itemSelected gets a new control before the try starts. Nothing later in
            // the method assigns it again.
            itemSelected = new UC_ListBoxLocationScenario();

            // Entries are added to CB_Location one instance at a time inside the loop. If an
            // exception stops the loop, entries added before the failure stay in the drop-down. A
            // null listinput makes the foreach throw a NullReferenceException, which the catch
            // block below handles.
            try
            {
                // Dents maison
                foreach (AProject.Instance instance in listinput)
                {
                    // Each instance starts with a new control. If no branch below calls
                    // GetUserControlListBoxLocationScenario, the final check expects this
                    // control's Name to be empty and adds nothing. The instance names are compared
                    // with distinct literals, so at most one block matches and each instance
                    // yields at most one entry. Duplicate names in the list each produce their own
                    // entry.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    // listinput.Count is the size of the whole list, occupied instances included,
                    // so an occupied neighbour still affects which key a free instance gets. For
                    // 1A the checks run 1, 6, 2 and then everything else.
                    if (instance.name == "1A" && !instance.isOccupiedRelease)
                    {
                        // A list holding a single instance maps 1A to Btn1, the same key that 1B
                        // and a single-scene touch plate key 1 use.
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // With six instances, 1A maps to BtnHD6S. In the six-instance layout,
                            // 1B, 2A, 2B, 3A and 3B each map to a different 6S key.
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            // Two instances: 1A maps to BtnG. For example, the list [1A, 1B] gives
                            // 1A the key BtnG, and 1B falls to the final else of its own block.
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        }
                        else
                        {
                            // Any other count (3, 4, 5, 7 and more) gives BtnHG, except for
                            // MECHANICAL media. In that case item keeps its empty Name and 1A is
                            // not offered.
                            if (media != MediaType.MECHANICAL)
                            {
                                GetUserControlListBoxLocationScenario("BtnHG", out item);
                            }
                        }
                    }

                    // For 1B the two-instance case has an extra test on the first list element, so
                    // the position of 1A in the list changes the result.
                    if (instance.name == "1B" && !instance.isOccupiedRelease)
                    {
                        if (listinput.Count == 1)
                        {
                            // A single 1B instance gets the same Btn1 key as a single 1A.
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 2 && (listinput[0].name != "1A"))
                        {
                            // Only used when the list has two instances and the first one is not
                            // named 1A. For [1A, 1B] this test is false, and so are the six and
                            // three tests, so 1B reaches the else branch and gets BtnBG.
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // Six instances give BtnBD6S, the 1B slot of the six-key layout.
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            // Three instances give BtnD6S. In the three-instance layout, 2B maps
                            // to BtnM6S and 3B maps to BtnG6S.
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        }
                        else
                        {
                            // Catches every count not handled above: two instances with 1A first,
                            // and four, five, seven or more. Unlike 1A and 2A, this branch has no
                            // MECHANICAL test, so 1B is offered whatever the media type.
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        }
                    }

                    // 2A follows the same pattern as 1A: a six-instance key, a two-instance key,
                    // and otherwise a key that depends on the media type.
                    if (instance.name == "2A" && !instance.isOccupiedRelease)
                    {
                        if (listinput.Count == 6)
                        {
                            // Six instances give BtnHM6S, the 2A slot of the six-key layout.
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            // Two instances give BtnD. The 2B block also returns BtnD for a
                            // two-instance list.
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        }
                        else
                        {
                            // For counts other than six and two, MECHANICAL media leaves item
                            // unset, so 2A is not offered. Any other media gives BtnHD.
                            if (media != MediaType.MECHANICAL)
                            {
                                GetUserControlListBoxLocationScenario("BtnHD", out item);
                            }
                        }
                    }

                    // 2B has no media test. Six, two and three instances each have their own key,
                    // and every other count gives BtnBD.
                    if (instance.name == "2B" && !instance.isOccupiedRelease)
                    {
                        if (listinput.Count == 6)
                        {
                            // Six instances give BtnBM6S, the 2B slot of the six-key layout.
                            GetUserControlListBoxLocationScenario("BtnBM6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            // Two instances give BtnD, as for 2A.
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            // Three instances give BtnM6S, which sits between the 1B and 3B keys
                            // of the three-instance layout.
                            GetUserControlListBoxLocationScenario("BtnM6S", out item);
                        }
                        else
                        {
                            // Every remaining count, one included, gives BtnBD.
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        }
                    }

                    // The count test is part of the condition, so 3A produces an entry only when
                    // the list has exactly six instances. For any other size it adds nothing.
                    if (instance.name == "3A" && !instance.isOccupiedRelease && listinput.Count == 6)
                    {
                        // BtnHG6S is the 3A slot of the six-key layout.
                        GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                    }

                    // 3B has no else branch, so it is offered only with six or three instances.
                    if (instance.name == "3B" && !instance.isOccupiedRelease)
                    {
                        if (listinput.Count == 6)
                        {
                            // Six instances give BtnBG6S.
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            // Three instances give BtnG6S. With 1B and 2B, this completes the
                            // three-instance layout of BtnD6S, BtnM6S and BtnG6S.
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);
                        }
                    }
                    // Dents standard
                    if (instance.name == "1" && !instance.isOccupiedRelease)
                    {
                        // The checks for key 1 run in a fixed order. Bedside-panel tests come
                        // first, then the single-scene touch plate, then count 4, then counts
                        // below six, then 6 and 8. A four-instance custom bedside panel therefore
                        // reaches BtnFlexBSP4x1 before the generic count 4 branch can run.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            // The standard bedside-panel test is paired only with a five-instance
                            // list. Standard panels of other sizes go on to the generic count
                            // branches below.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            // The custom bedside-panel test is checked for four, five and six
                            // instances, each with its own FlexBSP key.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            // A five-instance custom panel gets the same BtnFlexBSP5x1 key as a
                            // five-instance standard panel.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            // A six-instance custom panel gets BtnFlexBSP6x1, which stops the
                            // MapImagesStdDevice2Flex6Touch branch below from running for it.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out item);
                        }
                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                        { // Plaque tactile à une seule scène
                            // A single instance maps to Btn1 only if the peripheral passes the
                            // single-scene touch-plate test. A single instance that fails the test
                            // reaches the count-below-six branch and gets BtnHG.
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // This branch is reached for one, two, three or five instances once
                            // the earlier tests have failed. Four was taken above. For example, a
                            // five-instance peripheral that is not a bedside panel gets BtnHG
                            // here.
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three references listed select the keys ending
                            // in V, and any other reference selects the 8S keys. With seven
                            // instances, or more than eight, key 1 gets nothing.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);
                        }
                    }

                    // Key 2 follows the same order of tests as key 1 but has no single-scene
                    // touch-plate test, which only makes sense for a single instance.
                    if (instance.name == "2" && !instance.isOccupiedRelease)
                    {
                        // A five-instance standard bedside panel gives BtnFlexBSP5x2.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            // Custom bedside panels get a FlexBSP key whose second number is this
                            // key's number, 2.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            // A six-instance custom panel gives BtnFlexBSP6x2.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // One, two, three or five instances with no bedside match give BtnBG.
                            // Four instances were routed through MapImagesStdDevice2FlexCust4Touch
                            // just above, with BtnBG as the base key.
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Same three references as for key 1. They give BtnHD8SV, and any
                            // other eight-instance peripheral gets BtnBD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);

                        }
                    }

                    // Key 3 repeats the key 1 and key 2 pattern with its own base keys: BtnHD
                    // below six instances and BtnHM6S at six.
                    if (instance.name == "3" && !instance.isOccupiedRelease)
                    {
                        // A five-instance standard bedside panel gives BtnFlexBSP5x3.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            // A four-instance custom bedside panel gives BtnFlexBSP4x3. This test
                            // comes before the generic count 4 mapping branch.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            // A six-instance custom panel gives BtnFlexBSP6x3.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // One, two, three or five instances with no bedside match give BtnHD.
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // At six instances, the key comes from MapImagesStdDevice2Flex6Touch.
                            // It receives input and the base key BtnHM6S, and its return value is
                            // the key that is looked up.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHMG8SV, and any
                            // other reference gives BtnHMD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out item);
                        }
                    }

                    // Key 4 uses the same order of tests, with BtnBD below six instances and
                    // BtnBM6S at six.
                    if (instance.name == "4" && !instance.isOccupiedRelease)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            // A five-instance standard bedside panel gives BtnFlexBSP5x4.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            // A four-instance custom panel gives BtnFlexBSP4x4. Key 4 is the
                            // highest key that has a four-instance FlexBSP entry.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // One, two, three or five instances with no bedside match give BtnBD.
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // At six instances, MapImagesStdDevice2Flex6Touch receives the base
                            // key BtnBM6S.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHMD8SV, and any
                            // other reference gives BtnHMD8S's neighbour BtnBMD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out item);
                        }
                    }

                    // Key 5 has no branch for four instances or for counts below five. It is
                    // offered only for five-instance bedside panels, six-instance lists and
                    // eight-instance lists.
                    if (instance.name == "5" && !instance.isOccupiedRelease)
                    {
                        // Standard and custom five-instance panels both give BtnFlexBSP5x5.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            // A six-instance custom panel gives BtnFlexBSP6x5. Any other
                            // six-instance peripheral goes to the mapping branch below.
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnBMG8SV, and any
                            // other reference gives BtnHMG8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out item);
                        }
                    }

                    // Key 6 is offered only with six or eight instances. For example, a
                    // five-instance list containing a key 6 adds no entry for it.
                    if (instance.name == "6" && !instance.isOccupiedRelease)
                    {
                        // A six-instance custom bedside panel gives BtnFlexBSP6x6. Any other
                        // six-instance peripheral is mapped from BtnBG6S.
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnBMD8SV, and any
                            // other reference gives BtnBMG8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out item);
                        }
                    }

                    // Keys 7 and 8 check isOccupiedRelease like the other keys. They are also
                    // offered whatever the key count is.
                    if (instance.name == "7" && !instance.isOccupiedRelease)
                    {
                        // The same three-reference test used for the eight-instance branches
                        // chooses between a V key and an 8S key here.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item); // cas particulier
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);
                    }

                    if (instance.name == "8" && !instance.isOccupiedRelease)
                    {
                        // For key 8, the three listed references give BtnBD8SV, and any other
                        // reference gives BtnBG8S.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item);// cas particulier
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);
                    }

                    // This is the only filter before an entry is added. An instance that is
                    // occupied, or whose name and count fall through every branch, leaves item
                    // with the empty Name it was created with.
                    if (item.Name != "")
                    {
                        // This method never clears CB_Location, so the new entries are added after
                        // any items already in the drop-down.
                        CB_Location.Items.Add(item);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is logged at low priority with the general error code and is not
                // rethrown. The method then returns normally with whatever entries were added
                // before the failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        private void GetPositionForErgoActionLongPush(AProject.Peripheral input, List<AProject.Instance> listinput, MediaType media, string ergonomie, out UC_ListBoxLocationScenario itemSelected)
        {
            // As in the release method, the out parameter is assigned before the try block so that
            // every exit path leaves it set.
            itemSelected = new UC_ListBoxLocationScenario();

            // Everything below mirrors GetPositionForErgoActionRelease but reads isOccupiedLong. A
            // key that is taken for a release can therefore still be offered here, and the reverse
            // is also true.
            try
            {
                // Dents maison
                foreach (AProject.Instance instance in listinput)
                {
                    // A new control per instance. If no branch fills it, its Name stays empty and
                    // the check at the end of the loop skips it.
                    UC_ListBoxLocationScenario item = new UC_ListBoxLocationScenario();

                    // 1A checks 1, 6 and 2 instances, then falls back to BtnHG when the media is
                    // not MECHANICAL.
                    if (instance.name == "1A" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            // Two instances give BtnG. This matches the release method, where [1A,
                            // 1B] gives BtnG to 1A and BtnBG to 1B.
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        }
                        else
                        {
                            // With MECHANICAL media and a count other than 1, 2 or 6, no long-push
                            // entry is made for 1A.
                            if (media != MediaType.MECHANICAL)
                            {
                                GetUserControlListBoxLocationScenario("BtnHG", out item);
                            }
                        }
                    }

                    // For 1B the three-instance test comes before the six-instance test, the
                    // reverse of the release method. Only one count can match at a time, so the
                    // resulting keys are the same.
                    if (instance.name == "1B" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 1)
                        {
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 2 && (listinput[0].name != "1A"))
                        {
                            // Two instances with a first element not named 1A give BtnG. When 1A
                            // is first, 1B reaches the final else and gets BtnBG.
                            GetUserControlListBoxLocationScenario("BtnG", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnD6S", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD6S", out item);
                        }
                        else
                        {
                            // All other counts give BtnBG, whatever the media type.
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        }
                    }

                    // 2A gives BtnHM6S at six instances and BtnD at two. Otherwise it gives BtnHD,
                    // except with MECHANICAL media.
                    if (instance.name == "2A" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHM6S", out item);
                        }
                        else if (listinput.Count == 2)
                        {
                            GetUserControlListBoxLocationScenario("BtnD", out item);
                        }
                        else
                        {
                            if (media != MediaType.MECHANICAL)
                            {
                                GetUserControlListBoxLocationScenario("BtnHD", out item);
                            }
                        }
                    }

                    // 2B has keys for six, two and three instances, and BtnBD for every other
                    // count.
                    if (instance.name == "2B" && !instance.isOccupiedLong)
                    {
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
                    }

                    // 3A is offered only when the list has exactly six instances.
                    if (instance.name == "3A" && !instance.isOccupiedLong && listinput.Count == 6)
                    {
                        GetUserControlListBoxLocationScenario("BtnHG6S", out item);
                    }

                    // 3B is offered only with six or three instances.
                    if (instance.name == "3B" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBG6S", out item);
                        }
                        else if (listinput.Count == 3)
                        {
                            GetUserControlListBoxLocationScenario("BtnG6S", out item);
                        }
                    }

                    // Dents standard
                    if (instance.name == "1" && !instance.isOccupiedLong)
                    {
                        // For key 1 the order of tests is the same as for a release: bedside
                        // panels, then the single-scene touch plate, then count 4, then below six,
                        // then 6 and 8.
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x1", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x1", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x1", out item);
                        }
                        else if (listinput.Count == 1 && CommonHelpers.IsAFlexTouchPlateSingleScene(input))
                        { // Plaque tactile à une seule scène
                            // A single instance gets Btn1 only for a single-scene touch plate.
                            // Otherwise it reaches the below-six branch and gets BtnHG.
                            GetUserControlListBoxLocationScenario("Btn1", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHG"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // Reached for one, two, three or five instances once the bedside-panel
                            // and touch-plate tests have failed.
                            GetUserControlListBoxLocationScenario("BtnHG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHD6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHG8SV, and any
                            // other reference gives BtnHD8S. Seven instances give no key 1 entry.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHD8S", out item);

                        }
                    }

                    // Key 2 uses the same tests as key 1, without the single-scene test.
                    if (instance.name == "2" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x2", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x2", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x2", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBG"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            // One, two, three or five instances with no bedside match give BtnBG.
                            GetUserControlListBoxLocationScenario("BtnBG", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBD6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHD8SV, and any
                            // other reference gives BtnBD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBD8S", out item);

                        }
                    }

                    // Key 3 gives BtnHD below six instances and is mapped from BtnHM6S at six.
                    if (instance.name == "3" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x3", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x3", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x3", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnHD"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnHD", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // MapImagesStdDevice2Flex6Touch receives input and BtnHM6S, and the
                            // string it returns is the key that is looked up.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHM6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHMG8SV, and any
                            // other reference gives BtnHMD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMD8S", out item);
                        }
                    }

                    // Key 4 gives BtnBD below six instances and is mapped from BtnBM6S at six.
                    if (instance.name == "4" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        }
                        else if (listinput.Count == 4 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 4 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP4x4", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x4", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x4", out item);
                        }
                        else if (listinput.Count == 4)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2FlexCust4Touch(input, "BtnBD"), out item);
                        }
                        else if (listinput.Count < 6)
                        {
                            GetUserControlListBoxLocationScenario("BtnBD", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // The six-instance mapping for key 4 starts from BtnBM6S.
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBM6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnHMD8SV, and any
                            // other reference gives BtnBMD8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnHMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMD8S", out item);
                        }
                    }

                    // Key 5 is offered only for five-instance bedside panels, six-instance lists
                    // and eight-instance lists.
                    if (instance.name == "5" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelStd(input))
                        { // BedsidePanel, cas standard avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        }
                        else if (listinput.Count == 5 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 5 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP5x5", out item);
                        }
                        else if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x5", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnHG6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnBMG8SV, and any
                            // other reference gives BtnHMG8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMG8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnHMG8S", out item);
                        }
                    }

                    // Key 6 is offered only with six or eight instances.
                    if (instance.name == "6" && !instance.isOccupiedLong)
                    {
                        if (listinput.Count == 6 && CommonHelpers.IsAFlexBedsidePanelCust(input))
                        { // BedsidePanel, cas custom avec 6 positions
                            GetUserControlListBoxLocationScenario("BtnFlexBSP6x6", out item);
                        }
                        else if (listinput.Count == 6)
                        {
                            // mapping des images, aussi sur le plan des 1, 5 et 6
                            GetUserControlListBoxLocationScenario(CommonHelpers.MapImagesStdDevice2Flex6Touch(input, "BtnBG6S"), out item);
                        }
                        else if (listinput.Count == 8)
                        {
                            // Eight instances: the three listed references give BtnBMD8SV, and any
                            // other reference gives BtnBMG8S.
                            if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                                GetUserControlListBoxLocationScenario("BtnBMD8SV", out item);
                            else
                                GetUserControlListBoxLocationScenario("BtnBMG8S", out item);
                        }
                    }

                    // Keys 7 and 8 check isOccupiedLong here as well, like the other keys.
                    if (instance.name == "7" && !instance.isOccupiedLong)
                    {
                        // Key 7 has no count test, so it is offered whenever a free instance named
                        // 7 is in the list. The reference decides between the V key and the 8S
                        // key.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBG8SV", out item); // cas particulier
                        else
                            GetUserControlListBoxLocationScenario("BtnHG8S", out item);
                    }

                    if (instance.name == "8" && !instance.isOccupiedLong)
                    {
                        // Key 8 works the same way as key 7, with BtnBD8SV for the three listed
                        // references and BtnBG8S otherwise.
                        if (input.reference == "067592" || input.reference == "H4652" || input.reference == "LN4652")
                            GetUserControlListBoxLocationScenario("BtnBD8SV", out item); // cas particulier
                        else
                            GetUserControlListBoxLocationScenario("BtnBG8S", out item);
                    }

                    // An entry is added only if one of the branches above filled item with a named
                    // control.
                    if (item.Name != "")
                    {
                        // New entries are added after the current contents of CB_Location, which
                        // this method does not clear.
                        CB_Location.Items.Add(item);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged at low priority and not rethrown. Entries added before
                // it stay in the drop-down.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
    }
}
