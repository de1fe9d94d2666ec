<%@ Page Language="C#" Inherits="Plan_PersonalPlans" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>参与的计划</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Label ID="lblnum" runat="server" /><br />
    计划名称：<asp:TextBox ID="txtName" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:GridView ID="gvTrainingPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" EmptyDataText="没有参与的计划"
        OnRowCommand="gvTrainingPlan_RowCommand" OnRowDataBound="gvTrainingPlan_RowDataBound">
        <Columns>
            <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
            <asp:TemplateField HeaderText="计划类别 / 简介">
                <ItemTemplate>
                    <%# Eval("PlanType") %>：<%# GetDes(Convert.ToString(Eval("Descrip"))) %>
                    <asp:Label ID="lblBeginTime" runat="server" Visible="false" Text='<%# Eval("BeginTime") %>' />
                    <asp:Label ID="lblEndTime" runat="server" Visible="false" Text='<%# Eval("EndTime") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="BeginTime" HeaderText="开始时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="ibtn" runat="server" CommandName="enter" Text="进入" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
