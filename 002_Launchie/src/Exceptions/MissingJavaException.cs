/*
 * Signals that no runtime was found at all; like its sibling, it carries no data and always
 * reports one fixed text.
 */
using System;

namespace Launchie.Exceptions
{
    public class MissingJavaException : Exception
    {
        #region Lifecycle
        public MissingJavaException()
        {

        }
        #endregion

        #region Methods

        #endregion

        #region Properties

        public override string Message
        {
            get
            {
                return "ERROR! Missing Java JRE. Required 1.7 or higher. Please install it from http://www.oracle.com.";
            }
        }

        #endregion
    }
}
