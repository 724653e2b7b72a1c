<%@ Page Language="C#" AutoEventWireup="true" Codebehind="Default.aspx.cs" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head><title>Start</title>
<meta http-equiv="refresh" content="0; url=PasswordResetContainer.aspx?Target=GettingStarted" />
</head>
<body>
<form id="form1" runat="server">
<p><a href="PasswordResetContainer.aspx?Target=GettingStarted">Continue</a></p>
</form>
</body>
</html>
