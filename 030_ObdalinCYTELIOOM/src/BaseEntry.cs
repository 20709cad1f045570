/*
 * Defines the abstract base record for a stored file or directory entry. Each persisted value sits
 * in a private field, and its setter hands the field, the new value and a matching key from the
 * nested Names class to the inherited SetProperty, so the key strings and property names must stay
 * in step. The Parent navigation property is resolved through Bind from Parent_Id and writes back
 * to Parent_Id through Set. MandatoryField names IType as the only field required for saving, and
 * GetSubCodes always returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Base type for storing a file/directory
    ///</summary>
    public abstract class BaseEntry : BaseOM, IHasId, IVersionOM, IAuditLog, IComponent
    {
        /// <summary>
        /// String keys for the columns and navigation properties; each getter returns exactly its
        /// own member name. The setters pass these keys on, and MandatoryField uses them too, so
        /// renaming a property without renaming its key here leaves the two out of step.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }

            public static string Version { get { return "Version"; } }

            public static string IType { get { return "IType"; } }

            public static string Parent_Id { get { return "Parent_Id"; } }

            public static string Name { get { return "Name"; } }

            public static string Extension { get { return "Extension"; } }

            public static string Size { get { return "Size"; } }

            public static string Storage { get { return "Storage"; } }

            public static string Visibility { get { return "Visibility"; } }

            public static string Thumbnail { get { return "Thumbnail"; } }

            public static string Comment { get { return "Comment"; } }

            public static string IsMain { get { return "IsMain"; } }

            public static string IsMetaData { get { return "IsMetaData"; } }

            public static string Created { get { return "Created"; } }

            public static string CreatedBy { get { return "CreatedBy"; } }

            public static string Modified { get { return "Modified"; } }

            public static string ModifiedBy { get { return "ModifiedBy"; } }

            public static string OrderNumber { get { return "OrderNumber"; } }

            public static string Deleted { get { return "Deleted"; } }

            public static string User_Id { get { return "User_Id"; } }

            /// <summary>
            /// Parent names the navigation property rather than a stored column. The Parent
            /// property below passes the same text as a literal, not through this key.
            /// </summary>
            public static string Parent { get { return "Parent"; } }
            public static string Share { get { return "Share"; } }

        }

        /// <summary>
        /// These backing fields are written only through SetProperty in the setters below.
        /// Assigning a field directly would skip whatever SetProperty does with the key and the
        /// value.
        /// </summary>
        private int _version;
        private string _iType;
        private Guid _parent_Id;
        private string _name;
        private string _extension;
        /// <summary>
        /// Nullable, so an entry with no recorded size holds null, which stays distinct from a size
        /// of 0.
        /// </summary>
        private long? _size;
        private FileEntryStorage _storage;
        private int _visibility;
        /// <summary>
        /// SetProperty receives only the array reference. Changing the bytes inside an existing
        /// array does not pass through the setter.
        /// </summary>
        private byte[] _thumbnail;
        private string _comment;
        private bool _isMain;
        private bool _isMetaData;
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private int? _orderNumber;
        private bool _deleted;
        private Guid _user_Id;
        private int _share;

        /// <summary> Version </summary>
        public virtual int Version
        {
            get { return _version; }
            // Every setter in this class follows this pattern: the backing field by ref, the key
            // from Names, and then the incoming value.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary> IType </summary>
        public virtual string IType
        {
            get { return _iType; }
            set { SetProperty(ref _iType, Names.IType, value); }
        }

        /// <summary>
        /// To which folder does it belong
        /// </summary>
        public virtual Guid Parent_Id
        {
            get { return _parent_Id; }
            // Parent_Id is also written by the Parent setter, through the lambda passed to Set.
            // Code that watches this value must therefore expect changes from either property.
            set { SetProperty(ref _parent_Id, Names.Parent_Id, value); }
        }

        /// <summary> Name </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        /// <summary>
        /// File extension
        /// </summary>
        public virtual string Extension
        {
            get { return _extension; }
            set { SetProperty(ref _extension, Names.Extension, value); }
        }

        /// <summary>
        /// The file size
        /// </summary>
        public virtual long? Size
        {
            get { return _size; }
            set { SetProperty(ref _size, Names.Size, value); }
        }

        /// <summary>
        /// Storage
        /// </summary>
        public virtual FileEntryStorage Storage
        {
            get { return _storage; }
            set { SetProperty(ref _storage, Names.Storage, value); }
        }

        /// <summary>
        /// Visibility
        /// </summary>
        public virtual int Visibility
        {
            get { return _visibility; }
            set { SetProperty(ref _visibility, Names.Visibility, value); }
        }

        /// <summary> Thumbnail </summary>
        public virtual byte[] Thumbnail
        {
            get { return _thumbnail; }
            set { SetProperty(ref _thumbnail, Names.Thumbnail, value); }
        }

        /// <summary> Comment </summary>
        public virtual string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, Names.Comment, value); }
        }

        /// <summary>
        /// IsMain
        /// </summary>
        public virtual bool IsMain
        {
            get { return _isMain; }
            set { SetProperty(ref _isMain, Names.IsMain, value); }
        }

        /// <summary>
        /// Indicates that the item is metadata
        /// </summary>
        public virtual bool IsMetaData
        {
            get { return _isMetaData; }
            set { SetProperty(ref _isMetaData, Names.IsMetaData, value); }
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

        /// <summary> For sorting </summary>
        public virtual int? OrderNumber
        {
            get { return _orderNumber; }
            set { SetProperty(ref _orderNumber, Names.OrderNumber, value); }
        }

        /// <summary> Was the entry deleted
        /// </summary>
        public virtual bool Deleted
        {
            get { return _deleted; }
            // The setter is internal, so only code in this assembly can mark an entry deleted or
            // clear the flag. Other callers can read Deleted but cannot assign it.
            internal set { SetProperty(ref _deleted, Names.Deleted, value); }
        }

        /// <summary> Id of the user who uploaded the file </summary>
        public virtual Guid User_Id
        {
            get { return _user_Id; }
            set { SetProperty(ref _user_Id, Names.User_Id, value); }
        }

        /// <summary>
        /// Fields to validate to determine if the entity can be saved
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so adding items to the returned list or
                // removing them does not change the rule. IType is the only required field here,
                // and its third argument is an empty string.
                return new List<MandatoryField>() {
                    new MandatoryField(Names.IType, typeof(string), "")};
            }
        }

        /// <summary> Share </summary>
        public virtual int Share
        {
            get { return _share; }
            set { SetProperty(ref _share, Names.Share, value); }
        }

        /// <summary>
        /// Cache for the parent directory. It is filled and replaced only through Bind and Set in
        /// the Parent property.
        /// </summary>
        private DirectoryEntry _parent;

        /// <summary>
        ///  Reference to the Parent
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "Parent_Id")]
        [MetaInfo(PropertyName = "Parent", ColumnId = "Parent_Id", PropertyType = "DirectoryEntry")]
        public DirectoryEntry Parent
        {
            // Bind receives the cache, the current Parent_Id, a true flag and the property name.
            // Set gets the same flag and name, so keep both calls matching if either one changes.
            get { return Bind(ref _parent, this.Parent_Id, true, "Parent"); }
            // Set receives the new directory and a lambda that writes the id it is given into
            // Parent_Id. Through that lambda, assigning Parent also changes the stored folder id.
            set { Set(ref _parent, value, v => this.Parent_Id = v, true, "Parent"); }
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary, so a caller must check for null before
            // reading entries.
            return null;
        }
    }
}
