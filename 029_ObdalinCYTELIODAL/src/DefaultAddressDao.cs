/*
 * Builds DefaultAddress objects from rows using the shared address mapping. GetObject creates and
 * binds a new instance, lets GetBaseAddress copy the columns, then ends binding. GetInstance and
 * GetDefaultAddress are internal entry points that forward to GetObject.
 */
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Implémentation de DataAccessObject pour la classe métier DEFAULTADDRESS.
    /// </summary>
    public class DefaultAddressDAO : BaseAddressDAO<DefaultAddress>
    {
        internal override DefaultAddress GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override DefaultAddress GetObject(DataRow row, ResultState state)
        {
            // A null row is passed to the base GetObject.
            if (row == null)
                return base.GetObject(null, state);

            DefaultAddress obj = new DefaultAddress();
            obj.BeginBinding(state);
            GetBaseAddress(row, obj);
            obj.EndBinding();

            return obj;
        }

        internal DefaultAddress GetDefaultAddress(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }
    }
}
