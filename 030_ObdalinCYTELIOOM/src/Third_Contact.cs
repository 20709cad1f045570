/*
 * Third_Contact links a Third to a Contact, carrying audit fields, a folder id, four default-role
 * flags and an Index that orders it among a Third's contacts. Scalar setters go through
 * SetProperty with Names keys; the Third, Contact and Folder object properties pair with their
 * Guid columns through Bind and Set. GetMappings declares both references with
 * Cascade.OnlyReferences, the other side of Third's Contacts mapping, which uses Cascade.All and
 * orders these rows by Index. GetSubCodes looks up only the owning Third's code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public class Third_Contact : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Names
		/// <summary>
		/// Column and bound-object keys used by setters and mappings; Third_Id and Index are also
		/// read by Third's Contacts mapping and list binding.
		/// </summary>
		public class Names
		{
			#region Properties
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Third_Id { get { return "Third_Id"; } }
			public static string Contact_Id { get { return "Contact_Id"; } }
			public static string Address_Id { get { return "Address_Id"; } }
			public static string IsDefaultAccounting { get { return "IsDefaultAccounting"; } }
			public static string IsDefaultInvoicing { get { return "IsDefaultInvoicing"; } }
			public static string IsDefaultDelivery { get { return "IsDefaultDelivery"; } }
			public static string IsDefaultCommercial { get { return "IsDefaultCommercial"; } }
			public static string Index { get { return "Index"; } }
			public static string Third { get { return "Third"; } }
			public static string Contact { get { return "Contact"; } }
			public static string Address { get { return "Address"; } }
			public static string Folder { get { return "Folder"; } }
			#endregion
		}
		#endregion

		#region Member Variables
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _third_Id;
		private Guid _contact_Id;
		private bool _isDefaultAccounting;
		private bool _isDefaultInvoicing;
		private bool _isDefaultDelivery;
		private bool _isDefaultCommercial;
		/// <summary>
		/// Position among the owning Third's contacts; Third's mapping uses this column as
		/// OrderColumn.
		/// </summary>
		private int _index;
		private Third _third;
		private Contact _contact;
		private Folder _folder;
		#endregion

		/// <summary>
		/// Declares the Contact and Third references by their id columns, each with
		/// Cascade.OnlyReferences.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			return new List<MapItem>
			{
				new MapItem("Contact",typeof(Contact), Names.Contact_Id, Cascade.OnlyReferences),
				new MapItem("Third",typeof(Third), Names.Third_Id, Cascade.OnlyReferences),
			};
		}

		#region Properties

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
		/// <summary>
		/// Unlike Third.Folder_Id, this getter always returns the stored column; the internal
		/// setter is reached through the Folder setter's callback and CloneObject.
		/// </summary>
		public virtual Guid Folder_Id
		{
			get
			{
				return _folder_Id;
			}
			internal set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
		public virtual Guid Third_Id
		{
			get
			{
				return _third_Id;
			}
			set
			{
				SetProperty(ref _third_Id, Names.Third_Id, value);
			}
		}
		public virtual Guid Contact_Id
		{
			get
			{
				return _contact_Id;
			}
			set
			{
				SetProperty(ref _contact_Id, Names.Contact_Id, value);
			}
		}
		public virtual bool IsDefaultAccounting
		{
			get
			{
				return _isDefaultAccounting;
			}
			set
			{
				SetProperty(ref _isDefaultAccounting, Names.IsDefaultAccounting, value);
			}
		}
		public virtual bool IsDefaultInvoicing
		{
			get
			{
				return _isDefaultInvoicing;
			}
			set
			{
				SetProperty(ref _isDefaultInvoicing, Names.IsDefaultInvoicing, value);
			}
		}
		public virtual bool IsDefaultDelivery
		{
			get
			{
				return _isDefaultDelivery;
			}
			set
			{
				SetProperty(ref _isDefaultDelivery, Names.IsDefaultDelivery, value);
			}
		}
		public virtual bool IsDefaultCommercial
		{
			get
			{
				return _isDefaultCommercial;
			}
			set
			{
				SetProperty(ref _isDefaultCommercial, Names.IsDefaultCommercial, value);
			}
		}
		public virtual int Index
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

		#endregion

		#region Bind Object

		/// <summary>
		/// These bindings pass true as the last argument to Bind and Set, where Third's own
		/// bindings pass false.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
		public Third Third
		{
			get
			{
				return Bind(ref _third, Third_Id, true);
			}
			set
			{
				Set(ref _third, value, p => Third_Id = p, true);
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Contact", ColumnId = "Contact_Id", PropertyType = "Contact")]
		public Contact Contact
		{
			get
			{
				return Bind(ref _contact, Contact_Id, true);
			}
			set
			{
				Set(ref _contact, value, p => Contact_Id = p, true);
			}
		}

		/// <summary>
		/// Unlike Third.Folder, this reads through Bind on the stored Folder_Id, and its setter is
		/// public.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				return Bind(ref _folder, Folder_Id, true);
			}
			set
			{
				Set(ref _folder, value, p => Folder_Id = p, true);
			}
		}

		#endregion

		#region Public
		/// <summary>
		/// Copies the link's ids, flags and Index, Id included; the bound Third, Contact and Folder
		/// objects are not assigned on the copy.
		/// </summary>
		public Third_Contact CloneObject()
		{
			return new Third_Contact
			{
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				Third_Id = this.Third_Id,
				Contact_Id = this.Contact_Id,
				IsDefaultAccounting = this.IsDefaultAccounting,
				IsDefaultInvoicing = this.IsDefaultInvoicing,
				IsDefaultDelivery = this.IsDefaultDelivery,
				IsDefaultCommercial = this.IsDefaultCommercial,
				Index = this.Index,
			};
		}
		/// <summary>
		/// Describes only the Third reference, so the result covers the linked Third's Code and
		/// nothing for Contact or Folder.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var objectPropertiesInfo = new List<SubPropertyInfo>();

			SubPropertyInfo subObjectInfo = new SubPropertyInfo();
			subObjectInfo.FieldReturn = Third.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Third);
			subObjectInfo.PropertyReferenceFrom = Names.Third_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Third";
			objectPropertiesInfo.Add(subObjectInfo);
			return GetSubCode(Id, objectPropertiesInfo);
		}
		#endregion

	}
}
