/*
 * Data record for one question, linked by string id to its group and optionally to a master
 * question and a sub-question group. QuestionType is a bare int, and Settings is typed as the
 * empty base class, so reaching any derived settings field needs a cast.
 */
using System.Collections.Generic;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Question
    {
        public string Id { get; set; }
        public string MappingId { get; set; }
        public string GroupId { get; set; }
        public int SequenceNumber { get; set; }
        public Dictionary<string, string> Texts { get; set; }
        public Dictionary<string, string> Descriptions { get; set; }
        public int QuestionType { get; set; }
        public string MasterQuestionId { get; set; }
        public System.DateTime? Updated { get; set; }
        public Settings Settings { get; set; }
        public bool IsSubQuestion { get; set; }
        public string SubQuestionGroupId { get; set; }
    }
}
