/*
 * Pairs one Cobra field with one SnapAddy field for a given account, with an ID. The constructors
 * differ only in whether they set that ID.
 */
namespace SelreNex.Entities
{
    public class SnapAddyMapping
    {
        public int ID {  get; set; }
        public SnapAddyAccount account { get; set; }
        public CobraField cobraField { get; set; }
        public Field snapaddyField { get; set; }
        public SnapAddyMapping()
        {

        }

        public SnapAddyMapping(SnapAddyAccount account, CobraField cobraField, Field snapaddyField)
        {
            this.account = account;
            this.cobraField = cobraField;
            this.snapaddyField = snapaddyField;
        }

        /// <summary>
        /// Only this overload sets ID; the other constructors leave it at 0.
        /// </summary>
        public SnapAddyMapping(SnapAddyAccount account, CobraField cobraField, Field snapaddyField, int ID)
        {
            this.account = account;
            this.cobraField = cobraField;
            this.snapaddyField = snapaddyField;
            this.ID = ID;
        }
    }
}
