using System;

namespace CLMDevice
{
    /// <summary>
    /// Class used for DeviceEventArgs
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Is typed as object so that one args class can carry any kind of device info, and
        /// DeviceType tells listeners what to cast it to.
        /// </summary>
        private readonly object _device;
        protected DeviceType _deviceType;

        /// <summary>
        /// Parameterised Constructor
        /// </summary>
        /// <param name="device"> object type device</param>
        /// <param name="deviceType">DeviceType</param>
        public DeviceEventArgs(object device, DeviceType deviceType)
        {
            _device = device;
            _deviceType = deviceType;
        }


        /// <summary>
        /// Accessor for _device
        /// </summary>
        public object Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Accessor for _deviceType
        /// </summary>
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }
    }
}
