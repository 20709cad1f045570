/*
 * Holds one amount as a string behind a COM-visible interface, so COM clients can read and write
 * it.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("C5722FB8-01AA-467B-93FC-71ACD2C84A92")]
    public interface IAmount
    {
         string value { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("90255278-A461-42AD-9F0D-88AA865FE797")]
    public class Amount : IAmount
    {
        /// <summary>
        /// Null until a caller assigns value.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
