using System;

namespace CLMDevice
{
    /// <summary>
    /// Base class for all devices
    /// </summary>
    [Serializable]
    public abstract class Device
    {
        /// <summary>
        /// Is not serialized, so it is null after deserialization until it is assigned again.
        /// </summary>
        [NonSerialized] protected DeviceUCtrl _deviceControl;
        /// <summary>
        /// Is serialized together with the device, which is why GraphGenerator is [Serializable].
        /// </summary>
        protected GraphGenerator _graph;
        protected string _deviceRealName;
        protected string _deviceName;
        protected DeviceType _deviceType;
        protected string _fileName;

        /// <summary>
        /// Accessor for file _fileName
        /// </summary>
        public virtual string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Accessor for _deviceName
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        /// <summary>
        /// Accessor for device _deviceType
        /// </summary>
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }


        /// <summary>
        /// Accessor for _deviceControl
        /// </summary>
        public DeviceUCtrl DeviceControl
        {
            get { return _deviceControl; }
            set { _deviceControl = value; }
        }
		/// <summary>
		/// Accessor for _graph
		/// </summary>
		public GraphGenerator Graph
        {
            get{return _graph;}
            set{_graph = value;}
        }

        /// <summary>
        /// Accessor for _deviceRealName
        /// </summary>
        public string DeviceRealName
        {
            get { return _deviceRealName; }
            set { _deviceRealName = value; }
        }

		/// <summary>
		/// used to invoce Connectionfailed event.
		/// </summary>
        public void ConnectionFailed()
        {
            // The null check skips raising the event when no one has subscribed.
            if (ConnectionFailedEvent != null)
                ConnectionFailedEvent.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event handler for Connectionfailed event
        /// </summary>
        public event EventHandler ConnectionFailedEvent;

        /// <summary>
        /// This method opens connection to the device.
        /// </summary>
        /// <param name="dataTransmissionMode"> either StreamingMode or PollOnceMode.</param>
        public abstract void OpenConnection(DataTransmissionMode dataTransmissionMode);

        /// <summary>
        /// This method deletes the device.
        /// </summary>
        public abstract void Delete();

        /// <summary>
        /// This method stop the current actinve device
        /// </summary>
        public abstract void Stop();
    }
}
