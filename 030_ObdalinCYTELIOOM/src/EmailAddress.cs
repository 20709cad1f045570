using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Electronic contact of kind "E"; Address and Type are views over the base Value and
    /// ElectronicType columns.
    /// </summary>
    public class EmailAddress : ContactElectronic
    {
        public const string ITypeDefault = "E";

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddress" /> class.
        /// </summary>
        /// <param name="address">The email address.</param>
        public EmailAddress(string address) : this()
        {
            // Chains to the parameterless constructor first, so IType is already "E" when the
            // address is stored.
            Address = address;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddress" /> class.
        /// </summary>
        /// <param name="address">The email address.</param>
        /// <param name="type">The email address type.</param>
        public EmailAddress(string address, EmailAddressType type) : this(address)
        {
            Type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        public EmailAddress(Contact parent) : base(parent)
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        /// <param name="address">The email address.</param>
        /// <param name="type">The email address type.</param>
        /// <param name="isDefault">if set to <c>true</c>this is default address.</param>
        public EmailAddress(Contact parent, string address, EmailAddressType type, bool isDefault) : base(parent, isDefault)
        {
            Address = address;
            Type = type;
            IType = ITypeDefault;
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        [DbIgnore]
        public virtual String Address
        {
            get
            {
                // Address is not mapped itself; reads and writes go straight through to Value, the
                // column that is stored.
                return Value;
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DbIgnore]
        public virtual EmailAddressType Type
        {
            get
            {
                // Goes through ElectronicType.ToString(), so a stored number with no matching
                // EmailAddressType depends on how ToEnum handles a bad name.
                return OMUtility.ToEnum<EmailAddressType>(ElectronicType.ToString());
            }
            set
            {
                // Stored as a short, so EmailAddressType values must fit in a short.
                ElectronicType = (short)value;
            }
        }

        public EmailAddress() : base()
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Loader constructor; binding begins before IType is set, so the "E" marker is applied in
        /// the state the loader asked for.
        /// </summary>
        internal EmailAddress(ResultState state = ResultState.None) : base()
        {
            BeginBinding(state);
            IType = ITypeDefault;
        }

        /// <summary>
        /// Copies the mapped columns only; Address and Type need no copy because they are views of
        /// Value and ElectronicType.
        /// </summary>
        public EmailAddress CloneObject()
        {
            return new EmailAddress
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Contact_Id = this.Contact_Id,
                IType = this.IType,
                IsDefault = this.IsDefault,
                ElectronicType = this.ElectronicType,
                Value = this.Value
            };
        }
    }
}
