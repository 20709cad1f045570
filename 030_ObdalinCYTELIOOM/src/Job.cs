/*
 * Records a job with an owner, a JobType, a comment, a folder and audit and version data, together
 * with a child list of result sets. GetMappings declares that child list against Resultset's
 * Job_Id column with Cascade.All, and the Resultsets property binds and sets the same list. Scalar
 * setters go through SetProperty with keys from the nested Names class. The folder link differs
 * from the other folder-owned entities: with nothing assigned, Folder returns the local folder
 * without caching it, while Folder_Id still returns the stored id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    [Serializable]
	public class Job : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Field

        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Persisted through Folder_Id; overridden on read by _folder when one is assigned.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _owner_Id;
        private JobType _type;
        private string _comment;
        private Folder _folder;
        /// <summary>
        /// Child collection cache filled through BindList or SetList in the Resultsets property.
        /// </summary>
        private System.Collections.Generic.IList<Resultset> _resultsets;

        #endregion
        #region GetMappings

        /// <summary>
        /// Declares one mapping: Resultsets, typed Resultset, joined on Resultset.Names.Job_Id with
        /// Cascade.All; the MetaInfo on Resultsets names the same ReferenceColumn.
        /// </summary>
        internal override System.Collections.Generic.IList<MapItem> GetMappings()
        {
            var lstMap = new System.Collections.Generic.List<MapItem>();
            lstMap.Add(new MapItem("Resultsets", typeof(Resultset), Resultset.Names.Job_Id, Cascade.All, true, true));

            return lstMap;
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Same setter pattern as the rest: field by ref, Names key, value to SetProperty.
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
                // The Id of a held Folder takes precedence.
                if (_folder == null)
                    return _folder_Id;
                return _folder.Id;
            }
            // Updates only the stored id; an assigned Folder's Id keeps winning on read.
            internal set
            {
                SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual System.Guid Owner_Id
        {
            get
            {
                return _owner_Id;
            }
            // Owner_Id is a plain Guid with no object property or sub-code lookup in this class.
            set
            {
                SetProperty<System.Guid>(ref _owner_Id, Names.Owner_Id, value);
            }
        }

        public virtual JobType Type
        {
            get
            {
                return _type;
            }
            set
            {
                // JobType goes through SetProperty like the scalar fields.
                SetProperty<JobType>(ref _type, Names.Type, value);
            }
        }

        public virtual string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                SetProperty<string>(ref _comment, Names.Comment, value);
            }
        }
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public  Folder Folder
		{
			 get 
			{
                // The assigned folder, else the local folder; never stored or serialized.
					return _folder ?? DataProviderUtilities.GetLocalFolder();
            }
			internal set
            {
                // Set gets a callback that writes the Guid it is handed into Folder_Id.
                Set(ref _folder, value, (p) => Folder_Id = p, false);
            }
		}
		
		[DbIgnore]
		[MetaInfo(PropertyName="Resultsets", IsList=true, PropertyType="Resultset", ReferenceColumn="Job_Id", ColumnId="Id")]
		public virtual  System.Collections.Generic.IList<Resultset> Resultsets
		{
			 get 
			{
                // BindList is given the child's Job_Id key and this job's Id, matching the mapping
                // in GetMappings.
                return BindList(ref _resultsets, Resultset.Names.Job_Id, Id);
            }
			 set
            {
                // SetList receives the new list and true; virtual, unlike the Folder property.
                SetList(ref _resultsets, value, true);
            }
		}

		#endregion
		#region Clone Functions

		/// <summary>
		/// Copies Id, audit and version data and all scalar fields, but neither the Folder object
		/// nor the Resultsets list, so the clone binds its children again from Id.
		/// </summary>
		public Job CloneObject()
		{
			Job objOut = new Job(); 
			objOut.Id = Id; 
			objOut.Version = Version;
			objOut.Modified = Modified;
			objOut.ModifiedBy = ModifiedBy;
			objOut.Created = Created;
			objOut.CreatedBy = CreatedBy;
			objOut.Folder_Id = Folder_Id;
			objOut.Owner_Id = Owner_Id;
			objOut.Type = Type;
			objOut.Comment = Comment;

			return objOut;
		}

		#endregion
		#region Sub Code Function

		/// <summary>
		/// Defines one lookup, from Folder_Id to a Folder's Id, returning that folder's Code under
		/// "Folder".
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

		    return GetSubCode<Job>(Id, lstInfo);
		}

		#endregion

		#region Names Struct

        /// <summary>
        /// Keys for SetProperty and lookups; Folder and Resultsets name members that are not
        /// stored.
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
            public static string Owner_Id { get { return "Owner_Id"; } }
            public static string Type { get { return "Type"; } }
            public static string Comment { get { return "Comment"; } }
			public  static string Folder { get { return "Folder"; } }
			public  static string Resultsets { get { return "Resultsets"; } }
        }

		#endregion
    }
}
