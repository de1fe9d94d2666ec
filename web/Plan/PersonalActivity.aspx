<%@ Page Language="C#" Inherits="Plan_PersonalActivity" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划的活动</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>计划名称：</td><td><asp:Label ID="lblPlanName" runat="server" /></td></tr>
        <tr><td>计划类别：</td><td><asp:Label ID="lblPlanType" runat="server" /></td></tr>
        <tr><td>开始时间：</td><td><asp:Label ID="lblBeginTime" runat="server" /></td></tr>
        <tr><td>结束时间：</td><td><asp:Label ID="lblEndTime" runat="server" /></td></tr>
        <tr><td>计划简介：</td><td><asp:Label ID="lblDescrip" runat="server" /></td></tr>
    </table>
    课程 <asp:Label ID="lblCourseCount" runat="server" /> 个，考试 <asp:Label ID="lblExamCount" runat="server" /> 个，<asp:Label ID="lblHomeWork" runat="server" Text="作业" /> <asp:Label ID="lblHomeWorkCount" runat="server" />，线下活动 <asp:Label ID="lblOfflineCount" runat="server" /> 个
    <asp:GridView ID="gvActivitys" runat="server" AutoGenerateColumns="false" DataKeyNames="ActivityID,Condition,ID" EmptyDataText="没有活动"
        OnRowCommand="gvActivitys_RowCommand" OnRowDataBound="gvActivitys_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="活动名称">
                <ItemTemplate>
                    <%# Eval("Name") %>
                    <asp:Label ID="lblID" runat="server" Visible="false" Text='<%# Eval("ID") %>' />
                    <asp:Label ID="lblActivityID" runat="server" Visible="false" Text='<%# Eval("ActivityID") %>' />
                    <asp:Label ID="lblState" runat="server" Visible="false" Text='<%# Eval("State") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="type" HeaderText="活动类型" />
            <asp:TemplateField HeaderText="进入条件">
                <ItemTemplate><%# Convert.ToString(Eval("Condition")) == "" || Convert.ToString(Eval("Condition")) == "0" ? "无" : "有" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="完成情况">
                <ItemTemplate>
                    <asp:Label ID="lblProgress" runat="server" />
                    <asp:Label ID="lblResult" runat="server" Visible="false" Text='<%# Eval("Result") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="ibtnActivity" runat="server" CommandName="enter" CommandArgument='<%# Eval("type") %>' /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </form>
</body>
</html>
