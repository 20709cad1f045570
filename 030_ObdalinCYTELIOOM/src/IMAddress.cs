using System;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Electronic contact of kind "M"; Address and Type map onto the base Value and ElectronicType
    /// columns.
    /// </summary>
    public class IMAddress : ContactElectronic
    {
        public const string ITypeDefault = "M";
        /// <summary>
        /// Initializes a new instance of the <see cref="IMAddress" /> class.
        /// </summary>
        /// <param name="address">The IM address.</param>
        public IMAddress(string address)
            : this()
        {
            // this() has already set IType, so only the address is left to store.
            Address = address;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IMAddress" /> class.
        /// </summary>
        /// <param name="address">The IM address.</param>
        /// <param name="type">The IM address type.</param>
        public IMAddress(string address, IMAddressType type) : this(address)
        {
            Type = type;
            // Repeats the IType this() already set; the result is "M" either way.
            IType = ITypeDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IMAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        public IMAddress(Contact parent) : base(parent)
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IMAddress" /> class.
        /// </summary>
        /// <param name="parent">The contact.</param>
        /// <param name="address">The IM address.</param>
        /// <param name="type">The IM address type.</param>
        /// <param name="isDefault">if set to <c>true</c>this is default address.</param>
        public IMAddress(Contact parent, string address, IMAddressType type, bool isDefault) : base(parent, isDefault)
        {
            Address = address;
            Type = type;
            IType = ITypeDefault;
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The IM address.
        /// </value>
        [DbIgnore]
        public virtual string Address
        {
            get
            {
                // Unmapped alias: the stored data lives in Value.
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
        public virtual IMAddressType Type
        {
            get
            {
                // Converts through the string form of ElectronicType; a value outside
                // IMAddressType depends on what ToEnum does with it.
                return OMUtility.ToEnum<IMAddressType>(ElectronicType.ToString());
            }
            set
            {
                // The cast to short means IMAddressType values must fit in a short.
                ElectronicType = (short)value;
            }
        }

        public IMAddress() : base()
        {
            IType = ITypeDefault;
        }

        /// <summary>
        /// Loader constructor; binding begins before the kind marker is written.
        /// </summary>
        internal IMAddress(ResultState state = ResultState.None) : base()
        {
            BeginBinding(state);
            IType = ITypeDefault;
        }


        /// <summary>
        /// Copies stored columns only; Address and Type come back through Value and ElectronicType.
        /// </summary>
        public IMAddress CloneObject()
        {
            return new IMAddress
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
