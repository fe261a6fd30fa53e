/*
 * Serializable holder for the settings both device kinds share; DeviceTree copies it to and from
 * devices and writes it to the saved device list.
 */
using System;
using CLMDevice.Interfaces;

namespace CLMDevice
{
    [Serializable]
    public class BaseDeviceInfo 
    {
        public string Model { get; set; }
        public string LogFileName { get; set; }
        public string DeviceName { get; set; }

    }
}
