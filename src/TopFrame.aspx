<%@ Page Language="C#" AutoEventWireup="true" Codebehind="TopFrame.aspx.cs" Inherits="PasswordReset.TopFrame" %>
<!DOCTYPE html>
<html>
<head><title>Header</title></head>
<body>
<form id="Form1" runat="server">
</form>
</body>
</html>
