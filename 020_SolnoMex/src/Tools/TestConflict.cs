/*
 * Declares an empty internal class with no members or behavior.
 */
namespace SolnoMex.Tools
{
internal class TestConflict
{
}
}
