using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    /// <summary>
    /// 
    /// Interface IGenericElement - Représente une node element et tous ses sous-élements.
    /// Format Json: 
    ///              {
    ///                "Name": "DOCUMENT_NAME",
    ///                 "Value": "Dunno",
    ///                   "Coordinate": {
    ///                   "x": 50,
    ///                   "y": 30,
    ///                   "width": 24,
    ///                   "height": 14
    ///                 }
    ///               }
    /// </summary>
    /// 
    [ComVisible(true)]
    [Guid("51fcef39-70c5-48f5-9c02-8b88ecb00781")]
    public interface IGenericElement
    {
        /// <summary>
        /// Name is expected to match one of the ITagName names, such as DOCUMENT_NAME.
        /// </summary>
        string Name { get; set; }
        string Value { get; set; }
        Coordinate Coordinate { get; set; }
        /// <summary>
        /// Sets all four position values in a single call.
        /// </summary>
        void SetCoordinate(int _x, int _y, int _width, int _height);
    }
}
