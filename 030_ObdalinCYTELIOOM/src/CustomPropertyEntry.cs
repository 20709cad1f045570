/*
 * Stores one custom property definition as a persisted entity: the column name and index it maps
 * to, a property name, a CustomPropertyType, an optional referenced type name and the Guid of the
 * owning CustomClassEntry, plus version and audit fields. Every setter writes its backing field
 * through the base SetProperty, using the matching key string from the nested Names class.
 * MandatoryField reports which five members must be filled, CloneObject copies the stored state
 * into a fresh instance, and GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Id is inherited rather than declared here: CloneObject and Names read it, but only Version
    /// and the four audit fields are added by this class.
    /// </summary>
    public class CustomPropertyEntry : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        public CustomPropertyEntry()
        {
        }

        /// <summary>
        /// Version is only stored here; nothing in this class increments or compares it.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        /// <summary>
        /// Created and Modified are nullable, so a new entry has no timestamps until one is
        /// assigned, while CreatedBy and ModifiedBy start as Guid.Empty.
        /// </summary>
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        private string _columnName;
        public virtual string ColumnName
        {
            get { return _columnName; }
            set
            {
                SetProperty(ref _columnName, Names.ColumnName, value);
            }
        }

        /// <summary>
        /// An int, so an entry that was never given an index holds 0, which is also a valid-looking
        /// index.
        /// </summary>
        private int _columnIndex;
        public virtual int ColumnIndex
        {
            get { return _columnIndex; }
            set
            {
                SetProperty(ref _columnIndex, Names.ColumnIndex, value);
            }
        }

        private string _propertyName;
        public virtual string PropertyName
        {
            get { return _propertyName; }
            set
            {
                SetProperty(ref _propertyName, Names.PropertyName, value);
            }
        }

        private CustomPropertyType _type;
        public virtual CustomPropertyType Type
        {
            get { return _type; }
            set
            {
                SetProperty(ref _type, Names.Type, value);
            }
        }

        /// <summary>
        /// The only descriptive field left out of MandatoryField, so it may stay null.
        /// </summary>
        private string _referencedTypeName;
        public virtual string ReferencedTypeName
        {
            get { return _referencedTypeName; }
            set
            {
                SetProperty(ref _referencedTypeName, Names.ReferencedTypeName, value);
            }
        }

        /// <summary>
        /// Key of the owning CustomClassEntry; MandatoryField pairs it with the related entity name
        /// "CustomClassEntry".
        /// </summary>
        private Guid _customClassEntry_Id;
        public virtual Guid CustomClassEntry_Id
        {
            get { return _customClassEntry_Id; }
            set
            {
                SetProperty(ref _customClassEntry_Id, Names.CustomClassEntry_Id, value);
            }
        }

        /// <summary>
        /// Each key comes from nameof, so renaming a property renames its key with it; the same
        /// strings feed SetProperty and MandatoryField, and Id resolves to the inherited member.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return nameof(CustomPropertyEntry.Id); }
            }
            public static string Version
            {
                get { return nameof(CustomPropertyEntry.Version); }
            }
            public static string Created
            {
                get { return nameof(CustomPropertyEntry.Created); }
            }
            public static string CreatedBy
            {
                get { return nameof(CustomPropertyEntry.CreatedBy); }
            }
            public static string Modified
            {
                get { return nameof(CustomPropertyEntry.Modified); }
            }
            public static string ModifiedBy
            {
                get { return nameof(CustomPropertyEntry.ModifiedBy); }
            }
            public static string ColumnName
            {
                get { return nameof(CustomPropertyEntry.ColumnName); }
            }
            public static string ColumnIndex
            {
                get { return nameof(CustomPropertyEntry.ColumnIndex); }
            }
            public static string PropertyName
            {
                get { return nameof(CustomPropertyEntry.PropertyName); }
            }
            public static string Type
            {
                get { return nameof(CustomPropertyEntry.Type); }
            }
            public static string ReferencedTypeName
            {
                get { return nameof(CustomPropertyEntry.ReferencedTypeName); }
            }
            public static string CustomClassEntry_Id
            {
                get { return nameof(CustomPropertyEntry.CustomClassEntry_Id); }
            }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // Builds a new list on every read, so a caller that changes the returned list does not
            // affect later reads. Each item gives the property key, its CLR type and a third
            // string that is empty for plain fields and names the related entity for the foreign
            // key.
            get
            {
                var _list = new List<MandatoryField>();
                _list.Add(new MandatoryField(Names.ColumnName, typeof(String), String.Empty));
                _list.Add(new MandatoryField(Names.ColumnIndex, typeof(int), String.Empty));
                _list.Add(new MandatoryField(Names.PropertyName, typeof(String), String.Empty));
                _list.Add(new MandatoryField(Names.Type, typeof(CustomPropertyType), String.Empty));
                _list.Add(new MandatoryField(Names.CustomClassEntry_Id, typeof(Guid), "CustomClassEntry"));
                return _list;
            }
        }

        /// <summary>
        /// Assigns through the public setters, so every copied value passes through SetProperty on
        /// the new object; the clone keeps the same Id, and strings are shared, which is harmless
        /// since they are immutable.
        /// </summary>
        public CustomPropertyEntry CloneObject()
        {
            return new CustomPropertyEntry
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                ColumnName = this.ColumnName,
                ColumnIndex = this.ColumnIndex,
                PropertyName = this.PropertyName,
                Type = this.Type,
                ReferencedTypeName = this.ReferencedTypeName,
                CustomClassEntry_Id = this.CustomClassEntry_Id
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so any caller of this override has to
        /// handle null.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
   }
}
