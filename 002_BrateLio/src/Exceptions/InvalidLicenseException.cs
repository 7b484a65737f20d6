/*
 * Exception for any unreadable or rejected license, always carrying the ErrorMsgInvalidKey
 * resource text as its message.
 */
using System;
using BrateLio.Properties;

namespace BrateLio.Exceptions
{
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException() : base(Resources.ErrorMsgInvalidKey)
        {
        }

        public InvalidLicenseException(Exception e) : base(Resources.ErrorMsgInvalidKey, e)
        {
        }
    }
}
