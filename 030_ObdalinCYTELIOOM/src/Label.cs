using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a Label
    /// Add a Tag to a record
    /// </summary>
    public class Label : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasLock
    {
        #region Attributs
        //int
        private int _version;
        //System.Nullable`1
        private Nullable<System.DateTime> _modified;
        //System.Guid
        private System.Guid _modifiedBy;
        //System.Nullable`1
        private Nullable<System.DateTime> _created;
        //System.Guid
        private System.Guid _createdBy;
        //string
        private string _code;
        //bool
        private bool _active;
        //bool
        private bool _isLocked;
        //System.Collections.Generic.IList`1[Obdalin.CYTELIO.OM.FileEntry]
        private IList<FileEntry> _fileEntries;
        #endregion
        #region Properties
        /// <summary>
        /// int 
        ///Based on version of the dataset/database. 
        ///All newly created records have version 0. 
        ///Needed when the service is installed automatically, 
        ///so the update of the client_dataset can be done in a simple automated manner.
        /// </summary>
        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                // Every property setter goes through SetProperty with the property's own name, so
                // change tracking sees the edit; the name string must match the property and the
                // Names entry.
                SetProperty(ref _version, "Version", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual Nullable<System.DateTime> Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty(ref _modified, "Modified", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty(ref _modifiedBy, "ModifiedBy", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual Nullable<System.DateTime> Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty(ref _created, "Created", value);
            }
        }
        /// <summary>
        /// AuditLog
        /// </summary>
        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty(ref _createdBy, "CreatedBy", value);
            }
        }
        /// <summary>
        /// string 
        ///Code. Construct Code by Serializers, can only be done if the currentset of MO already has a record, in other words it must be a select all, a SELECT WHERE or a lookup
        /// </summary>
        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty(ref _code, "Code", value);
            }
        }
        /// <summary>
        /// bool 
        ///Tag only as active or inactive.
        /// </summary>
        public virtual bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                SetProperty(ref _active, "Active", value);
            }
        }
        /// <summary>
        /// bool
        ///Either the record is still in a modification mode, either a user ended up without actually saving the record 
        ///When a record is locked, we have to store the person that locked the record, 
        ///so if this user wants to access these records, the service layer should know who used it to release the lock.
        /// </summary>
        public virtual bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                SetProperty(ref _isLocked, "IsLocked", value);
            }
        }
        /// <summary>
        /// mandatory fields property to check on before or after insert, update
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each read, so callers may change the returned list
                // without affecting later checks. Only Code is required for a Label.
                return new List<MandatoryField>() { new MandatoryField("Code", typeof(string), "") };
            }
        }
        /// <summary>
        /// IList`1 of class Obdalin.CYTELIO.OM.FileEntry class.
        ///Navigation property
        /// </summary>
        [DbIgnore()]
        [MetaInfo(IsList = true, PropertyType = "FileEntry", MiddleType = "Obdalin.CYTELIO.OM.FileEntry_Label", LinkColumn = "FileEntry_Id", MainColumn = "Label_Id", MainId = "Id")]
        public virtual IList<FileEntry> FileEntries
        {
            get
            {
                // The tag's files are loaded lazily through the FileEntry_Label link table,
                // matching this Label's Id in Label_Id and returning the rows named by
                // FileEntry_Id.
                return BindList(ref _fileEntries, typeof(FileEntry_Label), Obdalin.CYTELIO.OM.FileEntry_Label.Names.FileEntry_Id, Obdalin.CYTELIO.OM.FileEntry_Label.Names.Label_Id, Id, false, null, null, "FileEntries");
            }
            set
            {
                // Assigning the list hands it to SetList so the link rows can be tracked; the
                // false flag matches the one passed to BindList above.
                SetList(ref _fileEntries, value, false, "FileEntries");
            }
        }
        #endregion
        /// <summary>
        /// Column and property names as constants, used in place of literal strings when building
        /// queries and sub-code lookups; each value must stay equal to its property name.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }
            public static string Version
            {
                get { return "Version"; }
            }
            public static string Modified
            {
                get { return "Modified"; }
            }
            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }
            public static string Created
            {
                get { return "Created"; }
            }
            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }
            public static string Code
            {
                get { return "Code"; }
            }
            public static string Active
            {
                get { return "Active"; }
            }
            public static string IsLocked
            {
                get { return "IsLocked"; }
            }
            public static string FileEntries
            {
                get { return "FileEntries"; }
            }
        }
        /// <summary>
        /// Copies the scalar fields only, including Id, so the copy refers to the same record. The
        /// FileEntries list is not copied and loads again on first read of the copy.
        /// </summary>
        public Label CloneObject()
        {
            return new Label
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Code = this.Code,
                Active = this.Active,
                IsLocked = this.IsLocked
            };
        }
        /// <summary>
        /// A Label has no linked lookups whose codes need resolving, so there are no sub-codes.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
    }
}
