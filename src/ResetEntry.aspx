<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ResetEntry.aspx.cs" Inherits="PasswordReset.ResetEntry" %>
<!DOCTYPE html>
<html>
<head><title>Reset Password</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><b><asp:Label ID="lblTopTitle" runat="server" /></b></p>
<p><asp:Label ID="lblTopBody" runat="server" /></p>
<p><b><asp:Label ID="lblPanelTitle" runat="server" /></b></p>
<table>
<tr><td><asp:Label ID="lblDomainName" runat="server" /></td><td><asp:TextBox ID="tbDomainName" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblUserName" runat="server" /></td><td><asp:TextBox ID="tbUserName" runat="server" /></td></tr>
</table>
<p><asp:Label ID="lblPanelFooter" runat="server" /></p>
<asp:Button ID="btnContinue" runat="server" OnClick="btnContinue_Click" />
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
