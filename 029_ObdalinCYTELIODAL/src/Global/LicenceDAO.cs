/*
 * Reads and writes Licence rows in the global database. Ordinary users do not see soft-deleted
 * licences, and a delete only sets a Deleted flag. Before the first insert handled by an instance,
 * it opens its own global transaction. In it, the highest numeric licence code of the matching
 * edition group is copied into a global parameter. It then registers a committed callback that
 * clears the instance flag, so the first insert after that commit repeats the step. GetObject maps
 * each DataRow column to a Licence property between BeginBinding and EndBinding.
 */
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
using System.Data;
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL.Global
{
    public class LicenceDAO : BaseGlobalDAO<Licence>
    {
        /// <summary>
        /// Set to true as soon as the for one DAL, the codes have been updated (only for the first insert)
        /// </summary>
        bool isUpdatedMaxCode = false;

        /// <summary>
        /// Builds an AutoIncrementDal from the Licence type and the Code and Edition names, and
        /// assigns it through the IWriterDAO interface.
        /// </summary>
        public LicenceDAO()
        {
            ((IWriterDAO)this).AutoIncrementDal = new AutoIncrementDal(typeof(Licence), Licence.Names.Code , Licence.Names.Edition);
        }
        
        protected override IList<Condition> GetDefaultFilter()
        {
            var context = DALEngine.CurrentContext;
            // Returning null means no default filter is applied. That happens when there is no
            // current context, no global user, or the session is the default one, so those callers
            // also see deleted licences.
            if (context == null || context.GlobalUser == null || context.IsDefaultSession)
                return null;

            var user = context.GlobalUser;

            // A global admin sees every licence. A support user does too, but only when the
            // context has loaded a user licence that exists and is a dealer licence. A support
            // user without such a licence falls through to the Deleted filter below.
            if (user.IsGlobalAdmin || ( user.IsSupport  && context.LoadedUserLicence && context.UserLicence != null && context.UserLicence.IsDealer ))
            {
                return null; //all records are available for Administrator and support for dealers
            }
            // Everyone else only gets licences whose Deleted flag is false, which hides rows
            // removed through Delete or DeleteCommit.
            return new List<Condition> { Condition.Eq(Licence.Names.Deleted, false) };
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set and is saved through the base
        /// SaveOrUpdate, so the default filter hides it from non-admin users.
        /// </summary>
        public override void Delete(Licence deletedObject)
        {
            deletedObject.Deleted = true;
            base.SaveOrUpdate(deletedObject);
        }
        /// <summary>
        /// Same soft delete, but committed. Any exception from the save is swallowed and reported
        /// as false, so callers must check the result to learn of a failure.
        /// </summary>
        public override bool DeleteCommit(Licence deletedObject)
        {
            try
            {
                deletedObject.Deleted = true;
                base.SaveOrUpdateCommit(deletedObject);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Calls the base DeleteCommit and skips this class's override, so this path does not just
        /// set Deleted. Nothing here catches what the base call throws.
        /// </summary>
        public bool Terminate(Licence deletedObject)
        {
            return base.DeleteCommit(deletedObject);
        }
        protected override bool OnBeforeSaveOrUpdate(Licence savedObject)
        {
            // Runs only for inserts, and only while isUpdatedMaxCode is false. Updates, and later
            // inserts before AfterCommit clears the flag, go straight to the base hook.
            if (savedObject.IsInsertState() && !isUpdatedMaxCode)
            {
                // The parameter refresh runs in its own DALGlobalTransaction, which is committed
                // inside this using block before the licence itself is saved.
                using (var scope = new DALGlobalTransaction())
                {
                    //Select Max numeric licence code for this edition
                    var subQueryMax = DetachedCriteria.For<Licence>();

                    //Codes attributed for this edition are not a guid licence but a simple numeric code starting at 1(this value is stored in globalparam with key Licence)
                    //for dealers and obdalin edition, the code are unique for the two edition 
                    if (savedObject.Edition == LicenceEdition.ObdalinLicence)
                    {
                        // ObdalinLicence codes form one sequence, and every other edition shares
                        // a second one. Only numeric codes count toward the maximum.
                        subQueryMax.Add(Condition.Eq(Licence.Names.Edition, LicenceEdition.ObdalinLicence));
                        subQueryMax.Add(Condition.IsNumeric(Licence.Names.Code));
                    }
                    else
                    {
                        subQueryMax.Add(Condition.NotEq(Licence.Names.Edition, LicenceEdition.ObdalinLicence));
                        subQueryMax.Add(Condition.IsNumeric(Licence.Names.Code));
                    }

                    subQueryMax.SetProjection(Projections.Max(Licence.Names.Code));
                    // The UPDLOCK lock mode keeps the rows read by the max query locked for update
                    // until the scope commits. A concurrent session therefore cannot read the same
                    // maximum in between.
                    subQueryMax.SetLockMode(LockMode.UPDLOCK); 

                    var subQuery = Projections.SubQuery(subQueryMax);

                    var globalParamDao = new GlobalParamDAO();
                    var uploaderCriteria = globalParamDao.CreateCriteria();
                    // Targets the GlobalParam row whose Key is the increment key for the Licence
                    // type.
                    uploaderCriteria.Add(Condition.Eq(GlobalParam.Names.Key, CriteriaUtility.GetIncrementKey(typeof(Licence))));
                    // ValueInt64 is set from the subquery through a conditional. When no row in
                    // the edition group has a numeric code, the maximum is NULL and 0 is written
                    // instead. For example, the first ObdalinLicence ever inserted finds no
                    // numeric ObdalinLicence codes and stores 0.
                    uploaderCriteria.SetUpdateProjections(new Dictionary<string, Projections>() { { GlobalParam.Names.ValueInt64, Projections.Conditional(Condition.IsNull(subQuery), Projections.Constant(0, DataType.Int32), subQuery) } });
                    globalParamDao.Update();
                    scope.Commit();
                    // The flag is set only after Update and Commit have both returned. If either
                    // throws, the flag stays false and the next insert tries again.
                    isUpdatedMaxCode = true;
                    
                }
                // Clearing the flag depends on the global commit callback, and that callback is
                // only registered when a current context exists.
                if (DALEngine.CurrentContext != null)
                    DALEngine.CurrentContext.AddGlobalCommittedCallback(AfterCommit);
            }
            // The base hook runs last, whether or not the parameter was refreshed.
            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        /// <summary>
        /// Called after the surrounding global work commits. Resetting the flag makes the next
        /// insert on this instance recompute the maximum code.
        /// </summary>
        void AfterCommit()
        {
            isUpdatedMaxCode = false;
        }
       
        protected override Licence GetObject(DataRow row, ResultState state)
        {
            // A null row is handed to the base implementation unchanged.
            if (row == null)
                return base.GetObject(row, state);

            Licence item = new Licence();
            #region from database
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[Licence.Names.Id]);
            item.Version = DbConverter.ToInt32(row[Licence.Names.Version]);
            item.Modified = DbConverter.ToDateTimeNullable(row[Licence.Names.Modified]);
            item.ModifiedBy = DbConverter.ToGuid(row[Licence.Names.ModifiedBy]);
            item.Created = DbConverter.ToDateTimeNullable(row[Licence.Names.Created]);
            item.CreatedBy = DbConverter.ToGuid(row[Licence.Names.CreatedBy]);
            item.Dealer_Id = DbConverter.ToGuid(row[Licence.Names.Dealer_Id]);
            item.DebitNoteVat_Id = DbConverter.ToGuid(row[Licence.Names.DebitNoteVat_Id]);
            item.Code = DbConverter.ToString(row[Licence.Names.Code]);
            item.Name = DbConverter.ToString(row[Licence.Names.Name]);
            item.CustomerCodeForDealer = DbConverter.ToString(row[Licence.Names.CustomerCodeForDealer]);
            item.CustomerCodeForObdalin = DbConverter.ToString(row[Licence.Names.CustomerCodeForObdalin]);
            item.AdministratorCode = DbConverter.ToString(row[Licence.Names.AdministratorCode]);
            // Enum columns go through Convert.ToString before DbConverter.ToEnum, unlike the other
            // columns, which are passed to DbConverter as raw values.
            item.Product = DbConverter.ToEnum<LicenceProduct>(Convert.ToString(row[Licence.Names.Product]));
            item.Edition = DbConverter.ToEnum<LicenceEdition>(Convert.ToString(row[Licence.Names.Edition]));
            item.Release = DbConverter.ToString(row[Licence.Names.Release]);
            item.ValidFrom = DbConverter.ToDateTimeNullable(row[Licence.Names.ValidFrom]);
            item.ValidTo = DbConverter.ToDateTimeNullable(row[Licence.Names.ValidTo]);
            item.FreeFrom = DbConverter.ToDateTimeNullable(row[Licence.Names.FreeFrom]);
            item.FreeTo = DbConverter.ToDateTimeNullable(row[Licence.Names.FreeTo]);
            item.ReasonFree = DbConverter.ToEnum<LicenceReasonFree>(Convert.ToString(row[Licence.Names.ReasonFree]));
            item.IsDealer = DbConverter.ToBool(row[Licence.Names.IsDealer]);
            item.IsPurchased = DbConverter.ToBool(row[Licence.Names.IsPurchased]);
            item.IsUpdate = DbConverter.ToBool(row[Licence.Names.IsUpdate]);
            item.IsRenting = DbConverter.ToBool(row[Licence.Names.IsRenting]);
            item.IsHosting = DbConverter.ToBool(row[Licence.Names.IsHosting]);
            item.HostingItemCode = DbConverter.ToString(row[Licence.Names.HostingItemCode]);
            item.InvoicingMonth = DbConverter.ToInt16(row[Licence.Names.InvoicingMonth]);
            item.RentingInvoicingFrequency = DbConverter.ToEnum<RentingInvoicingFrequency>(Convert.ToString(row[Licence.Names.RentingInvoicingFrequency]));
            item.DateLastInvoice = DbConverter.ToDateTimeNullable(row[Licence.Names.DateLastInvoice]);
            item.ReasonStop = DbConverter.ToInt32Nullable(row[Licence.Names.ReasonStop]);
            item.SoftwareComingFrom = DbConverter.ToString(row[Licence.Names.SoftwareComingFrom]);
            item.SoftwareGoingTo = DbConverter.ToString(row[Licence.Names.SoftwareGoingTo]);
            item.Comment = DbConverter.ToString(row[Licence.Names.Comment]);
            item.Checksum = DbConverter.ToString(row[Licence.Names.Checksum]);
            item.DateLastPayment = DbConverter.ToDateTimeNullable(row[Licence.Names.DateLastPayment]);
            item.DueDate = DbConverter.ToDateTimeNullable(row[Licence.Names.DueDate]);
            item.Locking = DbConverter.ToEnum<LicenceLocking>(Convert.ToString(row[Licence.Names.Locking]));
            item.InvoicingBy = DbConverter.ToEnum<LicenceInvoicingBy>(Convert.ToString(row[Licence.Names.InvoicingBy]));
            item.EnterpriseNumber = DbConverter.ToString(row[Licence.Names.EnterpriseNumber]);
            item.Address1 = DbConverter.ToString(row[Licence.Names.Address1]);
            item.Address2 = DbConverter.ToString(row[Licence.Names.Address2]);
            item.AddressTown = DbConverter.ToString(row[Licence.Names.AddressTown]);
            item.AddressZip = DbConverter.ToString(row[Licence.Names.AddressZip]);
            item.AddressCountry = DbConverter.ToString(row[Licence.Names.AddressCountry]);
            item.Pool = DbConverter.ToString(row[Licence.Names.Pool]);
            item.DiscountRate = DbConverter.ToDecimalNullable(row[Licence.Names.DiscountRate]);
            item.AmountToPayBack = DbConverter.ToDecimalNullable(row[Licence.Names.AmountToPayBack]);
            item.AmountPaidBack = DbConverter.ToDecimalNullable(row[Licence.Names.AmountPaidBack]);
            item.DiscountRatePayBack = DbConverter.ToDecimalNullable(row[Licence.Names.DiscountRatePayBack]);
            item.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Licence.Names.MemoType]));
            item.Memo = DbConverter.ToString(row[Licence.Names.Memo]);
            item.MaxCountOfToken = DbConverter.ToInt32Nullable(row[Licence.Names.MaxCountOfToken]);
            item.SynchronisationRequired = DbConverter.ToBool(row[Licence.Names.SynchronisationRequired]);
            item.SynchronisationDelayMin = DbConverter.ToInt32Nullable(row[Licence.Names.SynchronisationDelayMin]);
            item.SynchronisationDelayWarning = DbConverter.ToInt32Nullable(row[Licence.Names.SynchronisationDelayWarning]);
            item.SynchronisationDelayMax = DbConverter.ToInt32Nullable(row[Licence.Names.SynchronisationDelayMax]);
            item.SynchronisationLastDone = DbConverter.ToDateTimeNullable(row[Licence.Names.SynchronisationLastDone]);
            item.SynchronisationChecksum = DbConverter.ToString(row[Licence.Names.SynchronisationChecksum]);
            item.ToCheck = DbConverter.ToBool(row[Licence.Names.ToCheck]);
            // Deleted is loaded like any other column, so a licence fetched by an admin or a
            // dealer-side support user can carry Deleted set to true.
            item.Deleted = DbConverter.ToBool(row[Licence.Names.Deleted]);
            item.LocalSupportPassword = DbConverter.ToString(row[Licence.Names.LocalSupportPassword]);
            item.DealerHostingDiscountRate = DbConverter.ToDecimalNullable(row[Licence.Names.DealerHostingDiscountRate]);
            item.IsObdalinLicence = DbConverter.ToBool(row[Licence.Names.IsObdalinLicence]);
            item.IsPrivateHosting = DbConverter.ToBool(row[Licence.Names.IsPrivateHosting]);
            item.IsNPO = DbConverter.ToBool(row[Licence.Names.IsNPO]);
            item.CurrencyRate = DbConverter.ToDecimalNullable(row[Licence.Names.CurrencyRate]);
            item.EndBinding();
            #endregion
            return item;
        }
    }
}
