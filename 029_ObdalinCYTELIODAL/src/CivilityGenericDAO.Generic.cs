/*
 * Copies the columns of a database row into a Civility object through DbConverter, and supplies
 * the generic DAO's instance and object hooks.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// Implémentation de DataAccessObject pour la classe métier CIVILITY.
	/// </summary>
	public class CivilityGenericDAO<T> : BaseDAO<T>
	{

		internal void GetCivility<T>(DataRow row, T civility)
			where T : Civility
		{
			// A null row leaves the target untouched, so it keeps its existing values.
			if (row == null)
				return;
			// Column keys come from Civility.Names, and each value is converted to its property's
			// type, with the created and modified timestamps read as nullable.
			civility.Id = DbConverter.ToGuid(row[Civility.Names.Id]);
			civility.Version = DbConverter.ToInt32(row[Civility.Names.Version]);
			civility.Modified = DbConverter.ToDateTimeNullable(row[Civility.Names.Modified]);
			civility.ModifiedBy = DbConverter.ToGuid(row[Civility.Names.ModifiedBy]);
			civility.Created = DbConverter.ToDateTimeNullable(row[Civility.Names.Created]);
			civility.CreatedBy = DbConverter.ToGuid(row[Civility.Names.CreatedBy]);
			civility.Folder_Id = DbConverter.ToGuid(row[Civility.Names.Folder_Id]);
			civility.IType = DbConverter.ToString(row[Civility.Names.IType]);
			civility.Code = DbConverter.ToString(row[Civility.Names.Code]);
			civility.Name = DbConverter.ToString(row[Civility.Names.Name]);
		}

		internal virtual T GetInstance(DataRow row, ResultState state)
		{
			// Returns default(T), which is null when T is a reference type.
			return default(T);
		}

		protected override T GetObject(DataRow row, ResultState state)
		{
			return base.GetObject(null, state);
		}
	}
}
