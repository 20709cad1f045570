/*
 * Abstract base for a coded, localizable record kept in a folder. Each column uses the same
 * field-plus-SetProperty pattern, with column strings from the nested Names class. Folder behaves
 * as in BankAccount: a held Folder's id overrides the stored Folder_Id. LocalizedProperties and
 * LocalizedColumns name the values that have translated forms, CodeLocalized and NameLocalized
 * read them through GetLocalizedValue, and MandatoryField lists IType and Code as required.
 */
using System;

using System.ComponentModel;


using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
public abstract class Civility: BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, ILocalized, IHasFolderId, IComponent, ILocThird, ILocalizable
{
        private int _version;
		public virtual int Version
		{
			get
			{ 
				return _version;
			}
			set 
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}
        private DateTime? _modified;
		public virtual DateTime? Modified
		{
			get
			{ 
				return _modified;
			}
			set 
			{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}
        private Guid _modifiedBy;
		public virtual Guid ModifiedBy
		{
			get
			{ 
				return _modifiedBy;
			}
			set 
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
        private DateTime? _created;
		public virtual DateTime? Created
		{
			get
			{ 
				return _created;
			}
			set 
			{
				SetProperty(ref _created, Names.Created, value);
			}
		}
        private Guid _createdBy;
		public virtual Guid CreatedBy
		{
			get
			{ 
				return _createdBy;
			}
			set 
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
        private Guid _folder_Id;
		public virtual Guid Folder_Id
		{
			get
			{ 
				// A held Folder's id wins over the stored column value.
				if (_folder != null)
					return _folder.Id;
				return _folder_Id;
			}
			// Internal, so only code in this assembly can assign it. While _folder is held, a new
			// value here does not change what the getter returns.
			internal set 
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
        /// <summary>
        /// IType is one of the two mandatory fields listed below, alongside Code.
        /// </summary>
        private string _iType;
		public virtual string IType
		{
			get
			{ 
				return _iType;
			}
			set 
			{
				SetProperty(ref _iType, Names.IType, value);
			}
		}
        private string _code;
		public virtual string Code
		{
			get
			{ 
				return _code;
			}
			set 
			{
				SetProperty(ref _code, Names.Code, value);
			}
		}
        private string _name;
		public virtual string Name
		{
			get
			{ 
				return _name;
			}
			set 
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}
		/// <summary>
		/// The two arrays pair up by position: Code with LocData.Names.Code and Name with
		/// LocData.Names.Name. An entry added to one needs its partner at the same index in the
		/// other. A new array is built on every read.
		/// </summary>
		public virtual string[] LocalizedProperties
		{
			get
			{
				return new string[] { Names.Code, Names.Name };
			}
		}
		public virtual string[] LocalizedColumns
		{
			get
			{
				return new string[] { LocData.Names.Code, LocData.Names.Name };
			}
		}
        /// <summary>
        /// Column names for the setters and GetSubCodes. Folder, CodeLocalized and NameLocalized
        /// name DbIgnore members, not columns, and Localized has no member in this class.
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

            public static string Modified
            {
                get
                {
                    return "Modified";
                }
            }

            public static string ModifiedBy
            {
                get
                {
                    return "ModifiedBy";
                }
            }

            public static string Created
            {
                get
                {
                    return "Created";
                }
            }

            public static string CreatedBy
            {
                get
                {
                    return "CreatedBy";
                }
            }

            public static string Folder_Id
            {
                get
                {
                    return "Folder_Id";
                }
            }

            public static string IType
            {
                get
                {
                    return "IType";
                }
            }

            public static string Code
            {
                get
                {
                    return "Code";
                }
            }

            public static string Name
            {
                get
                {
                    return "Name";
                }
            }
            public static string Folder { get { return "Folder"; } }
		    public static string Localized { get { return "Localized"; } }
		    public static string CodeLocalized { get { return "CodeLocalized"; } }
		    public static string NameLocalized { get { return "NameLocalized"; } }
        }
      
		private Folder _folder;
		[ObdaLinSerializeIgnore()]
		[DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// Reading Folder caches the result in _folder, after which Folder_Id returns that
				// object's Id instead of _folder_Id.
				return _folder ?? Bind(ref _folder, _folder_Id);  
			}
			internal set 
			{
				string propertyName = "Folder";
                Set(ref _folder, value, p => {Folder_Id = p; }, false, propertyName);
            }
		}
        /// <summary>
        /// Only the Folder Code is looked up, and the type argument is the abstract Civility, not
        /// the runtime subclass.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            IList<SubPropertyInfo> l = new List<SubPropertyInfo>();
            
            l.Add(new SubPropertyInfo{FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder"});
            return GetSubCode<Civility>(this.Id, l);
        }
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each read, naming IType and Code as required strings,
                // each with an empty string as the third argument; Name is not listed.
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.IType, typeof(string), ""),
                    new MandatoryField(Names.Code, typeof(string), ""),
                };
            }
        }
		#region Localized
		/// <summary>
		/// Not stored: passes the column name and the raw Code to GetLocalizedValue on every read,
		/// so the result follows whatever Code currently holds.
		/// </summary>
		[DbIgnore()]
		public string CodeLocalized { get { return GetLocalizedValue(Names.Code, Code); } }
		[DbIgnore()]
		public string NameLocalized { get { return GetLocalizedValue(Names.Name, Name); } }
		#endregion
	}
}
