/*
 * Records one authorization that links a Client and a User through the Guid columns Client_Id and
 * User_Id. It also holds a creation time, an optional expiry and plain strings such as scope,
 * email and language. Scalar values are written only through SetProperty, using names from the
 * nested Names class. Client and User are not stored columns: they go through the base Bind and
 * Set calls with their matching Guid column, so each object and its Id column are handled as a
 * pair. MandatoryField, CloneObject and GetSubCodes follow the same pattern as the other entities
 * in this namespace.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class ClientAuthorization : BaseOM, IHasId, IVersionOM, IObdalinGlobal
	{
		#region [Properties names]
		/// <summary>
		/// Client and User name the navigation properties and the other entries name stored
		/// properties. Every string matches its property name exactly.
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
			
			public static string Client_Id
			{
				get
				{
					return "Client_Id";
				}
			}
			
			public static string User_Id
			{
				get
				{
					return "User_Id";
				}
			}
			
			public static string Authorization_Id
			{
				get
				{
					return "Authorization_Id";
				}
			}
			
			public static string CreatedUtc
			{
				get
				{
					return "CreatedUtc";
				}
			}
			
			public static string ExpiredUtc
			{
				get
				{
					return "ExpiredUtc";
				}
			}
			
			public static string Scope
			{
				get
				{
					return "Scope";
				}
			}
			
			public static string UsernameAndPassword
			{
				get
				{
					return "UsernameAndPassword";
				}
			}
			
			public static string Email
			{
				get
				{
					return "Email";
				}
			}
			
			public static string Language
			{
				get
				{
					return "Language";
				}
			}
			
			public static string Client
			{
				get
				{
					return "Client";
				}
			}
			
			public static string User
			{
				get
				{
					return "User";
				}
			}
		}
		#endregion

		#region [Members]
		/// <summary>
		/// _client and _user act as caches, passed by reference to Bind and Set, and CloneObject
		/// does not copy them. All other fields are written only through SetProperty.
		/// </summary>
		private int _version;
		private System.Guid _client_Id;
		private System.Guid _user_Id;
		private System.Guid _authorization_Id;
		private System.DateTime _createdUtc;
		/// <summary>
		/// This field is nullable while _createdUtc is not, so a record can have no expiry at all.
		/// ExpiredUtc is also missing from MandatoryField.
		/// </summary>
		private Nullable<System.DateTime> _expiredUtc;
		private string _scope;
		private string _usernameAndPassword;
		private string _email;
		private string _language;
		private Obdalin.CYTELIO.OM.Global.Client _client;
		private Obdalin.CYTELIO.OM.Global.User _user;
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
				SetProperty<int>(ref _version, ClientAuthorization.Names.Version, value);
			}
		}
		
		public virtual System.Guid Client_Id
		{
			get
			{
				return _client_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _client_Id, ClientAuthorization.Names.Client_Id, value);
			}
		}
		
		public virtual System.Guid User_Id
		{
			get
			{
				return _user_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _user_Id, ClientAuthorization.Names.User_Id, value);
			}
		}
		
		public virtual System.Guid Authorization_Id
		{
			get
			{
				return _authorization_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _authorization_Id, ClientAuthorization.Names.Authorization_Id, value);
			}
		}
		
		public virtual System.DateTime CreatedUtc
		{
			get
			{
				return _createdUtc;
			}
			set
			{
				SetProperty<System.DateTime>(ref _createdUtc, ClientAuthorization.Names.CreatedUtc, value);
			}
		}
		
		public virtual Nullable<System.DateTime> ExpiredUtc
		{
			get
			{
				return _expiredUtc;
			}
			set
			{
				SetProperty<Nullable<System.DateTime>>(ref _expiredUtc, ClientAuthorization.Names.ExpiredUtc, value);
			}
		}
		
		public virtual string Scope
		{
			get
			{
				return _scope;
			}
			set
			{
				SetProperty<string>(ref _scope, ClientAuthorization.Names.Scope, value);
			}
		}
		
		public virtual string UsernameAndPassword
		{
			get
			{
				return _usernameAndPassword;
			}
			set
			{
				SetProperty<string>(ref _usernameAndPassword, ClientAuthorization.Names.UsernameAndPassword, value);
			}
		}
		
		public virtual string Email
		{
			get
			{
				return _email;
			}
			set
			{
				SetProperty<string>(ref _email, ClientAuthorization.Names.Email, value);
			}
		}
		
		public virtual string Language
		{
			get
			{
				return _language;
			}
			set
			{
				SetProperty<string>(ref _language, ClientAuthorization.Names.Language, value);
			}
		}
		#endregion

		/// <summary>
		/// Client_Id and Authorization_Id carry a related type name ("Client", "Authorization") as
		/// the third argument, and the plain CreatedUtc carries an empty string. User_Id is not
		/// listed, so it may stay Guid.Empty.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("Client_Id",typeof(System.Guid),"Client"), new MandatoryField("Authorization_Id",typeof(System.Guid),"Authorization"), new MandatoryField("CreatedUtc",typeof(System.DateTime),"") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// The getter passes Bind the cached _client field together with the current Client_Id. The
		/// setter passes Set a lambda, and that lambda is this class's only path for Set to write a
		/// Guid back into Client_Id.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="Client",ColumnId="Client_Id",PropertyType="Client")]
		public Obdalin.CYTELIO.OM.Global.Client Client
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.Client>(ref _client, Client_Id, false, "Client");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.Client>(ref _client, value,p => { Client_Id = p;}, false, "Client");
			}
		}

		
		/// <summary>
		/// Works the same way as Client, but over _user and User_Id, and writes back through the
		/// User_Id setter.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="User",ColumnId="User_Id",PropertyType="User")]
		public Obdalin.CYTELIO.OM.Global.User User
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.User>(ref _user, User_Id, false, "User");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.User>(ref _user, value,p => { User_Id = p;}, false, "User");
			}
		}

		
		/// <summary>
		/// Copies the Guid columns but not the _client and _user caches. The clone's Client and
		/// User getters therefore call Bind with an unset cache and the copied Ids.
		/// </summary>
		public ClientAuthorization CloneObject()
		{
			return new ClientAuthorization 
			{ 
				Id = Id,
				Version = Version,
				Client_Id = Client_Id,
				User_Id = User_Id,
				Authorization_Id = Authorization_Id,
				CreatedUtc = CreatedUtc,
				ExpiredUtc = ExpiredUtc,
				Scope = Scope,
				UsernameAndPassword = UsernameAndPassword,
				Email = Email,
				Language = this.Language
			};
		}
		
		/// <summary>
		/// Has no sub codes and returns null.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion

	}

}
