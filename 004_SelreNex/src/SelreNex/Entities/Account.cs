/*
 * Plain data holder for an account's integer ID and name, settable directly or through one of
 * three constructors.
 */
namespace SelreNex.Entities
{
    public class Account
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public Account()
        {
        }

        public Account(int iD, string name)
        {
            ID = iD;
            Name = name;
        }

        /// <summary>
        /// Name stays null here.
        /// </summary>
        public Account(int iD)
        {
            ID = iD;
        }
    }
}
