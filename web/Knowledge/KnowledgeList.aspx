<%@ Page Language="C#" Inherits="Knowledge_KnowledgeList" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识库</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged">
        <asp:ListItem Value="1" Text="企业知识" Selected="True" />
        <asp:ListItem Value="2" Text="个人知识" />
    </asp:RadioButtonList>
    <asp:DropDownList ID="ddlFieldName" runat="server">
        <asp:ListItem Value="k.Title" Text="标题" />
        <asp:ListItem Value="k.Keyword" Text="关键字" />
        <asp:ListItem Value="k.Content" Text="内容" />
    </asp:DropDownList>
    <asp:TextBox ID="txtFieldValue" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Panel ID="panelGrid" runat="server">
        <asp:Panel ID="Panel2" runat="server">
            <table>
                <tr>
                    <td valign="top">
                        <asp:XmlDataSource ID="XmlDataSource1" runat="server" EnableCaching="false" />
                        <asp:TreeView ID="tree" runat="server" DataSourceID="XmlDataSource1" ExpandDepth="-1" OnDataBound="tree_DataBound" OnSelectedNodeChanged="tree_SelectedNodeChanged">
                            <DataBindings>
                                <asp:TreeNodeBinding DataMember="node" TextField="name" ValueField="id" />
                            </DataBindings>
                            <SelectedNodeStyle BackColor="#e8f0f3" Font-Bold="true" />
                        </asp:TreeView>
                    </td>
                    <td valign="top">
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
                                <asp:BoundField DataField="ClickRate" HeaderText="点击数" />
                            </Columns>
                            <EmptyDataTemplate>没有知识。</EmptyDataTemplate>
                        </asp:GridView>
                        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="Panel1" runat="server" Visible="false">
            <asp:GridView ID="gvKnowledge_P" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvKnowledge_RowDataBound1">
                <Columns>
                    <asp:BoundField DataField="ClassName" HeaderText="类别" />
                    <asp:TemplateField HeaderText="标题">
                        <ItemTemplate> <asp:HyperLink ID="hlkKnowledgeTitle" runat="server" Text='<%# Eval("Title") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="作者">
                        <ItemTemplate><asp:HyperLink ID="hlkUserName" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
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
