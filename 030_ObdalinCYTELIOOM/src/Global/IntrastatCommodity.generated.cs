using System;
using System.Collections.Generic;
using Obdalin;
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// <para><b> Intestat Commodity </b></para>
	/// <para>Represents the intestat commodity, in order to calculate the intestat declaration.</para>
	/// </summary>
	/// <remarks>
	/// <b>Description (key, relationships, ...):</b>
	/// <para> The intestat commodity are identified with their code, if we don't specify the name for this commodity, this will tell ObdaLin to use the
	/// nomenclature name based on the current language.</para>
	/// <para> We can attach the VAT to the commodity, for example, each times we specify this commodity on a invoice line, ObdaLin will add the VAT 
	/// automatically if this commodity is specified.  This operation also work on the invoice reversal.</para>
	/// <para> Each customer can have a default commodity, this allows ObdaLin to automatically set the commodity and the vat on the invoice.</para>
	/// <para> Each use VAT code has a default commodity, so the customization is a main feature of ObdaLin in order to minimize the user input.</para>
	/// <para> Usage(Description):</para>
	/// <para> See description for more details</para>
	/// </remarks>
	public class IntrastatCommodity : BaseOM, IHasCode, IHasId, IVersionOM, IObdalinGlobal
	{
		/// <summary>
		/// Every setter below passes its value through SetProperty together with the matching key
		/// from Names, so each key must stay equal to its property name.
		/// </summary>
		private int _version;
		private string _code;
		private string _nameEn;
		private string _nameFr;
		private string _nameNl;
		private string _nameDe;
		private string _unit;
		private bool _weightOptional;
		private Nullable<int> _untilYear;
		private string _newCode;
		private Nullable<int> _beginYear;
		/// <summary>
		/// Version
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
		/// Code
		/// </summary>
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
		/// <summary>
		/// Libell√© en anglais
		/// </summary>
		public virtual string NameEn
		{
			get
			{
			return _nameEn;
			}
			set
			{
			SetProperty(ref _nameEn, Names.NameEn, value);
			}
		}
		/// <summary>
		/// Libell√© en franÁais
		/// </summary>
		public virtual string NameFr
		{
			get
			{
			return _nameFr;
			}
			set
			{
			SetProperty(ref _nameFr, Names.NameFr, value);
			}
		}
		/// <summary>
		/// Libell√© en nÈerlandais
		/// </summary>
		public virtual string NameNl
		{
			get
			{
			return _nameNl;
			}
			set
			{
			SetProperty(ref _nameNl, Names.NameNl, value);
			}
		}
		/// <summary>
		/// Libell√© en allemend
		/// </summary>
		public virtual string NameDe
		{
			get
			{
			return _nameDe;
			}
			set
			{
			SetProperty(ref _nameDe, Names.NameDe, value);
			}
		}
		/// <summary>
		/// Unit
		/// </summary>
		public virtual string Unit
		{
			get
			{
			return _unit;
			}
			set
			{
			SetProperty(ref _unit, Names.Unit, value);
			}
		}
		/// <summary>
		/// Weight optional ?
		/// </summary>
		public virtual bool WeightOptional
		{
			get
			{
			return _weightOptional;
			}
			set
			{
			SetProperty(ref _weightOptional, Names.WeightOptional, value);
			}
		}
		/// <summary>
		/// Jusqu'ý cette ann√©e
		/// </summary>
		public virtual Nullable<int> UntilYear
		{
			get
			{
			return _untilYear;
			}
			set
			{
			SetProperty(ref _untilYear, Names.UntilYear, value);
			}
		}
		public virtual string NewCode
		{
			get
			{
			return _newCode;
			}
			set
			{
			SetProperty(ref _newCode, Names.NewCode, value);
			}
		}
		public virtual Nullable<int> BeginYear
		{
			get
			{
			return _beginYear;
			}
			set
			{
			SetProperty(ref _beginYear, Names.BeginYear, value);
			}
		}
		/// <summary>
		/// These keys are the strings handed to SetProperty. A rename of a property must be
		/// mirrored here, or the change is reported under the old name.
		/// </summary>
		public class Names
		{
			/// <summary>
			/// PK : Id (unique identifier)
			/// </summary>
			public static string Id
			{
				get
				{
				return "Id";
				}
			}
			/// <summary>
			/// Version
			/// </summary>
			public static string Version
			{
				get
				{
				return "Version";
				}
			}
			/// <summary>
			/// Code
			/// </summary>
			public static string Code
			{
				get
				{
				return "Code";
				}
			}
			/// <summary>
			/// Libell√© en anglais
			/// </summary>
			public static string NameEn
			{
				get
				{
				return "NameEn";
				}
			}
			/// <summary>
			/// Libell√© en franÁais
			/// </summary>
			public static string NameFr
			{
				get
				{
				return "NameFr";
				}
			}
			/// <summary>
			/// Libell√© en nÈerlandais
			/// </summary>
			public static string NameNl
			{
				get
				{
				return "NameNl";
				}
			}
			/// <summary>
			/// Libell√© en allemend
			/// </summary>
			public static string NameDe
			{
				get
				{
				return "NameDe";
				}
			}
			/// <summary>
			/// Unit
			/// </summary>
			public static string Unit
			{
				get
				{
				return "Unit";
				}
			}
			/// <summary>
			/// Weight optional ?
			/// </summary>
			public static string WeightOptional
			{
				get
				{
				return "WeightOptional";
				}
			}
			/// <summary>
			/// Jusqu'ý cette ann√©e
			/// </summary>
			public static string UntilYear
			{
				get
				{
				return "UntilYear";
				}
			}
			public static string NewCode
			{
				get
				{
				return "NewCode";
				}
			}
			public static string BeginYear
			{
				get
				{
				return "BeginYear";
				}
			}
		}
		/// <summary>Get the list of mandatory fields for this class, if the value of a mandatory field is empty upon save, the system will raise an exception.
		/// MetaInfo attribute is stored into the DB, this avoids using reflection to know this informations.</summary>
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Only Code is required; all four names, the unit and both years may be left
				// unset. A new list is built on every read, so a caller that edits it changes
				// nothing for later reads.
				return new List<MandatoryField>()
				{
						new MandatoryField("Code", typeof(System.String), ""),
				};
			}
		}
		/// <summary>
		/// Clone this object
		/// </summary>
		/// <return>Cloned object</return>
		public IntrastatCommodity CloneObject()
		{
			// Id and Version are copied as well, so the clone carries the same identity and
			// version as the source rather than being a new record. Every value goes through its
			// setter, just as a normal assignment would.
			return new IntrastatCommodity()
			{
				Id = Id,
				Version = Version,
				Code = Code,
				NameEn = NameEn,
				NameFr = NameFr,
				NameNl = NameNl,
				NameDe = NameDe,
				Unit = Unit,
				WeightOptional = WeightOptional,
				UntilYear = UntilYear,
				NewCode = NewCode,
				BeginYear = BeginYear,
			};
		}
		/// <summary>
		/// Get the sub code for the field of this entity.
		/// </summary>
		/// <returns>Dictionary of FieldName , Value </returns>
		public override IDictionary<string, string> GetSubCodes()
		{
			// This entity has no sub-codes and returns null rather than an empty dictionary, so
			// callers must check for null.
			return null;
		}
	}
}
