/*
 * Holds one keyed preference entry. Its value lives in one of several typed nullable columns, and
 * Type records which column is in use. Value is the single untyped entry point: its setter infers
 * Type from the first value assigned and converts later values to that type, and its getter reads
 * back the matching column. Every typed property writes through SetProperty with the matching
 * constant from Names. CloneObject copies each stored field onto a new instance through those same
 * setters.
 */
using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM
{
	public class Preference : BaseOM, IHasId, IVersionOM, IAuditLog
	{
		/// <summary>
		/// Each getter returns exactly its property's name as text; the setters below pass these to
		/// SetProperty, and MandatoryField names Key through Names.Key.
		/// </summary>
		public class Names
		{
			public static string Id
			{
				get { return "Id"; }
			}
			public static string Version
			{
				get { return "Version"; }
			}
			public static string Key
			{
				get { return "Key"; }
			}
			public static string Type
			{
				get { return "Type"; }
			}
			public static string ValueInt
			{
				get { return "ValueInt"; }
			}
			public static string ValueDateTime
			{
				get { return "ValueDateTime"; }
			}
			public static string ValueDecimal
			{
				get { return "ValueDecimal"; }
			}
			public static string ValueString
			{
				get { return "ValueString"; }
			}
			public static string ValueBinary
			{
				get { return "ValueBinary"; }
			}
			public static string ValueGuid
			{
				get { return "ValueGuid"; }
			}
			public static string Created
			{
				get { return "Created"; }
			}
			public static string CreatedBy
			{
				get { return "CreatedBy"; }
			}
			public static string Modified
			{
				get { return "Modified"; }
			}
			public static string ModifiedBy
			{
				get { return "ModifiedBy"; }
			}
			public static string Index
			{
				get { return "Index"; }
			}
			public static string User_Id
			{
				get { return "User_Id"; }
			}
		}
		private int _version;
		private string _key;
		private PreferenceType _type;
		private Nullable<long> _valueInt;
		private Nullable<DateTime> _valueDateTime;
		private Nullable<decimal> _valueDecimal;
		private String _valueString;
		private byte[] _valueBinary;
		private Guid _valueGuid;
		private Nullable<DateTime> _created;
		private Guid _createdBy;
		private Nullable<DateTime> _modified;
		private Guid _modifiedBy;
		private int _index;
		private Guid _user_Id;
		/// <summary>
		/// Untyped view over the typed columns with no field of its own, so everything it returns
		/// or stores goes through Type and one Value* property.
		/// </summary>
		[DbIgnore]
		public virtual object Value
		{
			get
			{
				switch (this.Type)
				{
					case PreferenceType.NotSet:
						return null;
					// Both integer kinds share the long column, so an Int32 preference reads back
					// as a boxed long: storing int 5 returns 5L, and unboxing that result straight
					// to int throws InvalidCastException.
					case PreferenceType.Int32:
					case PreferenceType.Int64:
						return this.ValueInt;
					case PreferenceType.String:
						return this.ValueString;
					case PreferenceType.Decimal:
						return this.ValueDecimal;
					case PreferenceType.DateTime:
						return this.ValueDateTime;
					case PreferenceType.Guid:
						return this.ValueGuid;
					case PreferenceType.Binary:
						return this.ValueBinary;
					default:
						return null;
				}
			}
			set
			{
				// Type is inferred only while it is still NotSet, so the first assignment fixes
				// it. A value of any other runtime type, such as a float or null, matches no
				// branch and leaves Type NotSet, and the switch below then stores nothing.
				if (this.Type == PreferenceType.NotSet)
				{
					if (value is int)
						this.Type = PreferenceType.Int32;
					else if (value is long)
						this.Type = PreferenceType.Int64;
					else if (value is string)
						this.Type = PreferenceType.String;
					else if (value is DateTime)
						this.Type = PreferenceType.DateTime;
					else if (value is decimal)
						this.Type = PreferenceType.Decimal;
					else if (value is byte[])
						this.Type = PreferenceType.Binary;
					else if (value is Guid)
						this.Type = PreferenceType.Guid;
				}
				// Once Type is set, later values are converted to it rather than re-inferred: with
				// Type String, assigning 42 stores "42" in ValueString. Only the column for the
				// current Type is written, so values stored in other columns under an earlier Type
				// remain.
				switch (this.Type)
				{
					case PreferenceType.Int32:
					case PreferenceType.Int64:
						// Convert.ToInt64 also accepts other numeric types and numeric strings, so
						// "12" stores 12, while a non-numeric string throws FormatException.
						this.ValueInt = Convert.ToInt64(value);
						break;
					case PreferenceType.String:
						this.ValueString = Convert.ToString(value);
						break;
					case PreferenceType.Decimal:
						this.ValueDecimal = Convert.ToDecimal(value);
						break;
					case PreferenceType.DateTime:
						this.ValueDateTime = Convert.ToDateTime(value);
						break;
					// Binary and Guid use direct casts instead of Convert, so a value of any other
					// type throws InvalidCastException here.
					case PreferenceType.Binary:
						this.ValueBinary = (byte[])value;
						break;
					case PreferenceType.Guid:
						this.ValueGuid = (Guid)value;
						break;
				}
			}
		}
		public virtual int Version
		{
			get { return this._version; }
			set { SetProperty(ref this._version, Names.Version, value); }
		}
		public virtual string Key
		{
			get { return this._key; }
			set { SetProperty(ref this._key, Names.Key, value); }
		}
		public virtual PreferenceType Type
		{
			get { return this._type; }
			set { SetProperty(ref this._type, Names.Type, value); }
		}
		public virtual Nullable<long> ValueInt
		{
			get { return this._valueInt; }
			set { SetProperty(ref this._valueInt, Names.ValueInt, value); }
		}
		public virtual Nullable<DateTime> ValueDateTime
		{
			get { return this._valueDateTime; }
			set { SetProperty(ref this._valueDateTime, Names.ValueDateTime, value); }
		}
		public virtual Nullable<decimal> ValueDecimal
		{
			get { return this._valueDecimal; }
			set { SetProperty(ref this._valueDecimal, Names.ValueDecimal, value); }
		}
		public virtual String ValueString
		{
			get { return this._valueString; }
			set { SetProperty(ref this._valueString, Names.ValueString, value); }
		}
		public virtual byte[] ValueBinary
		{
			get { return this._valueBinary; }
			set { SetProperty(ref this._valueBinary, Names.ValueBinary, value); }
		}
		public virtual Guid ValueGuid
		{
			get { return this._valueGuid; }
			set { SetProperty(ref this._valueGuid, Names.ValueGuid, value); }
		}
		public virtual Nullable<DateTime> Created
		{
			get { return this._created; }
			set { SetProperty(ref this._created, Names.Created, value); }
		}
		public virtual Guid CreatedBy
		{
			get { return this._createdBy; }
			set { SetProperty(ref this._createdBy, Names.CreatedBy, value); }
		}
		public virtual Nullable<DateTime> Modified
		{
			get { return this._modified; }
			set { SetProperty(ref this._modified, Names.Modified, value); }
		}
		public virtual Guid ModifiedBy
		{
			get { return this._modifiedBy; }
			set { SetProperty(ref this._modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual int Index
		{
			get { return this._index; }
			set { SetProperty(ref this._index, Names.Index, value); }
		}
		public virtual Guid User_Id
		{
			get { return this._user_Id; }
			set { SetProperty(ref this._user_Id, Names.User_Id, value); }
		}
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Builds a new list on each read; Key, typed as string, is the only field listed.
				return new List<MandatoryField>
				{
					new MandatoryField(Names.Key, typeof(string), "")
				};
			}
		}
		/// <summary>
		/// Copies Id and every stored field through the public setters, so each assignment goes
		/// through SetProperty on the new object. Value needs no copy because it is derived from
		/// Type and the columns.
		/// </summary>
		public Preference CloneObject()
		{
			var newOM = new Preference();
			newOM.Id = this.Id;
			newOM.Version = this.Version;
			newOM.Key = this.Key;
			newOM.Type = this.Type;
			newOM.ValueInt = this.ValueInt;
			newOM.ValueDateTime = this.ValueDateTime;
			newOM.ValueDecimal = this.ValueDecimal;
			newOM.ValueString = this.ValueString;
			// Only the array reference is assigned, so the clone and the original share one byte
			// array, and a change to its contents shows in both.
			newOM.ValueBinary = this.ValueBinary;
			newOM.ValueGuid = this.ValueGuid;
			newOM.Created = this.Created;
			newOM.CreatedBy = this.CreatedBy;
			newOM.Modified = this.Modified;
			newOM.ModifiedBy = this.ModifiedBy;
			newOM.Index = this.Index;
			newOM.User_Id = this.User_Id;
			return newOM;
		}

        /// <summary>
        /// Returns null rather than an empty dictionary, whereas Resultset builds its dictionary
        /// from the Folder link.
        /// </summary>
        public override IDictionary<String, String> GetSubCodes()
        {
            return null;
        }

    }
}
