/*
 * Plain data classes for an account's secret questions. A Question pairs an id with its text, and
 * an Answer holds typed text. A QuestionAnswer ties a question id, an answer, an order and an
 * account together. QuestionAnswers keeps these in insertion order and refuses a second answer to
 * the same question. QuestionGroup holds the questions that one challenge position offers, and
 * QuestionGroups lists those groups in order.
 */
using System.Collections;
using System.Collections.Generic;
using Quariza.UAMS.BusinessLogic;

namespace Quariza.UAMS
{
    public class Answer : IAnswer
    {
        private string m_Text;

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Question : IQuestion
    {
        private int m_Id;
        private string m_Text;

        public Question(int id, string text)
        {
            m_Id = id;
            m_Text = text;
        }

        public int Id
        {
            get { return m_Id; }
        }

        public string Text
        {
            get { return m_Text; }
        }
    }

    public class QuestionAnswer : IQuestionAnswer
    {
        private int m_QuestionId;
        private string m_QuestionText;
        /// <summary>
        /// Starts as a fresh Answer, so ReadQuestionAnswers can set Answer.Text directly without
        /// assigning an Answer first.
        /// </summary>
        private IAnswer m_Answer = new Answer();
        private int m_Order;
        private int m_UserAccountId;

        public int QuestionId
        {
            get { return m_QuestionId; }
            set { m_QuestionId = value; }
        }

        public IQuestion Question
        {
            // Each read builds a new Question from the id and the text set through QuestionText.
            // For an answer made by CreateQuestionAnswer, QuestionText is never set, so Text is
            // null.
            get { return new Question(m_QuestionId, m_QuestionText); }
        }

        /// <summary>
        /// Write-only and internal, so only code in this assembly, such as ReadQuestionAnswers,
        /// supplies the question's text.
        /// </summary>
        internal string QuestionText
        {
            set { m_QuestionText = value; }
        }

        public IAnswer Answer
        {
            get { return m_Answer; }
            set { m_Answer = value; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        public int UserAccountId
        {
            get { return m_UserAccountId; }
            set { m_UserAccountId = value; }
        }
    }

    /// <summary>
    /// An account's answers in their order; a question may be answered once.
    /// </summary>
    public class QuestionAnswers : IQuestionAnswers
    {
        private List<IQuestionAnswer> m_Items = new List<IQuestionAnswer>();

        public IQuestionAnswer this[int index]
        {
            get { return m_Items[index]; }
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public void Add(IQuestionAnswer questionAnswer)
        {
            // A linear scan over the items already added. For example, adding QuestionId 3 when an
            // item with 3 exists throws 6004 and leaves the collection unchanged.
            foreach(IQuestionAnswer item in m_Items)
            {
                if(item.QuestionId == questionAnswer.QuestionId)
                {
                    throw new BusinessLogicLayerException(6004);
                }
            }
            m_Items.Add(questionAnswer);
        }

        /// <summary>
        /// Yields items in insertion order, so a foreach follows Order whenever the answers were
        /// added sorted, as ReadQuestionAnswers does.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }
    }

    public class QuestionGroup : IQuestionGroup
    {
        private List<Question> m_Questions = new List<Question>();

        public List<Question> Questions
        {
            get { return m_Questions; }
        }
    }

    public class QuestionGroups : List<IQuestionGroup>, IQuestionGroups
    {
    }
}
