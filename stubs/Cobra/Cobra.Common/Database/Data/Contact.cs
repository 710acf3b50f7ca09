// Stand-in for the host CRM's API (Cobra.Common.Database.Data): a contact record of an address.
using Cobra.Common.Database.Schema;
using DevExpress.Xpo;

namespace Cobra.Common.Database.Data
{
    /// <summary>
    /// Table CONTACTS, key ID (identity). Member ADDRESSES: the address, stored in SUPERID.
    /// </summary>
    [Persistent("CONTACTS")]
    [Reference("ADDRESSES", "SUPERID", typeof(Address))]
    public class Contact : DynamicClass
    {
        public Contact(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        /// <summary>
        /// Sets the column the field stands for.
        /// </summary>
        public void SetValue(FieldInfo field, object value)
        {
            SetMemberValue(field.LogicalName, value);
        }
    }
}
