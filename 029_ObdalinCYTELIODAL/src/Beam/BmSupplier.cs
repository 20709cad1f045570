/*
 * Reads every supplier as a flat CopySupplier record, with the codes of its two general-ledger
 * accounts resolved through joins. No filter is applied, so hidden, locked and template suppliers
 * are returned along with the rest.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.DAL.Models;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmSupplier
    {
        internal static IList<CopySupplier> GetAllSupplier()
        {
            // Both GLAccount joins are left outer, so a supplier with no first or second account
            // is still returned, with a null GLCode or GLCode2. Each projected property is aliased
            // to its own name, so the transformer fills the CopySupplier property of that name.
            // The two joined account codes are aliased as GLCode and GLCode2, and these are the
            // property names they map to.
            return new SupplierDAO().CreateCriteria()
            .CreateAlias(JoinType.LeftOuterJoin, "GL", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, OM.BaseSupplier.Names.GLAccount_Id)
            .CreateAlias(JoinType.LeftOuterJoin, "GL2", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, OM.BaseSupplier.Names.GLAccount2_Id)
            .SetProjection(Projections.Property(OM.BaseSupplier.Names.Id, OM.BaseSupplier.Names.Id),
                      Projections.Property(OM.BaseSupplier.Names.Code, OM.BaseSupplier.Names.Code),
                      Projections.Property(OM.BaseSupplier.Names.VatApplicable, OM.BaseSupplier.Names.VatApplicable),
                      Projections.Property(OM.BaseSupplier.Names.DiscountRate, OM.BaseSupplier.Names.DiscountRate),
                      Projections.Property(OM.BaseSupplier.Names.Third_Id, OM.BaseSupplier.Names.Third_Id),
                      Projections.Property(OM.BaseSupplier.Names.SupplierCategory_Id, OM.BaseSupplier.Names.SupplierCategory_Id),
                      Projections.Property(OM.BaseSupplier.Names.PayCode_Id, OM.BaseSupplier.Names.PayCode_Id),
                      Projections.Property(OM.BaseSupplier.Names.IsPaymentBlocked, OM.BaseSupplier.Names.IsPaymentBlocked),
                      Projections.Property(OM.BaseSupplier.Names.IsInvoiceApproval, OM.BaseSupplier.Names.IsInvoiceApproval),
                      Projections.Property(OM.BaseSupplier.Names.IsLocked, OM.BaseSupplier.Names.IsLocked),
                      Projections.Property(OM.BaseSupplier.Names.IsHidden, OM.BaseSupplier.Names.IsHidden),
                      Projections.Property(OM.BaseSupplier.Names.IsTemplate, OM.BaseSupplier.Names.IsTemplate),
                      Projections.Property(OM.BaseSupplier.Names.Memo, OM.BaseSupplier.Names.Memo),
                      Projections.Property(OM.BaseSupplier.Names.MemoType, OM.BaseSupplier.Names.MemoType),
                      Projections.Property(OM.BaseSupplier.Names.ConditionalDiscountRate, OM.BaseSupplier.Names.ConditionalDiscountRate),
                      Projections.Property(OM.BaseSupplier.Names.ConditionalDiscountDays, OM.BaseSupplier.Names.ConditionalDiscountDays),
                      Projections.Property(OM.BaseSupplier.Names.CommodityCode, OM.BaseSupplier.Names.CommodityCode),
                      Projections.Property("GL." + OM.Accounting.BaseGLAccount.Names.Code, "GLCode"),
                      Projections.Property("GL2." + OM.Accounting.BaseGLAccount.Names.Code, "GLCode2"))
            .SetResultTransformer<CopySupplier>()
            .List<CopySupplier>();
        }
    }
}
