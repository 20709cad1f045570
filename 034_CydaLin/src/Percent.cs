/*
 * Holds a percentage as a string behind a COM-visible interface; TaxCategory owns one.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("17DCF207-9EAA-46FD-9205-A8AEC2407F79")]
    public interface IPercent
    {
         string value { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("95AD81F5-99FA-45DB-9C11-CE3B85D07C66")]
    public class Percent : IPercent
    {
        /// <summary>
        /// Null until value is assigned; nothing here checks its format.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
