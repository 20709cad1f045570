/*
 * Serializable exception that carries only the message its caller passes in.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    [Serializable]
    public class GeneralServiceConnectionException : Exception
    {
        public GeneralServiceConnectionException(string message) : base(message) { }
    }
}
