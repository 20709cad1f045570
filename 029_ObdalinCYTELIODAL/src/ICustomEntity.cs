namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Marks an entity class that a customisation adds (see BaseCustom).
    /// </summary>
    public interface ICustomEntity
    {
    }
}
