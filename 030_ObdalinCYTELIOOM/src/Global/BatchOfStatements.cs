/*
 * Models one batch record: a licence key plus type, year, month, note and declared flag, alongside
 * version and audit columns. Every scalar setter routes through the base SetProperty with a name
 * from the nested Names class. The Licence property pairs a cached Licence object with the
 * Licence_Id key through the base Bind and Set helpers. MandatoryField tells the base class which
 * columns are required, CloneObject copies the scalar state, and GetSubCodes describes how to
 * reach the licence code for the base GetSubCode lookup.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class BatchOfStatements : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Public Properties

        /// <summary>
        /// Property names as strings. Setters pass them to SetProperty, so each must match its
        /// property exactly. MandatoryField and MetaInfo repeat several of them as plain literals,
        /// so a rename must change those too.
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

            public static string Type => "Type";

            public static string Year => "Year";

            public static string Month => "Month";

            public static string Note => "Note";

            public static string IsDeclared => "IsDeclared";

            public static string Licence => "Licence";

        }

        #endregion Public Properties
        #region Private Variables

        private int _version = 0;

        private DateTime? _modified;

        private Guid _modifiedBy = Guid.Empty;

        private DateTime? _created;

        private Guid _createdBy = Guid.Empty;

        /// <summary>
        /// Stays Guid.Empty until a key is assigned, either directly or through the Licence setter.
        /// </summary>
        private Guid _licence_Id = Guid.Empty;

        private int _type = 0;

        private int _year = 0;

        private int _month = 0;

        private string _note;

        private bool _isDeclared;

        private Licence _licence;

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

        public virtual int Type
        {
            get => _type;
            set => SetProperty(ref _type, Names.Type, value);
        }

        public virtual int Year
        {
            get => _year;
            set => SetProperty(ref _year, Names.Year, value);
        }

        public virtual int Month
        {
            get => _month;
            set => SetProperty(ref _month, Names.Month, value);
        }

        public virtual string Note
        {
            get => _note;
            set => SetProperty(ref _note, Names.Note, value);
        }

        public virtual bool IsDeclared
        {
            get => _isDeclared;
            set => SetProperty(ref _isDeclared, Names.IsDeclared, value);
        }

        #endregion Public Properties
        #region Mandatory

        /// <summary>
        /// A fresh list is built on every read, so a caller that changes the returned list does not
        /// change the rules. Licence_Id names its related property Licence as the third argument,
        /// while Year and Month pass an empty string there.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField => new List<MandatoryField>
        {
            new MandatoryField("Licence_Id", typeof(Guid), "Licence"),
            new MandatoryField("Year", typeof(int), ""),
            new MandatoryField("Month", typeof(int), "")
        };

        #endregion Mandatory

        #region Public Object Properties

        /// <summary>
        /// DbIgnore keeps this out of the database. The getter hands the cached field and the
        /// current Licence_Id to the base Bind. The setter's callback writes whatever key Set
        /// supplies back into Licence_Id, so object and key change together.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public Licence Licence
        {
            get => Bind(ref _licence, Licence_Id);
            set => Set(ref _licence, value, key => Licence_Id = key);
        }

        #endregion Public Object Properties

        /// <summary>
        /// Copies Id and every scalar column into a new instance through the public setters. The
        /// cached Licence object is not copied, so the clone carries only Licence_Id.
        /// </summary>
        public BatchOfStatements CloneObject()
        {
            return new BatchOfStatements()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Licence_Id = Licence_Id,
                Type = Type,
                Year = Year,
                Month = Month,
                Note = Note,
                IsDeclared = IsDeclared,
            };
        }

        /// <summary>
        /// Describes one lookup: follow this record's Licence_Id to the Id of a Licence and return
        /// its Code, under the Licence property name. Licence.Names resolves to the Licence type,
        /// not the property, so building this runs no Bind call.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var lstPropInfos = new List<SubPropertyInfo>();
            var fe = new SubPropertyInfo();
            fe.FieldReturn = Licence.Names.Code;
            fe.ObjectPropertyType = typeof(Licence);
            fe.PropertyReferenceFrom = BatchOfStatements.Names.Licence_Id;
            fe.PropertyReferenceTo = "Id";
            fe.PropertyName = BatchOfStatements.Names.Licence;
            lstPropInfos.Add(fe);

            return GetSubCode<BatchOfStatements>(Id, lstPropInfos);
        }

    }
}
