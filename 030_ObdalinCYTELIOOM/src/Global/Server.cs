/*
 * Defines a persisted Server record with name, dialect, integrated-security flag, user id,
 * password, description and audit fields, plus the Roots that point at it. As in Root, each setter
 * passes its field, a key from the nested Names class and the value to the inherited SetProperty.
 * Roots is loaded by matching Root.Server_Id to this Id. The Bindings region declares no
 * GetMappings override, unlike Root, which registers its Folders there.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Server : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Fields
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private string _name;
        private string _dialect;
        private bool _integratedSec;
        private string _userId;
        private string _pwd;
        private string _description;
        /// <summary>
        /// Backing list handed by ref to BindList and SetList; CloneObject leaves it out.
        /// </summary>
        private IList<Root> _roots;
        #endregion

        #region Bindings
        #endregion

        #region NameResolver
        /// <summary>
        /// Hides the inherited Names member; each key equals its property name, for example
        /// Names.Dialect returns "Dialect", and SetProperty receives these keys.
        /// </summary>
        public new class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string Version
            {
                get { return "Version"; }
            }

            public static string Modified
            {
                get { return "Modified"; }
            }

            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }

            public static string Created
            {
                get { return "Created"; }
            }

            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string Dialect
            {
                get { return "Dialect"; }
            }

            public static string IntegratedSec
            {
                get { return "IntegratedSec"; }
            }

            public static string UserId
            {
                get { return "UserId"; }
            }

            public static string Pwd
            {
                get { return "Pwd"; }
            }

            public static string Description
            {
                get { return "Description"; }
            }

            public static string Roots
            {
                get { return "Roots"; }
            }
        }
        #endregion

        #region Properties
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        public virtual string Dialect
        {
            get { return _dialect; }
            set { SetProperty(ref _dialect, Names.Dialect, value); }
        }

        public virtual bool IntegratedSec
        {
            get { return _integratedSec; }
            set { SetProperty(ref _integratedSec, Names.IntegratedSec, value); }
        }

        public virtual string UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, Names.UserId, value); }
        }

        public virtual string Pwd
        {
            get { return _pwd; }
            set { SetProperty(ref _pwd, Names.Pwd, value); }
        }

        public virtual string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, Names.Description, value); }
        }

        /// <summary>
        /// A new list is built on each read. Only Name and Dialect are listed, so UserId, Pwd,
        /// IntegratedSec and Description are not required by this list.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("Name", typeof(string), ""),
                    new MandatoryField("Dialect", typeof(string), "")
                };
            }
        }
        #endregion

        #region References
        /// <summary>
        /// The ReferenceColumn in MetaInfo names the same Server_Id column the getter looks up
        /// through Root.Names.Server_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Roots", IsList = true, PropertyType = "Root", ReferenceColumn = "Server_Id", ColumnId = "Id")]
        public virtual IList<Root> Roots
        { 
            // Loads Roots whose Server_Id equals this Id. It passes false, matching the setter,
            // where Root.Folders passes true.
            get { return BindList(ref _roots, Root.Names.Server_Id, this.Id, false); }
            set { SetList(ref _roots, value, false); }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Copies every scalar, Pwd included, through the setters into a new Server. The Roots list
        /// is not copied, so the clone's Roots comes only from its getter.
        /// </summary>
        public Server CloneObject()
        {
            return new Server
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Name = this.Name,
                Dialect = this.Dialect,
                IntegratedSec = this.IntegratedSec,
                UserId = this.UserId,
                Pwd = this.Pwd,
                Description = this.Description
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary; callers must handle null.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #endregion
    }
}
