/*
 * Customer maintenance. GetAllCustomer reads every customer as flat CopyCustomer rows together
 * with the codes of its two GL accounts. FixDuplicateCustomer finds codes held by several
 * customers through a direct SQL query. It then renames every holder but the first by appending a
 * numeric suffix, checking each candidate with Exist before saving. The renaming runs on the
 * shared connection for the given database inside one transaction, committed only after every
 * duplicate code is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.DAL.Global;
using System.Data.SqlClient;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmCustomer
    {
        internal static IList<CopyCustomer> GetAllCustomer()
        {
            // Both joins are inner joins, so a customer without a matching GLAccount_Id or
            // GLAccount2_Id account is not returned; each alias equals its property name so the
            // transformer can fill CopyCustomer, and the two GL codes arrive as GLCode and
            // GLCode2.
            return new CustomerDAO().CreateCriteria()
                .CreateAlias(JoinType.InnerJoin, "GL", typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Id, BaseCustomer.Names.GLAccount_Id)
                .CreateAlias(JoinType.InnerJoin, "GL2", typeof(Obdalin.CYTELIO.OM.Accounting.GLAccount), Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Id, BaseCustomer.Names.GLAccount2_Id)
                .SetProjection(Projections.Property(BaseCustomer.Names.Id, BaseCustomer.Names.Id),
                Projections.Property(BaseCustomer.Names.Code, BaseCustomer.Names.Code),
                Projections.Property(BaseCustomer.Names.VatApplicable, BaseCustomer.Names.VatApplicable),
                Projections.Property(BaseCustomer.Names.LastReminderLevel, BaseCustomer.Names.LastReminderLevel),
                Projections.Property(BaseCustomer.Names.LastReminderDate, BaseCustomer.Names.LastReminderDate),
                Projections.Property(BaseCustomer.Names.DiscountRate, BaseCustomer.Names.DiscountRate),
                Projections.Property(BaseCustomer.Names.GlobalDiscountRate, BaseCustomer.Names.GlobalDiscountRate),
                Projections.Property(BaseCustomer.Names.IsPartialDelivery, BaseCustomer.Names.IsPartialDelivery),
                Projections.Property(BaseCustomer.Names.IsPartialDeliveryClosed, BaseCustomer.Names.IsPartialDeliveryClosed),
                Projections.Property(BaseCustomer.Names.IsGroupOrderAllowed, BaseCustomer.Names.IsGroupOrderAllowed),
                Projections.Property(BaseCustomer.Names.IsGroupOrderDifferentAgent, BaseCustomer.Names.IsGroupOrderDifferentAgent),
                Projections.Property(BaseCustomer.Names.IsGroupDeliveryDifferentReference, BaseCustomer.Names.IsGroupDeliveryDifferentReference),
                Projections.Property(BaseCustomer.Names.IsGroupDeliveryAllowed, BaseCustomer.Names.IsGroupDeliveryAllowed),
                Projections.Property(BaseCustomer.Names.Third_Id, BaseCustomer.Names.Third_Id),
                Projections.Property(BaseCustomer.Names.CustomerCategory_Id, BaseCustomer.Names.CustomerCategory_Id),
                Projections.Property(BaseCustomer.Names.PayCode_Id, BaseCustomer.Names.PayCode_Id),
                Projections.Property(BaseCustomer.Names.IsGroupDeliveryDifferentAgent, BaseCustomer.Names.IsGroupDeliveryDifferentAgent),
                Projections.Property(BaseCustomer.Names.IsGroupDeliveryDifferentAddress, BaseCustomer.Names.IsGroupDeliveryDifferentAddress),
                Projections.Property(BaseCustomer.Names.IsGroupOrderDifferentReference, BaseCustomer.Names.IsGroupOrderDifferentReference),
                Projections.Property(BaseCustomer.Names.IsReminderBlocked, BaseCustomer.Names.IsReminderBlocked),
                Projections.Property(BaseCustomer.Names.IsLocked, BaseCustomer.Names.IsLocked),
                Projections.Property(BaseCustomer.Names.IsHidden, BaseCustomer.Names.IsHidden),
                Projections.Property(BaseCustomer.Names.Memo, BaseCustomer.Names.Memo),
                Projections.Property(BaseCustomer.Names.MemoType, BaseCustomer.Names.MemoType),
                Projections.Property(BaseCustomer.Names.ConditionalDiscountRate, BaseCustomer.Names.ConditionalDiscountRate),
                Projections.Property(BaseCustomer.Names.ConditionalDiscountDays, BaseCustomer.Names.ConditionalDiscountDays),
                 Projections.Property(BaseCustomer.Names.CommodityCode, BaseCustomer.Names.CommodityCode),
                Projections.Property(BaseCustomer.Names.ElectronicInvoiceFormat, BaseCustomer.Names.ElectronicInvoiceFormat),
                
                Projections.Property("GL." + Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, "GLCode"),
                Projections.Property("GL2." + Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, "GLCode2")
                )
                .SetResultTransformer<CopyCustomer>()
                .List<CopyCustomer>();
        }
        /// <summary>
        /// We're going to fix Customer having duplicate code 
        /// </summary>
        /// <param name="dbName">Database name</param>
        internal static void FixDuplicateCustomer(string dbName)
        {
            // Points the shared connection at dbName so that the DAO queries and saves below run
            // against that database.
            DALEngine.CurrentContext.SetSharedConnection(dbName);
            //a local connection is needed for DbConnect to be able to still use DALEngine.CurrentContext.ActiveSharedConnection
            DALEngine.CurrentContext.ActiveSharedConnection(true);
            // The try/finally deactivates the shared connection again even when a query, save or
            // commit throws.
            try
            {
                List<string> codes = GetDuplicateCustomers(dbName);
                // With no duplicate codes the method returns before any transaction is opened; the
                // finally block still runs.
                if (codes.IsNullOrEmpty())
                    return;
                CustomerDAO dao = new CustomerDAO();
                using (DALTransaction tran = new DALTransaction())
                {
                    foreach (string code in codes)
                    {
                        // Only Id and Code are projected, which is all the rename needs; the list
                        // order decides which customer keeps the original code.
                        IList<Obdalin.CYTELIO.OM.Customer> lCustomer = dao.CreateCriteria()
                            .Add(Condition.Eq(BaseCustomer.Names.Code, code))
                            .SetProjection(Projections.Property(BaseCustomer.Names.Id, BaseCustomer.Names.Id)
                            , Projections.Property(BaseCustomer.Names.Code, BaseCustomer.Names.Code))
                            .SetResultTransformer<Obdalin.CYTELIO.OM.Customer>()
                            .List<Obdalin.CYTELIO.OM.Customer>();

                        // num restarts at 1 for each duplicate code, so suffixes are numbered per
                        // code.
                        int num = 1;
                        //We skip the first customer since it keeps the original code
                        for (int i = 1; i < lCustomer.Count; i++)
                        {
                            lCustomer[i].Code = string.Format("{0}_{1}", code, num);
                            // Example: for code C01 the second customer becomes C01_1; if Exist
                            // finds C01_1 already used, num rises and C01_2 is tried, and so on
                            // until a free code turns up.
                            while (Exist(lCustomer[i].Code))
                                lCustomer[i].Code = string.Format("{0}_{1}", code, ++num);
                            dao.SaveOrUpdate(lCustomer[i]);
                        }
                    }
                    // Commit happens once, after all codes are processed; if anything throws
                    // earlier, the using block disposes the transaction without it.
                    tran.Commit();
                }
            }
            finally
            {
                DALEngine.CurrentContext.ActiveSharedConnection(false);
            }
        }

        /// <summary>
        /// Reads the duplicate codes with plain ADO.NET on its own SqlConnection, whose connection
        /// string comes from DALEngine.ConnectionOM.Clone() with DatabaseName set to dbName on the
        /// clone.
        /// </summary>
        private static List<string> GetDuplicateCustomers(string dbName)
        {
            List<string> customers = new List<string>();
            // Returns each Code found on more than one Customer row, once per code; e.g. three
            // customers sharing C01 yield C01 a single time.
            string sqlQuery = "SELECT [Code] FROM [dbo].[Customer] GROUP BY [Code] HAVING COUNT(*)>1";

            ConnectionOM connectionOM = DALEngine.ConnectionOM.Clone();
            connectionOM.DatabaseName = dbName;
            string cs = connectionOM.ConnectionString;
            using (SqlConnection connection = new SqlConnection(cs))
            {
                connection.Open();
                using (SqlCommand cmd = new SqlCommand(sqlQuery, connection))
                {
                    cmd.CommandType = CommandType.Text;
                    using (SqlDataReader sdReader = cmd.ExecuteReader())
                    {
                        // GetString(0) reads the single Code column; an empty result leaves the
                        // list empty, not null.
                        if (sdReader.HasRows)
                        {
                            while (sdReader.Read())
                                customers.Add(sdReader.GetString(0));
                        }
                    }
                }
            }
            return customers;
        }

        /// <summary>
        /// Counts customers holding exactly this code; any count above zero means the code is
        /// taken.
        /// </summary>
        private static bool Exist(string code)
        {
            return new CustomerDAO().CreateCriteria()
                .Add(Condition.Eq(BaseCustomer.Names.Code, code))
                .SetProjection(Projections.Count(BaseCustomer.Names.Id))
                .UniqueResult<int>() > 0;
        }
    }
}
