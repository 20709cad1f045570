/*
 * An accounting code record with change-tracked fields, a folder reference, a localizable name and
 * a mandatory Code. Each setter passes its backing field and its name from Names to SetProperty.
 * The folder link is held both as a stored id and as a cached Folder object, and the Folder_Id
 * getter prefers the cached object's Id. CloneObject copies the scalar fields through those
 * setters, and GetSubCodes describes the folder link so the base helper can look up the folder's
 * Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class CodeNAE : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable
    {
        /// <summary>
        /// Property-name constants used as the keys passed to SetProperty and in metadata. Folder,
        /// Localized and NameLocalized have no backing field in this class.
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
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string LayoutOrder { get { return "LayoutOrder"; } }
            public static string ValidFrom { get { return "ValidFrom"; } }
            public static string ValidTo { get { return "ValidTo"; } }
            public static string IsHidden { get { return "IsHidden"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }

            public static string Folder { get { return "Folder"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }

        #region Members
        /// <summary>
        /// Id has no field here; it is inherited, as the Id = Id assignment in CloneObject shows.
        /// </summary>
        private Int32 _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private String _code;
        private String _name;
        private String _layoutOrder;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private Boolean _isHidden;
        private MemoType _memoType;
        private String _memo;
        #endregion

        #region Properties
        public virtual Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        /// <summary>
        /// Once a Folder object is cached, its Id takes precedence over the stored _folder_Id.
        /// </summary>
        public virtual Guid Folder_Id { get { if (_folder != null) return _folder.Id; return _folder_Id; } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual String Code { get { return _code; } set { SetProperty(ref _code, Names.Code, value); } }
        public virtual String Name { get { return _name; } set { SetProperty(ref _name, Names.Name, value); } }
        public virtual String LayoutOrder { get { return _layoutOrder; } set { SetProperty(ref _layoutOrder, Names.LayoutOrder, value); } }
        public virtual DateTime? ValidFrom { get { return _validFrom; } set { SetProperty(ref _validFrom, Names.ValidFrom, value); } }
        public virtual DateTime? ValidTo { get { return _validTo; } set { SetProperty(ref _validTo, Names.ValidTo, value); } }
        public virtual Boolean IsHidden { get { return _isHidden; } set { SetProperty(ref _isHidden, Names.IsHidden, value); } }
        public virtual MemoType MemoType { get { return _memoType; } set { SetProperty(ref _memoType, Names.MemoType, value); } }
        public virtual String Memo { get { return _memo; } set { SetProperty(ref _memo, Names.Memo, value); } }

        #region Functional programming helpers

        /// <summary>
        /// Name is the only localized property, and it pairs with LocalizedColumns by array
        /// position: Names.Name matches LocData.Names.Name. Each access returns a new array, so a
        /// caller that changes it affects nothing stored.
        /// </summary>
        public virtual String[] LocalizedProperties { get { return new String[] { Names.Name}; } }
        public virtual String[] LocalizedColumns { get { return new String[] { LocData.Names.Name}; } }

        #region MandatoryFields
        /// <summary>
        /// Code is the only mandatory field, typed as string. The list is rebuilt on every access,
        /// so changes a caller makes to it are not kept.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.Code, typeof(string), "") }; } }
        #endregion

        #region Properties
        [DbIgnore]
        public String NameLocalized
        {
            get
            {
                // Looks up the localized value by the key Names.Name and also passes the stored
                // Name to the helper.
                return GetLocalizedValue(Names.Name, Name);
            }
        }


        /// <summary>
        /// The local folder when Folder_Id is empty or names it, else bound from Folder_Id; a value
        /// set through the setter is kept.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
            get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
            // The callback writes the Guid it receives through the internal Folder_Id setter, so
            // the stored id also goes through SetProperty. Because the setter is internal, code
            // outside the assembly cannot reassign the folder.
            internal set { Set<Folder>(ref _folder, value, p => Folder_Id = p); }
        }
        #region Private property backings for functional code
        /// <summary>
        /// Cache behind the Folder property; while it is non-null, Folder_Id returns its Id rather
        /// than _folder_Id.
        /// </summary>
        Folder _folder;
        #endregion
        #endregion
        #endregion
        #endregion
        #region Methods

        #region CloneObject
        /// <summary>
        /// Hides the base CloneObject with `new`, so a call through a base-typed reference will not
        /// reach this method. Folder_Id is read through its getter, so a cached folder's Id is the
        /// one copied. The _folder cache itself is not copied, so the clone resolves its folder
        /// again on first access.
        /// </summary>
        public new CodeNAE CloneObject()
        {
            return new CodeNAE()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Code = Code,
                Name = Name,
                LayoutOrder = LayoutOrder,
                ValidFrom = ValidFrom,
                ValidTo = ValidTo,
                IsHidden = IsHidden,
                MemoType = MemoType,
                Memo = Memo
            };

        }
        #endregion

        public override IDictionary<string, string> GetSubCodes()
        {

            var subProps = new List<SubPropertyInfo>();
            // Describes a single link: follow this record's Folder_Id to a Folder's Id and return
            // that folder's Code under the property name Folder. Here Folder.Names names the
            // Folder type, not the property of the same name.
            subProps.Add(new SubPropertyInfo() { FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = Names.Id, PropertyName = Names.Folder });


            // Passes this record's Id and the link description to the inherited generic helper,
            // which builds the returned dictionary.
            return GetSubCode<CodeNAE>(Id, subProps);
        }
        #endregion
    }
}
