using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to TaskStatuss.</summary>
	public class TaskStatusDAO : FolderCategoryGenericDAO<TaskStatus>
	{
		/// <summary>
		/// Creates filters to be applied on search of entities
		/// </summary>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only folder categories of kind "K" are returned by this DAO.
			return new List<Condition>(){
				Condition.Eq(FolderCategory.Names.IType, "K")
			};
		}

		/// <summary>
		/// get instance
		/// </summary>
		internal override TaskStatus GetInstance(System.Data.DataRow row, ResultState state)
		{
			// The generic category DAO builds instances through this override, so it gives the
			// same result as GetObject.
			return GetObject(row, state);
		}

        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override TaskStatus GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null) { return base.GetObject(null, state); }
            
            // Binding is not started here; the fields are set before EndBinding.
            TaskStatus databaseObject = CreateInternalInstance(state);

			GetFolderCategory(row, databaseObject);
            databaseObject.EndBinding();

            return databaseObject;
        }

		/// <summary>
		/// get Tasks status
		/// </summary>
		internal TaskStatus GetTaskStatus(System.Data.DataRow row, ResultState state)
		{
			// Internal entry point with the same null handling as GetObject.
			return GetObject(row, state);
		}
    }
}
