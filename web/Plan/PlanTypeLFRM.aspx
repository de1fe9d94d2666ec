<%@ Page Language="C#" Inherits="Plan_PlanTypeLFRM" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划类型</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript">
        // 打开类型编辑窗口：id 为 0 新增，否则修改该类型。
        function showEdit(id) {
            window.open("PlanTypeEFRM.aspx?id=" + id, "PlanTypeEFRM", "width=420,height=200");
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>计划类型设置</div>
    <asp:Button ID="btnAddRoot" runat="server" Text="新增类型" OnClick="btnAddRoot_Click" />
    <asp:Button ID="btnModifyName" runat="server" Text="修改名称" OnClick="btnModifyName_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除类型" OnClick="btnDel_Click" OnClientClick="return confirm('您确定要删除选中的类型吗？');" />
    <asp:Button ID="btnBindData" runat="server" Text="刷新" OnClick="btnBindData_Click" />
    <asp:TextBox ID="txtPlanTypetID" runat="server" />
    <asp:XmlDataSource ID="XmlDataSource1" runat="server" EnableCaching="false" />
    <asp:TreeView ID="tree" runat="server" DataSourceID="XmlDataSource1" ExpandDepth="-1" OnDataBound="tree_DataBound" OnSelectedNodeChanged="tree_SelectedNodeChanged">
        <DataBindings>
            <asp:TreeNodeBinding DataMember="node" TextField="name" ValueField="id" />
        </DataBindings>
        <SelectedNodeStyle BackColor="#e8f0f3" Font-Bold="true" />
    </asp:TreeView>
    </form>
</body>
</html>
