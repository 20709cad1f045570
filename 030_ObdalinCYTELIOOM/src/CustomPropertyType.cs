/*
 * Data types of a custom property, stored as a short and registered under two EnumProperty names.
 */
using Obdalin.CYTELIO.OM;
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
    [EnumProperty(Name = "OM.Global.CustomPropertyEntry.Type")]
    [EnumProperty(Name = "OM.CustomPropertyEntry.Type")]
    public enum CustomPropertyType : short
    {
        /// <summary>
        /// Only String through Reference (0 to 7) carry a Custom attribute, which pairs a CLR type
        /// with a label; LongString and Note also map to string.
        /// </summary>
        [Custom(typeof(string), "String")]
        String = 0,

        [Custom(typeof(string), "Longstring")]
        LongString = 1,

        
        [Custom(typeof(string), "Note")]
		Note = 2,
 
        
        [Custom(typeof(bool), "Bool")]
		Bool = 3,
 
        
        [Custom(typeof(int), "Int")]
		Int = 4,
 
        
        [Custom(typeof(decimal), "Decimal")]
		Decimal = 5,
 
        
        [Custom(typeof(DateTime), "Datetime")]
		DateTime = 6,
 
        
        [Custom(typeof(Guid), "Ref")]
		Reference = 7,
        // the names the DAL (029) uses
        Char = 8,
        /// <summary>
        /// The members from 8 to 21 carry no Custom attribute.
        /// </summary>
        VarChar = 9,
        MemoChar = 10,
        Integer = 11,
        Monetary = 12,
        Date = 13,
        Id = 14,
        Text = 15,
        ComboBox = 16,
        Object = 17,
        CheckBox = 18,
        Amount = 19,
        List = 20,
        Variant = 21,
    }
}
