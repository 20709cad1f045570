/*
 * Holds a unit record with a required code, a localizable name, an optional rounding value, and
 * the same version, audit and folder fields as the other records. Scalar setters pass their field,
 * the matching Names key and the value to SetProperty. Localization is declared through
 * LocalizedProperties and LocalizedColumns and read back through NameLocalized. The Folder
 * reference is never bound from its id; it can only adopt the local folder given by
 * DataProviderUtilities.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Logistics
{
	public class ItemUnit : BaseOM, IHasCode,  IHasId, IVersionOM, IAuditLog, IHasFolderId , ILocalized,ILocThird,ILocalizable  
	{
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private string _code;
		private string _name;
		private int? _roundDecimal;
		private Folder _folder;

		public class Names
		{
			public static string	Id				  { get { return "Id";                       } }	
			public static string	Version			  { get { return "Version";                  } }	
			public static string	Modified		  { get { return "Modified";                 } }	
			public static string	ModifiedBy		  { get { return "ModifiedBy";               } }	
			public static string	Created			  { get { return "Created";                  } }	
			public static string	CreatedBy		  { get { return "CreatedBy";                } }	
			public static string	Folder_Id		  { get { return "Folder_Id";                } }	
			public static string	Code			  { get { return "Code";                     } }	
			public static string	Name			  { get { return "Name";                     } }	
			public static string	RoundDecimal	  { get { return "RoundDecimal";             } }
			public static string	Folder			  { get { return "Folder";                   } }
			public static string	Localized         { get { return "Localized";                } }
			public static string    NameLocalized     { get { return "NameLocalized";            } }
		}


		public virtual int Version
		{
			get { return _version; }
			set 
			{
				SetProperty(ref _version, Names.Version, value); 
			}
		}

		public virtual DateTime? Modified
		{
			get { return _modified; }
			set 
			{
				SetProperty(ref _modified, Names.Modified, value); 
			}
		}

		public virtual Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set 
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value); 
			}
		}

		public virtual DateTime? Created
		{
			get { return _created; }
			set 
			{
				SetProperty(ref _created, Names.Created, value); 
			}
		}

		public virtual Guid CreatedBy
		{
			get { return _createdBy; }
			set 
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value); 
			}
		}

		/// <summary>
		/// As in ItemTariff, a loaded _folder's Id takes precedence over the stored _folder_Id.
		/// </summary>
		public virtual Guid Folder_Id
		{
			get { if (_folder == null) { return _folder_Id; } else { return _folder.Id; } }
			internal set 
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value); 
			}
		}

		public virtual string Code
		{
			get { return _code; }
			set 
			{
				SetProperty(ref _code, Names.Code, value); 
			}
		}

		public virtual string Name
		{
			get { return _name; }
			set 
			{
				SetProperty(ref _name, Names.Name, value); 
			}
		}

		public virtual int? RoundDecimal
		{
			get { return _roundDecimal; }
			set 
			{
				SetProperty(ref _roundDecimal, Names.RoundDecimal, value); 
			}
		}

		/// <summary>
		/// Each read returns a fresh one-entry array. The property key Names.Name here sits at the
		/// same position as the column key LocData.Names.Name in LocalizedColumns, so a new
		/// localized property needs an entry in both, at matching positions.
		/// </summary>
		public virtual string[] LocalizedProperties
		{
			get
			{
				return new string[] { Names.Name, };
			}
		}

		public virtual string[] LocalizedColumns
		{
			get
			{
				return new string[] { LocData.Names.Name, };
			}
		}

		/// <summary>
		/// Only Code is required, given without a display label. Name, RoundDecimal and Folder_Id
		/// are not among the required fields.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>{
				   		new MandatoryField("Code"   , typeof(string)),
				};
			}
		}

		/// <summary>
		/// Has no backing field and is computed on every read by GetLocalizedValue from the Name
		/// key and the current Name. CloneObject does not copy it.
		/// </summary>
		[DbIgnore]
		public string NameLocalized { get { return GetLocalizedValue(Names.Name,Name); } }

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			
			// When no folder is loaded, the local folder is taken only if the stored id is empty or
			// matches it, so Folder_Id keeps the stored folder otherwise.
			get {
				// The local folder is looked up again on every read while _folder is null, and the
				// getter returns null when there is no local folder or it does not match. Example:
				// with _folder_Id = Guid.Empty and a local folder of id X, _folder becomes that
				// folder and Folder_Id reports X. With _folder_Id = Y and Y unequal to X, the
				// getter returns null and Folder_Id stays Y.
				if (_folder == null) {
					Folder local = DataProviderUtilities.GetLocalFolder();
					if (local != null && (_folder_Id == Guid.Empty || local.Id == _folder_Id)) { _folder = local; }
				}
				return _folder;
			}
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}


		/// <summary>
		/// Copies Id, the audit fields, Code, Name and RoundDecimal. The cached _folder is not
		/// copied, so the clone's Folder getter repeats the local-folder check.
		/// </summary>
		public ItemUnit CloneObject()
		{
			return new ItemUnit {
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				Code = Code,
				Name = Name,
				RoundDecimal = RoundDecimal,
			};
		}

		/// <summary>
		/// Has a single entry, asking GetSubCode for the folder's Code through Folder_Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> listsubcodesToReturn = new List<SubPropertyInfo>();

			SubPropertyInfo infoFolder = new SubPropertyInfo();
			infoFolder.FieldReturn = Folder.Names.Code;
			infoFolder.ObjectPropertyType = typeof(Folder);
			infoFolder.PropertyReferenceFrom = ItemUnit.Names.Folder_Id;
			infoFolder.PropertyReferenceTo = "Id";
			infoFolder.PropertyName = Names.Folder;
			listsubcodesToReturn.Add(infoFolder);

			return GetSubCode<ItemUnit>(Id, listsubcodesToReturn);
		}
	}
}
