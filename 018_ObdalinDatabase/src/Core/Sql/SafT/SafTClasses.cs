/*
 * Describes a tree of SafT elements in two forms. SafTItem nodes carry per-element settings such
 * as tag, value, format, length, the ZALRINEX_ texts and a split-up child query. SafTItemResult
 * nodes hold only a tag, a mandatory flag, a value, child results and attributes. Each tree nests
 * through a child list of its own type, and both use structsaftItemAttributes for name/value
 * pairs. Apart from storing values, the only logic is attribute copying in SafTItemResult and
 * shallow cloning in SafTItem.
 */
namespace Obdalin.Database.Core.Sql.SafT
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Marked for .NET serialization; every field type, including the nested result list and
    /// structsaftItemAttributes, is serializable too, so a whole result tree can be serialized.
    /// </summary>
    [Serializable]
    public class SafTItemResult
    {
        /// <summary>
        /// There is no constructor, so strings and both lists start null and Mandatory starts false
        /// until a caller sets them.
        /// </summary>
        private string sSaftXMLTagName;
        private bool bMandatory;
        private string sSaftValue;
        /// <summary>
        /// Child results of this node, which make the results a tree; the list is null until
        /// assigned, so code walking the tree has to check it before iterating.
        /// </summary>
        private List<SafTItemResult> sSaftChild;
        private List<structsaftItemAttributes> m_saftItemAttributes;

        /// <summary>
        /// The setter stores the caller's list itself, so later changes to that list show through
        /// here; CopyItemAttributes takes an independent copy instead.
        /// </summary>
        public List<structsaftItemAttributes> SaftItemAttributes
        {
            get { return m_saftItemAttributes; }
            set { m_saftItemAttributes = value; }
        }

        public string SaftXMLTagName
        {
            get
            {
                return sSaftXMLTagName;
            }
            set
            {
                sSaftXMLTagName = value;
            }
        }
        public bool Mandatory
        {
            get
            {
                return bMandatory;
            }
            set
            {
                bMandatory = value;
            }
        }
        public string SaftValue
        {
            get
            {
                return sSaftValue;
            }
            set
            {
                sSaftValue = value;
            }
        }
        public List<SafTItemResult> SaftChild
        {
            get
            {
                return sSaftChild;
            }
            set
            {
                sSaftChild = value;
            }
        }

        /// <summary>
        /// Rebuilds the attribute list from tocopy in the same order, with one new
        /// structsaftItemAttributes per entry holding the same name and value. Because that type is
        /// a class, copying each entry keeps later edits to the source entries from reaching this
        /// result. An empty tocopy leaves an empty, non-null list. A null tocopy throws
        /// NullReferenceException at Count, after the old list has already been replaced.
        /// </summary>
        public void CopyItemAttributes(List<structsaftItemAttributes> tocopy)
        {
            SaftItemAttributes = new List<structsaftItemAttributes>();

            for (int i = 0; i < tocopy.Count; i++)
            {
                structsaftItemAttributes mysaftItemAttributes = new structsaftItemAttributes();
                mysaftItemAttributes.attributeName = tocopy[i].attributeName;
                mysaftItemAttributes.Attributevalue = tocopy[i].Attributevalue;
                SaftItemAttributes.Add(mysaftItemAttributes);
            }
        }
    }

    [Serializable]
    public  class SafTItem : ICloneable
    {
        /// <summary>
        /// No constructor: all strings and both lists start null, the query struct's parts are
        /// null, and SafT_Mandatory starts false.
        /// </summary>
        private string sSaft_TagName;
        private bool sSafT_Mandatory;
        private string sSafT_StructType;
        private string sSafT_Value;
        private string sSafT_Field;
        private string sSaft_Format;
        private string sZALRINEX_Table;
        private string sZALRINEX_Where;
        private string sZALRINEX_Field;
        /// <summary>
        /// Child items nested under this one; the list object is shared with any copy made by
        /// Clone.
        /// </summary>
        private List<SafTItem> sSafT_Child;
        private string sZALRINEX_Conditions;
        private string sSafT_Length;
        private string sZALRINEX_DefaultValue;
        private string sZALRINEX_Loop;
        private string sSafT_Comment;
        private string SSafT_UniqueKey;
        private string strZALRINEX_Index;

        /// <summary>
        /// The index, index-from and index-to values are kept as text; nothing here parses or
        /// checks them.
        /// </summary>
        private string strZALRINEX_IndexFrom;
        private string strZALRINEX_IndexTo;
        private string strSaftActionToDo;
        
        private List<structsaftItemAttributes> m_saftItemAttributes;

        private string strZALRINEX_DataToCheck;
        private string strZALRINEX_DataToCheckMsgName;
        /// <summary>
        /// As a struct field it starts as default(SQLQuery), which does not run the parameterless
        /// constructor, so its five strings are null until a new SQLQuery() is assigned.
        /// </summary>
        private SQLQuery lstZALRINEX_QueryChild;

        /// <summary>
        /// Pieces of a child query held separately. Being a struct, it is copied whole on every get
        /// and set, so changing the value returned by ZALRINEX_QueryChild does not change the item.
        /// </summary>
        public struct SQLQuery
        {
            public string from;
            public string Fields;
            public string Where;
            public string orderby;
            public string declareVariable;

            /// <summary>
            /// Sets every part to an empty string; it runs for new SQLQuery() but not for default
            /// values such as fields or array elements.
            /// </summary>
            public SQLQuery()
            {
                from = "";
                Fields = "";
                Where = "";
                orderby = "";
                declareVariable = "";
            }
        }

        public string Saft_TagName
        {
            get
            {
                return sSaft_TagName;
            }
            set
            {
                sSaft_TagName = value;
            }
        }
        public bool SafT_Mandatory
        {
            get
            {
                return sSafT_Mandatory;
            }
            set
            {
                sSafT_Mandatory = value;
            }
        }
        public string SafT_StructType
        {
            get
            {
                return sSafT_StructType;
            }
            set
            {
                sSafT_StructType = value;
            }
        }

        public string SafT_Value
        {
            get
            {
                return sSafT_Value;
            }
            set
            {
                sSafT_Value = value;
            }
        }

        public string SafT_Field
        {
            get
            {
                return sSafT_Field;
            }
            set
            {
                sSafT_Field = value;
            }
        }

        public string Saft_Format
        {
            get
            {
                return sSaft_Format;
            }
            set
            {
                sSaft_Format = value;
            }
        }

        public string ZALRINEX_Table
        {
            get
            {
                return sZALRINEX_Table;
            }
            set
            {
                sZALRINEX_Table = value;
            }
        }
        public string ZALRINEX_Where
        {
            get
            {
                return sZALRINEX_Where;
            }
            set
            {
                sZALRINEX_Where = value;
            }
        }
        public string ZALRINEX_Field
        {
            get
            {
                return sZALRINEX_Field;
            }
            set
            {
                sZALRINEX_Field = value;
            }
        }

        /// <summary>
        /// Getter and setter pass the list object itself, so adding to the returned list changes
        /// this item's children.
        /// </summary>
        public List<SafTItem> SafT_Child
        {
            get
            {
                return sSafT_Child;
            }
            set
            {
                sSafT_Child = value;
            }
        }

        public string ZALRINEX_Conditions
        {
            get
            {
                return sZALRINEX_Conditions;
            }
            set
            {
                sZALRINEX_Conditions = value;
            }
        }

        public string SafT_Length
        {
            get
            {
                return sSafT_Length;
            }
            set
            {
                sSafT_Length = value;
            }
        }

        public string ZALRINEX_DefaultValue
        {
            get
            {
                return sZALRINEX_DefaultValue;
            }
            set
            {
                sZALRINEX_DefaultValue = value;
            }
        }

        public string ZALRINEX_Loop
        {
            get
            {
                return sZALRINEX_Loop;
            }
            set
            {
                sZALRINEX_Loop = value;
            }
        }

        public string SafT_Comment
        {
            get
            {
                return sSafT_Comment;
            }
            set
            {
                sSafT_Comment = value;
            }
        }

        public string SafT_UniqueKey
        {
            get
            {
                return SSafT_UniqueKey;
            }
            set
            {
                SSafT_UniqueKey = value;
            }
        }

        public string ZALRINEX_Index
        {
            get
            {
                return strZALRINEX_Index;
            }
            set
            {
                strZALRINEX_Index = value;
            }
        }

        public string ZALRINEX_IndexFrom
        {
            get
            {
                return strZALRINEX_IndexFrom;
            }
            set
            {
                strZALRINEX_IndexFrom = value;
            }
        }
        public string ZALRINEX_IndexTo
        {
            get
            {
                return strZALRINEX_IndexTo;
            }
            set
            {
                strZALRINEX_IndexTo = value;
            }
        }
        public string Saft_ActionToDo
        {
            get
            {
                return strSaftActionToDo;
            }
            set
            {
                strSaftActionToDo = value;
            }
        }

        /// <summary>
        /// Holds the same attribute type as SafTItemResult, but this class has no copying helper,
        /// so assignment shares the list.
        /// </summary>
        public List<structsaftItemAttributes> SaftItemAttributes
        {
            get { return m_saftItemAttributes; }
            set { m_saftItemAttributes = value; }
        }

        public string ZALRINEX_DataToCheck
        {
            get
            {
                return strZALRINEX_DataToCheck;
            }
            set
            {
                strZALRINEX_DataToCheck = value;
            }
        }
        public string ZALRINEX_DataToCheckMsgName
        {
            get
            {
                return strZALRINEX_DataToCheckMsgName;
            }
            set
            {
                strZALRINEX_DataToCheckMsgName = value;
            }
        }

        /// <summary>
        /// To change one part, read the struct into a local, change it and assign it back; the
        /// setter copies the whole struct in.
        /// </summary>
        public SQLQuery ZALRINEX_QueryChild
        {
            get
            {
                return lstZALRINEX_QueryChild;
            }
            set
            {
                lstZALRINEX_QueryChild = value;
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Strings, the bool and the SQLQuery struct are
        /// copied, but SafT_Child and SaftItemAttributes point to the same list objects as the
        /// original, so adding a child to one shows in both. Child items themselves are not cloned.
        /// </summary>
        public object Clone()
        {
             return this.MemberwiseClone();
        }
    }


    public class SafTType
    {
        private string sSafTTypeName;
        private string scsharp;
        private string sLength;
        private string sEmptyValue;

        public string SafTTypeName
        {
            get 
            {
                return sSafTTypeName;
            }
            set 
            {
                sSafTTypeName = value;
            }
        }

        public string csharp
        {
            get
            {
                return scsharp;
            }
            set
            {
                scsharp = value;
            }
        }
        public string Length
        {
            get
            {
                return sLength;
            }
            set
            {
                sLength = value;
            }
        }
        public string EmptyValue
        {
            get
            {
                return sEmptyValue;
            }
            set
            {
                sEmptyValue = value;
            }
        }

        /// <summary>
        /// Sets values through the properties: name and csharp become empty, Length becomes the
        /// text "0", and EmptyValue becomes null, which is distinct from an empty string.
        /// </summary>
        public SafTType()
        {
            SafTTypeName = "";
            csharp = "";
            Length = "0";
            EmptyValue = null;
        }
    }

    /// <summary>
    /// A class, not a struct despite the name, so lists of it share entries by reference unless
    /// copied as CopyItemAttributes does; both public fields start null.
    /// </summary>
    [Serializable]
    public class structsaftItemAttributes
    {
        public string attributeName;
        public string Attributevalue;
    }
}
