/*
 * Holds the per-currency yearly totals of one general-ledger account, extending TotalBalance with
 * audit fields, a folder key and an IsAmount2 flag. Unlike the per-period subtotal, it has no
 * period key. Its identity rests on the parent account and the book year only. Every setter writes
 * through SetProperty using a key from the nested Names class. The Parent account is resolved by
 * Bind from Parent_Id and is never stored directly. GetSubCodes builds a lookup from Parent_Id to
 * the account's Code and passes it to the base GetSubCode.
 */
using System;
using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Accounting
{
    public class GLAccountBalance_TotCurrency : TotalBalance, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

        /// <summary>
        /// Backing fields; _parent caches the account that Bind resolves from _parent_Id.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _parent_Id;
        private bool _isAmount2;
        private GLAccount  _parent;


        public GLAccountBalance_TotCurrency()
        {

        }


        /// <summary>
        /// Takes no period, since a yearly total is keyed by account and year only; values go
        /// through the property setters and so through SetProperty.
        /// </summary>
        public GLAccountBalance_TotCurrency(Guid parentId, Guid bookYearId, Guid folderId)
        {
            Parent_Id = parentId;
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
        /// Internal setter: only code in this assembly, such as CloneObject, can move the row to
        /// another folder.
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
        /// Rebuilt on each read; only Parent_Id and BookYear_Id are required, matching the
        /// constructor, which takes no period.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{ new MandatoryField(Names.Parent_Id, typeof(Guid), "Parent")
               , new MandatoryField(Names.BookYear_Id, typeof(Guid), "BookYear")
               };
            }
        }


        /// <summary>
        /// Bind resolves the account from Parent_Id and caches it in _parent; the setter's lambda
        /// copies the assigned account's key into Parent_Id. The fourth argument here is false,
        /// whereas GLAccountBalanceCurrency passes true for its account, and what that flag changes
        /// is decided inside Set.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Parent", ColumnId = "Parent_Id", PropertyType ="GLAccount")]
        public GLAccount Parent
        {
            get
            {
                return Bind(ref _parent, Parent_Id, false, Names.Parent);
            }
            set
            {
     
                Set(ref _parent, value, (p) => Parent_Id = p, false, Names.Parent);
            }
        }


        /// <summary>
        /// Copies keys, audit data, IsAmount2 and all seven amounts (Initial, Total, Final and the
        /// debit and credit splits) but not the cached Parent, which the clone resolves again from
        /// Parent_Id.
        /// </summary>
        public  GLAccountBalance_TotCurrency CloneObject()
        {
            GLAccountBalance_TotCurrency cloneObject = new GLAccountBalance_TotCurrency();
            cloneObject.Id = this.Id;
            cloneObject.Version = this.Version;
            cloneObject.Modified = this.Modified;
            cloneObject.ModifiedBy = this.ModifiedBy;
            cloneObject.Created = this.Created;
            cloneObject.CreatedBy = this.CreatedBy;
            cloneObject.Folder_Id = this.Folder_Id;
            cloneObject.Parent_Id = this.Parent_Id;
            cloneObject.BookYear_Id = this.BookYear_Id;
            cloneObject.Initial = this.Initial;
            cloneObject.Total = this.Total;
            cloneObject.Final = this.Final;
            cloneObject.TotalDebit = this.TotalDebit;
            cloneObject.TotalCredit = this.TotalCredit;
            cloneObject.FinalDebit = this.FinalDebit;
            cloneObject.FinalCredit = this.FinalCredit;
            cloneObject.IsAmount2 = this.IsAmount2;
            return cloneObject;
        }

        /// <summary>
        /// Describes one join: take the Code field of the GLAccount whose Id equals this row's
        /// Parent_Id, reported under the name "Parent". GetSubCode then resolves that description
        /// for this row's Id and returns the dictionary it produces.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> properties = new List<SubPropertyInfo>();
            SubPropertyInfo p = new SubPropertyInfo();
            p.FieldReturn = BaseGLAccount.Names.Code;
            p.ObjectPropertyType = typeof(GLAccount);
            p.PropertyReferenceFrom = Names.Parent_Id;
            p.PropertyReferenceTo = "Id";
            p.PropertyName = Names.Parent;
            properties.Add(p);
            return GetSubCode<GLAccountBalance_TotCurrency>(this.Id, properties);
        }


        /// <summary>
        /// Property keys for SetProperty, Bind and GetSubCodes; each string equals its property
        /// name, so a rename must update both.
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
            public static string Initial { get { return "Initial"; } }
            public static string Total { get { return "Total"; } }
            public static string Final { get { return "Final"; } }
            public static string TotalDebit { get { return "TotalDebit"; } }
            public static string TotalCredit { get { return "TotalCredit"; } }
            public static string FinalDebit { get { return "FinalDebit"; } }
            public static string FinalCredit { get { return "FinalCredit"; } }
            public static string IsAmount2 { get { return "IsAmount2"; } }
            public static string Parent { get { return "Parent"; } }
        }
    }
}
