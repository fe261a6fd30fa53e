/*
 * Exercises DeviceTree against a TreeView that is never shown. The tests cover the duplicate
 * checks on device names and log files, changing the selected device's settings, deleting the
 * selected device while it polls a local test meter, and a save-and-load round trip through a
 * MemoryStream. Each test builds its own config reader, tree and temporary log path. Results are
 * read from the node texts and from the Device objects in the nodes' Tag.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CLMDevice.Tests
{
    public class DeviceTreeTests
    {
        /// <summary>
        /// TCP settings for the loopback address with interval 5000 and port 10001. Only the name
        /// and the log file vary between calls.
        /// </summary>
        private static TcpDeviceInfo TcpInfo(string name, string logFileName)
        {
            return new TcpDeviceInfo { DeviceName = name, IPAddress = "127.0.0.1", TimerInterval = 5000, Model = "TcpMeter", LogFileName = logFileName, GenerateFile = false, Port = 10001 };
        }

        [Fact]
        public void RefusesATakenDeviceNameOrLogFileButAllowsDevicesWithoutLog()
        {
            var configReader = ProgramFolder.Start();
            var treeView = new TreeView();
            var deviceTree = new DeviceTree(treeView, configReader, new LanguageSource());
            var logFileName = ProgramFolder.TempFile("meter.csv");

            deviceTree.AddDevice(TcpInfo("Meter", logFileName));
            // Both serial devices leave LogFileName empty and both are added, so devices without a
            // log do not clash with each other.
            deviceTree.AddDevice(new RS232DeviceInfo { DeviceName = "Serial", ComPort = "COM1", BaudRate = 9600, Model = "CLM221", LogFileName = "" });
            deviceTree.AddDevice(new RS232DeviceInfo { DeviceName = "Other", ComPort = "COM2", BaudRate = 9600, Model = "CLT313", LogFileName = "" });

            // The name alone is enough to refuse: this "Meter" has no log file.
            Assert.Throws<DuplicateDeviceNameException>(() => deviceTree.AddDevice(TcpInfo("Meter", "")));
            // A new name with a log path already in use is refused too. The count of 3 below shows
            // that neither failed add left a node.
            Assert.Throws<DuplicateLogFileException>(() => deviceTree.AddDevice(TcpInfo("Meter2", logFileName)));
            Assert.Equal(3, deviceTree.GetDeviceCount());

            // Renaming the selected device keeps its own name and log free, but not another's.
            treeView.SelectedNode = treeView.Nodes[1];
            var info = deviceTree.GetSelectedDeviceInfo();
            // Saving the selected device's own unchanged settings succeeds, because its own name
            // and log are not counted as taken.
            deviceTree.SetSettingsForSelectedDevice(info);
            info.DeviceName = "Meter";
            Assert.Throws<DuplicateDeviceNameException>(() => deviceTree.SetSettingsForSelectedDevice(info));
            // The same info object is reused after the refused save and now goes through.
            info.DeviceName = "Renamed";
            deviceTree.SetSettingsForSelectedDevice(info);
            Assert.Equal("Renamed", treeView.Nodes[1].Text);
            // Both the node text and the Device's own DeviceName take the new name.
            Assert.Equal("Renamed", ((Device)treeView.Nodes[1].Tag).DeviceName);

            // A TCP device takes every saved setting, its port too.
            treeView.SelectedNode = treeView.Nodes[0];
            var meterInfo = (TcpDeviceInfo)deviceTree.GetSelectedDeviceInfo();
            meterInfo.Port = 10002;
            deviceTree.SetSettingsForSelectedDevice(meterInfo);
            Assert.Equal(10002, ((TcpDevice)treeView.Nodes[0].Tag).Port);
        }

        [Fact]
        public void DeletingTheSelectedDeviceClosesItsConnectionAndFreesItsNameAndLog()
        {
            var configReader = ProgramFolder.Start();
            var treeView = new TreeView();
            var deviceTree = new DeviceTree(treeView, configReader, new LanguageSource());
            var logFileName = ProgramFolder.TempFile("meter.csv");
            // TcpDeviceTests.Meter is given three data lines, listens on the port it reports in
            // Port, and counts what it receives in Requests.
            using (var meter = new TcpDeviceTests.Meter("230,1;231,4;229,8;5,0;12,5", "260,0;228,0;231,0;5,1;12,4", "190,0;232,5;230,2;4,9;12,6"))
            {
                var info = TcpInfo("Meter", logFileName);
                info.Port = meter.Port;
                // A 300 ms interval keeps the polls close together, so the 1000 ms wait below
                // spans several of them.
                info.TimerInterval = 300;
                deviceTree.AddDevice(info);
                treeView.SelectedNode = treeView.Nodes[0];
                var device = (TcpDevice)treeView.SelectedNode.Tag;
                using (ProgramFolder.Show(device))
                {
                    device.OpenConnection(configReader.GetTransmissionMode("TcpMeter"));
                    // Two rows in the data list match the two requests checked after the delete.
                    ProgramFolder.WaitFor(() => device.DeviceControl.DataListView.Items.Count == 2);
                    // Deleting right after the second row is seen: the request count staying at 2
                    // and _network being disconnected show that polling stopped and the connection
                    // closed.
                    deviceTree.DeleteSelectedNode();

                    // Three more poll intervals pass without a request.
                    var until = DateTime.Now.AddMilliseconds(1000);
                    ProgramFolder.WaitFor(() => DateTime.Now >= until);
                    Assert.Equal(2, meter.Requests.Count);
                    Assert.False(ProgramFolder.Field<Network>(device, "_network").Connected);
                }
            }
            Assert.Equal(0, deviceTree.GetDeviceCount());
            // After the delete, the same name and log path are accepted again.
            deviceTree.AddDevice(TcpInfo("Meter", logFileName));
            Assert.Equal(1, deviceTree.GetDeviceCount());
        }

        [Fact]
        public void SavedDeviceListComesBack()
        {
            var configReader = ProgramFolder.Start();
            var treeView = new TreeView();
            var deviceTree = new DeviceTree(treeView, configReader, new LanguageSource());
            var logFileName = ProgramFolder.TempFile("meter.csv");
            var meterInfo = TcpInfo("Meter", logFileName);
            meterInfo.GenerateFile = true;
            deviceTree.AddDevice(meterInfo);
            deviceTree.AddDevice(new RS232DeviceInfo { DeviceName = "Serial", ComPort = "COM3", BaudRate = 19200, Model = "CLT313", LogFileName = "" });

            var stream = new MemoryStream();
            deviceTree.Serialize(stream);
            // Serialize leaves the stream positioned at its end, so it is rewound before
            // Deserialize reads it.
            stream.Position = 0;
            var restoredView = new TreeView();
            var restored = new DeviceTree(restoredView, configReader, new LanguageSource());
            restored.Deserialize(stream);

            Assert.Equal(new[] { "Meter", "Serial" }, restoredView.Nodes.Cast<TreeNode>().Select(node => node.Text));
            var meter = (TcpDevice)restoredView.Nodes[0].Tag;
            // The TCP device comes back with every saved setting, including GenerateFile and the
            // log file name; the serial device keeps its port, rate and model.
            Assert.Equal(new object[] { "127.0.0.1", 5000, "TcpMeter", 10001, true, logFileName },
                         new object[] { meter.IPAddress, meter.TimerInterval, meter.DeviceRealName, meter.Port, meter.GenerateFile, meter.FileName });
            var serial = (RS232Device)restoredView.Nodes[1].Tag;
            Assert.Equal(new object[] { "COM3", 19200, "CLT313" }, new object[] { serial.Comport, serial.BaudRate, serial.DeviceRealName });
            // The restored tree rebuilds its in-use IP list from the devices it loaded.
            Assert.Equal(new[] { "127.0.0.1" }, restored.GetIPAddressesInUse());
        }
    }
}
