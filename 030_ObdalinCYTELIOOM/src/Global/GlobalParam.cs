/*
 * Models one global parameter: a Key, an optional Name and OrderNumber, and a value held in typed
 * columns (string, decimal, 64-bit integer, date-time, long string), linked to a GlobalParamGroup
 * by GlobalParamGroup_Id. Every scalar setter goes through the base SetProperty with the matching
 * key from Names, so those strings must stay equal to the property names. The group object comes
 * from Bind using that id, and assigning one runs a callback that writes the id. CloneObject keeps
 * only the id, and GetSubCodes follows the same id to the group's Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// A Global Parameter is a field that is global to the software and can be
    /// search and sorted on it's desired field type (ie. ValueString)
    /// </summary>
    public class GlobalParam : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {

        #region Names
        /// <summary>
        /// String keys, one per property or bound member, each equal to the member's name. Setters,
        /// the mandatory list and the sub-code description refer to properties through these rather
        /// than literals, so renaming a property means changing its entry here too.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string GlobalParamGroup_Id => "GlobalParamGroup_Id";
            public static string Key => "Key";
            public static string Name => "Name";
            public static string OrderNumber => "OrderNumber";
            public static string ValueString => "ValueString";
            public static string ValueDecimal => "ValueDecimal";
            public static string ValueInt64 => "ValueInt64";
            public static string ValueDateTime => "ValueDateTime";
            public static string ValueLongString => "ValueLongString";
            public static string GlobalParamGroup => "GlobalParamGroup";
        }
        #endregion

        #region Members
        /// <summary>
        /// Backing fields for the properties below. The Value* fields are independent typed slots,
        /// and nothing in this class requires exactly one of them, or any of them, to be set.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _globalParamGroup_Id;
        private string _key;
        private string _name;
        private Int32? _orderNumber;
        private string _valueString;
        private decimal? _valueDecimal;
        private Int64? _valueInt64;
        private DateTime? _valueDateTime;
        private string _valueLongString;
        #endregion

        #region Props
        /// <summary>
        /// Version of the object
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            // Each setter passes its backing field by reference to the base SetProperty, together
            // with the Names key, instead of assigning it directly. Every scalar property in this
            // class follows this pattern.
            set { SetProperty(ref _version, Names.Version, value); }
        }
        /// <summary>
        /// Modification date of this object
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        /// <summary>
        /// User Id that made the change
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        /// <summary>
        /// Date of creation of this object
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        /// <summary>
        /// User Id that made the creation
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// GlobalParamGroup's object Id
        /// </summary>
        public virtual Guid GlobalParamGroup_Id
        {
            get { return _globalParamGroup_Id; }
            set { SetProperty(ref _globalParamGroup_Id, Names.GlobalParamGroup_Id, value); }
        }
        /// <summary>
        /// Key is the only field listed as mandatory for this type (see MandatoryField below).
        /// </summary>
        public virtual string Key
        {
            get { return _key; }
            set { SetProperty(ref _key, Names.Key, value); }
        }
        /// <summary>
        /// Indicates the name of this item, can be used as user friendly description (input from the user)
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }
        /// <summary>
        /// Indicates the order in the group, ordering idx to display items
        /// </summary>
        public virtual Int32? OrderNumber
        {
            // OrderNumber is nullable, so a parameter may have no position.
            // GlobalParamGroup.Params passes this column name to BindList when it loads a group's
            // parameters.
            get { return _orderNumber; }
            set { SetProperty(ref _orderNumber, Names.OrderNumber, value); }
        }
        public virtual string ValueString
        {
            get { return _valueString; }
            set { SetProperty(ref _valueString, Names.ValueString, value); }
        }
        public virtual decimal? ValueDecimal
        {
            get { return _valueDecimal; }
            set { SetProperty(ref _valueDecimal, Names.ValueDecimal, value); }
        }
        public virtual Int64? ValueInt64
        {
            get { return _valueInt64; }
            set { SetProperty(ref _valueInt64, Names.ValueInt64, value); }
        }
        public virtual DateTime? ValueDateTime
        {
            get { return _valueDateTime; }
            set { SetProperty(ref _valueDateTime, Names.ValueDateTime, value); }
        }
        public virtual string ValueLongString
        {
            get { return _valueLongString; }
            set { SetProperty(ref _valueLongString, Names.ValueLongString, value); }
        }
        #endregion
        #region Mandatory

        /// <summary>
        /// The list of Mandatory info of the object
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            // A fresh list is built on every read and names only Key as a required string.
            // Changing the returned list does not affect what the next read returns.
            get { return new List<MandatoryField>() { new MandatoryField(Names.Key, typeof(string), "") }; }
        }
        #endregion
        #region PropertyBinds
        /// <summary>
        /// Cached group object behind GlobalParamGroup. It sits outside the Members region, and
        /// CloneObject does not copy it.
        /// </summary>
        private GlobalParamGroup _globalParamGroup;

        [DbIgnore()]
        [MetaInfo(PropertyName = "GlobalParamGroup", ColumnId = "GlobalParamGroup_Id", PropertyType = nameof(GlobalParamGroup))]
        public GlobalParamGroup GlobalParamGroup
        {
            // The getter passes the cache and GlobalParamGroup_Id to Bind. The setter gives Set a
            // callback that stores a Guid through the GlobalParamGroup_Id setter, so assigning an
            // object also updates the id.
            get { return Bind(ref _globalParamGroup, GlobalParamGroup_Id); }
            set { Set(ref _globalParamGroup, value, p => GlobalParamGroup_Id = p); }
        }
        #endregion
        #region Clone

        /// <summary>
        /// Copies Id and every scalar property through their setters. The cached _globalParamGroup
        /// is not copied, so the clone reaches its group only through the copied
        /// GlobalParamGroup_Id.
        /// </summary>
        public GlobalParam CloneObject()
        {
            return new GlobalParam()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                GlobalParamGroup_Id = GlobalParamGroup_Id,
                Key = Key,
                Name = Name,
                OrderNumber = OrderNumber,
                ValueString = ValueString,
                ValueDecimal = ValueDecimal,
                ValueInt64 = ValueInt64,
                ValueDateTime = ValueDateTime,
                ValueLongString = ValueLongString
            };
        }
        #endregion
        #region SubCode

        /// <summary>
        /// Describes one lookup: take this object's GlobalParamGroup_Id, match it against Id on
        /// GlobalParamGroup, and return that group's Code under the name GlobalParamGroup.
        /// GetSubCode&lt;GlobalParam&gt; receives this object's Id and the one-entry list and
        /// produces the dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> iProperty = new List<SubPropertyInfo>();
            SubPropertyInfo iFound = new SubPropertyInfo();
            iFound.FieldReturn = GlobalParamGroup.Names.Code;
            iFound.ObjectPropertyType = typeof(GlobalParamGroup);
            iFound.PropertyReferenceFrom = GlobalParam.Names.GlobalParamGroup_Id;
            iFound.PropertyReferenceTo = nameof(Id);
            iFound.PropertyName = "GlobalParamGroup";
            iProperty.Add(iFound);
            return GetSubCode<GlobalParam>(Id, iProperty);
        }
        #endregion

    }
}
