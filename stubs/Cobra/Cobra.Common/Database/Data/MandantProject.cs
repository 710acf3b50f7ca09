// Stand-in for the host CRM's API (Cobra.Common.Database.Data): a client (mandant) or project.
using DevExpress.Xpo;

namespace Cobra.Common.Database.Data
{
    /// <summary>
    /// Table MANDANTPROJECTS: ID (identity), MANDANTNAME. CONTACTS.MANDANTID / PROJECTID point here.
    /// </summary>
    [Persistent("MANDANTPROJECTS")]
    public class MandantProject : XPLiteObject
    {
        public MandantProject(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        [Persistent("MANDANTNAME")]
        public string MandantName
        {
            get => GetColumnValue<string>("MANDANTNAME");
            set => SetMemberValue("MANDANTNAME", value);
        }
    }
}
