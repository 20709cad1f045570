/*
 * GetFrom reads a value out of a Projections object.
 */
namespace Obdalin.CYTELIO.DAL
{
    public interface IProjectionMeta
    {
        object GetFrom(Projections projections);
    }
}
