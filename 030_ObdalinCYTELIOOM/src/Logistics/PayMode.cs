/*
 * Defines a persisted payment mode, a coded, named entry in a folder. It carries audit and version
 * columns, a nullable sort order, and boolean flags for cash, cash in currency, returns, deposits
 * and comments. Scalar setters pass their fields to SetProperty with keys from the nested Names
 * class, and Folder pairs a cached object with the Folder_Id column. Name is the one localized
 * value: LocalizedProperties and LocalizedColumns each list it, and NameLocalized asks
 * GetLocalizedValue for it using the stored Name. CloneObject copies the scalars, and GetSubCodes
 * describes only the folder reference.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Logistics
{
    #region Data objects
    #region PayMode
    public partial class PayMode : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        #region Members
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Stored folder id. Once _folder is set, Folder_Id returns the cached folder's Id instead.
        /// </summary>
        private System.Guid _folder_Id;
        private string _code;
        private string _name;
        /// <summary>
        /// Flag fields, each false on a new instance until set.
        /// </summary>
        private bool _isCash;
        private bool _isCashInCurrency;
        private bool _isReturnAllowed;
        private bool _isDeposit;
        private bool _isComment;
        /// <summary>
        /// Nullable, unlike the int Order of JournalLogTypeStatus, so an order that was never set
        /// reads null rather than 0.
        /// </summary>
        private int? _order;
        /// <summary>
        /// Folder cache, filled by the Folder getter or setter. CloneObject does not copy it.
        /// </summary>
        private Folder _folder;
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
            // Internal, like Folder's setter, so code outside this assembly cannot reassign the
            // folder.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// Pay code
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        /// <summary>
        /// Pay code label
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        public virtual bool IsCash
        {
            get { return _isCash; }
            set { SetProperty(ref _isCash, Names.IsCash, value); }
        }

        /// <summary>
        /// Cash in currency checker
        /// </summary>
        public virtual bool IsCashInCurrency
        {
            get { return _isCashInCurrency; }
            set { SetProperty(ref _isCashInCurrency, Names.IsCashInCurrency, value); }
        }

        /// <summary>
        /// Return amount allowed
        /// </summary>
        public virtual bool IsReturnAllowed
        {
            get { return _isReturnAllowed; }
            set { SetProperty(ref _isReturnAllowed, Names.IsReturnAllowed, value); }
        }

        /// <summary>
        /// Is the amount already deposited
        /// </summary>
        public virtual bool IsDeposit
        {
            get { return _isDeposit; }
            set { SetProperty(ref _isDeposit, Names.IsDeposit, value); }
        }

        /// <summary>
        /// Allow to add a comment in the receipt analysis with 60 characters
        /// </summary>
        public virtual bool IsComment
        {
            get { return _isComment; }
            set { SetProperty(ref _isComment, Names.IsComment, value); }
        }

        public virtual int? Order
        {
            get { return _order; }
            set { SetProperty(ref _order, Names.Order, value); }
        }

        /// <SUMMARY>
        /// Return the LocalizedProperties
        /// </SUMMARY>
        public virtual string[] LocalizedProperties
        {
            // Returns a new array on each read, naming Name by its key from this class's Names.
            get { return new string[] { Names.Name }; }
        }
        /// <SUMMARY>
        /// Return the LocalizedColumns
        /// </SUMMARY>
        public virtual string[] LocalizedColumns
        {
            get
            {
                // The column key comes from LocData.Names, not this class's Names. Each of the two
                // arrays holds a single Name entry at index 0.
                return new string[] { LocData.Names.Name };
            }
        }
        /// <SUMMARY>
        /// Return the mandatory fields list
        /// </SUMMARY>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Built anew on each read. Code and Name are the required strings, each with an
                // empty third argument.
                return new List<MandatoryField> {
                    new MandatoryField(Names.Code, typeof(string), ""),
                    new MandatoryField(Names.Name, typeof(string), "")
                };
            }
        }
        #endregion

        /// <summary>
        /// DbIgnore and getter-only. It has no backing field, so its value is produced again on
        /// every read.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            // Passes the Name key and the stored Name to GetLocalizedValue, so the result is
            // always derived from the current Name.
            get { return GetLocalizedValue(Names.Name, Name); }
            
        }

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
            // Set receives a callback that assigns its argument to Folder_Id, and false as the
            // other navigation setters do.
            internal set { Set(ref _folder, value, p => Folder_Id = p, false, Names.Folder); }
        }

        #region Functions

        /// <summary>
        /// Copies Id and every scalar, including the nullable Order, through the public setters.
        /// Folder_Id is read via its getter, so the clone gets a cached folder's Id when one is
        /// present. The Folder cache itself is not copied.
        /// </summary>
        public PayMode CloneObject()
        {
            return new PayMode
            {
                Id = this.Id ,

                Version = this.Version ,
                Modified = this.Modified ,
                ModifiedBy = this.ModifiedBy ,
                Created = this.Created ,
                CreatedBy = this.CreatedBy ,
                Folder_Id = this.Folder_Id ,
                Code = this.Code ,
                Name = this.Name ,
                IsCash = this.IsCash ,
                IsCashInCurrency = this.IsCashInCurrency ,
                IsReturnAllowed = this.IsReturnAllowed ,
                IsDeposit = this.IsDeposit ,
                IsComment = this.IsComment ,
                Order = this.Order
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            var parents = new List<SubPropertyInfo>();
            
            // The folder is the only parent here. Its descriptor maps Folder_Id to the folder's
            // "Id" and asks for the folder's Code.
            SubPropertyInfo subInfoFolder = new SubPropertyInfo();
            subInfoFolder.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            subInfoFolder.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder);
            subInfoFolder.PropertyReferenceFrom = Names.Folder_Id;
            subInfoFolder.PropertyReferenceTo = "Id";
            subInfoFolder.PropertyName = Names.Folder;
            parents.Add(subInfoFolder);
            
            // The base GetSubCode receives this row's Id and the single folder descriptor.
            return GetSubCode<PayMode>(this.Id, parents);
        }

        #endregion
        
        #region construction / Destruction
        /// <summary>
        /// Constructor
        /// </summary>
        public PayMode()
        {
        }
        #endregion
    }
    #endregion

    #region Names
    public partial class PayMode
    {
        #region ObdaLinSerializeIgnore Property

        /// <summary>
        /// Key literals equal to their property names. Besides the scalar and Folder keys it holds
        /// Localized and NameLocalized; NameLocalized matches the computed property above.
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
            static public string Code { get { return "Code"; } }
            static public string Name { get { return "Name"; } }
            static public string IsCash { get { return "IsCash"; } }
            static public string IsCashInCurrency { get { return "IsCashInCurrency"; } }
            static public string IsReturnAllowed { get { return "IsReturnAllowed"; } }
            static public string IsDeposit { get { return "IsDeposit"; } }
            static public string IsComment { get { return "IsComment"; } }
            static public string Order { get { return "Order"; } }
            static public string Folder { get { return "Folder"; } }
            static public string Localized { get { return "Localized"; } }
            static public string NameLocalized { get { return "NameLocalized"; } }
        }

        #endregion
    }
    #endregion
    #endregion
}
