<%@ Page Language="C#" AutoEventWireup="true" Inherits="ConMasWeb.Views.reportDetail" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>reportDetail</title></head>
<body>
<form id="form1" runat="server">
<p><%: label %> / <%: sheetNo %></p>
<% if (detail != null) { %><pre><%: detail.ToString() %></pre><% } %>
</form>
</body>
</html>
