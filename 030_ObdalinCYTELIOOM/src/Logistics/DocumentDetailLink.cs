/*
 * Models a link between two DocumentDetail records, a parent and a linked detail, with a link
 * type, two optional quantities, and version, audit and folder fields. Each scalar setter passes
 * its backing field by reference, with the matching string from the nested Names class, to the
 * inherited SetProperty. The Folder, ParentDocumentDetail and DocumentDetail properties resolve
 * objects from their id fields through Bind and cache them in private fields. Their setters call
 * Set, whose callback writes the object's id back into the id property. CloneObject copies only
 * the scalar values, and GetSubCodes asks the base class for the linked folder's Code.
 */
using System;
using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Logistics
{

    public class DocumentDetailLink : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

                #region Properties    
		 	private Int32 _version; 
		    public virtual Int32 Version
            {
                get
                {
                    return _version;
                }
                set
                {
                    // The name from Names is the key SetProperty receives, so a Names entry that
                    // differs from the property name would report the change under the wrong name.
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

            private Guid  _folder_Id; 
		    public virtual Guid  Folder_Id
            {
                get
                {
                    // Once a Folder object is loaded or assigned, its Id takes precedence over the
                    // stored _folder_Id, so this getter always reports the folder actually held.
                    if (_folder != null)
                        return  _folder.Id;
                    return _folder_Id;
                }
                // Only code in the same assembly can set this directly; outside callers change it
                // through the Folder setter, whose callback assigns it.
                internal set
                {
                    SetProperty(ref _folder_Id, Names.Folder_Id, value);
                }
            }

            private Guid  _parentDocumentDetail_Id; 
		    public virtual Guid  ParentDocumentDetail_Id
            {
                get
                {
                    return _parentDocumentDetail_Id;
                }
                set
                {
                    // Changing this id alone does not clear _parentDocumentDetail, so whether
                    // ParentDocumentDetail follows the new id depends on how Bind treats an
                    // already filled field.
                    SetProperty(ref _parentDocumentDetail_Id, Names.ParentDocumentDetail_Id, value);
                }
            }

            private Guid  _documentDetail_Id; 
		    public virtual Guid  DocumentDetail_Id
            {
                get
                {
                    return _documentDetail_Id;
                }
                set
                {
                    SetProperty(ref _documentDetail_Id, Names.DocumentDetail_Id, value);
                }
            }

            private DocumentDetailLinkType  _type; 
		    public virtual DocumentDetailLinkType  Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    SetProperty(ref _type, Names.Type, value);
                }
            }

            private Decimal? _quantity; 
		    public virtual Decimal? Quantity
            {
                get
                {
                    return _quantity;
                }
                set
                {
                    SetProperty(ref _quantity, Names.Quantity, value);
                }
            }

            private Decimal? _quantity2; 
		    public virtual Decimal? Quantity2
            {
                get
                {
                    return _quantity2;
                }
                set
                {
                    SetProperty(ref _quantity2, Names.Quantity2, value);
                }
            }
    

       /// <summary>
       /// A new list is built on every read and kept out of serialization by the attribute. Each
       /// entry pairs an id column and its Guid type with the name of the navigation property it
       /// feeds.
       /// </summary>
       [ObdaLinSerializeIgnore]
       public override List<MandatoryField> MandatoryField
        {get{
            return new List<MandatoryField>    
                                           { new MandatoryField("ParentDocumentDetail_Id",typeof(System.Guid), "ParentDocumentDetail")
												,new MandatoryField("DocumentDetail_Id",typeof(System.Guid), "DocumentDetail")
                                            };                               
         }}
                #endregion Properties 



		#region MetaInfo Properties

		/// <summary>
		/// These fields are caches for the navigation properties below. They start null and are
		/// filled on first access or by the setters, and CloneObject does not copy them.
		/// </summary>
		private Folder _folder;
		private DocumentDetail _parentDocumentDetail;
		private DocumentDetail _documentDetail;

		[ObdaLinSerializeIgnore]
		[DbIgnore]
        [MetaInfo(   PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// When GetLocalFolder gives null, Bind resolves and stores the folder from the raw
				// _folder_Id. Once _folder is non-null, later reads skip both lookups and return
				// the cached object.
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
            internal set 
			{

				// Set stores the new folder and hands its id to the callback, which goes through
				// the internal Folder_Id setter so SetProperty also records that change.
				Set(ref _folder, value, p => Folder_Id = p);
			}
		}

		[DbIgnore]
         [MetaInfo( PropertyName = "ParentDocumentDetail",ColumnId="ParentDocumentDetail_Id" ,PropertyType = "DocumentDetail")]
		public DocumentDetail ParentDocumentDetail
		{
			get
			{
				// The cache field is passed by reference so Bind can fill it from the current
				// ParentDocumentDetail_Id.
				return Bind(ref _parentDocumentDetail, ParentDocumentDetail_Id);
			}
			set 
			{ 
				Set(ref _parentDocumentDetail, value, p => ParentDocumentDetail_Id = p);
			}
		}

		[DbIgnore]
         [MetaInfo( PropertyName = "DocumentDetail",ColumnId="DocumentDetail_Id" ,PropertyType = "DocumentDetail")]
		public DocumentDetail DocumentDetail
		{
			get
			{
				// This resolves the same way as ParentDocumentDetail, but from DocumentDetail_Id
				// into its own cache field.
				return Bind(ref _documentDetail, DocumentDetail_Id);
			}
			set 
			{ 
				Set(ref _documentDetail, value, p => DocumentDetail_Id = p);
			}
		}

        #endregion MetaInfo Properties


        /// <summary>
        /// The copy keeps the same Id, so it stands for the same record rather than a new one.
        /// Folder_Id is read through its getter, so if a folder is loaded, its Id is copied instead
        /// of _folder_Id. The navigation caches stay null in the clone and resolve again on first
        /// access.
        /// </summary>
        public DocumentDetailLink CloneObject()
        {

            return new DocumentDetailLink
            {
                Id =this.Id,
                Version =this.Version,
                Modified =this.Modified,
                ModifiedBy =this.ModifiedBy,
                Created =this.Created,
                CreatedBy =this.CreatedBy,
                Folder_Id =this.Folder_Id,
                ParentDocumentDetail_Id =this.ParentDocumentDetail_Id,
                DocumentDetail_Id =this.DocumentDetail_Id,
                Type =this.Type,
                Quantity =this.Quantity,
                Quantity2 =this.Quantity2
            };
        }
        
		#region Class "DocumentDetailLink" Properties Names

        /// <summary>
        /// These static getters return the property names as strings, so SetProperty calls and
        /// GetSubCodes refer to names through one place. MandatoryField uses its own literals, not
        /// these.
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
            public static string ParentDocumentDetail_Id { get { return "ParentDocumentDetail_Id"; } }
            public static string DocumentDetail_Id { get { return "DocumentDetail_Id"; } }
            public static string Type { get { return "Type"; } }
            public static string Quantity { get { return "Quantity"; } }
            public static string Quantity2 { get { return "Quantity2"; } }
            public static string Folder { get { return "Folder"; } }
			
            public static string ParentDocumentDetail { get { return "ParentDocumentDetail"; } }
			
            public static string DocumentDetail { get { return "DocumentDetail"; } }
			

        }


		#endregion Class "DocumentDetailLink" Properties Names
		

		#region Subcode

		/// <summary>
		/// Builds one SubPropertyInfo that says to read Folder's Code from the Folder whose Id
		/// equals this object's Folder_Id, and to report it under the Folder property name.
		/// GetSubCode then performs the lookup keyed by this object's Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> infos = new List<SubPropertyInfo>();

            infos.Add(new SubPropertyInfo { FieldReturn = Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Obdalin.CYTELIO.OM.Logistics.DocumentDetailLink.Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = Obdalin.CYTELIO.OM.Logistics.DocumentDetailLink.Names.Folder });
            return GetSubCode<DocumentDetailLink>(this.Id, infos);
        }
        #endregion Subcode
    }
}
