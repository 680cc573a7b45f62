/*
 * Tests UdpScanner through LanTest's helpers. Scanning, configuring and a non-default port, group
 * and limit run against DeviceStub. A configuration that never reaches the network runs against
 * UnreachableNetwork, whose sends always throw. The disposal test starts this same assembly as a
 * separate mono process, whose Main scans, disposes, checks the kernel's socket table and scans
 * again, reporting through its exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using HIPLib.Scanner;
using Stubs;
using Xunit;

namespace HIPLibScanner.Tests
{
    public class UdpScannerTests : LanTest
    {
        [Fact]
        public void Scan_ListsEachDeviceOnce_ConfigurableOnlyWhenItAnsweredDiscover()
        {
            using (new DeviceStub(Records))
            using (var scanner = new UdpScanner(new NetworkService(), true))
            {
                Scan(scanner);

                Assert.Equal(2, scanner.Devices.Count);
                var camera = Find(scanner, "SN-1");
                Assert.Equal(new[] { "02:00:5e:00:00:01", "10.77.0.50", "255.255.255.0", "10.77.0.1", "2.4.1", "Camera" },
                    new[] { camera.MacAddress, camera.IpAddress, camera.NetMask, camera.Gateway, camera.SwVersion, camera.ProductName });
                Assert.Equal(new[] { 8080, 8443 }, new[] { camera.HttpPort, camera.HttpsPort });
                Assert.False(camera.Dhcp);
                Assert.True(camera.IsCanConfig);

                // The echo-only device has no address or ports in its reply.
                var sensor = Find(scanner, "SN-2");
                Assert.Equal("10.77.0.1", sensor.IpAddress);
                Assert.Equal(new[] { 80, 443 }, new[] { sensor.HttpPort, sensor.HttpsPort });
                Assert.True(sensor.Dhcp);
                Assert.False(sensor.IsCanConfig);
            }
        }

        [Fact]
        public void Configure_StaticAddressThenDhcp_NextScanShowsTheNewSettings()
        {
            using (new DeviceStub(Records))
            using (var scanner = new UdpScanner(new NetworkService(), true))
            {
                Scan(scanner);
                var camera = Find(scanner, "SN-1");
                camera.IpAddress = "10.77.0.60";
                camera.NetMask = "255.255.0.0";
                camera.Gateway = "10.77.0.254";
                // DeviceStub answers an x-config that has no challenge on record with 401 and a
                // new challenge, so Ok needs the scanner to send again with the SHA-256 auth built
                // from that challenge.
                Assert.Equal(ConfigResult.Ok, Configure(scanner, camera, "secret"));

                Scan(scanner);
                camera = Find(scanner, "SN-1");
                Assert.Equal(new[] { "10.77.0.60", "255.255.0.0", "10.77.0.254" }, new[] { camera.IpAddress, camera.NetMask, camera.Gateway });
                Assert.False(camera.Dhcp);

                // With DHCP on, DeviceStub skips the address check, sets only dhcp-enabled to 1
                // and keeps the stored addresses.
                camera.Dhcp = true;
                Assert.Equal(ConfigResult.Ok, Configure(scanner, camera, "secret"));
                Scan(scanner);
                Assert.True(Find(scanner, "SN-1").Dhcp);
            }
        }

        [Fact]
        public void Configure_WrongPasswordBadAddressOrNoDevice_ReportsTheError()
        {
            using (new DeviceStub(Records))
            using (var scanner = new UdpScanner(new NetworkService(), true))
            {
                Scan(scanner);
                var camera = Find(scanner, "SN-1");
                // Each wrong auth gets a fresh 401 challenge, so the wrong password ends as
                // Unauthorized.
                Assert.Equal(ConfigResult.Unauthorized, Configure(scanner, camera, "wrong"));

                // DHCP is off for the camera, so DeviceStub checks the three addresses and answers
                // 400 without changing its record.
                camera.IpAddress = "not-an-address";
                Assert.Equal(ConfigResult.BadRequest, Configure(scanner, camera, "secret"));

                // A blank Device matches no record's MAC address and serial number, so nothing
                // answers within the 500 timeout.
                Assert.Equal(ConfigResult.ConnectionError, Configure(scanner, new Device { Dhcp = true }, "secret", 500));
            }
        }

        [Fact]
        public void Configure_NetworkUnreachableThenLateChallenge_EndsOnceAsConnectionError()
        {
            var network = new UnreachableNetwork();
            using (var scanner = new UdpScanner(network, true))
            {
                // Every send fails: the message is sent once more on rebuilt sockets, then dropped.
                Assert.Equal(ConfigResult.ConnectionError, Configure(scanner, new Device { Dhcp = true }, "secret", 200));

                ConfigResult? late = null;
                scanner.DoneConfig += (s, e) => late = e.Result;
                // Reply raises DataReceived on this thread; a challenge arriving after the
                // configuration ended must not raise DoneConfig a second time.
                network.Reply("hip/1.0\nresponse:x-config\nstatus:401\nchallenge:1\n");
                Assert.Null(late);
            }
        }

        [Fact]
        public void Init_OtherPortGroupLimitAndPeriod_ScanUsesThemAndCountsToTheLimit()
        {
            using (new DeviceStub(Records, 8102, "235.255.255.240"))
            using (var scanner = new UdpScanner(new NetworkService(), true))
            {
                scanner.Init(8102, "235.255.255.240", 6, 100);
                var ticks = Scan(scanner);

                Assert.Equal(Enumerable.Range(1, 6), ticks.Select(c => c.Actual));
                Assert.All(ticks, c => Assert.Equal(6, c.MaxCount));
                Assert.Equal(2, scanner.Devices.Count);
                Assert.True(Find(scanner, "SN-1").IsCanConfig);
            }
        }

        [Fact]
        public void Dispose_AfterScan_ProcessGoesOnAndANewScannerScans()
        {
            // The test host keeps an exception on a pool thread from ending its process, so the
            // release runs in a process of its own: this assembly, started as a program.
            var start = new ProcessStartInfo("mono", "\"" + new Uri(GetType().Assembly.CodeBase).LocalPath + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var release = Process.Start(start))
            {
                // Stdout is drained in the background while stderr is read to its end, so neither
                // pipe can fill and stall the child.
                release.StandardOutput.ReadToEndAsync();
                string error = release.StandardError.ReadToEnd();
                release.WaitForExit();
                Assert.True(release.ExitCode == 0, "exit code " + release.ExitCode + " " + error);
            }
        }

        /// <summary>
        /// A network whose every send fails as on an unplugged cable; replies come from the test.
        /// </summary>
        private class UnreachableNetwork : INetworkService
        {
            public event DataReceivedHandler DataReceived;

            private int _inits;

            public void Init(int port, string multicastIPAddress)
            {
                // Ends a scanner that would rebuild its sockets without end.
                if (++_inits > 10)
                    throw new InvalidOperationException("sockets rebuilt " + _inits + " times");
            }

            public void SendBroadcast(byte[] data, UnicastIPAddressInformation address)
            {
                throw new SocketException((int)SocketError.NetworkUnreachable);
            }

            public void SendMulticast(byte[] data, UnicastIPAddressInformation address)
            {
                throw new SocketException((int)SocketError.NetworkUnreachable);
            }

            public IEnumerable<UnicastIPAddressInformation> GetInterfacesIPAddress()
            {
                // Real non-loopback IPv4 addresses are returned so the scanner has interfaces to
                // try sending on.
                return NetworkInterface.GetAllNetworkInterfaces().SelectMany(c => c.GetIPProperties().UnicastAddresses)
                    .Where(c => c.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(c.Address)).ToList();
            }

            public void Reply(string text)
            {
                DataReceived(this, new DataArgs(Encoding.UTF8.GetBytes(text), IPAddress.Loopback));
            }

            public void Dispose() { }
        }

        /// <summary>
        /// The release as a program: scans, disposes the scanner (exit code 2 while one of its
        /// sockets stays open), then scans with a new one (exit code 1 unless it lists both).
        /// </summary>
        public static int Main()
        {
            using (new DeviceStub(Records))
            {
                // This scanner is not in a using because it is disposed before the socket check
                // rather than at the end.
                var scanner = new UdpScanner(new NetworkService(), true);
                Scan(scanner);
                scanner.Dispose();
                // Lets the receives pending on the closed sockets complete.
                Thread.Sleep(500);
                // No socket stays bound to 10.77.0.1 (0100 4D0A in the kernel's table).
                if (File.ReadAllText("/proc/net/udp").Contains(" 01004D0A:"))
                    return 2;

                using (var again = new UdpScanner(new NetworkService(), true))
                {
                    Scan(again);
                    // Exit code 0 only when the new scanner lists both records.
                    return again.Devices.Count == 2 ? 0 : 1;
                }
            }
        }
    }
}
