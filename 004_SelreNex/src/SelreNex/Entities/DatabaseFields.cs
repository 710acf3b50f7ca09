using SelreNex.staticFunctions;

namespace SelreNex.Entities
{
    /// <summary>
    /// Class for the Minimum database field with name, type, field length, not null and key definition.
    /// </summary>
    public class DatabaseFields
    {
        /// <summary>
        /// Name of the database field
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Datatype of the database field
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Field length of the database field
        /// </summary>
        public int FieldLength { get; set; }

        /// <summary>
        /// Gets / Sets if field is primary key.
        /// 
        /// </summary>
        public bool PrimaryKey { get; set; }
        /// <summary>
        /// The database field must not be null.
        /// </summary>
        public bool NotNull { get; set; }

        /// <summary>
        /// Constructor for Database field
        /// </summary>
        /// <param name="fieldName">Name of the field</param>
        /// <param name="dataType">Datatype of the Field</param>
        /// <param name="fieldLength">Length of the Field</param>
        /// <param name="notNull">Not null definition</param>
        /// <param name="PrimaryKey">Key Definition</param>
        public DatabaseFields(string fieldName, string dataType, int fieldLength, bool notNull, bool PrimaryKey)
        {
            // The bool parameters come in the order notNull then PrimaryKey. Swapping them still
            // compiles, so callers must keep this order.
            FieldName = fieldName;
            this.DataType = dataType;
            FieldLength = fieldLength;
            this.PrimaryKey = PrimaryKey;
            NotNull = notNull;
        }

    }
}
