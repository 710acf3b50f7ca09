// Stand-in for the host CRM's API (Cobra.Common.DocumentManagement.*): keyword definitions, keywords, DMS services.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cobra.Common.Database.Schema;
using Cobra.Common.Types;
using Cobra.Common.UserManagement;
using DevExpress.Xpo;

namespace Cobra.Common.DocumentManagement
{
    /// <summary>
    /// The host context handed to document helpers.
    /// </summary>
    public interface IcobraInfo
    {
        IEnumerable<IPrincipal> AllGroups { get; }
        IEnumerable<IPrincipal> GroupsOfUser { get; }
        IPrincipal CurrentUser { get; }
        CobraApplicationType cobraVersion { get; }
        string cobraVersionNumber { get; }
    }
}

namespace Cobra.Common.DocumentManagement.Classes
{
    public enum DmsKeywordType
    {
        Text,
        Integer,
        Float,
        Currency,
        Date,
        DateTime,
        Time,
        CobraLink,
        DatabaseFilename,
        DatabaseID,
        DocumentExtension,
        DocumentField,
        DocumentType,
        Fieldvalue,
        ValueOnly,
        FirstOfPages,
        TwoThirdsOfTheFirstPage,
        UniqueID,
        UserAttribute,
        UserLongname,
        UserShortname,
        CurrentLongDate,
        DocumentFieldNoWFIndexParent_Applicant,
        DocumentFieldNoWFIndexParent_Order_Address,
        DocumentFieldNoWFIndex_Object
    }

    /// <summary>
    /// Table DMS_KEYWORDDEFS: ID (identity), FIELD_ID (-> AP_FIELDINFOS.ID, the document field),
    /// NAME, KEYWORD_TYPE (DmsKeywordType), DESCRIPTION, USER_ATTRIBUTE_NAME, KEYWORD_FIELD_ID
    /// (-> AP_FIELDINFOS.ID), ROUTE (RelationRoute XML). The class is chosen by KEYWORD_TYPE.
    /// </summary>
    [Persistent("DMS_KEYWORDDEFS")]
    [Reference("DocumentFieldInfo", "FIELD_ID", typeof(FieldInfo))]
    public class DmsKeywordDef : XPLiteObject
    {
        public DmsKeywordDef(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        [Persistent("NAME")]
        public string Name => GetColumnValue<string>("NAME");

        [Persistent("KEYWORD_TYPE")]
        public DmsKeywordType DmsKeywordType => GetColumnValue<DmsKeywordType>("KEYWORD_TYPE");

        public FieldInfo DocumentFieldInfo => (FieldInfo)GetMemberValue("DocumentFieldInfo");

        internal static List<DmsKeywordDef> LoadForField(FieldInfo field)
        {
            DevExpress.Xpo.Session session = field.Session;
            var definitions = new List<DmsKeywordDef>();
            DevExpress.Xpo.DB.SelectedData rows = session.ExecuteQuery("SELECT [ID], [KEYWORD_TYPE] FROM [DMS_KEYWORDDEFS] WHERE [FIELD_ID] = @field ORDER BY [ID]",
                new[] { "@field" }, new object[] { field.ID });
            foreach (DevExpress.Xpo.DB.SelectStatementResultRow row in rows.ResultSet.SelectMany(r => r.Rows))
            {
                Type type = ClassFor((DmsKeywordType)Convert.ToInt32(row.Values[1]));
                definitions.Add((DmsKeywordDef)session.GetObjectByKey(session.GetClassInfo(type), row.Values[0]));
            }
            return definitions;
        }

        private static Type ClassFor(DmsKeywordType type)
        {
            switch (type)
            {
                case DmsKeywordType.Fieldvalue:
                    return typeof(DmsKeywordDefField);
                case DmsKeywordType.ValueOnly:
                    return typeof(DmsKeywordDefText);
                case DmsKeywordType.UserAttribute:
                    return typeof(DmsKeywordDefUserAttribute);
                case DmsKeywordType.CobraLink:
                    return typeof(DmsKeywordDefMiscellaneous);
                default:
                    return typeof(DmsKeywordDef);
            }
        }
    }

