<%@ Control Language="C#" Inherits="UserControls_KnowledgeAttachment" %>
<asp:GridView ID="gvAttachment" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
    OnRowDataBound="gvAttachment_RowDataBound" OnRowDeleting="gvAttachment_RowDeleting">
    <Columns>
        <asp:TemplateField HeaderText="附件">
            <ItemTemplate><a href='<%# "/Upload/KnowledgeAdjunct/" + HttpUtility.UrlPathEncode(System.IO.Path.GetFileName(Eval("Address").ToString().Replace("\\", "/"))) %>' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="Size" HeaderText="大小(KB)" />
        <asp:CommandField HeaderText="删除" ShowDeleteButton="true" DeleteText="删除" />
    </Columns>
    <EmptyDataTemplate>没有附件。</EmptyDataTemplate>
</asp:GridView>
