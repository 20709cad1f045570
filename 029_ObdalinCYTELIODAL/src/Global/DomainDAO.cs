/*
 * Maps a domain row to a Domain object carrying its name and three boolean switches: Active,
 * Customizable and Auditable. No version or audit columns are read.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class DomainDAO : BaseGlobalDAO<Domain>
    {
        protected override Domain GetObject(DataRow row, ResultState state)
        {
            // A null row returns the base result; the remaining fields are assigned between
            // BeginBinding and EndBinding.
            if (row == null) return base.GetObject(null, state);
            Domain res = new Domain();

            res.BeginBinding(state);

            res.Id = DbConverter.ToGuid(row[Domain.Names.Id]);            
            res.Name = DbConverter.ToString(row[Domain.Names.Name]);
            res.Active = DbConverter.ToBool(row[Domain.Names.Active]);
            res.Customizable = DbConverter.ToBool(row[Domain.Names.Customizable]);
            res.Auditable = DbConverter.ToBool(row[Domain.Names.Auditable]);
            res.EndBinding();
            return res;
        }
    }
}
