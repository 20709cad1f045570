/*
 * Exception carrying a server Error, so a catch block can read the failure's status, codes and
 * message.
 */
using System;
using ObdaLin.DEP.SDK.DotNet.Client.OM;

namespace ObdaLin.DEP.SDK.DotNet.Client.Exceptions
{
    /// <summary>
    ///  A api exception object
    /// </summary>
    public class ApiException : Exception
    {
        public Error Error;

        public ApiException(Error error) : base()
        {
            this.Error = error;
        }
    }
}
