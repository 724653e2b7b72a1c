<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ResetPassword.aspx.cs" Inherits="PasswordReset.ResetPassword" %>
<%@ Register TagPrefix="qz" Namespace="Quariza.WebControls" Assembly="Quariza" %>
<!DOCTYPE html>
<html>
<head><title>Reset Password</title></head>
<body id="pageBody" runat="server">
<form id="Form1" runat="server">
<qz:TimedNavigator ID="TimedNavigator1" runat="server" NavigateUrl="SessionTimedOut.aspx" />
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" /></p>
<p><b><asp:Label ID="lblPanelTitle" runat="server" /></b></p>
<p><asp:Label ID="lblMessage" runat="server" /></p>
<table>
<tr><td><asp:Label ID="lblNewPassword" runat="server" /></td><td><asp:TextBox ID="tbNewPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td><asp:Label ID="lblConfirmPassword" runat="server" /></td><td><asp:TextBox ID="tbConfirmPassword" runat="server" TextMode="Password" /></td></tr>
</table>
<p><asp:Label ID="lblPasswordPolicy" runat="server" /></p>
<asp:Button ID="btnContinue" runat="server" OnClick="btnContinue_Click" />
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
