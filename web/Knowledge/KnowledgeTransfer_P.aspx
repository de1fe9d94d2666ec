<%@ Page Language="C#" Inherits="Knowledge_KnowledgeTransfer_P" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>转为个人知识</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Panel ID="panelAdd_Edit" runat="server">
        问题类别：<asp:Label ID="lblClassName_Q" runat="server" /><br />
        知识类别：<asp:Label ID="lblClassName" runat="server" />
        <asp:Button ID="btnSelectClas" runat="server" Text="选择类别" OnClick="btnSelectClas_Click" />
        <asp:TextBox ID="txtClassID" runat="server" style="display:none" /><br />
        标题：<asp:TextBox ID="txtName" runat="server" MaxLength="200" Width="400px" /><br />
        内容：<br />
        <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /><br />
        <asp:TextBox ID="txtProductID" runat="server" style="display:none" />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
    </asp:Panel>
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="LayerShow" runat="server" style="display:none">
        请选择类别：
        <asp:XmlDataSource ID="XmlDataSource2" runat="server" EnableCaching="false" />
        <asp:TreeView ID="TreeView1" runat="server" DataSourceID="XmlDataSource2" ExpandDepth="-1" OnDataBound="tree_DataBound1" OnSelectedNodeChanged="tree_SelectedNodeChanged1">
            <DataBindings>
                <asp:TreeNodeBinding DataMember="node" TextField="name" ValueField="id" />
            </DataBindings>
            <SelectedNodeStyle BackColor="#e8f0f3" Font-Bold="true" />
        </asp:TreeView>
        <asp:Button ID="btnSelectClass" runat="server" Text="确定" OnClick="btnSelectClass_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
    </div>
    </form>
</body>
</html>
