/*
 * Describes one installation tied to a LicenceToken through LicenceToken_Id. It also carries a
 * Host_Id Guid, computer code and detail strings, sender and receiver key strings, and three
 * optional timestamps. Scalars are written only through SetProperty with names from the nested
 * Names class. The LicenceToken navigation property pairs the _licenceToken cache with
 * LicenceToken_Id through the base Bind and Set calls. CloneObject copies the scalar values,
 * MandatoryField requires only the licence token column, and GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class InstallationToken : BaseOM, IHasId, IVersionOM, IObdalinGlobal
	{
		#region [Properties names]
		/// <summary>
		/// Every entry returns its property's exact name. LicenceToken is the navigation property
		/// and has no backing column of its own.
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
			
			public static string LicenceToken_Id
			{
				get
				{
					return "LicenceToken_Id";
				}
			}
			
			public static string Host_Id
			{
				get
				{
					return "Host_Id";
				}
			}
			
			public static string ComputerCode
			{
				get
				{
					return "ComputerCode";
				}
			}
			
			public static string ComputerDetail
			{
				get
				{
					return "ComputerDetail";
				}
			}
			
			public static string SenderPublicKey
			{
				get
				{
					return "SenderPublicKey";
				}
			}
			
			public static string SenderPrivateKey
			{
				get
				{
					return "SenderPrivateKey";
				}
			}
			
			public static string ReceiverPublicKey
			{
				get
				{
					return "ReceiverPublicKey";
				}
			}
			
			public static string ReceiverPrivateKey
			{
				get
				{
					return "ReceiverPrivateKey";
				}
			}
			
			public static string Expired
			{
				get
				{
					return "Expired";
				}
			}
			
			public static string Created
			{
				get
				{
					return "Created";
				}
			}
			
			public static string Modified
			{
				get
				{
					return "Modified";
				}
			}
			
			public static string LicenceToken
			{
				get
				{
					return "LicenceToken";
				}
			}
		}
		#endregion

		#region [Members]
		/// <summary>
		/// _host_Id is a plain Guid with no navigation property beside it, unlike _licenceToken_Id,
		/// which is paired with _licenceToken.
		/// </summary>
		private int _version;
		private System.Guid _licenceToken_Id;
		private System.Guid _host_Id;
		private string _computerCode;
		private string _computerDetail;
		private string _senderPublicKey;
		private string _senderPrivateKey;
		private string _receiverPublicKey;
		private string _receiverPrivateKey;
		/// <summary>
		/// All three dates are nullable and none is in MandatoryField, so an installation may be
		/// saved with none of them set.
		/// </summary>
		private Nullable<System.DateTime> _expired;
		private Nullable<System.DateTime> _created;
		private Nullable<System.DateTime> _modified;
		private Obdalin.CYTELIO.OM.Global.LicenceToken _licenceToken;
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
				SetProperty<int>(ref _version, InstallationToken.Names.Version, value);
			}
		}
		
		public virtual System.Guid LicenceToken_Id
		{
			get
			{
				return _licenceToken_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _licenceToken_Id, InstallationToken.Names.LicenceToken_Id, value);
			}
		}
		
		public virtual System.Guid Host_Id
		{
			get
			{
				return _host_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _host_Id, InstallationToken.Names.Host_Id, value);
			}
		}
		
		public virtual string ComputerCode
		{
			get
			{
				return _computerCode;
			}
			set
			{
				SetProperty<string>(ref _computerCode, InstallationToken.Names.ComputerCode, value);
			}
		}
		
		public virtual string ComputerDetail
		{
			get
			{
				return _computerDetail;
			}
			set
			{
				SetProperty<string>(ref _computerDetail, InstallationToken.Names.ComputerDetail, value);
			}
		}
		
		public virtual string SenderPublicKey
		{
			get
			{
				return _senderPublicKey;
			}
			set
			{
				SetProperty<string>(ref _senderPublicKey, InstallationToken.Names.SenderPublicKey, value);
			}
		}
		
		public virtual string SenderPrivateKey
		{
			get
			{
				return _senderPrivateKey;
			}
			set
			{
				SetProperty<string>(ref _senderPrivateKey, InstallationToken.Names.SenderPrivateKey, value);
			}
		}
		
		public virtual string ReceiverPublicKey
		{
			get
			{
				return _receiverPublicKey;
			}
			set
			{
				SetProperty<string>(ref _receiverPublicKey, InstallationToken.Names.ReceiverPublicKey, value);
			}
		}
		
		public virtual string ReceiverPrivateKey
		{
			get
			{
				return _receiverPrivateKey;
			}
			set
			{
				SetProperty<string>(ref _receiverPrivateKey, InstallationToken.Names.ReceiverPrivateKey, value);
			}
		}
		
		public virtual Nullable<System.DateTime> Expired
		{
			get
			{
				return _expired;
			}
			set
			{
				SetProperty<Nullable<System.DateTime>>(ref _expired, InstallationToken.Names.Expired, value);
			}
		}
		
		public virtual Nullable<System.DateTime> Created
		{
			get
			{
				return _created;
			}
			set
			{
				SetProperty<Nullable<System.DateTime>>(ref _created, InstallationToken.Names.Created, value);
			}
		}
		
		public virtual Nullable<System.DateTime> Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty<Nullable<System.DateTime>>(ref _modified, InstallationToken.Names.Modified, value);
			}
		}
		#endregion

		/// <summary>
		/// Only LicenceToken_Id is required, with "LicenceToken" naming the related type. Host_Id,
		/// the computer strings and all four key strings may be left unset.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("LicenceToken_Id",typeof(System.Guid),"LicenceToken") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// The getter passes Bind the _licenceToken cache and the current LicenceToken_Id. The
		/// setter's lambda is how Set writes a Guid back into LicenceToken_Id through its setter.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName="LicenceToken",ColumnId="LicenceToken_Id",PropertyType="LicenceToken")]
		public Obdalin.CYTELIO.OM.Global.LicenceToken LicenceToken
		{ 
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Global.LicenceToken>(ref _licenceToken, LicenceToken_Id, false, "LicenceToken");
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Global.LicenceToken>(ref _licenceToken, value,p => { LicenceToken_Id = p;}, false, "LicenceToken");
			}
		}

		
		/// <summary>
		/// Copies all thirteen scalar values, including Id and the four key strings, but not the
		/// _licenceToken cache. The clone's LicenceToken getter starts from an unset cache with the
		/// copied LicenceToken_Id.
		/// </summary>
		public InstallationToken CloneObject()
		{
			return new InstallationToken 
			{ 
				Id = Id,
				Version = Version,
				LicenceToken_Id = LicenceToken_Id,
				Host_Id = Host_Id,
				ComputerCode = ComputerCode,
				ComputerDetail = ComputerDetail,
				SenderPublicKey = SenderPublicKey,
				SenderPrivateKey = SenderPrivateKey,
				ReceiverPublicKey = ReceiverPublicKey,
				ReceiverPrivateKey = ReceiverPrivateKey,
				Expired = Expired,
				Created = Created,
				Modified = Modified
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
