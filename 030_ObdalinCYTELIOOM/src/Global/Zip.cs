/*
 * Holds one postal code entry (Code, Name, Code2) that belongs to a Country through Country_Id,
 * with the Country navigation property going through the base Bind and Set calls. It has no
 * Version, since it does not implement IVersionOM. GetSubCodes is the only one in this namespace
 * that builds a lookup: it describes following Country_Id to the country and reading its Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class Zip : BaseOM, IHasCode, IHasId, IObdalinGlobal
	{
		#region [Properties names]
		public class Names
		{
			public static string Id
			{
				get
				{
					return "Id";
				}
			}
			
			public static string Country_Id
			{
				get
				{
					return "Country_Id";
				}
			}
			
			public static string Code
			{
				get
				{
					return "Code";
				}
			}
			
			public static string Name
			{
				get
				{
					return "Name";
				}
			}
			
			public static string Code2
			{
				get
				{
					return "Code2";
				}
			}
			
			public static string Country
			{
				get
				{
					return "Country";
				}
			}
		}
		#endregion

		#region [Members]
		/// <summary>
		/// Country_Id, Code and Name are required by MandatoryField, and Code2 is optional.
		/// </summary>
		private System.Guid _country_Id;
		private string _code;
		private string _name;
		private string _code2;
		private Obdalin.CYTELIO.OM.Global.Country _country;
		#endregion
		#region [Getter/Setter]
		public virtual System.Guid Country_Id
		{
			get
			{
				return _country_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _country_Id, Zip.Names.Country_Id, value);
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
				SetProperty<string>(ref _code, Zip.Names.Code, value);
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
				SetProperty<string>(ref _name, Zip.Names.Name, value);
			}
		}
		
		public virtual string Code2
		{
			get
			{
				return _code2;
			}
			set
			{
				SetProperty<string>(ref _code2, Zip.Names.Code2, value);
			}
		}
		#endregion

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("Country_Id",typeof(System.Guid),"Country"), new MandatoryField("Code",typeof(string),""), new MandatoryField("Name",typeof(string),"") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// Pairs _country with Country_Id. The setter's lambda is how Set writes a Guid back into
		/// Country_Id.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="Country",ColumnId="Country_Id",PropertyType="Country")]
		public Obdalin.CYTELIO.OM.Global.Country Country
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.Country>(ref _country, Country_Id, false, "Country");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.Country>(ref _country, value,p => { Country_Id = p;}, false, "Country");
			}
		}

		
		/// <summary>
		/// Copies Id, Country_Id, Code, Name and Code2, but not the _country cache.
		/// </summary>
		public Zip CloneObject()
		{
			return new Zip 
			{ 
				Id = Id,
				Country_Id = Country_Id,
				Code = Code,
				Name = Name,
				Code2 = Code2
			};
		}
		
		/// <summary>
		/// The single SubPropertyInfo joins Zip.Country_Id to Country's "Id" and returns
		/// Country.Names.Code under the property name Country. GetSubCode&lt;Zip&gt; then gets that
		/// description together with this zip's own Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var propertyReferences = new List<SubPropertyInfo> 
			{
				new SubPropertyInfo { FieldReturn =  Obdalin.CYTELIO.OM.Global.Country.Names.Code, ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Global.Country), PropertyReferenceFrom = Zip.Names.Country_Id, PropertyReferenceTo = "Id", PropertyName="Country" }
			};
			return GetSubCode<Zip>(Id, propertyReferences);
		}
		#endregion

	}

}
