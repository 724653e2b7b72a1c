using System.Data;
using System.Linq;

namespace Quariza.UAMS.Presentation
{
    /// <summary>
    /// A row per answer, in the answers' order, with its question's Id and Text for the challenge.
    /// </summary>
    public class QuestionAnswersDataView
    {
        private DataView m_DataView;

        public QuestionAnswersDataView(IQuestionAnswers questionAnswers)
        {
            m_DataView = QuestionsDataView.CreateDataView(questionAnswers.Cast<IQuestionAnswer>().Select(questionAnswer => (Question)questionAnswer.Question));
        }

        public DataView DataView
        {
            get { return m_DataView; }
        }
    }
}
