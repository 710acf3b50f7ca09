// Stand-in for the host CRM's API (Cobra.Common.Database): a row of AP_SETTINGS.
using DevExpress.Xpo;

namespace Cobra.Common.Database
{
    /// <summary>
    /// Table AP_SETTINGS: ID (identity), PROPERTY_NAME, PROPERTY_VALUE.
    /// </summary>
    [Persistent("AP_SETTINGS")]
    public class Setting : XPLiteObject
    {
        public Setting(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        [Persistent("PROPERTY_NAME")]
        public string PropertyName
        {
            get => GetColumnValue<string>("PROPERTY_NAME");
            set => SetMemberValue("PROPERTY_NAME", value);
        }

        [Persistent("PROPERTY_VALUE")]
        public string PropertyValue
        {
            get => GetColumnValue<string>("PROPERTY_VALUE");
            set => SetMemberValue("PROPERTY_VALUE", value);
        }
    }
}
