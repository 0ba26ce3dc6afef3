/*
 * Classifies peripherals by prefix-matching their reference string, which is a numeric product
 * code followed by a label, and converts touch numbers and button image names between the standard
 * layout and the Flex 6-touch and customised 4-touch layouts. Most predicates come as a Peripheral
 * overload that forwards `peripheral.reference` to a string overload. Composite predicates OR
 * narrower ones together. Every mapping method first checks the peripheral kind and returns its
 * input unchanged when that kind does not apply or when the value is not in its table. All members
 * are static and share no state.
 */
using GalaSoft.MvvmLight;
using static Product_Configuration_Tool.AProject;
using System;
using System.Linq;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public static class CommonHelpers
    {
        /// <summary>
        /// True for references starting with "048781 DND" (for example "048781 DND/MUR") or "048785
        /// INDICATOR".
        /// </summary>
        public static bool HasRgsCapability(Peripheral peripheral) =>
            (CommonHelpers.IsAFlexDndMurRgsCust(peripheral) ||
                CommonHelpers.IsAFlexIndicatorCust(peripheral));

        /// <summary>
        /// Prefix-based union of the 6-touch, 4-touch, customised DND and bedside-panel checks.
        /// IsACustomScenario4Flex further down instead uses an exact-match table and can give
        /// different answers: "048782 DND" is true here as a bedside panel but false there.
        /// </summary>
        public static bool IsACustomScenario4FlexOld(Peripheral peripheral) =>
                                CommonHelpers.IsAFlex6Touch(peripheral) ||
                                CommonHelpers.IsAFlex4Touch(peripheral) ||
                                CommonHelpers.IsAFlexDndMurRgsCust(peripheral) ||
                                CommonHelpers.IsAFlexBedsidePanel(peripheral);

        public static bool IsAFlex4xSceneStd(Peripheral peripheral) =>
            IsAFlex4xSceneStd(peripheral.reference);

        public static bool IsAFlex4xSceneCust(Peripheral peripheral) =>
            IsAFlex4xSceneCust(peripheral.reference);

        /// <summary>
        /// A null reference throws NullReferenceException here and in every other string check,
        /// because StartsWith is called on it.
        /// </summary>
        public static bool IsAFlex4xSceneCust(string reference)
        {
            // Every reference accepted here also passes IsAFlex4Touch, whose "048787 4X" prefix is
            // shorter.
            if (reference.StartsWith("048787 4X SCENE"))
                return true;
            return false;
        }

        public static bool IsAFlex4xSceneStd(string reference)
        {
            // Matches "048777 SCENE 1" and "048777 SCENE 2". This prefix also appears in
            // IsAFlex4Touch and IsAFlexTouchPlateSingleScene.
            if (reference.StartsWith("048777 SCENE"))
                return true;
            return false;
        }

        public static bool IsAFlex4Touch(Peripheral peripheral)
        {
            // "048787 4X" is broader than the "048787 4X SCENE" prefix used by IsAFlex4xSceneCust.
            // Any other label after "048787 4X" also counts as 4-touch here.
            if (peripheral.reference.StartsWith("048787 4X") ||
                   peripheral.reference.StartsWith("048787 SCENE") ||
                   peripheral.reference.StartsWith("048777 SCENE"))
                return true;

            return false;
        }

        public static bool IsAFlexTouchPlateSingleScene(Peripheral peripheral)
        {
            // The word "SCENE" must follow the code and a space directly. "048782 SCENE 3" is
            // true, but "048782 5X SCENE" is false because "5X " sits between them.
            if (peripheral.reference.StartsWith("048774 SCENE") ||
                    peripheral.reference.StartsWith("048777 SCENE") ||
                    peripheral.reference.StartsWith("048782 SCENE") ||
                    peripheral.reference.StartsWith("048784 SCENE") ||
                    peripheral.reference.StartsWith("048787 SCENE"))
                return true;
            return false;
        }

        public static bool IsAFlex6xSceneCust(Peripheral peripheral) =>
            IsAFlex6xSceneCust(peripheral.reference);
        
        public static bool IsAFlex6xSceneCust(string reference)
        {
            // Unlike the prefix checks, this looks for "SCENE" (case-sensitive) anywhere after the
            // code. It therefore covers both "048784 6X SCENE" and "048784 SCENE 1" to "048784
            // SCENE 6".
            if (reference.StartsWith("048784") &&
                      reference.Contains("SCENE"))
                return true;
            return false;
        }

        public static bool IsAFlex6xSceneStd(string reference)
        {
            if (reference.StartsWith("048774 6X SCENE"))
                return true;
            return false;
        }

        public static bool IsAFlex6xSceneStd(Peripheral peripheral) =>
            IsAFlex6xSceneStd(peripheral.reference);

        public static bool IsAFlex6Touch(Peripheral peripheral)
        {
            // Because the customised check accepts single-scene 048784 references, those
            // references also get the 6-touch remapping below.
            if (IsAFlex6xSceneStd(peripheral) || IsAFlex6xSceneCust(peripheral))
                return true;

            return false;
        }

        public static bool IsAFlexBedsidePanel(Peripheral peripheral) =>
            IsAFlexBedsidePanel(peripheral.reference);

        public static bool IsAFlexBedsidePanel(string reference)
        {
            // Matches on the code alone, so DND, MUR and thermostat references with these codes
            // also count as bedside panels.
            if (reference.StartsWith("048772") || reference.StartsWith("048782"))
                return true;
            return false;
        }

        public static bool IsAFlexBedsidePanelStd(Peripheral peripheral) =>
            IsAFlexBedsidePanelStd(peripheral.reference);
        
        public static bool IsAFlexDndMurRgsCust(Peripheral peripheral)
        {
            if (peripheral.reference.StartsWith("048781 DND"))
                return true;

            return false;
        }

        public static bool IsAFlexIndicatorCust(string reference) =>
            reference.StartsWith("048785 INDICATOR");


        public static bool IsAFlexIndicatorCust(Peripheral peripheral) =>
            IsAFlexIndicatorCust(peripheral.reference);

        /// <summary>
        /// Any reference whose first five characters are "04877" or "04878". "048775 INDICATOR" is
        /// true; a reference starting "04879" is false.
        /// </summary>
        public static bool IsAFlexReference(string reference) =>
           reference.StartsWith("04877") || reference.StartsWith("04878");
        

        public static bool IsAFlexScenario(Peripheral peripheral)
        {
            // The "scene" test is case-insensitive because of ToLower, unlike the case-sensitive
            // Contains in IsAFlex6xSceneCust.
            if (peripheral.reference.StartsWith("048774") ||
                       peripheral.reference.StartsWith("048784") ||
                       peripheral.reference.StartsWith("048777") ||
                       peripheral.reference.StartsWith("048787") ||
                       peripheral.reference.StartsWith("048772") ||
                       peripheral.reference.StartsWith("048782"))
            {
                if (peripheral.reference.ToLower().Contains("scene"))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Standard panels are the 048772 half of IsAFlexBedsidePanel; the customised ones (048782)
        /// are the other half.
        /// </summary>
        public static bool IsAFlexBedsidePanelStd(string reference)
        {
            if (reference.StartsWith("048772"))
                return true;
            return false;
        }

        public static bool IsAFlexBedsidePanelCust(Peripheral peripheral) =>
            IsAFlexBedsidePanelCust(peripheral.reference);
        
        public static bool IsAFlexBedsidePanelCust(string reference)
        {
            if (reference.StartsWith("048782") )
                return true;
            return false;
        }

        /// <summary>
        /// Permutes the strings "1" to "6" for 6-touch devices. MapFlex6Touch2StdDevice is its
        /// exact inverse: standard "3" becomes "2" here, and "2" maps back to "3" there. Any other
        /// string, including "03" or "7", passes through unchanged.
        /// </summary>
        public static string MapStdDevice2Flex6Touch(Peripheral peripheral, string touch)
        {
            if (!IsAFlex6Touch(peripheral))
                return touch;

            if (touch == "1")
                return "1";
            if (touch == "2")
                return "4";
            if (touch == "3")
                return "2";
            if (touch == "4")
                return "5";
            if (touch == "5")
                return "3";
            if (touch == "6")
                return "6";
            return touch;
        }

            /// <summary>
            /// Mapping touch to HMI Cust touch
            /// </summary>

        public static string MapStdDevice2FlexCust4Touch(Peripheral peripheral, string touch)
        {
            // Only swaps "2" and "3". The table is its own inverse, so MapFlexCust4Touch2StdDevice
            // uses the same pairs.
            if (!IsAFlex4xSceneCust(peripheral))
                return touch;

            if (touch == "1")
                return "1";
            if (touch == "2")
                return "3";
            if (touch == "3")
                return "2";
            if (touch == "4")
                return "4";
            return touch;
        }

            /// <summary>
            /// Mapping touch to HMI standard touch
            /// </summary>

        public static string MapFlex6Touch2StdDevice(Peripheral peripheral, string touch)
        {
            // Inverse of MapStdDevice2Flex6Touch. For example, Flex touch "4" becomes standard
            // "2", and "2" becomes standard "3".
            if (!IsAFlex6Touch(peripheral))
                return touch;

            if (touch == "1")
                return "1";
            if (touch == "2")
                return "3";
            if (touch == "3")
                return "5";
            if (touch == "4")
                return "2";
            if (touch == "5")
                return "4";
            if (touch == "6")
                return "6";
            return touch;
        }

        public static string MapFlexCust4Touch2StdDevice(Peripheral peripheral, string touch)
        {
            if (!IsAFlex4xSceneCust(peripheral))
                return touch;

            if (touch == "1")
                return "1";
            if (touch == "2")
                return "3";
            if (touch == "3")
                return "2";
            if (touch == "4")
                return "4";

            return touch;
        }

        /// <summary>
        /// Picks the reverse mapping that fits the peripheral. The 4x customised prefix ("048787 4X
        /// SCENE") and the 6-touch prefixes (048774 and 048784) never overlap, so the order of the
        /// two checks does not change the result. Other peripherals get the touch unchanged.
        /// </summary>
        public static string MapFlexTouch2StdDevice(Peripheral peripheral, string touch)
        {
            if (IsAFlex4xSceneCust(peripheral))
                return MapFlexCust4Touch2StdDevice(peripheral, touch);

            if (IsAFlex6Touch(peripheral))
                return MapFlex6Touch2StdDevice(peripheral, touch);

            return touch;
        }

            /// <summary>
            /// Mapping HMI image to HMI customize touch
            /// </summary>

        public static string MapImagesStdDevice2Flex6Touch(Peripheral peripheral, string imageName)
        {
            // Applies the image counterpart of the 6-touch remapping. BtnBD6S → BtnHM6S → BtnHG6S
            // → BtnBM6S → BtnBD6S form a four-name cycle, and BtnHD6S and BtnBG6S stay as they
            // are. Each call applies one step only, because the first matching if returns.
            if (!IsAFlex6Touch(peripheral))
                return imageName;

            if (imageName == "BtnHD6S")
                return "BtnHD6S";
            if (imageName == "BtnBD6S")
                return "BtnHM6S";
            if (imageName == "BtnHM6S")
                return "BtnHG6S";
            if (imageName == "BtnBM6S")
                return "BtnBD6S";
            if (imageName == "BtnHG6S")
                return "BtnBM6S";
            if (imageName == "BtnBG6S")
                return "BtnBG6S";
            return imageName;
        }

        public static string MapImagesStdDevice2FlexCust4Touch(Peripheral peripheral, string imageName)
        {
            // Swaps BtnHD and BtnBG and leaves BtnHG and BtnBD unchanged. Applying it twice gives
            // back the original name.
            if (!IsAFlex4xSceneCust(peripheral))
                return imageName;

            if (imageName == "BtnHG")
                return "BtnHG";
            if (imageName == "BtnHD")
                return "BtnBG";
            if (imageName == "BtnBG")
                return "BtnHD";
            if (imageName == "BtnBD")
                return "BtnBD";
            return imageName;
        }

        public static bool IsACustomScenario4Flex(Peripheral peripheral)
        {
            // Exact, case-sensitive equality against a fixed table, which is rebuilt on every
            // call. Only the listed scene references are true. For example, "048784 SCENE 3" is
            // true, "048784 DND" is false, and a listed reference with any extra text finds no
            // entry.
            Tuple<string, bool> tuple = (new System.Collections.Generic.List<Tuple<string, bool>>
                    {
                            Tuple.Create("048771 DND/MUR", false),
                            Tuple.Create("048771 KEYCARD HOLDER", false),
                            Tuple.Create("048772 5X SCENE", true),
                            Tuple.Create("048772 DND", false),
                            Tuple.Create("048772 THERMOSTAT", false),
                            Tuple.Create("048772 THERMOSTAT SLAVE", false),
                            Tuple.Create("048773 THERMOSTAT", false),
                            Tuple.Create("048773 THERMOSTAT SLAVE", false),
                            Tuple.Create("048774 6X SCENE", true),
                            Tuple.Create("048775 INDICATOR", false),
                            Tuple.Create("048777 DND", false),
                            Tuple.Create("048777 MUR", false),
                            Tuple.Create("048777 SCENE 1", true),
                            Tuple.Create("048777 SCENE 2", true),
                            Tuple.Create("048781 DND/MUR", false),
                            Tuple.Create("048781 KEYCARD HOLDER", false),
                            Tuple.Create("048782 4X SCENE", true),
                            Tuple.Create("048782 5X SCENE", true),
                            Tuple.Create("048782 6X SCENE", true),
                            Tuple.Create("048782 DND", false),
                            Tuple.Create("048782 MUR", false),
                            Tuple.Create("048782 SCENE 1", true),
                            Tuple.Create("048782 SCENE 2", true),
                            Tuple.Create("048782 SCENE 3", true),
                            Tuple.Create("048782 SCENE 4", true),
                            Tuple.Create("048782 SCENE 5", true),
                            Tuple.Create("048782 SCENE 6", true),
                            Tuple.Create("048782 THERMOSTAT", false),
                            Tuple.Create("048782 THERMOSTAT SLAVE", false),
                            Tuple.Create("048783 THERMOSTAT", false),
                            Tuple.Create("048783 THERMOSTAT SLAVE", false),
                            Tuple.Create("048784 6X SCENE", true),
                            Tuple.Create("048784 DND", false),
                            Tuple.Create("048784 MUR", false),
                            Tuple.Create("048784 SCENE 1", true),
                            Tuple.Create("048784 SCENE 2", true),
                            Tuple.Create("048784 SCENE 3", true),
                            Tuple.Create("048784 SCENE 4", true),
                            Tuple.Create("048784 SCENE 5", true),
                            Tuple.Create("048784 SCENE 6", true),
                            Tuple.Create("048785 INDICATOR", false),
                            Tuple.Create("048787 4X SCENE", true),
                            Tuple.Create("048787 DND", false),
                            Tuple.Create("048787 MUR", false),
                            Tuple.Create("048787 SCENE 1", true),
                            Tuple.Create("048787 SCENE 2", true),
                            Tuple.Create("048787 SCENE 3", true),
                            Tuple.Create("048787 SCENE 4", true)
                            }).FirstOrDefault(x => x.Item1 == peripheral.reference);

            // A reference that is not in the table falls back to a false entry instead of leaving
            // tuple null.
            if (tuple == null)
                tuple = Tuple.Create("", false);

            return tuple.Item2;
        }
    }
}
