<%@ Page Language="C#" Inherits="Knowledge_PersonalQuestionsList" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>TA的问题</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>TA的问题 <asp:Button ID="btnQuestionCenter" runat="server" Text="问答中心" OnClick="btnQuestionCenter_Click" /></div>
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
                <asp:Panel ID="panelGrid" runat="server">
                    <asp:DropDownList ID="ddlFieldName" runat="server">
                        <asp:ListItem Value="Title" Text="标题" />
                        <asp:ListItem Value="Content" Text="内容" />
                    </asp:DropDownList>
                    <asp:TextBox ID="txtFieldValue" runat="server" />
                    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
                    <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged">
                        <asp:ListItem Value="All" Text="全部" Selected="True" />
                        <asp:ListItem Value="End" Text="已解决" />
                        <asp:ListItem Value="NotEnd" Text="未解决" />
                    </asp:RadioButtonList>
                    <asp:GridView ID="gvQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvQuestion_RowDataBound">
                        <Columns>
                            <asp:TemplateField HeaderText="标题">
                                <ItemTemplate><a href='QuestionInfo.aspx?id=<%# Eval("ID") %>&amp;source=qp&amp;userid=<%# Eval("UserID") %>'><%# Eval("Title") %></a></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField HeaderText="类别" DataField="ClassName" />
                            <asp:TemplateField HeaderText="提问人">
                                <ItemTemplate><asp:Label ID="lblUserName" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="状态">
                                <ItemTemplate><%# Convert.ToInt32(Eval("IsEnd")) == 1 ? "已解决" : "未解决" %></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField HeaderText="提问时间" DataField="CreateTime" />
                        </Columns>
                    </asp:GridView>
                    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
                </asp:Panel>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
