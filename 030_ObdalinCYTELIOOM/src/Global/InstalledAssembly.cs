/*
 * Describes one installed assembly row: name and display name, level, optional index and size, a
 * short type code, a description, a Deleted flag that only code in the same assembly can set, and
 * keys to a licence, a folder and a parent assembly, plus version and audit columns. Setters go
 * through SetProperty with Names strings. The Licence, Folder and ChildInstalledAssembly
 * properties pair a cached object with its key via Bind and Set. Folder_Id is kept in step with an
 * attached Folder in both directions, and GetSubCodes asks the base class for the Code of the
 * linked licence and folder.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class InstalledAssembly : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		/// <summary>
		/// The setter is internal, so only code in this assembly can change the flag; CloneObject
		/// can copy it for that reason.
		/// </summary>
		private bool _deleted;
		private string _name;
		private string _displayName;
		private int _level;
		/// <summary>
		/// Index and Size are nullable, unlike Level, so a missing index or size stays
		/// distinguishable from zero.
		/// </summary>
		private int? _index;
		private long? _size;
		private short _type;
		private string _description;
		private Guid _licence_Id;
		private Guid _folder_Id;
		private Guid _parent_Id;

		/// <summary>
		/// Version of rows
		/// </summary>		
		public virtual int Version 
		{
			get
			{
				return _version;
			}
			set
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}
		/// <summary>
		/// Date of modification
		/// </summary>		
		public virtual DateTime? Modified 
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}
		/// <summary>
		/// Identifier of the user who modified the row
		/// </summary>		
		public virtual Guid ModifiedBy 
		{
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
		/// <summary>
		/// Date of creation
		/// </summary>		
		public virtual DateTime? Created 
		{
			get
			{
				return _created;
			}
			set
			{
				SetProperty(ref _created, Names.Created, value);
			}
		}
		/// <summary>
		/// Identifier of the user who created the row
		/// </summary>		
		public virtual Guid CreatedBy 
		{
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
		public virtual bool Deleted 
		{
			get
			{
				return _deleted;
			}
			 internal set
			{
				SetProperty(ref _deleted, Names.Deleted, value);
			}
		}
		public virtual string Name 
		{
			get
			{
				return _name;
			}
			set
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}
		public virtual string DisplayName 
		{
			get
			{
				return _displayName;
			}
			set
			{
				SetProperty(ref _displayName, Names.DisplayName, value);
			}
		}
		public virtual int Level 
		{
			get
			{
				return _level;
			}
			set
			{
				SetProperty(ref _level, Names.Level, value);
			}
		}
		public virtual int? Index 
		{
			get
			{
				return _index;
			}
			set
			{
				SetProperty(ref _index, Names.Index, value);
			}
		}
		public virtual long? Size 
		{
			get
			{
				return _size;
			}
			set
			{
				SetProperty(ref _size, Names.Size, value);
			}
		}
		public virtual short Type 
		{
			get
			{
				return _type;
			}
			set
			{
				SetProperty(ref _type, Names.Type, value);
			}
		}
		public virtual string Description 
		{
			get
			{
				return _description;
			}
			set
			{
				SetProperty(ref _description, Names.Description, value);
			}
		}
		public virtual Guid Licence_Id 
		{
			get
			{
				return _licence_Id;
			}
			set
			{
				SetProperty(ref _licence_Id, Names.Licence_Id, value);
			}
		}
		public virtual Guid Folder_Id 
		{
			get
			{
				// An attached Folder wins over the stored key. With _folder_Id = A and a cached
				// Folder whose Id is B, this returns B, and both CloneObject and the Folder
				// binding then see B.
				return _folder != null ? _folder.Id : _folder_Id;
			}
			set
			{
				// A different key drops the attached Folder, which then binds from the new key.
				if (_folder != null && _folder.Id != value) _folder = null;
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		public virtual Guid Parent_Id 
		{
			get
			{
				return _parent_Id;
			}
			set
			{
				SetProperty(ref _parent_Id, Names.Parent_Id, value);
			}
		}

		/// <summary>
		/// Only Name is required. A new list is built on every read, and the literal "Name" must
		/// match the property if it is renamed.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get { return new System.Collections.Generic.List<MandatoryField>
               {
                              new MandatoryField("Name", typeof(String), "")
                    }; }
		}
		#region Implementation of IBind
		private Licence _licence;		
		/// <summary>
		/// Licence object relative to Licence_Id.
		/// </summary>		
		[DbIgnore()]
		[MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
		public Licence Licence
		{
			get
			{				
				return Bind(ref _licence, Licence_Id, false, Names.Licence);
			}
			set
			{
				Set(ref _licence, value, (p) => Licence_Id = p, false, Names.Licence);
			}
		}
		/// <summary>
		/// When set, this cached folder overrides _folder_Id in the Folder_Id getter. The Folder
		/// property carries both ObdaLinSerializeIgnore and DbIgnore, while Licence carries only
		/// DbIgnore.
		/// </summary>
		private Folder _folder;		
		/// <summary>
		/// Folder object relative to Folder_Id.
		/// </summary>		
		[ObdaLinSerializeIgnore()]
        [DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{				
				// Binds from the Folder_Id getter, which returns the cached folder's own Id when
				// one is present, so in that case the key passed here matches _folder.
				return Bind(ref _folder, Folder_Id, false, Names.Folder);
			}
			set
			{
				Set(ref _folder, value, (p) => Folder_Id = p, false, Names.Folder);
			}
		}
		/// <summary>
		/// Linked through Parent_Id. Its Bind and Set calls use the literal
		/// "ChildInstalledAssembly", the same string as the MetaInfo PropertyName, rather than a
		/// Names member.
		/// </summary>
		private InstalledAssembly _childInstalledAssembly;		
		/// <summary>
		/// InstalledAssembly object relative to Parent_Id.
		/// </summary>		
		[DbIgnore()]
		[MetaInfo(PropertyName = "ChildInstalledAssembly", ColumnId = "Parent_Id", PropertyType = "InstalledAssembly")]
		public InstalledAssembly ChildInstalledAssembly
		{
			get
			{				
				return Bind(ref _childInstalledAssembly, Parent_Id, false, "ChildInstalledAssembly");
			}
			set
			{
				Set(ref _childInstalledAssembly, value, (p) => Parent_Id = p, false, "ChildInstalledAssembly");
			}
		}
		#endregion

		#region Methods

		public InstalledAssembly CloneObject()
		{
			// Copies scalar values only, leaving the cached Licence, Folder and child assembly
			// unset. Folder_Id is read through its getter, so cloning an object with a Folder
			// attached gives the clone that folder's Id as its key.
			return new InstalledAssembly { Id = Id,Version =  Version,Modified =  Modified,ModifiedBy =  ModifiedBy,Created =  Created,CreatedBy =  CreatedBy,Deleted =  Deleted,Name =  Name,DisplayName =  DisplayName,Level =  Level,Index =  Index,Size =  Size,Type =  Type,Description =  Description,Licence_Id =  Licence_Id,Folder_Id =  Folder_Id,Parent_Id =  Parent_Id};
		}

		/// <summary>
		/// Lists one lookup per linked type. Each entry pairs this object's key column
		/// (PropertyReferenceFrom) with the target's Id (PropertyReferenceTo) and names the
		/// target's Code as the field to return. The list is then handed, with this Id, to
		/// GetSubCode. Parent_Id has no entry.
		/// </summary>
		public override IDictionary<string,string>GetSubCodes()
		{
			List<SubPropertyInfo> subPropertieNames = new List<SubPropertyInfo>();
                subPropertieNames.Add(new SubPropertyInfo()
                {
                	FieldReturn = Licence.Names.Code,
                    ObjectPropertyType = typeof (Licence),
                    PropertyReferenceFrom = Names.Licence_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = "Licence"
                });
					subPropertieNames.Add(new SubPropertyInfo()
                {
                	FieldReturn = Folder.Names.Code,
                    ObjectPropertyType = typeof (Folder),
                    PropertyReferenceFrom = Names.Folder_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = "Folder"
                });
			return GetSubCode<InstalledAssembly>(Id,subPropertieNames);
		}
    	#endregion

		/// <summary>
		/// Each constant equals its property name. SetProperty, Bind and Set receive these strings,
		/// so the names are kept in one place.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Deleted { get { return "Deleted"; } }
			public static string Name { get { return "Name"; } }
			public static string DisplayName { get { return "DisplayName"; } }
			public static string Level { get { return "Level"; } }
			public static string Index { get { return "Index"; } }
			public static string Size { get { return "Size"; } }
			public static string Type { get { return "Type"; } }
			public static string Description { get { return "Description"; } }
			public static string Licence_Id { get { return "Licence_Id"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Parent_Id { get { return "Parent_Id"; } }
			public static string Licence { get { return "Licence"; } }
			public static string Folder { get { return "Folder"; } }
			public static string Parent { get { return "Parent"; } }
		}
    }
}
