/*
 * Data record tying one answer to its question, participant and parent question option through
 * string ids.
 */
namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class Answer
    {
        public string Id { get; set; }
        public string QuestionId { get; set; }
        public string ParticipantId { get; set; }
        public string ParentQuestionOptionId { get; set; }
    }
}
