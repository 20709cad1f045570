using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Xml;


namespace WindowsFormsApplication1
{
    /// <summary>
    /// Saft XML Item
    /// </summary>
    [Serializable()]
    class SafTItem : System.ICloneable
    {
        /// <summary>
        /// Every string field starts as null, not empty, until its property is set.
        /// </summary>
        string sSaft_TagName;
        bool sSafT_Mandatory;
        string sSafT_StructType;
        string sSafT_Value;
        string sSafT_Field;
        string sSaft_Format;
        string sZALRINEX_Table;
        string sZALRINEX_Where;
        string sZALRINEX_Field;
        /// <summary>
        /// Null until assigned; a leaf tag may keep it null, so walk it only after a null check.
        /// </summary>
        List<SafTItem> sSafT_Child;
        string sZALRINEX_Conditions;
        string sSafT_Length;
        string sZALRINEX_DefaultValue;
        string sZALRINEX_Loop;
        string sSafT_Comment;
        string SSafT_UniqueKey;
        string strZALRINEX_Index;
        string strZALRINEX_IndexFrom;
        string strZALRINEX_IndexTo;
        string strSaftActionToDo;
        /// <summary>
        /// Stays null until a list is assigned; readers must check for null before looking at
        /// attributes.
        /// </summary>
        List<SaftExport.structsaftItemAttributes> m_saftItemAttributes = null;

        string strZALRINEX_DataToCheck;
        string strZALRINEX_DataToCheckMsgName;

        /// <summary>
        /// Xml tag name
        /// </summary>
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

        /// <summary>
        /// Need flag Mandatory for Xml Tag
        /// </summary>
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

        /// <summary>
        /// Xml Tag Type
        /// <para>ComplexType For interior Xml tag</para>
        /// </summary>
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

        /// <summary>
        /// Xml Tag Value
        /// </summary>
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

        /// <summary>
        /// Use for Xml Attribute 
        /// </summary>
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


        /// <summary>
        /// Field Format
        /// </summary>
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

        /// <summary>
        /// Obdalin Table for Saft Tag 
        /// </summary>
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

        /// <summary>
        /// Obdalin Where for Saft Tag 
        /// </summary>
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

        /// <summary>
        /// Obdalin Field for Saft Tag 
        /// </summary>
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
        /// Child XML Tags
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

        /// <summary>
        /// Map Total Length
        /// </summary>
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

        /// <summary>
        /// Default Value
        /// if no Value when generate Xml 
        /// </summary>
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

        /// <summary>
        /// name of the loop to use
        /// </summary>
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

        /// <summary>
        ///  comment to display when error
        /// </summary>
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

        /// <summary>
        ///  unique key to set on Needed Tag
        /// </summary>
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

         /// <summary>
        ///  Index to retrieve value on in a table
        /// </summary>
        public string ZALRINEX_Index
        {
            // Index values are kept as strings, so any numeric range between ZALRINEX_IndexFrom and
            // ZALRINEX_IndexTo is not enforced by this class.
            get
            {
                return strZALRINEX_Index;
            }
            set
            {
                strZALRINEX_Index = value;
            }
        }

        /// <summary>
        ///  Index to retrieve value on in a table
        /// </summary>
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

        /// <summary>
        ///  Index to retrieve value on in a table
        /// </summary>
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


        /// <summary>
        /// Stored as given; no check is made on its content here.
        /// </summary>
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
        ///  Attributes of the Xml tag
        /// </summary>
        internal List<SaftExport.structsaftItemAttributes> SaftItemAttributes
        {
            get
            {
                return m_saftItemAttributes;
            }
            set
            {
                m_saftItemAttributes = value;
            }
        }

        /// <summary>
        /// Works together with ZALRINEX_DataToCheckMsgName; both are plain strings held as set.
        /// </summary>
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
        /// Shallow copy: the clone gets its own scalar fields, but SafT_Child and
        /// SaftItemAttributes still point at the same lists as the original, so adding to or
        /// removing from them through either object changes both. Copy these lists as well if the
        /// clone's children or attributes must change on their own.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    
    }

/// <summary>
/// Saft Lin Item Result
/// </summary>
    [Serializable()]
    class SafTItemResult
    {
        string sSaftXMLTagName;
        bool bMandatory;
        string sSaftValue;
        /// <summary>
        /// Null until a list is assigned or CopyItemAttributes runs.
        /// </summary>
        private List<SaftExport.structsaftItemAttributes> m_saftItemAttributes = null;

        /// <summary>
        /// Child results form a tree that mirrors the SafTItem children; null until set.
        /// </summary>
        List<SafTItemResult> sSaftChild;



        /// <summary>
        /// Xml tag name
        /// </summary>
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

        /// <summary>
        /// Need flag Mandatory for Xml Tag
        /// </summary>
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

        /// <summary>
        /// Tag Values
        /// </summary>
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

        /// <summary>
        ///Childs values
        /// </summary>
        internal List<SafTItemResult> SaftChild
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
        ///Attributes values
        /// </summary>
        internal List<SaftExport.structsaftItemAttributes> SaftItemAttributes
        {
            get
            {
                return m_saftItemAttributes;
            }
            set
            {
                m_saftItemAttributes = value;
            }
        }


        /// <summary>
        /// Replaces any existing attribute list with a fresh one. Each attribute is copied into a
        /// new instance because structsaftItemAttributes is a class: adding the source elements
        /// directly would let later edits on one side show through on the other. An empty source
        /// gives an empty, non-null list; a null source throws NullReferenceException on
        /// tocopy.Count, after the old list has already been replaced.
        /// </summary>
        public void CopyItemAttributes(List<SaftExport.structsaftItemAttributes> tocopy)
        {
            // Assigned before the loop, so the list the Add calls fill is the one left on this
            // item.
            this.SaftItemAttributes = new List<SaftExport.structsaftItemAttributes>();
            for (int i = 0; i < tocopy.Count; i++)
            {
                SaftExport.structsaftItemAttributes newAttrib = new SaftExport.structsaftItemAttributes();
                newAttrib.attributeName = tocopy[i].attributeName;
                newAttrib.Attributevalue = tocopy[i].Attributevalue;
                this.SaftItemAttributes.Add(newAttrib);
            }
            
        }

        /// <summary>
        /// This nested struct is a separate type from SaftExport.structsaftItemAttributes; the
        /// SaftItemAttributes lists and CopyItemAttributes take only the SaftExport class, so
        /// values of this struct cannot be added to them.
        /// </summary>
        public struct structsaftItemAttributes
        {
            public string attributeName;
            public string Attributevalue;
        }
    }
}
