using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// OM for table Zip
    /// </summary>
    public class Zip : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Properties
        // Private variables
        private int _version;
        private DateTime? _modified;
        private System.Guid _modifiedBy;
        private DateTime? _created;
        private System.Guid _createdBy;
        private System.Guid _folder_Id;
        private System.Guid _country_Id;
        private string _code;
        private string _name;

        /// <summary>
        /// The version
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            // Every setter goes through SetProperty with the matching Names entry rather than
            // writing the field directly. DataProvider binds by these name strings, so each one
            // has to equal its property name.
            set { SetProperty(ref _version, Names.Version, value); }

        }

        /// <summary>
        /// The last modification date
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }

        }

        /// <summary>
        /// The user who has modified this entity
        /// </summary>
        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }

        }

        /// <summary>
        /// The creation date
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }

        }

        /// <summary>
        /// The user who has created
        /// </summary>
        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }

        }

        /// <summary>
        /// The foreignkey Folder_Id
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get { return _folder_Id; }
            // The setter is internal, so only code in this assembly can change the folder.
            // CloneObject can copy it because it sits in the same class.
            internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        /// <summary>
        /// The foreignkey Country_Id
        /// </summary>
        public virtual System.Guid Country_Id
        {
            get { return _country_Id; }
            set { SetProperty(ref _country_Id, Names.Country_Id, value); }
        }

        /// <summary>
        /// The code
        /// </summary>
        public virtual string Code
        {
            get { return _code; }

            set { SetProperty(ref _code, Names.Code, value); }

        }

        /// <summary>
        /// The name
        /// </summary>
        public virtual string Name
        {
            get { return _name; }

            set { SetProperty(ref _name, Names.Name, value); }

        }


        /// <summary>
        /// Overided for some mandatory fields
        /// </summary>
        /// <value>
        /// The mandatory field.
        /// </value>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read, so a caller can change the returned list
                // without affecting later reads. Country_Id and Code are the required fields. Name
                // is not listed.
                return new List<MandatoryField>() 
                {
                    new MandatoryField(Names.Country_Id, typeof(System.Guid), Names.Country) 
                ,
                    new MandatoryField(Names.Code, typeof(string), "") };
            }
        }
        #endregion

        #region Foreign Key Objects
        // Private variables for foreign key objects
        private Country _country;


        /// <summary>
        /// The Country object
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Country", ColumnId = "Country_Id", PropertyType = "Country")]
        public Country Country
        {
            // The Country object is cached in _country and resolved from Country_Id. The setter
            // gives Set a callback that writes Country_Id, so the object and the foreign key
            // change together.
            get { return Bind(ref _country, this.Country_Id, false, Names.Country); }
            set { Set(ref _country, value, p => this.Country_Id = p, false, Names.Country); }
        }




        #endregion

        #region Clone
        /// <summary>
        /// Return a clone object of this Object
        /// </summary>
        /// <returns>The clone object</returns>
        public Zip CloneObject()
        {
            // The copy keeps the same Id and the same audit fields. The cached Country object is
            // not copied, so the clone resolves Country again from Country_Id.
            return new Zip()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Country_Id = this.Country_Id,
                Code = this.Code,
                Name = this.Name,
            };
        }

        #endregion

        #region Sub codes
        /// <summary>
        /// Return all sub code of the current OM
        /// </summary>
        /// <returns>Return a list of subcode format {name}-{value}
        /// Example: Name-Supplier; code-Ssup001
        /// </returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // There is one entry per referenced code. Here it is the Country's Code, reached by
            // matching this Zip's Country_Id to Country.Id.
            List<SubPropertyInfo> properties = new List<SubPropertyInfo>();
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Country.Names.Code,
                ObjectPropertyType = typeof(Country),
                PropertyReferenceFrom = Names.Country_Id,
                PropertyReferenceTo = "Id",
                PropertyName = Names.Country
            });
            // The lookup is for this record's Id, with Zip as the entity type.
            return GetSubCode<Zip>(Id, properties);
        }

        #endregion

        #region Names
        /// <summary>
        /// Contains some strings which equals to properties' names of Zip<br />
        /// This pattern allows binding method.DataBind(object entity, DataRow dr)<br />
        /// in ObdaLin.CYTELIO.DAL.DataProvider runs faster.
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Id
            /// </summary>
            public static string Id { get { return "Id"; } }

            /// <summary>
            /// Version
            /// </summary>
            public static string Version { get { return "Version"; } }

            /// <summary>
            /// Modified
            /// </summary>
            public static string Modified { get { return "Modified"; } }

            /// <summary>
            /// ModifiedBy
            /// </summary>
            public static string ModifiedBy { get { return "ModifiedBy"; } }

            /// <summary>
            /// Created
            /// </summary>
            public static string Created { get { return "Created"; } }

            /// <summary>
            /// CreatedBy
            /// </summary>
            public static string CreatedBy { get { return "CreatedBy"; } }

            /// <summary>
            /// Folder_Id
            /// </summary>
            public static string Folder_Id { get { return "Folder_Id"; } }

            /// <summary>
            /// Country_Id
            /// </summary>
            public static string Country_Id { get { return "Country_Id"; } }

            /// <summary>
            /// Code
            /// </summary>
            public static string Code { get { return "Code"; } }

            /// <summary>
            /// Name
            /// </summary>
            public static string Name { get { return "Name"; } }

            /// <summary>
            /// Country
            /// </summary>
            public static string Country { get { return "Country"; } }
        }
        #endregion
    }
}
