/*
 * Models a plugin licence record that links a Licence, a Dealer and an InstalledAssembly by Guid
 * keys. It also holds the plugin name, version, module text, a validity window and an activation
 * key, plus version and audit columns. All scalar setters go through the base SetProperty using
 * strings from the nested Names class. Each of the three related objects is cached in its own
 * field and tied to its key through the base Bind and Set helpers, and all three keys are declared
 * mandatory. CloneObject copies the scalar state, and GetSubCodes describes the path to the
 * licence code only.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class PluginLicence : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Public Properties

        /// <summary>
        /// These names are passed to SetProperty and GetSubCodes, so each must match its property
        /// exactly. The same strings reappear as literals in MandatoryField and MetaInfo, so
        /// renaming one means changing all of them.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";

            public static string Version => "Version";

            public static string Modified => "Modified";

            public static string ModifiedBy => "ModifiedBy";

            public static string Created => "Created";

            public static string CreatedBy => "CreatedBy";

            public static string Licence_Id => "Licence_Id";

            public static string Dealer_Id => "Dealer_Id";

            public static string InstalledAssembly_Id => "InstalledAssembly_Id";

            public static string PluginName => "PluginName";

            public static string PluginVersion => "PluginVersion";

            public static string Modules => "Modules";

            public static string ValidFrom => "ValidFrom";

            public static string ValueTo => "ValueTo";

            public static string ActivationKey => "ActivationKey";

            public static string Licence => "Licence";

            public static string Dealer => "Dealer";

            public static string InstalledAssembly => "InstalledAssembly";

        }

        #endregion Public Properties
        #region Private Variables

        private int _version = 0;

        private DateTime? _modified;

        private Guid _modifiedBy = Guid.Empty;

        private DateTime? _created;

        private Guid _createdBy = Guid.Empty;

        /// <summary>
        /// The three key fields start at Guid.Empty. The setters of Licence, Dealer and
        /// InstalledAssembly also write them, through the callbacks given to Set.
        /// </summary>
        private Guid _licence_Id = Guid.Empty;

        private Guid _dealer_Id = Guid.Empty;

        private Guid _installedAssembly_Id = Guid.Empty;

        private string _pluginName;

        private string _pluginVersion;

        private string _modules;

        /// <summary>
        /// Nullable, so either end of the validity window can be absent.
        /// </summary>
        private DateTime? _validFrom;

        private DateTime? _valueTo;

        private string _activationKey;

        private Licence _licence;

        private Dealer _dealer;

        private InstalledAssembly _installedAssembly;

        #endregion Private Variables
        #region Public Properties

        public virtual int Version
        {
            get => _version;
            set => SetProperty(ref _version, Names.Version, value);
        }

        public virtual DateTime? Modified
        {
            get => _modified;
            set => SetProperty(ref _modified, Names.Modified, value);
        }

        public virtual Guid ModifiedBy
        {
            get => _modifiedBy;
            set => SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
        }

        public virtual DateTime? Created
        {
            get => _created;
            set => SetProperty(ref _created, Names.Created, value);
        }

        public virtual Guid CreatedBy
        {
            get => _createdBy;
            set => SetProperty(ref _createdBy, Names.CreatedBy, value);
        }

        public virtual Guid Licence_Id
        {
            get => _licence_Id;
            set => SetProperty(ref _licence_Id, Names.Licence_Id, value);
        }

        public virtual Guid Dealer_Id
        {
            get => _dealer_Id;
            set => SetProperty(ref _dealer_Id, Names.Dealer_Id, value);
        }

        public virtual Guid InstalledAssembly_Id
        {
            get => _installedAssembly_Id;
            set => SetProperty(ref _installedAssembly_Id, Names.InstalledAssembly_Id, value);
        }

        public virtual string PluginName
        {
            get => _pluginName;
            set => SetProperty(ref _pluginName, Names.PluginName, value);
        }

        public virtual string PluginVersion
        {
            get => _pluginVersion;
            set => SetProperty(ref _pluginVersion, Names.PluginVersion, value);
        }

        public virtual string Modules
        {
            get => _modules;
            set => SetProperty(ref _modules, Names.Modules, value);
        }

        public virtual DateTime? ValidFrom
        {
            get => _validFrom;
            set => SetProperty(ref _validFrom, Names.ValidFrom, value);
        }

        public virtual DateTime? ValueTo
        {
            get => _valueTo;
            set => SetProperty(ref _valueTo, Names.ValueTo, value);
        }

        public virtual string ActivationKey
        {
            get => _activationKey;
            set => SetProperty(ref _activationKey, Names.ActivationKey, value);
        }

        #endregion Public Properties
        #region Mandatory

        /// <summary>
        /// Rebuilt on every read. Each entry gives a key column, its type and the related property
        /// it belongs to, and all three foreign keys are required.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField => new List<MandatoryField>
        {
            new MandatoryField("Licence_Id", typeof(Guid), "Licence"),
            new MandatoryField("Dealer_Id", typeof(Guid), "Dealer"),
            new MandatoryField("InstalledAssembly_Id", typeof(Guid), "InstalledAssembly")
        };

        #endregion Mandatory

        #region Public Object Properties

        /// <summary>
        /// Not stored as a column. Bind receives the cached field and Licence_Id, and the setter's
        /// callback writes the key Set supplies into Licence_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public Licence Licence
        {
            get => Bind(ref _licence, Licence_Id);
            set => Set(ref _licence, value, key => Licence_Id = key);
        }

        /// <summary>
        /// Same pattern for the dealer: the cache lives in _dealer and the key in Dealer_Id, and
        /// one Set call writes both.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Dealer", ColumnId = "Dealer_Id", PropertyType = "Dealer")]
        public Dealer Dealer
        {
            get => Bind(ref _dealer, Dealer_Id);
            set => Set(ref _dealer, value, key => Dealer_Id = key);
        }

        /// <summary>
        /// Same pattern for the installed assembly, pairing _installedAssembly with
        /// InstalledAssembly_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "InstalledAssembly", ColumnId = "InstalledAssembly_Id", PropertyType = "InstalledAssembly")]
        public InstalledAssembly InstalledAssembly
        {
            get => Bind(ref _installedAssembly, InstalledAssembly_Id);
            set => Set(ref _installedAssembly, value, key => InstalledAssembly_Id = key);
        }

        #endregion Public Object Properties

        /// <summary>
        /// Copies Id, the three keys and every scalar column into a new instance. The cached
        /// related objects are not copied, so the clone holds only their keys.
        /// </summary>
        public PluginLicence CloneObject()
        {
            return new PluginLicence()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Licence_Id = Licence_Id,
                Dealer_Id = Dealer_Id,
                InstalledAssembly_Id = InstalledAssembly_Id,
                PluginName = PluginName,
                PluginVersion = PluginVersion,
                Modules = Modules,
                ValidFrom = ValidFrom,
                ValueTo = ValueTo,
                ActivationKey = ActivationKey,
            };
        }

        /// <summary>
        /// Registers a single SubPropertyInfo that follows Licence_Id to a Licence's Id and returns
        /// its Code under the Licence property name. The Dealer and InstalledAssembly relations are
        /// not described, so GetSubCode receives only the licence code path.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lstPropInfos = new List<SubPropertyInfo>();
            var fe = new SubPropertyInfo();
            fe.FieldReturn = Licence.Names.Code;
            fe.ObjectPropertyType = typeof(Licence);
            fe.PropertyReferenceFrom = PluginLicence.Names.Licence_Id;
            fe.PropertyReferenceTo = "Id";
            fe.PropertyName = PluginLicence.Names.Licence;
            lstPropInfos.Add(fe);

            return GetSubCode<PluginLicence>(Id, lstPropInfos);
        }

    }
}
