/*
 * Converts a row of the link table between a Root and a Domain into a Root_Domain object that
 * holds only its own Id and the two foreign-key Guids.
 */
using System.Data;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class Root_DomainDAO : BaseGlobalDAO<Root_Domain>
	{
		protected override Root_Domain GetObject(DataRow row, Obdalin.CYTELIO.OM.ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}
			Root_Domain r = new Root_Domain();
			r.BeginBinding(state);
			r.Id = DbConverter.ToGuid(row[Root_Domain.Names.Id]);
			r.Root_Id = DbConverter.ToGuid(row[Root_Domain.Names.Root_Id]);
			r.Domain_Id = DbConverter.ToGuid(row[Root_Domain.Names.Domain_Id]);			
			r.EndBinding();
			return r;
		}
	}
}
