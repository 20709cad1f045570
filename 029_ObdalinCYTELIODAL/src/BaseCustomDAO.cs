using System;
using System.Data;

using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
	/// <summary>
	/// Base Class from which all the DAOs will be inherited.
	/// </summary>
	public class BaseCustomDAO<T> : BaseDAO<T> where T : BaseCustom
	{
		#region Protected Methods
		/// <summary>
		/// Uses the current criteria or creates one; the table name is set only when it supports
		/// writing, otherwise it is returned unchanged.
		/// </summary>
		public virtual ICriteria SetBulkCopyTable(string tableName)
		{
			ICriteria requestCriteria = CriteriaInstance;
			if (requestCriteria == null)
				requestCriteria = CreateCriteria();
			var sqlWriterCriteria = requestCriteria as IWriterCriteria;
			if (sqlWriterCriteria != null)
				sqlWriterCriteria.BulkCopyTable = tableName;
			return requestCriteria;
		}

		/// <summary>
		/// Fills and returns an instance of the collection type based on a database record.
		/// </summary>
		/// <param name="row">The database record.</param>
		/// <param name="state">The result state.</param>
		protected override T GetObject(DataRow row, ResultState state)
		{
			//Create the result object
			T returnObject = Activator.CreateInstance<T>();

			//Tag record otherwise going back to datastore, event would be ignored
			returnObject.BindingStart(state);

			//Fill common field(s) (COLUMN_IDENTIFIER)
			returnObject.Id = DbConverter.ToGuid(row[BaseCustom.Names.Id]);

      // Each common column must exist in the row, since the indexer is read for every record.
      returnObject.Folder_Id = DbConverter.ToGuid(row[BaseCustom.Names.Folder_Id]);
			// Version is copied from the row with the other audit fields before BindData, so
			// derived types see them already filled.
			returnObject.Version = DbConverter.ToInt32(row[BaseCustom.Names.Version]);
			returnObject.Modified = DbConverter.ToDateTimeNullable(row[BaseCustom.Names.Modified]);
			returnObject.ModifiedBy = DbConverter.ToGuid(row[BaseCustom.Names.ModifiedBy]);
			returnObject.Created = DbConverter.ToDateTimeNullable(row[BaseCustom.Names.Created]);
			returnObject.CreatedBy = DbConverter.ToGuid(row[BaseCustom.Names.CreatedBy]);


			//Set appropriate object values from the row
			BindData(row, returnObject);

			//Tag record as loaded from database and stop object edit
			returnObject.BindingEnd();

			//Return the newly created object.
			return returnObject;
		}

		/// <summary>
		/// Hook for derived DAOs to map their own columns; the default returns the object
		/// untouched.
		/// </summary>
		protected virtual T BindData(DataRow row, T customObject)
		{
			return customObject;
		}
		#endregion
	}
}
