/*
 * DAO contract in which Delete and Update take no arguments and act on the criteria built by
 * CreateCriteria; the Beam classes build that criteria before calling them.
 */
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    public interface IObdalinDAO
    {
        ICriteria CreateCriteria();
        ICriteria CreateCriteria(bool isCustomizeTable);
        ICriteria CreateCriteria(ICriteria subCriteria);
        object GetData(DataRow row, Obdalin.CYTELIO.OM.ResultState state);
        ICriteria CriteriaInstance { get; }
        void Delete();
        void Update();
        ICriteria SetBulkCopyCriteria(ICriteria bulkDataCriteria);
    }
}
