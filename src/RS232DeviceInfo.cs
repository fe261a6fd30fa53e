using System;


namespace CLMDevice
{
    /// <summary>
    /// Klasse RS232DeviceInfo enthält alle notwendigen Deviceinformationen eines Devices mit der Schnittstelle RS232.
    /// </summary>
    [Serializable]
    public class RS232DeviceInfo : BaseDeviceInfo
    {
        /// <summary>
        /// Property ComPort. Zeigt an, mit welchem Port der RS232-Schnittstelle der Rechner verbunden ist.
        /// </summary>
        public string ComPort { get; set; }

        /// <summary>
        /// Property BaudRate. Gibt die Baudrate der Schnittstelle an.
        /// </summary>
        public int BaudRate { get; set; }
    }
}
