/*
 * Stores one commodity record keyed by a Code, with names in four languages, a Unit, a
 * WeightOptional flag, a NewCode and nullable BeginYear and UntilYear, plus version and audit
 * fields. Every setter writes through the base SetProperty with the matching key from the nested
 * Names class. Code is the only mandatory field, CloneObject copies every stored field into a new
 * instance, and GetSubCodes returns null. No code here checks the years against each other or
 * resolves NewCode to another record.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Id is inherited; it is read by CloneObject and Names but not declared here.
    /// </summary>
    public class IntrastatCommodity : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog
    {
        public IntrastatCommodity()
        {
        }

        /// <summary>
        /// Version is only stored; nothing in this class increments it.
        /// </summary>
        private int _version;
        public virtual int Version
        {
            get { return _version; }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        /// <summary>
        /// Nullable, so a record has no creation time until one is set; CreatedBy and ModifiedBy
        /// start as Guid.Empty.
        /// </summary>
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        /// <summary>
        /// The one field listed in MandatoryField.
        /// </summary>
        private string _code;
        public virtual string Code
        {
            get { return _code; }
            set
            {
                SetProperty(ref _code, Names.Code, value);
            }
        }

        /// <summary>
        /// One stored name per language; nothing here chooses among NameEn, NameFr, NameNl and
        /// NameDe, so callers pick the property they need.
        /// </summary>
        private string _nameEn;
        public virtual string NameEn
        {
            get { return _nameEn; }
            set
            {
                SetProperty(ref _nameEn, Names.NameEn, value);
            }
        }

        private string _nameFr;
        public virtual string NameFr
        {
            get { return _nameFr; }
            set
            {
                SetProperty(ref _nameFr, Names.NameFr, value);
            }
        }

        private string _nameNl;
        public virtual string NameNl
        {
            get { return _nameNl; }
            set
            {
                SetProperty(ref _nameNl, Names.NameNl, value);
            }
        }

        private string _nameDe;
        public virtual string NameDe
        {
            get { return _nameDe; }
            set
            {
                SetProperty(ref _nameDe, Names.NameDe, value);
            }
        }

        /// <summary>
        /// Free text with no check against any list of units.
        /// </summary>
        private string _unit;
        public virtual string Unit
        {
            get { return _unit; }
            set
            {
                SetProperty(ref _unit, Names.Unit, value);
            }
        }

        /// <summary>
        /// Starts false, so a new record does not have this flag set.
        /// </summary>
        private bool _weightOptional;
        public virtual bool WeightOptional
        {
            get { return _weightOptional; }
            set
            {
                SetProperty(ref _weightOptional, Names.WeightOptional, value);
            }
        }

        /// <summary>
        /// Nullable, so null means no year is set; nothing here compares it with BeginYear.
        /// </summary>
        private int? _untilYear;
        public virtual int? UntilYear
        {
            get { return _untilYear; }
            set
            {
                SetProperty(ref _untilYear, Names.UntilYear, value);
            }
        }

        /// <summary>
        /// A plain string that this class does not look up or link to another commodity.
        /// </summary>
        private string _newCode;
        public virtual string NewCode
        {
            get { return _newCode; }
            set
            {
                SetProperty(ref _newCode, Names.NewCode, value);
            }
        }

        /// <summary>
        /// Nullable like UntilYear, with null meaning no starting year.
        /// </summary>
        private int? _beginYear;
        public virtual int? BeginYear
        {
            get { return _beginYear; }
            set
            {
                SetProperty(ref _beginYear, Names.BeginYear, value);
            }
        }

        /// <summary>
        /// Each key comes from nameof, so renaming a property renames its key with it; the same
        /// strings feed SetProperty and MandatoryField.
        /// </summary>
        public class Names
        {
            public static string Id
            {
                get { return nameof(IntrastatCommodity.Id); }
            }
            public static string Version
            {
                get { return nameof(IntrastatCommodity.Version); }
            }
            public static string Created
            {
                get { return nameof(IntrastatCommodity.Created); }
            }
            public static string CreatedBy
            {
                get { return nameof(IntrastatCommodity.CreatedBy); }
            }
            public static string Modified
            {
                get { return nameof(IntrastatCommodity.Modified); }
            }
            public static string ModifiedBy
            {
                get { return nameof(IntrastatCommodity.ModifiedBy); }
            }
            public static string Code
            {
                get { return nameof(IntrastatCommodity.Code); }
            }
            public static string NameEn
            {
                get { return nameof(IntrastatCommodity.NameEn); }
            }
            public static string NameFr
            {
                get { return nameof(IntrastatCommodity.NameFr); }
            }
            public static string NameNl
            {
                get { return nameof(IntrastatCommodity.NameNl); }
            }
            public static string NameDe
            {
                get { return nameof(IntrastatCommodity.NameDe); }
            }
            public static string Unit
            {
                get { return nameof(IntrastatCommodity.Unit); }
            }
            public static string WeightOptional
            {
                get { return nameof(IntrastatCommodity.WeightOptional); }
            }
            public static string UntilYear
            {
                get { return nameof(IntrastatCommodity.UntilYear); }
            }
            public static string NewCode
            {
                get { return nameof(IntrastatCommodity.NewCode); }
            }
            public static string BeginYear
            {
                get { return nameof(IntrastatCommodity.BeginYear); }
            }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // Builds a new list on each read containing only Code, typed as String and with an
            // empty related-entity name since it is not a foreign key.
            get
            {
                var _list = new List<MandatoryField>();
                _list.Add(new MandatoryField(Names.Code, typeof(String), String.Empty));
                return _list;
            }
        }

        /// <summary>
        /// Assigns through the public setters, so every value passes through SetProperty on the new
        /// object; the clone keeps the same Id.
        /// </summary>
        public IntrastatCommodity CloneObject()
        {
            return new IntrastatCommodity
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Code = this.Code,
                NameEn = this.NameEn,
                NameFr = this.NameFr,
                NameNl = this.NameNl,
                NameDe = this.NameDe,
                Unit = this.Unit,
                WeightOptional = this.WeightOptional,
                UntilYear = this.UntilYear,
                NewCode = this.NewCode,
                BeginYear = this.BeginYear
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so any caller of this override has to
        /// handle null.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
    }
}
