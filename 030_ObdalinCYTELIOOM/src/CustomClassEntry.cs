/*
 * Describes a declared class through ClassName, SqlTableName and a CustomClassType, along with
 * version and audit stamps. Each setter passes its value, with a key from Names, to SetProperty.
 * CustomPropertyEntries loads the child CustomPropertyEntry rows whose CustomClassEntry_Id equals
 * this entry's Id. MandatoryField requires ClassName and SqlTableName, and CloneObject copies the
 * scalar values, Id included.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Reference to the loaded assemblies and declared classes
    /// </summary>
    public class CustomClassEntry : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// Keys for SetProperty and MandatoryField. CustomPropertyEntries names the child list, not
        /// a column.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }

            public static string Version { get { return "Version"; } }

            public static string Created { get { return "Created"; } }

            public static string CreatedBy { get { return "CreatedBy"; } }

            public static string Modified { get { return "Modified"; } }

            public static string ModifiedBy { get { return "ModifiedBy"; } }

            public static string ClassName { get { return "ClassName"; } }

            public static string SqlTableName { get { return "SqlTableName"; } }

            public static string Type { get { return "Type"; } }

            public static string CustomPropertyEntries { get { return "CustomPropertyEntries"; } }
        }

        /// <summary>
        /// Backing fields, written only through SetProperty.
        /// </summary>
        private int _version;
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private string _className;
        private string _sqlTableName;
        private CustomClassType _type;

        /// <summary> Version </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary> Creation date </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary> Owner of the item </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary> Date modified </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary> Item modified by user </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary> The class name </summary>
        public virtual string ClassName
        {
            get { return _className; }
            set { SetProperty(ref _className, Names.ClassName, value); }
        }

        /// <summary> The SQL table name </summary>
        public virtual string SqlTableName
        {
            get { return _sqlTableName; }
            set { SetProperty(ref _sqlTableName, Names.SqlTableName, value); }
        }

        /// <summary> Type </summary>
        public virtual CustomClassType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, Names.Type, value); }
        }

        /// <summary>
        /// Fields to validate to determine if the entity can be saved
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A fresh list on each read, requiring ClassName and SqlTableName; Type is not
                // listed.
                return new List<MandatoryField>() {
                    new MandatoryField(Names.ClassName, typeof(string), ""),
                    new MandatoryField(Names.SqlTableName, typeof(string), "")};
            }
        }

        /// <summary>
        /// Cache for the child property entries, managed only through BindList and SetList below.
        /// </summary>
        private IList<CustomPropertyEntry> _customPropertyEntries;

        /// <summary>
        ///  Reference to the CustomPropertyEntry
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "CustomPropertyEntries", IsList = true,
            PropertyType = "CustomPropertyEntry", ReferenceColumn = "CustomClassEntry_Id", ColumnId = "Id")]
        public virtual IList<CustomPropertyEntry> CustomPropertyEntries
        {
            // BindList gets the child key name CustomPropertyEntry.Names.CustomClassEntry_Id and
            // this.Id, which matches the attribute's ReferenceColumn and ColumnId. The child rows
            // are therefore the ones pointing back to this Id. It also gets a false flag, a null
            // argument and the property name.
            get { return BindList(ref _customPropertyEntries, CustomPropertyEntry.Names.CustomClassEntry_Id, this.Id, false, null, "CustomPropertyEntries"); }
            // SetList receives the same false flag and name as the getter; keep the two in step.
            set { SetList(ref _customPropertyEntries, value, false, "CustomPropertyEntries"); }
        }

        /// <summary>
        /// Copy Constructor
        ///
        /// Copy the instance including this.Id
        ///
        /// </summary>
        /// <returns>A copy of object if copy constructor has been implemented, else returns null</returns>
        /// <developer>auto-generated</developer>
        public CustomClassEntry CloneObject()
        {
            // Copies only the scalar values and Id through the public setters. The
            // CustomPropertyEntries list and its cache are not copied.
            return new CustomClassEntry
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                ClassName = this.ClassName,
                SqlTableName = this.SqlTableName,
                Type = this.Type
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Always null; callers must check before use.
            return null;
        }
    }
}
