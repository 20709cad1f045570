using System.Data;

using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Provides methods to manage <see cref="Address"/> objects
    /// </summary>
    public class AddressDAO : BaseAddressDAO<Address>
    {
        /// <summary>
        /// Lets generic base code build an Address from a row through the same mapping as
        /// GetObject.
        /// </summary>
        internal override Address GetInstance(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override Address GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
           if (row == null)
            {
                // The cast picks the DataRow overload of the base GetObject.
                return base.GetObject(null, state);
            }
            Address returnedObject = new Address();
            // tells the object that the binding must begin
            returnedObject.BeginBinding(state);

            // All address columns are read by the shared base-address mapper, so any column change
            // belongs there.
            base.GetBaseAddress<Address>(row, returnedObject);

            // tells the object that the binding has ended
            returnedObject.EndBinding();
            return returnedObject;
        }

        internal Address GetAddress(DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
