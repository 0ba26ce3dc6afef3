/*
 * Refuses any reference containing one of four listed codes and allows every other, null included.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public class ReferenceProductWithoutBacklightLuminosityInThermostatAdvancedParameters
    {
        private List<string> _referencesNotAllowedBacklightLuminosityInAdvancedParameters = new List<string> { "048772", "048773", "048782", "048783" };

        public bool AllowChangeBacklightLuminosityInAdvancedParameters(string reference)
        {
            var allow = true;
            if (reference != null)
                foreach (var refi in _referencesNotAllowedBacklightLuminosityInAdvancedParameters)
                {
                    // A substring test: "048782 SLAVE 6.SCENE" contains "048782" and is refused,
                    // while "FL4663 MASTER 6.SCENE" is allowed.
                    if (reference.Contains(refi))
                        return false;
                }
            return allow;
        }
    }
}
