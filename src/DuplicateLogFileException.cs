/*
 * Exception DeviceTree throws when a log file name is already used by another device node; its
 * constructors pass straight through to Exception, including the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace CLMDevice
{
    public class DuplicateLogFileException : Exception
    {
        public DuplicateLogFileException()
        { }

        public DuplicateLogFileException(string message)
            : base(message)
        { }

        protected DuplicateLogFileException(SerializationInfo info,
                                 StreamingContext context)
            : base(info, context)
        { }

        public DuplicateLogFileException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
