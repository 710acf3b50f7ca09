// Stand-in for DevExpress XPO: namespaces the code imports without using a type from them.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Cobra.Common")]

namespace DevExpress.Xpo.DB.Helpers
{
    internal static class NamespaceAnchor
    {
    }
}

namespace DevExpress.Data.Linq.Helpers
{
    internal static class NamespaceAnchor
    {
    }
}
