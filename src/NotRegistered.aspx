<%@ Page Language="C#" AutoEventWireup="true" Codebehind="NotRegistered.aspx.cs" Inherits="PasswordReset.NotRegistered" %>
<!DOCTYPE html>
<html>
<head><title>Not Registered</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><b><asp:Label ID="lblTopTitle" runat="server" /></b></p>
<p><asp:Label ID="lblTopBody" runat="server" /></p>
<asp:Button ID="btnRegister" runat="server" OnClick="btnRegister_Click" />
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
