/*
 * Maps a row of domain types to a DomainType object. Each type links to a Domain through Domain_Id
 * and carries its TypeName, an integer TypeHC and a Customizable flag.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DomainTypeDAO : BaseGlobalDAO<DomainType>
    {
        protected override DomainType GetObject(DataRow row, ResultState state)
        {
            // A null row is passed to the base GetObject before any binding begins.
            if (row == null) return base.GetObject(null, state);
            DomainType res = new DomainType();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[DomainType.Names.Id]);            
            res.Domain_Id = DbConverter.ToGuid(row[DomainType.Names.Domain_Id]);
            // DomainType_Id is a second guid on the row besides Id, and it is read as-is.
            res.DomainType_Id = DbConverter.ToGuid(row[DomainType.Names.DomainType_Id]);
            res.TypeName = DbConverter.ToString(row[DomainType.Names.TypeName]);
            res.TypeHC = DbConverter.ToInt32(row[DomainType.Names.TypeHC]);
            res.Customizable = DbConverter.ToBool(row[DomainType.Names.Customizable]);
            res.EndBinding();
            return res;
        }

       
    }
}
