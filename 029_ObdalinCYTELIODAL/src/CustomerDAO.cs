/*
 * Saves and loads customers. Before a save, a new customer is recorded once in the current DAL
 * context's CustomersAdded list. The commit hook then saves it and has the context process the
 * added customers inside one DALTransaction. For reading, GetInstance and GetCustomer both
 * delegate to GetObject.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
    public class CustomerDAO : BaseCustomerDAO<Customer>
    {
        protected override bool OnBeforeSaveOrUpdate(Customer savedObject)
        {
            // Registration runs before the base hook, so a new customer is listed whatever the
            // base returns.
            ProcessAddCustomers(savedObject);

            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        protected override bool OnBeforeSaveOrUpdateCommit(Customer savedObject)
        {
            // SaveOrUpdate and ProcessAddedCustomers share one transaction. Commit is reached only
            // if neither throws, and the using block disposes the transaction either way.
            using (DALTransaction dalTransaction = new DALTransaction())
            {
                SaveOrUpdate(savedObject);
                DALEngine.CurrentContext.ProcessAddedCustomers();
                dalTransaction.Commit();
            }
            return true;
        }
        private void ProcessAddCustomers(Customer customer)
        {
            if (customer == null) return;

            // Only customers in insert state are listed, so updates to existing customers add
            // nothing.
            if (!customer.IsInsertState()) return;

            // The list is created on first use and then shared through CurrentContext.
            if (DALEngine.CurrentContext.CustomersAdded == null)
                DALEngine.CurrentContext.CustomersAdded = new List<Customer>();

            // Contains uses the default equality, so saving the same new customer twice lists it
            // once.
            if (!DALEngine.CurrentContext.CustomersAdded.Contains(customer))
                DALEngine.CurrentContext.CustomersAdded.Add(customer);
        }


        internal override Customer GetInstance(System.Data.DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

		protected override Customer GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null) return base.GetObject(null, state);

			Customer retVal = new Customer();

        retVal.BeginBinding(state);

        // All column mapping is delegated to the shared base routine, inside the binding bracket.
        this.GetBaseCustomer<Customer>(row, retVal);

		retVal.EndBinding();

			return retVal;
		}

        internal Customer GetCustomer(System.Data.DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
