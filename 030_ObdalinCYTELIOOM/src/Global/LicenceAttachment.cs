/*
 * Entity tying a licence to a file entry through two Guid keys, with audit and version fields and
 * a short type code. Scalar setters pass through SetProperty with their Names key. The Licence and
 * FileEntry properties reach the related objects from those keys with Bind and write keys back
 * with Set. MandatoryField, CloneObject and GetSubCodes expose the required keys, a flat copy and
 * a licence code lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM;

using Obdalin.CYTELIO.OM.Global;

#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global {
	public class LicenceAttachment: BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
        /// <summary>
        /// Names gives each property its string key, which the setters and the navigation
        /// properties use in place of literals.
        /// </summary>
        public class Names
        {
					
						public static string Id {
							get {
								return "Id";
							}
						}
					
						public static string Version {
							get {
								return "Version";
							}
						}
					
						public static string Modified {
							get {
								return "Modified";
							}
						}
					
						public static string ModifiedBy {
							get {
								return "ModifiedBy";
							}
						}
					
						public static string Created {
							get {
								return "Created";
							}
						}
					
						public static string CreatedBy {
							get {
								return "CreatedBy";
							}
						}
					
						public static string Licence_Id {
							get {
								return "Licence_Id";
							}
						}
					
						public static string FileEntry_Id {
							get {
								return "FileEntry_Id";
							}
						}
					
						public static string Type {
							get {
								return "Type";
							}
						}
					
						public static string Licence {
							get {
								return "Licence";
							}
						}
					
						public static string FileEntry {
							get {
								return "FileEntry";
							}
						}
        			}

		/// <summary>
		/// Modified and Created are nullable; the other fields are value types or Guids, so an
		/// unset field reads as its type's default.
		/// </summary>
		private int _version;	
		private Nullable<DateTime> _modified;	
		private Guid _modifiedBy;	
		private Nullable<DateTime> _created;	
		private Guid _createdBy;	
		private Guid _licence_Id;	
		private Guid _fileEntry_Id;	
		private short _type;	
	
        public virtual int Version
		{
			get
			{
				
				return this._version;
			}
			set
			{				
				// Every setter passes the field by ref, together with its Names key, to
				// SetProperty instead of assigning the field directly.
				this.SetProperty(ref _version, Names.Version, value);                
			}
		}
        public virtual Nullable<DateTime> Modified
		{
			get
			{
				
				return this._modified;
			}
			set
			{				
				this.SetProperty(ref _modified, Names.Modified, value);                
			}
		}
        public virtual Guid ModifiedBy
		{
			get
			{
				
				return this._modifiedBy;
			}
			set
			{				
				this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value);                
			}
		}
        public virtual Nullable<DateTime> Created
		{
			get
			{
				
				return this._created;
			}
			set
			{				
				this.SetProperty(ref _created, Names.Created, value);                
			}
		}
        public virtual Guid CreatedBy
		{
			get
			{
				
				return this._createdBy;
			}
			set
			{				
				this.SetProperty(ref _createdBy, Names.CreatedBy, value);                
			}
		}
        public virtual Guid Licence_Id
		{
			get
			{
				
				return this._licence_Id;
			}
			set
			{				
				this.SetProperty(ref _licence_Id, Names.Licence_Id, value);                
			}
		}
        public virtual Guid FileEntry_Id
		{
			get
			{
				
				return this._fileEntry_Id;
			}
			set
			{				
				this.SetProperty(ref _fileEntry_Id, Names.FileEntry_Id, value);                
			}
		}
        /// <summary>
        /// Type is a raw short; this class converts it to no enum.
        /// </summary>
        public virtual short Type
		{
			get
			{
				
				return this._type;
			}
			set
			{				
				this.SetProperty(ref _type, Names.Type, value);                
			}
		}

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each read. Both keys are Guids, and each is paired with
                // the name of its navigation property.
                return new List<MandatoryField>(){new MandatoryField("Licence_Id", typeof (Guid), Names.Licence),new MandatoryField("FileEntry_Id", typeof (Guid), Names.FileEntry)};
            }
        }
	


        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public  Licence Licence 
		{
            // The getter passes the cached _licence field by ref to Bind, together with the
            // Licence_Id key.
            get { return Bind<Licence>(ref _licence, this.Licence_Id, false, Names.Licence); }
            set
            {
                // Set receives a callback that writes the assigned object's Guid into Licence_Id
                // through its setter, so the key change also goes through SetProperty.
                Set<Licence>(ref _licence, value, p => Licence_Id = p, false, Names.Licence);
            }
		}	
		/// <summary>
		/// NonSerialized leaves the cached object out of runtime serialization; only the key field
		/// travels.
		/// </summary>
		[NonSerialized]
		private Licence _licence;


        [DbIgnore]
        [MetaInfo(PropertyName = "FileEntry", ColumnId = "FileEntry_Id", PropertyType = "FileEntry")]
        public  FileEntry FileEntry 
		{
            // FileEntry follows the same Bind and Set pattern, keyed by FileEntry_Id.
            get { return Bind<FileEntry>(ref _fileEntry, this.FileEntry_Id, false, Names.FileEntry); }
            set
            {
                Set<FileEntry>(ref _fileEntry, value, p => FileEntry_Id = p, false, Names.FileEntry);
            }
		}	
		[NonSerialized]
		private FileEntry _fileEntry;



        #region CloneObject members

        /// <summary>
        /// Builds a flat copy through the setters, so each assignment goes through SetProperty. The
        /// cached _licence and _fileEntry are not copied, so the clone reaches them again through
        /// Bind.
        /// </summary>
        public LicenceAttachment CloneObject()
        {
			return new LicenceAttachment(){
				Id = Id , 
				Version = Version , 
				Modified = Modified , 
				ModifiedBy = ModifiedBy , 
				Created = Created , 
				CreatedBy = CreatedBy , 
				Licence_Id = Licence_Id , 
				FileEntry_Id = FileEntry_Id , 
				Type = Type 			 			
			};
		}		

        #endregion		
		
        #region GetSubCodes members

        /// <summary>
        /// Lists one sub-property, the Code of the Licence whose Id matches this object's
        /// Licence_Id; FileEntry adds none. The list and this.Id then go to GetSubCode.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes() 
		{
			
			var lstSubProps = new List<SubPropertyInfo>();
				
			SubPropertyInfo subProp1 = new SubPropertyInfo();
			// FieldReturn names the column to fetch from the related Licence.
			subProp1.FieldReturn = OM.Global.Licence.Names.Code;
			subProp1.ObjectPropertyType = typeof (Licence);
			subProp1.PropertyReferenceFrom = Names.Licence_Id;
			subProp1.PropertyReferenceTo = "Id";
			subProp1.PropertyName = Names.Licence;	
			
			lstSubProps.Add(subProp1);
			
			return GetSubCode<LicenceAttachment>(this.Id, lstSubProps);		
		}
		#endregion	
	}

}

#pragma warning restore 1591
