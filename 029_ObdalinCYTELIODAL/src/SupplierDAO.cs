/*
 * Saves and loads suppliers. A new supplier is recorded once in the current DAL context's
 * SuppliersAdded list before a save. The commit hook saves it and has the context process the
 * added suppliers inside one DALTransaction. For reading, GetInstance and GetSupplier both
 * delegate to GetObject, which fills the object through the shared GetBaseSupplier mapping.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;


namespace Obdalin.CYTELIO.DAL
{
    public class SupplierDAO : BaseSupplierDAO<Supplier>
    {
        protected override bool OnBeforeSaveOrUpdate(Supplier savedObject)
        {
            // Listing happens before the base hook, regardless of the base result.
            ProcessAddSuppliers(savedObject);

            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        protected override bool OnBeforeSaveOrUpdateCommit(Supplier savedObject)
        {
            // SaveOrUpdate and ProcessAddedSuppliers share one transaction. Commit runs only if
            // neither throws, and the using block disposes the transaction in every case.
            using (DALTransaction dalTransaction = new DALTransaction())
            {
                SaveOrUpdate(savedObject);
                DALEngine.CurrentContext.ProcessAddedSuppliers();
                dalTransaction.Commit();
            }
            return true;
        }
        private void ProcessAddSuppliers(Supplier supplier)
        {
            if (supplier == null) return;

            // Suppliers that are not in insert state are not listed.
            if (!supplier.IsInsertState()) return;

            // The list is created on first use and kept on CurrentContext, where
            // ProcessAddedSuppliers reads it.
            if (DALEngine.CurrentContext.SuppliersAdded == null)
                DALEngine.CurrentContext.SuppliersAdded = new List<Supplier>();

            // Contains prevents duplicates when the same new supplier is saved twice.
            if (!DALEngine.CurrentContext.SuppliersAdded.Contains(supplier))
                DALEngine.CurrentContext.SuppliersAdded.Add(supplier);
        }


        internal override Supplier GetInstance(System.Data.DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }

        protected override Supplier GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);

            Supplier retVal = new Supplier();

        retVal.BeginBinding(state);

        this.GetBaseSupplier<Supplier>(row, retVal);

		retVal.EndBinding();

			return retVal;
		}
        internal Supplier GetSupplier(System.Data.DataRow row, ResultState state)
        {
            return this.GetObject(row, state);
        }
    }
}
