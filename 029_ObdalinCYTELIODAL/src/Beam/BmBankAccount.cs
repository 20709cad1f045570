/*
 * Declares an empty class with no members in this namespace.
 */
namespace Obdalin.CYTELIO.DAL.Beam
{
    class BmBankAccount
    {

    }
}
