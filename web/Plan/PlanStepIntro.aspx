<%@ Page Language="C#" Inherits="Plan_PlanStepIntro" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>配置流程</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 条件编辑窗口；关闭后刷新本页（btnBindData）。
        function showEditCon(url) {
            window.open(url, "AddStepCon", "width=520,height=300");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    流程类型：
    <asp:RadioButton ID="rbtnFool" runat="server" GroupName="StepType" Text="松散型" AutoPostBack="true" OnCheckedChanged="rbtnFool_CheckedChanged" />
    <asp:RadioButton ID="rbtnSingle" runat="server" GroupName="StepType" Text="线型" AutoPostBack="true" OnCheckedChanged="rbtnFool_CheckedChanged" />
    <asp:RadioButton ID="rbtnMuti" runat="server" GroupName="StepType" Text="自定义型" AutoPostBack="true" OnCheckedChanged="rbtnFool_CheckedChanged" />
    <asp:Button ID="btnBindData" runat="server" Text="刷新" OnClick="btnBindData_Click" />
    <asp:Panel ID="PaneldlStep" runat="server">
        <asp:DataList ID="dlStep" runat="server" DataKeyField="ID" OnItemDataBound="dlStep_ItemDataBound" OnItemCommand="dlStep_ItemCommand">
            <ItemTemplate>
                第<asp:Label ID="lblStepNum" runat="server" Text='<%# Eval("sort") %>' />步：
                <asp:Label ID="lblActName" runat="server" Text='<%# Eval("ActName") %>' />
                <asp:Label ID="lblActivityType" runat="server" Text='<%# Eval("ActivityType") %>' Visible="false" />
                <asp:Label ID="lblGreaterEqual" runat="server" Text='<%# Eval("GreaterEqual") %>' Visible="false" />
                <asp:Label ID="lblLessThan" runat="server" Text='<%# Eval("LessThan") %>' Visible="false" />
                通过条件：<asp:Label ID="lblCon" runat="server" />
                <asp:LinkButton ID="lbtnEditCon" runat="server" CommandName="editcon" CommandArgument='<%# Eval("StepConditionId") %>' Text="修改条件" />
                <asp:LinkButton ID="lbtnUp" runat="server" CommandName="up" CommandArgument='<%# Eval("ID") %>' Text="上移" />
                <asp:LinkButton ID="lbtnDown" runat="server" CommandName="down" CommandArgument='<%# Eval("ID") %>' Text="下移" />
                <asp:Image ID="imgStepImg" runat="server" ImageUrl="../images/arrow.gif" AlternateText="↓" />
            </ItemTemplate>
        </asp:DataList>
    </asp:Panel>
    <asp:Panel ID="PanelFinishCon" runat="server">
        计划完成条件：
        <asp:Button ID="btnAddPlanFinishCon" runat="server" Text="添加完成条件" OnClick="btnAddPlanFinishCon_Click" />
        <asp:DataList ID="dlFinishCon" runat="server" OnItemCommand="dlFinishCon_ItemCommand">
            <ItemTemplate>
                <%# Eval("Filter") %>
                <asp:LinkButton ID="lbtnRemove" runat="server" CommandName="removefinishcon" CommandArgument='<%# Eval("ID") %>' Text="移除" OnClientClick="return confirm('您确定要移除此完成条件吗？');" />
            </ItemTemplate>
        </asp:DataList>
    </asp:Panel>
    </form>
</body>
</html>
