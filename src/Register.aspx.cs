using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;

using Quariza.UAMS;
using Quariza.UAMS.Presentation;
using Quariza.UAMS.BusinessLogic;
using Quariza.Utils;
using Quariza.WebControls;
using Utilities;

namespace PasswordReset
{
    /// <summary>
    /// Handles user registration when a user account either doesn't already exist, or exists but is deleted.
    /// </summary>
    public class Register : System.Web.UI.Page
    {
        /// <summary>
        /// Only set up in Page_Load when the view's TimeOut is above zero; otherwise it keeps its
        /// markup settings.
        /// </summary>
        protected TimedNavigator TimedNavigator1;

        /// <summary>
        /// Container for all the labels and controls on the form.
        /// </summary>
        protected
        System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopText;
        protected System.Web.UI.WebControls.Label lblEmailMessage;
        protected System.Web.UI.WebControls.Label lblEmail;
        protected System.Web.UI.WebControls.TextBox tbEmail;
        protected System.Web.UI.WebControls.RequiredFieldValidator tbEmailValidator;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.Repeater rptQuestionAnswer;
        protected System.Web.UI.WebControls.Button btnContinue;
        protected System.Web.UI.WebControls.Button btnExit;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pageBody;

        private string m_DomainName;
        private string m_UserName;

        /// <summary>
        /// An event handler for if the web page gets called again when the user opts to set QA later by 
        /// clicking on send email.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs before any Resources string is read below.
            Language.SetCultureInfo();

            // Session can be null when session state is unavailable, and the casts throw if a
            // non-string was stored. Response.Redirect ends the request, so nothing below runs
            // after it.
            try
            {
                m_DomainName = (string)Context.Session["DomainName"];
                m_UserName = (string)Context.Session["UserName"];
            }
            catch(Exception)
            {
                Response.Redirect("SessionExpired.aspx");
            }
            // Both names are required; a session holding only one of them is treated as expired.
            if(m_DomainName == null || m_UserName == null)
            {
                Response.Redirect("SessionExpired.aspx");
            }

            // web.config is read again on every request, postbacks included.
            string appDomainAppPath = HttpRuntime.AppDomainAppPath;
            Quariza.Utils.Configuration config = new Configuration(appDomainAppPath + "web.config");
            PresentationConfig presentationConfig = (PresentationConfig)config.GetConfig("Presentation/Views");
            ViewConfig viewConfig = (ViewConfig)presentationConfig.Views["Register"];
            // Zero and negative values both leave TimedNavigator1 untouched.
            if(viewConfig.TimeOut > 0)
            {
                // Setting TimeOut == 0 indicates that input times should be unlimited.
                TimedNavigator1.TimeOut = viewConfig.TimeOut;
                TimedNavigator1.ParentBody = pageBody;
            }
            
            this.lblTitle.Text = Resources.RegisterStrings.lblTitle;
            
            string logonName = m_DomainName + "\\" + m_UserName;
            this.lblTopText.Text = string.Format(Resources.RegisterStrings.lblTopText, logonName);
            this.lblEmailMessage.Text = Resources.RegisterStrings.lblEmailMessage;
            this.lblEmail.Text = Resources.RegisterStrings.lblEmail;
            this.lblMessage.Text = Resources.RegisterStrings.lblQAMessage;
            
            this.btnContinue.Text = Resources.RegisterStrings.btnContinue;
            this.btnExit.Text = Resources.RegisterStrings.btnExit;
            this.rptQuestionAnswer.EnableViewState = true;
            this.tbEmailValidator.ErrorMessage = Resources.RegisterStrings.errFieldRequired;

            // Only the first request binds the rows. On postback the repeater and its dropdowns
            // come back from view state, so btnContinue_Click reads the user's choices and not a
            // fresh binding.
            if(!IsPostBack )
            {
                // Gets the available questions, binds the question entries to the repeater rptQuestionAnswer
                // and sets the QuestionsDataView property of each byQuestionId 
                BusinessSystem businessSystem = new BusinessSystem(config);

                // For an account that already exists, the stored address is offered as the
                // default. For a new user the box stays empty.
                IUserAccount userAccount = businessSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);
                if(userAccount != null)
                {
                    tbEmail.Text = userAccount.EmailAddress;
                }

