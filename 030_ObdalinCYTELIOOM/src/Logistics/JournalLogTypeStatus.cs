/*
 * Defines a persisted status row that belongs to a journal log type. Each row has a code, a name,
 * an order, audit and version columns, a set of boolean flags, and links to a folder and to its
 * JournalLogType parent. Every scalar setter passes its field to SetProperty with a key from the
 * nested Names class. The two navigation properties pair a cached object field with a Guid id
 * column. CloneObject copies the scalar values into a fresh instance, and GetSubCodes describes
 * each parent reference so the base GetSubCode can work from this row's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Logistics
{
    #region Data objects
    #region JournalLogTypeStatus
    public partial class JournalLogTypeStatus : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Members
        /// <summary>
        /// Backing fields for the properties below. In this class each one is written only by
        /// passing it by reference to SetProperty, Bind or Set, and is never assigned directly.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Stored folder id. Folder_Id's getter returns it only while _folder is null; once a
        /// Folder object is cached, the getter reports that object's Id instead.
        /// </summary>
        private System.Guid _folder_Id;
        /// <summary>
        /// Stored parent id. JournalLogType_Id reads it back unchanged, and the JournalLogType
        /// getter uses it as the key to bind from.
        /// </summary>
        private System.Guid _journalLogType_Id;
        private string _code;
        private string _name;
        /// <summary>
        /// A plain int, so a status whose order was never set reads 0.
        /// </summary>
        private int _order;
        private bool _isInitial;
        private bool _isOutput;
        private bool _isSigned;
        private bool _isNextPartial;
        private bool _isNextTotal;
        private bool _isSentByEmail;
        private bool _isSentByEDI;
        private bool _isGenerated;
        private bool _isIgnoredEDI;
        /// <summary>
        /// Cached navigation objects, null until a getter or setter fills them. CloneObject does
        /// not copy them.
        /// </summary>
        private Folder _folder;
        private JournalLogType _journalLogType;
        #endregion

        #region properties
        /// <summary>
        /// Concurrence ID
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            // Each setter hands SetProperty the field by reference together with its key from
            // Names, so the key string is written in one place only.
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Change date
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary>
        /// Modified by...
        /// </summary>
        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary>
        /// Creation date
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary>
        /// Created by...
        /// </summary>
        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// Folder...
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            // The Id of a loaded Folder object takes precedence over the stored column value.
            get { return _folder != null ? _folder.Id : _folder_Id; }
            // The setter is internal, and so is Folder's setter. Code outside this assembly can
            // therefore change neither the folder id nor the folder.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Journal
        /// </summary>
        public virtual System.Guid JournalLogType_Id
        {
            // Returns the stored column as it is. Unlike Folder_Id, a cached JournalLogType object
            // does not override this value.
            get { return _journalLogType_Id; }
            set { SetProperty(ref _journalLogType_Id, Names.JournalLogType_Id, value); }
        }

        /// <summary>
        /// Journal status code
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        /// <summary>
        /// Journal type label
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        /// <summary>
        /// Status order
        /// </summary>
        public virtual int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, Names.Order, value); }
        }

        /// <summary>
        /// Initial
        /// </summary>
        public virtual bool IsInitial
        {
            get { return _isInitial; }
            set { SetProperty(ref _isInitial, Names.IsInitial, value); }
        }

        /// <summary>
        /// Output
        /// </summary>
        public virtual bool IsOutput
        {
            get { return _isOutput; }
            set { SetProperty(ref _isOutput, Names.IsOutput, value); }
        }

        /// <summary>
        /// Paper signed
        /// </summary>
        public virtual bool IsSigned
        {
            get { return _isSigned; }
            set { SetProperty(ref _isSigned, Names.IsSigned, value); }
        }

        /// <summary>
        /// Next document creationg possible - Partial
        /// </summary>
        public virtual bool IsNextPartial
        {
            get { return _isNextPartial; }
            set { SetProperty(ref _isNextPartial, Names.IsNextPartial, value); }
        }

        /// <summary>
        /// Next document creationg possible - Total
        /// </summary>
        public virtual bool IsNextTotal
        {
            get { return _isNextTotal; }
            set { SetProperty(ref _isNextTotal, Names.IsNextTotal, value); }
        }

        /// <summary>
        /// Sent by email
        /// </summary>
        public virtual bool IsSentByEmail
        {
            get { return _isSentByEmail; }
            set { SetProperty(ref _isSentByEmail, Names.IsSentByEmail, value); }
        }

        /// <summary>
        /// Sent by EDI
        /// </summary>
        public virtual bool IsSentByEDI
        {
            get { return _isSentByEDI; }
            set { SetProperty(ref _isSentByEDI, Names.IsSentByEDI, value); }
        }

        /// <summary>
        /// Generated
        /// </summary>
        public virtual bool IsGenerated
        {
            get { return _isGenerated; }
            set { SetProperty(ref _isGenerated, Names.IsGenerated, value); }
        }

        /// <summary>
        /// Do not count it in EDI doc
        /// </summary>
        public virtual bool IsIgnoredEDI
        {
            get { return _isIgnoredEDI; }
            set { SetProperty(ref _isIgnoredEDI, Names.IsIgnoredEDI, value); }
        }

        /// <SUMMARY>
        /// Return the mandatory fields list
        /// </SUMMARY>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so a caller that edits the returned list does
                // not change what the next read returns. Both required entries are strings with an
                // empty third argument.
                return new List<MandatoryField> {
                    new MandatoryField(Names.Code, typeof(string), ""),
                    new MandatoryField(Names.Name, typeof(string), "")
                };
            }
        }
        #endregion

        /// <summary>
        /// Folder name...
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
            // Set receives a callback that assigns its argument to Folder_Id, and false, the same
            // flag passed by the JournalLogType setter.
            internal set { Set(ref _folder, value, p => Folder_Id = p, false, Names.Folder); }
        }

        /// <summary>
        /// Parent code...
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "JournalLogType", ColumnId = "JournalLogType_Id", PropertyType = "JournalLogType")]
        public JournalLogType JournalLogType
        {
            // Binds lazily from JournalLogType_Id into the _journalLogType cache using the
            // four-argument Bind. Folder uses the two-argument Bind, and only after its
            // local-folder lookup.
            get { return Bind(ref _journalLogType, JournalLogType_Id, false, Names.JournalLogType); }
            // Set is given a callback that assigns its argument to JournalLogType_Id, the same
            // column GetSubCodes names as this row's reference to the parent.
            set { Set(ref _journalLogType, value, p => JournalLogType_Id = p, false, Names.JournalLogType); }
        }

        #region Functions

        /// <summary>
        /// Builds a new instance with Id and every scalar property copied through the public
        /// setters, so each copied value goes through SetProperty. Folder_Id is read through its
        /// getter, so a cached Folder wins: with _folder_Id = A and a cached folder whose Id is B,
        /// the clone gets Folder_Id = B. The cached Folder and JournalLogType objects are not
        /// copied, so both stay null in the clone.
        /// </summary>
        public JournalLogTypeStatus CloneObject()
        {
            return new JournalLogTypeStatus
            {
                Id = this.Id ,

                Version = this.Version ,
                Modified = this.Modified ,
                ModifiedBy = this.ModifiedBy ,
                Created = this.Created ,
                CreatedBy = this.CreatedBy ,
                Folder_Id = this.Folder_Id ,
                JournalLogType_Id = this.JournalLogType_Id ,
                Code = this.Code ,
                Name = this.Name ,
                Order = this.Order ,
                IsInitial = this.IsInitial ,
                IsOutput = this.IsOutput ,
                IsSigned = this.IsSigned ,
                IsNextPartial = this.IsNextPartial ,
                IsNextTotal = this.IsNextTotal ,
                IsSentByEmail = this.IsSentByEmail ,
                IsSentByEDI = this.IsSentByEDI ,
                IsGenerated = this.IsGenerated ,
                IsIgnoredEDI = this.IsIgnoredEDI
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Each SubPropertyInfo describes one parent reference. It pairs this row's id column
            // (PropertyReferenceFrom) with the parent's "Id" (PropertyReferenceTo) and names the
            // parent's Code as the field to return.
            var parents = new List<SubPropertyInfo>();
            
            SubPropertyInfo subInfoFolder = new SubPropertyInfo();
            subInfoFolder.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            subInfoFolder.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            subInfoFolder.PropertyReferenceFrom = Names.Folder_Id;
            subInfoFolder.PropertyReferenceTo = "Id";
            subInfoFolder.PropertyName = Names.Folder;
            // The folder entry goes in first and the journal log type entry second. A parent
            // reference is only described to GetSubCode if it has an entry in this list.
            parents.Add(subInfoFolder);
            
            SubPropertyInfo subInfoJournalLogType = new SubPropertyInfo();
            subInfoJournalLogType.FieldReturn = Logistics.JournalLogType.Names.Code;
            subInfoJournalLogType.ObjectPropertyType = typeof(Logistics.JournalLogType);
            subInfoJournalLogType.PropertyReferenceFrom = Names.JournalLogType_Id;
            subInfoJournalLogType.PropertyReferenceTo = "Id";
            subInfoJournalLogType.PropertyName = Names.JournalLogType;
            parents.Add(subInfoJournalLogType);
            
            // The dictionary comes from the base GetSubCode, called with this row's Id and the two
            // descriptors built above.
            return GetSubCode<JournalLogTypeStatus>(this.Id, parents);
        }

        #endregion
        
        #region construction / Destruction
        /// <summary>
        /// Constructor
        /// </summary>
        public JournalLogTypeStatus()
        {
        }
        #endregion
    }
    #endregion

    #region Names
    public partial class JournalLogTypeStatus
    {
        #region ObdaLinSerializeIgnore Property

        /// <summary>
        /// String keys for every property, including Id from the base class and the two navigation
        /// properties. Each literal equals its property's name. The setters, MandatoryField and
        /// GetSubCodes all take their keys from here.
        /// </summary>
        public class Names
        {
            static public string Id { get { return "Id"; } }
            static public string Version { get { return "Version"; } }
            static public string Modified { get { return "Modified"; } }
            static public string ModifiedBy { get { return "ModifiedBy"; } }
            static public string Created { get { return "Created"; } }
            static public string CreatedBy { get { return "CreatedBy"; } }
            static public string Folder_Id { get { return "Folder_Id"; } }
            static public string JournalLogType_Id { get { return "JournalLogType_Id"; } }
            static public string Code { get { return "Code"; } }
            static public string Name { get { return "Name"; } }
            static public string Order { get { return "Order"; } }
            static public string IsInitial { get { return "IsInitial"; } }
            static public string IsOutput { get { return "IsOutput"; } }
            static public string IsSigned { get { return "IsSigned"; } }
            static public string IsNextPartial { get { return "IsNextPartial"; } }
            static public string IsNextTotal { get { return "IsNextTotal"; } }
            static public string IsSentByEmail { get { return "IsSentByEmail"; } }
            static public string IsSentByEDI { get { return "IsSentByEDI"; } }
            static public string IsGenerated { get { return "IsGenerated"; } }
            static public string IsIgnoredEDI { get { return "IsIgnoredEDI"; } }
            static public string Folder { get { return "Folder"; } }
            static public string JournalLogType { get { return "JournalLogType"; } }
        }

        #endregion
    }
    #endregion
    #endregion
}
