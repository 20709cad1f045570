/*
 * Generate returns an identifier typed as object, so any key type fits.
 */
namespace Obdalin.CYTELIO.DAL
{
    public interface IIdentifierGenerator
    {
        object Generate();
    }
}
