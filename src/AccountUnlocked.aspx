<%@ Page Language="C#" AutoEventWireup="true" Codebehind="AccountUnlocked.aspx.cs" Inherits="PasswordReset.AccountUnlocked" %>
<%@ Register TagPrefix="qz" Namespace="Quariza.WebControls" Assembly="Quariza" %>
<!DOCTYPE html>
<html>
<head><title>Account Unlocked</title></head>
<body id="pageBody" runat="server">
<form id="Form1" runat="server">
<qz:TimedNavigator ID="TimedNavigator1" runat="server" NavigateUrl="SessionTimedOut.aspx" />
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><b><asp:Label ID="lblTopTitle" runat="server" /></b></p>
<p><asp:Label ID="lblTopBody" runat="server" /></p>
<asp:Button ID="btnReset" runat="server" OnClick="btnReset_Click" />
<asp:Button ID="btnExit" runat="server" OnClick="btnExit_Click" CausesValidation="false" />
</form>
</body>
</html>
