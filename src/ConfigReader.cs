/*
 * Builds an in-memory table of known device types from the XML file CLMData\ConfigurationFile.dat
 * under the application's startup folder. Each child of the root element becomes a DeviceInfo
 * keyed by its "name" attribute, and each element under a device becomes a DataStorage entry
 * holding a name, a block index and a unit. ReadConfigFile has to run before the lookup methods,
 * because the table starts empty. Most lookups index the table directly and throw
 * KeyNotFoundException for an unknown device name. GetDeviceInfo instead returns null for an
 * unknown name, and GetDeviceType answers "CLT313" without any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace CLMDevice
{
    [Serializable]

    public class ConfigReader
    {

        /// <summary>
        /// Keyed by the device node's "name" attribute; each DeviceInfo collects its data values in
        /// ListOfValues.
        /// </summary>
        private readonly Dictionary<string, DeviceInfo> _dtOfDeviceValues;

        /// <summary>
        /// The same list object is cleared and refilled on every DeviceList read, so a reference
        /// taken earlier changes along with it.
        /// </summary>
        private readonly List<string> _deviceList;

        public ConfigReader()
        {
            _dtOfDeviceValues = new Dictionary<string, DeviceInfo>();
            _deviceList = new List<string>();
        }

        /// <summary>
        /// Reads the data values of a device node
        /// </summary>
        private void ReadChildNode(string deviceName, XmlNode childNode)
        {
            // Every child of a device node is treated as a data value; if its "name" attribute is
            // missing, the indexer returns null and reading .Value throws.
            foreach (XmlNode dataValueNode in childNode.ChildNodes)
            {
                //for each data value add a new storage structure
                var storage = new DataStorage
                                  {
                                      DataName = dataValueNode.Attributes["name"].Value,
                                  };

                //see if there are children under data value
                if (dataValueNode.HasChildNodes)
                {
                    //loop through all children
                    foreach (XmlNode itemNode in dataValueNode)
                    {
                        //if child node is block index
                        if (itemNode.Name.Equals("blockIndex", System.StringComparison.OrdinalIgnoreCase))
                        {
                            // int.Parse throws FormatException on non-numeric text;
                            // ReadConfigFile's catch then stops reading at this point.
                            storage.BlockIndex = int.Parse(itemNode.InnerText);
                        }
                        //if child node is unit
                        if (itemNode.Name.Equals("unit", System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Both child names are matched case-insensitively, so "Unit" and
                            // "BLOCKINDEX" are also accepted.
                            storage.Unit = itemNode.InnerText;
                        }
                    }
                }

                //add datavalue stoarage to list of values in device info
                _dtOfDeviceValues[deviceName].ListOfValues.Add(storage);
            }
        }

        /// <summary>
        /// Reads the config file and finds relevant device info
        /// </summary>
       
        public void ReadConfigFile()
        {
            //check if file exists
            if (new DirectoryInfo(Application.StartupPath + "\\CLMData").Exists && File.Exists(Application.StartupPath + "\\CLMData\\ConfigurationFile.dat"))
            {
                var doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(Application.StartupPath + "\\CLMData\\ConfigurationFile.dat");

                    //gives the root node
                    XmlElement root = doc.DocumentElement;

                    //only get elements of the root one (device info)
                    if (root != null)
                        foreach (XmlNode childNode in root.ChildNodes)
                        {
                            // When a device name appears twice, the first node's version, type and
                            // mode are kept.
                            if (!_dtOfDeviceValues.ContainsKey(childNode.Attributes["name"].Value))
                            {
                                //add new device info
                                var info = new DeviceInfo
                                               {
                                                   DeviceName = childNode.Attributes["name"].Value,
                                                   DeviceVersion = childNode.Attributes["version"].Value,
                                                   DeviceType = (DeviceType) Enum.Parse(typeof (DeviceType), childNode.Attributes["Type"].Value),
                                                   DataTransmissionMode = (DataTransmissionMode) Enum.Parse(typeof (DataTransmissionMode), childNode.Attributes["DataTransmissionMode"].Value)
                                               };

                                _dtOfDeviceValues.Add(childNode.Attributes["name"].Value, info);
                            }

                            // This runs for repeated names as well, so data values from a second
                            // node with the same name are appended to the first one's list; the
                            // table is never cleared, so a second call of ReadConfigFile appends
                            // every value again.
                            ReadChildNode(childNode.Attributes["name"].Value, childNode);
                        }

                }
                catch (Exception ex)
                {
                    // Any failure ends the load at that node, but devices and values already added
                    // stay in the table.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Gets the device Type
        /// </summary>
        public DeviceType GetDeviceType(String deviceName)
        {
            // "CLT313" is always reported as Local, even when the file has no entry for it.
            if (deviceName.Equals("CLT313"))
                return DeviceType.Local;
            // Throws KeyNotFoundException when the device is not in the table.
            return _dtOfDeviceValues[deviceName].DeviceType;

        }

        /// <summary>
        /// Gets the device transmission mode
        /// </summary>
        public DataTransmissionMode GetTransmissionMode(String deviceName)
        {
            return _dtOfDeviceValues[deviceName].DataTransmissionMode;

        }

        /// <summary>
        /// Gets the device version
        /// </summary>
        public String GetDeviceVersion(String deviceName)
        {
            return _dtOfDeviceValues[deviceName].DeviceVersion;

        }

        
        /// <summary>
        /// Gets the device info
        /// </summary>
        public DeviceInfo GetDeviceInfo(String deviceName)
        {
            // This is the only lookup that returns null instead of throwing for an unknown device.
            return _dtOfDeviceValues.ContainsKey(deviceName) ? _dtOfDeviceValues[deviceName] : null;
        }
         
        /// <summary>
        /// Get blockIndex 
        /// </summary>
        public int GetBlockIndex(string deviceName, string dataValueName)
        {
            // Constants.DateTime maps to block 0 for any device name, known or not.
            if (dataValueName == Constants.DateTime)
                return 0;

            // With an empty table the method returns -1; with a non-empty table an unknown device
            // name throws.
            if (_dtOfDeviceValues != null && _dtOfDeviceValues.Count > 0)
            {
                foreach (DataStorage valueInfo in _dtOfDeviceValues[deviceName].ListOfValues)
                {
                    // The first entry whose name matches, ignoring case, wins; any later duplicate
                    // is never reached.
                    if (valueInfo.DataName.Equals(dataValueName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return valueInfo.BlockIndex;
                    }
                }
            }
            // -1 means the device has no data value with that name.
            return -1;
        }

        /// <summary>
        /// Gets the data unit
        /// </summary>
        public string GetDataUnit(string deviceName, string dataValueName)
        {
            if (_dtOfDeviceValues != null && _dtOfDeviceValues.Count > 0)
            {
                foreach (DataStorage valueInfo in _dtOfDeviceValues[deviceName].ListOfValues)
                {
                    if (valueInfo.DataName.Equals(dataValueName, System.StringComparison.OrdinalIgnoreCase))
                    { 
                        return valueInfo.Unit; 
                    }
                }
            }
            // An empty string means no unit was found, or the table is empty.
            return "";
        }


        /// <summary>
        /// Gets the list of devices
        /// </summary>
        public List<string> DeviceList
        {
            // Rebuilt from the table keys on every read, in the dictionary's enumeration order.
            get
            {
                if (_dtOfDeviceValues != null)
                {
                    _deviceList.Clear();
                    foreach (var key in _dtOfDeviceValues.Keys)
                    {
                        _deviceList.Add(key);
                    }
                }
                return _deviceList;
            }
        }




    }
}
