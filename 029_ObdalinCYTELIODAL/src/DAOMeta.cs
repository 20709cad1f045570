using System.Reflection;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    class DAOMeta
    {
        public DAOMeta(IObdalinDAO daoInstance, MethodInfo getObjectMethod)
        {
            DAOInstance = daoInstance;
            GetObjectMethod = getObjectMethod;
        }

        /// <summary>
        /// method getData to construct the object
        /// </summary>
        public MethodInfo GetObjectMethod { get; set; }

        /// <summary>
        /// Instance DAO
        /// </summary>
        public IObdalinDAO DAOInstance { get; set; }
    }
}
