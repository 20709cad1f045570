/*
 * Models one link record that joins a DocumentHeader to a parent DocumentHeader within a Folder,
 * along with version and audit stamps. Every scalar setter passes through the base SetProperty,
 * keyed by the matching Names string. Each related object is cached in a private field. It is read
 * through Bind from its key and written through Set, whose callback updates the key property.
 * Folder is resolved differently: a local folder lookup is tried before Bind. GetSubCodes
 * describes only the Folder reference to GetSubCode.
 */
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// DocumentHeaderLink Object (Logistics)
	/// </summary>	
	public class DocumentHeaderLink : BaseOM , IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region FIELDS  
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		/// <summary>
		/// Raw folder key. Folder_Id returns it only while _folder is null; once Folder has been
		/// resolved or assigned, the key comes from that object instead.
		/// </summary>
		private System.Guid _folder_Id;
		private System.Guid _parentDocumentHeader_Id;
		private System.Guid _documentHeader_Id;
		
		private Folder _folder;
		private DocumentHeader _parentDocumentHeader;
		private DocumentHeader _documentHeader;
		#endregion
		#region PROPERTIES		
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
	
		public virtual System.Nullable<System.DateTime> Modified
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
	
		public virtual System.Guid ModifiedBy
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
	
		public virtual System.Nullable<System.DateTime> Created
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
	
		public virtual System.Guid CreatedBy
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
	
		/// <summary>
		/// Prefers the cached Folder's Id over the stored key. If the Folder getter has loaded a
		/// folder with Id F, Folder_Id returns F even when _folder_Id holds another value. The
		/// setter is internal, as is the Folder setter.
		/// </summary>
		public virtual System.Guid Folder_Id
		{ 
			get 
			{ if ( _folder == null)
				{
					return _folder_Id;
				}
				else
				{
					return _folder.Id;
				}
			}
			internal set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
	
		public virtual System.Guid ParentDocumentHeader_Id
		{ 
			get 
			{  
				return _parentDocumentHeader_Id; 
			}
			set
			{
				SetProperty(ref _parentDocumentHeader_Id, Names.ParentDocumentHeader_Id, value);
			}
		}
	
		public virtual System.Guid DocumentHeader_Id
		{ 
			get 
			{  
				return _documentHeader_Id; 
			}
			set
			{
				SetProperty(ref _documentHeader_Id, Names.DocumentHeader_Id, value);
			}
		}
	
				
		/// <summary>
		/// A new list is built on every read. Each entry gives a required column, its type and the
		/// related property it backs. Folder_Id is absent, unlike the two header keys.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField>() {			new MandatoryField("ParentDocumentHeader_Id", typeof(System.Guid), "ParentDocumentHeader"),			new MandatoryField("DocumentHeader_Id", typeof(System.Guid), "DocumentHeader")		};
				
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{ 
			get 
			{ 
					// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
					if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
					// Bind receives the raw _folder_Id field rather than the Folder_Id property.
					// Here the two agree, because _folder is still null at this point.
					return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set
			{
				// The callback assigns Folder_Id, so the stored key follows the assigned Folder
				// through SetProperty.
				Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "ParentDocumentHeader", ColumnId = "ParentDocumentHeader_Id", PropertyType = "DocumentHeader")]
		public DocumentHeader ParentDocumentHeader
		{ 
			get
			{
				return Bind(ref _parentDocumentHeader,ParentDocumentHeader_Id, false, "ParentDocumentHeader");
			}
			set
			{
				Set<DocumentHeader>(ref _parentDocumentHeader, value, p => ParentDocumentHeader_Id = p, false, "ParentDocumentHeader");
			}
		}
				
		[DbIgnore]
		[MetaInfo(PropertyName = "DocumentHeader", ColumnId = "DocumentHeader_Id", PropertyType = "DocumentHeader")]
		public DocumentHeader DocumentHeader
		{ 
			get
			{
				return Bind(ref _documentHeader,DocumentHeader_Id, false, "DocumentHeader");
			}
			set
			{
				Set<DocumentHeader>(ref _documentHeader, value, p => DocumentHeader_Id = p, false, "DocumentHeader");
			}
		}
				
		#endregion
		/// <summary>
		/// Copies Id and the stored values through the setters. The cached Folder and header
		/// objects are not carried over. Folder_Id is read through its getter, so cloning a link
		/// whose Folder was already resolved copies that Folder's Id.
		/// </summary>
		public DocumentHeaderLink CloneObject()
		{
			return new DocumentHeaderLink
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				ParentDocumentHeader_Id = ParentDocumentHeader_Id,
				DocumentHeader_Id = DocumentHeader_Id,			};
		}
		public class Names
		{			
			public static string Id => "Id";			public static string Version => "Version";			public static string Modified => "Modified";			public static string ModifiedBy => "ModifiedBy";			public static string Created => "Created";			public static string CreatedBy => "CreatedBy";			public static string Folder_Id => "Folder_Id";			public static string ParentDocumentHeader_Id => "ParentDocumentHeader_Id";			public static string DocumentHeader_Id => "DocumentHeader_Id";			public static string Folder => "Folder";			public static string ParentDocumentHeader => "ParentDocumentHeader";			public static string DocumentHeader => "DocumentHeader";
		}


		/// <summary>
		/// Describes one reference: this row's Folder_Id maps to the Folder's Id column, and the
		/// Folder's Code is the field to return. The two header references are not added to the
		/// list.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> propsSub = new List<SubPropertyInfo>();
			SubPropertyInfo infoFolder_Id = new SubPropertyInfo();
			infoFolder_Id.FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code;
			infoFolder_Id.ObjectPropertyType = typeof(Folder);
			infoFolder_Id.PropertyReferenceFrom = DocumentHeaderLink.Names.Folder_Id;
			infoFolder_Id.PropertyReferenceTo = "Id";
			infoFolder_Id.PropertyName = "Folder";
			propsSub.Add(infoFolder_Id);
			
			return GetSubCode<DocumentHeaderLink>(Id, propsSub);
		}
	}
}
