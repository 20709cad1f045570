using System;
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a PayrollMOTransaction
    /// The Records used for Salaries management
    /// </summary>
    public class PayrollMOTransaction : BaseOM, IHasId, IVersionOM, IAuditLog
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
        //System.Guid
        private System.Guid _gLTrans_Id;
        //string
        private string _detail;
        //string
        private string _longDetail;
        //int
        private int _type;
        //string
        private string _filename;
        //GLTrans
        private Obdalin.CYTELIO.OM.Accounting.GLTrans _gLTrans;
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
        /// System.Guid foreign field of
        /// GLTrans
        /// </summary>
        public virtual System.Guid GLTrans_Id
        {
            get
            {
                return _gLTrans_Id;
            }
            set
            {
                // The key of the ledger entry this payroll record belongs to. It is the one
                // mandatory field listed below, and the GLTrans setter writes to it too.
                SetProperty(ref _gLTrans_Id, "GLTrans_Id", value);
            }
        }
        /// <summary>
        /// string 
        ///Short details  (Input Parameters, Command line, XML structure,...)
        /// </summary>
        public virtual string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                SetProperty(ref _detail, "Detail", value);
            }
        }
        /// <summary>
        /// string 
        ///Long Detail section(Input Parameters, Command line, XML structure,...)
        /// </summary>
        public virtual string LongDetail
        {
            get
            {
                return _longDetail;
            }
            set
            {
                SetProperty(ref _longDetail, "LongDetail", value);
            }
        }
        /// <summary>
        /// int 
        ///0 for creation, 1 for modif, 2 for Extraordinay
        /// </summary>
        public virtual int Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetProperty(ref _type, "Type", value);
            }
        }
        /// <summary>
        /// string 
        ///Stockage du nom du fichier physique lié à la ligne
        /// </summary>
        public virtual string Filename
        {
            get
            {
                return _filename;
            }
            set
            {
                SetProperty(ref _filename, "Filename", value);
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
                // A new list is built on each read. GLTrans_Id is required, and its entry carries
                // the name of the related type, GLTrans, which the Label entry leaves empty.
                return new List<MandatoryField>() { new MandatoryField("GLTrans_Id", typeof(Guid), "GLTrans") };
            }
        }
        /// <summary>
        /// Obdalin.CYTELIO.OM.Accounting.GLTrans class.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName = "GLTrans", ColumnId = "GLTrans_Id", PropertyType = "GLTrans")]
        public Obdalin.CYTELIO.OM.Accounting.GLTrans GLTrans
        {
            get
            {
                // Loads the ledger entry through GLTrans_Id, so reading it may hit the data store;
                // the setter writes the entry's key back into GLTrans_Id.
                return Bind(ref _gLTrans, GLTrans_Id, false, "GLTrans");
            }
            set
            {
                Set(ref _gLTrans, value, (p) => GLTrans_Id = p, false, "GLTrans");
            }
        }
        #endregion
        /// <summary>
        /// Column and property names as constants, used in queries in place of literals; each value
        /// must stay equal to its property name.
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
            public static string GLTrans_Id
            {
                get { return "GLTrans_Id"; }
            }
            public static string Detail
            {
                get { return "Detail"; }
            }
            public static string LongDetail
            {
                get { return "LongDetail"; }
            }
            public static string Type
            {
                get { return "Type"; }
            }
            public static string Filename
            {
                get { return "Filename"; }
            }
            public static string GLTrans
            {
                get { return "GLTrans"; }
            }
        }
        /// <summary>
        /// Copies the scalar fields and GLTrans_Id, keeping the same Id. The GLTrans object is not
        /// copied and loads again from its key.
        /// </summary>
        public PayrollMOTransaction CloneObject()
        {
            return new PayrollMOTransaction
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                GLTrans_Id = this.GLTrans_Id,
                Detail = this.Detail,
                LongDetail = this.LongDetail,
                Type = this.Type,
                Filename = this.Filename
            };
        }
        /// <summary>
        /// This record has no lookups whose codes need resolving, so there are no sub-codes.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
    }
}
