<%@ Page Language="C#" AutoEventWireup="true" Codebehind="ResetSuccessful.aspx.cs" Inherits="PasswordReset.ResetSuccessful" %>
<!DOCTYPE html>
<html>
<head><title>Reset Successful</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><b><asp:Label ID="lblTopTitle" runat="server" /></b></p>
<p><asp:Label ID="lblTopBody" runat="server" /></p>
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
