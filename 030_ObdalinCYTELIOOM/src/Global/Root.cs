/*
 * Defines a persisted Root record that belongs to one Server, owns a list of Folders and links to
 * Domains. Each scalar setter passes its backing field, its key from the nested Names class and
 * the new value to the inherited SetProperty. This means the Names keys, the MandatoryField
 * entries and the MetaInfo attributes must stay in step with the property names. Server is
 * resolved from Server_Id, Folders are loaded by matching Folder.Root_Id to this Id, and Domains
 * go through the Root_Domain link type. GetMappings registers Folders alone, with add, update and
 * delete cascade flags.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Root : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Fields
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private bool _deleted;
        /// <summary>
        /// Foreign key column. The Server getter reads it, the Server setter writes it back, and
        /// Server.Roots uses Root.Names.Server_Id to find the Roots of a Server.
        /// </summary>
        private Guid _server_Id;
        private string _code;
        private string _name;
        private string _dBName;
        private string _dBOrigVersion;
        private string _dBCurrVersion;
        private bool _isUpgradeLocked;
        /// <summary>
        /// Array reference: CloneObject assigns the same reference, so a clone and its source share
        /// one byte array.
        /// </summary>
        private byte[] _configuration;
        /// <summary>
        /// Backing fields handed by ref to Bind/BindList and Set/SetList; CloneObject copies none
        /// of them.
        /// </summary>
        private Server _server;
        private IList<Domain> _domains;
        private IList<Folder> _folders;
        #endregion

        #region Bindings
        /// <summary>
        /// Builds a new list on each call holding one entry, for Folders, linked by Folder.Root_Id
        /// with AutoAdd, AutoUpdate and AutoDelete set. Domains and Server have no entry here.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>()
            { 
                new MapItem(Names.Folders, typeof(Folder), Folder.Names.Root_Id, Cascade.AutoAdd | Cascade.AutoUpdate | Cascade.AutoDelete, true, true)
            };
        }
        #endregion

        #region NameResolver
        /// <summary>
        /// Hides the inherited Names member with Root's own keys. Each getter returns the
        /// property's name verbatim, so Names.DBName yields "DBName". Renaming a key without the
        /// property breaks the match with SetProperty calls and with lookups in other classes such
        /// as Server.Roots.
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

            public static string Deleted
            {
                get { return "Deleted"; }
            }

            public static string Server_Id
            {
                get { return "Server_Id"; }
            }

            public static string Code
            {
                get { return "Code"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string DBName
            {
                get { return "DBName"; }
            }

            public static string DBOrigVersion
            {
                get { return "DBOrigVersion"; }
            }

            public static string DBCurrVersion
            {
                get { return "DBCurrVersion"; }
            }

            public static string IsUpgradeLocked
            {
                get { return "IsUpgradeLocked"; }
            }

            public static string Configuration
            {
                get { return "Configuration"; }
            }

            public static string Server
            {
                get { return "Server"; }
            }

            public static string Folders
            {
                get { return "Folders"; }
            }

            public static string Domains
            {
                get { return "Domains"; }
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

        public virtual bool Deleted
        {
            get { return _deleted; }
            // The internal setter lets only code in this assembly change the flag; CloneObject
            // relies on that access to copy it.
            internal set { SetProperty(ref _deleted, Names.Deleted, value); }
        }

        public virtual Guid Server_Id
        {
            get { return _server_Id; }
            set { SetProperty(ref _server_Id, Names.Server_Id, value); }
        }

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        public virtual string DBName
        {
            get { return _dBName; }
            set { SetProperty(ref _dBName, Names.DBName, value); }
        }

        public virtual string DBOrigVersion
        {
            get { return _dBOrigVersion; }
            set { SetProperty(ref _dBOrigVersion, Names.DBOrigVersion, value); }
        }

        public virtual string DBCurrVersion
        {
            get { return _dBCurrVersion; }
            set { SetProperty(ref _dBCurrVersion, Names.DBCurrVersion, value); }
        }

        public virtual bool IsUpgradeLocked
        {
            get { return _isUpgradeLocked; }
            set { SetProperty(ref _isUpgradeLocked, Names.IsUpgradeLocked, value); }
        }

        public virtual byte[] Configuration
        {
            get { return _configuration; }
            set { SetProperty(ref _configuration, Names.Configuration, value); }
        }

        /// <summary>
        /// A new list is built on every read, so changes to the returned list are not kept.
        /// Server_Id is paired with "Server", the reference property it backs, while Name, DBName
        /// and both version strings carry an empty string. Code, Configuration, IsUpgradeLocked and
        /// the audit fields are not listed.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("Server_Id", typeof(Guid), "Server"),
                    new MandatoryField("Name", typeof(string), ""),
                    new MandatoryField("DBName", typeof(string), ""),
                    new MandatoryField("DBOrigVersion", typeof(string), ""),
                    new MandatoryField("DBCurrVersion", typeof(string), "")
                };
            }
        }
        #endregion

        #region References
        [DbIgnore]
        [MetaInfo(PropertyName = "Server", ColumnId = "Server_Id", PropertyType = "Server")]
        public Server Server
        {
            // Passes the current Server_Id together with the cache field, so the bound Server
            // follows whatever key is stored.
            get { return Bind(ref _server, Server_Id, true); }
            // The lambda writes the Guid it is given into Server_Id, so assigning a Server also
            // goes through the Server_Id setter and its SetProperty call.
            set { Set(ref _server, value, (Guid p) => Server_Id = p, true); }
        }


        [DbIgnore]
        [MetaInfo(IsList = true, PropertyType = "Domain", MiddleType = "Obdalin.CYTELIO.OM.Global.Root_Domain", LinkColumn = "Domain_Id", MainColumn = "Root_Id", MainId = "Id")]
        public virtual IList<Domain> Domains
        {
            // Reads Domain_Id from Root_Domain rows whose Root_Id equals this Id. The false flag
            // here matches the false given to SetList in the setter.
            get { return BindList(ref _domains, typeof(Obdalin.CYTELIO.OM.Global.Root_Domain), Root_Domain.Names.Domain_Id, Root_Domain.Names.Root_Id, this.Id, false,null); }
            set { SetList(ref _domains, value, false); }
        }


        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folders", IsList = true, PropertyType = "Folder", ReferenceColumn = "Root_Id", ColumnId = "Id")]
        public virtual IList<Folder> Folders
        { 
            // Loads Folders whose Root_Id equals this Id. The true flag matches the setter and the
            // Folders entry in GetMappings, unlike the false used for Domains.
            get { return BindList(ref _folders, Folder.Names.Root_Id, this.Id, true); }
            set { SetList(ref _folders, value, true); }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Builds a new Root through object initialisers, so every copied value passes through its
        /// setter and SetProperty. Server, Domains and Folders are not copied and start unset in
        /// the clone.
        /// </summary>
        public Root CloneObject()
        {
            return new Root
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Deleted = this.Deleted,
                Server_Id = this.Server_Id,
                Code = this.Code,
                Name = this.Name,
                DBName = this.DBName,
                DBOrigVersion = this.DBOrigVersion,
                DBCurrVersion = this.DBCurrVersion,
                IsUpgradeLocked = this.IsUpgradeLocked,
                Configuration = this.Configuration
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so callers must check for null before
        /// reading sub-codes.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #endregion
    }
}
