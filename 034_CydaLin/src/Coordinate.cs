/*
 * Describes a rectangle by position and size in ints, exposed to COM through ICoordinate.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("43e60e3e-ed22-4a20-a51f-15bcbcacad06")]
    public interface ICoordinate
    {
        int x { get; set; }
        int y { get; set; }
        int width { get; set; }
        int height { get; set; }
    }

    [ComVisible(true)]
    [Guid("8ADCBC28-57F9-4D5B-A826-A389DD7ABF72")]
    public class Coordinate : ICoordinate
    {
        /// <summary>
        /// Every member starts at -1, so a Coordinate whose properties were never set reports -1
        /// for all four rather than 0.
        /// </summary>
        public int _x = -1;
        public int _y = -1;
        public int _width = -1;
        public int _height = -1;

        /// <summary>
        /// Each property reads and writes its public field directly.
        /// </summary>
        public int x { get { return _x; } set { _x = value; } }
        public int y { get { return _y; } set { _y = value; } }
        public int width { get { return _width; } set { _width = value; } }
        public int height { get { return _height; } set { _height = value; } }
    }
}
