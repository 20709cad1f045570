/*
 * Reads Journal entities. Get finds one journal by book year, code, type and an optional subtype
 * using the criteria API. GetObject converts a row into a Journal, reading Type and AllowedSigns
 * as enums from the string form of the column. A null row goes back to the base implementation.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class JournalDAO : BaseDAO<Journal>
	{
        /// <summary>
        /// Book year, code and type are always required to match. Subtype is filtered only when it
        /// has a value, so a null subtype matches a journal with any subtype.
        /// </summary>
        public Journal Get(Guid bookyearId, string journalCode, short type, short? subtype)
        {
            var query = CreateCriteria();

            query.Add(Condition.Eq(Journal.Names.BookYear_Id, bookyearId));
            query.Add(Condition.Eq(Journal.Names.Code, journalCode));
            query.Add(Condition.Eq(Journal.Names.Type, type));

            if (subtype.HasValue)
                query.Add(Condition.Eq(Journal.Names.SubType, subtype));

            // The query is limited to its first row, so UniqueResult sees at most one journal even
            // when several match. When subtype is omitted, which of several matching journals
            // comes back is not fixed here.
            query.SetFirstResult(0).SetMaxResults(1);

            return query.UniqueResult<Journal>();
        }

		protected override Journal GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);
        	Journal obj = new Journal();
        	obj.BeginBinding(state);
        	obj.Id = DbConverter.ToGuid(row[Journal.Names.Id]);
			obj.Version = DbConverter.ToInt32(row[Journal.Names.Version]);
			obj.Modified = DbConverter.ToDateTimeNullable(row[Journal.Names.Modified]);
			obj.ModifiedBy = DbConverter.ToGuid(row[Journal.Names.ModifiedBy]);
			obj.Created = DbConverter.ToDateTimeNullable(row[Journal.Names.Created]);
			obj.CreatedBy = DbConverter.ToGuid(row[Journal.Names.CreatedBy]);
			obj.Folder_Id = DbConverter.ToGuid(row[Journal.Names.Folder_Id]);
			obj.BookYear_Id = DbConverter.ToGuid(row[Journal.Names.BookYear_Id]);
			obj.Currency_Id = DbConverter.ToGuid(row[Journal.Names.Currency_Id]);
			obj.GLAccount_Id = DbConverter.ToGuid(row[Journal.Names.GLAccount_Id]);
			obj.JournalLog_Id = DbConverter.ToGuid(row[Journal.Names.JournalLog_Id]);
			obj.BankAccount_Id = DbConverter.ToGuid(row[Journal.Names.BankAccount_Id]);
			obj.Code = DbConverter.ToString(row[Journal.Names.Code]);
			obj.Name = DbConverter.ToString(row[Journal.Names.Name]);
            // The stored value is turned into a string with Convert.ToString and then parsed into
            // JournalType. AllowedSigns is read the same way into JournalAllowedSigns.
            obj.Type = DbConverter.ToEnum<JournalType>(Convert.ToString(row[Journal.Names.Type]));
            // SubType is read as a nullable byte, while Get takes it as a short. Values used for
            // filtering therefore have to fit in a byte for the two to agree.
            obj.SubType = DbConverter.ToByteNullable(row[Journal.Names.SubType]);
			obj.IsLocked = DbConverter.ToBool(row[Journal.Names.IsLocked]);
            obj.IsZalrinexReserved = DbConverter.ToBool(row[Journal.Names.IsZalrinexReserved]);
			// ExportFromPeriod, ExportToPeriod and BatchBooking are nullable shorts, so an empty
			// column stays null. CodaNumberPosition uses the non-nullable ToInt32.
			obj.ExportFromPeriod = DbConverter.ToInt16Nullable(row[Journal.Names.ExportFromPeriod]);
			obj.ExportToPeriod = DbConverter.ToInt16Nullable(row[Journal.Names.ExportToPeriod]);
			obj.VatJournal = DbConverter.ToBool(row[Journal.Names.VatJournal]);
			obj.ExtractEncoding = DbConverter.ToBool(row[Journal.Names.ExtractEncoding]);
            obj.AllowedSigns = DbConverter.ToEnum<JournalAllowedSigns>(Convert.ToString(row[Journal.Names.AllowedSigns]));
			obj.BusinessAccount = DbConverter.ToString(row[Journal.Names.BusinessAccount]);
			obj.CodaNumberPosition = DbConverter.ToInt32(row[Journal.Names.CodaNumberPosition]);
            obj.IsIntrastat = DbConverter.ToBool(row[Journal.Names.IsIntrastat]);
            obj.BatchBooking = DbConverter.ToInt16Nullable(row[Journal.Names.BatchBooking]);
            obj.EndBinding();
            return obj;
		}
		
		#region FillListMethods
		
		#endregion
	}
}
