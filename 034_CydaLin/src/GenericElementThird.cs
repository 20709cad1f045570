/*
 * Extends GenericElement with Code and EndPoint strings, which CydaLinOcr copies into its Party
 * together with Value when the tag is THIRD_INFORMATION.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("8da04e53-aa9b-4dd0-9b61-9fb765d9b89b")]
    public class GenericElementThird : GenericElement, IGenericElementThird
    {
        private string _code = "";
        public string Code 
        {
            get { return _code; }
            set { _code = value; }        
        }

        private string _endpoint = "";
        public string EndPoint
        {
            get { return _endpoint; }
            set { _endpoint = value; }
        }

        public GenericElementThird() 
        {
            _name = "";
            _value = "";
            _coordinate = new Coordinate();
            _code = "";
            _endpoint = "";
        }

        /// <summary>
        /// The implicit base constructor runs first; this then replaces name, value and coordinate,
        /// so the result equals the base parameterized constructor plus code and endpoint.
        /// </summary>
        public GenericElementThird(string name, string value, int _x, int _y, int _width, int _height, string code, string endpoint)
        {
            _name = name;
            _value = value;
            _coordinate = new Coordinate() { x = _x, y = _y, width = _width, height = _height };
            _endpoint = endpoint;
            _code = code;
        }
    }
}
