/*
 * Defines a phone-number contact element stored in the generic electronic-contact columns. Number
 * maps onto Value and Type onto ElectronicType, and each constructor sets IType to "P".
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>A Electronic Number Entity</para>
    /// </summary>
    public class PhoneNumber : ContactElectronic
    {
        public const string ITypeDefault = "P";

        /// <summary>
        /// Default constructor
        /// </summary>
        public PhoneNumber()
        {
            IType = PhoneNumber.ITypeDefault;
        }

        internal PhoneNumber(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = PhoneNumber.ITypeDefault;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so IType is set before Number is assigned.
        /// </summary>
        public PhoneNumber(string number) : this()
        {
            Number = number;
        }

        public PhoneNumber(string number, PhoneNumberType type) : this(number)
        {
            Type = type;
        }

        /// <summary>
        /// The Default constructor with Contact parent.
        /// </summary>
        /// <param name="parent">The Contact that own this object</param>
        public PhoneNumber(Contact parent) : base(parent)
        {
            IType = PhoneNumber.ITypeDefault;
        }

        /// <summary>
        /// Neither this overload nor the one below chains to this(), so each one sets IType itself
        /// after Number and Type.
        /// </summary>
        public PhoneNumber(string number,PhoneNumberType type, bool isDefault) : base (isDefault)
        {
            this.Number = number;
            this.Type = type;
            IType = PhoneNumber.ITypeDefault;
        }

        public PhoneNumber(Contact parent, string number, PhoneNumberType type, bool isDefault) : base(parent, isDefault)
        {
            this.Number = number;
            this.Type = type;
            IType = PhoneNumber.ITypeDefault;
        }

        /// <summary>
        /// The Number.
        /// </summary>
        [DbIgnore]
        public virtual string Number { get { return this.Value; } set { this.Value = value; } }

        /// <summary>
        /// Number and Type are DbIgnore; the stored columns are Value and ElectronicType. The
        /// setter casts the enum to short. The getter turns that short into its decimal string and
        /// hands it to OMUtility.ToEnum, so a member whose underlying value is 3 is stored as 3 and
        /// read back from "3".
        /// </summary>
        [DbIgnore]
        public virtual PhoneNumberType Type { get { return OMUtility.ToEnum<PhoneNumberType>(this.ElectronicType.ToString()); } set { this.ElectronicType = (short)value; } }

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public PhoneNumber CloneObject()
        {
            // Copies Value and ElectronicType rather than Number and Type, which are derived from
            // them, so both views match in the clone.
            return new PhoneNumber()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Contact_Id = Contact_Id,
                IType = IType,
                IsDefault = IsDefault,
                ElectronicType = ElectronicType,
                Value = Value
            };
        }

    }
}
