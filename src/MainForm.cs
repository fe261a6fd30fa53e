using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CLMDevice.Interfaces;

namespace CLMDevice
{
    /// <summary>
    /// The main window: the device tree with its buttons and menus on the left, the view of the
    /// selected device on the right. It reads the configuration, keeps the saved device list and
    /// raises LanguageChangedEvent when another language is chosen.
    /// </summary>
    public partial class MainForm : Form, ILanguageChangeSource
    {
        /// <summary>
        /// The saved device list, in FileConstants.ApplicationFolder.
        /// </summary>
        private static readonly string DeviceListFile = Path.Combine(FileConstants.ApplicationFolder, "DeviceList.dat");
        private readonly ConfigReader _configReader;
        private readonly DeviceTree _deviceTree;
        /// <summary>
        /// The address history shared with every device dialog.
        /// </summary>
        private readonly List<string> _ipAddresses;

        public MainForm()
        {
            InitializeComponent();
            _configReader = new ConfigReader();
            _configReader.ReadConfigFile();
            _deviceTree = new DeviceTree(treeView, _configReader, this);
            LoadDeviceList();
            _ipAddresses = new List<string>(_deviceTree.GetIPAddressesInUse());
            foreach (var language in Localization.GetLocalization().LanguageCollection.Keys)
            {
                settingsSubMenuLanguageOption.DropDownItems.Add(language, null, languageMenuItem_Click);
            }
            LanguageChangedEvent += LanguageChangedHandler;
            LanguageChangedHandler(this, new EventArgs());
        }

        public event EventHandler LanguageChangedEvent;

        /// <summary>
        /// Shows or hides the progress bar of the status bar.
        /// </summary>
        public void EnableProgressBar(bool enable)
        {
            progressBar.Visible = enable;
            statusStrip.Refresh();
        }

        private void LoadDeviceList()
        {
            if (!File.Exists(DeviceListFile))
                return;
            using (var stream = File.OpenRead(DeviceListFile))
            {
                try
                {
                    _deviceTree.Deserialize(stream);
                }
                catch (Exception exception)
                {
                    // A damaged list keeps the devices read before the fault.
                    Trace.WriteLine(exception.Message);
                }
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _deviceTree.StopDevices();
            Directory.CreateDirectory(FileConstants.ApplicationFolder);
            using (var stream = File.Create(DeviceListFile))
            {
                _deviceTree.Serialize(stream);
            }
        }

        private void ShowDeviceForm(DeviceOperationType operationType)
        {
            using (var deviceForm = new DeviceForm(_configReader, _ipAddresses, operationType, this, _deviceTree))
            {
                deviceForm.ShowDialog(this);
                LanguageChangedEvent -= deviceForm.LanguageChangedHandler;
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            ShowDeviceForm(DeviceOperationType.Create);
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
                ShowDeviceForm(DeviceOperationType.Modify);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            splitContainer.Panel2.Controls.Clear();
            _deviceTree.DeleteSelectedNode();
        }

        /// <summary>
        /// Shows the view of the selected device on the right.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            splitContainer.Panel2.Controls.Clear();
            var deviceControl = _deviceTree.GetInfoWidgetForSelectedDevice();
            if (deviceControl == null)
                return;
            deviceControl.Dock = DockStyle.Fill;
            splitContainer.Panel2.Controls.Add(deviceControl);
        }

        /// <summary>
        /// A ticked device is connected in the mode of its model, an unticked one stopped.
        /// </summary>
        private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            var device = (Device)e.Node.Tag;
            if (!e.Node.Checked)
            {
                device.Stop();
                return;
            }
            // The readings reach the view through its window, so the view is shown first.
            treeView.SelectedNode = e.Node;
            EnableProgressBar(true);
            device.OpenConnection(device.DeviceRealName == "CLT313"
                                      ? DataTransmissionMode.CLT313
                                      : _configReader.GetTransmissionMode(device.DeviceRealName));
            EnableProgressBar(false);
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click selects the node, so Rename works on the node under the mouse.
            if (e.Button == MouseButtons.Right)
                treeView.SelectedNode = e.Node;
        }

        private void renameMenuItem_Click(object sender, EventArgs e)
        {
            _deviceTree.RenameSelectedNode();
        }

        /// <summary>
        /// Gives the device its new name; a name already taken is refused and the edit cancelled.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
                return;
            var deviceInfo = _deviceTree.GetSelectedDeviceInfo();
            deviceInfo.DeviceName = e.Label;
            try
            {
                _deviceTree.SetSettingsForSelectedDevice(deviceInfo);
            }
            catch (DuplicateDeviceNameException deviceNameException)
            {
                MessageBox.Show(deviceNameException.Message, Localization.GetLocalization().GetText("APPNAME"));
                e.CancelEdit = true;
            }
        }

        private void languageMenuItem_Click(object sender, EventArgs e)
        {
            var localization = Localization.GetLocalization();
            localization.ReadLanguagesFromFile(localization.GetLanguageShortCut(((ToolStripItem)sender).Text));
            if (LanguageChangedEvent != null)
                LanguageChangedEvent(this, EventArgs.Empty);
        }

        private void fileSubMenuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Localization.GetLocalization().GetText("Licence_Text"), Localization.GetLocalization().GetText("About"));
        }

        /// <summary>
        /// Sets the texts of the window in the current language.
        /// </summary>
        public void LanguageChangedHandler(object sender, EventArgs eventArgs)
        {
            var localization = Localization.GetLocalization();
            Text = localization.GetText("APPNAME");
            menuFile.Text = localization.GetText("MenuFile");
            fileSubMenuNew.Text = localization.GetText("FileSubMenuNew");
            fileSubMenuExit.Text = localization.GetText("FileSubMenuExit");
            menuSettings.Text = localization.GetText("MenuSettings");
            settingsSubMenuLanguageOption.Text = localization.GetText("SettingsSubMenuLanguageOption");
            menuHelp.Text = localization.GetText("MenuHelp");
            aboutMenuItem.Text = localization.GetText("About");
            btnNew.Text = localization.GetText("BtnNew");
            btnDelete.Text = localization.GetText("BtnDelete");
            btnSettings.Text = localization.GetText("BtnSettings");
            grpDevices.Text = localization.GetText("Devices");
            renameMenuItem.Text = localization.GetText("Rename");
            statusLabel.Text = localization.GetText("STATUSBAR.STATUS");
        }
    }
}
