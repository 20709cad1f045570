/*
 * Defines the shared base for folder categories, a persisted record with a code, a name, a type
 * string, a hidden flag, a memo, order and colour values, and created/modified audit data. Every
 * setter passes its backing field and a key string from the nested Names class to SetProperty, so
 * those keys are the only link between properties and the names used elsewhere. The folder link is
 * kept twice, as the stored _folder_Id and as a cached Folder object, and the Folder_Id getter
 * prefers the object. Name is declared localizable, and GetSubCodes describes how to reach the
 * owning folder's Code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    [Serializable]
	public abstract class FolderCategory : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IMemo, IAuditLog, IHasFolderId, ILocalized, IComponent, ILocReporting, ILocalizable
	{
        #region Field

        /// <summary>
        /// Backing stores for the properties below; each is written only through SetProperty in its
        /// setter.
        /// </summary>
        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        private System.Guid _folder_Id;
        private string _iType;
        private string _code;
        private string _name;
        private bool _isHidden;
        private MemoType _memoType;
        private string _memo;
        private System.Nullable<int> _order;
        private System.Nullable<int> _backColor;
        private System.Nullable<int> _foreColor;
        private System.Nullable<int> _subType;
        /// <summary>
        /// Cached Folder object; while it is non-null, Folder_Id reports its Id instead of
        /// _folder_Id.
        /// </summary>
        private Folder _folder;

        #endregion
        #region Public Properties
        /// <summary>
        /// Every setter follows one pattern: the field by ref, the matching Names key, and the new
        /// value go to SetProperty, so a new property needs its own Names entry.
        /// </summary>
        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                SetProperty<int>(ref _version, Names.Version, value);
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
                SetProperty<Nullable<System.DateTime>>(ref _modified, Names.Modified, value);
            }
        }

        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value);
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
                SetProperty<Nullable<System.DateTime>>(ref _created, Names.Created, value);
            }
        }

        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value);
            }
        }

        public virtual System.Guid Folder_Id
        {
            get
            {
                // A held Folder's Id wins over the stored id; the Folder getter may set one.
                if (_folder == null)
                    return _folder_Id;
                return _folder.Id;
            }
            // Writes only _folder_Id, so while a Folder object is held the getter keeps returning
            // that object's Id and the new value stays hidden until _folder is null.
            internal set
            {
                SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual string IType
        {
            get
            {
                return _iType;
            }
            set
            {
                SetProperty<string>(ref _iType, Names.IType, value);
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
                SetProperty<string>(ref _code, Names.Code, value);
            }
        }

        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty<string>(ref _name, Names.Name, value);
            }
        }

        public virtual bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                SetProperty<bool>(ref _isHidden, Names.IsHidden, value);
            }
        }

        public virtual MemoType MemoType
        {
            get
            {
                return _memoType;
            }
            set
            {
                SetProperty<MemoType>(ref _memoType, Names.MemoType, value);
            }
        }

        public virtual string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                SetProperty<string>(ref _memo, Names.Memo, value);
            }
        }

        /// <summary>
        /// Order and the three values after it are nullable ints, so an unset value (null) stays
        /// distinct from 0.
        /// </summary>
        public virtual System.Nullable<int> Order
        {
            get
            {
                return _order;
            }
            set
            {
                SetProperty<System.Nullable<int>>(ref _order, Names.Order, value);
            }
        }

        public virtual System.Nullable<int> BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                SetProperty<System.Nullable<int>>(ref _backColor, Names.BackColor, value);
            }
        }

        public virtual System.Nullable<int> ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                SetProperty<System.Nullable<int>>(ref _foreColor, Names.ForeColor, value);
            }
        }

        public virtual System.Nullable<int> SubType
        {
            get
            {
                return _subType;
            }
            set
            {
                SetProperty<System.Nullable<int>>(ref _subType, Names.SubType, value);
            }
        }
        /// <summary>
        /// Builds a fresh one-element array on each read, listing only the Name key from this
        /// class's Names.
        /// </summary>
        public virtual string[] LocalizedProperties
		{
			get
			{
				return new string[] { Names.Name };
			}
		}

		/// <summary>
		/// Names the same Name field, but takes the key from LocData.Names rather than from this
		/// class's Names.
		/// </summary>
		public virtual string[] LocalizedColumns
		{
			get
			{
				return new string[] { LocData.Names.Name };
			}
		}

		#region Mandatory Fields Functions

        /// <summary>
        /// Builds a new list on each read with IType and Code, both typed as string and both with
        /// an empty third argument; the attribute keeps the list out of ObdaLin serialization.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> m = new List<MandatoryField>();

                m.Add(new MandatoryField("IType", typeof(string), ""));
                m.Add(new MandatoryField("Code", typeof(string), ""));

                return m;
            }
        }


		#endregion

		/// <summary>
		/// Read-only and excluded from the database; computed on each read by GetLocalizedValue
		/// from the Names.Name key and the current raw Name.
		/// </summary>
		[DbIgnore]
		public string NameLocalized
		{ 
			get 
			{
				return GetLocalizedValue(FolderCategory.Names.Name, Name);
			} 
		}
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public  Folder Folder
		{
			 get 
			{
                // Takes the local folder when none is held and the stored id is empty or the local
                // folder's.
                if (_folder == null)
                {
                    Folder local = DataProviderUtilities.GetLocalFolder();
                    if (_folder_Id == Guid.Empty || (local != null && local.Id == _folder_Id))
                        _folder = local;
                }
					// Returns null when the stored id names a folder other than the local one, or
					// when GetLocalFolder gives null, because this getter never binds from
					// _folder_Id; in that case the next read asks GetLocalFolder again.
					return _folder;
            }
			internal set
            {
                // Set receives a callback that writes the Guid it is handed into Folder_Id through
                // the internal setter.
                Set(ref _folder, value, (p) => Folder_Id = p, false);
            }
		}

		#endregion
		#region Sub Code Function

		/// <summary>
		/// Builds one lookup: from this object's Folder_Id column to a Folder's Id, returning that
		/// folder's Code under the property name "Folder"; GetSubCode then runs it for this
		/// object's Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
		    List<SubPropertyInfo> lstInfo = new List<SubPropertyInfo>();

			lstInfo.Add(new SubPropertyInfo()
			{
				FieldReturn = Folder.Names.Code,
				ObjectPropertyType = typeof(Folder),
				PropertyReferenceFrom = Names.Folder_Id,
				PropertyReferenceTo = "Id",
				PropertyName = "Folder"
			});

		    return GetSubCode<FolderCategory>(Id, lstInfo);
		}

		#endregion

		#region Names Struct

        /// <summary>
        /// String keys for SetProperty and lookups; Id is listed although the Id property comes
        /// from BaseOM, and Folder, Localized and NameLocalized are keys for non-stored members.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string IType { get { return "IType"; } }
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string IsHidden { get { return "IsHidden"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string Memo { get { return "Memo"; } }
            public static string Order { get { return "Order"; } }
            public static string BackColor { get { return "BackColor"; } }
            public static string ForeColor { get { return "ForeColor"; } }
            public static string SubType { get { return "SubType"; } }
			public  static string Folder { get { return "Folder"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
        }

		#endregion
    }
}
