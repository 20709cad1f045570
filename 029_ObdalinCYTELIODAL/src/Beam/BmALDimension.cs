/*
 * Returns every accounting dimension, querying only the Id, Code, Order and Type columns and
 * mapping them back onto ALDimension objects through the result transformer.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmALDimension
    {
        internal static IList<ALDimension> GetAll()
        {
            var DAO = new ALDimensionDAO();
            return DAO.CreateCriteria().SetProjection(
                Projections.Property(ALDimension.Names.Id),
                Projections.Property(ALDimension.Names.Code),
                Projections.Property(ALDimension.Names.Order),
                Projections.Property(ALDimension.Names.Type)).SetResultTransformer<ALDimension>().List<ALDimension>();
        }

    }
}
