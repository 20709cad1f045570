/*
 * Maps one data row onto an Agent object for the generic BaseDAO, whose GetObject override turns
 * query rows into typed objects. A null row is passed back to the base implementation. Any other
 * row yields a new Agent, filled column by column between BeginBinding and EndBinding calls that
 * carry the caller's ResultState.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class AgentDAO : BaseDAO<Agent>
	{
		protected override Agent GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				// The base class decides what a null row yields, so the mapping below can index
				// the row without its own null check.
				return base.GetObject(null, state);
			}

			Agent t = new Agent();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[Agent.Names.Id]);
			t.Version = DbConverter.ToInt32(row[Agent.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[Agent.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[Agent.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[Agent.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[Agent.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[Agent.Names.Folder_Id]);
			t.Contact_Id = DbConverter.ToGuid(row[Agent.Names.Contact_Id]);
			t.Code = DbConverter.ToString(row[Agent.Names.Code]);
			t.ComissionRate = DbConverter.ToDecimal(row[Agent.Names.ComissionRate]);
			t.IsLocked = DbConverter.ToBool(row[Agent.Names.IsLocked]);
			t.IsHidden = DbConverter.ToBool(row[Agent.Names.IsHidden]);
			// MemoType goes through Convert.ToString first because ToEnum takes text, so the
			// column value is parsed into a MemoType by its string form.
			t.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Agent.Names.MemoType]));
			t.Memo = DbConverter.ToString(row[Agent.Names.Memo]);
			t.User_Id = DbConverter.ToGuid(row[Agent.Names.User_Id]);
			t.EndBinding();
			return t;
		}
	}
}
