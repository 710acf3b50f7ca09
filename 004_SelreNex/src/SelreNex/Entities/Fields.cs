using System;
using System.Collections.Generic;

namespace SelreNex.Entities
{
    /// <summary>
    /// A field known by a user-level name and a logical name. Subfields starts as an empty list, so
    /// it is not null unless reassigned.
    /// </summary>
    public class Field
    {
        public string logicalName { get; set; }
        public string userlevelName { get; set; }
        public string currentLogicalName { get; set; }
        public Type type { get; set; }
        public object value;
        public bool customField { get; set; }
        public List<SubField> Subfields = new List<SubField>();

        public Field()
        {
            //leave empty
        }

        /// <summary>
        /// Takes userlevelName before logicalName. SubField takes them in the opposite order, and
        /// both are strings, so a swap compiles silently.
        /// </summary>
        public Field(string userlevelName, string logicalName, Type type)
        {
            this.logicalName = logicalName;
            this.userlevelName = userlevelName;
            this.type = type;
        }
    }

    /// <summary>
    /// A CRM field with usage flags. autoClickSubFields starts empty. Overloads without an ID
    /// parameter leave ID at 0.
    /// </summary>
    public class CobraField : Field
    {
        public int ID { get; set; }
        public int Character_Maxium_Length { get; set; }
        public bool InUseAddress { get; set; }
        public bool InuseContact { get; set; }
        public bool HasChanged { get; set; }
        public bool IsContactField { get; set; }
        public bool IsIdentityField { get; set; }
        public bool ShowPostboxColumn { get; set; }
        public bool addressCreation { get; set; }
        public List<AutoClickField> autoClickSubFields = new List<AutoClickField>();

        public CobraField(string userlevelName, string logicalName, Type type) : base(userlevelName, logicalName, type)
        {
        }

        public CobraField(int ID, string userlevelName, string logicalName, Type type) : base(userlevelName, logicalName, type)
        {
            this.ID = ID;
        }

        public CobraField(string userlevelName, string logicalName, Type type, bool customField) : base(userlevelName, logicalName, type)
        {
            this.customField = customField;
        }
        /// <summary>
        /// Empty constructor for a Cobra field.
        /// </summary>
        public CobraField()
        {
        }
    }

    /// <summary>
    /// SubField derives from CobraField, so it carries its own Subfields and autoClickSubFields
    /// lists, both initialized empty.
    /// </summary>
    public class SubField : CobraField
    {
        /// <summary>
        /// Constructor for a subfield. Is the same as a normal field but with an ID
        /// </summary>
        /// <param name="logicalName"></param>
        /// <param name="userlevelName"></param>
        /// <param name="DataType"></param>
        /// <param name="ID"></param>
        public SubField(string logicalName, string userlevelName, Type DataType, int ID)
        {
            this.logicalName = logicalName;
            this.userlevelName = userlevelName;
            this.type = DataType;
            this.ID = ID;
        }
        /// <summary>
        /// Constructor for a subfield. Is the same as a normal field but with an ID
        /// </summary>
        /// <param name="logicalName"></param>
        /// <param name="userlevelName"></param>
        /// <param name="DataType"></param>
        /// <param name="ID"></param>
        public SubField(string logicalName, string userlevelName, Type DataType, int ID, string currentLogicalName)
        {
            this.logicalName = logicalName;
            this.userlevelName = userlevelName;
            this.type = DataType;
            this.ID = ID;
            this.currentLogicalName = currentLogicalName;
        }

        /// <summary>
        /// Constructor for a subfield. Is the same as a normal field but with an ID
        /// </summary>
        /// <param name="logicalName"></param>
        /// <param name="userlevelName"></param>
        /// <param name="DataType"></param>
        /// <param name="ID"></param>
        public SubField(string logicalName, string userlevelName, Type DataType, int ID, string currentLogicalName, bool customField)
        {
            this.logicalName = logicalName;
            this.userlevelName = userlevelName;
            this.type = DataType;
            this.ID = ID;
            this.currentLogicalName = currentLogicalName;
            this.customField = customField;
        }
    }

    public class AutoClickField
    {
        public string AutoClickFieldName { get; set; }
        public Type DataType { get; set; }
        public int CharacterMaximumSize { get; set; }
        public object value { get; set; }
        public bool customField { get; set; }
    }

    /// <summary>
    /// recipientLists is created in the constructor, so a new Boolfield never has a null list.
    /// </summary>
    public class Boolfield : Field
    {
        public List<CL_Newsletter.Entities.NewsletterRecipientList> recipientLists { get; set; }

        public Boolfield()
        {
            recipientLists = new List<CL_Newsletter.Entities.NewsletterRecipientList>();
        }
    }
}
