using System;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    /// <summary>
    /// Room export/import (.CR): the old-file gate ImportExportRoom.ImportRoom applies to the
    /// SoftVersion that ExportRoomNode writes (the rest of the device jobs names WPF types).
    /// </summary>
    public class DeviceJobsTests
    {
        [Fact]
        public void RoomFileThisVersionExportsPassesTheOldFileFloorOfTheImport()
        {
            // ExportRoomNode writes the assembly version; ImportRoom refuses its digits below 1210 ("Fail old").
            string softVersion = typeof(VersionApp).Assembly.GetName().Version.ToString();
            Assert.True(Convert.ToInt64(softVersion.Replace(".", "")) >= 1210, softVersion);
        }
    }
}
