/*
 * Queries journals for lookup and copy work. GetJournals and GetJournalsMaxYear return projected
 * objects filled only with the selected columns. GetJournalsMaxYear shapes its rows into
 * CopyJournal and attaches the linked account code. GetJournal returns one journal matched from an
 * Intrastat header's journal code and book-year number. Each call builds its own JournalDAO
 * criteria, and the methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.DAL.Models;

namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmJournal
    {

        internal static IList<Journal> GetJournals(Guid bookyearId)
        {
            // Only Id, Type, SubType, Code, Folder_Id and GLAccount_Id are selected into the
            // returned journals.
            return new JournalDAO().CreateCriteria()
                .Add(Condition.Eq(Journal.Names.BookYear_Id, bookyearId))
                      .SetProjection(Projections.Property(Journal.Names.Id),
                        Projections.Property(Journal.Names.Type),
                        Projections.Property(Journal.Names.SubType),
                        Projections.Property(Journal.Names.Code),
                        Projections.Property(Journal.Names.Folder_Id),
                        Projections.Property(Journal.Names.GLAccount_Id))
                      .SetResultTransformer<Journal>()
                      .List<Journal>();
        }

        internal static Journal GetJournal(IntrastatZALRINEXHeader header)
        {
            // Only sales, general, provisions and purchase journals qualify. The enum values are
            // cast to int so they compare with the stored Type column.
            var typevalues = new object[] { (int)JournalType.Sales, (int)JournalType.General, (int)JournalType.Provisions, (int)JournalType.Purchase };
            // The book-year alias is joined on Period's Id name and filtered on Period's Number
            // name. This means header.Bookyear is compared with the book year's number, not its
            // id, and the journal code must match within that year.
            return new JournalDAO().CreateCriteria()
                        .CreateAlias("B", typeof(BookYear), Period.Names.Id, Journal.Names.BookYear_Id)
                        .Add(Condition.Eq(Journal.Names.Code, header.JournalCode))
                        .Add(Condition.Eq("B."+Period.Names.Number, header.Bookyear))
                        .Add(Condition.In(Journal.Names.Type, typevalues))
                        .UniqueResult<Journal>();
        }

        internal static IList<CopyJournal> GetJournalsMaxYear()
        {
            // The detached subquery returns the highest book-year number across all book years, so
            // only journals of the latest year are returned.
            var subquery = DetachedCriteria.For<BookYear>("BY")
                  .SetProjection(Projections.Max("BY." + BookYear.Names.Number));

            // The GLAccount join is left outer, so journals without an account still appear with a
            // null GLCode. Each property projection is aliased to its own name, which lets the
            // transformer fill the CopyJournal property of that name. The joined account code is
            // aliased as GLCode.
            return new JournalDAO().CreateCriteria()
              .CreateAlias("BookYear", typeof(BookYear), Period.Names.Id, Journal.Names.BookYear_Id)
              .CreateAlias(JoinType.LeftOuterJoin, "G", typeof(GLAccount), OM.Accounting.BaseGLAccount.Names.Id, Journal.Names.GLAccount_Id)
              .Add(Condition.Eq("BookYear." + BookYear.Names.Number, Projections.SubQuery(subquery)))
              .SetProjection(Projections.Property(Journal.Names.Id, Journal.Names.Id),
                        Projections.Property(Journal.Names.Code, Journal.Names.Code),
                        Projections.Property(Journal.Names.BookYear_Id, Journal.Names.BookYear_Id),
                        Projections.Property(Journal.Names.Currency_Id, Journal.Names.Currency_Id),
                        Projections.Property(Journal.Names.GLAccount_Id, Journal.Names.GLAccount_Id),
                        Projections.Property(Journal.Names.JournalLog_Id, Journal.Names.JournalLog_Id),
                        Projections.Property(Journal.Names.BankAccount_Id, Journal.Names.BankAccount_Id),
                        Projections.Property(Journal.Names.Name, Journal.Names.Name),
                        Projections.Property(Journal.Names.Type, Journal.Names.Type),
                        Projections.Property(Journal.Names.SubType, Journal.Names.SubType),
                        Projections.Property(Journal.Names.IsLocked, Journal.Names.IsLocked),
                        Projections.Property(Journal.Names.IsZalrinexReserved, Journal.Names.IsZalrinexReserved),
                        Projections.Property(Journal.Names.ExportFromPeriod, Journal.Names.ExportFromPeriod),
                        Projections.Property(Journal.Names.ExportToPeriod, Journal.Names.ExportToPeriod),
                        Projections.Property(Journal.Names.VatJournal, Journal.Names.VatJournal),
                        Projections.Property(Journal.Names.ExtractEncoding, Journal.Names.ExtractEncoding),
                        Projections.Property(Journal.Names.AllowedSigns, Journal.Names.AllowedSigns),
                        Projections.Property(Journal.Names.BusinessAccount, Journal.Names.BusinessAccount),
                        Projections.Property(Journal.Names.CodaNumberPosition, Journal.Names.CodaNumberPosition),
                        Projections.Property(Journal.Names.IsIntrastat, Journal.Names.IsIntrastat),
                        Projections.Property(Journal.Names.BatchBooking, Journal.Names.BatchBooking),
                        Projections.Property("G."+ OM.Accounting.BaseGLAccount.Names.Code, "GLCode"))
              .SetResultTransformer<CopyJournal>()
              .List<CopyJournal>();
        }
    }
}
