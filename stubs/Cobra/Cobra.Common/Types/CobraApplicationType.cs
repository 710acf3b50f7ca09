// Stand-in for the host CRM's API (Cobra.Common.Types): the host's edition.
namespace Cobra.Common.Types
{
    public enum CobraApplicationType
    {
    }
}
