/*
 * Path segments for questionnaire, group, question, participant and answer resources, plus the all
 * and convertToPDF segments. Questionnaire alone carries a backend/ prefix, and the rest are
 * single segments.
 */
namespace SelreNex.LanvaRia.Libraries.SnapADDY
{
    public class SnapAddyEndpoints
    {
        public SnapAddyEndpoints()
        {
        }

        public static string Questionnaire = "backend/questionnaires";
        public static string Group = "group";
        public static string Question = "question";
        public static string QuestionOption = "questionOption";
        public static string Participant = "participant";
        public static string Participants = "participants";
        public static string Answer = "answer";
        public static string AnswerOption = "answerOption";

        public static string All = "all";
        public static string ConvertToPDF = "convertToPDF";
    }
}
