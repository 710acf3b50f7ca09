using SelreNex.staticFunctions;

using System.Collections.Generic;

namespace SelreNex.Entities
{
    /// <summary>
    /// Database with connection string.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Database Id of this database.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of this database.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text which is displayed in the dropdown menu for a database.
        /// </summary>
        public string DropdownText { get; set; }

        /// <summary>
        /// Name of this database which is displayed in the screen.
        /// </summary>
        public string ScreenName { get; set; }
        /// <summary>
        /// No constructor sets this list, so it stays null until assigned.
        /// </summary>
        public List<string> visbleColumns { get; set; }

        /// <summary>
        /// A constructor for a database which includes basic data, the name used in screens
        /// and the connection string of this database.
        /// </summary>
        /// <param name="Id">Database Id</param>
        /// <param name="Name">Name of this database</param>
        /// <param name="ScreenName">Name which will be displayed in the screens.</param>
        /// <param name="connectionString">Connection string of this database</param>
        public Database(int Id, string Name, string ScreenName, string connectionString)
        {
            // DropdownText starts out equal to Name, so the dropdown shows the plain name until
            // something overwrites it.
            this.Id = Id;
            this.Name = Name;
            this.DropdownText = Name;
            this.ScreenName = ScreenName;
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// Leaves every property at its default, including a null ConnectionString.
        /// </summary>
        public Database()
        {
        }

        /// <summary>
        /// Connection string of this database.
        /// </summary>
        public string ConnectionString {  get; set; }
        /// <summary>
        /// Serverype which this database belongs to.
        /// </summary>
        public Functions.Servertype servertype { get; set; }

        /// <summary>
        /// These are separate from Id and Name and are not filled by the four-argument constructor.
        /// Callers must set both pairs themselves.
        /// </summary>
        public int DatabaseId { get; set; }
        public string DatabaseName { get; set; }
        public bool IsExternalDatabase { get; set; }
        public bool IsActive { get; set; }
        public bool IsWindreamStorage { get; set; }
        public string Server { get; set; }
        public int AuthenticationType { get; set; }
        public string UserName { get;set; }
        public string Password {  get; set; }
        /// <summary>
        /// The default char value '\0' stands for no drive letter being set.
        /// </summary>
        public char WindreamDriveLetter { get; set; }
        public string ExportPath { get; set; }
        public string DefaultContactType { get; set; }
        public bool LastUsed { get; set; }
        public bool Configured {  get; set; }
    }
}
