using System.Data;

namespace Quariza.UAMS.Presentation
{
    /// <summary>
    /// The questions of one group, with columns Id and Text.
    /// </summary>
    public class QuestionsDataView
    {
        private DataView m_DataView;

        public QuestionsDataView(IQuestionGroup questionGroup)
        {
            DataTable table = new DataTable("Question");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Text", typeof(string));
            foreach(Question question in ((QuestionGroup)questionGroup).Questions)
            {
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
