/*
 * Defines the persisted Root object: a code, a name and two version strings, each setter routing
 * through SetProperty with its key from the nested Names class. GetMappings declares one relation
 * to Domain through the Root_Domain link type, joined on its Domain_Id and Root_Id columns, with
 * Cascade.None. MandatoryField requires both version strings, CloneObject copies the scalar values
 * and Id into a new instance, and GetSubCodes returns null.
 */
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM
{
	public class Root : BaseOM, IHasCode, IHasId
	{
		#region Names
		/// <summary>
		/// Column keys passed to SetProperty and used in mapping declarations; each getter returns
		/// its own name as a literal string.
		/// </summary>
		public class Names
		{
			#region Properties
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string DBOrigVersion { get { return "DBOrigVersion"; } }
			public static string DBCurrVersion { get { return "DBCurrVersion"; } }
			public static string Id { get { return "Id"; } }
			#endregion
		}
		#endregion

		#region Member Variables
		private string _code;
		private string _name;
		private string _dBOrigVersion;
		private string _dBCurrVersion;
		#endregion

		internal override IList<MapItem> GetMappings()
		{
			List<MapItem> mappings = new List<MapItem>();
			mappings.Add(new MapItem("DALEventEntries", typeof(Domain), Domain.Names.Id, typeof(Root_Domain), Root_Domain.Names.Domain_Id, Root_Domain.Names.Root_Id, Cascade.None, true, true));
			return mappings;
		}

		#region Properties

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
		public virtual string DBOrigVersion
		{
			get
			{
				return _dBOrigVersion;
			}
			set
			{
				SetProperty(ref _dBOrigVersion, Names.DBOrigVersion, value);
			}
		}
		public virtual string DBCurrVersion
		{
			get
			{
				return _dBCurrVersion;
			}
			set
			{
				SetProperty(ref _dBCurrVersion, Names.DBCurrVersion, value);
			}
		}

		/// <summary>
		/// Rebuilt on every read, so a caller changing the returned list does not affect later
		/// reads.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField("DBOrigVersion",typeof(string), ""),
					new MandatoryField("DBCurrVersion",typeof(string), ""),
				};
			}
		}
		#endregion

		#region Public
		/// <summary>
		/// Assigns only these five properties, Id included; nothing from the mapped Domain relation
		/// is set on the copy.
		/// </summary>
		public Root CloneObject()
		{
			return new Root
			{
				Code = this.Code,
				Name = this.Name,
				DBOrigVersion = this.DBOrigVersion,
				DBCurrVersion = this.DBCurrVersion,
				Id = this.Id,
			};
		}

		/// <summary>
		/// Returns null, not an empty dictionary, so a caller reading the result has to test for
		/// null.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion
	}
}
