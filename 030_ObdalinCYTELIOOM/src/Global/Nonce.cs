/*
 * Stores a code string together with a context string and a timestamp, all three required by
 * MandatoryField. The code is exposed through IHasCode. Values are written only through
 * SetProperty with names from the nested Names class. CloneObject copies the values, and
 * GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class Nonce : BaseOM, IHasCode, IHasId, IVersionOM, IObdalinGlobal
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
			
			public static string Context
			{
				get
				{
					return "Context";
				}
			}
			
			public static string Code
			{
				get
				{
					return "Code";
				}
			}
			
			public static string Timestamp
			{
				get
				{
					return "Timestamp";
				}
			}
		}
		#endregion

		#region [Members]
		private int _version;
		private string _context;
		private string _code;
		/// <summary>
		/// A non-nullable DateTime, so until it is set it holds DateTime.MinValue rather than null.
		/// </summary>
		private System.DateTime _timestamp;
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
				SetProperty<int>(ref _version, Nonce.Names.Version, value);
			}
		}
		
		public virtual string Context
		{
			get
			{
				return _context;
			}
			set
			{
				SetProperty<string>(ref _context, Nonce.Names.Context, value);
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
				SetProperty<string>(ref _code, Nonce.Names.Code, value);
			}
		}
		
		public virtual System.DateTime Timestamp
		{
			get
			{
				return _timestamp;
			}
			set
			{
				SetProperty<System.DateTime>(ref _timestamp, Nonce.Names.Timestamp, value);
			}
		}
		#endregion

		/// <summary>
		/// Context, Code and Timestamp are all plain values, so each third argument is empty.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>(new[] { new MandatoryField("Context",typeof(string),""), new MandatoryField("Code",typeof(string),""), new MandatoryField("Timestamp",typeof(System.DateTime),"") });
			}
		}
		#region [Methods]
		
		/// <summary>
		/// Copies Id, Version, Context, Code and Timestamp through the setters. The class has no
		/// navigation cache to leave out.
		/// </summary>
		public Nonce CloneObject()
		{
			return new Nonce 
			{ 
				Id = Id,
				Version = Version,
				Context = Context,
				Code = Code,
				Timestamp = Timestamp
			};
		}
		
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion

	}

}
