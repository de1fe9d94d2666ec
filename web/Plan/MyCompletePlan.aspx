<%@ Page Language="C#" Inherits="Plan_MyCompletePlan" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>已完成的计划</title>
    <script type="text/javascript">
        function showWindow(url) {
            window.open(url, "PersonalActivity", "width=800,height=600,scrollbars=yes");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:GridView ID="gvMyPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" EmptyDataText="没有已完成的计划"
        OnRowDataBound="gvMyPlan_RowDataBound" OnRowCommand="gvMyPlan_RowCommand">
        <Columns>
            <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
            <asp:BoundField DataField="Name" HeaderText="计划类别" />
            <asp:BoundField DataField="BeginTime" HeaderText="开始时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnSee" runat="server" CommandName="see" Text="查看" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
