using System;
using System.Collections.Generic;
using Obdalin;
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// <para><b> Server balancing </b></para>
	/// </summary>
	/// <remarks>
	/// <para> Usage(Description):</para>
	/// <para> See description for more details</para>
	/// </remarks>
	public class ServerBalancing : BaseOM, IHasId, IObdalinGlobal
	{
		private string _serverHostName;
		/// <summary>
		/// Nullable, so an unset hit count stays distinct from a count of zero.
		/// </summary>
		private Nullable<int> _currentRequestHit;
		private bool _isActive;
		/// <summary>
		/// Server hostname
		/// </summary>
		public virtual string ServerHostName
		{
			get
			{
			return _serverHostName;
			}
			set
			{
			SetProperty(ref _serverHostName, Names.ServerHostName, value);
			}
		}
		/// <summary>
		/// Current Request
		/// </summary>
		public virtual Nullable<int> CurrentRequestHit
		{
			get
			{
			return _currentRequestHit;
			}
			set
			{
			SetProperty(ref _currentRequestHit, Names.CurrentRequestHit, value);
			}
		}
		/// <summary>
		/// Active ?
		/// </summary>
		public virtual bool IsActive
		{
			get
			{
			return _isActive;
			}
			set
			{
			SetProperty(ref _isActive, Names.IsActive, value);
			}
		}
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
			/// Server hostname
			/// </summary>
			public static string ServerHostName
			{
				get
				{
				return "ServerHostName";
				}
			}
			/// <summary>
			/// Current Request
			/// </summary>
			public static string CurrentRequestHit
			{
				get
				{
				return "CurrentRequestHit";
				}
			}
			/// <summary>
			/// Active ?
			/// </summary>
			public static string IsActive
			{
				get
				{
				return "IsActive";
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
				// Only the host name is required. The hit count may stay null and IsActive
				// defaults to false.
				return new List<MandatoryField>()
				{
						new MandatoryField("ServerHostName", typeof(System.String), ""),
				};
			}
		}
		/// <summary>
		/// Clone this object
		/// </summary>
		/// <return>Cloned object</return>
		public ServerBalancing CloneObject()
		{
			// The clone keeps the same Id, so it stands for the same server record and not a new
			// one.
			return new ServerBalancing()
			{
				Id = Id,
				ServerHostName = ServerHostName,
				CurrentRequestHit = CurrentRequestHit,
				IsActive = IsActive,
			};
		}
		/// <summary>
		/// Get the sub code for the field of this entity.
		/// </summary>
		/// <returns>Dictionary of FieldName , Value </returns>
		public override IDictionary<string, string> GetSubCodes()
		{
			// No sub-codes here, and callers get null, not an empty dictionary.
			return null;
		}
	}
}
