<%@ Control Language="C#" Inherits="UserControls_PDFreader" %>
<object data="<%= HttpUtility.HtmlAttributeEncode(_path) %>" type="application/pdf" width="100%" height="600">
    <embed src="<%= HttpUtility.HtmlAttributeEncode(_path) %>" type="application/pdf" width="100%" height="600"></embed>
</object>
