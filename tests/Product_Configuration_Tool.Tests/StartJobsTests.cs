using Product_Configuration_Tool.ClassesRessouces.Tools;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // The application version shown at start is the one the firmware gate compares against; the
    // window that calls it loads WPF, so the rule is run here.
    public class StartJobsTests
    {
        [Fact]
        public void FirmwareGateOfTheRunningVersionAcceptsACurrentFirmware()
        {
            // As WD_Transfert.CheckCompatibilityBetweenSoftwareAndRcFirmwareVersions builds it.
            var firmwareCompatibility = new FirmwareCompatibility(new VersionApp().GetMajorBranch());
            Assert.True(firmwareCompatibility.Check("2.1.0"));
        }
    }
}
