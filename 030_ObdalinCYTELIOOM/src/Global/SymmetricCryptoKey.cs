/*
 * Stores a secret as a byte array, located by a bucket and a handle string and given an expiry
 * time. All four are listed in MandatoryField. Values are written only through SetProperty with
 * names from the nested Names class. CloneObject copies the values and GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class SymmetricCryptoKey : BaseOM, IHasId, IVersionOM, IObdalinGlobal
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
			
			public static string Version
			{
				get
				{
					return "Version";
				}
			}
			
			public static string Bucket
			{
				get
				{
					return "Bucket";
				}
			}
			
			public static string Handle
			{
				get
				{
					return "Handle";
				}
			}
			
			public static string ExpiredUtc
			{
				get
				{
					return "ExpiredUtc";
				}
			}
			
			public static string Secret
			{
				get
				{
					return "Secret";
				}
			}
		}
		#endregion

		#region [Members]
		private int _version;
		private string _bucket;
		private string _handle;
		/// <summary>
		/// Non-nullable, unlike the nullable ExpiredUtc in ClientAuthorization, so every key has an
		/// expiry value, DateTime.MinValue until one is set.
		/// </summary>
		private System.DateTime _expiredUtc;
		/// <summary>
		/// CloneObject passes this same array object to the clone's Secret setter rather than a
		/// copy of its bytes.
		/// </summary>
		private byte[] _secret;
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
				SetProperty<int>(ref _version, SymmetricCryptoKey.Names.Version, value);
			}
		}
		
		public virtual string Bucket
		{
			get
			{
				return _bucket;
			}
			set
			{
				SetProperty<string>(ref _bucket, SymmetricCryptoKey.Names.Bucket, value);
			}
		}
		
		public virtual string Handle
		{
			get
			{
				return _handle;
			}
			set
			{
				SetProperty<string>(ref _handle, SymmetricCryptoKey.Names.Handle, value);
			}
		}
		
		public virtual System.DateTime ExpiredUtc
		{
			get
			{
				return _expiredUtc;
			}
			set
			{
				SetProperty<System.DateTime>(ref _expiredUtc, SymmetricCryptoKey.Names.ExpiredUtc, value);
			}
		}
		
		public virtual byte[] Secret
		{
			get
			{
				return _secret;
			}
			set
			{
				SetProperty<byte[]>(ref _secret, SymmetricCryptoKey.Names.Secret, value);
			}
		}
		#endregion

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("Bucket",typeof(string),""), new MandatoryField("Handle",typeof(string),""), new MandatoryField("ExpiredUtc",typeof(System.DateTime),""), new MandatoryField("Secret",typeof(byte[]),"") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// Copies Id, Version, Bucket, Handle, ExpiredUtc and Secret through the setters.
		/// </summary>
		public SymmetricCryptoKey CloneObject()
		{
			return new SymmetricCryptoKey 
			{ 
				Id = Id,
				Version = Version,
				Bucket = Bucket,
				Handle = Handle,
				ExpiredUtc = ExpiredUtc,
				Secret = Secret
			};
		}
		
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion

	}

}
