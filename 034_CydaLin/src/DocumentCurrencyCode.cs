/*
 * Holds a currency code as a single string behind a COM-visible interface, the same shape as
 * Amount.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;  

namespace CydaLin
{
     [ComVisible(true)]
    [Guid("776C983B-F93C-4AB9-A6A8-537EB132484B")]
    public interface IDocumentCurrencyCode
    {
         string value { get; set; }
    }
     
     [ComVisible(true)]
    [Guid("332CA0F5-8B2E-42EC-BBF5-AC3E5783B7DD")]
    public class DocumentCurrencyCode : IDocumentCurrencyCode
    {
        /// <summary>
        /// Null until value is assigned.
        /// </summary>
        private string _value;
        public string value { get { return _value; } set { _value = value; } }
    }
}
