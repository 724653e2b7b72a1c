<%@ Page Language="C#" AutoEventWireup="true" Codebehind="BottomFrame.aspx.cs" Inherits="PasswordReset.BottomFrame" %>
<!DOCTYPE html>
<html>
<head><title>Content</title></head>
<body>
<iframe id="frmBottom" src="<%= m_Target %>" width="100%" height="600" frameborder="0"></iframe>
</body>
</html>
