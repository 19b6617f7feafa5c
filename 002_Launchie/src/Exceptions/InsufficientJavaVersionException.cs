/*
 * Signals that the installed runtime is older than required; it holds no data of its own, so every
 * instance reports identical text.
 */
using System;

namespace Launchie.Exceptions
{
    public class InsufficientJavaVersionException : Exception
    {
        #region Lifecycle
        public InsufficientJavaVersionException()
        {

        }
        #endregion

        #region Methods

        #endregion

        #region Properties

        /// <summary>
        /// Overridden so the base message is ignored.
        /// </summary>
        public override string Message
        {
            get
            {
                return "ERROR! Insufficient Java JRE version. Required 1.7 or higher. Please install it from http://www.oracle.com.";
            }
        }

        #endregion
    }
}
