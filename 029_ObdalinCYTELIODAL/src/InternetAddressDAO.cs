/*
 * Turns ContactElectronic rows with IType "I" into InternetAddress objects, filling them with the
 * shared GetContactElectronic mapping.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class InternetAddressDAO : ContactElectronicGenericDAO<InternetAddress>
    {
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(ContactElectronic.Names.IType, "I") };
        }

        internal override InternetAddress GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// Get the new instance of InternetAddress
        /// </summary>
        /// <param name="row"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        protected override InternetAddress GetObject(System.Data.DataRow row, ResultState state)
        {
            // The null-row case is left to BaseDAO before any object is built.
            if (row == null)
                return base.GetObject(null, state);

            // EmailAddressDAO and IMAddressDAO call CreateInternalInstance, but here the object is
            // built by passing the state to the InternetAddress constructor. EndBinding is still
            // called after the fill.
            InternetAddress result = new InternetAddress(state);
            base.GetContactElectronic(row, result);
            result.EndBinding();
            return result;
        }

    }
}
