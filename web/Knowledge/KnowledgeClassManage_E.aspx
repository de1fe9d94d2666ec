<%@ Page Language="C#" Inherits="KnowledgeClassManage_E" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>专业维护</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>企业知识类别</div>
    <asp:Button ID="btnAddRoot" runat="server" Text="添加一级类别" OnClick="btnAddRoot_Click" />
    <asp:Button ID="btnAddSub" runat="server" Text="添加下级类别" OnClick="btnAddSub_Click" />
    <asp:Button ID="btnModifyName" runat="server" Text="修改名称" OnClick="btnModifyName_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除类别" OnClick="btnDel_Click" OnClientClick="return confirm('您确定要删除选中的类别吗？');" />
    <asp:XmlDataSource ID="XmlDataSource1" runat="server" EnableCaching="false" />
    <asp:TreeView ID="tree" runat="server" DataSourceID="XmlDataSource1" ExpandDepth="-1" OnDataBound="tree_DataBound" OnSelectedNodeChanged="tree_SelectedNodeChanged">
        <DataBindings>
            <asp:TreeNodeBinding DataMember="node" TextField="name" ValueField="id" />
        </DataBindings>
        <SelectedNodeStyle BackColor="#e8f0f3" Font-Bold="true" />
    </asp:TreeView>
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="LayerShow" runat="server" style="display:none">
        类别名称：<asp:TextBox ID="txtClassName" runat="server" MaxLength="100" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </div>
    </form>
</body>
</html>
