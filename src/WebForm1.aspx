<%@ Page Language="C#" AutoEventWireup="true" Codebehind="WebForm1.aspx.cs" Inherits="PasswordReset.WebForm1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<p><asp:Label ID="lblProductName" runat="server" /></p>
<p><asp:Label ID="lblLicensesUsed" runat="server" /></p>
<p><asp:Label ID="lblCopyrightText" runat="server" /></p>
<p><asp:Label ID="lblTrademark" runat="server" /></p>
<asp:ImageButton ID="OkButton" runat="server" ImageUrl="images/blank.gif" Width="32" Height="32" />
</form>
</body>
</html>
