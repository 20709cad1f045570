/*
 * Serializable exception for denied access to an item. It offers a default message, a custom
 * message, or the default message wrapping an inner exception.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    [Serializable]
    public class NoAccessException : Exception
    {
        public NoAccessException()
            : base("User has no access to requested item.")
        {
        }

        public NoAccessException(string message)
            : base(message)
        {
        }

        public NoAccessException(Exception InnerException)
            : base("User has no access to requested item.", InnerException)
        {
        }

    }
}
