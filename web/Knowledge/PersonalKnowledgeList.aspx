<%@ Page Language="C#" Inherits="PersonalKnowledgeList" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>个人知识</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>个人知识</div>
    <asp:DropDownList ID="ddlFieldName" runat="server">
        <asp:ListItem Value="k.Title" Text="标题" />
        <asp:ListItem Value="k.Keyword" Text="关键字" />
        <asp:ListItem Value="k.Content" Text="内容" />
    </asp:DropDownList>
    <asp:TextBox ID="txtFieldValue" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Panel ID="panelGrid" runat="server">
        <asp:Panel ID="Panel2" runat="server" Visible="false">
            <asp:TreeView ID="tree" runat="server" OnDataBound="tree_DataBound" OnSelectedNodeChanged="tree_SelectedNodeChanged" />
            <asp:GridView ID="gvKnowledge" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvKnowledge_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="类别" />
                    <asp:TemplateField HeaderText="标题">
                        <ItemTemplate> <asp:HyperLink ID="hlkKnowledgeTitle" runat="server" Text='<%# Eval("Title") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="发布时间">
                        <ItemTemplate><%# Eval("CreateTime") %><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="UserName" HeaderText="作者" />
                </Columns>
            </asp:GridView>
            <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
        </asp:Panel>
        <asp:Panel ID="Panel1" runat="server">
            <asp:GridView ID="gvKnowledge_P" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvKnowledge_RowDataBound1">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="类别" />
                    <asp:TemplateField HeaderText="标题">
                        <ItemTemplate> <asp:HyperLink ID="hlkKnowledgeTitle" runat="server" Text='<%# Eval("Title") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="作者">
                        <ItemTemplate><asp:Label ID="lblUserName" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="CreateTime" HeaderText="发布时间" />
                    <asp:BoundField DataField="ClickRate" HeaderText="点击数" />
                </Columns>
                <EmptyDataTemplate>没有知识。</EmptyDataTemplate>
            </asp:GridView>
            <webdiyer:AspNetPager ID="myAspNetPager1" runat="server" OnPageChanging="AspNetPager1_PageChanging1" />
        </asp:Panel>
    </asp:Panel>
    </form>
</body>
</html>
