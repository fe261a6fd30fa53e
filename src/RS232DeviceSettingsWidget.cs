/*
 * A user control with two drop-down lists that accept only listed items: one holds the serial port
 * names found on the machine and the other a fixed set of baud rates. SetValue selects a device's
 * saved port and rate. The two properties hand the lists themselves to the caller, which reads the
 * choice from them.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace CLMDevice
{
    /// <summary>
    /// The serial settings of a device: the port and the baud rate.
    /// </summary>
    public class RS232DeviceSettingsWidget : UserControl
    {
        public RS232DeviceSettingsWidget()
        {
            InitializeComponent();
            // Port names are read once, here, so a port that appears later is listed only in a new
            // widget.
            cmbComport.Items.AddRange(SerialPort.GetPortNames());
            // With no ports found the list stays empty and no port is selected.
            if (cmbComport.Items.Count > 0)
                cmbComport.SelectedItem = cmbComport.Items[0];
            // InitializeComponent has already filled the rate list, so "9600" is found and becomes
            // the default rate.
            cmbBaudRate.SelectedItem = "9600";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblComport;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.ComboBox cmbComport;
        private System.Windows.Forms.ComboBox cmbBaudRate;

        private void InitializeComponent()
        {
            this.lblComport = new System.Windows.Forms.Label();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cmbComport = new System.Windows.Forms.ComboBox();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblComport
            // 
            this.lblComport.AutoSize = true;
            this.lblComport.Location = new System.Drawing.Point(4, 23);
            this.lblComport.Name = "lblComport";
            this.lblComport.Size = new System.Drawing.Size(53, 13);
            this.lblComport.TabIndex = 0;
            this.lblComport.Text = "&Com Port";
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(4, 67);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(58, 13);
            this.lblBaudRate.TabIndex = 2;
            this.lblBaudRate.Text = "&Baud Rate";
            // 
            // cmbComport
            // 
            this.cmbComport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComport.FormattingEnabled = true;
            this.cmbComport.Location = new System.Drawing.Point(110, 22);
            this.cmbComport.Name = "cmbComport";
            this.cmbComport.Size = new System.Drawing.Size(134, 21);
            this.cmbComport.TabIndex = 1;
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.cmbBaudRate.Location = new System.Drawing.Point(110, 63);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(134, 21);
            this.cmbBaudRate.TabIndex = 3;
            // 
            // RS232DeviceSettingsWidget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbBaudRate);
            this.Controls.Add(this.cmbComport);
            this.Controls.Add(this.lblBaudRate);
            this.Controls.Add(this.lblComport);
            this.Name = "RS232DeviceSettingsWidget";
            this.Size = new System.Drawing.Size(252, 150);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Selects the port and the baud rate of a device.
        /// </summary>
        public void SetValue(RS232DeviceInfo deviceInfo)
        {
            cmbComport.SelectedItem = deviceInfo.ComPort;
            // The rate is matched as text, because the list items are strings such as "9600".
            cmbBaudRate.SelectedItem = deviceInfo.BaudRate.ToString();
        }

        /// <summary>
        /// Returns the list control itself, so the caller reads SelectedItem from it rather than
        /// getting a copied value.
        /// </summary>
        public ComboBox ComboComport
        {
            get { return cmbComport; }
        }

        public ComboBox ComboBaudRate
        {
            get { return cmbBaudRate; }
        }
    }
}