                IQuestionGroups questionGroups = businessSystem.GetQuestionGroups();
                rptQuestionAnswer.DataSource = questionGroups;
                rptQuestionAnswer.DataBind();
                // Pairs each repeater item with questionGroups[index]. This relies on the repeater
                // making one item per group, in data source order.
                int index = 0;
                // Each row takes three tab indexes. With three groups the rows use 2 to 10,
                // Continue gets 11 and Exit 12.
                short tabOrder = 2;
                foreach(RepeaterItem itemQA in rptQuestionAnswer.Items)
                {
                    QuestionsDataView viewQuestions = new QuestionsDataView(questionGroups[index]);

                    // The item template must contain every control ID looked up here. A missing
                    // one makes FindControl return null, and the next property set throws.
                    DropDownList ddlQuestion = (DropDownList)itemQA.FindControl("ddlQuestion");
                    ddlQuestion.TabIndex = tabOrder++;
                    TextBox tbAnswer = (TextBox)itemQA.FindControl("tbAnswer");
                    tbAnswer.TabIndex = tabOrder++;
                    TextBox tbAnswerConfirm = (TextBox)itemQA.FindControl("tbAnswerConfirm");
                    tbAnswerConfirm.TabIndex = tabOrder++;
                    RequiredFieldValidator tbAnswerValidator = (RequiredFieldValidator)itemQA.FindControl("tbAnswerValidator");
                    RequiredFieldValidator tbAnswerConfirmValidator = (RequiredFieldValidator)itemQA.FindControl("tbAnswerConfirmValidator");
                    CompareValidator cvAnswer = (CompareValidator)itemQA.FindControl("cvAnswers");

                    tbAnswerValidator.ErrorMessage = Resources.RegisterStrings.errFieldRequired;
                    tbAnswerValidator.Display = ValidatorDisplay.Dynamic;
                    tbAnswerValidator.EnableClientScript = true;
                    tbAnswerConfirmValidator.ErrorMessage = Resources.RegisterStrings.errFieldRequired;
                    tbAnswerConfirmValidator.Display = ValidatorDisplay.Dynamic;
                    tbAnswerConfirmValidator.EnableClientScript = true;
                    cvAnswer.ErrorMessage = Resources.RegisterStrings.errFieldMismatch;
                    cvAnswer.Display = ValidatorDisplay.Dynamic;
                    cvAnswer.EnableClientScript = true;

                    ddlQuestion.EnableViewState = true;
                    ddlQuestion.DataSource = viewQuestions.DataView;
                    ddlQuestion.DataTextField = "Text";
                    ddlQuestion.DataValueField = "Id";
                    ddlQuestion.DataBind();

                    // Row n preselects the nth question so the rows start on different questions.
                    // A row whose list is shorter falls back to the first entry. For example, the
                    // third row (index 2) with two questions selects index 0.
                    if(index < ddlQuestion.Items.Count)
                    {
                        ddlQuestion.SelectedIndex = index;
                    }
                    else
                    {
                        ddlQuestion.SelectedIndex = 0;
                    }
                    ++index;
                }
                this.btnContinue.TabIndex = tabOrder++;
                this.btnExit.TabIndex = tabOrder;
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// This method is the event handler for web page initialization.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        /// <summary>
        /// Invoked on pressing OK button to update the Email address and Question Answer pairs given 
        /// by the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnContinue_Click(object sender, System.EventArgs e)
        {
            // Page_Load has already run for this postback, so m_DomainName and m_UserName are set
            // and checked here.
            IUserAccount userAccount = null;
            string appDomainAppPath = HttpRuntime.AppDomainAppPath;
            Quariza.Utils.Configuration config = new Configuration(appDomainAppPath + "web.config");
            BusinessSystem businessSystem = new BusinessSystem(config);

            // Resets any error text and colour left over from an earlier submission.
            lblMessage.Text = Resources.RegisterStrings.lblQAMessage;
            lblMessage.ForeColor = Color.Black;

            // Check that the answers are identical.
            bool isAnswerMatch = true;
            // Every row is checked before deciding. The comparison ignores case, so "Blue" and
            // "blue" count as matching. One mismatch returns before any account lookup or save.
            foreach(RepeaterItem itemQA in rptQuestionAnswer.Items)
            {
                TextBox tbAnswer = (TextBox)itemQA.FindControl("tbAnswer");
                TextBox tbAnswerConfirm = (TextBox)itemQA.FindControl("tbAnswerConfirm");
                if(string.Compare(tbAnswer.Text, tbAnswerConfirm.Text, true) != 0)
                {
                    isAnswerMatch = false;
                }
            }
            if(!isAnswerMatch)
            {
                lblMessage.Text = Resources.RegisterStrings.errAnswerMismatch;
                lblMessage.ForeColor = Color.Red;
                return;
            }

            // Check for user's presence in account tree.
            userAccount = businessSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);
            // The account is read again after UpdateRegistrationStatus. The email and the answers
            // below go on that second instance.
            if(userAccount != null)
            {
                userAccount.UpdateRegistrationStatus();
                userAccount = businessSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);
                userAccount.EmailAddress = tbEmail.Text;
            }
            else
            {
                // A failure here goes to GenericError with CreateUserAccountFailure.
                try
                {
                    // User does not exist in account tree, so it's a first-time registration.
                    userAccount = businessSystem.CreateUserAccount();
                    userAccount.DomainName = m_DomainName;
                    userAccount.UserName = m_UserName;
                    userAccount.EmailAddress = tbEmail.Text;
                }
                catch(Exception)
                {
                    Context.Session["ErrorCode"] = (int)ErrorCodes.CreateUserAccountFailure;
                    Response.Redirect("GenericError.aspx");
                }
            }

