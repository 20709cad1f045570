/*
 * Builds an Opportunity from one DataRow when BaseDAO calls the overridden GetObject. A null row
 * is handed to the base implementation. Any other row yields a new object whose properties are
 * copied from the columns named in Opportunity.Names through DbConverter, all inside a
 * BeginBinding and EndBinding bracket opened with the caller's ResultState.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class OpportunityDAO : BaseDAO<Opportunity>
	{
		protected override Opportunity GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			Opportunity item = new Opportunity();
			item.BeginBinding(state);
			item.Id = DbConverter.ToGuid(row[Opportunity.Names.Id]);
			item.Version = DbConverter.ToInt32(row[Opportunity.Names.Version]);
			item.Modified = DbConverter.ToDateTimeNullable(row[Opportunity.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[Opportunity.Names.ModifiedBy]);
			item.Created = DbConverter.ToDateTimeNullable(row[Opportunity.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[Opportunity.Names.CreatedBy]);
			item.Name = DbConverter.ToString(row[Opportunity.Names.Name]);
			item.Description = DbConverter.ToString(row[Opportunity.Names.Description]);
			// Type, Source, Probability, Rating, Status, Currency and Project are stored as Guid
			// keys only; this method reads no related rows for them.
			item.Type_Id = DbConverter.ToGuid(row[Opportunity.Names.Type_Id]);
			item.Source_Id = DbConverter.ToGuid(row[Opportunity.Names.Source_Id]);
			item.Date = DbConverter.ToDateTimeNullable(row[Opportunity.Names.Date]);
			item.Probability_Id = DbConverter.ToGuid(row[Opportunity.Names.Probability_Id]);
			item.Currency_Id = DbConverter.ToGuid(row[Opportunity.Names.Currency_Id]);
			item.ExpectedIncome = DbConverter.ToDecimalNullable(row[Opportunity.Names.ExpectedIncome]);
			item.ExpectedClosingDate = DbConverter.ToDateTimeNullable(row[Opportunity.Names.ExpectedClosingDate]);
			item.Rating_Id = DbConverter.ToGuid(row[Opportunity.Names.Rating_Id]);
			item.IsOpen = DbConverter.ToBool(row[Opportunity.Names.IsOpen]);
			item.Status_Id = DbConverter.ToGuid(row[Opportunity.Names.Status_Id]);
			item.Code = DbConverter.ToString(row[Opportunity.Names.Code]);
			// BudgetCost uses the non-nullable ToDecimal while ExpectedIncome above uses
			// ToDecimalNullable, so the two amounts are mapped differently.
			item.BudgetCost = DbConverter.ToDecimal(row[Opportunity.Names.BudgetCost]);
			item.PercentageDone = DbConverter.ToInt32(row[Opportunity.Names.PercentageDone]);
			item.Project_Id = DbConverter.ToGuid(row[Opportunity.Names.Project_Id]);
			item.TimeTrackingType = DbConverter.ToInt16(row[Opportunity.Names.TimeTrackingType]);
			item.EndBinding();
			return item;
		}


	}
}
