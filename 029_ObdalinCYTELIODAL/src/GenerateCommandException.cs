/*
 * Exception that carries only the message given by the code throwing it.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public class GenerateCommandException : Exception
    {
        public GenerateCommandException(string message) : base(message) { }
    }
}
