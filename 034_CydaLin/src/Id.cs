/*
 * Holds one string value; used for document number, type code, VAT type and bank account id.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("A2A35DA5-2F25-452A-97A3-65500A3BDC21")]
    public class Id : IId
    {
        private string _value;
        public string value 
        {
            get { return _value; }
            set { _value = value; }
        }

        public Id()
        { }
    }
}
