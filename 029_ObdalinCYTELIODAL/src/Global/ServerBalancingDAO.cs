/*
 * Builds a ServerBalancing record from a database row, or returns the base result for a null row.
 * Binding brackets the four column copies.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class ServerBalancingDAO : BaseGlobalDAO<ServerBalancing>
	{

		#region IInternalReadDAO

		protected override ServerBalancing GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			ServerBalancing serverBalancing = new ServerBalancing();
			serverBalancing.BeginBinding(state);
			serverBalancing.Id = DbConverter.ToGuid(row[ServerBalancing.Names.Id]);
			serverBalancing.ServerHostName = DbConverter.ToString(row[ServerBalancing.Names.ServerHostName]);
			// CurrentRequestHit is nullable, while IsActive goes through ToBool.
			serverBalancing.CurrentRequestHit = DbConverter.ToInt32Nullable(row[ServerBalancing.Names.CurrentRequestHit]);
			serverBalancing.IsActive = DbConverter.ToBool(row[ServerBalancing.Names.IsActive]);
            serverBalancing.EndBinding();
			return serverBalancing;
		}

		#endregion

    }
}
