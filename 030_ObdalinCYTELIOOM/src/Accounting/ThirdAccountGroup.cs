using System;
using System.Data.SqlTypes;
using Obdalin.CYTELIO.OM;

using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Accounting

{
    /// <summary>
    /// ThirdAccountGroup is a business object stored in the ThirdAccountGroup table
    /// </summary>
    public class ThirdAccountGroup : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird
    {
        /// <summary>
        /// Fields start at type defaults; _inputType starts at the default InputOperationType
        /// value, which still has to meet the mandatory check below.
        /// </summary>
        private int _version = default(int);
        private DateTime? _modified = default(DateTime?);
        private Guid _modifiedBy = default(Guid);
        private DateTime? _created = default(DateTime?);
        private Guid _createdBy = default(Guid);
        private Guid _folder_Id = default(Guid);
        private string _code = default(string);
        private string _name = default(string);
        private InputOperationType _inputType = default(InputOperationType);
        private Folder _folder;

        /// <summary>
        /// Constructor of the ThirdAccountGroup object
        /// </summary>
        public ThirdAccountGroup() { }

        /// <summary>
        /// Creates a copy of this object
        /// </summary>
        public ThirdAccountGroup CloneObject()
        {
            // Copies only scalar values and Folder_Id; the cached folder and the AccountGroups
            // list are not copied, so the copy rebinds them on first access.
            return new ThirdAccountGroup()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Code = this.Code,
                Name = this.Name,
                InputType = this.InputType
                
            };
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets Version property
        /// </summary>
        public virtual int Version { get { return _version; } set { SetProperty<int>(ref _version, Names.Version, value); } }

        /// <summary>
        /// Gets or sets Modified property
        /// </summary>
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty<DateTime?>(ref _modified, Names.Modified, value); } }

        /// <summary>
        /// Gets or sets ModifiedBy property
        /// </summary>
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } }

        /// <summary>
        /// Gets or sets Created property
        /// </summary>
        public virtual DateTime? Created { get { return _created; } set { SetProperty<DateTime?>(ref _created, Names.Created, value); } }

        /// <summary>
        /// Gets or sets CreatedBy property
        /// </summary>
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } }

        /// <summary>
        /// Gets or sets Folder_Id property
        /// </summary>
        public virtual Guid Folder_Id { get { return _folder != null ? _folder.Id : _folder_Id; } internal set { SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } }

        /// <summary>
        /// Gets or sets Code property
        /// </summary>
        public virtual string Code { get { return _code; } set { SetProperty<string>(ref _code, Names.Code, value); } }

        /// <summary>
        /// Gets or sets Name property
        /// </summary>
        public virtual string Name { get { return _name; } set { SetProperty<string>(ref _name, Names.Name, value); } }

        /// <summary>
        /// Gets or sets InputType property
        /// </summary>
        public virtual InputOperationType InputType { get { return _inputType; } set { SetProperty<InputOperationType>(ref _inputType, Names.InputType, value); } }




        /// <summary>
        /// Get properties to be localized
        /// </summary>
        public virtual String[] LocalizedProperties
        {
            get
            {
                // A fresh array each read; its single entry pairs by position with
                // LocalizedColumns.
                return new String[]
                {
                    Names.Name
                };
            }
        }

        /// <summary>
        /// Get columns to be localized
        /// </summary>
        public virtual String[] LocalizedColumns
        {
            get
            {
                return new String[]
                {
                    LocData.Names.Name
                };
            }
        }


        /// <summary>
        /// Get a dictionary of sub code for a given object associating the fieldreturn to a value. Supposes the object has been loaded with GetSubProperties(true)
        /// </summary>
        public override System.Collections.Generic.IDictionary<String, String> GetSubCodes()
        {
            // Only the folder link is resolved here, since this class has no other foreign keys.
            System.Collections.Generic.List<SubPropertyInfo> subProperties = new System.Collections.Generic.List<SubPropertyInfo>();

            SubPropertyInfo spinfo__1 = new SubPropertyInfo();
            spinfo__1.FieldReturn = Folder.Names.Code;
            spinfo__1.ObjectPropertyType = typeof(Folder);
            spinfo__1.PropertyReferenceFrom = Names.Folder_Id;
            spinfo__1.PropertyReferenceTo = "Id";
            spinfo__1.PropertyName = "Folder";
            subProperties.Add(spinfo__1);


            // Keyed by Id, so the result depends on the object being saved.
            return GetSubCode<ThirdAccountGroup>(Id, subProperties);
        }



        /// <summary>
        /// Provide mandatory fields of ThirdAccountGroup as an attribute, providing a default text and the type information
        /// <seealso cref="BaseOM.Validate()"/>
        /// <seealso cref="MandatoryField"/>
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                // InputType is mandatory, so its default value is still checked by Validate.
                return new System.Collections.Generic.List<MandatoryField>()
                {new MandatoryField("Code",typeof(String),""), new MandatoryField("InputType",typeof(InputOperationType),"")};
            }
        }
        #endregion

        #region Third Properties
        /// <summary>
        /// Get a localized Name (depends on system locale). Depends on Name
        /// </summary>
        [DbIgnore]
        public String NameLocalized { get { return GetLocalizedValue(Names.Name, Name); } }


        /// <summary>
        /// Gets or sets Folder
        /// </summary>
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        [ObdaLinSerializeIgnore()]
        [DbIgnore]
        public Folder Folder
        {
            get
            {

                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder");
            }

        }


        /// <summary>
        /// Child rows are matched on AccountGroup.ThirdAccountGroup_Id equal to this object's Id.
        /// </summary>
        private IList<AccountGroup> _accountGroups;
        /// <summary>
        /// Gets or sets AccountGroups
        /// </summary>
        [MetaInfo(PropertyName = "AccountGroups", IsList = true, PropertyType = "AccountGroup", ReferenceColumn = "ThirdAccountGroup_Id", ColumnId = "Id")]
        [DbIgnore]
        public virtual IList<AccountGroup> AccountGroups
        {
            get
            {
                // Binds the list on demand by this Id, so a new group with an empty Id binds
                // against the empty Guid.
                return BindList<AccountGroup>(ref _accountGroups, AccountGroup.Names.ThirdAccountGroup_Id, this.Id);
            }
            set
            {
                // Replaces the cached list; the false argument is passed through to SetList as
                // given.
                SetList<IList<AccountGroup>>(ref _accountGroups, value, false, "AccountGroups");
                

            }

        }
        #endregion

        #region Names
        /// <summary>
        /// Names of the properties of ThirdAccountGroup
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
            public static string InputType { get { return "InputType"; } }
            public static string Folder { get { return "Folder"; } }
            public static string AccountGroups { get { return "AccountGroups"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }
        #endregion

    }

}
