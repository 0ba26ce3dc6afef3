using Product_Configuration_Tool.ClassesRessouces.Tools;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // The application version shown at start is the one the firmware gate and the import checks
    // compare against; the windows and classes that call them load WPF, so the rules are run here.
    public class StartJobsTests
    {
        [Fact]
        public void FirmwareGateOfTheRunningVersionAcceptsACurrentFirmware()
        {
            // As WD_Transfert.CheckCompatibilityBetweenSoftwareAndRcFirmwareVersions builds it.
            var firmwareCompatibility = new FirmwareCompatibility(new VersionApp().GetMajorBranch());
            Assert.True(firmwareCompatibility.Check("2.1.0"));
        }

        [Fact]
        public void OwnExportsPassTheImportVersionChecksAndANewerMajorIsRefused()
        {
            var version = new VersionApp();
            Assert.False(version.IsMajorBuildGreaterThanCurrent(version.GetVersion()));
            Assert.True(VersionApp.ConvertToSemVer(version.GetVersion()) >= VersionApp.ConvertToSemVer("1.2.1"));
            Assert.True(version.IsMajorBuildGreaterThanCurrent((version.GetMajorBranch() + 1) + ".0.0"));
        }
    }
}
