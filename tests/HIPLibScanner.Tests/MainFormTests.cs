/*
 * Drives MainForm end to end against a DeviceStub serving LanTest.Records: scan, check which row
 * enables the settings box, apply a new address and wait for the Ok status. The form runs on an
 * STA thread of its own, and any exception there is rethrown on the test thread with its stack
 * trace kept.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using NetworkScanner;
using Stubs;
using Xunit;

namespace HIPLibScanner.Tests
{
    public class MainFormTests : LanTest
    {
        [Fact]
        public void ScanThenApply_ListsTheDevicesAndReportsOk()
        {
            // The window lives on a thread of its own that pumps its messages.
            Exception failure = null;
            var ui = new Thread(() =>
            {
                try { ScanThenApply(); }
                catch (Exception e) { failure = e; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        private static void ScanThenApply()
        {
            using (new DeviceStub(Records))
            using (var form = new MainForm())
            {
                form.Show();
                // Controls.Find searches child controls too, so controls inside the settings box
                // are found; Single fails when there are none or several.
                var list = (ListView)Find(form, "deviceListView");
                ((Button)Find(form, "scanButton")).PerformClick();
                PumpUntil(() => list.Items.Count == 2);

                var settings = Find(form, "settingsGroupBox");
                // SN-2's record has x-discover:0, so selecting its row leaves the box disabled.
                Select(list, "SN-2");
                Assert.False(settings.Enabled);
                Select(list, "SN-1");
                Assert.True(settings.Enabled);

                // Only the address changes; the mask, the gateway and the unchecked DHCP box come
                // from SN-1's row, so DeviceStub gets three valid addresses and the matching
                // password.
                Find(form, "ipAddressTextBox").Text = "10.77.0.70";
                Find(form, "passwordTextBox").Text = "secret";
                ((Button)Find(form, "applyButton")).PerformClick();
                var status = Find(form, "statusLabel");
                PumpUntil(() => status.Text.EndsWith("Ok"));
                form.Close();
            }
        }

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        private static void Select(ListView list, string serialNumber)
        {
            list.Items.Cast<ListViewItem>().Single(c => c.SubItems[2].Text == serialNumber).Selected = true;
            Application.DoEvents();
        }

        private static void PumpUntil(Func<bool> done)
        {
            // Polls every 20 ms for up to 10 s, pumping messages so that the calls the scanner
            // posts with BeginInvoke run on this thread.
            for (var until = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(20))
            {
                Assert.True(DateTime.Now < until, "the window never showed the expected state");
                Application.DoEvents();
            }
        }
    }
}
