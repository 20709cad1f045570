/*
 * Module access: LoadByCode matches the given code against the AddIn column, and Delete and
 * DeleteCommit pass a module to the DAO methods of those names.
 */
using Obdalin.CYTELIO.OM.Global;
using Obdalin.CYTELIO.DAL.Global;
namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalModule
    {
        internal static Module LoadByCode(string code)
        {
            ModuleDAO dao = new ModuleDAO();
            return dao.CreateCriteria()
                .Add(Condition.Eq(Module.Names.AddIn, code))
                .UniqueResult<Module>();
        }

        internal static void Delete(Module module)
        {
            ModuleDAO dao = new ModuleDAO();
            dao.Delete(module);
        }

        internal static void DeleteCommit(Module module)
        {
            ModuleDAO dao = new ModuleDAO();
            dao.DeleteCommit(module);
        }
    }
}
