/*
 * Dialog that creates a device or edits the settings of the device selected in the device tree.
 * The category combo decides which settings panel is shown: the serial panel for "CLT313" or any
 * model the config reader reports as Local, and the TCP panel otherwise. On OK the entered values
 * become an RS232DeviceInfo or TcpDeviceInfo and go to the tree, either added or applied to the
 * selected node. A name or log-file clash keeps the dialog open with the field reset. The IP list
 * is shared with the caller: saved and edited addresses are added to it, and the TCP panel's
 * address combo is bound to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using CLMDevice.Interfaces;

namespace CLMDevice
{
    /// <summary>
    ///   Form for allowing user to create new device or modify existing settings of the device.
    /// </summary>
    public partial class DeviceForm : Form
    {
        /// <summary>
        /// Supplies the model names for the category combo and maps a model name to a DeviceType.
        /// </summary>
        private readonly ConfigReader _conReader;
        /// <summary>
        /// Owned by the caller and changed in place. Saved addresses go in at index 0, edited ones
        /// are appended, and the TCP address combo uses the list as its DataSource.
        /// </summary>
        private readonly List<String> _ipAddress;
        /// <summary>
        /// Fixed at construction. It picks between AddDevice and SetSettingsForSelectedDevice on
        /// OK, and decides what a duplicate-name or duplicate-file error restores.
        /// </summary>
        private readonly DeviceOperationType _deviceOperationType;
        private readonly DeviceTree _deviceTree;
        private const string _filter = "CSV FILE (*.csv)|*.csv";
        /// <summary>
        /// Every TCP device gets this port. It is shown in the port box and copied into
        /// TcpDeviceInfo.Port.
        /// </summary>
        private const int PORT = 10001;
        
        /// <summary>
        ///   The init.
        /// </summary>
        /// <param name = "configReader"></param>
        /// <param name = "ipAddress"></param>
        /// <param name = "operationType"></param>
        /// <param name = "languageSource">
        ///   an instance of an object which fires LanguageCHanged event on change of language
        /// </param>
        /// <param name = "deviceTree"> </param>
        public DeviceForm(ConfigReader configReader, List<string> ipAddress, DeviceOperationType operationType, ILanguageChangeSource languageSource, DeviceTree deviceTree)
        {
            InitializeComponent();
            // Subscribe for language change Events
            languageSource.LanguageChangedEvent += LanguageChangedHandler;
            // Called once straight away so the captions are localized before the form first
            // appears, not only after a later language change.
            LanguageChangedHandler(this, new EventArgs());
            this._deviceOperationType = operationType;
            this._ipAddress = ipAddress;
            this._conReader = configReader;
            this._deviceTree = deviceTree;
            // OK stays off until the name box holds text; see txtDeviceName_TextChanged.
            btnOk.Enabled = false;
            // The fields must be assigned before this call. Selecting the first item raises
            // SelectedIndexChanged, which runs SwitchToDeviceSpecificControl, and that reads
            // _conReader and _ipAddress.
            FillDeviceList();
            switch (operationType)
            {
                case DeviceOperationType.Create:
                    groupBox1.Enabled = true;
                    break;
                case DeviceOperationType.Modify:
                    // The category cannot change while editing, so the device keeps its serial or
                    // TCP kind. UpdateValues then loads the stored values.
                    groupBox1.Enabled = false;
                    UpdateValues();
                    break;
            }
        }

        public event EventHandler<DeviceEventArgs> OnDeviceAdd;

        ///<summary>
        /// methed used to populate the available device
        ///</summary>
        public void FillDeviceList()
        {
            cmbDevice.Items.Clear();
            // The fixed "CLT313" entry is always added, so the list is never empty and Items[0] is
            // safe even when the config lists no devices.
            cmbDevice.Items.AddRange(_conReader.DeviceList.ToArray());
            cmbDevice.Items.Add("CLT313");
            // Setting the selection fires the category handler, so the matching settings panel
            // becomes visible at once.
            cmbDevice.SelectedItem = cmbDevice.Items[0];
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            saveFileDialog.Title = "Select the destination to save the csv file...";            
            saveFileDialog.Filter = _filter;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only the path is stored; the read-only box can change only through this dialog.
                txtFileName.Text = saveFileDialog.FileName;            	
            	
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void txtDeviceName_TextChanged(object sender, EventArgs e)
        {
            // Whitespace counts as text, so a name of one space enables OK.
            btnOk.Enabled = !string.IsNullOrEmpty(txtDeviceName.Text);
        }

        /// <summary>
        ///   It will create a new device and add that to the tree and close the form.
        /// </summary>
        /// <param name = "sender"></param>
        /// <param name = "e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // This is the same Local test SwitchToDeviceSpecificControl uses, so the values are
            // read from whichever panel is visible. The baud rate is parsed with int.Parse and
            // throws if the selected text is not a number.
            if (cmbDevice.SelectedItem.Equals("CLT313") || _conReader.GetDeviceType(cmbDevice.SelectedItem.ToString().Trim()) == DeviceType.Local)
            {
                RS232DeviceInfo deviceInfo = new RS232DeviceInfo
                                             {DeviceName = txtDeviceName.Text,
                                              ComPort = (string) rs232DeviceWidget.ComboComport.SelectedItem,
                                              BaudRate = int.Parse((string) rs232DeviceWidget.ComboBaudRate.SelectedItem),
                                              Model =(string)cmbDevice.SelectedItem,
                                              LogFileName = txtFileName.Text
                                             };
                try
                {
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:
                            _deviceTree.AddDevice(deviceInfo);
                            break;
                        case DeviceOperationType.Modify:
                            _deviceTree.SetSettingsForSelectedDevice(deviceInfo);
                            break;
                    }
                }
                catch (DuplicateDeviceNameException deviceNameException)
                {
                    MessageBox.Show(deviceNameException.Message,Localization.GetLocalization().GetText("APPNAME"));
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:
                            txtDeviceName.Text = string.Empty;
                            break;
                        case DeviceOperationType.Modify:
                            txtDeviceName.Text = _deviceTree.GetSelectedDeviceInfo().DeviceName;
                            break;
                    }
                    return;
                }
                catch (DuplicateLogFileException logFileException)
                {
                    MessageBox.Show(logFileException.Message,Localization.GetLocalization().GetText("APPNAME"));
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:
                            txtFileName.Text = string.Empty;
                            break;
                        case DeviceOperationType.Modify:
                            txtFileName.Text = _deviceTree.GetSelectedDeviceInfo().LogFileName;
                            break;
                    }
                    return;
                }
            } else
            { if (string.IsNullOrEmpty(tcpDeviceWidget.CmbIP.Text) || !isValidIpAddress(tcpDeviceWidget.CmbIP.Text))
                { 
                    errorProvider1.SetError(tcpDeviceWidget.CmbIP, "Invalid IP Address");
                    return;
                }
                errorProvider1.SetError(tcpDeviceWidget.CmbIP, null);

                // SelectedValue is unboxed straight to int, so the save-rate combo must be bound
                // to int values.
                TcpDeviceInfo deviceInfo = new TcpDeviceInfo
                                       {
                                           DeviceName = txtDeviceName.Text,
                                           IPAddress = tcpDeviceWidget.CmbIP.Text,
                                           TimerInterval = (int) tcpDeviceWidget.SaveRate.SelectedValue,
                                           Model = (string)cmbDevice.SelectedItem,
                                           LogFileName = txtFileName.Text,
                                           GenerateFile = tcpDeviceWidget.FileCheckBox.Checked,
                                           Port = PORT
                                       };
                try
                {
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:                            
                            _deviceTree.AddDevice(deviceInfo);
                            break;
                        case DeviceOperationType.Modify:
                            _deviceTree.SetSettingsForSelectedDevice(deviceInfo);
                            break;
                    }
                    // New addresses of saved devices go to the front so the most recent one is
                    // preselected next time; the list is shared with the caller.
                    if (!_ipAddress.Contains(deviceInfo.IPAddress))
                        _ipAddress.Insert(0, deviceInfo.IPAddress);
                }
                catch (DuplicateDeviceNameException deviceNameException)
                {
                    MessageBox.Show(deviceNameException.Message,Localization.GetLocalization().GetText("APPNAME"));
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:
                            txtDeviceName.Text = string.Empty;
                            break;
                        case DeviceOperationType.Modify:
                            txtDeviceName.Text = _deviceTree.GetSelectedDeviceInfo().DeviceName;
                            break;
                    }
                    return;
                }
                catch (DuplicateLogFileException logFileException)
                {
                    MessageBox.Show(logFileException.Message,Localization.GetLocalization().GetText("APPNAME"));
                    switch (_deviceOperationType)
                    {
                        case DeviceOperationType.Create:
                            txtFileName.Text = string.Empty;
                            break;
                        case DeviceOperationType.Modify:
                            txtFileName.Text = _deviceTree.GetSelectedDeviceInfo().LogFileName;
                            break;
                    }
                    return;
                }
            }
            // This runs only when neither duplicate exception was caught. Any other exception
            // propagates and leaves the form open.
            _deviceTree.SelectLastNode();
            Close();
        }

        /// <summary>
        /// The dotted four-part form is tried first; anything else must look like a simple host
        /// name.
        /// </summary>
        bool isValidIpAddress(string addr)
        {
            if (isValidDottedAddress(addr))
                return true;
            else
                return isValidUrl(addr);
        }

        /// <summary>
        /// Regex.Match returns the first match, and the method succeeds only when that match covers
        /// the whole trimmed input. It allows one word followed by at most two dot parts made only
        /// of lowercase letters. "a.b.c" passes, but "a.b.c.d" matches only "a.b.c" and fails.
        /// "10.0.0" fails too, because a dot part cannot hold digits.
        /// </summary>
        bool isValidUrl(string addr)
        {
            Regex r = new Regex(@"[\w]*(\.[\p{Ll}]*)?(\.[\p{Ll}]*)?");
            Match m = r.Match(addr);
            return (m.ToString() == addr.Trim());
        }

        bool isValidDottedAddress(string addr)
        {
            byte segment;
            // Empty parts are kept, so "1..2.3.4" splits into five parts and fails.
            string[] segments = addr.Split(new string[] { "." }, StringSplitOptions.None);
            if (segments.Length != 4)
                return false;
            if (segments.Length == 4)
            {
                for (int i = 0; i < segments.Length; i++)
                {
                    if (!byte.TryParse(segments[i], out segment))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Wired to both SelectedIndexChanged and DropDownClosed, so changing the selection in code
        /// also switches the panel.
        /// </summary>
        private void cmbDevice_DropDownClosed(object sender, EventArgs e)
        {
            SwitchToDeviceSpecificControl();
        }

        /// <summary>
        /// Exactly one of the two settings panels is visible after each call, matching the branch
        /// btnOk_Click will take.
        /// </summary>
        private void SwitchToDeviceSpecificControl()
        {
            if (cmbDevice.SelectedItem.Equals("CLT313") || _conReader.GetDeviceType(cmbDevice.SelectedItem.ToString().Trim()) == DeviceType.Local)
            {
                tcpDeviceWidget.Visible = false;
                rs232DeviceWidget.Visible = true;
            }
            else
            {
                tcpDeviceWidget.Visible = true;
                rs232DeviceWidget.Visible = false;

                tcpDeviceWidget.PortBox.Text = PORT.ToString();
                if (_ipAddress != null)
                {
                    // Binding the shared list makes the combo show its order. Because saved
                    // addresses are inserted at index 0, the first item is the most recent one.
                    tcpDeviceWidget.CmbIP.DataSource = _ipAddress;
                    if (_ipAddress.Count > 0)
                    {
                        tcpDeviceWidget.CmbIP.SelectedItem = tcpDeviceWidget.CmbIP.Items[0];
                    }
                }
            }
        }

        /// <summary>
        ///   Accessor for GroupBox group of the form
        /// </summary>
        public GroupBox GBSelect
        {
            get { return groupBox1; }
        }

        /// <summary>
        /// Gives callers direct access to the TCP panel's controls.
        /// </summary>
        public TcpDeviceSettingsWidget TcpDeviceControl
        {
            get { return tcpDeviceWidget; }
        }

        /// <summary>
        /// Runs only in Modify mode. It retitles the form as "&lt;Settings&gt; [name - model]",
        /// selects the stored model when the combo contains it, and fills the panel for the tree's
        /// device type. The model selection fires the category handler, which shows the matching
        /// panel. A model not in the list leaves the first item selected.
        /// </summary>
        private void UpdateValues()
        {
            BaseDeviceInfo deviceInfo = _deviceTree.GetSelectedDeviceInfo();
            Text = string.Format("{0} [{1} - {2}]",Localization.GetLocalization().GetText("Settings"), deviceInfo.DeviceName, deviceInfo.Model);
            int modelIndex = cmbDevice.Items.IndexOf(deviceInfo.Model);
            if (modelIndex >= 0)
                cmbDevice.SelectedItem = cmbDevice.Items[modelIndex];
            // The cast follows the tree's type, not the model name. Types other than Local and
            // Remote fill nothing.
            switch (_deviceTree.GetSelectedDeviceType())
            {
                case DeviceType.Local:
                    SetLocalDevice((RS232DeviceInfo) deviceInfo);
                    break;
                case DeviceType.Remote:
                    SetRemoteDevice((TcpDeviceInfo) deviceInfo);
                    break;
            }
        }

        ///<summary>
        /// set the local device properties for modification operation.
        ///</summary>
        ///<param name="deviceInfo">RS232DeviceInfo</param>
        private void SetLocalDevice(RS232DeviceInfo deviceInfo)
        {
            // Setting the name here also enables OK through the TextChanged handler.
            if (deviceInfo != null)
            {
                txtDeviceName.Text = deviceInfo.DeviceName;
                txtFileName.Text = deviceInfo.LogFileName;
                rs232DeviceWidget.SetValue(deviceInfo);
            }
        }

        /// <summary>
        ///   set the remote device properties for modification operation.
        /// </summary>
        /// <param name = "deviceInfo"> TcpDeviceInfo</param>
        private void SetRemoteDevice(TcpDeviceInfo deviceInfo)
        {
            if (deviceInfo != null)
            {
                txtDeviceName.Text = deviceInfo.DeviceName;
                txtFileName.Text = deviceInfo.LogFileName;
                // The device's address is appended to the shared list if missing, so the address
                // combo can show it as the current value.
                if (!_ipAddress.Contains(deviceInfo.IPAddress))
                    _ipAddress.Add(deviceInfo.IPAddress);
                tcpDeviceWidget.SetValues(deviceInfo, _ipAddress);
            }
        }

        ///<summary>
        /// used to chenage the language.
        ///</summary>
        ///<param name="sender">object</param>
        ///<param name="eventArgs">EventsArgs</param>
        public void LanguageChangedHandler(object sender, EventArgs eventArgs)
        {
            Text = Localization.GetLocalization().GetText("SettingsForm");
            lblDeName.Text = Localization.GetLocalization().GetText("DeviceName");
            lblDCat.Text = Localization.GetLocalization().GetText("DeviceCategory");
            lblFileName.Text = Localization.GetLocalization().GetText("FileName");
            groupBox1.Text = Localization.GetLocalization().GetText("SelectDevice");
            buttonCancel.Text = Localization.GetLocalization().GetText("Cancel");
            tcpDeviceWidget.GenerateFileLabel.Text = Localization.GetLocalization().GetText("GenerateFileLabel");
            tcpDeviceWidget.SaveRateLabel.Text = Localization.GetLocalization().GetText("SaveRate");
        }
    }
}
