/*
 * Copies column values from a DataRow onto a GL account statistic object, using the column-name
 * constants on BaseGLAccountStatistic and DbConverter for each type conversion. GetInstance and
 * GetObject are overridable hooks that build no object here.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL.Accounting
{   /// <summary>
    /// Base DAO for GL account statistic object classes.
    /// </summary>
    /// <typeparam name="T">Instance of a GL account statistic object class.</typeparam>
    public class BaseGLAccountStatisticDAO<T> : BaseDAO<T>
    {
            /// <summary>
            /// The method declares its own T, constrained to BaseGLAccountStatistic, which hides
            /// the class's T, so it can fill any such instance in place; a null row leaves the
            /// object unchanged.
            /// </summary>
            internal void GetBaseGLAccountStatistic<T>(DataRow row, T gLAccountStatistic) where T : OM.Accounting.BaseGLAccountStatistic
        {
         if (row == null) return;

         gLAccountStatistic.Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccountStatistic.Names.Id]);
         gLAccountStatistic.Folder_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccountStatistic.Names.Folder_Id]);
         // Version is read as Int16 from the version column.
         gLAccountStatistic.Version = DbConverter.ToInt16(row[OM.Accounting.BaseGLAccountStatistic.Names.Version]);
         gLAccountStatistic.GLAccount_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccountStatistic.Names.GLAccount_Id]);
         gLAccountStatistic.GLTransHeader_Id =  DbConverter.ToGuid(row[OM.Accounting.BaseGLAccountStatistic.Names.GLTransHeader_Id]);
         // The journal type column is turned into a string first and then parsed into the
         // JournalType enum.
         gLAccountStatistic.JournalType =  DbConverter.ToEnum<OM.JournalType>(Convert.ToString(row[OM.Accounting.BaseGLAccountStatistic.Names.JournalType]));
         gLAccountStatistic.NumberOfAllocations =  DbConverter.ToInt32(row[OM.Accounting.BaseGLAccountStatistic.Names.NumberOfAllocations]);
        }

        /// <summary>
        /// Returns default(T), which is null when T is a reference type; subclasses can override
        /// it.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }
        protected override T GetObject(DataRow row, ResultState state)
        {
            return base.GetObject(null, state);
        }
    }
}
