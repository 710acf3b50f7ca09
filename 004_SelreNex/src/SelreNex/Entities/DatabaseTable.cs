using System;
using System.Collections.Generic;
using System.Linq;

namespace SelreNex.Entities
{

    /// <summary>
    /// Database Table with name, foreign keys and fields.
    /// </summary>
    public class DatabaseTable
    {
        /// <summary>
        /// The parameterless constructor leaves Name, ForeignKeys and Fields null, and Version at
        /// 0.
        /// </summary>
        public string Name { get; set; }
        public ForeignKeys ForeignKeys { get; set; }
        public List<DatabaseFields> Fields { get; set; }
        public bool textImage { get; set; }
        public int Version { get; set; }
        /// <summary>
        /// Adds a field to the Table
        /// </summary>
        /// <param name="fieldName">Name of the Field</param>
        /// <param name="dataType">Type of the Field (e.g. varchar(10)</param>
        /// <param name="fieldLength">Length of the Field</param>
        /// <param name="notNull">Field must not be null</param>
        /// <param name="primaryKey">Primary Key of the Database</param>
        public void AddField(string fieldName, string dataType, int fieldLength = -1, bool notNull = false, bool primaryKey = false)
        {
            // Fields must be non-null here. A default fieldLength of -1 means no length was given
            // to AddField.
            Fields.Add(new DatabaseFields(fieldName, dataType, fieldLength, notNull, primaryKey));
        }

        /// <summary>
        /// Adds a ForeignKey to the Database Table
        /// </summary>
        /// <param name="tableName">Name of the Reference Table</param>
        /// <param name="fieldName">Name of the Field in the Origin table</param>
        /// <param name="referenceName">Name of the Field in the Reference table.</param>
        /// <param name="constraintName">Name of the Foreign Key</param>
        /// <param name="cascade">Cascade the foreign key</param>
        public void AddForeignKey(string tableName, string fieldName, string referenceName, string constraintName, bool cascade)
        {
            // ForeignKeys and its References list must both be non-null, or the add throws.
            ForeignKeys.AddReference(tableName, fieldName, referenceName, constraintName, cascade);
        }

        /// <summary>
        /// Object Constructor for a table with name, foreign keys and fields.
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="ForeignKeys"></param>
        /// <param name="Fields"></param>
        public DatabaseTable(string Name, ForeignKeys ForeignKeys, List<DatabaseFields> Fields, bool textImage, int version)
        {
            this.Name = Name;
            this.ForeignKeys = ForeignKeys;
            this.Fields = Fields;
            this.textImage = textImage;
            this.Version = version;
        }

        /// <summary>
        /// Empty Object Constructor for a database table.
        /// </summary>
        public DatabaseTable()
        {
            //do nothing
        }

        /// <summary>
        /// Creates a new reference of this object
        /// </summary>
        /// <returns></returns>
        public DatabaseTable DeepCopy()
        {
            // When this table has no ForeignKeys, the copy receives an empty ForeignKeys instead
            // of null.
            var foreignKeys = new ForeignKeys(references: new List<ForeignKeyReference>());
            if (this.ForeignKeys != null)
            {
                // Each reference is rebuilt as well, so adding a key to the copy does not change
                // this table.
                foreignKeys = new ForeignKeys(this.ForeignKeys.References?.Select(x => new ForeignKeyReference(x.TableName, x.FieldName, x.ReferenceFieldName, x.ConstraintName, x.Cascade)).ToList());
            }

            var fields = new List<DatabaseFields>();
            // Fields must be non-null. Each field is rebuilt as a new DatabaseFields, so editing a
            // copied field does not change this table.
            foreach (DatabaseFields field in this.Fields)
            {
                fields.Add(new DatabaseFields(field.FieldName, field.DataType, field.FieldLength, field.NotNull, field.PrimaryKey));
            }

            var deepcopy = new DatabaseTable()
            {
                Name = this.Name,
                ForeignKeys = foreignKeys,
                Fields = fields,
                textImage = this.textImage,
                Version = this.Version,
            };

            return deepcopy;
        }

        public List<DatabaseFields> getPrimaryKeyField()
        {
            // Returns null when Fields is null, an empty list when no field is a key, and several
            // fields for a composite key.
            if (null != Fields) return Fields.FindAll(x => x.PrimaryKey == true);
            return null;
        }

        public bool checkifprimary()
        {
            // Fields must be non-null. The result is true when at least one field is a primary
            // key.
            return Fields.Any(x => x.PrimaryKey);
        }

    }

    /// <summary>
    /// List of referenced Foreign keys
    /// </summary>
    public class ForeignKeys
    {
        public List<ForeignKeyReference> References { get; set; }
        public ForeignKeys(List<ForeignKeyReference> references)
        {
            this.References = references;
        }

        /// <summary>
        /// References stays null with this constructor, so AddReference throws until a list is
        /// assigned.
        /// </summary>
        public ForeignKeys()
        {

        }

        public void AddReference(string tableName, string fieldName, string referenceName, string constraintName, bool cascade)
        {
            this.References.Add(new ForeignKeyReference(tableName, fieldName, referenceName, constraintName, cascade));
        }
    }

    /// <summary>
    /// A single foreign key reference with Table Name, Fieldname, Reference name, Constraint name and cascade.
    /// </summary>
    public class ForeignKeyReference
    {
        public string TableName { get; set; }
        public string FieldName { get; set; }
        public string ReferenceFieldName { get; set; }
        public string ConstraintName { get; set; }
        public bool Cascade {  get; set; }
        /// <summary>
        /// FieldName is the column in the origin table. ReferenceFieldName is the column in
        /// TableName.
        /// </summary>
        public ForeignKeyReference(string tableName, string fieldName, string referenceFieldName, string constraintName, bool cascade)
        {
            this.TableName = tableName;
            this.FieldName = fieldName;
            this.ReferenceFieldName = referenceFieldName;
            this.ConstraintName = constraintName;
            this.Cascade = cascade;
        }
    }
}
