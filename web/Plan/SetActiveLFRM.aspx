<%@ Page Language="C#" Inherits="Plan_SetActiveLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>配置活动</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 学习活动、考试活动的编辑窗口；关闭后刷新本页的活动列表（btnBindData）。
        function showEdit(url) {
            window.open(url, "AddCourse", "width=760,height=560,scrollbars=yes");
        }
        function showExam(url) {
            window.open(url, "AddExam", "width=860,height=640,scrollbars=yes");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnAddCourse" runat="server" Text="添加学习活动" OnClick="btnAddCourse_Click" />
    <asp:Button ID="btnAddExam" runat="server" Text="添加考试活动" OnClick="btnAddExam_Click" />
    <asp:Button ID="btnBindData" runat="server" Text="刷新" OnClick="btnBindData_Click" />
    <asp:GridView ID="gvSelectedActivity" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowCommand="gvSelectedActivity_RowCommand" OnRowDataBound="gvSelectedActivity_RowDataBound" EmptyDataText="还没有活动">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="活动名称" />
            <asp:TemplateField HeaderText="活动类型">
                <ItemTemplate><asp:Label ID="lblType" runat="server" Text='<%# Eval("Type") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="配置编号">
                <ItemTemplate><asp:Label ID="lblAID" runat="server" Text='<%# Eval("ActivityID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="">
                <ItemTemplate><asp:Label ID="lblErr" runat="server" ForeColor="Red" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="编辑">
                <ItemTemplate><asp:LinkButton ID="lbtnEditActivity" runat="server" CommandName="editactivity" Text="编辑" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="删除">
                <ItemTemplate><asp:LinkButton ID="lbtnRemoveActivity" runat="server" CommandName="RemovActivity" Text="删除" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
