<%@ Page Language="C#" Inherits="Knowledge_KnowledgeTransfer_E" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识转授</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>知识转授 <asp:Label ID="lblNav" runat="server" /></div>
    <asp:Panel ID="panelGrid" runat="server">
        <asp:RadioButton ID="rbtnApply" runat="server" GroupName="list" Text="申请转化的知识" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnApply_CheckedChanged" />
        <asp:RadioButton ID="rbtnTop20" runat="server" GroupName="list" Text="点击率最高的20条" AutoPostBack="true" OnCheckedChanged="rbtnTop20_CheckedChanged" />
        <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
        <asp:GridView ID="gvKnowledge" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
            OnRowDataBound="gvKnowledge_RowDataBound" OnRowEditing="gvKnowledge_RowEditing" OnRowDeleting="gvKnowledge_RowDeleting">
            <Columns>
                <asp:TemplateField HeaderText="选择">
                    <ItemTemplate> <asp:CheckBox ID="chkSel" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="标题">
                    <ItemTemplate><a href='KnowledgeInfo.aspx?id=<%# Eval("ID") %>&type=2' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="UserName" HeaderText="作者" />
                <asp:BoundField DataField="ClassName" HeaderText="类别" />
                <asp:BoundField DataField="CreateTime" HeaderText="发布时间" />
                <asp:BoundField DataField="ClickRate" HeaderText="点击数" />
                <asp:CommandField HeaderText="操作" ShowEditButton="true" EditText="转化" />
                <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
            </Columns>
            <EmptyDataTemplate>没有知识。</EmptyDataTemplate>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    </asp:Panel>
    <asp:Panel ID="panelAdd_Edit" runat="server" Visible="false">
        个人知识类别：<asp:Label ID="lblClassName_P" runat="server" /><br />
        企业知识类别：<asp:Label ID="lblClassName" runat="server" />
        <asp:Button ID="btnSelectClas" runat="server" Text="选择类别" OnClick="btnSelectClas_Click" />
        <asp:TextBox ID="txtClassID" runat="server" style="display:none" /><br />
        标题：<asp:TextBox ID="txtName" runat="server" MaxLength="200" Width="400px" /><br />
        内容：<br />
        <textarea id="txtDescription" runat="server" rows="12" cols="80"></textarea><br />
        <asp:TextBox ID="txtUserID" runat="server" style="display:none" />
        <asp:TextBox ID="txtUserName" runat="server" style="display:none" />
        <asp:TextBox ID="txtProductID" runat="server" style="display:none" />
        <asp:Panel ID="attatchList" runat="server">
            附件：
            <asp:Repeater ID="rptAttachmentList" runat="server">
                <ItemTemplate><a href='<%# "/Upload/KnowledgeAdjunct/" + HttpUtility.UrlPathEncode(System.IO.Path.GetFileName(Eval("Address").ToString().Replace("\\", "/"))) %>' target="_blank"><%# HttpUtility.HtmlEncode(Eval("Name")) %></a>（<%# Eval("Size") %>KB）<br /></ItemTemplate>
            </asp:Repeater>
        </asp:Panel>
        <asp:Button ID="btnSave" runat="server" Text="同意转为企业知识" OnClick="btnSave_Click" />
        <asp:Button ID="btnNotOK" runat="server" Text="不同意" OnClick="btnNotOK_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回列表" OnClick="btnReturn_Click" />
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
