#region NameSpaces ...

using System;
using System.Web.UI;
using Obdalin.CYTELIO.OM;


#endregion NameSpaces

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Base for audited result rows; carries the audit columns and folder, and exposes binding
    /// start and end to callers outside the assembly.
    /// </summary>
    public class BaseResultsetItem : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{

	     #region Definition of Columns ...

		
		/// <summary>
		/// Version
		/// </summary>
		private int _version ;

		/// <title>
		/// Version
		/// </title>
		[Column(DbType="int", AllowNull = false, Unique=false)]
		public virtual int Version
		{
			get 
			{ 
				 return _version; 
			} 
			set 
			{
				this.SetProperty<int>(ref _version, Names.Version, value);
			}
		}
			


		/// <summary>
		/// Modified
		/// </summary>
		private System.Nullable<DateTime> _modified ;

		/// <title>
		/// Modified
		/// </title>
		[Column(DbType="datetime", AllowNull = true, Unique=false)]
		public virtual System.Nullable<DateTime> Modified
		{
			get 
			{ 
				 return _modified; 
			} 
			set 
			{
				this.SetProperty<System.Nullable<DateTime>>(ref _modified, Names.Modified, value);
			}
		}
			


		/// <summary>
		/// ModifiedBy
		/// </summary>
		private Guid _modifiedBy ;

		/// <title>
		/// ModifiedBy
		/// </title>
		[Column(DbType="uniqueidentifier", AllowNull = true, Unique=false)]
		public virtual Guid ModifiedBy
		{
			get 
			{ 
				 return _modifiedBy; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
			


		/// <summary>
		/// Created
		/// </summary>
		private System.Nullable<DateTime> _created ;

		/// <title>
		/// Created
		/// </title>
		[Column(DbType="datetime", AllowNull = true, Unique=false)]
		public virtual System.Nullable<DateTime> Created
		{
			get 
			{ 
				 return _created; 
			} 
			set 
			{
				this.SetProperty<System.Nullable<DateTime>>(ref _created, Names.Created, value);
			}
		}
			


		/// <summary>
		/// CreatedBy
		/// </summary>
		private Guid _createdBy ;

		/// <title>
		/// CreatedBy
		/// </title>
		[Column(DbType="uniqueidentifier", AllowNull = true, Unique=false)]
		public virtual Guid CreatedBy
		{
			get 
			{ 
				 return _createdBy; 
			} 
			set 
			{
				this.SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value);
			}
		}
			


		/// <summary>
		/// Folder_Id
		/// </summary>
		private Guid _folder_Id ;

		/// <title>
		/// Folder_Id
		/// </title>
		[Column(DbType="ENTITY_ID", AllowNull = false, Unique=false, IsForeignKey=true , FK_ReferenceColumn ="Id" , FK_ReferenceTable=typeof(Folder))]
		public virtual Guid Folder_Id
		{
			get 
			{
				 // An attached Folder's Id wins over the stored column so the two stay consistent.
				 if ( this._folder != null ) {
					return _folder.Id;
				} else {
					return  _folder_Id;
				}
				
			} 
			// Only the Folder setter and code in the same assembly may change the folder column.
			internal set 
			{
				this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value);
			}
		}
			
		#endregion

		#region Definition of Properties ...


			/// <title>
			/// Folder
			/// </title>
			private Folder _folder;

			/// <summary>
			/// Folder
			/// </summary>
			[ ObdaLinSerializeIgnore]
			[DbIgnore]
			[MetaInfo(PropertyName = "Folder", ColumnId="Folder_Id", PropertyType="Folder")]			
			public Folder Folder
			{
				get
				{					
					// Returns the folder given through the setter, or the local folder when none
					// has been given; a read does not change the cached folder.
					return _folder ?? DataProviderUtilities.GetLocalFolder() ;
                    
				}
				internal set 
				{					
					// The setter keeps Folder_Id equal to the new folder's Id, or an empty Guid
					// for null.
					this.Set<Folder>(ref _folder, value, p => { this.Folder_Id = p; } );
				}
			}



		#endregion

		#region Methods to Refresh data for binding ...

		public void BindingStart(ResultState state = ResultState.None)
		{
			// Loads done between this call and BindingEnd are not recorded as changes when the
			// state is None.
			BeginBinding( state: state );
		}

		public void BindingEnd()
		{
			EndBinding();
		}

		#endregion

		#region Definition of Name Paths ...

		/// <summary>
		/// Column names used as keys for change tracking; Resultset_Id names a column that this
		/// class does not declare.
		/// </summary>
		public class Names
		{
			/// <title>
			/// Id
			/// </title>
			public static string Id
			{
				get
				{
					return "Id";
				}
			}
			/// <title>
			/// Version
			/// </title>
			public static string Version
			{
				get
				{
					return "Version";
				}
			}
			/// <title>
			/// Modified
			/// </title>
			public static string Modified
			{
				get
				{
					return "Modified";
				}
			}
			/// <title>
			/// ModifiedBy
			/// </title>
			public static string ModifiedBy
			{
				get
				{
					return "ModifiedBy";
				}
			}
			/// <title>
			/// Created
			/// </title>
			public static string Created
			{
				get
				{
					return "Created";
				}
			}
			/// <title>
			/// CreatedBy
			/// </title>
			public static string CreatedBy
			{
				get
				{
					return "CreatedBy";
				}
			}
			/// <title>
			/// Folder_Id
			/// </title>
			public static string Folder_Id
			{
				get
				{
					return "Folder_Id";
				}
			}
			/// <title>
			/// Resultset_Id
			/// </title>
			public static string Resultset_Id
			{
				get
				{
					return "Resultset_Id";
				}
			}
		}

		#endregion
	}
}
