/*
 * Defines an Intrastat declaration header holding audit columns, the flow, year and month, journal
 * and number, third-party and country codes, transaction, region, transport and incoterm, plus a
 * link to a general-ledger transaction header. Scalar properties write through SetProperty with
 * column names from the nested Names class. The GLTransHeader property pairs the stored
 * GLTransHeader_Id with a cached object: reading resolves it from the id through Bind, and
 * assigning passes a callback that writes the new id back into GLTransHeader_Id. CloneObject
 * copies the scalar columns only, and GetSubCodes reports no related codes.
 */
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>Intrastat declaration</para>
    /// </summary>
    public class IntrastatHeader : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region Fields

        private int _version;
        /// <summary>
        /// Created and Modified are nullable and start as null, while CreatedBy and ModifiedBy are
        /// plain Guids that start as Guid.Empty.
        /// </summary>
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private Guid _gLTransHeader_Id;
        private string _flow;
        private int _year;
        private int _month;
        private string _journal;
        /// <summary>
        /// Number and Transport are nullable, so both can be absent. Transaction and Region are
        /// non-nullable shorts that read 0 until set.
        /// </summary>
        private long? _number;
        private string _thirdPartyCode;
        private string _countryCode;
        private short _transaction;
        private short _region;
        private short? _transport;
        private string _incoterm;
        /// <summary>
        /// Cached related object. It is not a column, and CloneObject copies only its id, not the
        /// object itself.
        /// </summary>
        private GLTransHeader _gLTransHeader;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public IntrastatHeader()
        {
        }

        #region Properties

        /// <summary>
        /// Each getter returns its field. Each setter hands SetProperty the field by reference, the
        /// column name from Names and the new value.
        /// </summary>
        public virtual int Version { get { return _version; } set { this.SetProperty<int>(ref _version, IntrastatHeader.Names.Version, value); } }

        public virtual DateTime? Created { get { return _created; } set { this.SetProperty<DateTime?>(ref _created, IntrastatHeader.Names.Created, value); } }

        public virtual Guid CreatedBy { get { return _createdBy; } set { this.SetProperty<Guid>(ref _createdBy, IntrastatHeader.Names.CreatedBy, value); } }

        public virtual DateTime? Modified { get { return _modified; } set { this.SetProperty<DateTime?>(ref _modified, IntrastatHeader.Names.Modified, value); } }

        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { this.SetProperty<Guid>(ref _modifiedBy, IntrastatHeader.Names.ModifiedBy, value); } }

        /// <summary>
        /// The foreign key behind the GLTransHeader reference property. Bind resolves the object
        /// from this id, and the GLTransHeader setter's callback writes into it through this
        /// setter.
        /// </summary>
        public virtual Guid GLTransHeader_Id { get { return _gLTransHeader_Id; } set { this.SetProperty<Guid>(ref _gLTransHeader_Id, IntrastatHeader.Names.GLTransHeader_Id, value); } }

        public virtual string Flow { get { return _flow; } set { this.SetProperty<string>(ref _flow, IntrastatHeader.Names.Flow, value); } }

        /// <summary>
        /// Year and Month are plain ints, so an unset header holds 0 for both rather than null.
        /// Both appear in the mandatory list below.
        /// </summary>
        public virtual int Year { get { return _year; } set { this.SetProperty<int>(ref _year, IntrastatHeader.Names.Year, value); } }

        public virtual int Month { get { return _month; } set { this.SetProperty<int>(ref _month, IntrastatHeader.Names.Month, value); } }

        public virtual string Journal { get { return _journal; } set { this.SetProperty<string>(ref _journal, IntrastatHeader.Names.Journal, value); } }

        public virtual long? Number { get { return _number; } set { this.SetProperty<long?>(ref _number, IntrastatHeader.Names.Number, value); } }

        public virtual string ThirdPartyCode { get { return _thirdPartyCode; } set { this.SetProperty<string>(ref _thirdPartyCode, IntrastatHeader.Names.ThirdPartyCode, value); } }

        public virtual string CountryCode { get { return _countryCode; } set { this.SetProperty<string>(ref _countryCode, IntrastatHeader.Names.CountryCode, value); } }

        public virtual short Transaction { get { return _transaction; } set { this.SetProperty<short>(ref _transaction, IntrastatHeader.Names.Transaction, value); } }

        public virtual short Region { get { return _region; } set { this.SetProperty<short>(ref _region, IntrastatHeader.Names.Region, value); } }

        public virtual short? Transport { get { return _transport; } set { this.SetProperty<short?>(ref _transport, IntrastatHeader.Names.Transport, value); } }

        public virtual string Incoterm { get { return _incoterm; } set { this.SetProperty<string>(ref _incoterm, IntrastatHeader.Names.Incoterm, value); } }

        /// <summary>
        /// The mandatory fields of the entity
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // A new list is built on each read, so edits made by one caller do not leak to the
            // next.
            get
            {
                // Only Year, Month and CountryCode are required, and all three are plain fields
                // with no related property. GLTransHeader_Id, Flow and the other codes may stay
                // empty.
                return new List<MandatoryField>()
                {
                    new MandatoryField("Year", typeof(int), ""),
                    new MandatoryField("Month", typeof(int), ""),
                    new MandatoryField("CountryCode", typeof(string), "")
                };
            }
        }

        #endregion

        #region Reference properties

        /// <summary>
        /// DbIgnore sets this navigation property apart from the stored columns. MetaInfo records
        /// that it is resolved through the GLTransHeader_Id column.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLTransHeader", ColumnId = "GLTransHeader_Id", PropertyType = "GLTransHeader")]
        public GLTransHeader GLTransHeader
        {
            // Bind receives the cached field by reference along with the current GLTransHeader_Id,
            // so the id it works from is whatever the header holds at read time.
            get { return this.Bind<GLTransHeader>(ref _gLTransHeader, GLTransHeader_Id, false, "GLTransHeader"); }
            // Set receives a callback that assigns GLTransHeader_Id through its own setter, so the
            // id follows the object via SetProperty rather than by a write to the raw field.
            set { this.Set<GLTransHeader>(ref _gLTransHeader, value, new Action<Guid>(id => { GLTransHeader_Id = id; }), false, "GLTransHeader"); }
        }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public IntrastatHeader CloneObject()
        {
            // Id is copied, so the clone keeps the same identity. The cached GLTransHeader object
            // is left out, and reading the clone's GLTransHeader goes through Bind with the copied
            // GLTransHeader_Id.
            return new IntrastatHeader()
            {
                Id = Id,
                Version = Version,
                Created = Created,
                CreatedBy = CreatedBy,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                GLTransHeader_Id = GLTransHeader_Id,
                Flow = Flow,
                Year = Year,
                Month = Month,
                Journal = Journal,
                Number = Number,
                ThirdPartyCode = ThirdPartyCode,
                CountryCode = CountryCode,
                Transaction = Transaction,
                Region = Region,
                Transport = Transport,
                Incoterm = Incoterm
            };
        }

        /// <summary>
        /// This header defines no related codes and returns null, so callers must accept null
        /// rather than an empty dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

        /// <summary>
        /// Names class for IntrastatHeader
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Entity Id = actual column name
            /// </summary>
            public static string Id  { get { return "Id"; } }

            /// <summary>
            /// Entity Version column name
            /// </summary>
            public static string Version  { get { return "Version"; } }

            /// <summary>
            /// Entity Created column name
            /// </summary>
            public static string Created  { get { return "Created"; } }

            /// <summary>
            /// Entity CreatedBy column name
            /// </summary>
            public static string CreatedBy  { get { return "CreatedBy"; } }

            /// <summary>
            /// Entity Modified column name
            /// </summary>
            public static string Modified  { get { return "Modified"; } }

            /// <summary>
            /// Entity ModifiedBy column name
            /// </summary>
            public static string ModifiedBy  { get { return "ModifiedBy"; } }

            /// <summary>
            /// Entity GLTransHeader_Id column name
            /// </summary>
            public static string GLTransHeader_Id  { get { return "GLTransHeader_Id"; } }

            /// <summary>
            /// Entity Flow column name
            /// </summary>
            public static string Flow  { get { return "Flow"; } }

            /// <summary>
            /// Entity Year column name
            /// </summary>
            public static string Year  { get { return "Year"; } }

            /// <summary>
            /// Entity Month column name
            /// </summary>
            public static string Month  { get { return "Month"; } }

            /// <summary>
            /// Entity Journal column name
            /// </summary>
            public static string Journal  { get { return "Journal"; } }

            /// <summary>
            /// Entity Number column name
            /// </summary>
            public static string Number  { get { return "Number"; } }

            /// <summary>
            /// Entity ThirdPartyCode column name
            /// </summary>
            public static string ThirdPartyCode  { get { return "ThirdPartyCode"; } }

            /// <summary>
            /// Entity CountryCode column name
            /// </summary>
            public static string CountryCode  { get { return "CountryCode"; } }

            /// <summary>
            /// Entity Transaction column name
            /// </summary>
            public static string Transaction  { get { return "Transaction"; } }

            /// <summary>
            /// Entity Region column name
            /// </summary>
            public static string Region  { get { return "Region"; } }

            /// <summary>
            /// Entity Transport column name
            /// </summary>
            public static string Transport  { get { return "Transport"; } }

            /// <summary>
            /// Entity Incoterm column name
            /// </summary>
            public static string Incoterm  { get { return "Incoterm"; } }

            #region Reference properties
            /// <summary>
            /// Entity GLTransHeader column name
            /// </summary>
            public static string GLTransHeader  { get { return "GLTransHeader"; } }

            #endregion

            #region Sub Objects Collections

            #endregion
        }
    }
}
