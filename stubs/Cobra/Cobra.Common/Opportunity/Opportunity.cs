// Stand-in for the host CRM's API (Cobra.Common.Opportunity): a sales opportunity of an address.
using Cobra.Common.Database.Data;
using DevExpress.Xpo;

namespace Cobra.Common.Opportunity
{
    /// <summary>
    /// Table AP_OM_OPPORTUNITY, key OPPORTINITY_PK (identity). Member Address: stored in SUPERID.
    /// </summary>
    [Persistent("AP_OM_OPPORTUNITY")]
    [Reference("Address", "SUPERID", typeof(Address))]
    public class Opportunity : DynamicClass
    {
        public Opportunity(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        [Persistent("OPPORTINITY_PK")]
        public int ID => GetColumnValue<int>("OPPORTINITY_PK");

        public Address Address => (Address)GetMemberValue("Address");
    }
}
