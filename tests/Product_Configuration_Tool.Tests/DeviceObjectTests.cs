/*
 * Checks Device_Object's MAP file writing and its external-device identifier round trip. The MAP
 * test builds two lines and writes them once into a folder and once to a named file. It then reads
 * the bytes back as fixed 24-byte records and rebuilds each line from them for comparison. The
 * identifier test encodes a name and a number, then expects both back from decoding and from a
 * search by value.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Product_Configuration_Tool.Device_Object;

namespace Product_Configuration_Tool.Tests
{
    public class DeviceObjectTests
    {
        /// <summary>
        /// Builds a map line from plain numbers, so the read-back below can rebuild each line from
        /// its bytes the same way and compare it whole.
        /// </summary>
        private static MAP_DATA_LINE Line(uint inObject, uint inProperty, uint inInstance, uint device, uint outObject, uint outProperty, uint outInstance, uint troc)
        {
            MAP_DATA_LINE line = new MAP_DATA_LINE();
            line.mapInput.objectIdentifier.objectValue = inObject;
            line.mapInput.propertyIdentifier.objectValue = inProperty;
            line.mapInput.instance = inInstance;
            line.mapOutput.deviceIndentifier = device;
            line.mapOutput.objectIdentifier.objectValue = outObject;
            line.mapOutput.propertyIdentifier.objectValue = outProperty;
            line.mapOutput.instance = outInstance;
            line.mapOutput.trocValue = troc;
            return line;
        }

        [Fact]
        public void MapLinesAreReadBackAtTheOffsetsLoadMapUses()
        {
            var deviceObject = new Device_Object();
            uint troc;
            // The troc value comes from the class's own generator and is placed in the first
            // line's output.
            deviceObject.TrocGeneratorBdd(out troc, 3, 8, 50 * 65536 + 30);
            MAP_DATA_LINE[] lines = { Line(508, 6214, 2, 0, 2, 521, 23, troc), Line(2, 85, 21, 0x02000005, 508, 6215, 0, 0xF0000001) };
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);

            // The transfer passes a folder, which gets MAP.BIN; the advanced screen passes a file.
            Assert.True(deviceObject.UpdateMapData(lines, dir));
            Assert.True(deviceObject.UpdateMapData(new[] { lines[1] }, Path.Combine(dir, "SAVED.BIN")));

            byte[] map = File.ReadAllBytes(Path.Combine(dir, "MAP.BIN"));
            // The file holds two lines of 24 bytes each.
            Assert.Equal(48, map.Length);
            for (int i = 0; i < lines.Length; i++)
            {
                // Each record holds a 16-bit object and property, a 32-bit instance and device, a
                // 16-bit object and property, then a 32-bit instance and troc value, at offsets 0,
                // 2, 4, 8, 12, 14, 16 and 20.
                int o = i * 24;
                Assert.Equal(lines[i], Line(BitConverter.ToUInt16(map, o), BitConverter.ToUInt16(map, o + 2), BitConverter.ToUInt32(map, o + 4),
                                            BitConverter.ToUInt32(map, o + 8), BitConverter.ToUInt16(map, o + 12), BitConverter.ToUInt16(map, o + 14),
                                            BitConverter.ToUInt32(map, o + 16), BitConverter.ToUInt32(map, o + 20)));
            }
            // The named file gets only the one line passed to it, so it equals bytes 24 to 47 of
            // MAP.BIN.
            Assert.Equal(map.Skip(24), File.ReadAllBytes(Path.Combine(dir, "SAVED.BIN")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MapWriteIntoAMissingFolderReportsFailure()
        {
            // The parent folder is never created, and the write reports this as false rather than
            // throwing.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "FileConfig") + "\\";
            Assert.False(new Device_Object().UpdateMapData(new MAP_DATA_LINE[1], dir));
        }

        [Fact]
        public void ExternalDeviceIdentifierGivesBackItsNameAndId()
        {
            var deviceObject = new Device_Object();
            uint identifier;
            // The no-device name encodes as 0.
            deviceObject.ExternalDeviceGenerator(out identifier, "NO_EXTERNAL_DEVICE", 0);
            Assert.Equal(0u, identifier);

            deviceObject.ExternalDeviceGenerator(out identifier, "OBJECT_DEVICE", 1234);
            MyExternalDeviceObject device;
            // Decoding the identifier gives back both the name and the number.
            deviceObject.ExternalDeviceDeGenerator(out device, identifier);
            Assert.Equal("OBJECT_DEVICE", device.externalDeviceObjectName);
            Assert.Equal(1234u, device.externalDeviceObjectID);
            // A search by the value field finds the same entry.
            deviceObject.ExternalDeviceObjectResearchByValue(out device, EXTERNAL_DEVICE_ID.externalDeviceId, device.externalDeviceObjectValue);
            Assert.Equal("OBJECT_DEVICE", device.externalDeviceObjectName);
            Assert.Equal(1234u, device.externalDeviceObjectID);
        }
    }
}
