/*
 * Prepares a GLTransHeader before the base DAO saves it, and rebuilds one from a result row when
 * reading. Both save hooks run the same sequence. First ProcessHeader fills an empty period id or
 * journal id from the related object and fills Header and LineOrder on each GLTrans line. Then the
 * check throws if either id is still empty, and only after that does the base hook run. GetObject
 * maps columns by GLTransHeader.Names through DbConverter, and reads foreign keys as ids only.
 */
using System;
using System.Data;
using System.Data.Common;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLTransHeaderDAO : BaseDAO<GLTransHeader>
    {
        protected override bool OnBeforeSaveOrUpdate(GLTransHeader savedObject)
        {
            ProcessHeader(savedObject);
            // The order matters: a check run before ProcessHeader would reject a header that has
            // only the BookPeriod or Journal object set. If the check throws, the base hook is
            // never reached.
            CheckGLTransHeaderBeforeSaveOrUpdate(savedObject); // Does not allow for a transaction to be saved without journal-id and period-id
            return base.OnBeforeSaveOrUpdate(savedObject);
        }

        protected override bool OnBeforeSaveOrUpdateCommit(GLTransHeader savedObject)
        {
            // This is the same sequence as OnBeforeSaveOrUpdate. ProcessHeader only fills fields
            // that are still empty or unset, so running it again leaves values from an earlier
            // pass unchanged.
            ProcessHeader(savedObject);
            CheckGLTransHeaderBeforeSaveOrUpdate(savedObject); // Does not allow for a transaction to be saved without journal-id and period-id
            return base.OnBeforeSaveOrUpdateCommit(savedObject);
        }

        private void ProcessHeader(GLTransHeader savedObject)
        {
            // A null header is ignored here and then rejected by the check that follows it in both
            // hooks.
            if (savedObject == null)
            {
                return;
            }

            //
            // Allow for either the Id od a Period & Journal to be set (but prefer Id to be set)
            //
            if (savedObject.BookPeriod != null)
            {
                // An id that is already set wins: if BookPeriod_Id holds one Guid and
                // BookPeriod.Id another, BookPeriod_Id is kept and the related object's id is
                // ignored.
                if (savedObject.BookPeriod_Id == Guid.Empty)
                {
                    savedObject.BookPeriod_Id = savedObject.BookPeriod.Id;
                }
            }

            //
            // Allow for either the Id od a Period & Journal to be set (but prefer Id to be set)
            //
            if (savedObject.Journal != null)
            {
                // This follows the same rule as the period: a non-empty Journal_Id is never
                // overwritten from Journal.Id.
                if (savedObject.Journal_Id == Guid.Empty)
                {
                    savedObject.Journal_Id = savedObject.Journal.Id;
                }
            }
            
            //
            // Mine sweep the GLTrans transaction, assign Header and LineOrder attributes to each GLTran child
            //
            this.ProcessGLTransCollection(savedObject);
        }

        private void ProcessGLTransCollection(GLTransHeader savedObject)
        {
            if (savedObject == null)
            {
                return;
            }

            // A null or empty line collection is allowed, and then nothing is assigned.
            if (savedObject.GLTransactions == null || savedObject.GLTransactions.Count == 0)
            {
                return;
            }

            for (int i = 0; i < savedObject.GLTransactions.Count; i++)
            {
                GLTrans glt = savedObject.GLTransactions[i];

                // Null entries are skipped but still take up an index, which shifts the LineOrder
                // given to later lines.
                if (glt == null)
                {
                    continue;
                }

                // A line already attached to some header keeps that header; only lines with no
                // Header are pointed at this one.
                if (glt.Header == null)
                {
                    glt.Header = savedObject;
                }

                // LineOrder becomes the zero-based list index only when it is unset. For example,
                // lines [a unset, null, b with 5, c unset] give a 0, keep b at 5 and give c 3.
                if (!glt.LineOrder.HasValue)
                {
                    glt.LineOrder = i;
                }
            }
        }
      
        private void CheckGLTransHeaderBeforeSaveOrUpdate(GLTransHeader savedObject)
        {
            if (savedObject == null)
            {
                throw new ArgumentNullException("Cannot save or update null " + nameof(GLTransHeader));
            }

            // The checks run in order, so a header missing both ids reports the journal first.
            if (savedObject.Journal_Id == Guid.Empty)
            {
                throw new ArgumentNullException("Cannot save or update " + nameof(GLTransHeader) + " without Journal");
            }
            
            if (savedObject.BookPeriod_Id == Guid.Empty)
            {
                throw new ArgumentNullException("Cannot save or update " + nameof(GLTransHeader) + " without Period");
            }
        }
        
        /// <summary>
        /// BookPeriod, Journal and GLTransactions are not assigned here, and the period and journal
        /// come back as ids only. A null row goes to the base implementation with the same state.
        /// </summary>
        protected override GLTransHeader GetObject(DataRow row, ResultState state)
        {
            if (row == null)
            {
                return base.GetObject(null, state);
            }

            GLTransHeader t = new GLTransHeader();

            t.BeginBinding(state);


            //
            // Based on GLTransHeader.Names
            //
            t.Id                                                   = DbConverter.ToGuid(row[GLTransHeader.Names.Id]);
            // DataRow's string indexer throws when a named column is missing, so the query must
            // return every name used below.
            t.Version                                              = DbConverter.ToInt32(row[GLTransHeader.Names.Version]);
            t.Modified                                             = DbConverter.ToDateTimeNullable(row[GLTransHeader.Names.Modified]);
            t.ModifiedBy                                           = DbConverter.ToGuid(row[GLTransHeader.Names.ModifiedBy]);
            t.Created                                              = DbConverter.ToDateTimeNullable(row[GLTransHeader.Names.Created]);
            t.CreatedBy                                            = DbConverter.ToGuid(row[GLTransHeader.Names.CreatedBy]);
            t.Folder_Id                                            = DbConverter.ToGuid(row[GLTransHeader.Names.Folder_Id]);
            t.BookPeriod_Id                                        = DbConverter.ToGuid(row[GLTransHeader.Names.BookPeriod_Id]);
            t.Journal_Id                                           = DbConverter.ToGuid(row[GLTransHeader.Names.Journal_Id]);
            // DocNumber is read as Int64. BookDate below is the only date here converted with the
            // non-nullable ToDateTime.
            t.DocNumber                                            = DbConverter.ToInt64(row[GLTransHeader.Names.DocNumber]);

            t.BookDate                                             = DbConverter.ToDateTime(row[GLTransHeader.Names.BookDate]);
            t.DueDate                                              = DbConverter.ToDateTimeNullable(row[GLTransHeader.Names.DueDate]);
            
            t.ReminderLevel                                        = DbConverter.ToInt16Nullable(row[GLTransHeader.Names.ReminderLevel]);
            t.ReminderDate                                         = DbConverter.ToDateTimeNullable(row[GLTransHeader.Names.ReminderDate]);
            // Payment Status
            t.PaymentStatus                                        = DbConverter.ToInt16Nullable(row[GLTransHeader.Names.PaymentStatus]);

            // Is Temporary
            t.IsLocked                                             = DbConverter.ToBool(row[GLTransHeader.Names.IsLocked]);
            t.IsImported                                           = DbConverter.ToBool(row[GLTransHeader.Names.IsImported]);
            t.IsTemp                                               = DbConverter.ToBool(row[GLTransHeader.Names.IsTemp]);
            t.IsChecked                                            = DbConverter.ToBool(row[GLTransHeader.Names.IsChecked]);
            t.IsDoc                                                = DbConverter.ToBool(row[GLTransHeader.Names.IsDoc]);
            
            // Payment Info
            t.CommentPayment                                       = DbConverter.ToString(row[GLTransHeader.Names.CommentPayment]);

            // Reference
            t.Reference                                            = DbConverter.ToString(row[GLTransHeader.Names.Reference]);

            // Memo Type/ Memo
            t.MemoType                                             = DbConverter.ToEnum<MemoType>(Convert.ToString(row[GLTransHeader.Names.MemoType]));
            // MemoType above is parsed by turning the column value into a string with
            // Convert.ToString and passing it to DbConverter.ToEnum, and VatStatus is read the
            // same way.
            t.Memo                                                  = DbConverter.ToString(row[GLTransHeader.Names.Memo]);

            t.JournalCurrencyRate                                  = DbConverter.ToDecimalNullable(row[GLTransHeader.Names.JournalCurrencyRate]);

            // Conditional Discount (3) Info
            t.ConditionalDiscountRate                              = DbConverter.ToDecimalNullable(row[GLTransHeader.Names.ConditionalDiscountRate]);
            // The discount amounts, including the Amount2 and currency variants, are nullable
            // decimals.
            t.ConditionalDiscountAmount                            = DbConverter.ToDecimalNullable(row[GLTransHeader.Names.ConditionalDiscountAmount]);
            t.ConditionalDiscountAmount2                           = DbConverter.ToDecimalNullable(row[GLTransHeader.Names.ConditionalDiscountAmount2]);
            t.ConditionalDiscountCurrencyAmount                    = DbConverter.ToDecimalNullable(row[GLTransHeader.Names.ConditionalDiscountCurrencyAmount]);
            t.ConditionalDiscountDueDate                           = DbConverter.ToDateTimeNullable(row[GLTransHeader.Names.ConditionalDiscountDueDate]);

            // Payment Conditions
            t.PayCode_Id                                           = DbConverter.ToGuid(row[GLTransHeader.Names.PayCode_Id]);

            t.VatStatus                                            = DbConverter.ToEnum<VatStatus>(Convert.ToString(row[GLTransHeader.Names.VatStatus]));
            t.IsVatCompletelyDeclared                              = DbConverter.ToBool(row[GLTransHeader.Names.IsVatCompletelyDeclared]);


            // EndBinding closes the bracket opened by BeginBinding, so every column assignment
            // belongs before it.
            t.EndBinding();

            return t;
        }
    }
}
