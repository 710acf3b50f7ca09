/*
 * A PermissionGroup names a group, flags it as selected or system, and ties it to an account and a
 * database. A PermissionMapping holds a User, an AdUser and that person's list of groups.
 */
using SelreNex.Entities.Users;

using Cobra.Common.UserManagement;

using System.Collections.Generic;

namespace SelreNex.Entities.Permission
{
    public class PermissionGroup
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public bool Selected { get; set; }
        public bool System { get; set; }
        public Account Account { get; set; }
        public Database Database { get; set; }
    }

    public class PermissionMapping
    {
        public User User { get; set; }
        public AdUser AdUser { get; set; }
        public List<PermissionGroup> permissionGroups { get; set; }

        public PermissionMapping()
        {
            // The list starts empty, so groups can be added right away.
            permissionGroups = new List<PermissionGroup>();
        }
    }
}
