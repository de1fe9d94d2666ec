<%@ Page Language="C#" Inherits="Repoort_OrgUser" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>单位学习记录</title>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <div>
        用户总数：<asp:Label ID="lblAllUser" runat="server" />
        有效用户数：<asp:Label ID="lblActiveUser" runat="server" />
    </div>
    <div>
        机构类型：<asp:DropDownList ID="ddlTree" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTree_SelectedIndexChanged" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gvOrg" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvOrg_RowDataBound" OnRowCommand="gvOrg_RowCommand" EmptyDataText="没有该类型的机构">
        <Columns>
            <asp:TemplateField HeaderText="机构">
                <ItemTemplate>
                    <%# Eval("CName") %>
                    <asp:Label ID="lblOrgId" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
                    <asp:Label ID="lblOrgTypeID" runat="server" Text='<%# Eval("TypeID") %>' Visible="false" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="用户数">
                <ItemTemplate><asp:Label ID="lblTotalUser" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="有效用户数">
                <ItemTemplate><asp:Label ID="lblAUser" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="占全部有效用户">
                <ItemTemplate><asp:Label ID="lblProgress" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
