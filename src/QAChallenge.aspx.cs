/*
 * Runs the security-question challenge for the account named by the DomainName and UserName
 * session entries. On every request, Page_Load redirects to SessionExpired.aspx if either entry is
 * missing and loads the account through BusinessSystem. On the first request it binds the
 * account's questions to the repeater, numbers the answer boxes' tab order and builds a focus
 * script. btnFinish_Click copies the typed answers into that account by position and authenticates
 * them. It then records ChallengePassed and moves on to password reset, unlocks a locked account,
 * or reports a disabled account or wrong answers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Quariza.Utils;
using Quariza.UAMS;
using Quariza.UAMS.BusinessLogic;
using Quariza.UAMS.Presentation;

namespace PasswordReset
{
    public class QAChallenge : System.Web.UI.Page, IRequiresSessionState
    {
        protected System.Web.UI.WebControls.Label lblTitle;
        protected System.Web.UI.WebControls.Label lblTopText;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.Repeater rptQuestionAnswer;
        protected System.Web.UI.WebControls.Button btnContinue;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// Reloaded in every Page_Load, which runs before click handlers, so btnFinish_Click works
        /// on the account loaded in the same request.
        /// </summary>
        protected BusinessSystem m_BizSystem;
        protected IUserAccount m_UserAccount;
        private string m_DomainName = null;
        private string m_UserName = null;
        /// <summary>
        /// Only the first-request branch assigns this, so it stays null on postbacks.
        /// </summary>
        protected string m_FocusString = null;

        protected new System.Web.Profile.DefaultProfile Profile
        {
            get
            {
                return (System.Web.Profile.DefaultProfile)this.Context.Profile;
            }
        }
        protected new ASP.global_asax ApplicationInstance
        {
            get
            {
                return (ASP.global_asax)this.Context.ApplicationInstance;
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Utilities.Language.SetCultureInfo();

            try
            {
                // A session value that is not a string makes the cast throw InvalidCastException,
                // which is caught and sent to SessionExpired.aspx.
                m_DomainName = (string)HttpContext.Current.Session["DomainName"];
                m_UserName = (string)HttpContext.Current.Session["UserName"];
            }
            catch (System.Exception) 
            {
                Response.Redirect("SessionExpired.aspx");
            }
            // Response.Redirect(url) ends the request, so nothing below runs unless both names are
            // present.
            if (m_DomainName == null || m_UserName == null)
            {
                Response.Redirect("SessionExpired.aspx");
            }

            string dir = System.Web.HttpRuntime.AppDomainAppPath;
            Configuration config = new Configuration(dir + "web.config");

            lblTitle.Text = Resources.QAChallengeStrings.lblTitle;
            // The names are HTML-encoded because a Label writes its text as markup; the resource
            // parts and the <b> tags go in unencoded.
            lblTopText.Text = Resources.QAChallengeStrings.lblTopText1 + @" <b>" + HttpUtility.HtmlEncode(m_DomainName + @"\" + m_UserName) + @"</b>" + Resources.QAChallengeStrings.lblTopText2;
            btnBack.Text = Resources.QAChallengeStrings.btnBack;
            btnContinue.Text = Resources.QAChallengeStrings.btnContinue;
            m_BizSystem = new BusinessSystem(config);
            m_UserAccount = m_BizSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);

            // btnFinish_Click assumes repeater item i corresponds to QuestionAnswers[i], so the
            // rows must come from this view in list order.
            QuestionAnswersDataView questionAnswersView = new QuestionAnswersDataView(m_UserAccount.QuestionAnswers);

            // Binding happens only on the first request; on a postback btnFinish_Click reads the
            // answer boxes as they were posted.
            if (!IsPostBack)
            {
                rptQuestionAnswer.DataSource = questionAnswersView.DataView;
				rptQuestionAnswer.DataBind();

				//Tab Focus
                short i = 1;
                // notAnswered is cleared after the first item, so the ID kept is always that of
                // the first row's box. With three rows the boxes get TabIndex 1, 2 and 3, and
                // focus goes to the box with TabIndex 1.
                bool notAnswered = true;
                string firstNotAnsweredID = null;

                foreach (System.Web.UI.WebControls.RepeaterItem item in rptQuestionAnswer.Items)
                {
                    // Every item template must contain a TextBox with ID tbAnswer; otherwise
                    // FindControl returns null and the TabIndex assignment throws
                    // NullReferenceException.
                    System.Web.UI.WebControls.TextBox textBox =(System.Web.UI.WebControls.TextBox)item.FindControl(@"tbAnswer");
                    textBox.TabIndex = i++;

                    //Set autofocus on first unanswered question
					if(notAnswered) 
					{
						firstNotAnsweredID = textBox.ClientID;
						notAnswered = false;
					}//if not answered
                }//foreach 
                // With no rows, firstNotAnsweredID stays null and the focus script remains empty.
                m_FocusString = string.Empty ;
                if (firstNotAnsweredID != null)
                {
                    // The script addresses the box through its ClientID, the ID the browser sees,
                    // not the server ID tbAnswer.
                    m_FocusString = @"document.all." + firstNotAnsweredID + @".focus();";
                }
            }//if
        }//Page_Load


        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary> 
        ///     Required method for Designer support - do not modify 
        ///     the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {

        }


        protected void btnFinish_Click(object sender, System.EventArgs e)
        {
            // Put user account info back into object.
            int i = 0;
            // Answers are written back by position: the second repeater item's text goes into
            // QuestionAnswers[1].
            foreach (System.Web.UI.WebControls.RepeaterItem item in rptQuestionAnswer.Items)
            {
                System.Web.UI.WebControls.TextBox textBox =
                    (System.Web.UI.WebControls.TextBox)item.FindControl(@"tbAnswer");
                m_UserAccount.QuestionAnswers[i++].Answer.Text = textBox.Text;
            }

            // The answers set on the account above are what this SecretData authentication runs
            // against; the second argument is empty.
            if (m_UserAccount.Authenticate(AuthenticationType.SecretData, "") == true)
            {
                // ResetPassword.aspx resets only the account named here.
                HttpContext.Current.Session["ChallengePassed"] = m_DomainName + @"\" + m_UserName;
                // The true default is never relied on after a failure, because the catch redirects
                // and ends the request.
                bool isLocked = true;

                try
                {
                    isLocked = m_UserAccount.IsLocked();
                }
                catch
                {
                    HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.UnlockAccount;
                    Response.Redirect("GenericError.aspx");
                }

                // A correct answer leads to one of three places: ResetPassword.aspx if unlocked,
                // AccountUnlocked.aspx after a successful Unlock, or GenericError.aspx with code
                // 5002 if the lock check or Unlock throws.
                if (isLocked == false)
                {
                    Response.Redirect("ResetPassword.aspx");
                }
                else
                {
                    try
                    {
                        m_UserAccount.Unlock();
                    }
                    catch
                    {
                        HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.UnlockAccount;
                        Response.Redirect("GenericError.aspx");
                    }
                    // ChallengePassed stays in session here as well, even though this path does
                    // not go to ResetPassword.aspx.
                    Response.Redirect("AccountUnlocked.aspx");
                }
            }
            else
            {
                // If the QA failed because of an administrator disabled password.
                bool enabled = true;
                // A failure to read IsEnabled is reported with the same UnlockAccount code, 5002,
                // as the lock errors.
                try
                {
                    enabled = m_UserAccount.IsEnabled;
                }
                catch
                {
                    HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.UnlockAccount;
                    Response.Redirect("GenericError.aspx");
                }
                // Because the redirect ends the request, the wrong-answers message below appears
                // only for enabled accounts.
                if (enabled == false)
                {
                    Response.Redirect("UserAccountDisabled.aspx");
                }

                // Failed because of wrong answers
                lblMessage.Text = Resources.QAChallengeStrings.txtIncorrect;
            }
        }

        /// <summary>
        /// Returns to ResetEntry.aspx without clearing the session, so DomainName and UserName
        /// remain set.
        /// </summary>
        protected void btnBack_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ResetEntry.aspx");
        }
    }
}
