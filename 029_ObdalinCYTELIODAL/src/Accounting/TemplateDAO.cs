/*
 * Declares a generic class TemplateDAO<T> that has no members.
 */
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class TemplateDAO<T>
    {
    }
}
