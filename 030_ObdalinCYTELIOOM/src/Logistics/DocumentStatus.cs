/*
 * Holds a status entry that ties a DocumentHeader to a JournalLogTypeStatus at a Date, with User
 * text and a Comment, inside a Folder. The stored ids are the state: the reference properties
 * resolve objects from them when read, and write the id back through a callback when assigned.
 * Setters pass values to SetProperty with keys from the nested Names class. CloneObject copies
 * only the stored values. GetSubCodes fetches the Code of the Folder and the JournalLogTypeStatus,
 * not of the DocumentHeader.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
    public class DocumentStatus : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Properties

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        /// <summary>
        /// Stored folder id; the Folder_Id getter returns it only while no folder object is cached.
        /// </summary>
        private Guid _folder_Id;
        private Guid _journalLogTypeStatus_Id;
        private Guid _documentHeader_Id;
        private DateTime _date;
        private string _user;
        private string _comment;
        /// <summary>
        /// Cached reference objects, null until a getter resolves them or a setter assigns them.
        /// </summary>
        private Folder _folder;
        private JournalLogTypeStatus _journalLogTypeStatus;
        private DocumentHeader _documentHeader;

        public virtual int Version { get { return this._version; } set { this.SetProperty(ref this._version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return this._modified; } set { this.SetProperty(ref this._modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return this._modifiedBy; } set { this.SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return this._created; } set { this.SetProperty(ref this._created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return this._createdBy; } set { this.SetProperty(ref this._createdBy, Names.CreatedBy, value); } }
        /// <summary>
        /// With a folder cached, this returns its Id even if _folder_Id holds another value; the
        /// internal setter writes only _folder_Id.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get { return this._folder == null ? this._folder_Id : this._folder.Id; }
            internal set { this.SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
        }
        public virtual Guid JournalLogTypeStatus_Id { get { return this._journalLogTypeStatus_Id; } set { this.SetProperty(ref this._journalLogTypeStatus_Id, Names.JournalLogTypeStatus_Id, value); } }
        public virtual Guid DocumentHeader_Id { get { return this._documentHeader_Id; } set { this.SetProperty(ref this._documentHeader_Id, Names.DocumentHeader_Id, value); } }

        /// <summary>
        /// Three required fields: the two Guid references, whose third argument names the
        /// referenced type, and Date with an empty one. User and Comment are not listed, and a
        /// fresh list is built on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.JournalLogTypeStatus_Id, typeof(Guid), "JournalLogTypeStatus"),
                    new MandatoryField(Names.DocumentHeader_Id, typeof(Guid), "DocumentHeader"),
                    new MandatoryField(Names.Date, typeof(DateTime), ""),
                };
            }
        }

        #endregion

        #region References
        /// <summary>
        /// Get and set the link with class Folder
        ///</summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (this._folder == null) this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                // Bind runs only when the local lookup left _folder null; once either step fills
                // the cache, later reads return it directly. Bind has no explicit type argument
                // here, and the compiler infers Folder from _folder.
                return this._folder ?? Bind(ref this._folder, this._folder_Id);
            }
            internal set { this.Set(ref this._folder, value, p => this.Folder_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class JournalLogTypeStatus
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "JournalLogTypeStatus", ColumnId = "JournalLogTypeStatus_Id", PropertyType = "JournalLogTypeStatus")]
        public JournalLogTypeStatus JournalLogTypeStatus
        {
            // Resolved from JournalLogTypeStatus_Id; assigning an object hands Set a callback that
            // writes that id.
            get { return this.Bind<JournalLogTypeStatus>(ref this._journalLogTypeStatus, this.JournalLogTypeStatus_Id); }
            set { this.Set(ref this._journalLogTypeStatus, value, p => this.JournalLogTypeStatus_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class DocumentHeader
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentHeader", ColumnId = "DocumentHeader_Id", PropertyType = "DocumentHeader")]
        public DocumentHeader DocumentHeader
        {
            // Resolved from DocumentHeader_Id in the same way, but this reference has no entry in
            // GetSubCodes, so no Code is fetched for it.
            get { return this.Bind<DocumentHeader>(ref this._documentHeader, this.DocumentHeader_Id); }
            set { this.Set(ref this._documentHeader, value, p => this.DocumentHeader_Id = p); }
        }


        /// <summary>
        /// Date is non-nullable, so it holds DateTime.MinValue until set. User is kept as free
        /// text, not as a Guid like CreatedBy and ModifiedBy.
        /// </summary>
        public virtual DateTime Date { get { return this._date; } set { this.SetProperty(ref this._date, Names.Date, value); } }
        public virtual string User { get { return this._user; } set { this.SetProperty(ref this._user, Names.User, value); } }
        public virtual string Comment { get { return this._comment; } set { this.SetProperty(ref this._comment, Names.Comment, value); } }
        #endregion

        /// <summary>
        /// Copies Id and every stored field through the public setters and leaves the clone's
        /// cached references null. Folder_Id is read through its getter, so a cached folder's Id
        /// wins over the stored one.
        /// </summary>
        public DocumentStatus CloneObject()
        {
            var objClone = new DocumentStatus();
            objClone.Id = this.Id;
            objClone.Version = this.Version;
            objClone.Modified = this.Modified;
            objClone.ModifiedBy = this.ModifiedBy;
            objClone.Created = this.Created;
            objClone.CreatedBy = this.CreatedBy;
            objClone.Folder_Id = this.Folder_Id;
            objClone.JournalLogTypeStatus_Id = this.JournalLogTypeStatus_Id;
            objClone.DocumentHeader_Id = this.DocumentHeader_Id;
            objClone.Date = this.Date;
            objClone.User = this.User;
            objClone.Comment = this.Comment;
            return objClone;
        }

        /// <summary>
        /// Two lookups, Folder then JournalLogTypeStatus, each going from this entity's id column
        /// to the target's Id and returning its Code column. GetSubCode runs them for this entity's
        /// Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lSubCode = new List<SubPropertyInfo>();
            lSubCode.Add(new SubPropertyInfo
            {
                FieldReturn = Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Folder",
            });
            lSubCode.Add(new SubPropertyInfo
            {
                FieldReturn = JournalLogTypeStatus.Names.Code,
                ObjectPropertyType = typeof(JournalLogTypeStatus),
                PropertyReferenceFrom = Names.JournalLogTypeStatus_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "JournalLogTypeStatus",
            });
            return this.GetSubCode<DocumentStatus>(this.Id, lSubCode);
        }

        /// <summary>
        /// Key strings for SetProperty, MandatoryField and GetSubCodes, each equal to its member
        /// name.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string JournalLogTypeStatus_Id { get { return "JournalLogTypeStatus_Id"; } }
            public static string DocumentHeader_Id { get { return "DocumentHeader_Id"; } }
            public static string Date { get { return "Date"; } }
            public static string User { get { return "User"; } }
            public static string Comment { get { return "Comment"; } }
            public static string Folder { get { return "Folder"; } }
            public static string JournalLogTypeStatus { get { return "JournalLogTypeStatus"; } }
            public static string DocumentHeader { get { return "DocumentHeader"; } }
        }
    }
}
