/*
 * Shows the devices a UdpScanner finds and sends new network settings to the selected one. The
 * scanner's SendTick, DoneConfig and Devices.CollectionChanged drive the progress bar, the status
 * label and list rows kept index for index with Devices. Each row's Tag holds its Device, which
 * the selection handler loads into the settings box and Apply edits before SendConfig. The mouse
 * filter is added when a scan or a configuration starts and removed on the scan's last tick or on
 * DoneConfig.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using HIPLib.Scanner;

namespace NetworkScanner
{

    /// <summary>
    /// Main window: scans the network for devices, lists them and sends new network settings to
    /// the selected one. The scanner's events come on socket and timer threads and are marshalled
    /// to the window with BeginInvoke.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly IUdpScanner _scanner;
        private readonly MouseFilter _mouseFilter = new MouseFilter();

        public MainForm()
        {
            InitializeComponent();

            _scanner = new UdpScanner(new NetworkService(), true);
            // BeginInvoke queues each call without blocking the scanner's thread, and queued calls
            // run in the order they were posted, which the row indices in OnDevicesChanged rely
            // on.
            _scanner.SendTick += (s, e) => BeginInvoke(new Action(() => OnSendTick(e)));
            _scanner.DoneConfig += (s, e) => BeginInvoke(new Action(() => OnDoneConfig(e)));
            _scanner.Devices.CollectionChanged += (s, e) => BeginInvoke(new Action(() => OnDevicesChanged(e)));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _scanner.Dispose();
            base.OnFormClosed(e);
        }

        private void scanButton_Click(object sender, EventArgs e)
        {
            Application.AddMessageFilter(_mouseFilter);
            _scanner.Run();
        }

        private void OnSendTick(TickEventArgs e)
        {
            // Maximum goes first because ProgressBar throws when Value exceeds Maximum: with a
            // limit of 200, a Value of 150 set first would exceed the default Maximum of 100.
            scanProgressBar.Maximum = e.MaxCount;
            scanProgressBar.Value = e.Actual;

            if (e.Actual == e.MaxCount)
                Application.RemoveMessageFilter(_mouseFilter);
        }

        private void OnDevicesChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        deviceListView.Items.Insert(e.NewStartingIndex + i, CreateItem((Device)e.NewItems[i]));
                    break;
                case NotifyCollectionChangedAction.Replace:
                    deviceListView.Items[e.NewStartingIndex] = CreateItem((Device)e.NewItems[0]);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    deviceListView.Items.Clear();
                    break;
            }
        }

        private static ListViewItem CreateItem(Device device)
        {
            // Sub-items follow the column order, so index 2 is the serial number that the window
            // test matches on.
            return new ListViewItem(new[] { device.IpAddress, device.MacAddress, device.SerialNumber,
                device.ProductName, device.SwVersion, device.Dhcp ? "Yes" : "No" }) { Tag = device };
        }

        private Device SelectedDevice
        {
            get { return deviceListView.SelectedItems.Count > 0 ? (Device)deviceListView.SelectedItems[0].Tag : null; }
        }

        private void deviceListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            // A device that cannot be configured still fills the fields; setting Checked raises
            // CheckedChanged only when the value changes, and that handler toggles the address
            // boxes.
            settingsGroupBox.Enabled = device != null && device.IsCanConfig;
            if (device == null)
                return;

            dhcpCheckBox.Checked = device.Dhcp;
            ipAddressTextBox.Text = device.IpAddress;
            netMaskTextBox.Text = device.NetMask;
            gatewayTextBox.Text = device.Gateway;
        }

        private void dhcpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ipAddressTextBox.Enabled = netMaskTextBox.Enabled = gatewayTextBox.Enabled = !dhcpCheckBox.Checked;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null)
                return;

            // The Device is edited in place, so it keeps these values whatever the result; with
            // DHCP checked, the disabled boxes' text is still copied.
            device.Dhcp = dhcpCheckBox.Checked;
            device.IpAddress = ipAddressTextBox.Text;
            device.NetMask = netMaskTextBox.Text;
            device.Gateway = gatewayTextBox.Text;

            Application.AddMessageFilter(_mouseFilter);
            _scanner.SendConfig(device, passwordTextBox.Text);
        }

        private void OnDoneConfig(DoneEventArgs e)
        {
            // The result shows by name, as in "Configuration: Ok", which the window test waits
            // for.
            statusLabel.Text = "Configuration: " + e.Result;
            Application.RemoveMessageFilter(_mouseFilter);
        }
    }


}
