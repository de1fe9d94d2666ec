<%@ Page Language="C#" Inherits="Repoort_PersonalPlan" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>培训计划</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gvTrainingPlan" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnRowDataBound="gvTrainingPlan_RowDataBound" EmptyDataText="没有培训计划">
            <PagerSettings Visible="false" />
            <Columns>
                <asp:TemplateField HeaderText="计划名称">
                    <ItemTemplate>
                        <asp:Image ID="ImageName" runat="server" />
                        <asp:Label ID="lblName" runat="server" Text='<%# Eval("PlanName") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="PlanTypeName" HeaderText="计划类别" />
                <asp:BoundField DataField="Desc" HeaderText="计划说明" />
                <asp:BoundField DataField="BeginTime" HeaderText="开始时间" />
                <asp:BoundField DataField="EndTime" HeaderText="结束时间" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
