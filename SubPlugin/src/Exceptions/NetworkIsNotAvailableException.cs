/*
 * Exception raised when the network is unavailable, with the usual constructor set; the
 * parameterless constructor supplies a default message.
 */
using System;
using System.Runtime.Serialization;

namespace SubPlugin.Exceptions
{
    [Serializable]
    public class NetworkIsNotAvailableException : Exception
    {
        public NetworkIsNotAvailableException()
            : base("Network is not available")
        {
        }

        public NetworkIsNotAvailableException(string message)
            : base(message)
        {
        }

        public NetworkIsNotAvailableException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor, needed so this [Serializable] exception can be deserialized.
        /// </summary>
        protected NetworkIsNotAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
