/*
 * Stores a coded, named record that Item and AccountGroup rows point to through their
 * ItemAccountGroup_Id column. Each column is written through the base class's SetProperty under a
 * name from the nested Names class. Folder resolves the owning folder from Folder_Id, and two
 * lists load the pointing rows by this record's Id. Name is the one localized property, and
 * NameLocalized passes it through GetLocalizedValue. Code is the only mandatory field, CloneObject
 * copies the backed columns, and GetSubCodes requests only the folder's Code.
 */
using System;using System.Collections.Generic;using System.ComponentModel;using System.Linq;using System.Text;using Obdalin;using Obdalin.CYTELIO.OM.Logistics;using System.Threading;using System.Globalization;
namespace Obdalin.CYTELIO.OM.Accounting{
    /// <summary>
    /// Shares the id, version, audit and folder interfaces with GLTransHeader, and adds code and
    /// localization interfaces; LocalizedProperties, LocalizedColumns and NameLocalized are the
    /// localization members of this class.
    /// </summary>
    public class ItemAccountGroup : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId, ILocalized, ILocThird, ILocalizable    {
        #region Properties
        #region Basic properties
        /// <summary>
        /// Version
        /// </summary>	
        private int _version;/// <summary>
        /// Modified
        /// </summary>	
        private DateTime? _modified;/// <summary>
        /// ModifiedBy
        /// </summary>	
        private System.Guid _modifiedBy;/// <summary>
        /// Created
        /// </summary>	
        private DateTime? _created;/// <summary>
        /// CreatedBy
        /// </summary>	
        private System.Guid _createdBy;/// <summary>
        /// Folder_Id
        /// </summary>	
        private System.Guid _folder_Id;/// <summary>
        /// Code
        /// </summary>	
        private string _code;/// <summary>
        /// Name
        /// </summary>	
        private string _name;
        #endregion

