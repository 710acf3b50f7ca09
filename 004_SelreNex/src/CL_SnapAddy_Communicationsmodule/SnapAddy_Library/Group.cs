/*
 * Data record for a question group within a questionnaire, ordered by SequenceNumber, with
 * string-keyed titles, untyped settings values and a sub-group flag.
 */
using System;
using System.Collections.Generic;

namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Group
    {
        public string Id { get; set; }
        public string QuestionnaireId { get; set; }
        public Int32 SequenceNumber { get; set; }
        public Dictionary<string, string> Titles { get; set; }
        public Dictionary<string, object> Settings { get; set; }
        public Boolean IsSubQuestionGroup { get; set; }
    }
}
