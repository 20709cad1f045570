/*
 * Gives the address entity a copy method: CloneObject creates a new Address through the
 * parameterless constructor and assigns it each listed property of the current instance.
 */
using System;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>An address Entity</para>
    /// </summary>
    public class Address : BaseAddress
    {
        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public Address CloneObject()
        {
            // Only the properties named here reach the copy, Id included, so the clone has the
            // same identity as the source. A property added to BaseAddress stays at its default in
            // clones until it is listed here.
            return new Address()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                Country_Id = Country_Id,
                Address1 = Address1,
                Address2 = Address2,
                Town = Town,
                Zip = this.Zip,
                Name = Name,
                Number = Number,
                Box = Box,
                PhoneNo = PhoneNo,
                FaxNo = FaxNo,
                MemoType = this.MemoType,
                Memo = Memo,
                Owner_Id = Owner_Id
            };
        }
    }
}
