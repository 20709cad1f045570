/*
 * Serializable name and value pair for one XML attribute; SafTItemResult.CopyItemAttributes copies
 * both fields into new instances.
 */
using Microsoft.Win32;
using System;
using System.Security.Principal;
using WindowsFormsApplication1;
namespace SaftExport
{
    [Serializable()]
    public class structsaftItemAttributes
    {
        public string attributeName;
        public string Attributevalue;
    }
}
