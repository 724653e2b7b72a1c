/*
 * Lets a user whose domain and name are held in session change the stored e-mail address and
 * security questions and answers. Page_Load runs on every request: it checks the session, applies
 * the view's idle timeout from web.config, sets the text and creates the business system object.
 * Only on the first request does it load the account and bind one question row per question group.
 * btnContinue_Click relies on that Load work having run earlier in the same request, since the
 * fields it reads do not survive between requests. It checks each answer against its confirmation,
 * then either overwrites the existing answers by row position or adds new ones, and saves the
 * account.
 */
namespace PasswordReset
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
    using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using Quariza.Utils;
	using Quariza.UAMS;
	using Quariza.UAMS.BusinessLogic;
	using Quariza.UAMS.Presentation;

	public class UpdateRegistration : System.Web.UI.Page
	{
		protected BusinessSystem m_BizSystem;
		protected IUserAccount m_UserAccount;
		private string m_DomainName;
		private string m_UserName;
		private Configuration m_Configuration;
		protected Quariza.WebControls.TimedNavigator TimedNavigator1;
		protected System.Web.UI.WebControls.Label lblTitle;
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
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Get the current culture info set based on the browser language setting
			Utilities.Language.SetCultureInfo();

			// Get the Domain Name and the User Name from the session object
			try
			{
				// A missing session key yields null rather than an exception, so the catch only
				// covers a missing session itself; null names are sent on below.
				m_DomainName = (string)HttpContext.Current.Session["DomainName"];
				m_UserName = (string)HttpContext.Current.Session["UserName"];
			}
			catch
			{
				Response.Redirect("SessionExpired.aspx");
			}
			// Both names must be present; redirecting here ends the response, so nothing below
			// runs without them, including a button's click handler.
			if (m_DomainName == null || m_UserName == null)
			{
				Response.Redirect("SessionExpired.aspx");
			}

			m_Configuration = new Configuration(HttpRuntime.AppDomainAppPath + "web.config");

            PresentationConfig config = (PresentationConfig)m_Configuration.GetConfig("Presentation/Views");
            ViewConfig viewConfig = (ViewConfig)config.Views["UpdateRegistration"];
            // A timeout of zero or less leaves the timed navigator unconfigured.
            if (viewConfig.TimeOut > 0)
            {
               this.TimedNavigator1.TimeOut = viewConfig.TimeOut;
               this.TimedNavigator1.ParentBody = this.pageBody;
            }

			// Display text
			this.lblTitle.Text = Resources.UpdateRegistrationStrings.lblTitle;
			string sDomainAndName = m_DomainName + "\\" + m_UserName;
			this.lblTopText.Text = string.Format(PasswordReset.Resources.UpdateRegistrationStrings.lblTopText, sDomainAndName);
			this.lblMessage.Text = PasswordReset.Resources.UpdateRegistrationStrings.lblQAMessage;
			this.lblEmailMessage.Text = Resources.UpdateRegistrationStrings.lblEmailMessage;
			this.lblEmail.Text = PasswordReset.Resources.UpdateRegistrationStrings.lblEmail;
			this.btnExit.Text = PasswordReset.Resources.UpdateRegistrationStrings.btnExit;
			this.btnContinue.Text = PasswordReset.Resources.UpdateRegistrationStrings.btnContinue;
			// Keeping view state on the repeater lets its rows and typed values be rebuilt on
			// postback, where no data binding takes place, so btnContinue_Click can read them.
			this.rptQuestionAnswer.EnableViewState = true;
			this.tbEmailValidator.ErrorMessage = Resources.UpdateRegistrationStrings.errFieldRequired;
			
			// This object is created on every request, not only the first, because
			// btnContinue_Click uses it and Load runs before the click handler.
			m_BizSystem = new Quariza.UAMS.BusinessLogic.BusinessSystem(m_Configuration);			


			// if is not post back then load the form
			if (!IsPostBack)
			{
				IQuestionGroups questionGroups =  m_BizSystem.GetQuestionGroups();
				m_UserAccount = m_BizSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);
				// The account must be found first because its Id selects the stored answers; a
				// null result is handled below as an account with no answers yet.
				IQuestionAnswers currentAnswers = m_BizSystem.GetQuestionsAndAnswersForUserAccount(m_UserAccount.Id);
				
                this.tbEmail.Text = m_UserAccount.EmailAddress;

				// Load the questions
				this.rptQuestionAnswer.DataSource = questionGroups;
				this.rptQuestionAnswer.DataBind();
				
				int counter = 0;
                // Tab order starts at 2. With saved answers each row takes three stops (question,
                // answer, confirmation), so three rows give 2-4, 5-7 and 8-10, and the buttons get
                // 11 and 12. Without saved answers each row takes one stop, giving 2, 3 and 4,
                // then 5 and 6.
                short tabIndex = 2;
				foreach (RepeaterItem r in this.rptQuestionAnswer.Items)
				{
					// Repeater rows follow the data source order, so row n gets the questions of
					// group n.
					QuestionsDataView qdv = new QuestionsDataView(questionGroups[counter]);
					DropDownList ddlQuestion = (DropDownList) r.FindControl("ddlQuestion");
					ddlQuestion.TabIndex = tabIndex++;
					ddlQuestion.DataSource = qdv.DataView;
					ddlQuestion.DataTextField = "Text";
					ddlQuestion.DataValueField = "Id";
					ddlQuestion.DataBind();

					// The answer boxes' tab order and validator text are set only for an account
					// that already has answers.
					if (currentAnswers != null)
					{
						TextBox tbAnswer = (TextBox) r.FindControl("tbAnswer");
						TextBox tbConfirmAnswer = (TextBox) r.FindControl("tbConfirmAnswer");
						// The saved question is taken by the same position, so row n shows the
						// question of the account's n-th stored answer.
						int questionId = m_UserAccount.QuestionAnswers[counter].Question.Id;
                        tbAnswer.TabIndex = tabIndex++;
                        tbConfirmAnswer.TabIndex = tabIndex++;
						RequiredFieldValidator tbAnswerValidator = (RequiredFieldValidator)r.FindControl("tbAnswerValidator");
						RequiredFieldValidator tbAnswerConfirmValidator = (RequiredFieldValidator)r.FindControl("tbAnswerConfirmValidator");
						CompareValidator cvAnswers = (CompareValidator)r.FindControl("cvAnswers");
						tbAnswerValidator.ErrorMessage = Resources.UpdateRegistrationStrings.errFieldRequired;
						tbAnswerValidator.Display = ValidatorDisplay.Dynamic;
						tbAnswerValidator.EnableClientScript = true;
						tbAnswerConfirmValidator.ErrorMessage = Resources.UpdateRegistrationStrings.errFieldRequired;
						tbAnswerConfirmValidator.Display = ValidatorDisplay.Dynamic;
						tbAnswerConfirmValidator.EnableClientScript = true;
						cvAnswers.ErrorMessage = Resources.UpdateRegistrationStrings.errFieldMismatch;
						cvAnswers.Display = ValidatorDisplay.Dynamic;
						cvAnswers.EnableClientScript = true;

						// Set the chosen question
						int tempcounter = 0;
						// Selects the item whose Id equals the saved question; if none matches,
						// the list keeps its default selection.
						foreach (ListItem item in ddlQuestion.Items)
						{
							if (int.Parse(item.Value) == questionId)
							{
								ddlQuestion.SelectedIndex = tempcounter;
							}

							tempcounter++;
						}
					}
					else
					{
						// Without saved answers, row n preselects the n-th question of its list so
						// the rows start on different questions. When the list is shorter, for
						// example counter 3 with two items, it falls back to the first question.
						if (counter < ddlQuestion.Items.Count)
						{
							ddlQuestion.SelectedIndex = counter;
						}
						else
						{
							ddlQuestion.SelectedIndex = 0;
						}
					}

					counter++;
				}

				// Setting last two TabIndex values.
                this.btnContinue.TabIndex = tabIndex++;
                this.btnExit.TabIndex = tabIndex;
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion

		/// <summary>
		/// Page_Load has already run for this postback and restored the names and the business
		/// system. The account is looked up again rather than kept from the first request.
		/// </summary>
		protected void btnContinue_Click(object sender, System.EventArgs e)
		{
			// Get the user account
			IUserAccount userAccount = m_BizSystem.FindUserAccountByDomainAndName(m_DomainName, m_UserName);

			// verify the answers
			bool answersMatched = true;
			foreach (RepeaterItem r in this.rptQuestionAnswer.Items)
			{
				TextBox tbAnswer = (TextBox) r.FindControl("tbAnswer");
				TextBox tbConfirmAnswer = (TextBox) r.FindControl("tbConfirmAnswer");

				// The comparison ignores case. Every row is checked, and any mismatch stops the
				// method before anything is changed, including the e-mail address.
				if (String.Compare(tbAnswer.Text, tbConfirmAnswer.Text, true) != 0)
				{
					answersMatched = false;
				}
			}

			if (!answersMatched)
			{
				this.lblMessage.Text = PasswordReset.Resources.UpdateRegistrationStrings.errAnswerMismatch;
				return;
			}


			IQuestionAnswers currentAnswers = m_BizSystem.GetQuestionsAndAnswersForUserAccount(userAccount.Id);
			// The new address is only set on the object here; the Save call below stores it.
			userAccount.EmailAddress = tbEmail.Text;
			int counter = 0;
			// Update Answers.
			if (currentAnswers != null)
			{
				// Existing answers are overwritten by row position, using the question Id from the
				// selected list value and the new answer text.
				foreach (RepeaterItem r in this.rptQuestionAnswer.Items)
				{
					DropDownList ddlQuestion = (DropDownList) r.FindControl("ddlQuestion");
					TextBox tbAnswer = (TextBox) r.FindControl("tbAnswer");

					userAccount.QuestionAnswers[counter].QuestionId = int.Parse(ddlQuestion.SelectedItem.Value);
					userAccount.QuestionAnswers[counter].Answer.Text = tbAnswer.Text;
				
					counter++;
				}
			}
			else
			{
				foreach (RepeaterItem r in this.rptQuestionAnswer.Items)
				{
					DropDownList ddlQuestion = (DropDownList) r.FindControl("ddlQuestion");
					TextBox tbAnswer = (TextBox)r.FindControl("tbAnswer");
					IAnswer answer = new Answer();
					answer.Text = tbAnswer.Text;
					IQuestionAnswer qa = m_BizSystem.CreateQuestionAnswer();
					qa.UserAccountId = userAccount.Id;
					qa.QuestionId = int.Parse(ddlQuestion.SelectedItem.Value);
					qa.Answer = answer;
					// Post-increment gives the new entries the orders 0, 1, 2 and so on, in row
					// order.
					qa.Order = counter++;
					try
					{
						userAccount.QuestionAnswers.Add(qa);
					}
					catch (BusinessLogicLayerException ex)
					{
						// Error code 6004 is treated as a duplicate question. Other codes from Add
						// go to GenericError.aspx as on save.
						if (ex.ErrorCode == 6004)
						{
							// Error code 6004 from Add returns before Save, so the account is not
							// saved.
							this.lblMessage.Text = Resources.UpdateRegistrationStrings.errDuplicateQuestion;
							this.lblMessage.ForeColor = System.Drawing.Color.Red;
							return;
						}
						HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Registration;
						Response.Redirect("GenericError.aspx");
					}
				}
			}

			// Save the question Answers.
			try
			{
				// Saves the e-mail address and the answers together; only a successful save
				// reaches the redirect to RegistrationSuccessful.aspx.
				userAccount.Save();
			}
			catch(BusinessLogicLayerException ex)
			{
				// The same duplicate check applies on save. Any other BusinessLogicLayerException
				// goes to GenericError.aspx.
				if (ex.ErrorCode == 6004)
				{
					this.lblMessage.Text = Resources.UpdateRegistrationStrings.errDuplicateQuestion;
					this.lblMessage.ForeColor = System.Drawing.Color.Red;
					return;
				}
				HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Registration;
				Response.Redirect("GenericError.aspx");
			}
			catch
			{
				// Any other exception from Save also goes to the generic error page with the
				// registration code.
				HttpContext.Current.Session["ErrorCode"] = (int)ErrorCode.Registration;
				Response.Redirect("GenericError.aspx");
			}

			Response.Redirect("RegistrationSuccessful.aspx");		
		}

		protected void btnExit_Click(object sender, System.EventArgs e)
		{
			// now clear out the session
			HttpContext.Current.Session.RemoveAll();
			// RemoveAll clears the values at once, while Abandon ends the session after the
			// request. Because Page_Load runs first, an already expired session goes to
			// SessionExpired.aspx instead of Exit.aspx.
			HttpContext.Current.Session.Abandon();

			Response.Redirect("Exit.aspx");
		}
	}
}
