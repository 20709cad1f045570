/*
 * Carries a user profile to COM clients. COM can create an empty instance through the public
 * parameterless constructor, while the internal constructor fills one from an SDK Profile object.
 * Scalar values sit behind plain get/set properties. The two string-array lists can be read
 * directly or wrapped in ArrayCOM.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Connect.SDK.Client.OM;
using System.Linq;
using System;
using ObdaLin.Connect.SDK.Client;

namespace PrivoMex
{
	/// <summary>
	/// AutoDual exposes the members through a dual class interface, so both early-bound and
	/// late-bound COM callers see the same properties. The fixed Guid gives the class a constant
	/// identity for registration.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("C6F29009-30F0-4289-9F76-735FA49D9FBA")]
	public class ProfileCOM
	{
		private int _id;

		private string _name;

		private string _email;

		private string _firstName;

		private string _lastName;

		private string _language;

		private string[] _roles;

		private string[] _permissions;

		private bool _isAccountant;

		public int id
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._id;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._id = value;
			}
		}

		/// <summary>
		/// id is a non-nullable int, so it always holds a value (0 until set) when handed to
		/// Tools.NullableToString.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		public string idToString()
		{
			return Tools.NullableToString(id);
		}

		public string name
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._name;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._name = value;
			}
		}

		public string email
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._email;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._email = value;
			}
		}

		public string first_name
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._firstName;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._firstName = value;
			}
		}

		public string last_name
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._lastName;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._lastName = value;
			}
		}

		public string language
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._language;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._language = value;
			}
		}

		public string[] roles
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._roles;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._roles = value;
			}
		}

		/// <summary>
		/// After the Profile constructor, roles is never null. After the public constructor, it
		/// stays null until a caller sets it, and that null is what gets wrapped here.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		public ArrayCOM RolesArray()
		{
			return new ArrayCOM(this.roles);
		}

		public string[] permissions
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._permissions;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._permissions = value;
			}
		}

		/// <summary>
		/// The same null rule as RolesArray applies to permissions.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		public ArrayCOM PermissionsArray()
		{
			return new ArrayCOM(this.permissions);
		}

		public bool is_accountant
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				return this._isAccountant;
			}
			[MethodImpl(MethodImplOptions.PreserveSig)]
			set
			{
				this._isAccountant = value;
			}
		}

		public ProfileCOM()
		{
		}

		/// <summary>
		/// Tools.CopyOmToCom runs first, then roles and permissions are assigned explicitly so that
		/// both always end up as arrays. A null list becomes an empty array. Otherwise ToArray
		/// builds a new array from the sequence.
		/// </summary>
		internal ProfileCOM(Profile profile)
		{
			Tools.CopyOmToCom<ProfileCOM>(this, profile);
			if (profile.roles == null)
			{
				this.roles = new string[0];
			}
			else
			{
				this.roles = profile.roles.ToArray<string>();
			}
			
			if (profile.permissions == null)
			{
				this.permissions = new string[0];
				return;
			}
			this.permissions = profile.permissions.ToArray<string>();
		}
	}
}
