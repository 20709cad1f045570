/*
 * Defines a persisted rate that links a pay term and a pay code to a decimal Rate, scoped to a
 * folder and carrying version and audit columns. Unlike the coded entities, the class has no Code
 * of its own. Scalar setters pass their fields to SetProperty with keys from the nested Names
 * class. The Folder, PayTerm and PayCode navigation properties each pair a cached object field
 * with a Guid id column. MandatoryField requires both parent ids, CloneObject copies the scalar
 * values, and GetSubCodes describes the three parent references for the base GetSubCode.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Logistics
{
    #region Data objects
    #region PayCodeRate
    public partial class PayCodeRate : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Members
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Stored folder id. Once _folder holds an object, Folder_Id reports that object's Id
        /// instead.
        /// </summary>
        private System.Guid _folder_Id;
        /// <summary>
        /// Parent ids, both listed in MandatoryField. Each is read unchanged by its property and
        /// serves as the bind key for PayTerm or PayCode.
        /// </summary>
        private System.Guid _payTerm_Id;
        private System.Guid _payCode_Id;
        /// <summary>
        /// A decimal, so an unset rate reads 0. Nothing in this class limits its range.
        /// </summary>
        private decimal _rate;
        /// <summary>
        /// Navigation caches, null until a getter or setter fills them, and left null in a clone.
        /// </summary>
        private Folder _folder;
        private PayTerm _payTerm;
        private Obdalin.CYTELIO.OM.Accounting.PayCode _payCode;
        #endregion

        #region properties
        /// <summary>
        /// Concurrence ID
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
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
            // The Id of a loaded Folder takes precedence over the stored column.
            get { return _folder != null ? _folder.Id : _folder_Id; }
            // Internal, as is Folder's setter, so code outside this assembly cannot reassign the
            // folder.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        public virtual System.Guid PayTerm_Id
        {
            get { return _payTerm_Id; }
            // Plain stored value. A cached PayTerm does not override it the way a cached Folder
            // overrides Folder_Id; PayCode_Id below behaves the same way.
            set { SetProperty(ref _payTerm_Id, Names.PayTerm_Id, value); }
        }

        public virtual System.Guid PayCode_Id
        {
            get { return _payCode_Id; }
            set { SetProperty(ref _payCode_Id, Names.PayCode_Id, value); }
        }

        public virtual decimal Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, Names.Rate, value); }
        }

        /// <SUMMARY>
        /// Return the mandatory fields list
        /// </SUMMARY>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Built fresh on each read. Both required entries are Guid ids, not strings. The
                // third argument names the navigation property each id backs, where the string
                // fields of the other entities pass an empty one.
                return new List<MandatoryField> {
                    new MandatoryField(Names.PayTerm_Id, typeof(Guid), "PayTerm"),
                    new MandatoryField(Names.PayCode_Id, typeof(Guid), "PayCode")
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
            internal set { Set(ref _folder, value, p => Folder_Id = p, false, Names.Folder); }
        }

        /// <summary>
        /// Parent code...
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "PayTerm", ColumnId = "PayTerm_Id", PropertyType = "PayTerm")]
        public PayTerm PayTerm
        {
            // Lazily binds the pay term from PayTerm_Id into the _payTerm cache, with the same
            // four-argument Bind used for PayCode.
            get { return Bind(ref _payTerm, PayTerm_Id, false, Names.PayTerm); }
            // Set receives a callback that assigns its argument to PayTerm_Id. The PayCode setter
            // below follows the same pattern with PayCode_Id.
            set { Set(ref _payTerm, value, p => PayTerm_Id = p, false, Names.PayTerm); }
        }

        /// <summary>
        /// Parent code...
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "PayCode", ColumnId = "PayCode_Id", PropertyType = "PayCode")]
        public Obdalin.CYTELIO.OM.Accounting.PayCode PayCode
        {
            get { return Bind(ref _payCode, PayCode_Id, false, Names.PayCode); }
            set { Set(ref _payCode, value, p => PayCode_Id = p, false, Names.PayCode); }
        }

        #region Functions

        /// <summary>
        /// Copies Id and every scalar, including Rate, through the public setters into a new
        /// instance. Folder_Id is read via its getter, so a cached Folder's Id wins over the stored
        /// column. The three navigation caches are not copied.
        /// </summary>
        public PayCodeRate CloneObject()
        {
            return new PayCodeRate
            {
                Id = this.Id ,

                Version = this.Version ,
                Modified = this.Modified ,
                ModifiedBy = this.ModifiedBy ,
                Created = this.Created ,
                CreatedBy = this.CreatedBy ,
                Folder_Id = this.Folder_Id ,
                PayTerm_Id = this.PayTerm_Id ,
                PayCode_Id = this.PayCode_Id ,
                Rate = this.Rate
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            var parents = new List<SubPropertyInfo>();
            
            // Each descriptor maps one of this row's id columns to the parent's "Id" and names the
            // parent's Code as the value to return. They are added in the order Folder, PayTerm,
            // PayCode.
            SubPropertyInfo subInfoFolder = new SubPropertyInfo();
            subInfoFolder.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            subInfoFolder.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            subInfoFolder.PropertyReferenceFrom = Names.Folder_Id;
            subInfoFolder.PropertyReferenceTo = "Id";
            subInfoFolder.PropertyName = Names.Folder;
            parents.Add(subInfoFolder);
            
            SubPropertyInfo subInfoPayTerm = new SubPropertyInfo();
            subInfoPayTerm.FieldReturn = Logistics.PayTerm.Names.Code;
            subInfoPayTerm.ObjectPropertyType = typeof(Logistics.PayTerm);
            subInfoPayTerm.PropertyReferenceFrom = Names.PayTerm_Id;
            subInfoPayTerm.PropertyReferenceTo = "Id";
            subInfoPayTerm.PropertyName = Names.PayTerm;
            parents.Add(subInfoPayTerm);
            
            SubPropertyInfo subInfoPayCode = new SubPropertyInfo();
            // The Code key and the type both come from the Accounting namespace, matching the
            // declared type of the PayCode property, while PayTerm's come from Logistics.
            subInfoPayCode.FieldReturn = Accounting.PayCode.Names.Code;
            subInfoPayCode.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Accounting.PayCode);
            subInfoPayCode.PropertyReferenceFrom = Names.PayCode_Id;
            subInfoPayCode.PropertyReferenceTo = "Id";
            subInfoPayCode.PropertyName = Names.PayCode;
            parents.Add(subInfoPayCode);
            
            // Hands this row's Id and the three descriptors to the base GetSubCode.
            return GetSubCode<PayCodeRate>(this.Id, parents);
        }

        #endregion
        
        #region construction / Destruction
        /// <summary>
        /// Constructor
        /// </summary>
        public PayCodeRate()
        {
        }
        #endregion
    }
    #endregion

    #region Names
    public partial class PayCodeRate
    {
        #region ObdaLinSerializeIgnore Property

        /// <summary>
        /// Key literals, each equal to its property name, including Id from the base class and the
        /// three navigation properties. The setters, MandatoryField and GetSubCodes all read their
        /// keys here.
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
            static public string PayTerm_Id { get { return "PayTerm_Id"; } }
            static public string PayCode_Id { get { return "PayCode_Id"; } }
            static public string Rate { get { return "Rate"; } }
            static public string Folder { get { return "Folder"; } }
            static public string PayTerm { get { return "PayTerm"; } }
            static public string PayCode { get { return "PayCode"; } }
        }

        #endregion
    }
    #endregion
    #endregion
}
