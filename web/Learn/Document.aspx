<%@ Page Language="C#" Inherits="ASP.Learn_Document" %>
<form id="form1" runat="server"></form>
