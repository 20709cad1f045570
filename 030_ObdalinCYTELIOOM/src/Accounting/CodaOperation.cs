/*
 * Holds a stored operation record with Family, Operation, a localizable Name and a ShowDetail
 * flag, linked by id to one general-ledger account inside a folder, with version and audit stamps.
 * Stored properties write through SetProperty using the constants in Names. Name is the one
 * localized field: LocalizedProperties and LocalizedColumns list it, and NameLocalized reads its
 * translated form through GetLocalizedValue. The GLAccount property and GetSubCodes both work from
 * GLAccount_Id, and CloneObject copies the stored fields only.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class CodaOperation : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocReporting, ILocalizable
    {
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string GLAccount_Id { get { return "GLAccount_Id"; } }
            public static string Family { get { return "Family"; } }
            public static string Operation { get { return "Operation"; } }
            public static string Name { get { return "Name"; } }
            public static string ShowDetail { get { return "ShowDetail"; } }

            /// <summary>
            /// GLAccount and NameLocalized name members that have no column of their own.
            /// </summary>
            public static string GLAccount { get { return "GLAccount"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }

        #region Members
        private Int32 _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _gLAccount_Id;
        private String _family;
        private String _operation;
        private String _name;
        private Boolean _showDetail;
        #endregion

        #region Properties
        public virtual Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid GLAccount_Id { get { return _gLAccount_Id; } set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); } }
        public virtual String Family { get { return _family; } set { SetProperty(ref _family, Names.Family, value); } }
        public virtual String Operation { get { return _operation; } set { SetProperty(ref _operation, Names.Operation, value); } }
        public virtual String Name { get { return _name; } set { SetProperty(ref _name, Names.Name, value); } }
        public virtual Boolean ShowDetail { get { return _showDetail; } set { SetProperty(ref _showDetail, Names.ShowDetail, value); } }

        #region Functional programming helpers

        /// <summary>
        /// Each array holds a single entry, so Name on this object pairs with LocData's Name
        /// column. A new array is built on each read.
        /// </summary>
        public virtual String[] LocalizedProperties { get { return new String[] { Names.Name}; } }
        public virtual String[] LocalizedColumns { get { return new String[] { LocData.Names.Name}; } }

        #region MandatoryFields
        /// <summary>
        /// Family and Operation are both required strings. Name, though localized, is not listed.
        /// The list is rebuilt on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Family, typeof(string), ""), new MandatoryField(Names.Operation, typeof(string), "") }; } }
        #endregion

        #region Properties
        /// <summary>
        /// Has no setter, so it can only be read. It passes the property name and the stored Name
        /// to GetLocalizedValue.
        /// </summary>
        [DbIgnore]
        public String NameLocalized
        {
            get
            {
                return GetLocalizedValue(Names.Name, Name);
            }
        }

        /// <summary>
        /// Reading passes the cached _gLAccount and the current GLAccount_Id to Bind. Setting gives
        /// Set a callback that stores the new account's id in GLAccount_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public GLAccount GLAccount
        {
            get { return Bind<GLAccount>(ref _gLAccount, GLAccount_Id); }
            set { Set<GLAccount>(ref _gLAccount, value, p => GLAccount_Id = p); }
        }
        #region Private property backings for functional code
        GLAccount _gLAccount;
        #endregion
        #endregion
        #endregion
        #endregion
        #region Methods

        #region CloneObject
        /// <summary>
        /// Hides any base CloneObject because of new. It copies Name's stored value, but not the
        /// cached account or any translated text.
        /// </summary>
        public new CodaOperation CloneObject()
        {
            return new CodaOperation()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                GLAccount_Id = GLAccount_Id,
                Family = Family,
                Operation = Operation,
                Name = Name,
                ShowDetail = ShowDetail
            };

        }
        #endregion

        /// <summary>
        /// Builds a single descriptor that matches GLAccount_Id to the account's Id and returns the
        /// account's Code. It is passed with this Id to GetSubCode.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {

            var subProps = new List<SubPropertyInfo>();
            subProps.Add(new SubPropertyInfo() { FieldReturn = BaseGLAccount.Names.Code, ObjectPropertyType = typeof(GLAccount), PropertyReferenceFrom = Names.GLAccount_Id, PropertyReferenceTo = Names.Id, PropertyName = Names.GLAccount });


            return GetSubCode<CodaOperation>(Id, subProps);
        }
        #endregion
    }
}
