<%@ Control Language="C#" Inherits="Knowledge_MultipleUpload" %>
<input type="file" id="File1" runat="server" multiple="multiple" />