            // Loop through each question and answer pair, and add it to the user account.
            short orderCounter = 0;
            // Order runs 0, 1, 2 and so on in repeater row order, whichever question each row
            // holds.
            foreach(RepeaterItem itemQA in rptQuestionAnswer.Items)
            {
                // Get references to the text box and dropdown list.
                DropDownList ddlQuestion = (DropDownList)itemQA.FindControl("ddlQuestion");
                TextBox tbAnswer = (TextBox)itemQA.FindControl("tbAnswer");
                TextBox tbAnswerConfirm = (TextBox)itemQA.FindControl("tbAnswerConfirm");

                // Create new Answer and QuestionAnswer objects, and add the answer and question data.
                IAnswer answer = new Answer();
                answer.Text = tbAnswer.Text;
                IQuestionAnswer questionAnswer = businessSystem.CreateQuestionAnswer();
                // The value is the question Id bound through DataValueField.
                questionAnswer.QuestionId = Int32.Parse(ddlQuestion.SelectedItem.Value);
                questionAnswer.Answer = answer;

                // Add order data as well, so that the user can't choose questions in any order, and still
                // get them in the same order back.
                questionAnswer.Order = orderCounter++;

                // Add the new QuestionAnswer to the UserAccount object's Questions collection.
                try
                {
                    // Error 6004 marks a repeated question. It returns before Save, so nothing
                    // from this submission is stored. Any other code, or any other exception, goes
                    // to GenericError.
                    userAccount.QuestionAnswers.Add(questionAnswer);
                }
                catch(BusinessLogicLayerException exc)
                {
                    if(exc.ErrorCode == 6004)
                    {
                        lblMessage.Text = Resources.RegisterStrings.errDuplicateQuestion;
                        lblMessage.ForeColor = Color.Red;
                        return;
                    }
                    Context.Session["ErrorCode"] = (int)ErrorCodes.CreateUserAccountFailure;
                    Response.Redirect("GenericError.aspx");
                }
                catch(Exception)
                {
                    Context.Session["ErrorCode"] = (int)ErrorCodes.CreateUserAccountFailure;
                    Response.Redirect("GenericError.aspx");
                }
            }

            // Save the new Email address and Question Answer Pairs by calling Save on the UserAccount object.
            try
            {
                userAccount.Save();
            }
            catch(BusinessLogicLayerException exc)
            {
                // 6002 is passed through unchanged for GenericError to handle. Every other code
                // becomes CreateUserAccountFailure.
                switch(exc.ErrorCode)
                {
                case 6002:
                    // Allow the GenericError page to deal with it.
                    Context.Session["ErrorCode"] = exc.ErrorCode;
                    Response.Redirect("GenericError.aspx");
                    break;
                default:
                    Context.Session["ErrorCode"] = (int)ErrorCodes.CreateUserAccountFailure;
                    Response.Redirect("GenericError.aspx");
                    break;
                }
            }
            catch(Exception)
            {
                Context.Session["ErrorCode"] = (int)ErrorCodes.CreateUserAccountFailure;
                Response.Redirect("GenericError.aspx");
            }
            
            // Only reached when Save did not throw, since each redirect above ends the request.
            Response.Redirect("RegistrationSuccessful.aspx");
        }

        /// <summary>
        /// End the current web session and force the user to close both windows.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnExit_Click(object sender, System.EventArgs e)
        {
            // RemoveAll clears the values for the rest of this request. Abandon ends the session
            // once the request completes.
            Context.Session.RemoveAll();
            Context.Session.Abandon();
            Response.Redirect("Exit.aspx");
        }

        protected new DefaultProfile Profile
        {
            get { return (DefaultProfile) Context.Profile; }
        }

        protected new ASP.global_asax ApplicationInstance
        {
            get { return (ASP.global_asax) Context.ApplicationInstance; }
        }
    }
}
