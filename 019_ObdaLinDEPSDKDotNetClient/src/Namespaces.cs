// Namespaces that callers of the SDK (part 003) import without using any of their types yet.
// A namespace exists in an assembly only through a type, so each holds one empty marker class.

namespace ObdaLin.DEP.SDK.DotNet.Client.Constantes
{
    internal static class NamespaceDoc { }
}

namespace ObdaLin.DEP.SDK.DotNet.Client.Users
{
    internal static class NamespaceDoc { }
}

namespace ObdaLin.DEP.SDK.DotNet.Client.DEP_Box
{
    internal static class NamespaceDoc { }
}

namespace ObdaLin.DEP.SDK.DotNet.Client.Communication
{
    internal static class NamespaceDoc { }
}
