/*
 * Holds one linked account entry with audit fields, four foreign-key Guids, two text values and
 * navigation properties for the four related records. Scalar setters go through the base
 * SetProperty, keyed by the strings in Names. Each relation pairs a cached object field with its
 * _Id Guid: getters pass both to Bind, and setters pass a lambda that writes the Guid back through
 * the _Id property. CloneObject copies the scalar values, and GetSubCodes describes the Folder and
 * Licence links for the base GetSubCode.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global {
    /// <summary>
    /// class LinkedAccountEntry
    /// </summary>
	[Serializable]
    public class LinkedAccountEntry:BaseOM,IHasId,IVersionOM,IAuditLog,IObdalinGlobal
    {
        #region Variables
        /// <summary>
        /// These fields hold the raw values; within this class they are written only through their
        /// property setters, so SetProperty sees each change under the matching Names key.
        /// </summary>
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        /// <summary>
        /// Foreign keys default to Guid.Empty until a value or a related object is assigned.
        /// </summary>
        private Guid _linkedAccountProvidersInLicence_Id;
        private Guid _folder_Id;
        private Guid _licence_Id;
        private Guid _user_Id;
        private string _authenticationObject;
        private string _emailAddress;
        /// <summary>
        /// Cached related objects, passed by ref to Bind and Set; CloneObject does not copy them.
        /// </summary>
        private LinkedAccountProvidersInLicence _linkedAccountProvidersInLicence;
        private Folder _folder;
        private Licence _licence;
        private User _user;
    	#endregion
    	#region Properties
        public virtual int Version { 
            get {return this._version ;} 
            // The key comes from Names rather than a literal, so it always matches the property
            // name.
            set {SetProperty<int>(ref this._version , Names.Version, value );}  
        }
        public virtual Nullable<DateTime> Modified { 
            get {return this._modified ;} 
            set {SetProperty<Nullable<DateTime>>(ref this._modified , Names.Modified, value );}  
        }
        public virtual Guid ModifiedBy { 
            get {return this._modifiedBy ;} 
            set {SetProperty<Guid>(ref this._modifiedBy , Names.ModifiedBy, value );}  
        }
        public virtual Nullable<DateTime> Created { 
            get {return this._created ;} 
            set {SetProperty<Nullable<DateTime>>(ref this._created , Names.Created, value );}  
        }
        public virtual Guid CreatedBy { 
            get {return this._createdBy ;} 
            set {SetProperty<Guid>(ref this._createdBy , Names.CreatedBy, value );}  
        }
        public virtual Guid LinkedAccountProvidersInLicence_Id { 
            get {return this._linkedAccountProvidersInLicence_Id ;} 
            set {SetProperty<Guid>(ref this._linkedAccountProvidersInLicence_Id , Names.LinkedAccountProvidersInLicence_Id, value );}  
        }
        public virtual Guid Folder_Id { 
            // When a Folder object is cached, its Id wins over the stored Guid: if _folder_Id
            // holds A and the cached Folder has Id B, this returns B.
            get
            {
                //if Relation assigned then return its ID instead of its ID value
                if (_folder != null)
                    return _folder.Id;
                // Reached only while no Folder object is cached.
                return this._folder_Id;
            }
            // Writes only _folder_Id; while _folder is non-null, the getter keeps returning the
            // cached Folder's Id instead of this value.
            set {SetProperty<Guid>(ref this._folder_Id , Names.Folder_Id, value );}  
        }
        public virtual Guid Licence_Id { 
            // Unlike Folder_Id, this reads only the stored Guid, even when a Licence object is
            // cached.
            get {return this._licence_Id ;} 
            set {SetProperty<Guid>(ref this._licence_Id , Names.Licence_Id, value );}  
        }
        public virtual Guid User_Id { 
            get {return this._user_Id ;} 
            set {SetProperty<Guid>(ref this._user_Id , Names.User_Id, value );}  
        }
        public virtual string AuthenticationObject { 
            get {return this._authenticationObject ;} 
            set {SetProperty<string>(ref this._authenticationObject , Names.AuthenticationObject, value );}  
        }
        public virtual string EmailAddress { 
            get {return this._emailAddress ;} 
            set {SetProperty<string>(ref this._emailAddress , Names.EmailAddress, value );}  
        }
            /// <summary>
        /// Mandatory Field
        ///     LinkedAccountProvidersInLicence_Id
        ///     AuthenticationObject
        /// </summary>
		[ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField {
            get {
                // A new list is built on every get, so callers may change it without affecting
                // later reads.
                List<MandatoryField> tmpMadatoryField = new List<MandatoryField>();
                // The third argument names the related property that the Guid points to;
                // AuthenticationObject passes an empty name.
                tmpMadatoryField.Add(new MandatoryField("LinkedAccountProvidersInLicence_Id", typeof(Guid),"LinkedAccountProvidersInLicence"));
                tmpMadatoryField.Add(new MandatoryField("AuthenticationObject", typeof(string),""));

                return tmpMadatoryField;
            }
		}
        /// <summary>
        /// Allows the Client to Assign or get LinkedAccountProvidersInLicence
        /// <returns>Type LinkedAccountProvidersInLicence</returns>
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "LinkedAccountProvidersInLicence", ColumnId = "LinkedAccountProvidersInLicence_Id",PropertyType="LinkedAccountProvidersInLicence")]
        public LinkedAccountProvidersInLicence LinkedAccountProvidersInLicence {
            // Passing the field by ref lets Bind store into _linkedAccountProvidersInLicence, and
            // the Id is read through its property on each get.
            get { return Bind<LinkedAccountProvidersInLicence>(ref _linkedAccountProvidersInLicence, LinkedAccountProvidersInLicence_Id,false,"LinkedAccountProvidersInLicence"); }
            // The lambda writes through the _Id property, so a Guid supplied by Set goes through
            // SetProperty like a direct assignment.
            set { Set<LinkedAccountProvidersInLicence>(ref _linkedAccountProvidersInLicence, value, p => LinkedAccountProvidersInLicence_Id = p, false, "LinkedAccountProvidersInLicence"); }
        }
        /// <summary>
        /// Allows the Client to Assign or get Folder
        /// <returns>Type Folder</returns>
        /// </summary>
		[ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id",PropertyType="Folder")]
        public Folder Folder {
            // Folder_Id here already returns the cached Folder's Id once _folder is set; this
            // property is excluded from ObdaLin serialization, while Folder_Id is not.
            get { return Bind<Folder>(ref _folder, Folder_Id,false,"Folder"); }
            set { Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder"); }
        }
        /// <summary>
        /// Allows the Client to Assign or get Licence
        /// <returns>Type Licence</returns>
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id",PropertyType="Licence")]
        public Licence Licence {
            get { return Bind<Licence>(ref _licence, Licence_Id,false,"Licence"); }
            set { Set<Licence>(ref _licence, value, p => Licence_Id = p, false, "Licence"); }
        }
        /// <summary>
        /// Allows the Client to Assign or get User
        /// <returns>Type User</returns>
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "User", ColumnId = "User_Id",PropertyType="User")]
        public User User {
            get { return Bind<User>(ref _user, User_Id,false,"User"); }
            set { Set<User>(ref _user, value, p => User_Id = p, false, "User"); }
        }
        /// <summary>
        /// The new instance gets Id and scalar values through its setters and holds no cached
        /// related objects; Folder_Id is read through its getter, so a cached Folder's Id is what
        /// gets copied.
        /// </summary>
        public LinkedAccountEntry CloneObject() {
            return new LinkedAccountEntry() {Id = this.Id, 
                Version = this.Version, 
                Modified = this.Modified, 
                ModifiedBy = this.ModifiedBy, 
                Created = this.Created, 
                CreatedBy = this.CreatedBy, 
                LinkedAccountProvidersInLicence_Id = this.LinkedAccountProvidersInLicence_Id, 
                Folder_Id = this.Folder_Id, 
                Licence_Id = this.Licence_Id, 
                User_Id = this.User_Id, 
                AuthenticationObject = this.AuthenticationObject, 
                EmailAddress = this.EmailAddress,
                };
        }
        /// <summary>
        /// Builds one SubPropertyInfo per described relation and hands the list, with this entry's
        /// Id, to GetSubCode; User and LinkedAccountProvidersInLicence get no entry here.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes() {
            List<SubPropertyInfo> propertyInfos = new List<SubPropertyInfo>();
            // Links this entry's "Folder_Id" to the Folder's "Id" and asks for the Folder's Code
            // field, reported under the name "Folder".
            SubPropertyInfo folderPropertyInfo = new SubPropertyInfo(){
                FieldReturn = Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = nameof(Folder.Id),
                PropertyName = nameof(Folder)
                };
            propertyInfos.Add(folderPropertyInfo);
            SubPropertyInfo licencePropertyInfo = new SubPropertyInfo(){
                FieldReturn = Licence.Names.Code,
                ObjectPropertyType = typeof(Licence),
                PropertyReferenceFrom = Names.LinkedAccountProvidersInLicence_Id,
                PropertyReferenceTo = nameof(Licence.Id),
                PropertyName = nameof(Licence)
                };
            propertyInfos.Add(licencePropertyInfo);
            // The list order is Folder, then Licence.
            return GetSubCode<LinkedAccountEntry>(Id, propertyInfos);
        }
        #endregion
        #region Names
        /// <summary>
        /// Each member returns its property name via nameof, so renaming a property renames its key
        /// too; these strings are the keys given to SetProperty and to SubPropertyInfo.
        /// </summary>
        public class Names {
            public static string Id { get { return nameof(Id); } }
            public static string Version { get { return nameof(Version); } }
            public static string Modified { get { return nameof(Modified); } }
            public static string ModifiedBy { get { return nameof(ModifiedBy); } }
            public static string Created { get { return nameof(Created); } }
            public static string CreatedBy { get { return nameof(CreatedBy); } }
            public static string LinkedAccountProvidersInLicence_Id { get { return nameof(LinkedAccountProvidersInLicence_Id); } }
            public static string Folder_Id { get { return nameof(Folder_Id); } }
            public static string Licence_Id { get { return nameof(Licence_Id); } }
            public static string User_Id { get { return nameof(User_Id); } }
            public static string AuthenticationObject { get { return nameof(AuthenticationObject); } }
            public static string EmailAddress { get { return nameof(EmailAddress); } }
            /// <summary>
            /// Navigation names are kept apart from their column names, for example "Folder" versus
            /// "Folder_Id".
            /// </summary>
            public static string LinkedAccountProvidersInLicence { get { return nameof(LinkedAccountProvidersInLicence); } }
            public static string Folder { get { return nameof(Folder); } }
            public static string Licence { get { return nameof(Licence); } }
            public static string User { get { return nameof(User); } }
        }
        #endregion
    }
}
