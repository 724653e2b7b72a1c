<%@ Page Language="C#" AutoEventWireup="true" Codebehind="GenericError.aspx.cs" Inherits="PasswordReset.GenericError" %>
<!DOCTYPE html>
<html>
<head><title>Error</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" Text="An error has occurred." /></p>
</form>
</body>
</html>
