/*
 * Carries one OCR result as a tag name, a string value and a Coordinate box.
 * CydaLinOcr.SetInformation reads the name and value, and the subclasses add fields for the
 * third-party and VAT-base tags.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("a9d0ee71-779f-4636-b37a-9d2bcf57c5df")]
    public class GenericElement : IGenericElement
    {
        protected string _name;
        protected string _value;
        protected Coordinate _coordinate;

        /// <summary>
        /// Subclass constructors run this first and then assign the same fields again.
        /// </summary>
        public GenericElement() 
        {
            _name = "";
            _value = "";
            _coordinate = new Coordinate();            
        }

        public GenericElement(string name, string value, int _x, int _y, int _width, int _height) 
        { 
            _name = name;
            _value = value;
            _coordinate = new Coordinate() { x = _x, y = _y, width = _width, height = _height };
        }

        public string Name 
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value 
        {
            get { return _value; }
            set { _value = value; }
        }
        
        public Coordinate Coordinate 
        {
            get { return _coordinate; }
            set { _coordinate = value; }
        }

        /// <summary>
        /// Writes into the existing Coordinate, so any other holder of that object sees the change;
        /// if Coordinate was set to null this throws.
        /// </summary>
        public void SetCoordinate(int _x, int _y, int _width, int _height)
        {
            _coordinate.x = _x; 
            _coordinate.y = _y; 
            _coordinate.width = _width; 
            _coordinate.height = _height;
        }
    }
}
