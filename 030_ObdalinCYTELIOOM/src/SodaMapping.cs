/*
 * Holds one source-to-destination string pair as a versioned, audited data object. Each setter
 * passes its value and the matching Names key to the inherited SetProperty, Source is the only
 * field declared mandatory, and CloneObject copies Id and the seven declared values onto a new
 * instance through those same setters.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Obdalin.CYTELIO.OM
{
    public class SodaMapping : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        #region private internalVariables

        private int _version;
        private DateTime? _modified;
        /// <summary>
        /// ModifiedBy and CreatedBy are non-nullable Guids, so unset values read as Guid.Empty,
        /// while the two dates stay null until assigned.
        /// </summary>
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private string _source;
        private string _destination;

        #endregion private internalVariables

        #region public properties

        public virtual int Version
        {
            get { return _version; }
            // As in every setter here, the key comes from the nested Names class, so a renamed
            // property needs its Names entry changed too.
            set { SetProperty(ref _version, SodaMapping.Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, SodaMapping.Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, SodaMapping.Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, SodaMapping.Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, SodaMapping.Names.CreatedBy, value); }
        }

        public virtual string Source
        {
            get { return _source; }
            set { SetProperty(ref _source, SodaMapping.Names.Source, value); }
        }

        /// <summary>
        /// Unlike Source, Destination is absent from MandatoryField.
        /// </summary>
        public virtual string Destination
        {
            get { return _destination; }
            set { SetProperty(ref _destination, SodaMapping.Names.Destination, value); }
        }

        
        #endregion public properties

        #region public constructors

        public SodaMapping() { }

        #endregion public constructors

        #region ObdaLinSerializeIgnore properties

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new one-item list is built on each read, naming only Source with its string
                // type; a caller that changes it does not affect later reads.
                return new List<MandatoryField>
                {
                    new MandatoryField(SodaMapping.Names.Source, typeof(string), "")
                };
            }
        }

        #endregion ObdaLinSerializeIgnore properties

        public SodaMapping CloneObject()
        {
            // Values not named in the initializer are not set on the copy; the two strings are
            // shared, and since strings cannot change in place, the copies stay independent.
            return new SodaMapping
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Source = Source,
                Destination = Destination
            };
        }
        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null, not an empty dictionary, so callers need a null check before using the
            // result.
            return null;
        }

        #region nested classes

        /// <summary>
        /// String keys for each property, matching the names passed by the setters and by
        /// MandatoryField; Id has a key here although the property itself comes from the base
        /// class.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Source { get { return "Source"; } }
            public static string Destination { get { return "Destination"; } }
        }

        #endregion nested classes
    }
}
