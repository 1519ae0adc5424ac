<%@ Page Language="C#" AutoEventWireup="true" Inherits="ConMasWeb.Views.DefinitionList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>DefinitionList</title></head>
<body>
<form id="form1" runat="server">
<% if (dt != null) { %>
<table border="1">
<tr><% foreach (System.Data.DataColumn c in dt.Columns) { %><th><%: c.ColumnName %></th><% } %></tr>
<% foreach (System.Data.DataRow r in dt.Rows) { %><tr><% foreach (object v in r.ItemArray) { %><td><%: v %></td><% } %></tr><% } %>
</table>
<% } %>
</form>
</body>
</html>
