<%@ Page Language="C#" AutoEventWireup="true" Codebehind="PasswordResetContainer.aspx.cs" Inherits="PasswordReset.PasswordResetContainer" %>
<!DOCTYPE html>
<html>
<head><title>Password Reset</title></head>
<body>
<form id="Form1" runat="server">
<input type="hidden" id="hfHelpDeskURL" runat="server" />
<input type="hidden" id="hfTitle" runat="server" />
<script type="text/javascript">
document.title = document.getElementById('hfTitle').value;
</script>
<p><a href="#" onclick="window.open(document.getElementById('hfHelpDeskURL').value); return false;">Help</a></p>
<iframe id="frmTop" src="TopFrame.aspx" width="100%" height="100" frameborder="0"></iframe>
<table width="100%">
<tr>
<td width="25%" valign="top"><iframe id="frmLeft" src="LeftFrame.aspx" width="100%" height="600" frameborder="0"></iframe></td>
<td valign="top"><iframe id="frmMain" src="BottomFrame.aspx?Target=<%= HttpUtility.UrlEncode(Request.QueryString["Target"]) %>" width="100%" height="620" frameborder="0"></iframe></td>
</tr>
</table>
</form>
</body>
</html>
