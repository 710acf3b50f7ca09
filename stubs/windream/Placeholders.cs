// Stand-in for windream/connector namespaces the code only imports (no member used); each needs one type to exist.
// The namespace Windream exists through Windream.IO.Path, WMCNNCTDLLLib through WMCtrlData.
namespace WMOMISCDLLLib
{
    internal static class Placeholder
    {
    }
}

namespace WindreamBase
{
    internal static class Placeholder
    {
    }
}

namespace cl_cobra_windream_Connector_docu
{
    internal static class Placeholder
    {
    }
}

namespace CL_cobra_windream_Connector
{
    internal static class Placeholder
    {
    }
}
