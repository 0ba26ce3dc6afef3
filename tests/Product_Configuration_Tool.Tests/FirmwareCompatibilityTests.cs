/*
 * Checks which firmware version strings a FirmwareCompatibility built for a given major number
 * accepts.
 */
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    public class FirmwareCompatibilityTests
    {
        [Fact]
        public void BoundsOfTheMajorVersionAreInclusive()
        {
            var check = new FirmwareCompatibility(2);
            // For major 2 the accepted range runs from 1.0.0 to 3.0.0 with both ends included, so
            // 0.9.9 and 3.0.1 fall just outside it.
            Assert.True(check.Check("1.0.0"));
            Assert.True(check.Check("3.0.0"));
            Assert.False(check.Check("0.9.9"));
            Assert.False(check.Check("3.0.1"));
        }

        [Fact]
        public void UnknownMajorOrEmptyVersionIsNotCompatible()
        {
            Assert.False(new FirmwareCompatibility(9).Check("1.0.0"));
            Assert.False(new FirmwareCompatibility(2).Check(""));
        }
    }
}
