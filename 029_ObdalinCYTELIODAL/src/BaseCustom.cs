using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>Base implementation of a custom entity</summary> 
    /// <remarks>Main difference between the BaseApp are:
    /// <para>1) BaseCustom doesnt have AuditLogIn, AuditLogOut, WBGeneral</para>
    /// <para>2) BaseCustom defines a Folder property instead of BusinessProvider</para>
    /// </remarks>
    public class BaseCustom : Obdalin.CYTELIO.OM.BaseOM, ICustomEntity, IHasId, IHasFolderId, IAuditLog, IVersionOM
    {
        #region Public Properties

        /// <summary>
        /// Names of the properties of a custom entity
        /// </summary>
        public new class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
        };

        private int _version;
        /// <summary>
        /// Get/Set the version representing the number of changes being done to this entity
        /// </summary>
        [ColumnAttribute(DbType = "int", AllowNull = false)]
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Obdalin.CYTELIO.DAL.BaseCustom.Names.Version, value); }
        }

        private Nullable<DateTime> _modified;
        /// <summary>
        /// Get/Set the date time of the last modification
        /// </summary>
        [ColumnAttribute(DbType = "datetime")]
        public virtual Nullable<DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Obdalin.CYTELIO.DAL.BaseCustom.Names.Modified, value); }
        }

        private Guid _modifiedBy;
        /// <summary>
        /// Get/Set the id of the person who modified this entity
        /// </summary>
        [ColumnAttribute(DbType = "uniqueidentifier")]
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Obdalin.CYTELIO.DAL.BaseCustom.Names.ModifiedBy, value); }
        }

        private Nullable<DateTime> _created;
        /// <summary>
        /// Get/Set the datetime when the entity was created
        /// </summary>
        [ColumnAttribute(DbType = "datetime")]
        public virtual Nullable<DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Obdalin.CYTELIO.DAL.BaseCustom.Names.Created, value); }
        }

        private Guid _createdBy;
        /// <summary>
        /// Get/Set the id of the person who created this entity
        /// </summary>
        [ColumnAttribute(DbType = "uniqueidentifier")]
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Obdalin.CYTELIO.DAL.BaseCustom.Names.CreatedBy, value); }
        }

        private Guid _folder_Id;
        /// <summary>
        /// Get/Set the id of the folder that the entity belongs to
        /// </summary>
        [ColumnAttribute(DbType = "uniqueidentifier", IsForeignKey = true, FK_ReferenceTable = typeof(Obdalin.CYTELIO.OM.Folder), FK_ReferenceColumn = "Id")]
        public virtual Guid Folder_Id
        {
            get
            {
                // Falls back to the stored id when no Folder object is attached.
                if (_folder == null) return _folder_Id;

                return _folder.Id;
            }
            internal set { SetProperty(ref _folder_Id, Obdalin.CYTELIO.DAL.BaseCustom.Names.Folder_Id, value); }
        }

        private Folder _folder;
        [ObdaLinSerializeIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // When no folder is attached, the local folder is used if the stored id is empty or matches it.
                if (_folder == null)
                {
                    Folder local = DataProviderUtilities.GetLocalFolder();
                    if (local != null && (_folder_Id == Guid.Empty || local.Id == _folder_Id))
                        _folder = local;
                }
                return _folder;
            }
            // Setting Folder also updates Folder_Id through the callback.
            internal set { Set(ref _folder, value, p => this.Folder_Id = p, false, "Folder"); }
        }
        #endregion


        /// <summary>
        /// Start binding an entity
        /// </summary>
        public void BindingStart(ResultState state = ResultState.Processed)
        {
            // Pairs with BindingEnd; every BindingStart call should be matched by one.
            this.BeginBinding(state);
        }

        /// <summary>
        /// Stop binding an entity
        /// </summary>
        public void BindingEnd()
        {
            this.EndBinding();
        }
    }
}
