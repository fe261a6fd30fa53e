/*
 * User control that shows TCP device settings: an IP address combo box filled from a supplied
 * list, a read-only port box, a save-rate combo box bound to DeviceControlHelper's interval
 * collection, and a generate-file checkbox. SetValues loads the controls from a TcpDeviceInfo, and
 * the owning form reads the user's choices back through the exposed control properties.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CLMDevice
{
    public class TcpDeviceSettingsWidget : UserControl
    {
        public TcpDeviceSettingsWidget()
        {
            InitializeComponent();
            // The bound collection supplies a "Time" text and a "Value" for each item; Items[0]
            // requires it to be non-empty and makes the first interval the default.
            cbSaveRate.DataSource = DeviceControlHelper.GetTimeIntervalCollection();
            cbSaveRate.DisplayMember = "Time";
            cbSaveRate.ValueMember = "Value";
            cbSaveRate.SelectedItem = cbSaveRate.Items[0];

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbSaveRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label lblSaveRate;
        private System.Windows.Forms.CheckBox checkBoxFile;
        private System.Windows.Forms.Label lblFile;
        private MaskedTextBox maskedTextBox1;
        private System.Windows.Forms.ComboBox cmbIP;

        private void InitializeComponent()
        {
            this.cbSaveRate = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblSaveRate = new System.Windows.Forms.Label();
            this.checkBoxFile = new System.Windows.Forms.CheckBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.cmbIP = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbSaveRate
            // 
            this.cbSaveRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSaveRate.FormattingEnabled = true;
            this.cbSaveRate.Location = new System.Drawing.Point(110, 100);
            this.cbSaveRate.Name = "cbSaveRate";
            this.cbSaveRate.Size = new System.Drawing.Size(134, 21);
            this.cbSaveRate.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "&Port";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&IP Address";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(110, 63);
            this.txtPort.Name = "txtPort";
            this.txtPort.ReadOnly = true;
            this.txtPort.Size = new System.Drawing.Size(134, 20);
            this.txtPort.TabIndex = 4;
            // 
            // lblSaveRate
            // 
            this.lblSaveRate.AutoSize = true;
            this.lblSaveRate.Location = new System.Drawing.Point(4, 108);
            this.lblSaveRate.Name = "lblSaveRate";
            this.lblSaveRate.Size = new System.Drawing.Size(58, 13);
            this.lblSaveRate.TabIndex = 5;
            this.lblSaveRate.Text = "&Save Rate";
            // 
            // checkBoxFile
            // 
            this.checkBoxFile.AutoSize = true;
            this.checkBoxFile.Location = new System.Drawing.Point(226, 142);
            this.checkBoxFile.Name = "checkBoxFile";
            this.checkBoxFile.Size = new System.Drawing.Size(15, 14);
            this.checkBoxFile.TabIndex = 6;
            this.checkBoxFile.UseVisualStyleBackColor = true;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(4, 142);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(117, 13);
            this.lblFile.TabIndex = 7;
            this.lblFile.Text = "Generate File Everyday";
            // 
            // cmbIP
            // 
            this.cmbIP.FormattingEnabled = true;
            this.cmbIP.Location = new System.Drawing.Point(110, 22);
            this.cmbIP.Name = "cmbIP";
            this.cmbIP.Size = new System.Drawing.Size(134, 21);
            this.cmbIP.TabIndex = 9;
            // 
            // TcpDeviceSettingsWidget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbIP);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.checkBoxFile);
            this.Controls.Add(this.lblSaveRate);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbSaveRate);
            this.Name = "TcpDeviceSettingsWidget";
            this.Size = new System.Drawing.Size(252, 161);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public void SetValues(TcpDeviceInfo tcpDeviceInfo, List<string> ipAddresses)
        {
            // Binding the list replaces any IP items shown before.
            cmbIP.DataSource = ipAddresses;
            cmbIP.SelectedItem = tcpDeviceInfo.IPAddress;
            // The port is shown read-only, so it can't be changed here.
            txtPort.Text = tcpDeviceInfo.Port.ToString();
            // Items is indexed by whatever GetTimeIndex returns, so the interval must map to an
            // item the combo box can resolve.
            cbSaveRate.SelectedItem = cbSaveRate.Items[DeviceControlHelper.GetTimeIndex(tcpDeviceInfo.TimerInterval)];
            checkBoxFile.Checked = tcpDeviceInfo.GenerateFile;
        }

        public ComboBox SaveRate
        {
            get { return cbSaveRate; }
        }

        public TextBox PortBox
        {
            get{return txtPort;}
        }

        public CheckBox FileCheckBox
        {
            get {return checkBoxFile;}
        }

        public ComboBox CmbIP
        {
            get {return cmbIP;}
        }

        public Label GenerateFileLabel
        {
            get { return lblFile; }
        }

        public Label SaveRateLabel
        {
            get { return lblSaveRate; }
        }

    }
}
