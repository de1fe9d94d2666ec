<%@ Page Language="C#" Inherits="Plan_TrainingPlanLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>管理培训计划</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript" src="/js/CheckSelect.js"></script>
    <script type="text/javascript">
        // 计划说明的浮动提示
        function showtip(text) {
            var tip = document.getElementById("tip");
            tip.innerHTML = text;
            tip.style.display = "block";
        }
        function hidetip() {
            document.getElementById("tip").style.display = "none";
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    计划类型：<asp:DropDownList ID="ddlPlanType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPlanType_SelectedIndexChanged" />
    计划名称：<asp:TextBox ID="txtPlanName" runat="server" />
    状态：<asp:DropDownList ID="ddlState" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <br />
    <asp:Button ID="btnAdd" runat="server" Text="新增计划" OnClick="btnAdd_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:GridView ID="gvTrainingPlan" runat="server" AutoGenerateColumns="false" DataKeyNames="PlanID" OnRowCommand="gvTrainingPlan_RowCommand" OnRowDataBound="gvTrainingPlan_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="PlanName" HeaderText="计划名称" />
            <asp:TemplateField HeaderText="计划说明">
                <ItemTemplate><asp:Label ID="lblDescrip" runat="server" Text='<%# Eval("Descrip") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="BeginTime" HeaderText="开始时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:BoundField DataField="EndTime" HeaderText="结束时间" DataFormatString="{0:yyyy年M月d日}" />
            <asp:TemplateField HeaderText="可报名">
                <ItemTemplate><asp:Label ID="lblIsCanApply" runat="server" Text='<%# Eval("IsCanApply") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="State" HeaderText="状态" HtmlEncode="false" />
            <asp:BoundField DataField="TypeName" HeaderText="计划类型" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" Text="编辑" />
                    <asp:LinkButton ID="lbtnAssign" runat="server" CommandName="assign" Text="目标人员" />
                    <asp:LinkButton ID="lbtnChangeState" runat="server" CommandName="change" CommandArgument='<%# Eval("State") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    <div id="tip" style="display:none; position:absolute; border:1px solid #999; background:#ffffe0;"></div>
    </form>
</body>
</html>