    public class DmsKeywordDefText : DmsKeywordDef
    {
        public DmsKeywordDefText(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Persistent("DESCRIPTION")]
        public string Description => GetColumnValue<string>("DESCRIPTION");
    }

    public class DmsKeywordDefUserAttribute : DmsKeywordDef
    {
        public DmsKeywordDefUserAttribute(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Persistent("USER_ATTRIBUTE_NAME")]
        public string UserAttributeName => GetColumnValue<string>("USER_ATTRIBUTE_NAME");
    }

    public class DmsKeywordDefMiscellaneous : DmsKeywordDef
    {
        public DmsKeywordDefMiscellaneous(DevExpress.Xpo.Session session)
            : base(session)
        {
        }
    }

    [Reference("KeywordDefFieldInfo", "KEYWORD_FIELD_ID", typeof(FieldInfo))]
    public class DmsKeywordDefField : DmsKeywordDef
    {
        public DmsKeywordDefField(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The field whose value the keyword takes.
        /// </summary>
        public FieldInfo KeywordDefFieldInfo => (FieldInfo)GetMemberValue("KeywordDefFieldInfo");

        /// <summary>
        /// The route from the document's table to the keyword field's table (RelationRoute XML).
        /// </summary>
        [Persistent("ROUTE")]
        public string Route => GetColumnValue<string>("ROUTE");
    }

    /// <summary>
    /// Table DMS_KEYWORDS: ID (identity), KEYWORDDEF_ID (-> DMS_KEYWORDDEFS.ID), KEYWORD_NAME,
    /// KEYWORD_VALUE. A keyword value resolved for one document.
    /// </summary>
    [Persistent("DMS_KEYWORDS")]
    [Reference("KeywordDef", "KEYWORDDEF_ID", typeof(DmsKeywordDef))]
    public class DmsKeyword : XPLiteObject
    {
        public DmsKeyword(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        [Key(true)]
        public int ID => GetColumnValue<int>("ID");

        public DmsKeywordDef KeywordDef
        {
            get => (DmsKeywordDef)GetMemberValue("KeywordDef");
            set => SetMemberValue("KeywordDef", value);
        }

        [Persistent("KEYWORD_NAME")]
        public string KeywordName
        {
            get => GetColumnValue<string>("KEYWORD_NAME");
            set => SetMemberValue("KEYWORD_NAME", value);
        }

        [Persistent("KEYWORD_VALUE")]
        public string KeywordValue
        {
            get => GetColumnValue<string>("KEYWORD_VALUE");
            set => SetMemberValue("KEYWORD_VALUE", value);
        }
    }
}

namespace Cobra.Common.DocumentManagement.Events
{
    /// <summary>
    /// Asks the subscriber for the record a document belongs to.
    /// </summary>
    public class EventRecordIdRequestedArgs : EventArgs
    {
        public int RecordId { get; set; }
    }
}

namespace Cobra.Common.DocumentManagement.Interfaces
{
    using Cobra.Common.DocumentManagement.Classes;

    public enum ExternalDocumentOption
    {
        CopyToForeignKeyDirectory,
        Move
    }

    public interface IDmsController
    {
        /// <summary>
        /// Stores sourceFile as a document of the record recordId (documentField's table) and
        /// returns the reference to write into documentField.
        /// </summary>
        string AddFile(string documentName, string sourceFile, FieldInfo documentField, ExternalDocumentOption option, int recordId, string comment);
    }

    public interface IDmsUI
    {
        /// <summary>
        /// Lets the user complete the keyword values; false when cancelled.
        /// </summary>
        bool ShowResolveKeywordDialog(List<DmsKeyword> keywords, IWin32Window owner, string description, ref bool addDocumentAsExtern);
    }
}
