/*
 * Holds this assembly's major version number in a public instance field.
 */
using System;
using System.Reflection;

namespace NorlaLio
{
    public class InformClass
    {
        public int Version = Assembly.GetExecutingAssembly().GetName().Version.Major;
    }
}
