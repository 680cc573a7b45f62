namespace NetworkScanner
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.scanButton = new System.Windows.Forms.Button();
            this.scanProgressBar = new System.Windows.Forms.ProgressBar();
            this.deviceListView = new System.Windows.Forms.ListView();
            this.ipAddressColumn = new System.Windows.Forms.ColumnHeader();
            this.macAddressColumn = new System.Windows.Forms.ColumnHeader();
            this.serialNumberColumn = new System.Windows.Forms.ColumnHeader();
            this.productNameColumn = new System.Windows.Forms.ColumnHeader();
            this.swVersionColumn = new System.Windows.Forms.ColumnHeader();
            this.dhcpColumn = new System.Windows.Forms.ColumnHeader();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.dhcpCheckBox = new System.Windows.Forms.CheckBox();
            this.ipAddressLabel = new System.Windows.Forms.Label();
            this.ipAddressTextBox = new System.Windows.Forms.TextBox();
            this.netMaskLabel = new System.Windows.Forms.Label();
            this.netMaskTextBox = new System.Windows.Forms.TextBox();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.gatewayTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.settingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // scanButton
            // 
            this.scanButton.Location = new System.Drawing.Point(12, 12);
            this.scanButton.Name = "scanButton";
            this.scanButton.Size = new System.Drawing.Size(75, 23);
            this.scanButton.TabIndex = 0;
            this.scanButton.Text = "Scan";
            this.scanButton.Click += new System.EventHandler(this.scanButton_Click);
            // 
            // scanProgressBar
            // 
            this.scanProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scanProgressBar.Location = new System.Drawing.Point(93, 12);
            this.scanProgressBar.Name = "scanProgressBar";
            this.scanProgressBar.Size = new System.Drawing.Size(535, 23);
            this.scanProgressBar.TabIndex = 1;
            // 
            // deviceListView
            // 
            this.deviceListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ipAddressColumn,
            this.macAddressColumn,
            this.serialNumberColumn,
            this.productNameColumn,
            this.swVersionColumn,
            this.dhcpColumn});
            this.deviceListView.FullRowSelect = true;
            this.deviceListView.HideSelection = false;
            this.deviceListView.Location = new System.Drawing.Point(12, 41);
            this.deviceListView.MultiSelect = false;
            this.deviceListView.Name = "deviceListView";
            this.deviceListView.Size = new System.Drawing.Size(616, 200);
            this.deviceListView.TabIndex = 2;
            this.deviceListView.View = System.Windows.Forms.View.Details;
            this.deviceListView.SelectedIndexChanged += new System.EventHandler(this.deviceListView_SelectedIndexChanged);
            // 
            // ipAddressColumn
            // 
            this.ipAddressColumn.Text = "IP address";
            this.ipAddressColumn.Width = 100;
            // 
            // macAddressColumn
            // 
            this.macAddressColumn.Text = "MAC address";
            this.macAddressColumn.Width = 120;
            // 
            // serialNumberColumn
            // 
            this.serialNumberColumn.Text = "Serial number";
            this.serialNumberColumn.Width = 100;
            // 
            // productNameColumn
            // 
            this.productNameColumn.Text = "Product name";
            this.productNameColumn.Width = 130;
            // 
            // swVersionColumn
            // 
            this.swVersionColumn.Text = "Software version";
            this.swVersionColumn.Width = 100;
            // 
            // dhcpColumn
            // 
            this.dhcpColumn.Text = "DHCP";
            this.dhcpColumn.Width = 50;
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.settingsGroupBox.Controls.Add(this.dhcpCheckBox);
            this.settingsGroupBox.Controls.Add(this.ipAddressLabel);
            this.settingsGroupBox.Controls.Add(this.ipAddressTextBox);
            this.settingsGroupBox.Controls.Add(this.netMaskLabel);
            this.settingsGroupBox.Controls.Add(this.netMaskTextBox);
            this.settingsGroupBox.Controls.Add(this.gatewayLabel);
            this.settingsGroupBox.Controls.Add(this.gatewayTextBox);
            this.settingsGroupBox.Controls.Add(this.passwordLabel);
            this.settingsGroupBox.Controls.Add(this.passwordTextBox);
            this.settingsGroupBox.Controls.Add(this.applyButton);
            this.settingsGroupBox.Enabled = false;
            this.settingsGroupBox.Location = new System.Drawing.Point(12, 247);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new System.Drawing.Size(616, 128);
            this.settingsGroupBox.TabIndex = 3;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "Network settings";
            // 
            // dhcpCheckBox
            // 
            this.dhcpCheckBox.AutoSize = true;
            this.dhcpCheckBox.Location = new System.Drawing.Point(10, 20);
            this.dhcpCheckBox.Name = "dhcpCheckBox";
            this.dhcpCheckBox.TabIndex = 0;
            this.dhcpCheckBox.Text = "DHCP";
            this.dhcpCheckBox.CheckedChanged += new System.EventHandler(this.dhcpCheckBox_CheckedChanged);
            // 
            // ipAddressLabel
            // 
            this.ipAddressLabel.AutoSize = true;
            this.ipAddressLabel.Location = new System.Drawing.Point(10, 48);
            this.ipAddressLabel.Name = "ipAddressLabel";
            this.ipAddressLabel.Text = "IP address";
            // 
            // ipAddressTextBox
            // 
            this.ipAddressTextBox.Location = new System.Drawing.Point(100, 45);
            this.ipAddressTextBox.Name = "ipAddressTextBox";
            this.ipAddressTextBox.Size = new System.Drawing.Size(150, 20);
            this.ipAddressTextBox.TabIndex = 1;
            // 
            // netMaskLabel
            // 
            this.netMaskLabel.AutoSize = true;
            this.netMaskLabel.Location = new System.Drawing.Point(10, 74);
            this.netMaskLabel.Name = "netMaskLabel";
            this.netMaskLabel.Text = "Net mask";
            // 
            // netMaskTextBox
            // 
            this.netMaskTextBox.Location = new System.Drawing.Point(100, 71);
            this.netMaskTextBox.Name = "netMaskTextBox";
            this.netMaskTextBox.Size = new System.Drawing.Size(150, 20);
            this.netMaskTextBox.TabIndex = 2;
            // 
            // gatewayLabel
            // 
            this.gatewayLabel.AutoSize = true;
            this.gatewayLabel.Location = new System.Drawing.Point(10, 100);
            this.gatewayLabel.Name = "gatewayLabel";
            this.gatewayLabel.Text = "Gateway";
            // 
            // gatewayTextBox
            // 
            this.gatewayTextBox.Location = new System.Drawing.Point(100, 97);
            this.gatewayTextBox.Name = "gatewayTextBox";
            this.gatewayTextBox.Size = new System.Drawing.Size(150, 20);
            this.gatewayTextBox.TabIndex = 3;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(280, 48);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Text = "Password";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(360, 45);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(150, 20);
            this.passwordTextBox.TabIndex = 4;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(360, 95);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(75, 23);
            this.applyButton.TabIndex = 5;
            this.applyButton.Text = "Apply";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusLabel.Location = new System.Drawing.Point(0, 384);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(640, 22);
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 406);
            this.Controls.Add(this.scanButton);
            this.Controls.Add(this.scanProgressBar);
            this.Controls.Add(this.deviceListView);
            this.Controls.Add(this.settingsGroupBox);
            this.Controls.Add(this.statusLabel);
            this.Name = "MainForm";
            this.Text = "Network Scanner";
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button scanButton;
        private System.Windows.Forms.ProgressBar scanProgressBar;
        private System.Windows.Forms.ListView deviceListView;
        private System.Windows.Forms.ColumnHeader ipAddressColumn;
        private System.Windows.Forms.ColumnHeader macAddressColumn;
        private System.Windows.Forms.ColumnHeader serialNumberColumn;
        private System.Windows.Forms.ColumnHeader productNameColumn;
        private System.Windows.Forms.ColumnHeader swVersionColumn;
        private System.Windows.Forms.ColumnHeader dhcpColumn;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.CheckBox dhcpCheckBox;
        private System.Windows.Forms.Label ipAddressLabel;
        private System.Windows.Forms.TextBox ipAddressTextBox;
        private System.Windows.Forms.Label netMaskLabel;
        private System.Windows.Forms.TextBox netMaskTextBox;
        private System.Windows.Forms.Label gatewayLabel;
        private System.Windows.Forms.TextBox gatewayTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Label statusLabel;
    }
}
