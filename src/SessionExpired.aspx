<%@ Page Language="C#" AutoEventWireup="true" Codebehind="SessionExpired.aspx.cs" Inherits="PasswordReset.SessionExpired" %>
<!DOCTYPE html>
<html>
<head><title>Session Expired</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" /></p>
<asp:Button ID="btnReset" runat="server" OnClick="btnReset_Click" />
<asp:Button ID="btnRegister" runat="server" OnClick="btnRegister_Click" />
</form>
</body>
</html>
