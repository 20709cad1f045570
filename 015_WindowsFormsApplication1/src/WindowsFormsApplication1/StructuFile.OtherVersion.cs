/*
 * Declares StructuFile as an empty class with no fields or behaviour.
 */
namespace WindowsFormsApplication1
{
    class StructuFile
    {
    }
}
