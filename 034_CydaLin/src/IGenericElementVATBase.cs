/*
 * COM contract for one VAT base line: base amount, percent and VAT amount as strings, plus a name,
 * value and Coordinate as in IGenericElement.
 */
using System;
using System.Runtime.InteropServices;
namespace CydaLin
{
    /// <summary> 
    /// Interface IGenericElementVATBase - Représente la base de la TVA
    /// Format Json: 
    ///              {
    ///                   "BaseAmount": "1000.00",
    ///                     "Percent": 21,
    ///                     "VATAmount": 210,
    ///                     "Coordinate": {
    ///                       "x": 50,
    ///                       "y": 30,
    ///                       "width": 24,
    ///                       "height": 14
    ///                     }
    ///              }
    /// </summary>
    /// 
    [ComVisible(true)]
    [Guid("02658ece-b16d-4223-affd-8d9821690fcc")]
    public interface IGenericElementVATBase
    {
        string BaseAmount { get; set; }
        string Percent { get; set; }
        string VATAmount { get; set; }
        /// <summary>
        /// Arguments run base amount, VAT amount, then percent, which is not the property order;
        /// all three are strings, so a call with two of them swapped still compiles.
        /// </summary>
        void AddVATBaseInformation(string baseamount, string vatamount, string percent);
        string Name { get; set; }
        string Value { get; set; }
        Coordinate Coordinate { get; set; }
        void SetCoordinate(int _x, int _y, int _width, int _height);
    }
}
