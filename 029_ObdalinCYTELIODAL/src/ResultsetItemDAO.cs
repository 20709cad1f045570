/*
 * Turns one DataRow into a ResultsetItem. It first reads the record header columns, then a fixed
 * set of generic typed slots: 20 string, 10 longstring, 5 note, 10 bool, 10 int, 26 decimal, 10
 * datetime and 10 ref columns. All 110 column reads happen between BeginBinding and EndBinding,
 * and no save hooks are overridden.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class ResultsetItemDAO : BaseDAO<ResultsetItem>
	{
		protected override ResultsetItem GetObject(System.Data.DataRow row, ResultState state)
		{
			// A null row is not mapped here; the base implementation decides what comes back.
			if (row == null) return base.GetObject(null, state);

			ResultsetItem retVal = new ResultsetItem();

		// Every assignment below must stay inside the BeginBinding/EndBinding bracket that the
		// other mappings in this namespace also use.
		retVal.BeginBinding(state);

		// Each read uses the DataRow string indexer, which throws ArgumentException if the result
		// table has no column with that name. Every one of the 110 names read here must therefore
		// exist in the query's columns.
		retVal.Id = DbConverter.ToGuid(row[ResultsetItem.Names.Id]);
		// Version is read with the non-nullable ToInt32, while the generic int slots further down
		// use ToInt32Nullable.
		retVal.Version = DbConverter.ToInt32(row[ResultsetItem.Names.Version]);
		// Modified and Created are nullable dates. ModifiedBy and CreatedBy are read as Guids.
		retVal.Modified = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.Modified]);
		retVal.ModifiedBy = DbConverter.ToGuid(row[ResultsetItem.Names.ModifiedBy]);
		retVal.Created = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.Created]);
		retVal.CreatedBy = DbConverter.ToGuid(row[ResultsetItem.Names.CreatedBy]);
		// ItemType is read as a string. Folder_Id and Resultset_Id tie the item to its folder and
		// its result set.
		retVal.ItemType = DbConverter.ToString(row[ResultsetItem.Names.ItemType]);
		retVal.Folder_Id = DbConverter.ToGuid(row[ResultsetItem.Names.Folder_Id]);
		retVal.Resultset_Id = DbConverter.ToGuid(row[ResultsetItem.Names.Resultset_Id]);
		// The 20 short string slots, string0 to string19, are all read with ToString. Adding a
		// slot means adding both a Names entry and a line here.
		retVal.string0 = DbConverter.ToString(row[ResultsetItem.Names.string0]);
		retVal.string1 = DbConverter.ToString(row[ResultsetItem.Names.string1]);
		retVal.string2 = DbConverter.ToString(row[ResultsetItem.Names.string2]);
		retVal.string3 = DbConverter.ToString(row[ResultsetItem.Names.string3]);
		retVal.string4 = DbConverter.ToString(row[ResultsetItem.Names.string4]);
		retVal.string5 = DbConverter.ToString(row[ResultsetItem.Names.string5]);
		retVal.string6 = DbConverter.ToString(row[ResultsetItem.Names.string6]);
		retVal.string7 = DbConverter.ToString(row[ResultsetItem.Names.string7]);
		retVal.string8 = DbConverter.ToString(row[ResultsetItem.Names.string8]);
		retVal.string9 = DbConverter.ToString(row[ResultsetItem.Names.string9]);
		retVal.string10 = DbConverter.ToString(row[ResultsetItem.Names.string10]);
		retVal.string11 = DbConverter.ToString(row[ResultsetItem.Names.string11]);
		retVal.string12 = DbConverter.ToString(row[ResultsetItem.Names.string12]);
		retVal.string13 = DbConverter.ToString(row[ResultsetItem.Names.string13]);
		retVal.string14 = DbConverter.ToString(row[ResultsetItem.Names.string14]);
		retVal.string15 = DbConverter.ToString(row[ResultsetItem.Names.string15]);
		retVal.string16 = DbConverter.ToString(row[ResultsetItem.Names.string16]);
		retVal.string17 = DbConverter.ToString(row[ResultsetItem.Names.string17]);
		retVal.string18 = DbConverter.ToString(row[ResultsetItem.Names.string18]);
		retVal.string19 = DbConverter.ToString(row[ResultsetItem.Names.string19]);
		// The ten longstring slots are read the same way as the short strings. Here they differ
		// only in column name.
		retVal.longstring0 = DbConverter.ToString(row[ResultsetItem.Names.longstring0]);
		retVal.longstring1 = DbConverter.ToString(row[ResultsetItem.Names.longstring1]);
		retVal.longstring2 = DbConverter.ToString(row[ResultsetItem.Names.longstring2]);
		retVal.longstring3 = DbConverter.ToString(row[ResultsetItem.Names.longstring3]);
		retVal.longstring4 = DbConverter.ToString(row[ResultsetItem.Names.longstring4]);
		retVal.longstring5 = DbConverter.ToString(row[ResultsetItem.Names.longstring5]);
		retVal.longstring6 = DbConverter.ToString(row[ResultsetItem.Names.longstring6]);
		retVal.longstring7 = DbConverter.ToString(row[ResultsetItem.Names.longstring7]);
		retVal.longstring8 = DbConverter.ToString(row[ResultsetItem.Names.longstring8]);
		retVal.longstring9 = DbConverter.ToString(row[ResultsetItem.Names.longstring9]);
		// The five note slots, note0 to note4, also go through ToString.
		retVal.note0 = DbConverter.ToString(row[ResultsetItem.Names.note0]);
		retVal.note1 = DbConverter.ToString(row[ResultsetItem.Names.note1]);
		retVal.note2 = DbConverter.ToString(row[ResultsetItem.Names.note2]);
		retVal.note3 = DbConverter.ToString(row[ResultsetItem.Names.note3]);
		retVal.note4 = DbConverter.ToString(row[ResultsetItem.Names.note4]);
		// The ten bool slots use ToBool, which returns a plain bool here, unlike the nullable int,
		// decimal and datetime slots.
		retVal.bool0 = DbConverter.ToBool(row[ResultsetItem.Names.bool0]);
		retVal.bool1 = DbConverter.ToBool(row[ResultsetItem.Names.bool1]);
		retVal.bool2 = DbConverter.ToBool(row[ResultsetItem.Names.bool2]);
		retVal.bool3 = DbConverter.ToBool(row[ResultsetItem.Names.bool3]);
		retVal.bool4 = DbConverter.ToBool(row[ResultsetItem.Names.bool4]);
		retVal.bool5 = DbConverter.ToBool(row[ResultsetItem.Names.bool5]);
		retVal.bool6 = DbConverter.ToBool(row[ResultsetItem.Names.bool6]);
		retVal.bool7 = DbConverter.ToBool(row[ResultsetItem.Names.bool7]);
		retVal.bool8 = DbConverter.ToBool(row[ResultsetItem.Names.bool8]);
		retVal.bool9 = DbConverter.ToBool(row[ResultsetItem.Names.bool9]);
		// The ten int slots use ToInt32Nullable, so each slot's property type must accept the
		// nullable result.
		retVal.int0 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int0]);
		retVal.int1 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int1]);
		retVal.int2 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int2]);
		retVal.int3 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int3]);
		retVal.int4 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int4]);
		retVal.int5 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int5]);
		retVal.int6 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int6]);
		retVal.int7 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int7]);
		retVal.int8 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int8]);
		retVal.int9 = DbConverter.ToInt32Nullable(row[ResultsetItem.Names.int9]);
		// There are 26 decimal slots, decimal0 to decimal25, more than any other slot type. All
		// use ToDecimalNullable.
		retVal.decimal0 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal0]);
		retVal.decimal1 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal1]);
		retVal.decimal2 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal2]);
		retVal.decimal3 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal3]);
		retVal.decimal4 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal4]);
		retVal.decimal5 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal5]);
		retVal.decimal6 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal6]);
		retVal.decimal7 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal7]);
		retVal.decimal8 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal8]);
		retVal.decimal9 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal9]);
		retVal.decimal10 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal10]);
		retVal.decimal11 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal11]);
		retVal.decimal12 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal12]);
		retVal.decimal13 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal13]);
		retVal.decimal14 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal14]);
		retVal.decimal15 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal15]);
		retVal.decimal16 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal16]);
		retVal.decimal17 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal17]);
		retVal.decimal18 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal18]);
		retVal.decimal19 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal19]);
		retVal.decimal20 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal20]);
		retVal.decimal21 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal21]);
		retVal.decimal22 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal22]);
		retVal.decimal23 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal23]);
		retVal.decimal24 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal24]);
		retVal.decimal25 = DbConverter.ToDecimalNullable(row[ResultsetItem.Names.decimal25]);
		// The ten datetime slots use the same nullable converter as Modified and Created.
		retVal.datetime0 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime0]);
		retVal.datetime1 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime1]);
		retVal.datetime2 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime2]);
		retVal.datetime3 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime3]);
		retVal.datetime4 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime4]);
		retVal.datetime5 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime5]);
		retVal.datetime6 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime6]);
		retVal.datetime7 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime7]);
		retVal.datetime8 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime8]);
		retVal.datetime9 = DbConverter.ToDateTimeNullable(row[ResultsetItem.Names.datetime9]);
		// The ten ref slots, ref0 to ref9, are read as Guids with ToGuid, like the other Id
		// columns.
		retVal.ref0 = DbConverter.ToGuid(row[ResultsetItem.Names.ref0]);
		retVal.ref1 = DbConverter.ToGuid(row[ResultsetItem.Names.ref1]);
		retVal.ref2 = DbConverter.ToGuid(row[ResultsetItem.Names.ref2]);
		retVal.ref3 = DbConverter.ToGuid(row[ResultsetItem.Names.ref3]);
		retVal.ref4 = DbConverter.ToGuid(row[ResultsetItem.Names.ref4]);
		retVal.ref5 = DbConverter.ToGuid(row[ResultsetItem.Names.ref5]);
		retVal.ref6 = DbConverter.ToGuid(row[ResultsetItem.Names.ref6]);
		retVal.ref7 = DbConverter.ToGuid(row[ResultsetItem.Names.ref7]);
		retVal.ref8 = DbConverter.ToGuid(row[ResultsetItem.Names.ref8]);
		retVal.ref9 = DbConverter.ToGuid(row[ResultsetItem.Names.ref9]);

		// The bracket is closed only after all 110 columns have been read. A throwing indexer
		// lookup above leaves EndBinding uncalled.
		retVal.EndBinding();

			return retVal;
		}
	}
}
