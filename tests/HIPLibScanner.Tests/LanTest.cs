using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HIPLib.Scanner;
using Xunit;

// The tests share one isolated network, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HIPLibScanner.Tests
{
    /// <summary>
    /// Base of the tests that talk over the isolated network of stubs/lan.sh to the stand-in device.
    /// </summary>
    public abstract class LanTest
    {
        /// <summary>
        /// A device that answers x-discover and echo, and one that answers echo only.
        /// </summary>
        protected const string Records =
            "mac-address:02:00:5e:00:00:01\nserial-number:SN-1\nip-address:10.77.0.50\nnet-mask:255.255.255.0\n" +
            "default-gateway:10.77.0.1\ndhcp-enabled:0\nsw-version:2.4.1\nproduct-name:Camera\n" +
            "http-port:8080\nhttps-port:8443\npassword:secret\n\n" +
            "mac-address:02:00:5e:00:00:02\nserial-number:SN-2\ndhcp-enabled:1\nproduct-name:Sensor\n" +
            "password:secret\nx-discover:0\n";

        protected LanTest()
        {
            Assert.True(Environment.GetEnvironmentVariable("HIPLAN") == "1",
                "The tests send multicast and broadcast: run them only inside the isolated network, " +
                "stubs/lan.sh xvfb-run -a dotnet test --no-build NetworkScanner.sln");
        }

        /// <summary>
        /// Runs a scan and waits until SendTick reports the limit reached; returns the ticks so far.
        /// </summary>
        protected static List<TickEventArgs> Scan(IUdpScanner scanner)
        {
            var ticks = new List<TickEventArgs>();
            using (var done = new ManualResetEventSlim())
            {
                SendTickHandler onTick = (s, e) =>
                {
                    if (done.IsSet)
                        return;
                    ticks.Add(e);
                    if (e.Actual == e.MaxCount)
                        done.Set();
                };
                scanner.SendTick += onTick;
                scanner.Run();
                bool reached = done.Wait(10000);
                scanner.SendTick -= onTick;
                Assert.True(reached, "the scan never reached its send limit");
            }
            return ticks;
        }

        /// <summary>
        /// Sends the device's settings and waits for DoneConfig.
        /// </summary>
        protected static ConfigResult? Configure(IUdpScanner scanner, Device device, string password, int timeout = 5000)
        {
            ConfigResult? result = null;
            using (var done = new ManualResetEventSlim())
            {
                DoneConfigHandler onDone = (s, e) => { result = e.Result; done.Set(); };
                scanner.DoneConfig += onDone;
                scanner.SendConfig(device, password, timeout);
                done.Wait(timeout + 5000);
                scanner.DoneConfig -= onDone;
            }
            return result;
        }

        protected static Device Find(IUdpScanner scanner, string serialNumber)
        {
            return scanner.Devices.Single(c => c.SerialNumber == serialNumber);
        }
    }
}
