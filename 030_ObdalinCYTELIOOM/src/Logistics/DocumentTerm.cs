/*
 * Holds a term entry attached to a DocumentHeader by id, with a DueDate, a Rate, a ToPay amount
 * and a PayCode reference, inside a Folder. The ids are the stored state: the reference getters
 * resolve objects from them, and the setters write the id back through a callback given to Set.
 * Every setter passes its value to SetProperty with a key from the nested Names class. CloneObject
 * copies the stored values only, and GetSubCodes fetches the Code of the Folder and the PayCode.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
    using Accounting;
    public class DocumentTerm : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Properties

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        /// <summary>
        /// Stored ids for the header and the pay code; the matching reference getters bind from
        /// them, and the reference setters overwrite them through Set's callback.
        /// </summary>
        private Guid _documentHeader_Id;
        private Guid _payCode_Id;
        private DateTime _dueDate;
        private decimal _rate;
        private decimal _toPay;
        /// <summary>
        /// Cached reference objects, null until resolved or assigned, and never copied by
        /// CloneObject.
        /// </summary>
        private Folder _folder;
        private DocumentHeader _documentHeader;
        private PayCode _payCode;

        public virtual int Version { get { return this._version; } set { this.SetProperty(ref this._version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return this._modified; } set { this.SetProperty(ref this._modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return this._modifiedBy; } set { this.SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return this._created; } set { this.SetProperty(ref this._created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return this._createdBy; } set { this.SetProperty(ref this._createdBy, Names.CreatedBy, value); } }
        /// <summary>
        /// Prefers the cached folder's Id over _folder_Id; the internal setter writes only the
        /// stored field.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get { return this._folder == null ? this._folder_Id : this._folder.Id; }
            internal set { this.SetProperty(ref this._folder_Id, Names.Folder_Id, value); }
        }
        public virtual Guid DocumentHeader_Id { get { return this._documentHeader_Id; } set { this.SetProperty(ref this._documentHeader_Id, Names.DocumentHeader_Id, value); } }
        public virtual Guid PayCode_Id { get { return this._payCode_Id; } set { this.SetProperty(ref this._payCode_Id, Names.PayCode_Id, value); } }

        /// <summary>
        /// Four required fields: the DocumentHeader and PayCode ids, whose third argument names the
        /// referenced type, and DueDate and ToPay with an empty one. Rate is the only value field
        /// left out, and a fresh list is built on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.DocumentHeader_Id, typeof(Guid), "DocumentHeader"),
                    new MandatoryField(Names.PayCode_Id, typeof(Guid), "PayCode"),
                    new MandatoryField(Names.DueDate, typeof(DateTime), ""),
                    new MandatoryField(Names.ToPay, typeof(decimal), ""),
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
                // Loads the folder from the stored Folder_Id; the local folder is used when no
                // Folder_Id is stored or it names the local folder.
                if (this._folder == null)
                    this._folder = DataProviderUtilities.GetLocalFolder(this._folder_Id);
                // Bind is passed the Folder_Id property, not the field, but it is reached only
                // while _folder is null. In that state the getter returns _folder_Id, so both read
                // the same id.
                return this._folder ?? this.Bind<Folder>(ref this._folder, this.Folder_Id);
            }
            // Internal, so only this assembly can reassign the folder; the callback writes
            // Folder_Id.
            internal set { this.Set(ref this._folder, value, p => this.Folder_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class DocumentHeader
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "DocumentHeader", ColumnId = "DocumentHeader_Id", PropertyType = "DocumentHeader")]
        public DocumentHeader DocumentHeader
        {
            // Resolved from DocumentHeader_Id; this reference is not among the Code lookups in
            // GetSubCodes.
            get { return this.Bind<DocumentHeader>(ref this._documentHeader, this.DocumentHeader_Id); }
            set { this.Set(ref this._documentHeader, value, p => this.DocumentHeader_Id = p); }
        }

        /// <summary>
        /// Get and set the link with class PayCode
        ///</summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "PayCode", ColumnId = "PayCode_Id", PropertyType = "PayCode")]
        public PayCode PayCode
        {
            // Resolved from PayCode_Id; assigning an object hands Set a callback that writes that
            // id.
            get { return this.Bind<PayCode>(ref this._payCode, this.PayCode_Id); }
            set { this.Set(ref this._payCode, value, p => this.PayCode_Id = p); }
        }


        /// <summary>
        /// All three are non-nullable: DueDate holds DateTime.MinValue, and Rate and ToPay hold
        /// zero, until set.
        /// </summary>
        public virtual DateTime DueDate { get { return this._dueDate; } set { this.SetProperty(ref this._dueDate, Names.DueDate, value); } }
        public virtual decimal Rate { get { return this._rate; } set { this.SetProperty(ref this._rate, Names.Rate, value); } }
        public virtual decimal ToPay { get { return this._toPay; } set { this.SetProperty(ref this._toPay, Names.ToPay, value); } }
        #endregion

        /// <summary>
        /// Copies Id and every stored field through the public setters, so each copy goes through
        /// SetProperty; the clone starts with no cached Folder, DocumentHeader or PayCode.
        /// </summary>
        public DocumentTerm CloneObject()
        {
            var objClone = new DocumentTerm();
            objClone.Id = this.Id;
            objClone.Version = this.Version;
            objClone.Modified = this.Modified;
            objClone.ModifiedBy = this.ModifiedBy;
            objClone.Created = this.Created;
            objClone.CreatedBy = this.CreatedBy;
            // Goes through the Folder_Id getter, so a cached folder's Id is copied in place of the
            // stored field.
            objClone.Folder_Id = this.Folder_Id;
            objClone.DocumentHeader_Id = this.DocumentHeader_Id;
            objClone.PayCode_Id = this.PayCode_Id;
            objClone.DueDate = this.DueDate;
            objClone.Rate = this.Rate;
            objClone.ToPay = this.ToPay;
            return objClone;
        }

        /// <summary>
        /// Two lookups, Folder then PayCode, each going from this term's id column to the target's
        /// Id and returning its Code column. GetSubCode runs them for this term's Id.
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
                FieldReturn = PayCode.Names.Code,
                ObjectPropertyType = typeof(PayCode),
                PropertyReferenceFrom = Names.PayCode_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "PayCode",
            });
            return this.GetSubCode<DocumentTerm>(this.Id, lSubCode);
        }

        /// <summary>
        /// Key strings used by SetProperty, MandatoryField and GetSubCodes, each returning text
        /// equal to its member name.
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
            public static string DocumentHeader_Id { get { return "DocumentHeader_Id"; } }
            public static string PayCode_Id { get { return "PayCode_Id"; } }
            public static string DueDate { get { return "DueDate"; } }
            public static string Rate { get { return "Rate"; } }
            public static string ToPay { get { return "ToPay"; } }
            public static string Folder { get { return "Folder"; } }
            public static string DocumentHeader { get { return "DocumentHeader"; } }
            public static string PayCode { get { return "PayCode"; } }
        }
    }
}
