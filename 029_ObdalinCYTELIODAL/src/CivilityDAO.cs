/*
 * Picks the mapper for a civility row from its IType column: rows marked "T" are built by
 * ThirdCivilityDAO, and every other row, as well as a null row, goes to the base class GetObject.
 */
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    public class CivilityDAO : CivilityGenericDAO<Civility>
    {
        internal override Civility GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        protected override Civility GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }
            string type = DbConverter.ToString(row[Civility.Names.IType]);
            if (type == "T")
            {
                return new ThirdCivilityDAO().GetThirdCivility(row, state);
            }
            return base.GetObject(row, state);
        }

    }
}
