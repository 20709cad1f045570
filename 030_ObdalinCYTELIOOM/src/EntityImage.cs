/*
 * Defines a row that attaches a stored file (FileEntry_Id) to some entity (Entity_Id), with a Type
 * string and an int Order. Setters use SetProperty with Names keys. Only the file has a cached
 * navigation property, read with Bind and written with Set. Entity_Id stays a bare Guid, and its
 * target type is not given here. Type, Entity_Id and FileEntry_Id are mandatory, and CloneObject
 * copies stored columns only.
 */
namespace Obdalin.CYTELIO.OM
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Obdalin;
    
    public class EntityImage : BaseOM, IHasId, IVersionOM, IAuditLog
    {   
        #region Override default property values for new object
        
        #endregion
        #region BASE Properties

        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        private System.Nullable<System.DateTime> _modified;
        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private System.Guid _modifiedBy;
        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        private System.Nullable<System.DateTime> _created;
        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private System.Guid _createdBy;
        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        #endregion

        #region entity properties

        private string _type;
        public virtual string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, Names.Type, value); }
        }

        /// <summary>
        /// Plain int with no range check. This class does not keep the values unique or contiguous
        /// across rows that share one Entity_Id.
        /// </summary>
        private int _order;
        public virtual int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, Names.Order, value); }
        }

        /// <summary>
        /// Untyped link: no navigation property or sub-code lookup uses it, so nothing here
        /// restricts which table's Id it holds.
        /// </summary>
        private System.Guid _entity_Id;
        public virtual System.Guid Entity_Id
        {
            get { return _entity_Id; }
            set { SetProperty(ref _entity_Id, Names.Entity_Id, value); }
        }

        private System.Guid _fileEntry_Id;
        public virtual System.Guid FileEntry_Id
        {
            get { return _fileEntry_Id; }
            set { SetProperty(ref _fileEntry_Id, Names.FileEntry_Id, value); }
        }

        #endregion

        /// <summary>
        /// Rebuilt on each read. Type is a plain column, so its third argument is empty, while the
        /// two ids pass Entity and FileEntry.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() {new MandatoryField("Type", typeof(string), "") , new MandatoryField("Entity_Id", typeof(System.Guid), "Entity") , new MandatoryField("FileEntry_Id", typeof(System.Guid), "FileEntry") }; } }
		
         #region "unmapped properties"
        /// <summary>
        /// Cached file object. Bind gets it by ref with FileEntry_Id, and Set's lambda assigns the
        /// id of a newly set file to FileEntry_Id.
        /// </summary>
        private FileEntry _fileEntry;
        [DbIgnore]
        [MetaInfo(PropertyName = "FileEntry", ColumnId = "FileEntry_Id", PropertyType = "FileEntry")]
        public FileEntry FileEntry
        {
            get { return Bind(ref _fileEntry, FileEntry_Id, false, Names.FileEntry);}
            set { Set(ref _fileEntry, value, p => FileEntry_Id = p, false, Names.FileEntry);}
        }
        #endregion
        #region Clone And Static Names

        /// <summary>
        /// Copies Id, the audit fields and the four stored columns. The cached _fileEntry is left
        /// unset in the clone.
        /// </summary>
        public EntityImage CloneObject()
            {
            return new EntityImage()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Type = Type,
                Order = Order,
                Entity_Id = Entity_Id,
                FileEntry_Id = FileEntry_Id
            };
        }


        /// <summary>
        /// Returns null, not an empty dictionary, so a caller that iterates the result needs a null
        /// check.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            
            return null;
        }
        

        #endregion
        

        

        /// <summary>
        /// Literal keys that match the property names. There is no entry for an Entity navigation
        /// property.
        /// </summary>
        public class Names
        {
            public static string Id {get{ return "Id"; } }
            public static string Version {get{ return "Version";} }
            public static string Modified {get{ return "Modified"; } }
            public static string ModifiedBy {get{ return "ModifiedBy";} }
            public static string Created {get{ return "Created"; } }
            public static string CreatedBy {get{ return "CreatedBy"; } }
            public static string Type {get{ return "Type"; } }
            public static string Order {get{ return "Order"; } }
            public static string Entity_Id {get{ return "Entity_Id"; } }
            public static string FileEntry_Id {get{ return "FileEntry_Id"; } }
            public static string FileEntry {get{ return "FileEntry";} }
        }
    }
}
