// Stand-in for the host CRM's API (Cobra.Common.Database.Data): an address record.
using DevExpress.Xpo;

namespace Cobra.Common.Database.Data
{
    /// <summary>
    /// Table ADDRESSES, key ID (identity). Member CONTACTS: the contacts whose SUPERID is this ID.
    /// </summary>
    [Persistent("ADDRESSES")]
    [Collection("CONTACTS", typeof(Contact), "ADDRESSES")]
    public class Address : DynamicClass
    {
        public Address(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");
    }
}
