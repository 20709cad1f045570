/*
 * Holds a link between a local contact and CRM identifiers: Contact_Id, CrmContact_Id,
 * CrmParentContact_Id, Account_Id and an IsFromWb flag, along with version and audit stamps. Each
 * setter forwards its value, with a key from Names, to the inherited SetProperty. The Contact
 * navigation property is resolved through Bind from Contact_Id. CloneObject copies the stored
 * values, Id included, into a fresh instance.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Contact reference on CRM assignation
    /// </summary>
    public class ContactReference : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// Keys passed to SetProperty and MandatoryField; each returns its own member name, so keep
        /// each key equal to its property name.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }

            public static string Version { get { return "Version"; } }

            public static string Created { get { return "Created"; } }

            public static string CreatedBy { get { return "CreatedBy"; } }

            public static string Modified { get { return "Modified"; } }

            public static string ModifiedBy { get { return "ModifiedBy"; } }

            public static string Contact_Id { get { return "Contact_Id"; } }

            public static string CrmContact_Id { get { return "CrmContact_Id"; } }

            public static string CrmParentContact_Id { get { return "CrmParentContact_Id"; } }

            public static string Account_Id { get { return "Account_Id"; } }

            public static string IsFromWb { get { return "IsFromWb"; } }

            /// <summary>
            /// Contact names the navigation property, not a column. The Contact property below
            /// passes the same text as a literal.
            /// </summary>
            public static string Contact { get { return "Contact"; } }

        }

        private int _version;
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        /// <summary>
        /// Guid is a value type, so an id that was never assigned reads as Guid.Empty rather than
        /// null.
        /// </summary>
        private Guid _contact_Id;
        private Guid _crmContact_Id;
        /// <summary>
        /// This is the only Guid link that MandatoryField leaves out, so it may stay Guid.Empty.
        /// </summary>
        private Guid _crmParentContact_Id;
        private Guid _account_Id;
        private bool _isFromWb;

        /// <summary> Version </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary> Creation date </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary> Owner of the item </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary> Date modified </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary> Item modified by user </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary> Contact_Id </summary>
        public virtual Guid Contact_Id
        {
            get { return _contact_Id; }
            set { SetProperty(ref _contact_Id, Names.Contact_Id, value); }
        }

        /// <summary> CrmContact_Id </summary>
        public virtual Guid CrmContact_Id
        {
            get { return _crmContact_Id; }
            set { SetProperty(ref _crmContact_Id, Names.CrmContact_Id, value); }
        }

        /// <summary> CrmParentContact_Id </summary>
        public virtual Guid CrmParentContact_Id
        {
            get { return _crmParentContact_Id; }
            set { SetProperty(ref _crmParentContact_Id, Names.CrmParentContact_Id, value); }
        }

        /// <summary> Account_Id </summary>
        public virtual Guid Account_Id
        {
            get { return _account_Id; }
            set { SetProperty(ref _account_Id, Names.Account_Id, value); }
        }

        /// <summary> IsFromWb </summary>
        public virtual bool IsFromWb
        {
            get { return _isFromWb; }
            set { SetProperty(ref _isFromWb, Names.IsFromWb, value); }
        }

        /// <summary>
        /// Fields to validate to determine if the entity can be saved
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A fresh list is built on each read. Contact_Id, CrmContact_Id and Account_Id are
                // required, each paired with a label string, unlike the empty labels used in
                // BaseEntry.
                return new List<MandatoryField>() {
                    new MandatoryField(Names.Contact_Id, typeof(Guid),"Contact"),
                    new MandatoryField(Names.CrmContact_Id, typeof(Guid),"CrmContact"),
                    new MandatoryField(Names.Account_Id, typeof(Guid),"Account")};
            }
        }

        /// <summary>
        /// Cache for the related Contact, reached only through Bind and Set in the property below.
        /// </summary>
        private Contact _contact;

        /// <summary>
        ///  Reference to the Contact
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Contact", ColumnId = "Contact_Id", PropertyType = "Contact")]
        public Contact Contact
        {
            // Passes false as the flag, where BaseEntry.Parent passes true. Keep the getter and
            // the setter on the same flag and name.
            get { return Bind(ref _contact, this.Contact_Id, false, "Contact"); }
            // The lambda writes the id it receives into Contact_Id, so assigning Contact also
            // changes the stored link.
            set { Set(ref _contact, value, v => this.Contact_Id = v, false, "Contact"); }
        }

        /// <summary>
        /// Copy Constructor
        ///
        /// Copy the instance including this.Id
        ///
        /// </summary>
        /// <returns>A copy of object if copy constructor has been implemented, else returns null</returns>
        /// <developer>auto-generated</developer>
        public ContactReference CloneObject()
        {
            // The object initializer runs the public setters, so each copied value goes through
            // SetProperty on the new instance. Only Contact_Id is copied; the cached Contact
            // object is not, and this always returns a new instance.
            return new ContactReference
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Contact_Id = this.Contact_Id,
                CrmContact_Id = this.CrmContact_Id,
                CrmParentContact_Id = this.CrmParentContact_Id,
                Account_Id = this.Account_Id,
                IsFromWb = this.IsFromWb
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Always null; callers must handle the missing dictionary.
            return null;
        }
    }
}
