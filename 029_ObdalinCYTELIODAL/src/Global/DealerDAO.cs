namespace Obdalin.CYTELIO.DAL.Global {
    using Obdalin.CYTELIO;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Obdalin.CYTELIO.OM.Global;
    using System.Configuration;
    using Obdalin.CYTELIO.OM;
    
    
    /// <summary>
    /// The DataAccessObject for the Dealer class.
    /// </summary>
    public class DealerDAO : BaseGlobalDAO<Dealer> {
        
        /// <summary>
        /// Builds a new object from a DataRow object.
        /// </summary>
        /// <param name="row">The row of data.</param>
        /// <param name="state">The state of the new business object.</param>
        /// <example>
        /// This method is generally used internally by a find method.
        /// <code>...
        /// 	business.Dealers = base.Find(sqlSelect, state);
        ///  ...</code>
        /// </example>
        protected override Dealer GetObject(DataRow row, ResultState state) {
            // A null row goes to the base class, which decides what a missing row yields.
            if ((row == null)) {
                return base.GetObject(null, state);
            }
            Dealer newObj = new Dealer();
            // Setting the value of fields
            newObj.BeginBinding(state);
            newObj.Id = DbConverter.ToGuid(row[Dealer.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[Dealer.Names.Version]);
            // Modified and Created use the nullable converter; ModifiedBy and CreatedBy are plain
            // Guids.
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Dealer.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Dealer.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Dealer.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Dealer.Names.CreatedBy]);
            newObj.LanguageReporting_Id = DbConverter.ToGuid(row[Dealer.Names.LanguageReporting_Id]);
            newObj.CodeObdalin = DbConverter.ToString(row[Dealer.Names.CodeObdalin]);
            // GuidObdalin is a second Guid kept apart from Id, so code must not mix the two up
            // when matching dealers.
            newObj.GuidObdalin = DbConverter.ToGuid(row[Dealer.Names.GuidObdalin]);
            newObj.Name = DbConverter.ToString(row[Dealer.Names.Name]);
            newObj.Contact = DbConverter.ToString(row[Dealer.Names.Contact]);
            newObj.Address1 = DbConverter.ToString(row[Dealer.Names.Address1]);
            newObj.Address2 = DbConverter.ToString(row[Dealer.Names.Address2]);
            newObj.Town = DbConverter.ToString(row[Dealer.Names.Town]);
            newObj.Zip = DbConverter.ToString(row[Dealer.Names.Zip]);
            newObj.State = DbConverter.ToString(row[Dealer.Names.State]);
            // Country and VatCountry are free text, not Guids pointing at country rows, so they
            // are not checked against the Country table here.
            newObj.Country = DbConverter.ToString(row[Dealer.Names.Country]);
            newObj.VatCountry = DbConverter.ToString(row[Dealer.Names.VatCountry]);
            newObj.VatNumber = DbConverter.ToString(row[Dealer.Names.VatNumber]);
            newObj.EmailAddress = DbConverter.ToString(row[Dealer.Names.EmailAddress]);
            newObj.Comment = DbConverter.ToString(row[Dealer.Names.Comment]);
            // CultureInfoUI and CultureInfo are separate strings and are not parsed into culture
            // objects here.
            newObj.CultureInfoUI = DbConverter.ToString(row[Dealer.Names.CultureInfoUI]);
            newObj.CultureInfo = DbConverter.ToString(row[Dealer.Names.CultureInfo]);
            // IsLocked and IsHidden are independent flags read as booleans.
            newObj.IsLocked = DbConverter.ToBool(row[Dealer.Names.IsLocked]);
            newObj.IsHidden = DbConverter.ToBool(row[Dealer.Names.IsHidden]);
            // MemoType is read as text and parsed by name into MemoType, so stored values must
            // match the enum member names; renaming a member breaks existing rows.
            newObj.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[Dealer.Names.MemoType]));
            newObj.Memo = DbConverter.ToString(row[Dealer.Names.Memo]);
            newObj.JournalCode = DbConverter.ToString(row[Dealer.Names.JournalCode]);
            newObj.EmailSupport = DbConverter.ToString(row[Dealer.Names.EmailSupport]);
            newObj.EmailBilling = DbConverter.ToString(row[Dealer.Names.EmailBilling]);
            newObj.PhoneNo = DbConverter.ToString(row[Dealer.Names.PhoneNo]);
            newObj.MobileNo = DbConverter.ToString(row[Dealer.Names.MobileNo]);
            // EndBinding must follow the last field; any new column must be read before it.
            newObj.EndBinding();
            return newObj;
        }
    }
}
