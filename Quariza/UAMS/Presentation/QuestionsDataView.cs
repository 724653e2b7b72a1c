/*
 * Builds a one-table DataView of question Id and Text for binding. QuestionAnswersDataView reuses
 * CreateDataView.
 */
using System.Collections.Generic;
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
            // The cast requires the concrete QuestionGroup; any other IQuestionGroup throws
            // InvalidCastException.
            m_DataView = CreateDataView(((QuestionGroup)questionGroup).Questions);
        }

        internal static DataView CreateDataView(IEnumerable<Question> questions)
        {
            DataTable table = new DataTable("Question");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Text", typeof(string));
            foreach(Question question in questions)
            {
                table.Rows.Add(question.Id, question.Text);
            }
            // The default view of a new unsorted table, so rows keep the order of the input
            // sequence.
            return table.DefaultView;
        }

        public DataView DataView
        {
            get { return m_DataView; }
        }
    }
}
