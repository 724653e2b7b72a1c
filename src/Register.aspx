<%@ Page Language="C#" AutoEventWireup="true" Codebehind="Register.aspx.cs" Inherits="PasswordReset.Register" %>
<%@ Register TagPrefix="qz" Namespace="Quariza.WebControls" Assembly="Quariza" %>
<!DOCTYPE html>
<html>
<head><title>Register</title></head>
<body id="pageBody" runat="server">
<form id="Form1" runat="server">
<qz:TimedNavigator ID="TimedNavigator1" runat="server" NavigateUrl="SessionTimedOut.aspx" />
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" /></p>
<p><asp:Label ID="lblEmailMessage" runat="server" /></p>
<p><asp:Label ID="lblEmail" runat="server" />
<asp:TextBox ID="tbEmail" runat="server" TabIndex="1" />
<asp:RequiredFieldValidator ID="tbEmailValidator" runat="server" ControlToValidate="tbEmail" /></p>
<p><asp:Label ID="lblMessage" runat="server" /></p>
<table>
<asp:Repeater ID="rptQuestionAnswer" runat="server">
<ItemTemplate>
<tr><td colspan="2"><asp:DropDownList ID="ddlQuestion" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="tbAnswer" runat="server" /></td>
<td><asp:RequiredFieldValidator ID="tbAnswerValidator" runat="server" ControlToValidate="tbAnswer" /></td></tr>
<tr><td><asp:TextBox ID="tbAnswerConfirm" runat="server" /></td>
<td><asp:RequiredFieldValidator ID="tbAnswerConfirmValidator" runat="server" ControlToValidate="tbAnswerConfirm" />
<asp:CompareValidator ID="cvAnswers" runat="server" ControlToValidate="tbAnswerConfirm" ControlToCompare="tbAnswer" /></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<asp:Button ID="btnContinue" runat="server" OnClick="btnContinue_Click" />
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
