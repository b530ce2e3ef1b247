/*
 * Plain data record for one exam item: a question, a proposed answer and whether that answer is
 * correct, all set by the constructor and mutable afterward.
 */
namespace BlitzCards.PrintTemplates.Exam
{
    public class YesNo
    {
        #region Properties

        public string Question { get; set; }
        public string Answer { get; set; }
        public bool IsCorrect { get; set; }

        #endregion

        #region Constructors
        
        public YesNo(string question, string answer, bool isCorrect)
        {
            Question = question;
            Answer = answer;
            IsCorrect = isCorrect;
        }

        #endregion
    }
}
