using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    /// <summary> 
    /// Interface IGenericElementThird - Représente un tiers.
    /// Format Json: 
    ///              {
    ///                   "Code": "FR123456789",
    ///                   "Value": "Nom du tiers",
    ///                   "Coordinate": {
    ///                      "x": 50,
    ///                       "y": 30,
    ///                       "width": 24,
    ///                       "height": 14
    ///                   }
    ///               }
    /// </summary>
    /// 
    [ComVisible(true)]
    [Guid("152ca915-a37f-4575-b899-fb7d6eefb73a")]
    public interface IGenericElementThird
    {
        /// <summary>
        /// Code carries the party identifier, as in the example, and Value carries its name.
        /// </summary>
        string Code { get; set; }
        string EndPoint { get; set; }
        string Name { get; set; }
        string Value { get; set; }
        Coordinate Coordinate { get; set; }
        /// <summary>
        /// Sets all four position values in a single call.
        /// </summary>
        void SetCoordinate(int _x, int _y, int _width, int _height);

    }
}
