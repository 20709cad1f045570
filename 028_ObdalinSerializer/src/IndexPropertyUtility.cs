/*
 * Increments the last dot-separated number of a property index string, so "1.2.3" becomes "1.2.4"
 * and null or empty becomes "1".
 */
using System;
using System.Linq;

namespace Obdalin.Serializer
{
    public static class IndexPropertyUtility
    {
        public static string IncreasePropertyIndex(string input,string typeName)
        {
            if (string.IsNullOrEmpty(input))
            {
                input = 1.ToString();
            }
            else
            {
                if (!string.IsNullOrEmpty(input))
                {
                    string[] subsString = input.Split('.');
                    // A last segment containing 'L' or 'O' is returned unchanged; any other
                    // non-numeric last segment, or one above 32767, makes Convert.ToInt16 throw.
                    if (subsString.Any() 
                        && !(subsString[subsString.Count() - 1].Contains('L'))
                        && !(subsString[subsString.Count() - 1].Contains('O')))
                    {
                        subsString[subsString.Count() - 1] = (Convert.ToInt16(subsString[subsString.Count() - 1])+1).ToString();
                    }
                    return string.Join(".", subsString);
                }
            }

            return input;
        }
    }
}
