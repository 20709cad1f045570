/*
 * Concrete BaseAddress with no fields of its own that adds two copy methods. One copies this
 * instance and the other copies an Address; both move the same twenty fields, Id and audit fields
 * included, into a new DefaultAddress.
 */
using System;
using System.Linq;


namespace Obdalin.CYTELIO.OM
{
    public class DefaultAddress : BaseAddress
    {
        public DefaultAddress()
            : base()
        {
        }

        /// <summary>
        /// The clone keeps this address's Id, so it describes the same record rather than a new
        /// one.
        /// </summary>
        public DefaultAddress CloneObject()
        {
            return new DefaultAddress()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Country_Id = this.Country_Id,
                Address1 = this.Address1,
                Address2 = this.Address2,
                Town = this.Town,
                Zip = this.Zip,
                Name = this.Name,
                Number = this.Number,
                Box = this.Box,
                PhoneNo = this.PhoneNo,
                FaxNo = this.FaxNo,
                MemoType = this.MemoType,
                Memo = this.Memo,
                Owner_Id = this.Owner_Id
            };
        }
        /// <summary>
        /// Reads only from the argument and never from this instance, so it converts an Address
        /// into a DefaultAddress with the same Id; a null argument gives null instead of an
        /// exception.
        /// </summary>
        public DefaultAddress CloneObject(Address address)
        {
            if (address == null) { return null; }
            return new DefaultAddress()
            {
                Id = address.Id,
                Version = address.Version,
                Modified = address.Modified,
                ModifiedBy = address.ModifiedBy,
                Created = address.Created,
                CreatedBy = address.CreatedBy,
                Folder_Id = address.Folder_Id,
                Country_Id = address.Country_Id,
                Address1 = address.Address1,
                Address2 = address.Address2,
                Town = address.Town,
                Zip = address.Zip,
                Name = address.Name,
                Number = address.Number,
                Box = address.Box,
                PhoneNo = address.PhoneNo,
                FaxNo = address.FaxNo,
                MemoType = address.MemoType,
                Memo = address.Memo,
                Owner_Id = address.Owner_Id
            };
        }
    }
}
