/*
 * Holds a rate record keyed by country and code, with a name, a decimal rate, a version number,
 * and created/modified timestamps with the user Guids that made them. Every property setter passes
 * its value to the inherited SetProperty along with the matching key from the nested Names class,
 * so a property and its key must stay in step. MandatoryField, CloneObject and GetSubCodes fill in
 * the BaseOM contract for required fields, copying and code lookup.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class DebitNoteVat : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Member

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private string _country, _code, _name;
        private decimal _rate;

        #endregion Member

        #region constructor

        public DebitNoteVat()
        {
        }

        #endregion constructor

        /// <summary>
        /// String keys handed to SetProperty and MandatoryField. Each getter returns the literal
        /// name of the property it is named after, so a renamed property must keep its key here in
        /// step.
        /// </summary>
        public class Names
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

            public static string Country
            {
                get { return "Country"; }
            }

            public static string Code
            {
                get { return "Code"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string Rate
            {
                get { return "Rate"; }
            }
        }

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

        public virtual string Country
        {
            get { return _country; }
            set { SetProperty(ref _country, Names.Country, value); }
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

        public virtual decimal Rate
        {
            get { return _rate; }
            set { SetProperty(ref _rate, Names.Rate, value); }
        }

        /// <summary>
        /// Builds a fresh list on every read and names only Country and Code as required string
        /// fields. Name and Rate are not listed, so a record with just Country and Code set meets
        /// this list.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.Country, typeof(string), ""),
                    new MandatoryField(Names.Code, typeof(string), "")
                };
            }
        }

        /// <summary>
        /// Copies every field, Id included, into a new instance through the public setters, so each
        /// assignment goes through SetProperty as on a normal edit. The copy carries the same Id
        /// and Version as the source, so it stands for the same record rather than a new one.
        /// </summary>
        public DebitNoteVat CloneObject()
        {
            return new DebitNoteVat()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Country = Country,
                Code = Code,
                Name = Name,
                Rate = Rate
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, since this type holds no referenced
        /// objects whose codes need resolving. Callers must allow for null.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
    }
}
