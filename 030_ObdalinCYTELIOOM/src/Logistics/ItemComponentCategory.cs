/*
 * Models a coded, ordered category record whose Name can be localized, with version and audit
 * stamps. Every scalar setter passes through the base SetProperty, keyed by its Names string.
 * LocalizedProperties and LocalizedColumns declare Name as the one localized property and give its
 * LocData column. NameLocalized reads the localized text through GetLocalizedValue. The record
 * holds no references, and GetSubCodes returns null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// ItemComponentCategory Object (Logistics)
	/// </summary>	
	public class ItemComponentCategory : BaseOM , IHasCode, IHasId, IVersionOM, IAuditLog, ILocalized, ILocThird, ILocalizable
	{
		#region FIELDS  
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private string _code;
		private string _name;
		private int _order;
		
		#endregion
		#region PROPERTIES		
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
	
		public virtual System.Nullable<System.DateTime> Modified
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
	
		public virtual System.Guid ModifiedBy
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
	
		public virtual System.Nullable<System.DateTime> Created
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
	
		public virtual System.Guid CreatedBy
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
	
		public virtual string Code
		{ 
			get 
			{  
				return _code; 
			}
			set
			{
				SetProperty(ref _code, Names.Code, value);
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
	
		public virtual int Order
		{ 
			get 
			{  
				return _order; 
			}
			set
			{
				SetProperty(ref _order, Names.Order, value);
			}
		}
	
		/// <summary>
		/// Each array holds a single Name entry, one naming this class's property and one naming
		/// the LocData column. Both arrays are newly built on every read.
		/// </summary>
		public virtual string[] LocalizedProperties => new string[] { Names.Name };

		public virtual string[] LocalizedColumns => new string[] { LocData.Names.Name };
				
		/// <summary>
		/// Code and Order are required. Name is not, even though it is the localized value.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField>() {			new MandatoryField("Code", typeof(string), ""),			new MandatoryField("Order", typeof(int), "")		};
				
		/// <summary>Name localized</summary>
		[DbIgnore]
		public string NameLocalized => GetLocalizedValue(Names.Name, Name); 
		
		#endregion
		/// <summary>
		/// Copies Id, Code, Name, Order and the audit values. Localized texts are not kept in
		/// fields of this class, so they are not part of the copy.
		/// </summary>
		public ItemComponentCategory CloneObject()
		{
			return new ItemComponentCategory
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Code = Code,
				Name = Name,
				Order = Order,			};
		}
		/// <summary>
		/// Localized and NameLocalized are keys with no stored field behind them here. The others
		/// match the settable properties.
		/// </summary>
		public class Names
		{			
			public static string Id => "Id";			public static string Version => "Version";			public static string Modified => "Modified";			public static string ModifiedBy => "ModifiedBy";			public static string Created => "Created";			public static string CreatedBy => "CreatedBy";			public static string Code => "Code";			public static string Name => "Name";			public static string Order => "Order";			public static string Localized => "Localized";			public static string NameLocalized => "NameLocalized";
		}


		/// <summary>
		/// Returns null rather than an empty dictionary, so a caller reading the result has to
		/// handle null.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
	}
}
