/*
 * Gives a unit offset for a sub-device reference by case-insensitive prefix match, and tests
 * whether an index falls in a fixed range.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public class SomeUtilities
    {
        /// <summary>
        /// Keys are lower case because the input is lowercased, so an upper-case key would never
        /// match. Values may repeat: "048782 mur" and "048782 scene 5" both give 5.
        /// </summary>
        private static Dictionary<string, int> _unitOffsetForReference = new Dictionary<string, int>
        {
            {"048771 dnd/mur", 1},
            {"048771 gui", 2},

            {"048772 5x", 1},
            {"048772 dnd", 6},
            {"048772 gui", 7},

            {"048773 gui", 1},

            {"048774 gui", 6},

            {"048777 scene 1", 0},
            {"048777 mur", 1},
            {"048777 scene 2", 2},
            {"048777 dnd", 3},
            {"048777 gui", 4},

            {"048781 dnd/mur", 1},
            {"048781 gui", 2},

            {"048782 4x", 1},
            {"048782 5x", 1},
            {"048782 6x", 1},
            {"048782 scene 1", 1},
            {"048782 scene 2", 2},
            {"048782 scene 3", 3},
            {"048782 scene 4", 4},
            {"048782 scene 5", 5},
            {"048782 scene 6", 6},
            {"048782 mur", 5},
            {"048782 dnd", 6},
            {"048782 gui", 7},

            {"048783 gui", 1},

            {"048784 scene 1", 0},
            {"048784 scene 2", 1},
            {"048784 scene 3", 2},
            {"048784 scene 4", 3},
            {"048784 scene 5", 4},
            {"048784 scene 6", 5},
            {"048784 mur", 2},
            {"048784 dnd", 5},
            {"048784 gui", 6},

            {"048787 scene 1", 0},
            {"048787 scene 2", 1},
            {"048787 mur", 1},
            {"048787 scene 3", 2},
            {"048787 scene 4", 3},
            {"048787 dnd", 3},
            {"048787 gui", 4},

            {"mx5230 light 1", 0},
            {"mx5230 light 2", 1},
            {"mx5230 scenes", 2},
        };

        public static int GetUnitOffset4Reference(string reference)
        {
            // A null reference throws here.
            var refToLower = reference.ToLower();

            foreach (var pair in _unitOffsetForReference)
            {
                // A prefix test, so "048772 5X SCENE" matches "048772 5x" and gives 1. The first
                // matching pair in enumeration order wins.
                if (refToLower.StartsWith(pair.Key))
                    return pair.Value;
            }

            // Unlisted references such as "048772 THERMOSTAT" give 0, the same as a listed offset
            // of 0.
            return 0;
        }

        public static bool isRCUDaliOutput(int index)
        {
            // An inclusive range: 14 and 30 are true, 13 and 31 false, 17 values in all.
            return (index >= 14) && (index <= 30);
        }
    }
}
