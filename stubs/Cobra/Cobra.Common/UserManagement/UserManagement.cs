// Stand-in for the host CRM's API (Cobra.Common.UserManagement): users, groups and user attributes.
using System.Collections.Generic;
using DevExpress.Xpo;

namespace Cobra.Common.UserManagement
{
    public interface IPrincipal
    {
        string Shortname { get; }
        string Longname { get; }
        IEnumerable<IPrincipalGroup> Groups { get; }
    }

    public interface IPrincipalGroup : IPrincipal
    {
    }

    public interface IUserAttribute
    {
        string Name { get; }
        string Value { get; }
    }

    /// <summary>
    /// Implemented by the host program.
    /// </summary>
    public interface IUserManagement
    {
        IPrincipal CurrentUser { get; }
        IEnumerable<IPrincipalGroup> Groups { get; }
        IEnumerable<IUserAttribute> UserAttributes { get; }
    }

    /// <summary>
    /// A user of the host: one row of the system database's USERS table (ID, SHORTNAME, LONGNAME).
    /// </summary>
    [Persistent("USERS")]
    public class User : XPLiteObject, IPrincipal
    {
        public User(Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int Id => GetColumnValue<int>("ID");

        public string Shortname
        {
            get => GetColumnValue<string>("SHORTNAME");
            set => SetMemberValue("SHORTNAME", value);
        }

        public string Longname
        {
            get => GetColumnValue<string>("LONGNAME");
            set => SetMemberValue("LONGNAME", value);
        }

        public IEnumerable<IPrincipalGroup> Groups { get; set; } = new List<IPrincipalGroup>();

        /// <summary>
        /// How a grid bound to users shows one.
        /// </summary>
        public override string ToString()
        {
            return Shortname + " (" + Longname + ")";
        }
    }
}
