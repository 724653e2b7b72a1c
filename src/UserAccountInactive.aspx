<%@ Page Language="C#" AutoEventWireup="true" Codebehind="UserAccountInactive.aspx.cs" Inherits="PasswordReset.UserAccountInactive" %>
<!DOCTYPE html>
<html>
<head><title>Account Inactive</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTop" runat="server" /></p>
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
