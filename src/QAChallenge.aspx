<%@ Page Language="C#" AutoEventWireup="true" Codebehind="QAChallenge.aspx.cs" Inherits="PasswordReset.QAChallenge" %>
<!DOCTYPE html>
<html>
<head><title>Security Questions</title></head>
<body onload="<%= m_FocusString %>">
<form id="Form1" runat="server">
<h2><asp:Label ID="lblTitle" runat="server" /></h2>
<p><asp:Label ID="lblTopText" runat="server" /></p>
<table>
<asp:Repeater ID="rptQuestionAnswer" runat="server">
<ItemTemplate>
<tr>
<td><%# DataBinder.Eval(Container.DataItem, "Text") %></td>
<td><asp:TextBox ID="tbAnswer" runat="server" /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="lblMessage" runat="server" /></p>
<asp:Button ID="btnContinue" runat="server" OnClick="btnFinish_Click" />
<asp:Button ID="btnBack" runat="server" OnClick="btnBack_Click" CausesValidation="false" />
</form>
</body>
</html>
