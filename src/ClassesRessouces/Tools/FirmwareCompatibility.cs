using System;
using System.Collections.Generic;
using Version = SemanticVersioning.Version;

namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    /// <summary>
    /// Decides whether a firmware version string falls inside the range accepted for the current
    /// major version of the app.
    /// </summary>
    public class FirmwareCompatibility
    {
        /// <summary>
        /// Define the correspondence between the app major version and frimware version we can manage.
        /// Do not forget to update when more necessary e.g: when we introduced new functionalities
        /// depending on the firmware versions.
        /// </summary>
        Dictionary<int, FirmwareBoundaries> compatibilityVersions = new Dictionary<int, FirmwareBoundaries>() { { 1, new FirmwareBoundaries("0.3.0", "3.0.0") }, { 2, new FirmwareBoundaries("1.0.0", "3.0.0") } };

        /// <summary>
        /// The key used to look up the boundaries; a major version with no entry makes every
        /// firmware incompatible.
        /// </summary>
        private readonly int _versionAppMajorCurrent;


        public FirmwareCompatibility(int versionAppMajorCurrent)
        {
            _versionAppMajorCurrent = versionAppMajorCurrent;
        }

        /// <returns>True if the firmware version is supported by this pact version</returns>
        public bool Check(string firmwareVersion)
        {
            // Null or empty input returns false, but a non-empty string that is not valid SemVer
            // throws ArgumentException instead.
            if (!string.IsNullOrEmpty(firmwareVersion))
            {
                var result = GetFirmwareVersionInSemVerFormat(firmwareVersion);

                if (result != null)
                {
                    return CheckCompatibilityWithFirmwareVersion(result);
                }
            }

            return false;
        }


        /// <param name="firmware">The firmware version to check in SemVer format</param>
        /// <returns>True if firmware version boundaries of the app belongs to firmware parameter version</returns>
        private bool CheckCompatibilityWithFirmwareVersion(Version firmware)
        {
            // Both bounds are inclusive: for major 2, firmware 1.0.0 and 3.0.0 pass, while 0.9.9
            // and 3.0.1 fail.
            if (compatibilityVersions.ContainsKey(_versionAppMajorCurrent))
            {
                // The bounds are parsed on every call, so an unparsable entry in the table throws
                // from here.
                var firmwareBoundariesMin = new Version(compatibilityVersions[_versionAppMajorCurrent].MinVersion);

                var firmwareBoundariesMax = new Version(compatibilityVersions[_versionAppMajorCurrent].MaxVersion);

                return firmware >= firmwareBoundariesMin && firmware <= firmwareBoundariesMax;
            }

            return false;
        }


        /// <summary>
        /// Check the firmware version argument is a valid since we use the library 
        /// semantic versioning
        /// </summary>
        private Version GetFirmwareVersionInSemVerFormat(string firmwareVersion)
        {
            try
            {
                // Loose parsing accepts strings that strict SemVer would reject.
                return new Version(firmwareVersion, true);
            }
            catch (Exception e)
            {
                throw new ArgumentException($"The argument firmware version with value : {firmwareVersion} is not in an  authorized format", e);
            }
        }
    }
}
