// ObdalinDataExchange.cs imports Obdalin.DataExchange.Workers without using any of its types; a namespace exists
// in an assembly only through a type, so it holds this one empty marker class.

namespace Obdalin.DataExchange.Workers
{
    internal static class NamespaceDoc { }
}
