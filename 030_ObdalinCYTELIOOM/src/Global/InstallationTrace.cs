/*
 * Logs one access made under an installation: the InstallationToken and ClientAuthorization it
 * refers to by Guid, plus controller, method and accessed entity names, an optional access time,
 * and an error code and description. Scalars go only through SetProperty with names from the
 * nested Names class. The two navigation properties pair a cache field with its Guid column
 * through the base Bind and Set calls. The class does not override MandatoryField, so the BaseOM
 * version applies instead of a list of required fields.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class InstallationTrace : BaseOM, IHasId, IVersionOM, IObdalinGlobal
	{
		#region [Properties names]
		/// <summary>
		/// InstallationToken and ClientAuthorization name the navigation properties, and their _Id
		/// entries name the stored Guid columns.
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
			
			public static string InstallationToken_Id
			{
				get
				{
					return "InstallationToken_Id";
				}
			}
			
			public static string Controller
			{
				get
				{
					return "Controller";
				}
			}
			
			public static string Method
			{
				get
				{
					return "Method";
				}
			}
			
			public static string AccessedEntity
			{
				get
				{
					return "AccessedEntity";
				}
			}
			
			public static string Accessed
			{
				get
				{
					return "Accessed";
				}
			}
			
			public static string ErrorCode
			{
				get
				{
					return "ErrorCode";
				}
			}
			
			public static string ErrorDescription
			{
				get
				{
					return "ErrorDescription";
				}
			}
			
			public static string ClientAuthorization_Id
			{
				get
				{
					return "ClientAuthorization_Id";
				}
			}
			
			public static string InstallationToken
			{
				get
				{
					return "InstallationToken";
				}
			}
			
			public static string ClientAuthorization
			{
				get
				{
					return "ClientAuthorization";
				}
			}
		}
		#endregion

		#region [Members]
		/// <summary>
		/// The two object fields at the end are caches for Bind and Set, and CloneObject does not
		/// copy them.
		/// </summary>
		private int _version;
		private System.Guid _installationToken_Id;
		private string _controller;
		private string _method;
		private string _accessedEntity;
		/// <summary>
		/// Nullable, so an entry can be kept without an access time. ErrorCode and ErrorDescription
		/// can likewise stay null when no error was recorded.
		/// </summary>
		private Nullable<System.DateTime> _accessed;
		private string _errorCode;
		private string _errorDescription;
		private System.Guid _clientAuthorization_Id;
		private Obdalin.CYTELIO.OM.Global.InstallationToken _installationToken;
		private Obdalin.CYTELIO.OM.Global.ClientAuthorization _clientAuthorization;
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
				SetProperty<int>(ref _version, InstallationTrace.Names.Version, value);
			}
		}
		
		public virtual System.Guid InstallationToken_Id
		{
			get
			{
				return _installationToken_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _installationToken_Id, InstallationTrace.Names.InstallationToken_Id, value);
			}
		}
		
		public virtual string Controller
		{
			get
			{
				return _controller;
			}
			set
			{
				SetProperty<string>(ref _controller, InstallationTrace.Names.Controller, value);
			}
		}
		
		public virtual string Method
		{
			get
			{
				return _method;
			}
			set
			{
				SetProperty<string>(ref _method, InstallationTrace.Names.Method, value);
			}
		}
		
		public virtual string AccessedEntity
		{
			get
			{
				return _accessedEntity;
			}
			set
			{
				SetProperty<string>(ref _accessedEntity, InstallationTrace.Names.AccessedEntity, value);
			}
		}
		
		public virtual Nullable<System.DateTime> Accessed
		{
			get
			{
				return _accessed;
			}
			set
			{
				SetProperty<Nullable<System.DateTime>>(ref _accessed, InstallationTrace.Names.Accessed, value);
			}
		}
		
		public virtual string ErrorCode
		{
			get
			{
				return _errorCode;
			}
			set
			{
				SetProperty<string>(ref _errorCode, InstallationTrace.Names.ErrorCode, value);
			}
		}
		
		public virtual string ErrorDescription
		{
			get
			{
				return _errorDescription;
			}
			set
			{
				SetProperty<string>(ref _errorDescription, InstallationTrace.Names.ErrorDescription, value);
			}
		}
		
		public virtual System.Guid ClientAuthorization_Id
		{
			get
			{
				return _clientAuthorization_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _clientAuthorization_Id, InstallationTrace.Names.ClientAuthorization_Id, value);
			}
		}
		#endregion

		#region [Methods]
		
		/// <summary>
		/// Pairs _installationToken with InstallationToken_Id. The setter's lambda is how Set
		/// writes a Guid back into InstallationToken_Id.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="InstallationToken",ColumnId="InstallationToken_Id",PropertyType="InstallationToken")]
		public Obdalin.CYTELIO.OM.Global.InstallationToken InstallationToken
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.InstallationToken>(ref _installationToken, InstallationToken_Id, false, "InstallationToken");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.InstallationToken>(ref _installationToken, value,p => { InstallationToken_Id = p;}, false, "InstallationToken");
			}
		}

		
		/// <summary>
		/// Same pairing for _clientAuthorization and ClientAuthorization_Id, written back through
		/// the ClientAuthorization_Id setter.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="ClientAuthorization",ColumnId="ClientAuthorization_Id",PropertyType="ClientAuthorization")]
		public Obdalin.CYTELIO.OM.Global.ClientAuthorization ClientAuthorization
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.ClientAuthorization>(ref _clientAuthorization, ClientAuthorization_Id, false, "ClientAuthorization");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.ClientAuthorization>(ref _clientAuthorization, value,p => { ClientAuthorization_Id = p;}, false, "ClientAuthorization");
			}
		}

		
		/// <summary>
		/// Copies Id, Version and the eight stored values. Both navigation caches are left unset on
		/// the clone.
		/// </summary>
		public InstallationTrace CloneObject()
		{
			return new InstallationTrace 
			{ 
				Id = Id,
				Version = Version,
				InstallationToken_Id = InstallationToken_Id,
				Controller = Controller,
				Method = Method,
				AccessedEntity = AccessedEntity,
				Accessed = Accessed,
				ErrorCode = ErrorCode,
				ErrorDescription = ErrorDescription,
				ClientAuthorization_Id = ClientAuthorization_Id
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
