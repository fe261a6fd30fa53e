/*
 * Keeps the program's devices as nodes of a WinForms TreeView, where each node's Tag holds an
 * RS232Device (Local) or a TcpDevice (Remote). Adding a device, or editing the selected one, first
 * checks that its name and log file name are not already used by another node, and throws
 * localized exceptions if they are. Settings move between devices and forms as BaseDeviceInfo
 * subclasses. Serialize writes the node count and then a type/info pair for each node; Deserialize
 * reads that sequence back through a type-restricting binder and rebuilds the nodes. When a TCP
 * device reports a failed connection, its node is unchecked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CLMDevice.Interfaces;

namespace CLMDevice
{
    public class DeviceTree
    {
        private readonly TreeView _deviceTree;
        private readonly ILanguageChangeSource _languageSource;
        private readonly ConfigReader _configReader;
        /// <summary>
        /// Set by SetSettingsForSelectedDevice and cleared by AddDevice; while it is true,
        /// SelectLastNode does nothing, so editing a device does not move the selection.
        /// </summary>
        private bool _editingSettings;

        public DeviceTree(TreeView deviceTree, ConfigReader configReader, ILanguageChangeSource languageSource)
        {
            _languageSource = languageSource;
            _deviceTree = deviceTree;
            _configReader = configReader;
        }

        public void AddRS232Device(string deviceName, string port, int baudRate, string model, string logFileName)
        {
            // A null excludedNode means every node is compared.
            if(deviceNameExists(deviceName, null))
            {
                throw new DuplicateDeviceNameException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_DEVICE_NAME"), deviceName));
            }

            if (logFileNameExists(logFileName, null))
            {
                throw new DuplicateLogFileException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_LOGFILE_NAME"), logFileName));
            }


            // RS232 devices are always created as Local.
            var device = new RS232Device(deviceName, port, baudRate, model, logFileName, _configReader, DeviceType.Local, _languageSource);

            addNewNode(device);
        }

        private bool logFileNameExists(string logFileName, TreeNode excludedNode)
        {
            // A null or empty log file name never counts as a duplicate, so several devices can
            // have no log file at the same time.
            if (string.IsNullOrEmpty(logFileName))
            {
                return false;
            }
            foreach(TreeNode node in _deviceTree.Nodes)
            {
                // Assumes every node's Tag is a Device.
                var device = (Device)node.Tag;
                if (node != excludedNode) 
                {
                    // Ordinal, case-sensitive comparison, so "Log.txt" and "log.txt" are treated
                    // as different files.
                    if(device.FileName == logFileName)
                    return true;
                }
            }
            return false;
        }

        private bool deviceNameExists(string deviceName, TreeNode excludedNode)
        {
            foreach (TreeNode node in _deviceTree.Nodes)
            {
                var device = (Device) node.Tag;

                if (node != excludedNode && device.DeviceName == deviceName)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddTcpDevice(string deviceName, string ipAddress, int timerInterval, string model, string logFileName, bool generateFile, int port)
        {
            if (deviceNameExists(deviceName, null))
            {
                throw new DuplicateDeviceNameException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_DEVICE_NAME"), deviceName));
            }

            if (logFileNameExists(logFileName, null))
            {
                throw new DuplicateLogFileException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_LOGFILE_NAME"), logFileName));
            }

            // TCP devices are always created as Remote.
            var device = new TcpDevice(deviceName, ipAddress, timerInterval, model, logFileName, _configReader, generateFile, DeviceType.Remote, _languageSource,port);

            addNewNode(device);
        }


        /// <summary>
        /// Subscribed only in addNewNode(TcpDevice); sender is the device that failed.
        /// </summary>
        private void tcpDevice_ConnectionFailedEvent(object sender, EventArgs e)
        {
            var node = getDeviceNode((Device) sender);
            if (node != null)
            {

                node.Checked = false;
            }
        }

        private TreeNode getDeviceNode(Device device)
        {
            foreach (TreeNode node in _deviceTree.Nodes)
            {
                var currentDevice = (Device)node.Tag;

                // Matches by reference, so only the exact device object stored in a Tag is found.
                if (currentDevice == device)
                {
                    return node;
                }
            }
            return null;
        }

        public DeviceType GetSelectedDeviceType()
        {
            // Requires a selected node; the DeviceType stored on the device decides which info
            // class is used.
            return ((Device)_deviceTree.SelectedNode.Tag).DeviceType;
        }

        public BaseDeviceInfo GetSelectedDeviceInfo()
        {
            // Local nodes are cast to RS232Device and Remote nodes to TcpDevice, matching how the
            // add methods build them.
            switch (GetSelectedDeviceType())
            {
                case DeviceType.Local:
                    return getDeviceInfo((RS232Device)_deviceTree.SelectedNode.Tag);

                case DeviceType.Remote:
                    return getDeviceInfo((TcpDevice)_deviceTree.SelectedNode.Tag);

             
                default:
                    throw new Exception("Invalid Device Type");
            }
        }

        public void SetSettingsForSelectedDevice(BaseDeviceInfo baseDeviceInfo)
        {
            // Set before the checks, so it stays true even when a duplicate exception is thrown.
            _editingSettings = true;

            // Excluding the selected node lets a device keep its own name and log file without
            // being reported as a duplicate.
            if (deviceNameExists(baseDeviceInfo.DeviceName, _deviceTree.SelectedNode))
            {
                throw new DuplicateDeviceNameException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_DEVICE_NAME"), baseDeviceInfo.DeviceName));
            }

            if (logFileNameExists(baseDeviceInfo.LogFileName, _deviceTree.SelectedNode))
            {
                throw new DuplicateLogFileException(string.Format("{0}: {1}", Localization.GetLocalization().GetText("DUPLICATE_LOGFILE_NAME"), baseDeviceInfo.LogFileName));
            }

            // For a type other than Local or Remote, no device field is changed, but the node is
            // still renamed below.
            switch (GetSelectedDeviceType())
            {
                case DeviceType.Local:
                    setDeviceInfo((RS232Device)_deviceTree.SelectedNode.Tag, (RS232DeviceInfo)baseDeviceInfo);
                    break;
                case DeviceType.Remote:
                    setDeviceInfo((TcpDevice)_deviceTree.SelectedNode.Tag, (TcpDeviceInfo)baseDeviceInfo);
                    break;
                
            }

            // The node label follows the new device name.
            _deviceTree.SelectedNode.Text = baseDeviceInfo.DeviceName;
        }

        private void setDeviceInfo(TcpDevice device, TcpDeviceInfo deviceInfo)
        {
            // Each property is assigned only when it differs, so setters run only for values that
            // actually changed.
            if(device.DeviceName != deviceInfo.DeviceName)
            {
                device.DeviceName = deviceInfo.DeviceName;
            }

            if(device.FileName != deviceInfo.LogFileName)
            {
                device.FileName = deviceInfo.LogFileName;
                // FromSettings is set only when a TCP device's log file changes; the RS232 version
                // has no such flag.
                device.FromSettings = true;
            }
            
            if(device.TimerInterval != deviceInfo.TimerInterval)
            {
                device.TimerInterval = deviceInfo.TimerInterval;
            }

            if(device.IPAddress != deviceInfo.IPAddress)
            {
                device.IPAddress = deviceInfo.IPAddress;
            }

            if(device.GenerateFile != deviceInfo.GenerateFile)
            {
                device.GenerateFile = deviceInfo.GenerateFile;
            }

            if(device.Port != deviceInfo.Port)
            {
                device.Port = deviceInfo.Port;
            }
        }

        private TcpDevice getNewDevice(TcpDeviceInfo deviceInfo)
        {
            // Used only by Deserialize to turn a stored record back into a live device.
            return new TcpDevice(deviceInfo.DeviceName, deviceInfo.IPAddress, deviceInfo.TimerInterval,
                                     deviceInfo.Model, deviceInfo.LogFileName, _configReader, deviceInfo.GenerateFile, DeviceType.Remote, _languageSource,deviceInfo.Port);
        }

        private void setDeviceInfo(RS232Device device, RS232DeviceInfo deviceInfo)
        {
            if (device.DeviceName != deviceInfo.DeviceName)
            {
                device.DeviceName = deviceInfo.DeviceName;
            }

            if (device.FileName != deviceInfo.LogFileName)
            {
                device.FileName = deviceInfo.LogFileName;
            }

            if (device.BaudRate != deviceInfo.BaudRate)
            {
                device.BaudRate = deviceInfo.BaudRate;
            }

            if (device.Comport != deviceInfo.ComPort)
            {
                device.Comport = deviceInfo.ComPort;
            }
        }

        private RS232Device getNewDevice(RS232DeviceInfo deviceInfo)
        {
            return new RS232Device(deviceInfo.DeviceName, deviceInfo.ComPort, deviceInfo.BaudRate,
                                       deviceInfo.Model, deviceInfo.LogFileName, _configReader, DeviceType.Local, _languageSource);
        }

        private BaseDeviceInfo getDeviceInfo(TcpDevice device)
        {
            // Model is filled from DeviceRealName, so after a save and load the device is
            // constructed with that name as its model.
            return new TcpDeviceInfo
                                 {
                                     DeviceName = device.DeviceName,
                                     GenerateFile = device.GenerateFile,
                                     IPAddress = device.IPAddress,
                                     LogFileName = device.FileName,
                                     Model = device.DeviceRealName,
                                     TimerInterval = device.TimerInterval,
                                     Port = device.Port
                                 };
        }

        private BaseDeviceInfo getDeviceInfo(RS232Device device)
        {
            return new RS232DeviceInfo
            {
                BaudRate = device.BaudRate,
                ComPort = device.Comport,
                DeviceName = device.DeviceName,
                LogFileName = device.FileName,
                Model = device.DeviceRealName
            };
        }

        /// <summary>
        /// Stops every node's device; nodes whose Tag is not a Device are skipped, and no node is
        /// removed.
        /// </summary>
        public void StopDevices()
        {
            if (_deviceTree.Nodes.Count > 0)
            {
                foreach (TreeNode node in (_deviceTree.Nodes))
                {
                    var device = (node.Tag as Device);
                    if (device != null)
                    { device.Stop(); }
                }
            }
        }

        public void DeleteSelectedNode()
        {
            if (_deviceTree.SelectedNode == null)
                return;
            ((Device)_deviceTree.SelectedNode.Tag).Delete();
            // The device's Delete runs before its node is removed.
            _deviceTree.Nodes.Remove(_deviceTree.SelectedNode);
        }

        public void SelectLastNode()
        {
            if (_editingSettings)
                return;
            if (_deviceTree.Nodes.Count > 0)
            {
                // addNewNode appends, so the last node is the device added most recently.
                _deviceTree.SelectedNode = _deviceTree.Nodes[_deviceTree.Nodes.Count - 1];
            }
        }

        public DeviceUCtrl GetInfoWidgetForSelectedDevice()
        {
            if (_deviceTree.SelectedNode == null)
                return null;
            // Returns null when nothing is selected.
            return ((Device)_deviceTree.SelectedNode.Tag).DeviceControl;
        }

        public int GetDeviceCount()
        {
            return _deviceTree.Nodes.Count;
        }

        public void RenameSelectedNode()
        {
            if(_deviceTree.SelectedNode != null)
                _deviceTree.SelectedNode.BeginEdit();
        }

        public void Serialize(System.IO.Stream stream)
        {
            var formatter = new BinaryFormatter();
            // Stream layout: int count, then for each node its DeviceType followed by its info
            // record; Deserialize reads in exactly this order.
            formatter.Serialize(stream, _deviceTree.Nodes.Count);
            foreach (TreeNode node in _deviceTree.Nodes)
            {
                var device = (Device)node.Tag;
                formatter.Serialize(stream, device.DeviceType);
                // A type other than Local or Remote writes only the type value, and Deserialize
                // likewise reads nothing more for it, which keeps the stream aligned.
                switch (device.DeviceType)
                {
                    case DeviceType.Local:

                        formatter.Serialize(stream, getDeviceInfo((RS232Device)node.Tag));
                        break;
                    case DeviceType.Remote:

                        formatter.Serialize(stream, getDeviceInfo((TcpDevice)node.Tag));
                        break;
                }
            }
        }

        public void Deserialize(System.IO.Stream stream)
        {
            var formatter = new BinaryFormatter { Binder = new DeviceInfoBinder() };

            // Example: one RS232 and one TCP device give 2, Local, RS232DeviceInfo, Remote,
            // TcpDeviceInfo, and the loop runs twice.
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                var type = (DeviceType)formatter.Deserialize(stream);
                switch (type)
                {
                    case DeviceType.Local:

                        // Loading skips the duplicate checks that the Add methods apply.
                        addNewNode(getNewDevice((RS232DeviceInfo)formatter.Deserialize(stream)));
                        break;

                    case DeviceType.Remote:

                        addNewNode(getNewDevice((TcpDeviceInfo)formatter.Deserialize(stream)));
                        break;
                }
            }
        }

        private void addNewNode(TcpDevice device)
        {
            // Only TCP devices subscribe, since only they raise ConnectionFailedEvent here.
            device.ConnectionFailedEvent += tcpDevice_ConnectionFailedEvent;
            var node = new TreeNode(device.DeviceName) { Tag = device };
            _deviceTree.Nodes.Add(node);
        }

        private void addNewNode(RS232Device device)
        {
            var node = new TreeNode(device.DeviceName) { Tag = device };
            _deviceTree.Nodes.Add(node);
        }

        /// <summary>
        /// One entry per TCP node in node order; duplicate addresses are kept.
        /// </summary>
        public IEnumerable<string> GetIPAddressesInUse()
        {
            var ipAddresses = new List<string>();
          
            foreach (TreeNode node in _deviceTree.Nodes)
            {
                var tcpDevice = node.Tag as TcpDevice;
                if (tcpDevice != null)
                {
                    ipAddresses.Add(tcpDevice.IPAddress);
                }   
            }
            return ipAddresses;
        }

        public void AddDevice(RS232DeviceInfo deviceInfo)
        {
            // Clearing the flag lets SelectLastNode select the newly added node again.
            _editingSettings = false;
            AddRS232Device(deviceInfo.DeviceName, deviceInfo.ComPort, deviceInfo.BaudRate, deviceInfo.Model, deviceInfo.LogFileName);
        }

    
        public void AddDevice(TcpDeviceInfo deviceInfo)
        {
            _editingSettings = false;
            AddTcpDevice(deviceInfo.DeviceName,deviceInfo.IPAddress,deviceInfo.TimerInterval, deviceInfo.Model, deviceInfo.LogFileName, deviceInfo.GenerateFile, deviceInfo.Port);
        }

        /// <summary>
        /// only lets the types of a stored device list be read back
        /// </summary>
        private sealed class DeviceInfoBinder : SerializationBinder
        {
            /// <summary>
            /// Covers everything Serialize writes: the int count, each DeviceType, and the info
            /// classes.
            /// </summary>
            private static readonly Type[] AllowedTypes =
                {
                    typeof(int), typeof(DeviceType), typeof(BaseDeviceInfo), typeof(RS232DeviceInfo), typeof(TcpDeviceInfo)
                };

            /// <summary>
            /// Compares only the full type name and ignores the assembly name; any other name
            /// throws SerializationException, so that type is never created.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (var allowedType in AllowedTypes)
                {
                    if (allowedType.FullName == typeName)
                    {
                        return allowedType;
                    }
                }
                throw new SerializationException(string.Format("Unexpected type in device list: {0}", typeName));
            }
        }
  


    }
}
