/*
 * Wraps the running assembly's version as a SemVer.Version and compares version strings against
 * it. The current version is captured once, when the object is constructed, from the executing
 * assembly's major, minor and build numbers.
 */
using System;
using System.Reflection;

namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    public class VersionApp
    {
        private readonly SemVer.Version _currentVersion;

        public VersionApp()
        {
            _currentVersion = GetCurrentVersion();
        }

        public bool IsGreaterThanCurrent(string version)
        {
            // Throws ArgumentException from ConvertToSemVer if the string cannot be parsed.
            return ConvertToSemVer(version) > _currentVersion;
        }

        public bool IsMajorBuildGreaterThanCurrent(string version)
        {
            // Compares only the major numbers. With current version 3.2.0, "4.0.0" gives true and
            // "3.9.0" gives false.
            return ConvertToSemVer(version).Major > _currentVersion.Major;
        }

        public string GetVersion()
        {
            return _currentVersion.ToString();
        }

        public int GetMajorBranch()
        {
            return _currentVersion.Major;
        }

        public static SemVer.Version ConvertToSemVer(string version)
        {
            try
            {
                // The true argument selects the library's loose parsing mode.
                return new SemVer.Version(version, true);
            }
            catch (Exception)
            {
                // Every parse failure, including a null string, becomes this ArgumentException,
                // and the original exception is discarded.
                throw new ArgumentException("Version is not in expected format");
            }
        }

        private SemVer.Version GetCurrentVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return new SemVer.Version(version.Major, version.Minor, version.Build, null, null);
        }
    }
}
