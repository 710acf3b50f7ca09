// Stand-in for the host CRM's API (Cobra.Common.UnitOfWorkManagement): the host's open databases.
namespace Cobra.Common.UnitOfWorkManagement
{
    /// <summary>
    /// One unit of work per database the host has open; set by the host program.
    /// </summary>
    public class UnitOfWorkProvider
    {
        /// <summary>
        /// The address database (ADDRESSES, CONTACTS, AP_TABLES, AP_FIELDINFOS ...).
        /// </summary>
        public CobraUnitOfWork DefaultUnitOfWork { get; set; }

        /// <summary>
        /// The system database (ContactTypes, AP_Settings, users).
        /// </summary>
        public CobraUnitOfWork UnitOfWorkSystemDB { get; set; }

        public CobraUnitOfWork UnitOfWorkUserDB { get; set; }

        public CobraUnitOfWork UnitOfWorkAppointmentDB { get; set; }

        /// <summary>
        /// File name (or path) of the current address database.
        /// </summary>
        public string CurrentAddressDataBase { get; set; }
    }
}
