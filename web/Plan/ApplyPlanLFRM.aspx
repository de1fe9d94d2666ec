<%@ Page Language="C#" Inherits="Plan_ApplyPlanLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>申请计划</title>
</head>
<body>
    <form id="form1" runat="server">
    计划类别：<asp:DropDownList ID="ddlState" runat="server" />
    计划名称：<asp:TextBox ID="txtName" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" AllowPaging="true" PageSize="10" EmptyDataText="没有可申请的计划"
        OnRowDataBound="gvPlan_RowDataBound" OnRowCommand="gvPlan_RowCommand">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
            <asp:BoundField DataField="TypeName" HeaderText="计划类别" />
            <asp:BoundField DataField="Descrip" HeaderText="计划简介" />
            <asp:BoundField DataField="BeginTime" HeaderText="开始时间" DataFormatString="{0:yyyy/M/d}" />
            <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy/M/d}" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnLook" runat="server" CommandName="look" Text="查看" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
