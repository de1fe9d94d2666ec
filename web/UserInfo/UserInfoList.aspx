<%@ Page Language="C#" Inherits="UserInfo_UserInfoList" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>员工列表</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>当前位置：<asp:Label ID="lblnum" runat="server" Text="用户管理" /> &gt; 员工列表</div>
    <div>用户总数：<asp:Label ID="lblAllUser" runat="server" />　激活用户：<asp:Label ID="lblActiveUser" runat="server" /></div>
    <div>
        部门：<asp:DropDownList ID="ddlDepartment" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDepartment_SelectedIndexChanged" />
        姓名：<asp:TextBox ID="txtUser" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
        OnRowCommand="gvUser_RowCommand" OnRowDataBound="gvUser_RowDataBound" EmptyDataText="没有员工">
        <Columns>
            <asp:BoundField DataField="LoginName" HeaderText="登录名" />
            <asp:BoundField DataField="UserCName" HeaderText="姓名" />
            <asp:TemplateField HeaderText="性别">
                <ItemTemplate><%# "M".Equals(Eval("Sex")) ? "男" : "女" %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Email" HeaderText="电子邮件" />
            <asp:BoundField DataField="Phone" HeaderText="手机" />
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# true.Equals(Eval("IsActive")) ? "激活" : "停用" %></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
