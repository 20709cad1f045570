/*
 * Plain data holders for the data layer, with no logic beyond defaults: a supplier copy with extra
 * GL codes, custom-field descriptions, a serializable set of customized fields, supported-control
 * names, account ids, string-typed preferences and logistics flags. The only behaviour is in
 * CustomizedField, whose Add keeps three lists in step, and in CustomObject, which creates that
 * set so it is not null after construction.
 */
using System;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.DAL.Models
{
    /// <summary>
    /// Adds two GL code strings on top of everything inherited from Supplier.
    /// </summary>
    public class CopySupplier : Obdalin.CYTELIO.OM.Supplier
    {
        public string GLCode { get; set; }
        public string GLCode2 { get; set; }
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    class CustomField
    {
        internal string EntityType { get; set; }
        internal string ControlType { get; set; }
        internal string ControlNameSpace { get; set; }
        internal string ControlLabel { get; set; }
        internal string ControlLabelLocalized { get; set; }
        internal string DatabaseFieldName { get; set; }
        internal System.Collections.Generic.IList<CustomEntities> Entities { get; set; }
        internal bool? IsCompatible { get; set; }
        /// <summary>
        /// Expression-bodied with no setter, so every instance reports the same value and nothing
        /// can change it.
        /// </summary>
        internal string ControlMode => "UNDER";
        internal string Area { get; set; }
		internal string ReferZALRINEXColumn { get; set; }
		internal string ReferWOWColumn { get; set; }
	}
}

namespace Obdalin.CYTELIO.DAL.Models
{
    class CustomEntities
    {
        internal string Value { get; set; }
        internal string EntityCode { get; set; }
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    class CustomizedField
    {
        /// <summary>
        /// Newtonsoft skips non-public members by default; these JsonProperty attributes make the
        /// internal lists serialize.
        /// </summary>
        [JsonProperty]
        internal List<string> Areas { get; set; }
        [JsonProperty]
        internal List<string> Fields { get; set; }
        [JsonProperty]
        internal List<string> Keys { get; set; }

        internal CustomizedField()
        {
            Areas = new List<string>();
            Fields = new List<string>();
            Keys = new List<string>();
        }

        /// <summary>
        /// Appends to all three lists at once, so index i in Keys, Fields and Areas describes one
        /// entry; the parameters come in key, fields, areas order while the lists run Areas,
        /// Fields, Keys. Duplicate keys are not checked.
        /// </summary>
        internal void Add(string key, string fields, string areas)
        {
            Areas.Add(areas);
            Fields.Add(fields);
            Keys.Add(key);
        }
    }

    class CustomObject
    {
        [JsonProperty]
        internal CustomizedField CustomizedField { get; set; }
        /// <summary>
        /// Creates an empty CustomizedField so Add can be called straight away.
        /// </summary>
        internal CustomObject()
        {
            this.CustomizedField = new CustomizedField();
        }
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    public class SupportedControl
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string NameSpace { get; set; }
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    using System.Collections.Generic;

    class InternetBalance
    {
        internal System.Guid Id { get; set; }
        internal System.Guid GLAccount_Id { get; set; }
        internal System.Guid GLAccount2_Id { get; set; }
        internal System.Guid GLAccount3_Id { get; set; }
        internal System.Guid GLAccount4_Id { get; set; }
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    public class Preference
    {
        public string Id { get; set; }

        /// <summary>
        /// Every value column, numeric and date ones included, is a string, and all but Id and Key
        /// default to null.
        /// </summary>
        public string Folder_Id { get; set; } = null;
        public string User_Id { get; set; } = null;

        public string Key { get; set; }

        public string Type { get; set; } = null;
        public string ValueInt { get; set; } = null;
        public string ValueDateTime { get; set; } = null;
        public string ValueDecimal { get; set; } = null;
        public string ValueString { get; set; } = null;
        public string ValueBinary { get; set; } = null;
        public string ValueGuid { get; set; } = null;

        public string Index { get; set; } = null;
    }
}

namespace Obdalin.CYTELIO.DAL.Models
{
    public class LogisticSettings
    {
        /// <summary>
        /// All flags are false until set.
        /// </summary>
        public bool IsInvoicing { get; set; }
        public bool IsOrderManagement { get; set; }
        public bool IsStock { get; set; }
        public bool IsSubscription { get; set; }
        public bool IsBatchSerial { get; set; }
        public bool IsCompoundItem { get; set; }
    }
}
