<%@ Page Language="C#" AutoEventWireup="true" Codebehind="Exit.aspx.cs" Inherits="PasswordReset.Exit" %>
<!DOCTYPE html>
<html>
<head><title>Exit</title>
<script type="text/javascript">
function CloseBrowser() { window.close(); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" /></p>
<p><asp:Label ID="lblMsgText" runat="server" /></p>
<asp:Button ID="btnReset" runat="server" OnClick="btnReset_Click" CausesValidation="false" />
<asp:Button ID="btnRegister" runat="server" OnClick="btnRegister_Click" CausesValidation="false" />
<asp:Button ID="btnCloseBrowser" runat="server" OnClick="btnCloseBrowser_Click" CausesValidation="false" />
</form>
</body>
</html>
