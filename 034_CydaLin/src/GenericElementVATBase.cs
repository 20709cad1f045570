/*
 * Extends GenericElement with the base amount, rate and VAT amount of one VAT line, all kept as
 * strings. CydaLinOcr turns each such element whose name starts with VATBASE into one TaxSubTotal.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("1a1563b1-4af6-4f30-bb40-c2cd4fd06543")]
    public class GenericElementVATBase : GenericElement, IGenericElementVATBase
    {
        private string _baseamount = "";
        public string BaseAmount 
        {
            get { return _baseamount; }
            set { _baseamount = value; }
        }

        private string _percent = "";
        public string Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        private string _vatamount = "";
        public string VATAmount
        {
            get { return _vatamount; }
            set { _vatamount = value; }
        }

        public GenericElementVATBase() 
        {
            _name = "";
            _value = "";
            _coordinate = new Coordinate();
            _baseamount = "";
            _percent = "";
            _vatamount = "";
        }

        /// <summary>
        /// Takes percent before vatamount, in that order.
        /// </summary>
        public GenericElementVATBase(string name, string value, int _x, int _y, int _width, int _height, string baseamount, string percent, string vatamount) 
        {
            _name = name;
            _value = value;
            _coordinate = new Coordinate() { x = _x, y = _y, width = _width, height = _height };
            _baseamount = baseamount;
            _percent = percent;
            _vatamount = vatamount;
        }

        /// <summary>
        /// The parameter order here is baseamount, vatamount, percent, unlike the constructor's
        /// baseamount, percent, vatamount, so positional callers must match each one separately.
        /// </summary>
        public void AddVATBaseInformation(string baseamount, string vatamount, string percent)
        {
            _baseamount = baseamount;
            _vatamount = vatamount;
            _percent = percent;
        }
    }
}
