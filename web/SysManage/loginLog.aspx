<%@ Page Language="C#" Inherits="SysManage_loginLog" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>登录日志</title>
</head>
<body>
    <form id="form1" runat="server">
    登录时间：<input type="text" id="txtStartDate" runat="server" /> 至 <input type="text" id="txtEndDate" runat="server" />（如 2030-01-31）
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvLog" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" PagerSettings-Visible="false">
        <Columns>
            <asp:BoundField DataField="UserID" HeaderText="用户编号" />
            <asp:BoundField DataField="loginTime" HeaderText="登录时间" />
            <asp:BoundField DataField="Browser" HeaderText="浏览器" />
            <asp:BoundField DataField="IP" HeaderText="IP 地址" />
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
