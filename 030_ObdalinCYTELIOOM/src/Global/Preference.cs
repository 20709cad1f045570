/*
 * Holds one named setting, tied to a folder and a user, and keeps its value in one of several
 * typed columns chosen by Type. Value is the single entry point that routes reads and writes to
 * the matching column and infers Type from the first value assigned while it is NotSet. Every
 * column setter goes through SetProperty with a name from the nested Names class. Folder and User
 * are navigation properties resolved through Bind and Set against Folder_Id and User_Id.
 * CloneObject copies the columns, and GetSubCodes describes how to fetch the linked folder's Code.
 */
using System;
using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary />
	public class Preference : BaseOM, IHasId, IObdalinGlobal
	{
		#region Members 

		/// <summary>
		/// Stored folder id, used by Folder_Id only while no Folder object is cached in _folder.
		/// </summary>
		private System.Guid _folder_Id;
		private System.Guid _user_Id;
		private System.String _key;
		private PreferenceType _type;
		private System.Nullable<System.Int64> _valueInt;
		private System.Nullable<System.DateTime> _valueDateTime;
		private System.Nullable<System.Decimal> _valueDecimal;
		private System.String _valueString;
		private System.Byte[] _valueBinary;
		private System.Guid _valueGuid;
		private System.Nullable<System.Int32> _index;
        /// <summary>
        /// Cached navigation object; while it is non-null, its Id overrides _folder_Id in the
        /// Folder_Id getter.
        /// </summary>
        private Folder _folder;
        private User _user;

        #endregion

        /// <summary />
        [DbIgnore]
		public virtual System.Object Value
		{
		    get
		    {
		        // Int32 and Int64 both read ValueInt, so an Int32 preference comes back as a boxed
		        // long, and a null nullable column boxes to null.
		        switch (Type)
		        {
		            case PreferenceType.NotSet:
		                return null;
		            case PreferenceType.Int32:
		            case PreferenceType.Int64:
		                return ValueInt;
		            case PreferenceType.String:
		               return ValueString;
		            case PreferenceType.Decimal:
		              return ValueDecimal;
		            case PreferenceType.DateTime:
		              return ValueDateTime;
		            case PreferenceType.Guid:
		                return ValueGuid;
		            case PreferenceType.Binary:
		                return ValueBinary;
		            // Covers any PreferenceType value not listed above.
		            default:
                    return null;
		        }
		    }
			set
			{
                // Type is inferred only while NotSet; a null value or an unlisted CLR type such as
                // double leaves it NotSet, so the switch below matches nothing and the value is
                // dropped.
                if (Type == PreferenceType.NotSet)
			    {
			        if (value is Int32)
			            Type = PreferenceType.Int32;
			        else if (value is Int64)
			            Type = PreferenceType.Int64;
			        else if (value is string)
			            Type = PreferenceType.String;
			        else if (value is DateTime)
			            Type = PreferenceType.DateTime;
			        else if (value is decimal)
			            Type = PreferenceType.Decimal;
			        else if (value is byte[])
			            Type = PreferenceType.Binary;
			        else if (value is System.Guid)
			            Type = PreferenceType.Guid;
			    }
			  // Once Type is set, later values are converted to it. For example, with Type Int32,
			  // assigning the string "42" stores 42L in ValueInt, while "abc" makes
			  // Convert.ToInt64 throw FormatException.
			  switch (Type)
			    {
			        case PreferenceType.Int32:
			        case PreferenceType.Int64:
			            // Convert.ToInt64(null) yields 0, so assigning null stores 0 rather than
			            // clearing the column; ToDecimal and ToDateTime behave the same way,
			            // giving zero and DateTime.MinValue.
			            ValueInt = Convert.ToInt64(value);
			            break;
			        case PreferenceType.String:
			            ValueString = Convert.ToString(value);
			            break;
			        case PreferenceType.Decimal:
			            ValueDecimal =Convert.ToDecimal(value);
			            break;
			        case PreferenceType.DateTime:
			            ValueDateTime = Convert.ToDateTime(value);
			            break;
			        case PreferenceType.Binary:
			            // The array reference itself is stored, so later changes to the caller's
			            // array show through; a value of another type throws InvalidCastException.
			            ValueBinary = (byte[]) value;
			            break;
                    case PreferenceType.Guid:
                        // Unboxing cast: a null value throws here instead of being converted.
                        ValueGuid = (System.Guid)value;
                        break;
			    }
			}
		}

        /// <summary />
        public virtual System.Guid Folder_Id
        {
            get
            {
                // A loaded Folder wins over the stored id, so the id always matches the navigation
                // object.
                if (_folder != null)
                    return _folder.Id;
	            else
	                return _folder_Id;
            }
            set
            {
                // Drops a cached folder whose Id no longer matches. Without this, setting B while
                // folder A is loaded would make the getter keep returning A's Id.
                if (_folder != null && _folder.Id != value)
                    _folder = null;
                SetProperty(ref _folder_Id, Preference.Names.Folder_Id, value);
            }
        }
        /// <summary />
        public virtual System.Guid User_Id
        {
            // A plain stored value; unlike Folder_Id, it does not consult the cached User.
            get { return _user_Id; }
            set { SetProperty(ref _user_Id, Names.User_Id, value); }
        }
        /// <summary />
        public virtual System.String Key
        {
            get { return _key; }
            set { SetProperty(ref _key, Names.Key, value); }
        }
        /// <summary />
        public virtual PreferenceType Type
        {
            get { return _type; }
            // Changing Type does not move the value between columns, so Value then reads whichever
            // column the new type maps to.
            set { SetProperty(ref _type, Names.Type, value); }
        }
        /// <summary />
        public virtual System.Nullable<System.Int64> ValueInt
        {
            get { return _valueInt; }
            set { SetProperty(ref _valueInt, Names.ValueInt, value); }
        }
        /// <summary />
        public virtual System.Nullable<System.DateTime> ValueDateTime
        {
            get { return _valueDateTime; }
            set { SetProperty(ref _valueDateTime, Names.ValueDateTime, value); }
        }
        /// <summary />
        public virtual System.Nullable<System.Decimal> ValueDecimal
        {
            get { return _valueDecimal; }
            set { SetProperty(ref _valueDecimal, Names.ValueDecimal, value); }
        }
        /// <summary />
        public virtual System.String ValueString
        {
            get { return _valueString; }
            set { SetProperty(ref _valueString, Names.ValueString, value); }
        }
        /// <summary />
        public virtual System.Byte[] ValueBinary
        {
            get { return _valueBinary; }
            set { SetProperty(ref _valueBinary, Names.ValueBinary, value); }
        }
        /// <summary />
        public virtual System.Guid ValueGuid
        {
            get { return _valueGuid; }
            set { SetProperty(ref _valueGuid, Names.ValueGuid, value); }
        }
        /// <summary />
        public virtual System.Nullable<System.Int32> Index
        {
            get { return _index; }
            set { SetProperty(ref _index, Names.Index, value); }
        }

        #region Class Names  
        /// <summary/>
        public class Names 
        {
            /// <summary/>
            public static string Id { get { return "Id"; } }
            /// <summary/>
            public static string Folder_Id { get { return "Folder_Id"; } }
            /// <summary/>
            public static string User_Id { get { return "User_Id"; } }
            /// <summary/>
            public static string Key { get { return "Key"; } }
            /// <summary/>
            public static string Type { get { return "Type"; } }
            /// <summary/>
            public static string ValueInt { get { return "ValueInt"; } }
            /// <summary/>
            public static string ValueDateTime { get { return "ValueDateTime"; } }
            /// <summary/>
            public static string ValueDecimal { get { return "ValueDecimal"; } }
            /// <summary/>
            public static string ValueString { get { return "ValueString"; } }
            /// <summary/>
            public static string ValueBinary { get { return "ValueBinary"; } }
            /// <summary/>
            public static string ValueGuid { get { return "ValueGuid"; } }
            /// <summary/>
            public static string Index { get { return "Index"; } }
            /// <summary/>
            public static string Folder { get { return "Folder"; } }
            /// <summary/>
            public static string User { get { return "User"; } }
        }
        #endregion

        /// <summary />
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // Builds a new list on each call; Key is the only mandatory field declared here.
            get { return new List<MandatoryField> () { new MandatoryField("Key", typeof(string), "") }; }
        }

        /// <summary/>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = nameof(Folder_Id), PropertyType = "Folder")]
        public Folder Folder
        {
            // Resolves the Folder object from Folder_Id through Bind, with _folder as the cache.
            get { return this.Bind(ref _folder, Folder_Id , false, nameof(Folder)); }
            // The callback writes the assigned folder's id into Folder_Id, so the id column
            // follows the object.
            set { this.Set(ref _folder, value, p => Folder_Id = p, false, nameof(Folder)); }
        }

        /// <summary/>
        [DbIgnore]
        [MetaInfo(PropertyName = "User", ColumnId = nameof(User_Id), PropertyType = "User")]
        public User User
        {
            get { return this.Bind(ref _user, User_Id, false, nameof(User)); }
            // The callback keeps User_Id in step with the assigned User.
            set { this.Set(ref _user, value, p => User_Id = p, false, nameof(User)); }
        }

        /// <summary>
        /// Create a simple clone with all the property setted
        /// </summary> 
        public  Preference CloneObject()
        {
            // Copies the columns only, so the clone resolves Folder and User from the ids again.
            // ValueBinary shares the same array, and Folder_Id is read through its getter, so a
            // loaded folder's Id is what gets copied.
            return new Preference
            {
                Id = this.Id,
                Folder_Id = this.Folder_Id,
                User_Id = this.User_Id,
                Key = this.Key,
                Type = this.Type,
                ValueInt = this.ValueInt,
                ValueDateTime = this.ValueDateTime,
                ValueDecimal = this.ValueDecimal,
                ValueString = this.ValueString,
                ValueBinary = this.ValueBinary,
                ValueGuid = this.ValueGuid,
                Index = this.Index,
             };
        }

        /// <summary />
        public override IDictionary<string, string> GetSubCodes()
        {
            // Describes one lookup: return Folder's Code field by joining this preference's
            // Folder_Id to Folder.Id.
            var subQueries = new List<SubPropertyInfo>();

            var subQuery = new SubPropertyInfo();
            subQuery.FieldReturn = Folder.Names.Code;
            subQuery.ObjectPropertyType = typeof(Folder);
            subQuery.PropertyReferenceFrom = Preference.Names.Folder_Id;
            subQuery.PropertyReferenceTo = nameof(Folder.Id);
            // Must match the Folder navigation property name used in its MetaInfo and Bind calls.
            subQuery.PropertyName = "Folder";

            subQueries.Add(subQuery);

            // Runs the lookup for this Id and returns its result as a string dictionary.
            return GetSubCode<Preference>(this.Id, subQueries);
        }

    }
}
