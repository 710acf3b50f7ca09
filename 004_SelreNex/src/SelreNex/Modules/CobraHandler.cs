using System;
using System.Collections.Generic;
using System.Linq;
using Cobra.Common;
using Cobra.Common.UserManagement;
using DevExpress.Xpo;
using SelreNex.Entities.Users;
using SelreNex.Logger;
using SelreNex.staticFunctions;

namespace SelreNex.Modules
{
    /// <summary>
    /// Supplies the users the permission grids and filters work on: the CRM users of the system
    /// database, or, with Active Directory, the AD users licensed for a module.
    /// </summary>
    public class CobraHandler
    {
        private readonly IARXLogger logger;

        public CobraHandler(IARXLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// All users of the system database.
        /// </summary>
        public List<User> GetUsers()
        {
            try
            {
                return new XPCollection<User>(CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB).ToList();
            }
            catch (Exception ex)
            {
                logger.Error("Fehler beim Laden der Benutzer", ex);
                return new List<User>();
            }
        }

        /// <summary>
        /// The AD users named in the licensed-user setting: comma-separated names, trimmed, empty
        /// entries skipped. A given licence text (the value being edited) is used instead of the
        /// stored setting.
        /// </summary>
        public List<AdUser> GetADUsers(string setting, string licencedUsers = null)
        {
            string names = licencedUsers ?? Functions.readSetting(setting) ?? string.Empty;
            return names.Split(',')
                        .Select(name => name.Trim())
                        .Where(name => name.Length > 0)
                        .Select((name, index) => new AdUser { Id = index + 1, Name = name })
                        .ToList();
        }
    }
}
