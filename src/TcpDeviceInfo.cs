/*
 * Settings specific to TCP devices, added to the shared base; DeviceTree copies them to and from
 * TcpDevice.
 */
using System;

namespace CLMDevice
{
    [Serializable]
    public class TcpDeviceInfo : BaseDeviceInfo
    {
        
        public string IPAddress { get; set; }
        public bool GenerateFile { get; set; }
        public int TimerInterval { get; set; }
        public int Port { get; set; }
    }
}
