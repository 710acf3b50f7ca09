/*
 * Data record for one chosen option within an answer, linked by string ids to the answer and to a
 * question option, with free text alongside.
 */
namespace CL_SnapAddy_Communicationsmodule.SnapAddy_Library
{
    public class AnswerOption
    {
        public string Id { get; set; }
        public string AnswerId { get; set; }
        public string QuestionOptionId { get; set; }
        public string Text { get; set; }
        public string Titles { get; set; }
        public string ParentQuestionOptionId { get; set; }
    }
}
