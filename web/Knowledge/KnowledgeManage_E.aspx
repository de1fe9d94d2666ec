<%@ Page Language="C#" Inherits="Knowledge_KnowledgeManage_E" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControls/KnowledgeAttachment.ascx" TagName="KnowledgeAttachment" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>知识管理</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript" src="/js/CheckSelect.js"></script>
    <script type="text/javascript">
        // 上传附件窗口：上传完后由它回发 btnUpload 刷新附件列表
        function openUpload(page) {
            window.open(page + "?id=" + document.getElementById("txtProductID").value + "&type=1", "upload", "width=600,height=400");
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <div>企业知识 <asp:Label ID="lblNav" runat="server" /></div>
    <table>
        <tr>
            <td valign="top">
                <asp:XmlDataSource ID="XmlDataSource1" runat="server" EnableCaching="false" />
                <asp:TreeView ID="tree" runat="server" DataSourceID="XmlDataSource1" ExpandDepth="-1" OnDataBound="tree_DataBound" OnSelectedNodeChanged="tree_SelectedNodeChanged">
                    <DataBindings>
                        <asp:TreeNodeBinding DataMember="node" TextField="name" ValueField="id" />
                    </DataBindings>
                    <SelectedNodeStyle BackColor="#e8f0f3" Font-Bold="true" />
                </asp:TreeView>
            </td>
            <td valign="top">
                <asp:Panel ID="panelGrid" runat="server">
                    <asp:DropDownList ID="ddlFieldName" runat="server">
                        <asp:ListItem Value="Title" Text="标题" />
                        <asp:ListItem Value="Keyword" Text="关键字" />
                        <asp:ListItem Value="Content" Text="内容" />
                    </asp:DropDownList>
                    <asp:TextBox ID="txtFieldValue" runat="server" />
                    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
                    <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged">
                        <asp:ListItem Value="all" Text="所有知识" />
                        <asp:ListItem Value="CreateTime" Text="最新发布" />
                        <asp:ListItem Value="ClickRate" Text="点击率最高" />
                    </asp:RadioButtonList>
                    <br />
                    <asp:Button ID="btnAdd" runat="server" Text="添加知识" OnClick="btnAdd_Click" />
                    <asp:Button ID="btnBatchDel" runat="server" Text="删除所选" OnClick="btnBatchDel_Click" />
                    <asp:GridView ID="gvKnowledge" runat="server" AutoGenerateColumns="false" DataKeyNames="ID"
                        OnRowDataBound="gvKnowledge_RowDataBound" OnRowEditing="gvKnowledge_RowEditing" OnRowDeleting="gvKnowledge_RowDeleting">
                        <Columns>
                            <asp:TemplateField HeaderText="选择">
                                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /><asp:TextBox ID="txtUserID" runat="server" Text='<%# Eval("UserID") %>' Visible="false" /></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="标题">
                                <ItemTemplate><a href='KnowledgeInfo.aspx?id=<%# Eval("ID") %>&type=1&source=ke'><%# HttpUtility.HtmlEncode(Eval("Title")) %></a></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="ClassName" HeaderText="类别" />
                            <asp:BoundField DataField="UserName" HeaderText="发布人" />
                            <asp:BoundField DataField="CreateTime" HeaderText="发布时间" />
                            <asp:BoundField DataField="ClickRate" HeaderText="点击数" />
                            <asp:CommandField HeaderText="操作" ShowEditButton="true" EditText="编辑" ShowDeleteButton="true" DeleteText="删除" />
                        </Columns>
                        <EmptyDataTemplate>没有知识。</EmptyDataTemplate>
                    </asp:GridView>
                    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
                </asp:Panel>
                <asp:Panel ID="panelAdd_Edit" runat="server" Visible="false">
                    类别：<asp:Label ID="lblClassName" runat="server" />
                    <asp:Button ID="btnSelectClas" runat="server" Text="选择类别" OnClick="btnSelectClas_Click" />
                    <asp:TextBox ID="txtClassID" runat="server" style="display:none" /><br />
                    标题：<asp:TextBox ID="txtName" runat="server" MaxLength="200" Width="400px" /><br />
                    关键字：<asp:TextBox ID="txtKeyWord" runat="server" MaxLength="100" />
                    <asp:DropDownList ID="ddlKeyWord" runat="server" /><br />
                    内容：<br />
                    <textarea id="txtDescription" runat="server" rows="12" cols="80"></textarea><br />
                    <asp:TextBox ID="txtProductID" runat="server" style="display:none" />
                    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                    <asp:Button ID="btnAddGoOn" runat="server" Text="继续添加" OnClick="btnAddGoOn_Click" />
                    <asp:Button ID="btnReturn" runat="server" Text="返回列表" OnClick="btnReturn_Click" />
                    <br />
                    附件：<asp:Button ID="btnUpload" runat="server" Text="上传附件" OnClick="btnUpload_Click" OnClientClick="return openUpload('JqueryAdjunctUpload.aspx');" />
                    <a href="#" onclick="return openUpload('KnowledgeAdjunctUpload.aspx');">单个上传</a>
                    <uc:KnowledgeAttachment ID="KnowledgeAttachment" runat="server" />
                </asp:Panel>
            </td>
        </tr>
    </table>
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
    <div id="LayerOKConfirm" runat="server" style="display:none">
        保存成功！是否继续添加？
        <asp:Button ID="btnYes" runat="server" Text="继续添加" OnClick="btnYes_Click" />
        <asp:Button ID="btnNo" runat="server" Text="否，上传附件" OnClick="btnNo_Click" />
    </div>
    </form>
</body>
</html>
