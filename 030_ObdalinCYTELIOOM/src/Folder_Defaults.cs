/*
 * Stores one folder's default references: four category ids that each resolve to a FolderCategory,
 * and a central account type id that only ever stays an id. Category objects are resolved lazily
 * through Bind from their ids, and assigning one goes through Set with a callback that writes its
 * id. The folder link behaves as in the other folder-owned entities, a held Folder overriding the
 * stored id, and CloneObject copies ids only. GetSubCodes yields null, so no code lookups are
 * defined for this entity.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    [Serializable]
	public class Folder_Defaults : BaseOM, IHasId, IHasFolderId
	{
        #region Field

        /// <summary>
        /// Six Guid ids are persisted; the five object fields after them only cache what the
        /// lookups or setters produced.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _customerCategory_Id;
        private System.Guid _supplierCategory_Id;
        private System.Guid _aLCategory_Id;
        private System.Guid _gLCategory_Id;
        /// <summary>
        /// Has no object counterpart, so only the id is ever available for the central account
        /// type.
        /// </summary>
        private System.Guid _centralAccountType_Id;
        private Folder _folder;
        private FolderCategory _customerCategory;
        private FolderCategory _supplierCategory;
        private FolderCategory _aLCategory;
        private FolderCategory _gLCategory;

        #endregion
        #region Public Properties
        /// <summary>
        /// Once a Folder object is held, its Id wins over the stored _folder_Id.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get
            {
                if (_folder == null)
                    return _folder_Id;
                return _folder.Id;
            }
            // Writes only _folder_Id; while _folder is non-null the getter still returns the held
            // folder's Id.
            internal set
            {
                SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// The four category id setters are public and, like the rest, go through SetProperty with
        /// their Names key; they do not touch the cached category object.
        /// </summary>
        public virtual System.Guid CustomerCategory_Id
        {
            get
            {
                return _customerCategory_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _customerCategory_Id, Names.CustomerCategory_Id, value);
            }
        }

        public virtual System.Guid SupplierCategory_Id
        {
            get
            {
                return _supplierCategory_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _supplierCategory_Id, Names.SupplierCategory_Id, value);
            }
        }

        public virtual System.Guid ALCategory_Id
        {
            get
            {
                return _aLCategory_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _aLCategory_Id, Names.ALCategory_Id, value);
            }
        }

        public virtual System.Guid GLCategory_Id
        {
            get
            {
                return _gLCategory_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _gLCategory_Id, Names.GLCategory_Id, value);
            }
        }

        public virtual System.Guid CentralAccountType_Id
        {
            get
            {
                return _centralAccountType_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _centralAccountType_Id, Names.CentralAccountType_Id, value);
            }
        }
		/// <summary>
		/// The local folder when Folder_Id is empty or names it, else bound from Folder_Id. The
		/// attributes keep it out of the database and out of serialization.
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public  Folder Folder
		{
			 get 
			{
                // GetLocalFolder is given the raw _folder_Id, not the getter's value, and is asked
                // only while no folder is cached.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
					// Falls back to Bind with the same raw id only when the local-folder lookup
					// gave null.
					return _folder ?? Bind(ref _folder, _folder_Id);
            }
			internal set
            {
                Set(ref _folder, value, (p) => Folder_Id = p, false);
            }
		}
		
		/// <summary>
		/// The four category properties share one pattern: Bind from the id property on read, Set
		/// with an id-writing callback on write; unlike Folder they carry DbIgnore but not
		/// ObdaLinSerializeIgnore, and their setters are public.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="CustomerCategory", ColumnId="CustomerCategory_Id", PropertyType="FolderCategory")]
		public  FolderCategory CustomerCategory
		{
			 get 
			{
                return Bind(ref _customerCategory, CustomerCategory_Id);
            }
			 set
            {
                Set(ref _customerCategory, value, (p) => CustomerCategory_Id = p, false);
            }
		}
		
		[DbIgnore]
		[MetaInfo(PropertyName="SupplierCategory", ColumnId="SupplierCategory_Id", PropertyType="FolderCategory")]
		public  FolderCategory SupplierCategory
		{
			 get 
			{
                return Bind(ref _supplierCategory, SupplierCategory_Id);
            }
			 set
            {
                Set(ref _supplierCategory, value, (p) => SupplierCategory_Id = p, false);
            }
		}
		
		[DbIgnore]
		[MetaInfo(PropertyName="ALCategory", ColumnId="ALCategory_Id", PropertyType="FolderCategory")]
		public  FolderCategory ALCategory
		{
			 get 
			{
                return Bind(ref _aLCategory, ALCategory_Id);
            }
			 set
            {
                Set(ref _aLCategory, value, (p) => ALCategory_Id = p, false);
            }
		}
		
		[DbIgnore]
		[MetaInfo(PropertyName="GLCategory", ColumnId="GLCategory_Id", PropertyType="FolderCategory")]
		public  FolderCategory GLCategory
		{
			 get 
			{
                return Bind(ref _gLCategory, GLCategory_Id);
            }
			 set
            {
                Set(ref _gLCategory, value, (p) => GLCategory_Id = p, false);
            }
		}

		#endregion
		#region Clone Functions

		/// <summary>
		/// Copies ids only, never the cached objects, so the clone binds its categories anew on
		/// first read. Folder_Id is copied through its getter, so it reflects a held Folder.
		/// </summary>
		public Folder_Defaults CloneObject()
		{
			Folder_Defaults objOut = new Folder_Defaults(); 
			// The internal Folder_Id setter is reachable here; the clone holds no Folder object,
			// so its Folder_Id reads back exactly this copied value.
			objOut.Folder_Id = Folder_Id;
			objOut.CustomerCategory_Id = CustomerCategory_Id;
			objOut.SupplierCategory_Id = SupplierCategory_Id;
			objOut.ALCategory_Id = ALCategory_Id;
			objOut.GLCategory_Id = GLCategory_Id;
			// CentralAccountType_Id is copied like the category ids, so every persisted id reaches
			// the clone.
			objOut.CentralAccountType_Id = CentralAccountType_Id;
			objOut.Id = Id; 

			return objOut;
		}

		#endregion
		#region Sub Code Function

		/// <summary>
		/// Returns null rather than an empty dictionary, so callers must handle null for this
		/// entity.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
		    return null;
		}

		#endregion

		#region Names Struct

        /// <summary>
        /// Key strings used by the setters; the object-property keys (Folder and the four
        /// categories) name members that are not stored.
        /// </summary>
        public class Names
        {
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string CustomerCategory_Id { get { return "CustomerCategory_Id"; } }
            public static string SupplierCategory_Id { get { return "SupplierCategory_Id"; } }
            public static string ALCategory_Id { get { return "ALCategory_Id"; } }
            public static string GLCategory_Id { get { return "GLCategory_Id"; } }
            public static string CentralAccountType_Id { get { return "CentralAccountType_Id"; } }
			public  static string Id { get { return "Id"; } }
			public  static string Folder { get { return "Folder"; } }
			public  static string CustomerCategory { get { return "CustomerCategory"; } }
			public  static string SupplierCategory { get { return "SupplierCategory"; } }
			public  static string ALCategory { get { return "ALCategory"; } }
			public  static string GLCategory { get { return "GLCategory"; } }
        }

		#endregion
    }
}
