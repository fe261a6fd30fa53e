using System;
using System.Collections.Generic;

namespace CLMDevice
{
    /// <summary>
    /// Describes one device model of the configuration file: its name, version, type, transmission
    /// mode and the values it delivers.
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        private readonly List<DataStorage> _listOfValues = new List<DataStorage>();

        public string DeviceName { get; set; }
        public string DeviceVersion { get; set; }
        public DeviceType DeviceType { get; set; }
        public DataTransmissionMode DataTransmissionMode { get; set; }

        /// <summary>
        /// The values of the model in the order of the configuration file; never null.
        /// </summary>
        public List<DataStorage> ListOfValues
        {
            get { return _listOfValues; }
        }
    }
}
