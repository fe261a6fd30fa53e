using System;
using System.Runtime.Serialization;

namespace CLMDevice
{
    /// <summary>
    /// Thrown when a device name is already used by another device; the serialization constructor
    /// lets it be rebuilt from serialized data.
    /// </summary>
    public class DuplicateDeviceNameException : Exception
    {
        public DuplicateDeviceNameException()
        { }

        public DuplicateDeviceNameException(string message)
            : base(message)
        { }

        protected DuplicateDeviceNameException(SerializationInfo info,
                                 StreamingContext context)
            : base(info, context)
        { }

        public DuplicateDeviceNameException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
