/*
 * Single error type for the HTTP layer: Request turns socket and IO failures into it, and callers
 * catch only this. Each constructor just forwards to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Launchie.HTTP
{
    public class HTTPException : Exception, ISerializable
    {
        #region Lifecycle
        public HTTPException()
            : base()
        {

        }

        public HTTPException(string message)
            : base(message)
        {

        }

        public HTTPException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Needed for serialization-based reconstruction of the exception.
        /// </summary>
        protected HTTPException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
        #endregion
    }
}
