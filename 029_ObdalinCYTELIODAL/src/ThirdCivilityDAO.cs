using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to ThirdCivilitys.</summary>
	public class ThirdCivilityDAO : CivilityGenericDAO<ThirdCivility>
	{
		/// <summary>
		/// Creates filters to be applied on search of entities
		/// </summary>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Only civility rows of kind "T" are returned by this DAO.
			return new List<Condition>(){
				Condition.Eq(Civility.Names.IType, "T")
			};
		}

		/// <summary>
		/// get instance
		/// </summary>
		internal override ThirdCivility GetInstance(System.Data.DataRow row, ResultState state)
		{
			// The generic civility DAO builds instances through this override, so it gives the
			// same result as GetObject.
			return GetObject(row, state);
		}

        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override ThirdCivility GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null) { return base.GetObject(null, state); }
            
            // Binding is not started here; the civility fields are set before EndBinding.
            ThirdCivility databaseObject = CreateInternalInstance(state);

			GetCivility(row, databaseObject);
            databaseObject.EndBinding();

            return databaseObject;
        }

		/// <summary>
		/// Internal entry point with the same null handling as GetObject.
		/// </summary>
		internal ThirdCivility GetThirdCivility(System.Data.DataRow row, ResultState state)
		{
			return GetObject(row, state);
		}
	}
}
