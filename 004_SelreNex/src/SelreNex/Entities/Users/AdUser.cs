/*
 * Holds an AdUser as an id and a name.
 */
using System.Data.SqlClient;
using System.Management;

namespace SelreNex.Entities.Users
{
    public class AdUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
