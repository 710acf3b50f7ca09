// Stand-in for WINDREAMLib.WMEntity, the kinds of object a windream session hands out.
namespace WINDREAMLib
{
    public enum WMEntity
    {
        WMEntityDocument = 1,
        WMEntityObjectType = 2,
        WMEntityAttribute = 3
    }
}
