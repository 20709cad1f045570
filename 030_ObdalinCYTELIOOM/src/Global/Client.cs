/*
 * Holds one client record as a BaseOM entity. Each public property keeps its value in a private
 * field but writes it only through the base SetProperty, passing the matching string from the
 * nested Names class. MandatoryField names the two string properties that must be filled.
 * CloneObject builds a new Client by sending every value back through the setters, and GetSubCodes
 * reports no sub codes.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class Client : BaseOM, IHasId, IVersionOM, IObdalinGlobal
	{
		#region [Properties names]
		/// <summary>
		/// Each getter returns exactly its property's own name. If a property is renamed without
		/// its entry here, the setter passes the old name to SetProperty.
		/// </summary>
		public class Names
		{
			public static string Id
			{
				get
				{
					return "Id";
				}
			}
			
			public static string Version
			{
				get
				{
					return "Version";
				}
			}
			
			public static string ClientIdentifier
			{
				get
				{
					return "ClientIdentifier";
				}
			}
			
			public static string ClientSecret
			{
				get
				{
					return "ClientSecret";
				}
			}
			
			public static string Callback
			{
				get
				{
					return "Callback";
				}
			}
			
			public static string Name
			{
				get
				{
					return "Name";
				}
			}
			
			public static string ClientType
			{
				get
				{
					return "ClientType";
				}
			}
			
			public static string IsTrusted
			{
				get
				{
					return "IsTrusted";
				}
			}
		}
		#endregion

		#region [Members]
		private int _version;
		private string _clientIdentifier;
		private string _clientSecret;
		private string _callback;
		private string _name;
		private ClientType _clientType;
		private bool _isTrusted;
		#endregion
		#region [Getter/Setter]
		public virtual int Version
		{
			get
			{
				return _version;
			}
			set
			{
				SetProperty<int>(ref _version, Client.Names.Version, value);
			}
		}
		
		public virtual string ClientIdentifier
		{
			get
			{
				return _clientIdentifier;
			}
			set
			{
				SetProperty<string>(ref _clientIdentifier, Client.Names.ClientIdentifier, value);
			}
		}
		
		public virtual string ClientSecret
		{
			get
			{
				return _clientSecret;
			}
			set
			{
				SetProperty<string>(ref _clientSecret, Client.Names.ClientSecret, value);
			}
		}
		
		public virtual string Callback
		{
			get
			{
				return _callback;
			}
			set
			{
				SetProperty<string>(ref _callback, Client.Names.Callback, value);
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
				SetProperty<string>(ref _name, Client.Names.Name, value);
			}
		}
		
		public virtual ClientType ClientType
		{
			get
			{
				return _clientType;
			}
			set
			{
				SetProperty<ClientType>(ref _clientType, Client.Names.ClientType, value);
			}
		}
		
		public virtual bool IsTrusted
		{
			get
			{
				return _isTrusted;
			}
			set
			{
				SetProperty<bool>(ref _isTrusted, Client.Names.IsTrusted, value);
			}
		}
		#endregion

		/// <summary>
		/// Builds a new list on every read, so a caller that edits the returned list does not
		/// change later reads. The empty third argument marks a plain value; the other entities put
		/// a related type name there for Guid columns.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("ClientIdentifier",typeof(string),""), new MandatoryField("Name",typeof(string),"") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// Copies Id as well, so the clone keeps the same identity. The object initializer uses the
		/// public setters, so every copied value also passes through SetProperty on the new
		/// instance.
		/// </summary>
		public Client CloneObject()
		{
			return new Client 
			{ 
				Id = Id,
				Version = Version,
				ClientIdentifier = ClientIdentifier,
				ClientSecret = ClientSecret,
				Callback = Callback,
				Name = Name,
				ClientType = this.ClientType,
				IsTrusted = IsTrusted
			};
		}
		
		/// <summary>
		/// Returns null rather than an empty dictionary, so callers must check for null before
		/// reading.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion

	}

}
