<%@ Page Language="C#" AutoEventWireup="true" Codebehind="RegistrationWelcome.aspx.cs" Inherits="PasswordReset.RegistrationWelcome" %>
<!DOCTYPE html>
<html>
<head><title>Registration</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><b><asp:Label ID="lblTopTitle" runat="server" /></b></p>
<p><asp:Label ID="lblTopBody" runat="server" /></p>
<asp:Button ID="btnRegister" runat="server" OnClick="btnRegister_Click" />
</form>
</body>
</html>
