namespace Obdalin.CYTELIO.DAL
{
    using System.Data.Common;

    using Obdalin.CYTELIO.OM;

    /// <summary>
    /// Transaction bound to the shared global database, typed by IObdalinGlobal.
    /// </summary>
    public sealed class DALGlobalTransaction : BaseDALTransaction<IObdalinGlobal>
    {
        public DALGlobalTransaction()
            : base()
        {
        }
    }
}