        /// <summary>
        /// Version
        /// </summary>	
        public virtual int Version
        {
          get  { return  _version; }
          set	{ SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary>
        /// Modified
        /// </summary>	
        public virtual DateTime? Modified
        {
          get  { return  _modified; }
          set	{ SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary>
        /// ModifiedBy
        /// </summary>	
        public virtual System.Guid ModifiedBy
        {
          get  { return  _modifiedBy; }
          set	{ SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary>
        /// Created
        /// </summary>	
        public virtual DateTime? Created
        {
          get  { return  _created; }
          set	{ SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary>
        /// CreatedBy
        /// </summary>	
        public virtual System.Guid CreatedBy
        {
          get  { return  _createdBy; }
          set	{ SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary>
        /// Folder_Id
        /// </summary>	
        public virtual System.Guid Folder_Id
        {
          // Once _folder is non-null, reads ignore _folder_Id, so CloneObject copies the cached
          // folder's Id. The internal setter changes only the stored field.
          get  { return _folder == null ? _folder_Id : _folder.Id; }
		  internal set	{ SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
	    /// Code
	    /// </summary>	
	    public virtual string Code
	    {
		    get	 { return _code; }
		    set	{ SetProperty(ref _code, Names.Code, value); }
	    }

	/// <summary>
	/// Name
	/// </summary>	
	public virtual string Name
	{
		get	 { return _name; }
		set	{ SetProperty(ref _name, Names.Name, value); }
	}

        #region Localized properties
        //This region is for properties specific to the Localized interface

        public  virtual string[] LocalizedProperties
        {
            // A new one-element array is built on every read. This array and LocalizedColumns are
            // parallel, with Names.Name paired to LocData.Names.Name at index 0, so a further
            // localized property needs an entry at the same index in both arrays.
            get	 { return new string[] { Names.Name }; }
        }

        public  virtual string[] LocalizedColumns
        {
            get	 { return new string[] { LocData.Names.Name }; }
        }

        /// <summary>
        /// Passes the property name and the current Name to GetLocalizedValue. Name itself still
        /// holds the value stored in its column.
        /// </summary>
        [DbIgnore]
        public string NameLocalized { get { return GetLocalizedValue(Names.Name,Name); } } 
        #endregion

	#region Mapping
	#region Additional Mappings
    
        /// <summary>
        /// Code is mandatory
        /// </summary>	
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // A new list is built on every read, and it holds only Code, typed as string.
            get
            {
                return new List<MandatoryField>{
                     new MandatoryField(Names.Code, typeof(string), "")};
            }
        }
    	#endregion
        #endregion
        #region Semantic properties
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                // Bind is reached only while GetLocalFolder has returned null. After that, the
                // cached folder is returned directly.
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set	{ Set(ref _folder, value, p  => Folder_Id = p); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Items", IsList = true, PropertyType = "CYTELIO.OM.Logistics.Item", ReferenceColumn = "ItemAccountGroup_Id", ColumnId = "Id")]
        public virtual IList<Obdalin.CYTELIO.OM.Logistics.Item> Items
        {
            // Loads the Item rows whose ItemAccountGroup_Id equals this Id. No sort column is
            // given, and the flag is false in both BindList and SetList, unlike the GLTransactions
            // list.
            get { return BindList(ref _items, Obdalin.CYTELIO.OM.Logistics.Item.Names.ItemAccountGroup_Id, Id, false); }
            set { SetList(ref _items, value, false); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "AccountGroups", IsList = true, PropertyType = "AccountGroup", ReferenceColumn = "ItemAccountGroup_Id", ColumnId = "Id")]
        public virtual IList<AccountGroup> AccountGroups
        {
            // Same lookup for AccountGroup rows, using AccountGroup.Names.ItemAccountGroup_Id and
            // no sort column.
            get { return BindList(ref _accountGroups, AccountGroup.Names.ItemAccountGroup_Id, Id, false); }
            set { SetList(ref _accountGroups, value, false); }
        }

        #endregion

        #region PrivateMember
        private Folder _folder;        private IList<Obdalin.CYTELIO.OM.Logistics.Item> _items;        private IList<AccountGroup> _accountGroups;	
        #endregion

        /// <summary>
        /// Copies Id and all eight backed columns through the setters. The _folder, _items and
        /// _accountGroups caches stay null in the clone.
        /// </summary>
        public ItemAccountGroup CloneObject()
        {
            return new ItemAccountGroup()
            {
			Id = this.Id
			,
			Version = this.Version
			,
			Modified = this.Modified
			,
			ModifiedBy = this.ModifiedBy
			,
			Created = this.Created
			,
			CreatedBy = this.CreatedBy
			,
			Folder_Id = this.Folder_Id
			,
			Code = this.Code
			,
			Name = this.Name
};
        }

        /// <summary>
        /// Builds a single lookup that matches Folder_Id to Folder.Id and returns the folder's Code
        /// under Names.Folder. The result of GetSubCode for this Id is returned as is.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> fields = new List<SubPropertyInfo>();

            SubPropertyInfo field0 = new SubPropertyInfo();
            field0.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
            field0.ObjectPropertyType = typeof(Folder);
            field0.PropertyReferenceFrom = "Folder_Id";
            field0.PropertyReferenceTo = "Id";
            field0.PropertyName = Names.Folder;
            fields.Add(field0);
            return GetSubCode<ItemAccountGroup>(this.Id, fields);
        }

    #endregion
        #region Names class
        /// <summary>
        /// Each getter returns its own member name as text. The entries after Name do not
        /// correspond to backed fields of this class.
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

            public static string Folder_Id
            { 
                get { return "Folder_Id"; }
            }

            public static string Code
            { 
                get { return "Code"; }
            }

            public static string Name
            { 
                get { return "Name"; }
            }

            public static string Folder
            { 
                get { return "Folder"; }
            }

            public static string Items
            { 
                get { return "Items"; }
            }

            public static string AccountGroups
            { 
                get { return "AccountGroups"; }
            }

            public static string Localized
            { 
                get { return "Localized"; }
            }

            public static string NameLocalized
            { 
                get { return "NameLocalized"; }
            }
        }
        #endregion
    }
}
