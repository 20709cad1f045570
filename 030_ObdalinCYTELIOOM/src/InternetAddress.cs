using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Electronic contact of kind "I"; web addresses are stored in the shared Value and
    /// ElectronicType columns.
    /// </summary>
    public class InternetAddress : ContactElectronic
    {
        public const string ITypeDefault = "I";

        /// <summary>
        /// Initializes a new instance of the <see cref="InternetAddress" /> class.
        /// </summary>
        /// <param name="address">The internet address.</param>
        public InternetAddress(string address)
            : this()
        {
            // IType is already "I" from this(), so the address alone is set here.
            Address = address;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternetAddress" /> class.
        /// </summary>
        /// <param name="address">The internet address.</param>
        /// <param name="type">The internet address type.</param>
        public InternetAddress(string address, InternetAddressType type)
            : this(address)
        {
            Type = type;
            // Sets again the IType that this() already assigned; the result stays "I".
            IType = ITypeDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternetAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        public InternetAddress(Contact parent) : base(parent)
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternetAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        /// <param name="address">The internet address.</param>
        /// <param name="type">The internet address type.</param>
        /// <param name="isDefault">if set to <c>true</c>this is default address.</param>
        public InternetAddress(Contact parent, string address, InternetAddressType type, bool isDefault)
            : base(parent, isDefault)
        {
            Address = address;
            Type = type;
            IType = ITypeDefault;
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The internet address.
        /// </value>
        [DbIgnore]
        public virtual string Address
        {
            get
            {
                // Not a column of its own; reading and writing Address is reading and writing
                // Value.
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
        public virtual InternetAddressType Type
        {
            get
            {
                // The short is turned to text before parsing, so a number with no
                // InternetAddressType member depends on ToEnum.
                return OMUtility.ToEnum<InternetAddressType>(ElectronicType.ToString());
            }
            set
            {
                // Narrowed to short when stored; any enum value must fit that range.
                ElectronicType = (short)value;
            }
        }


        public InternetAddress()
            : base()
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Loader constructor; BeginBinding comes before the kind marker.
        /// </summary>
        internal InternetAddress(ResultState state = ResultState.None) : base()
        {
            BeginBinding(state);
            IType = ITypeDefault;
        }

        /// <summary>
        /// Copies persisted fields, Id included; the aliases follow from Value and ElectronicType.
        /// </summary>
        public InternetAddress CloneObject()
        {
            return new InternetAddress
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
