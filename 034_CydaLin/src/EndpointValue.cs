/*
 * Holds one string value; Party uses it as the endpoint filled by the FOLDER_VAT_NUMBER and
 * THIRD_INFORMATION tags.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("29CD2A42-05CA-4118-940F-1881755008CC")]
    public class EndpointValue : IEndpointValue
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        public EndpointValue() { }
    }
}
