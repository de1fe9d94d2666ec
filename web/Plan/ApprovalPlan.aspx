<%@ Page Language="C#" Inherits="Plan_ApprovalPlan" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划申请审核</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        function showInfo(planId, applyId) {
            window.open("lkPlanInfo.aspx?id=" + planId + "&ApplyID=" + applyId, "lkPlanInfo", "width=600,height=500");
        }
        // 查看窗口审核后刷新列表
        function refreshList() {
            document.getElementById("<%= btnArtRefresh.ClientID %>").click();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    计划名称：<asp:TextBox ID="txtName" runat="server" />
    审核状态：<asp:DropDownList ID="ddlState" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlState_SelectedIndexChanged">
        <asp:ListItem Value="-1" Text="全部" />
        <asp:ListItem Value="0" Text="未审核" Selected="True" />
        <asp:ListItem Value="1" Text="通过" />
        <asp:ListItem Value="2" Text="不通过" />
    </asp:DropDownList>
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Button ID="btnArtRefresh" runat="server" Text="刷新" OnClick="btnArtRefresh_Click" />
    <br />
    <asp:Button ID="btnBatch" runat="server" Text="批量通过" OnClick="btnBatch_Click" />
    <asp:Button ID="btnBatchNo" runat="server" Text="批量拒绝" OnClick="btnBatchNo_Click" />
    <asp:GridView ID="gvApplyPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="ApplyID,PlanID" AllowPaging="true" PageSize="10" EmptyDataText="没有计划申请"
        OnRowCommand="gvApplyPlan_RowCommand" OnRowDataBound="gvApplyPlan_RowDataBound">
        <PagerSettings Visible="false" />
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="UserID" HeaderText="申请人" />
            <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
            <asp:BoundField DataField="ApplyTime" HeaderText="申请时间" />
            <asp:BoundField DataField="ApplyTrainAetiology" HeaderText="申请理由" />
            <asp:BoundField DataField="EndTime" HeaderText="计划结束时间" DataFormatString="{0:yyyy/M/d}" />
            <asp:BoundField DataField="ApplyNum" HeaderText="通过/限定人数" />
            <asp:BoundField DataField="PassState" HeaderText="审核状态" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnYes" runat="server" CommandName="yes" Text="通过" />
                    <asp:LinkButton ID="lbtnNo" runat="server" CommandName="no" Text="不通过" />
                    <a href="javascript:showInfo(<%# Eval("PlanID") %>, <%# Eval("ApplyID") %>);">查看</a>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="divNum" runat="server" style="display:none">
        不通过原因：<asp:TextBox ID="txtCause" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /><br />
        <asp:Button ID="btnEnter" runat="server" Text="确定" OnClick="btnEnter_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </div>
    </form>
</body>
</html>
