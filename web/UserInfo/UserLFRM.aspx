<%@ Page Language="C#" Inherits="UserInfo_UserLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理员列表</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：系统管理 &gt; 管理员列表</div>
    <div>
        部门：<asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" />
        姓名：<asp:TextBox ID="txtUser" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
        <asp:Button ID="btnAdd" runat="server" Text="新增用户" OnClick="btnAdd_Click" />
    </div>
    <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
        OnRowCommand="gvUser_RowCommand" OnRowDataBound="gvUser_RowDataBound" EmptyDataText="没有用户">
        <Columns>
            <asp:BoundField DataField="LoginName" HeaderText="登录名" />
            <asp:BoundField DataField="UserCName" HeaderText="姓名" />
            <asp:TemplateField HeaderText="性别">
                <ItemTemplate><%# "M".Equals(Eval("Sex")) ? "男" : "女" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# true.Equals(Eval("IsActive")) ? "激活" : "停用" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnUpd" runat="server" CommandName="upd" CommandArgument='<%# Eval("ID") %>' Text="编辑" />
                    <asp:LinkButton ID="lbtnRePwd" runat="server" CommandName="repwd" CommandArgument='<%# Eval("ID") %>' Text="还原密码"
                        OnClientClick="return confirm('确定将该用户的密码还原为初始密码吗？');" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
