/*
 * Holds one per-currency subtotal row of a general-ledger account for a book period: debit, credit
 * and total amounts inherited from Balance, plus audit fields, a folder key and an IsAmount2 flag.
 * Each stored value is kept in a private field and written through the base SetProperty call,
 * keyed by a string from the nested Names class. The GLAccount and Folder objects are resolved by
 * Bind from the Parent_Id and Folder_Id keys. Setting either object also writes its key back
 * through a callback. CloneObject copies the keys and amounts but not these resolved objects.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Représente les sous-totaux des comptes généraux par devise
    /// </summary>
    public class GLAccountBalanceCurrency : Balance, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

        /// <summary>
        /// Backing fields for the properties below; _gLAccount and _folder only cache objects that
        /// Bind resolves from Parent_Id and Folder_Id.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        private bool _isAmount2;
        private GLAccount _gLAccount;
        private Folder _folder;


        /// <summary>
        /// Leaves every field declared here at its default: Guid.Empty keys, version 0, null dates,
        /// false flag.
        /// </summary>
        public GLAccountBalanceCurrency()
        {
            
        }

        /// <summary>
        /// Each value goes through its property setter, so it passes through SetProperty like any
        /// later change; all four arguments are Guid, so swapping periodId and bookYearId compiles
        /// but stores wrong keys.
        /// </summary>
        public GLAccountBalanceCurrency(Guid parentId, Guid periodId, Guid bookYearId, Guid folderId)
        {
            Parent_Id = parentId;
            BookPeriod_Id = periodId;
            BookYear_Id = bookYearId;
            Folder_Id = folderId;
        }
        
        public virtual int Version
        {
            get
            {
                return this._version;
            }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        public virtual DateTime? Modified
        {
            get
            {
                return this._modified;
            }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        public virtual Guid ModifiedBy
        {
            get
            {
                return this._modifiedBy;
            }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual DateTime? Created
        {
            get
            {
                return this._created;
            }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        public virtual Guid CreatedBy
        {
            get
            {
                return this._createdBy;
            }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the folder key, as the
        /// Folder setter and CloneObject do.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                return this._folder_Id;
            }
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual Guid Parent_Id
        {
            get
            {
                return this._parent_Id;
            }
            set
            {
                SetProperty(ref _parent_Id, Names.Parent_Id, value);
            }
        }

        public virtual bool IsAmount2
        {
            get
            {
                return this._isAmount2;
            }
            set
            {
                SetProperty(ref _isAmount2, Names.IsAmount2, value);
            }
        }

       


        /// <summary>
        /// A new list is built on every read, so a caller that alters it changes nothing stored; it
        /// requires Parent_Id, BookYear_Id and BookPeriod_Id, all Guid, and Folder_Id is not among
        /// them.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{ new MandatoryField(Names.Parent_Id, typeof(Guid), "Parent")
               , new MandatoryField(Names.BookYear_Id, typeof(Guid), "BookYear")
               , new MandatoryField(Names.BookPeriod_Id, typeof(Guid), "BookPeriod")
               };
            }
        }

        /// <summary>
        /// Bind resolves the account from Parent_Id into _gLAccount; the setter passes a lambda
        /// that copies the new object's key into Parent_Id, so the object and the key stay in step.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "Parent_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get
            {
                return Bind(ref _gLAccount, Parent_Id, false, "GLAccount");
            }
            set
            {

                Set(ref _gLAccount, value, (p) => Parent_Id = p, true, "GLAccount");
            }
        }

        /// <summary>
        /// Same pattern as GLAccount, keyed on Folder_Id; the lambda can reach the internal
        /// Folder_Id setter because it runs inside this class.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                return Bind(ref _folder, Folder_Id, false, "Folder");
            }
            set
            {

                Set(ref _folder, value, (p) => Folder_Id = p, true, "Folder");
            }
        }


        /// <summary>
        /// Copies identity, audit, keys, amounts and IsAmount2 through the setters, but not
        /// _gLAccount or _folder, so the clone resolves those again from its copied keys when they
        /// are first read.
        /// </summary>
        public GLAccountBalanceCurrency CloneObject()
        {
            GLAccountBalanceCurrency cloneObject = new GLAccountBalanceCurrency();
            cloneObject.Id = this.Id;
            cloneObject.Version = this.Version;
            cloneObject.Modified = this.Modified;
            cloneObject.ModifiedBy = this.ModifiedBy;
            cloneObject.Created = this.Created;
            cloneObject.CreatedBy = this.CreatedBy;
            cloneObject.Folder_Id = this.Folder_Id;
            cloneObject.Parent_Id = this.Parent_Id;
            cloneObject.BookYear_Id = this.BookYear_Id;
            cloneObject.BookPeriod_Id = this.BookPeriod_Id;
            cloneObject.Debit = this.Debit;
            cloneObject.Credit = this.Credit;
            cloneObject.Total = this.Total;
            cloneObject.IsAmount2 = this.IsAmount2;
            return cloneObject;
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so any caller that handles this type must
        /// check for null before using the result.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

        /// <summary>
        /// String keys passed to SetProperty and MandatoryField; each must match its property name,
        /// so renaming a property also means changing its string here.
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
            public static string Parent_Id { get { return "Parent_Id"; } }
            public static string BookYear_Id { get { return "BookYear_Id"; } }
            public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }
            public static string Debit { get { return "Debit"; } }
            public static string Credit { get { return "Credit"; } }
            public static string Total { get { return "Total"; } }
            public static string IsAmount2 { get { return "IsAmount2"; } }
            public static string GLAccount { get { return "GLAccount"; } }
            public static string Folder { get { return "Folder"; } }
            public static string BookPeriod { get { return "BookPeriod"; } }
        }
    }
}
