/*
 * Declares an attribute whose constructor takes one string and ignores it.
 */
using System;
namespace A
{
    class AssemblyInfoAttribute : Attribute
    {
        //Dumb Attribute
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
