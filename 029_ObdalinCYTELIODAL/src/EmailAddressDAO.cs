/*
 * Maps ContactElectronic rows with IType "E" to EmailAddress objects, using
 * ContactElectronicGenericDAO.GetContactElectronic for the shared columns.
 */
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class EmailAddressDAO : ContactElectronicGenericDAO<EmailAddress>
    {
        /// <summary>
        /// "E" here filters ContactElectronic rows; the same letter in EthenicityDAO filters
        /// FolderCategory rows, so the two do not clash.
        /// </summary>
        protected override IList<Condition> GetDefaultFilter()
        {
            return new List<Condition> { Condition.Eq(ContactElectronic.Names.IType, "E") };
        }

        internal override EmailAddress GetInstance(System.Data.DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// Get the new instance of EmailAddress
        /// </summary>
        /// <param name="row"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        protected override EmailAddress GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);

            EmailAddress result = CreateInternalInstance(state);
            // Only the shared ContactElectronic columns are read; EmailAddress gets no columns of
            // its own here.
            base.GetContactElectronic(row, result);

            result.EndBinding();
            return result;
        }
    }
}
