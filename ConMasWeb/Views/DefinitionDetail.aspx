<%@ Page Language="C#" AutoEventWireup="true" Inherits="ConMasWeb.Views.DefinitionDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>DefinitionDetail</title></head>
<body>
<form id="form1" runat="server">
<p><%: label %></p>
<% if (detail != null) { %><pre><%: detail.ToString() %></pre><% } %>
</form>
</body>
</html>
