/*
 * Holds a single string, RefreshTokenOneTime, besides the inherited Id and its Version. It has no
 * MandatoryField override and no navigation property. CloneObject copies all three values, and
 * GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class RefreshToken : BaseOM, IHasId, IVersionOM, IObdalinGlobal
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
			
			public static string RefreshTokenOneTime
			{
				get
				{
					return "RefreshTokenOneTime";
				}
			}
		}
		#endregion

		#region [Members]
		private int _version;
		private string _refreshTokenOneTime;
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
				SetProperty<int>(ref _version, RefreshToken.Names.Version, value);
			}
		}
		
		public virtual string RefreshTokenOneTime
		{
			get
			{
				return _refreshTokenOneTime;
			}
			set
			{
				SetProperty<string>(ref _refreshTokenOneTime, RefreshToken.Names.RefreshTokenOneTime, value);
			}
		}
		#endregion

		#region [Methods]
		
		/// <summary>
		/// Passes Id, Version and RefreshTokenOneTime through the new instance's setters.
		/// </summary>
		public RefreshToken CloneObject()
		{
			return new RefreshToken 
			{ 
				Id = Id,
				Version = Version,
				RefreshTokenOneTime = RefreshTokenOneTime
			};
		}
		
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
		#endregion

	}

}
