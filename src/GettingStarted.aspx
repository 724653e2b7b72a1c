<%@ Page Language="C#" AutoEventWireup="true" Codebehind="GettingStarted.aspx.cs" Inherits="PasswordReset.GettingStarted" %>
<!DOCTYPE html>
<html>
<head><title>Getting Started</title></head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblMsg" runat="server" /></p>
<table>
<tr>
<td><asp:ImageButton ID="ibtnRegister" runat="server" ImageUrl="images/blank.gif" Width="32" Height="32" /></td>
<td><b><asp:Label ID="lblRegistration" runat="server" /></b><br /><asp:Label ID="lblRegistrationBody" runat="server" /></td>
</tr>
<tr>
<td><asp:ImageButton ID="ibtnResetPassword" runat="server" ImageUrl="images/blank.gif" Width="32" Height="32" /></td>
<td><b><asp:Label ID="lblUnlock" runat="server" /></b><br /><asp:Label ID="lblUnlockBody" runat="server" /></td>
</tr>
<tr>
<td><asp:ImageButton ID="ibtnUpdateRegistration" runat="server" ImageUrl="images/blank.gif" Width="32" Height="32" /></td>
<td><b><asp:Label ID="lblUpdateRegistration" runat="server" /></b><br /><asp:Label ID="lblUpdateRegistrationBody" runat="server" /></td>
</tr>
</table>
</form>
</body>
</html>
