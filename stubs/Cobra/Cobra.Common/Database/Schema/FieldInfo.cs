// Stand-in for the host CRM's API (Cobra.Common.Database.Schema): a field of the host's schema.
using System.Collections.Generic;
using System.Linq;
using Cobra.Common.DocumentManagement.Classes;
using DevExpress.Xpo;

namespace Cobra.Common.Database.Schema
{
    public enum FieldType
    {
        Normal = 0,
        ForeignKey = 1,
        OneToOne = 2,
        ParentOf = 3
    }

    /// <summary>
    /// SQL type of a field (from INFORMATION_SCHEMA.COLUMNS.DATA_TYPE).
    /// </summary>
    public enum DbType
    {
        String,
        Integer,
        Boolean,
        DateTime,
        Decimal,
        Guid,
        Binary
    }

    public class FieldDefinition
    {
        internal FieldDefinition(DbType sqlType)
        {
            SqlType = sqlType;
        }

        public DbType SqlType { get; }
    }

    /// <summary>
    /// Table AP_FIELDINFOS: ID (identity), TABLE_ID (-> AP_TABLES.ID), LOGICAL_NAME,
    /// USERLEVEL_NAME, FIELD_TYPE (FieldType, NULL = Normal), PARENT_FIELD_ID (-> AP_FIELDINFOS.ID,
    /// the field a foreign key points to).
    /// </summary>
    [Persistent("AP_FIELDINFOS")]
    [Reference("Table", "TABLE_ID", typeof(TableInfo))]
    [Reference("ParentField", "PARENT_FIELD_ID", typeof(FieldInfo))]
    public class FieldInfo : XPLiteObject
    {
        public FieldInfo(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        [Persistent("LOGICAL_NAME")]
        public string LogicalName => GetColumnValue<string>("LOGICAL_NAME");

        [Persistent("USERLEVEL_NAME")]
        public string DisplayName => GetColumnValue<string>("USERLEVEL_NAME");

        [Persistent("FIELD_TYPE")]
        public FieldType Type => GetColumnValue<FieldType>("FIELD_TYPE");

        public TableInfo Table => (TableInfo)GetMemberValue("Table");

        public FieldInfo ParentField => (FieldInfo)GetMemberValue("ParentField");

        public FieldDefinition Definition
        {
            get
            {
                object dataType = Session.ExecuteScalar("SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column",
                    new[] { "@table", "@column" }, new object[] { Table?.LogicalName, LogicalName });
                return new FieldDefinition(ToDbType(dataType as string));
            }
        }

        /// <summary>
        /// The keyword definitions of this (document) field.
        /// </summary>
        public List<DmsKeywordDef> DmsKeywordDefs => DmsKeywordDef.LoadForField(this);

        internal static FieldInfo GetByName(DevExpress.Xpo.Session session, string tableName, string fieldName)
        {
            return session.LoadObjects(session.GetClassInfo(typeof(FieldInfo)),
                "[LOGICAL_NAME] = @field AND [TABLE_ID] IN (SELECT [ID] FROM [AP_TABLES] WHERE [LOGICAL_NAME] = @table)",
                new[] { "@field", "@table" }, new object[] { fieldName, tableName }).Cast<FieldInfo>().FirstOrDefault();
        }

        private static DbType ToDbType(string dataType)
        {
            switch ((dataType ?? "").ToLowerInvariant())
            {
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    return DbType.DateTime;
                case "int":
                case "bigint":
                case "smallint":
                case "tinyint":
                    return DbType.Integer;
                case "bit":
                    return DbType.Boolean;
                case "decimal":
                case "numeric":
                case "money":
                case "float":
                case "real":
                    return DbType.Decimal;
                case "uniqueidentifier":
                    return DbType.Guid;
                case "varbinary":
                case "binary":
                case "image":
                    return DbType.Binary;
                default:
                    return DbType.String;
            }
        }
    }
}
