/*
 * Declares an internal class that inherits Criteria and adds no members.
 */
using System.Transactions;

namespace Obdalin.CYTELIO.DAL
{
    class CriteriaExecute : Criteria
    {
    } 
}
