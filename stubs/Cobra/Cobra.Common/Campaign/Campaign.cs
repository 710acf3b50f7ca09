// Stand-in for the host CRM's API (Cobra.Common.Campaign): campaigns, activities and an address's planned activities.
using System;
using Cobra.Common.Database.Data;
using DevExpress.Xpo;

namespace Cobra.Common.Campaign
{
    /// <summary>
    /// Table CAMPAIGNS: ID (uniqueidentifier).
    /// </summary>
    [Persistent("CAMPAIGNS")]
    public class Campaign : XPLiteObject
    {
        public Campaign(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public Guid ID => GetColumnValue<Guid>("ID");
    }

    /// <summary>
    /// Table CAMPAIGN_ACTIVITIES: ID (uniqueidentifier).
    /// </summary>
    [Persistent("CAMPAIGN_ACTIVITIES")]
    public class Activity : XPLiteObject
    {
        public Activity(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public Guid ID => GetColumnValue<Guid>("ID");
    }

    /// <summary>
    /// Table ADDRESS_ACTIVITIES: ID (uniqueidentifier), CAMPAIGN_ID, ACTIVITY_ID, ADDRESS_ID, DEADLINE.
    /// </summary>
    [Persistent("ADDRESS_ACTIVITIES")]
    [Reference("Campaign", "CAMPAIGN_ID", typeof(Campaign))]
    [Reference("Activity", "ACTIVITY_ID", typeof(Activity))]
    [Reference("Address", "ADDRESS_ID", typeof(Address))]
    public class AdressActivity : XPLiteObject
    {
        public AdressActivity(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public Guid ID => GetColumnValue<Guid>("ID");

        public Campaign Campaign
        {
            get => (Campaign)GetMemberValue("Campaign");
            set => SetMemberValue("Campaign", value);
        }

        public Activity Activity
        {
            get => (Activity)GetMemberValue("Activity");
            set => SetMemberValue("Activity", value);
        }

        public Address Address
        {
            get => (Address)GetMemberValue("Address");
            set => SetMemberValue("Address", value);
        }

        [Persistent("DEADLINE")]
        public DateTime Deadline
        {
            get => GetColumnValue<DateTime>("DEADLINE");
            set => SetMemberValue("DEADLINE", value);
        }
    }

    /// <summary>
    /// Table ADDRESS_ACTIVITY_LINKS: ID (uniqueidentifier), ADDRESS_ACTIVITY_ID, CAPTION, LINK.
    /// </summary>
    [Persistent("ADDRESS_ACTIVITY_LINKS")]
    [Reference("AdressActivity", "ADDRESS_ACTIVITY_ID", typeof(AdressActivity))]
    public class AdressActivityLink : XPLiteObject
    {
        public AdressActivityLink(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public Guid ID => GetColumnValue<Guid>("ID");

        public AdressActivity AdressActivity
        {
            get => (AdressActivity)GetMemberValue("AdressActivity");
            set => SetMemberValue("AdressActivity", value);
        }

        [Persistent("CAPTION")]
        public string Caption
        {
            get => GetColumnValue<string>("CAPTION");
            set => SetMemberValue("CAPTION", value);
        }

        [Persistent("LINK")]
        public string Link
        {
            get => GetColumnValue<string>("LINK");
            set => SetMemberValue("LINK", value);
        }
    }
}
