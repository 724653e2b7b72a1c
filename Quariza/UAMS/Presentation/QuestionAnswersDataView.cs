using System.Data;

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
            DataTable table = new DataTable("QuestionAnswer");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Text", typeof(string));
            foreach(IQuestionAnswer questionAnswer in questionAnswers)
            {
                Question question = (Question)questionAnswer.Question;
                table.Rows.Add(question.Id, question.Text);
            }
            m_DataView = table.DefaultView;
        }

        public DataView DataView
        {
            get { return m_DataView; }
        }
    }
}
