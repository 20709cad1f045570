/*
 * Maps ContactElectronic rows with IType "M" to IMAddress objects, reusing GetContactElectronic
 * from ContactElectronicGenericDAO for all columns.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class IMAddressDAO : ContactElectronicGenericDAO<IMAddress>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            // The filter keeps this DAO's queries to "M" rows, apart from the "E" rows of
            // EmailAddressDAO and the "I" rows of InternetAddressDAO.
            return new List<Condition> { Condition.Eq(ContactElectronic.Names.IType, "M") };
        }

        internal override IMAddress GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// Get the new instance of IMAddress
        /// </summary>
        /// <param name="row"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        protected override IMAddress GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            // CreateInternalInstance receives the row's state before the shared columns are
            // copied.
            IMAddress result = CreateInternalInstance(state);

            base.GetContactElectronic(row, result);

            result.EndBinding();
            return result;
        }
    }
}
