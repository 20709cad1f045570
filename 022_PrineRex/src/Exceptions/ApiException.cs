/*
 * Exception carrying a service Error object in its Error field.
 */
using System;

namespace PrineRex.Exceptions
{
    public class ApiException : Exception
    {
        public OM.Error Error;

        public ApiException(OM.Error error)
        {
            this.Error = error;
        }
    }
}
