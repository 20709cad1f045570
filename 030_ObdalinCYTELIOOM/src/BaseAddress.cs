#region NameSpaces ...

using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Linq;
using Obdalin.CYTELIO.OM;


#endregion NameSpaces

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Base for postal address objects; column setters record changes through SetProperty so only
    /// assigned columns are reported in UpdatedProperties.
    /// </summary>
    public abstract class BaseAddress : BaseOM, IHasId, IVersionOM, IMemo, IAuditLog, IHasFolderId, IComponent
	{

		#region Definition of Reverse Properties ...

		/// <summary>
		/// Thirds
		/// </summary>
		private IList<Third_Address> _thirds;

		/// <title>
		/// Thirds
		/// </title>
		[DbIgnore]
		public virtual IList<Third_Address> Thirds
		{
			get
			{
				// Loaded on first read by filtering Third_Address on Address_Id; while Id is empty
				// the filter value is empty, nothing is queried and an empty list comes back.
				return this.BindList<Third_Address>(ref _thirds, Third_Address.Names.Address_Id, Id, false);
			}
			set
			{
				// Assigning the list does not record a change, and a later read reloads it when
				// the object is dirty and this property has not yet been refreshed.
				_thirds = value;
			}
		}

		#endregion

	     #region Definition of Columns ...

		/// <summary>
		/// Version
		/// </summary>
		private int _version ;

		/// <title>
		/// Version
		/// </title>
		public virtual int Version
		{
			get 
			{ 
				 return _version; 
			} 
			set 
			{
				this.SetProperty<int>(ref _version, Names.Version, value);
			}
		}

		/// <summary>
		/// Modified
		/// </summary>
		private System.Nullable<DateTime> _modified ;

		/// <title>
		/// Modified
		/// </title>
		public virtual System.Nullable<DateTime> Modified
		{
			get 
			{ 
				 return _modified; 
			} 
			set 
			{
				this.SetProperty<System.Nullable<DateTime>>(ref _modified, Names.Modified, value);
			}
		}

		/// <summary>
		/// ModifiedBy
		/// </summary>
		private Guid _modifiedBy ;

		/// <title>
		/// ModifiedBy
		/// </title>
		public virtual Guid ModifiedBy
		{
			get 
			{ 
				 return _modifiedBy; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}

		/// <summary>
		/// Created
		/// </summary>
		private System.Nullable<DateTime> _created ;

		/// <title>
		/// Created
		/// </title>
		public virtual System.Nullable<DateTime> Created
		{
			get 
			{ 
				 return _created; 
			} 
			set 
			{
				this.SetProperty<System.Nullable<DateTime>>(ref _created, Names.Created, value);
			}
		}

		/// <summary>
		/// CreatedBy
		/// </summary>
		private Guid _createdBy ;

		/// <title>
		/// CreatedBy
		/// </title>
		public virtual Guid CreatedBy
		{
			get 
			{ 
				 return _createdBy; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value);
			}
		}

		/// <summary>
		/// Folder_Id
		/// </summary>
		private Guid _folder_Id ;

		/// <title>
		/// Folder_Id
		/// </title>
		public virtual Guid Folder_Id
		{
			get 
			{
				// Once a Folder object is attached its Id wins over the stored column, so the two
				// cannot disagree when the Folder is assigned after the column.
				if ( this._folder != null ) {
					return _folder.Id;
				} else {
					return  _folder_Id;
				}
			} 
			// Only the Folder setter and code in the same assembly may change the folder column.
			internal set 
			{
				this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value);
			}
		}

		/// <summary>
		/// Country_Id
		/// </summary>
		private Guid _country_Id ;

		/// <title>
		/// Country_Id
		/// </title>
		public virtual Guid Country_Id
		{
			get 
			{ 
				 return _country_Id; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _country_Id, Names.Country_Id, value);
			}
		}

		/// <summary>
		/// Address1
		/// </summary>
		private string _address1 ;

		/// <title>
		/// Address1
		/// </title>
		public virtual string Address1
		{
			get 
			{ 
				 return _address1; 
			} 
			set 
			{
				this.SetProperty<string>(ref _address1, Names.Address1, value);
			}
		}

		/// <summary>
		/// Address2
		/// </summary>
		private string _address2 ;

		/// <title>
		/// Address2
		/// </title>
		public virtual string Address2
		{
			get 
			{ 
				 return _address2; 
			} 
			set 
			{
				this.SetProperty<string>(ref _address2, Names.Address2, value);
			}
		}

		/// <summary>
		/// Town
		/// </summary>
		private string _town ;

		/// <title>
		/// Town
		/// </title>
		public virtual string Town
		{
			get 
			{ 
				 return _town; 
			} 
			set 
			{
				this.SetProperty<string>(ref _town, Names.Town, value);
			}
		}

		/// <summary>
		/// Zip
		/// </summary>
		private string _zip ;

		/// <title>
		/// Zip
		/// </title>
		public virtual string Zip
		{
			get 
			{ 
				 return _zip; 
			} 
			set 
			{
				this.SetProperty<string>(ref _zip, Names.Zip, value);
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		private string _name ;

		/// <title>
		/// Name
		/// </title>
		public virtual string Name
		{
			get 
			{ 
				 return _name; 
			} 
			set 
			{
				this.SetProperty<string>(ref _name, Names.Name, value);
			}
		}

		/// <summary>
		/// Number
		/// </summary>
		private string _number ;

		/// <title>
		/// Number
		/// </title>
		public virtual string Number
		{
			get 
			{ 
				 return _number; 
			} 
			set 
			{
				this.SetProperty<string>(ref _number, Names.Number, value);
			}
		}

		/// <summary>
		/// Box
		/// </summary>
		private string _box ;

		/// <title>
		/// Box
		/// </title>
		public virtual string Box
		{
			get 
			{ 
				 return _box; 
			} 
			set 
			{
				this.SetProperty<string>(ref _box, Names.Box, value);
			}
		}

		/// <summary>
		/// PhoneNo
		/// </summary>
		private string _phoneNo ;

		/// <title>
		/// PhoneNo
		/// </title>
		public virtual string PhoneNo
		{
			get 
			{ 
				 return _phoneNo; 
			} 
			set 
			{
				this.SetProperty<string>(ref _phoneNo, Names.PhoneNo, value);
			}
		}

		/// <summary>
		/// FaxNo
		/// </summary>
		private string _faxNo ;

		/// <title>
		/// FaxNo
		/// </title>
		public virtual string FaxNo
		{
			get 
			{ 
				 return _faxNo; 
			} 
			set 
			{
				this.SetProperty<string>(ref _faxNo, Names.FaxNo, value);
			}
		}

		/// <summary>
		/// MemoType
		/// </summary>
		private MemoType _memoType ;

		/// <title>
		/// MemoType
		/// </title>
		public virtual MemoType MemoType
		{
			get 
			{ 
				 return _memoType; 
			} 
			set 
			{
				this.SetProperty<MemoType>(ref _memoType, Names.MemoType, value);
			}
		}

		/// <summary>
		/// Memo
		/// </summary>
		private string _memo ;

		/// <title>
		/// Memo
		/// </title>
		public virtual string Memo
		{
			get 
			{ 
				 return _memo; 
			} 
			set 
			{
				this.SetProperty<string>(ref _memo, Names.Memo, value);
			}
		}

		/// <summary>
		/// Owner_Id
		/// </summary>
		private Guid _owner_Id ;

		/// <title>
		/// Owner_Id
		/// </title>
		public virtual Guid Owner_Id
		{
			get 
			{ 
				 return _owner_Id; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _owner_Id, Names.Owner_Id, value);
			}
		}

		#endregion

		#region Definition of Properties ...

		/// <title>
		/// Folder
		/// </title>
		private Folder _folder;

		/// <summary>
		/// Folder
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public Folder Folder
		{
			get
			{
				// Loaded lazily from Folder_Id; when no folder is set and the stored one is empty
				// or local, the local folder is used.
				if ( this._folder == null )
					_folder = DataProviderUtilities.GetLocalFolder(this._folder_Id) ;
				return _folder ?? this.Bind<Folder>(ref _folder, Folder_Id);
			}
			internal set 
			{
				// The setter writes the new folder's Id into Folder_Id, or an empty Guid when the
				// value is null.
				this.Set<Folder>(ref _folder, value, p => { this.Folder_Id = p; } );
			}
		}

		/// <title>
		/// Country
		/// </title>
		private Country _country;

		/// <summary>
		/// Country
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "Country", ColumnId="Country_Id", PropertyType="Country")]
		public Country Country
		{
			get
			{
				// Loaded lazily from Country_Id; an empty Country_Id leaves the reference null
				// unless the object is dirty.
				return this.Bind<Country>(ref _country, Country_Id);
			}
			set 
			{
				// Keeps Country_Id in step with the assigned object, so a null country clears the
				// column to an empty Guid.
				this.Set<Country>(ref _country, value, p => { this.Country_Id = p; } );
			}
		}

		#endregion

		#region Definition of functions

		/// <summary>
		/// Describes how to reach the Code column of each referenced row, folder through Folder_Id
		/// and country through Country_Id, both matched on the target's Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> lstSubPropertyInfos = new List<SubPropertyInfo>();

			SubPropertyInfo folderInfo = new SubPropertyInfo();
			folderInfo.FieldReturn = Folder.Names.Code;
			folderInfo.ObjectPropertyType = typeof(Folder);
			folderInfo.PropertyReferenceFrom = Names.Folder_Id;
			folderInfo.PropertyReferenceTo = "Id";
			folderInfo.PropertyName = "Folder";
			lstSubPropertyInfos.Add(folderInfo);

			SubPropertyInfo countryInfo = new SubPropertyInfo();
			countryInfo.FieldReturn = Country.Names.Code;
			countryInfo.ObjectPropertyType = typeof(Country);
			countryInfo.PropertyReferenceFrom = Names.Country_Id;
			countryInfo.PropertyReferenceTo = "Id";
			countryInfo.PropertyName = "Country";
			lstSubPropertyInfos.Add(countryInfo);

			// Each SubPropertyInfo maps a PropertyName to the Code returned for it, so the names
			// here must match the navigation properties.
			return this.GetSubCode<Address>(Id, lstSubPropertyInfos);
		}

		#endregion

		#region Definition of Name Paths ...

		/// <summary>
		/// Column and property names as strings; SetProperty, BindList and GetSubCodes key their
		/// tracking on these values, so renaming one changes change tracking and queries.
		/// </summary>
		public class Names
		{
			/// <title>
			/// Id
			/// </title>
			public static string Id
			{
				get
				{
					return "Id";
				}
			}
			/// <title>
			/// Version
			/// </title>
			public static string Version
			{
				get
				{
					return "Version";
				}
			}
			/// <title>
			/// Modified
			/// </title>
			public static string Modified
			{
				get
				{
					return "Modified";
				}
			}
			/// <title>
			/// ModifiedBy
			/// </title>
			public static string ModifiedBy
			{
				get
				{
					return "ModifiedBy";
				}
			}
			/// <title>
			/// Created
			/// </title>
			public static string Created
			{
				get
				{
					return "Created";
				}
			}
			/// <title>
			/// CreatedBy
			/// </title>
			public static string CreatedBy
			{
				get
				{
					return "CreatedBy";
				}
			}
			/// <title>
			/// Folder_Id
			/// </title>
			public static string Folder_Id
			{
				get
				{
					return "Folder_Id";
				}
			}
			/// <title>
			/// Country_Id
			/// </title>
			public static string Country_Id
			{
				get
				{
					return "Country_Id";
				}
			}
			/// <title>
			/// Address1
			/// </title>
			public static string Address1
			{
				get
				{
					return "Address1";
				}
			}
			/// <title>
			/// Address2
			/// </title>
			public static string Address2
			{
				get
				{
					return "Address2";
				}
			}
			/// <title>
			/// Town
			/// </title>
			public static string Town
			{
				get
				{
					return "Town";
				}
			}
			/// <title>
			/// Zip
			/// </title>
			public static string Zip
			{
				get
				{
					return "Zip";
				}
			}
			/// <title>
			/// Name
			/// </title>
			public static string Name
			{
				get
				{
					return "Name";
				}
			}
			/// <title>
			/// Number
			/// </title>
			public static string Number
			{
				get
				{
					return "Number";
				}
			}
			/// <title>
			/// Box
			/// </title>
			public static string Box
			{
				get
				{
					return "Box";
				}
			}
			/// <title>
			/// PhoneNo
			/// </title>
			public static string PhoneNo
			{
				get
				{
					return "PhoneNo";
				}
			}
			/// <title>
			/// FaxNo
			/// </title>
			public static string FaxNo
			{
				get
				{
					return "FaxNo";
				}
			}
			/// <title>
			/// MemoType
			/// </title>
			public static string MemoType
			{
				get
				{
					return "MemoType";
				}
			}
			/// <title>
			/// Memo
			/// </title>
			public static string Memo
			{
				get
				{
					return "Memo";
				}
			}
			/// <title>
			/// Owner_Id
			/// </title>
			public static string Owner_Id
			{
				get
				{
					return "Owner_Id";
				}
			}
			/// <title>
			/// Folder
			/// </title>
			public static string Folder
			{
				get
				{
					return "Folder";
				}
			}
			/// <title>
			/// Country
			/// </title>
			public static string Country
			{
				get
				{
					return "Country";
				}
			}
		}

		#endregion


	}
}
