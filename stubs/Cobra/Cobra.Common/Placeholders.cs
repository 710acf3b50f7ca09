// Stand-in for the host CRM's API: namespaces the code imports without using a type from them.

namespace Cobra.Admin
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.WindreamCommands
{
    internal static class NamespaceAnchor
    {
    }
}

namespace CobraCommon
{
    internal static class NamespaceAnchor
    {
    }
}

namespace CobraUtilities
{
    internal static class NamespaceAnchor
    {
    }
}

namespace APUtil
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Commands.Interfaces
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Core.Interface
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Database.BusinessObjects.Schema
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Database.Data.Interfaces
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Database.Exceptions
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Database.Interfaces.Data
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Database.Session
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Dialogs
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.FileManagement
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.FormHelper
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.IOControllers
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Logger
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Logging.LoggingService
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.MainUtilities
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.ProtocolParser.ProtokollParameterParser
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Typeface
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.UserInformation
{
    internal static class NamespaceAnchor
    {
    }
}

namespace Cobra.Common.Utils
{
    internal static class NamespaceAnchor
    {
    }
}
