<%@ Page Language="C#" Inherits="SysManage_LogOperate" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>操作日志</title>
</head>
<body>
    <form id="form1" runat="server">
    操作时间：<input type="text" id="txtSTime" runat="server" /> 至 <input type="text" id="txtETime" runat="server" />（如 2030-01-31）
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvLogOperate" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" PagerSettings-Visible="false" OnRowDataBound="gvLogOperate_RowDataBound">
        <Columns>
            <asp:BoundField DataField="UserCName" HeaderText="操作人" />
            <asp:BoundField DataField="OperateName" HeaderText="操作" />
            <asp:BoundField DataField="ObjectName" HeaderText="对象" />
            <asp:BoundField DataField="OperateDetail" HeaderText="详细" />
            <asp:BoundField DataField="OperateDateTime" HeaderText="操作时间" />
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
