/*
 * Drives DeviceForm as a user would, against a real DeviceTree built on a TreeView that is never
 * shown. The form is opened in create or modify mode, the model, name and address are filled in,
 * and OK is clicked through private controls fetched with ProgramFolder.Field. Results are read
 * from the Device objects in the tree nodes' Tag and from the shared IP address list. The tests
 * check the devices built from the form with their defaults, that modify mode loads the selected
 * device and disables GBSelect, and that a bad address keeps the form open and adds nothing. xUnit
 * makes a new instance for each test, so every test starts with an empty tree and an empty list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace CLMDevice.Tests
{
    public class DeviceFormTests
    {
        private readonly ConfigReader _configReader = ProgramFolder.Start();
        private readonly TreeView _treeView = new TreeView();
        private readonly LanguageSource _languageSource = new LanguageSource();
        private readonly List<string> _ipAddresses = new List<string>();
        private readonly DeviceTree _deviceTree;

        public DeviceFormTests()
        {
            _deviceTree = new DeviceTree(_treeView, _configReader, _languageSource);
        }

        private DeviceForm Open(DeviceOperationType operationType)
        {
            var form = new DeviceForm(_configReader, _ipAddresses, operationType, _languageSource, _deviceTree);
            // The form is shown, not just constructed, so its Load event runs. RefusesABadAddress
            // relies on this when it checks Visible.
            form.Show();
            return form;
        }

        private static void Ok(DeviceForm form, string model, string name, string address)
        {
            ProgramFolder.Field<ComboBox>(form, "cmbDevice").SelectedItem = model;
            ProgramFolder.Field<TextBox>(form, "txtDeviceName").Text = name;
            // A serial device has no address; passing null leaves the TCP control untouched.
            if (address != null)
                form.TcpDeviceControl.CmbIP.Text = address;
            // PerformClick raises the OK button's Click just as a user's click would.
            ProgramFolder.Field<Button>(form, "btnOk").PerformClick();
        }

        [Fact]
        public void CreatesATcpAndASerialDevice()
        {
            using (var form = Open(DeviceOperationType.Create))
            {
                form.TcpDeviceControl.FileCheckBox.Checked = true;
                Ok(form, "TcpMeter", "Meter", "127.0.0.1");
            }
            using (var form = Open(DeviceOperationType.Create))
            {
                Ok(form, "CLT313", "Serial", null);
            }

            Assert.Equal(2, _deviceTree.GetDeviceCount());
            var meter = (TcpDevice)_treeView.Nodes[0].Tag;
            // Only the name, address and file box come from the test. The other values are the
            // form's defaults: interval 1000, port 10001 and the Remote type from the
            // configuration.
            Assert.Equal(new object[] { "Meter", "127.0.0.1", 1000, 10001, true, DeviceType.Remote },
                         new object[] { meter.DeviceName, meter.IPAddress, meter.TimerInterval, meter.Port, meter.GenerateFile, meter.DeviceType });
            var serial = (RS232Device)_treeView.Nodes[1].Tag;
            // The rate is 9600 even though Ok never sets it, so it comes from the form's default
            // selection.
            Assert.Equal(new object[] { "Serial", "CLT313", 9600, DeviceType.Local }, new object[] { serial.DeviceName, serial.DeviceRealName, serial.BaudRate, serial.DeviceType });
            // Only the TCP device's address is added to the shared list.
            Assert.Equal(new[] { "127.0.0.1" }, _ipAddresses);
            // The device created last becomes the selected node.
            Assert.Same(_treeView.Nodes[1], _treeView.SelectedNode);
        }

        [Fact]
        public void ModifiesTheSelectedDevice()
        {
            // Added directly with interval 10000, so the form has to read the value back in modify
            // mode, as the assertion on SaveRate shows.
            _deviceTree.AddDevice(new TcpDeviceInfo { DeviceName = "Meter", IPAddress = "127.0.0.1", TimerInterval = 10000, Model = "TcpMeter", LogFileName = "", Port = 10001 });
            _treeView.SelectedNode = _treeView.Nodes[0];

            using (var form = Open(DeviceOperationType.Modify))
            {
                Assert.Equal("Meter", ProgramFolder.Field<TextBox>(form, "txtDeviceName").Text);
                Assert.Equal(10000, form.TcpDeviceControl.SaveRate.SelectedValue);
                Assert.False(form.GBSelect.Enabled);
                form.TcpDeviceControl.SaveRate.SelectedValue = 5000;
                // After OK, the node's Device carries the new name, address and interval 5000, and
                // the node text follows the new name.
                Ok(form, "TcpMeter", "Meter A", "localhost");
            }

            var meter = (TcpDevice)_treeView.Nodes[0].Tag;
            Assert.Equal(new object[] { "Meter A", "localhost", 5000 }, new object[] { meter.DeviceName, meter.IPAddress, meter.TimerInterval });
            Assert.Equal("Meter A", _treeView.Nodes[0].Text);
            meter.Stop();
        }

        [Fact]
        public void RefusesABadAddress()
        {
            using (var form = Open(DeviceOperationType.Create))
            {
                // "1.2.3" has only three parts and is refused. The error provider marks the IP
                // box, the form stays visible, and neither the tree nor the IP list changes.
                Ok(form, "TcpMeter", "Meter", "1.2.3");
                Assert.Equal("Invalid IP Address", ProgramFolder.Field<ErrorProvider>(form, "errorProvider1").GetError(form.TcpDeviceControl.CmbIP));
                Assert.True(form.Visible);
            }
            Assert.Equal(0, _deviceTree.GetDeviceCount());
            Assert.Empty(_ipAddresses);
        }
    }
}
