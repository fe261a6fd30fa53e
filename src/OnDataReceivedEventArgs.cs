using System;

namespace CLMDevice
{
    /// <summary>
    /// Klasse OnDataReceivedEventArgs. Enthält die über den Socket empfangenen Daten.
    /// </summary>
    public class OnDataReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Sized exactly to the received byte count, e.g. 120 bytes read gives a 120-byte array.
        /// </summary>
        public byte[] ReceivedData;

        public OnDataReceivedEventArgs(int datalength)
        {
            ReceivedData = new byte[datalength];
        }
    }
}
