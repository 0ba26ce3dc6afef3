/*
 * Exercises the FTP driver and the BACnet room-controller discovery end to end against two peers
 * started in the test process. One peer is an FTP server that keeps files in a dictionary. The
 * other is a UDP responder on port 47808 that answers discovery and property reads for two fixed
 * devices. Each test starts its peer in a using block, drives the client until it finishes, then
 * checks what the peer stored or what the discovery events delivered. The Discover helper wires
 * the discovery events, waits for the end event and joins the discovery thread, so the scan is
 * over before the peer's sockets close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    /// <summary>
    /// DriverFTP and RoomControllerDiscovery against small peers started here on 127.0.0.x.
    /// </summary>
    public class ControllerLinkTests
    {
        [Fact]
        public void FtpUploadListDownloadAndRemoveAsMiddleFtpDoes()
        {
            // A fresh folder under the temp path keeps runs apart; it is deleted at the end only
            // when every assertion before it passes.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // 1300 bytes of a repeating 0..255 pattern, which the upload splits into two full
            // 512-byte blocks and a 276-byte tail (512 + 512 + 276 = 1300).
            byte[] content = Enumerable.Range(0, 1300).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(dir, "MAP.BIN"), content);
            using (FtpPeer peer = new FtpPeer())
            {
                DriverFTP ftp = new DriverFTP();
                ftp.Connect("127.0.0.1", "admin", "password");
                // The peer starts each session in /APPLI/, so this change is what makes the file
                // land at /SYS/MAP.BIN.
                ftp.ChangeDir("/SYS/");
                ftp.OpenUpload(Path.Combine(dir, "MAP.BIN"), "MAP.BIN");
                List<int> blocks = new List<int>();
                int block;
                while ((block = ftp.DoUpload()) > 0) blocks.Add(block);
                Assert.Equal(new[] { 512, 512, 276 }, blocks);
                // With BytesTotal and FileSize both 1300, the integer percentage is 1300 * 100 /
                // 1300 = 100.
                Assert.Equal(100, (int)(ftp.BytesTotal * 100 / ftp.FileSize));
                Assert.Equal(content, peer.Files["/SYS/MAP.BIN"]);
                // The listing holds the names the peer's NLST sends, relative to the current
                // folder.
                Assert.Equal(new[] { "MAP.BIN" }, ftp.List().Cast<string>());

                // The same remote name is read back into a second local file, so the byte
                // comparison below checks the full round trip.
                ftp.OpenDownload("MAP.BIN", Path.Combine(dir, "copy.BIN"));
                while (ftp.DoDownload() > 0) { }
                Assert.Equal(ftp.FileSize, ftp.BytesTotal);
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(dir, "copy.BIN")));

                // DELE removes the dictionary entry, so the listing of /SYS/ that follows is
                // empty.
                ftp.RemoveFile("MAP.BIN");
                Assert.Empty(ftp.List());
                ftp.Disconnect();
                Assert.False(ftp.IsConnected);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DiscoveryReadsEachDeviceAndTheSerialNumberOnlyOfASimulatedOne()
        {
            // An empty MAC filter keeps both devices.
            List<BacNetDeviceInformation> found = Discover("");
            Assert.Equal(new[] { 17493, 4660 }, found.Select(d => d.Device.Id));
            BacNetDeviceInformation room = found[0];
            Assert.Equal(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 47808), room.Device.Address.ConvertToIPEndPoint());
            Assert.Equal(new[] { "294", "048412", "Room 101", "2.1.0" }, new[] { room.VendorIdentifier, room.ModelName, room.ObjectName, room.SoftwareVersion });
            // This device reports version 2.1.0 rather than the simulated version 99.99.99 given
            // to the discovery, so it has no serial number; the second device reports 99.99.99 and
            // gets its property 372 value.
            Assert.Null(room.SerialNumber);
            Assert.Equal("00:11:22:33:12:34", found[1].SerialNumber);
        }

        [Fact]
        public void DiscoveryWithAMacFilterKeepsOnlyThatController()
        {
            // "33:44:55" appears in 17493's value 00:11:22:33:44:55 but not in 4660's value
            // 00:11:22:33:12:34.
            List<BacNetDeviceInformation> found = Discover("33:44:55");
            Assert.Equal(17493, found.Single().Device.Id);
        }

        [Fact]
        public void DiscoveryLogsWhatItsHandlersThrowAndGoesOn()
        {
            // The handlers run on the discovery thread, where an escaping exception ends the program:
            // each is logged and the scan goes on.
            StringWriter log = new StringWriter();
            // Console.Out is swapped for a StringWriter so the logged handler faults can be
            // counted, and it is restored in finally so later tests write to the real console.
            TextWriter console = Console.Out;
            Console.SetOut(log);
            List<BacNetDeviceInformation> found;
            try
            {
                found = Discover("", new InvalidOperationException("handler fault"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(new[] { 17493, 4660 }, found.Select(d => d.Device.Id));
            // Three faults are expected, one from each of the two DeviceInformationReceived calls
            // and one from DiscoveryEnded; splitting on the message yields the count plus one
            // pieces.
            Assert.Equal(3, log.ToString().Split(new[] { "handler fault" }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void DiscoveryOnAnAddressNotOfThisMachineThrows()
        {
            RoomControllerDiscovery discovery = new RoomControllerDiscovery(1000, 100, "192.0.2.1", "", "99.99.99");
            Assert.Throws<RoomControllerDiscoveryException>(() => discovery.Discover());
        }

        private static List<BacNetDeviceInformation> Discover(string macFilter, Exception fault = null)
        {
            List<BacNetDeviceInformation> found = new List<BacNetDeviceInformation>();
            // The DiscoveryEnded handler sets ended and thread on the discovery thread, and they
            // are read here only after done is signalled.
            string ended = null;
            Thread thread = null;
            using (BacnetPeer peer = new BacnetPeer())
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                RoomControllerDiscovery discovery = new RoomControllerDiscovery(5000, 500, "127.0.0.1", macFilter, "99.99.99");
                // The optional fault is thrown after the device is recorded, so the list still
                // fills even when every handler throws.
                discovery.DeviceInformationReceived += d => { found.Add(d); if (fault != null) throw fault; };
                discovery.DiscoveryEnded += filter => { ended = filter; thread = Thread.CurrentThread; done.Set(); if (fault != null) throw fault; };
                discovery.Discover();
                // The test fails if DiscoveryEnded does not fire within 15 s; Join then waits for
                // the discovery thread itself to return before the peer is disposed.
                Assert.True(done.WaitOne(15000));
                thread.Join();
            }
            // DiscoveryEnded hands back the MAC filter the discovery was built with.
            Assert.Equal(macFilter, ended);
            return found;
        }

        /// <summary>
        /// Two room controllers behind 127.0.0.2:47808: Who-Is gets an I-Am of each, ReadProperty
        /// on the device object a value or an error.
        /// </summary>
        private sealed class BacnetPeer : IDisposable
        {
            /// <summary>
            /// Property values are keyed by device id. The discovery test reads the 294, "048412",
            /// "Room 101" and "2.1.0" entries back as vendor identifier, model name, object name
            /// and software version, and property 372 as the serial number.
            /// </summary>
            private readonly Dictionary<int, Dictionary<int, object>> devices = new Dictionary<int, Dictionary<int, object>>
            {
                [17493] = new Dictionary<int, object> { [120] = 294u, [70] = "048412", [77] = "Room 101", [12] = "2.1.0", [372] = "00:11:22:33:44:55" },
                [4660] = new Dictionary<int, object> { [120] = 294u, [70] = "048408", [77] = "Sim", [12] = "99.99.99", [372] = "00:11:22:33:12:34" }
            };
            private readonly UdpClient broadcastSide = Bind(IPAddress.Any);
            private readonly UdpClient deviceSide = Bind(IPAddress.Parse("127.0.0.2"));

            public BacnetPeer()
            {
                new Thread(() => Serve(broadcastSide)) { IsBackground = true }.Start();
                new Thread(() => Serve(deviceSide)) { IsBackground = true }.Start();
            }

            private static UdpClient Bind(IPAddress address)
            {
                UdpClient udp = new UdpClient();
                // The option must be set before Bind; without it, the second bind to port 47808
                // would fail.
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(address, 47808));
                return udp;
            }

            private void Serve(UdpClient udp)
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        byte[] frame = udp.Receive(ref from);
                        // In the Who-Is branch, each device gets an I-Am that carries only the low
                        // 16 bits of its id, which is enough for 17493 and 4660.
                        if (frame[6] == 0x10 && frame[7] == 0x08)
                        {
                            foreach (int id in devices.Keys)
                                Reply(from, new byte[] { 0x10, 0x00, 0xC4, 0x02, 0x00, (byte)(id >> 8), (byte)id, 0x22, 0x05, 0xC4, 0x91, 0x00, 0x22, 0x01, 0x26 });
                        }
                        else if (frame[6] == 0x00 && frame[9] == 0x0C)
                        {
                            // The id is read from the same two bytes the I-Am wrote, so only ids
                            // below 65536 make the round trip.
                            int id = frame[13] << 8 | frame[14];
                            // The low three bits of the property tag give its length. For example,
                            // 77 fits in one byte, while 372 takes two: 0x01 0x74 gives 1 << 8 |
                            // 116 = 372.
                            int tagLength = frame[15] & 0x07;
                            int property = tagLength == 1 ? frame[16] : frame[16] << 8 | frame[17];
                            object value;
                            // A property the device lacks gets a short error reply that echoes
                            // frame[8].
                            if (!devices[id].TryGetValue(property, out value))
                            {
                                Reply(from, new byte[] { 0x50, frame[8], 0x0C, 0x91, 0x02, 0x91, 0x20 });
                                continue;
                            }
                            // The acknowledgement echoes frame[8] and copies the object identifier
                            // and property tag from the request (5 bytes from offset 10, plus 1 +
                            // tagLength), then wraps the value between 0x3E and 0x3F.
                            List<byte> ack = new List<byte> { 0x30, frame[8], 0x0C };
                            ack.AddRange(frame.Skip(10).Take(5 + 1 + tagLength));
                            ack.Add(0x3E);
                            if (value is string text)
                            {
                                byte[] chars = Encoding.ASCII.GetBytes(text);
                                // The length byte counts the characters plus the 0x00 byte placed
                                // ahead of them, so "Room 101" gives 9.
                                ack.AddRange(new byte[] { 0x75, (byte)(chars.Length + 1), 0x00 });
                                ack.AddRange(chars);
                            }
                            else
                            {
                                // Numbers go out in two bytes, which is enough for 294.
                                uint number = (uint)value;
                                ack.AddRange(new byte[] { 0x22, (byte)(number >> 8), (byte)number });
                            }
                            ack.Add(0x3F);
                            Reply(from, ack.ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            private void Reply(IPEndPoint to, byte[] apdu)
            {
                // A six-byte header goes in front of the payload, and its fourth byte is the whole
                // frame length. The third byte is fixed at 0, so a frame must stay under 256
                // bytes; for example, the 15-byte I-Am becomes a 21-byte frame.
                byte[] frame = new byte[] { 0x81, 0x0A, 0, (byte)(apdu.Length + 6), 0x01, 0x00 }.Concat(apdu).ToArray();
                deviceSide.Send(frame, frame.Length, to);
            }

            public void Dispose()
            {
                // Closing both sockets makes the blocked Receive calls throw, and the catch in
                // Serve absorbs this to end the threads.
                broadcastSide.Close();
                deviceSide.Close();
            }
        }

        /// <summary>
        /// An FTP server on 127.0.0.1:21 keeping files in memory by full path; one session at a time.
        /// </summary>
        private sealed class FtpPeer : IDisposable
        {
            /// <summary>
            /// Files are keyed by full path, such as /SYS/MAP.BIN, and the test reads this
            /// dictionary directly to check the upload.
            /// </summary>
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 21);

            public FtpPeer()
            {
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        // Each session is served to its end on this thread before the next accept,
                        // which is why only one client is handled at a time.
                        using (TcpClient control = listener.AcceptTcpClient())
                        {
                            StreamReader reader = new StreamReader(control.GetStream(), Encoding.ASCII);
                            StreamWriter writer = new StreamWriter(control.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                            string cwd = "/APPLI/";
                            TcpListener data = null;
                            writer.WriteLine("220 ready");
                            string line;
                            // QUIT, or a connection closed by the client, ends the session with
                            // 221.
                            while ((line = reader.ReadLine()) != null && !line.StartsWith("QUIT"))
                            {
                                string verb = line.Split(' ')[0].ToUpperInvariant();
                                // The argument is everything after the verb and one space, so
                                // inner spaces in a name are kept.
                                string arg = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
                                // Relative names are joined to the current folder; for example, in
                                // /SYS/, MAP.BIN becomes /SYS/MAP.BIN.
                                string path = arg.StartsWith("/") ? arg : cwd + arg;
                                switch (verb)
                                {
                                    case "USER": writer.WriteLine("331 password please"); break;
                                    case "PASS": writer.WriteLine(arg == "password" ? "230 logged in" : "530 denied"); break;
                                    case "PWD": writer.WriteLine("257 \"" + cwd + "\""); break;
                                    // CWD stores the argument as given and adds a trailing slash
                                    // if needed, so the join above and the NLST prefix test both
                                    // line up.
                                    case "CWD": cwd = arg.EndsWith("/") ? arg : arg + "/"; writer.WriteLine("250 ok"); break;
                                    case "TYPE": writer.WriteLine("200 ok"); break;
                                    case "FEAT": writer.WriteLine("211-Features:\r\n SIZE\r\n EPSV\r\n211 End"); break;
                                    case "EPSV":
                                        // Port 0 lets the system choose a free port, which the 229
                                        // reply reports for the client's data connection.
                                        data = new TcpListener(IPAddress.Loopback, 0);
                                        data.Start();
                                        writer.WriteLine("229 passive (|||" + ((IPEndPoint)data.LocalEndpoint).Port + "|)");
                                        break;
                                    case "SIZE": writer.WriteLine(Files.ContainsKey(path) ? "213 " + Files[path].Length : "550 no file"); break;
                                    case "DELE": writer.WriteLine(Files.Remove(path) ? "250 deleted" : "550 no file"); break;
                                    case "NLST":
                                        // Only keys under the current folder are listed, with the
                                        // folder prefix cut off.
                                        Transfer(writer, data, s => Write(s, Encoding.ASCII.GetBytes(string.Concat(Files.Keys.Where(k => k.StartsWith(cwd)).Select(k => k.Substring(cwd.Length) + "\r\n")))));
                                        break;
                                    case "STOR":
                                        // STOR reads the data stream to its end, so the stored
                                        // file is complete once the client closes its data
                                        // connection.
                                        Transfer(writer, data, s => { MemoryStream m = new MemoryStream(); s.CopyTo(m); Files[path] = m.ToArray(); });
                                        break;
                                    case "RETR":
                                        Transfer(writer, data, s => Write(s, Files[path]));
                                        break;
                                    default: writer.WriteLine("502 not implemented"); break;
                                }
                            }
                            writer.WriteLine("221 bye");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            private static void Write(Stream stream, byte[] bytes)
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            private static void Transfer(StreamWriter writer, TcpListener data, Action<Stream> move)
            {
                // Exactly one data connection is accepted before the listener stops, so each
                // transfer needs its own EPSV first; 226 is sent only after the data socket has
                // closed.
                writer.WriteLine("150 data connection");
                using (TcpClient client = data.AcceptTcpClient())
                {
                    move(client.GetStream());
                }
                data.Stop();
                writer.WriteLine("226 done");
            }

            public void Dispose()
            {
                // Stopping the listener makes AcceptTcpClient throw, which ends Serve through its
                // catch.
                listener.Stop();
            }
        }
    }
}
