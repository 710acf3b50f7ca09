// Stand-in for WINDREAMLib.WMObjectRelation; the code only declares a field of this type.
namespace WINDREAMLib
{
    public class WMObjectRelation
    {
    }
}
