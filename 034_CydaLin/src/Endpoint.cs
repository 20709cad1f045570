/*
 * Holds one string value; PartyField uses it for the VAT number that a VATNUM tag adds.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("0A7CDF19-FD83-4A3E-9AC8-EF39462B5DC0")]
    public class Endpoint : IEndpoint
    {
        private string _value;
        public string value 
        { 
            get { return _value; }
            set { _value = value; }
        }

        public Endpoint() 
        {
        }
    }
}
