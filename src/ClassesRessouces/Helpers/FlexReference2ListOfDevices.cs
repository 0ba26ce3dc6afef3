/*
 * Expands a top-level device reference into rows for the device and its sub-devices.
 * _mappingReferences pairs each left-hand reference with a right-hand alias. The static
 * constructor uses those pairs to build _referenceMapping, whose keys are lists holding a
 * reference and, when present, its alias. GetReferences4OneFlex finds a group through
 * FindKeyReferenceMapping, which scans those key lists, then returns one top row plus one row per
 * sub-device. FlexTopReferences returns every left-hand and right-hand reference as one list, and
 * the shown code only reads both tables after type initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Product_Configuration_Tool.ClassesRessouces.Helpers;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    /// <summary>
    /// Static, so both tables are shared across the process. Any exception while building them,
    /// such as a duplicate key in _mappingReferences, surfaces as a TypeInitializationException on
    /// first use of any member.
    /// </summary>
    public static class FlexReference2ListOfDevices
    {
        /// <summary>
        /// Holds 32 one-to-one pairs, each from a left-hand reference to a right-hand alias, with
        /// keys compared exactly and case-sensitively. The whole string, suffix included, is the
        /// key, so "048772" alone matches nothing. Adding a key twice throws during type
        /// initialization. Each added pair adds two strings to FlexTopReferences.
        /// </summary>
        private static readonly Dictionary<string, string> _mappingReferences =
            new Dictionary<string, string>
            {
                { "048770", "FL4649" },
                { "048771", "FL4648" },
                { "048772 MASTER", "FL4653 MASTER" },
                { "048772 SLAVE", "FL4653 SLAVE" },
                { "048773 MASTER", "FL4654 MASTER" },
                { "048773 SLAVE", "FL4654 SLAVE" },
                { "048774", "FL4652" },
                { "048775", "FL4650" },
                { "048776", "FL4651" },
                { "048777", "FL4655" },
                { "048780", "FL4659" },
                { "048781", "FL4658" },
                { "048782 MASTER 4.SCENE-DND-MUR", "FL4663 MASTER 4.SCENE-DND-MUR" },
                { "048782 SLAVE 4.SCENE-DND-MUR", "FL4663 SLAVE 4.SCENE-DND-MUR" },
                { "048782 MASTER 5.SCENE-DND", "FL4663 MASTER 5.SCENE-DND" },
                { "048782 SLAVE 5.SCENE-DND", "FL4663 SLAVE 5.SCENE-DND" },
                { "048782 MASTER 5.SCENE-MUR", "FL4663 MASTER 5.SCENE-MUR" },
                { "048782 SLAVE 5.SCENE-MUR", "FL4663 SLAVE 5.SCENE-MUR" },
                { "048782 MASTER 6.SCENE", "FL4663 MASTER 6.SCENE" },
                { "048782 SLAVE 6.SCENE", "FL4663 SLAVE 6.SCENE" },
                { "048783 MASTER", "FL4664 MASTER" },
                { "048783 SLAVE", "FL4664 SLAVE" },
                { "048784 4.SCENE-DND-MUR", "FL4662 4.SCENE-DND-MUR" },
                { "048784 5.SCENE-DND", "FL4662 5.SCENE-DND" },
                { "048784 5.SCENE-MUR", "FL4662 5.SCENE-MUR" },
                { "048784 6.SCENE", "FL4662 6.SCENE" },
                { "048785", "FL4660" },
                { "048786", "FL4661" },
                { "048787 2.SCENE-DND-MUR", "FL4665 2.SCENE-DND-MUR" },
                { "048787 3.SCENE-DND", "FL4665 3.SCENE-DND" },
                { "048787 3.SCENE-MUR", "FL4665 3.SCENE-MUR" },
                { "048787 4.SCENE", "FL4665 4.SCENE" },
            };

        /// <summary>
        /// The keys are List&lt;string&gt; instances, which the dictionary compares by reference
        /// and not by content, so a new list with the same strings never finds an entry; lookups go
        /// through FindKeyReferenceMapping instead. For the same reason, two groups with identical
        /// strings would both be accepted. Each value lists (sub-device reference, label) pairs,
        /// and the label becomes the info suffix and fifth item of a row.
        /// </summary>
        private static readonly Dictionary<List<string>, List<Tuple<string, string>>> _referenceMapping;

        /// <summary>
        /// This static constructor builds the table after the field initializer of
        /// _mappingReferences has run, so GetCalberixAndCalraviaReferencesForCalberixReference can
        /// already see the brand pairs. A reference missing from _mappingReferences, such as
        /// "MX5230", gets a key with only itself.
        /// </summary>
        static FlexReference2ListOfDevices()
        {
            // Only references grouped here yield sub-device rows. 048770, 048776, 048780 and
            // 048786 have no group, so they return just their top row. Sub-device strings always
            // use the left-hand form, so looking up "FL4650" yields "048775 INDICATOR". Groups
            // reuse strings; "048782 GUI" appears in all eight 048782 variants.
            _referenceMapping = new Dictionary<List<string>, List<Tuple<string, string>>>
            {
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048771"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048771 KEYCARD HOLDER", "Keycard"),
                            new Tuple<string, string>("048771 DND/MUR", "DND/MUR"),
                            new Tuple<string, string>("048771 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048772 MASTER"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048772 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048772 5X SCENE", "5x Scene"),
                            new Tuple<string, string>("048772 DND", "DND"),
                            new Tuple<string, string>("048772 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048772 SLAVE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048772 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048772 5X SCENE", "5x Scene"),
                            new Tuple<string, string>("048772 DND", "DND"),
                            new Tuple<string, string>("048772 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048773 MASTER"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048773 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048773 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048773 SLAVE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048773 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048773 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048774"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048774 6X SCENE", "6x Scene"),
                            new Tuple<string, string>("048774 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048775"),
                    new List<Tuple<string, string>> {new Tuple<string, string>("048775 INDICATOR", "Indicator")}
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048777"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048777 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048777 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048777 DND", "DND"),
                            new Tuple<string, string>("048777 MUR", "MUR"),
                            new Tuple<string, string>("048777 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048781"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048781 KEYCARD HOLDER", "Keycard"),
                            new Tuple<string, string>("048781 DND/MUR", "DND/MUR"),
                            new Tuple<string, string>("048781 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 MASTER 4.SCENE-DND-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048782 4X SCENE", "4x Scene"),
                            new Tuple<string, string>("048782 DND", "DND"),
                            new Tuple<string, string>("048782 MUR", "MUR"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 MASTER 5.SCENE-DND"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048782 5X SCENE", "5x Scene"),
                            new Tuple<string, string>("048782 DND", "DND"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 MASTER 5.SCENE-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048782 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048782 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048782 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048782 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048782 MUR", "MUR"),
                            new Tuple<string, string>("048782 SCENE 6", "Scene 6"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 SLAVE 5.SCENE-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048782 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048782 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048782 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048782 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048782 MUR", "MUR"),
                            new Tuple<string, string>("048782 SCENE 6", "Scene 6"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 MASTER 6.SCENE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048782 6X SCENE", "6x Scene"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 SLAVE 4.SCENE-DND-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048782 4X SCENE", "4x Scene"),
                            new Tuple<string, string>("048782 DND", "DND"),
                            new Tuple<string, string>("048782 MUR", "MUR"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 SLAVE 5.SCENE-DND"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048782 5X SCENE", "5x Scene"),
                            new Tuple<string, string>("048782 DND", "DND"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048782 SLAVE 6.SCENE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048782 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048782 6X SCENE", "6x Scene"),
                            new Tuple<string, string>("048782 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048783 MASTER"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048783 THERMOSTAT", "Thermostat Master"),
                            new Tuple<string, string>("048783 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048783 SLAVE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048783 THERMOSTAT SLAVE", "Thermostat Slave"),
                            new Tuple<string, string>("048783 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048784 4.SCENE-DND-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048784 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048784 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048784 MUR", "Mur"),
                            new Tuple<string, string>("048784 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048784 SCENE 5", "Scene 5"),
                            new Tuple<string, string>("048784 DND", "Dnd"),
                            new Tuple<string, string>("048784 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048784 5.SCENE-DND"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048784 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048784 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048784 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048784 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048784 SCENE 5", "Scene 5"),
                            new Tuple<string, string>("048784 DND", "Dnd"),
                            new Tuple<string, string>("048784 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048784 5.SCENE-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048784 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048784 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048784 MUR", "Mur"),
                            new Tuple<string, string>("048784 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048784 SCENE 5", "Scene 5"),
                            new Tuple<string, string>("048784 SCENE 6", "Scene 6"),
                            new Tuple<string, string>("048784 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048784 6.SCENE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048784 6X SCENE", "6x Scene"),
                            new Tuple<string, string>("048784 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048785"),
                    new List<Tuple<string, string>> {new Tuple<string, string>("048785 INDICATOR", "Indicator")}
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048787 2.SCENE-DND-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048787 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048787 MUR", "MUR"),
                            new Tuple<string, string>("048787 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048787 DND", "DND"),
                            new Tuple<string, string>("048787 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048787 3.SCENE-DND"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048787 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048787 SCENE 2", "Scene 2"),
                            new Tuple<string, string>("048787 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048787 DND", "DND"),
                            new Tuple<string, string>("048787 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048787 3.SCENE-MUR"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048787 SCENE 1", "Scene 1"),
                            new Tuple<string, string>("048787 MUR", "MUR"),
                            new Tuple<string, string>("048787 SCENE 3", "Scene 3"),
                            new Tuple<string, string>("048787 SCENE 4", "Scene 4"),
                            new Tuple<string, string>("048787 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("048787 4.SCENE"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("048787 4X SCENE", "4x Scene"),
                            new Tuple<string, string>("048787 GUI", "GUI"),
                        }
                },
                {
                    GetCalberixAndCalraviaReferencesForCalberixReference("MX5230"),
                    new List<Tuple<string, string>>
                        {
                            new Tuple<string, string>("MX5230 LIGHT 1", "Light 1"),
                            new Tuple<string, string>("MX5230 LIGHT 2", "Light 2"),
                            new Tuple<string, string>("MX5230 SCENES", "Scenes"),
                        }
                }
            };
        }

        /// <summary>
        /// The first row is always the reference itself, with flag false and an empty label. After
        /// it comes one row per mapped sub-device in table order: Item1 is the sub-device
        /// reference, info gets "-" plus the label, id is copied, the flag is true and Item5 is the
        /// label. Example: ("048775", "Room", "7") gives ("048775","Room","7",false,"") then
        /// ("048775 INDICATOR","Room-Indicator","7",true,"Indicator").
        /// </summary>
        public static List<Tuple<string, string, string, bool, string>> GetReferences4OneFlex(string reference, string info, string id)
        {
            // The top row is added before the lookup, so an unknown, null or ungrouped reference
            // still yields exactly one row.
            var result = new List<Tuple<string, string, string, bool, string>>
            {
                new Tuple<string, string, string, bool, string>(reference, info, id, false, "")
            };

            // Either form of a reference works: "FL4653 MASTER" and "048772 MASTER" both reach the
            // same group, because both strings sit in that group's key list.
            var references = FindKeyReferenceMapping(reference);

            // Null means no key list holds the reference, and the caller gets only the top row.
            if (references == null) return result;

            // Reads the list stored inside _referenceMapping. The result is a separate new list,
            // so callers adding or removing rows do not alter the table.
            foreach (var s in references)
            {
                // The label is joined to info with a hyphen, so an empty info gives "-GUI" for a
                // GUI label.
                result.Add(new Tuple<string, string, string, bool, string>(s.Item1, info + "-" + s.Item2, id, true, s.Item2));
            }

            // The row count is 1 plus the group size; for example "048782 MASTER 5.SCENE-MUR"
            // gives 1 + 8 = 9 rows.
            return result;
        }

        /// <summary>
        /// Returns 64 strings: the 32 left-hand references followed by their 32 aliases. The list
        /// is built fresh on each call, so the caller may modify it.
        /// </summary>
        public static List<string> FlexTopReferences()
        {
            // ToList creates a new list, so appending to it in the next step cannot touch the
            // dictionary.
            var topReferences = SetCalberixFlexReferences();
            // The aliases come after all the left-hand keys rather than interleaved with them.
            topReferences.AddRange(SetCalraviaFlexReferences());
            return topReferences;
        }

        /// <summary>
        /// Yields the dictionary keys with their suffixes intact, such as "048772 MASTER".
        /// </summary>
        private static List<string> SetCalberixFlexReferences()
        {
            // Enumerating an unmodified dictionary gives the same pair order each time. So index n
            // of this half and index n of the alias half belong to the same pair.
            return _mappingReferences.Select(m => m.Key).ToList();
        }

        /// <summary>
        /// Yields the aliases, for example "FL4649" for "048770".
        /// </summary>
        private static List<string> SetCalraviaFlexReferences()
        {
            return _mappingReferences.Select(m => m.Value).ToList();
        }

        /// <summary>
        /// A linear scan over every group, with at most two strings per key list here. It returns
        /// the value of the first group whose key list holds an exact match, or null when none
        /// does.
        /// </summary>
        private static List<Tuple<string, string>> FindKeyReferenceMapping(string reference)
        {
            foreach (var keyGroup in _referenceMapping)
            {
                // Exact, case-sensitive equality on each element, and Any() stops at the first
                // hit. A differently cased text such as "fl4649" does not match.
                if (keyGroup.Key.Where(r => r == reference).Any())
                {
                    // Indexing with keyGroup.Key works because it is the same list instance stored
                    // as the key; keyGroup.Value would give the same list.
                    return _referenceMapping[keyGroup.Key];
                }
            }
            // Callers must handle null; GetReferences4OneFlex treats it as having no sub-devices.
            return null;
        }

        /// <summary>
        /// Builds a key list for the constructor: the given reference, then its alias when
        /// _mappingReferences has one. Example: "048771" gives ["048771", "FL4648"].
        /// </summary>
        private static List<string> GetCalberixAndCalraviaReferencesForCalberixReference(string reference)
        {
            // The input reference always stays at index 0, so a mapped reference's key list holds
            // both forms.
            var result = new List<string> { reference };
            // An unmapped reference leaves the list with a single element.
            if (_mappingReferences.ContainsKey(reference))
            {
                result.Add(_mappingReferences[reference]);
            }

            return result;
        }
    }
}
