/*
 * Defines the exceptions thrown by the data layer, each with a fixed message; only
 * CustomizationException adds caller text.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    public class CustomizationException : Exception
    {
        /// <summary>
        /// The message is a fixed prefix, a line break and then the given text.
        /// </summary>
        public CustomizationException(string exception) : base("Customization exception : \n" + exception) { }
    }

    public class InvalidMethodDetachedCriteria : Exception
    {
        public InvalidMethodDetachedCriteria() : base("Some methods(List, UniqueResult ...) aren't enable to use in detached criteria") { }
    }
    public class InvalidParamNumbersException : Exception
    {
        public InvalidParamNumbersException() : base("Query param is invalid. Total properties & values isn't consistence") { }
    }
    public class NoActiveDALSessionException : Exception
    {
        public NoActiveDALSessionException() : base("No active session in current execution context of DAL.") { }
    }
}
