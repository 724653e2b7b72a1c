<%@ Page Language="C#" AutoEventWireup="true" Codebehind="LeftFrame.aspx.cs" Inherits="PasswordReset.LeftFrame" %>
<!DOCTYPE html>
<html>
<head><title>Announcements</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label ID="lblTitle" runat="server" /></h3>
<asp:Repeater ID="rptAnnouncements" runat="server">
<ItemTemplate>
<p><b><%# DataBinder.Eval(Container.DataItem, "Title") %></b><br />
<%# DataBinder.Eval(Container.DataItem, "Text") %></p>
</ItemTemplate>
</asp:Repeater>
</form>
</body>
</html>
