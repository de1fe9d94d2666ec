<%@ Page Language="C#" Inherits="Knowledge_QuestionsManage_Admin" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>问题管理</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <script type="text/javascript" src="/js/CheckSelect.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div>问题管理</div>
    <table>
        <tr>
            <td id="ClassArea" runat="server" valign="top">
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
                        <asp:ListItem Value="Content" Text="内容" />
                    </asp:DropDownList>
                    <asp:TextBox ID="txtFieldValue" runat="server" />
                    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
                    <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged">
                        <asp:ListItem Value="All" Text="全部" Selected="True" />
                        <asp:ListItem Value="End" Text="已解决" />
                        <asp:ListItem Value="NotEnd" Text="未解决" />
                    </asp:RadioButtonList>
                    <asp:Button ID="btnBatchDel" runat="server" Text="批量删除" OnClick="btnBatchDel_Click" />
                    <asp:GridView ID="gvQuestion" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvQuestion_RowDataBound" OnRowEditing="gvQuestion_RowEditing" OnRowDeleting="gvQuestion_RowDeleting">
                        <Columns>
                            <asp:TemplateField HeaderText="选择">
                                <ItemTemplate>
                                    <asp:CheckBox ID="chkSel" runat="server" />
                                </ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="标题">
                                <ItemTemplate><a href='QuestionInfo.aspx?id=<%# Eval("ID") %>&amp;source=qma'><%# Eval("Title") %></a></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField HeaderText="类别" DataField="ClassName" />
                            <asp:BoundField HeaderText="提问人" DataField="UserName" />
                            <asp:TemplateField HeaderText="状态">
                                <ItemTemplate><%# Convert.ToInt32(Eval("IsEnd")) == 1 ? "已解决" : "未解决" %></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField HeaderText="提问时间" DataField="CreateTime" />
                            <asp:CommandField HeaderText="编辑" ShowEditButton="true" EditText="编辑" />
                            <asp:CommandField HeaderText="删除" ShowDeleteButton="true" DeleteText="删除" />
                        </Columns>
                    </asp:GridView>
                    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
                </asp:Panel>
                <asp:Panel ID="panelAdd_Edit" runat="server" Visible="false">
                    <div><asp:Label ID="lblNav" runat="server" /></div>
                    类别：<asp:Label ID="lblClassName" runat="server" />
                    <asp:Button ID="btnSelectClas" runat="server" Text="选择类别" OnClick="btnSelectClas_Click" /><br />
                    标题：<asp:TextBox ID="txtName" runat="server" MaxLength="200" /><br />
                    内容：<asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /><br />
                    <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                    <asp:Button ID="btnAddGoOn" runat="server" Text="继续添加" OnClick="btnAddGoOn_Click" />
                    <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
                </asp:Panel>
            </td>
        </tr>
    </table>
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="LayerShow" runat="server" style="display:none">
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
        保存成功，是否继续添加？
        <asp:Button ID="btnYes" runat="server" Text="是" OnClick="btnYes_Click" />
        <asp:Button ID="btnNo" runat="server" Text="否" OnClick="btnNo_Click" />
    </div>
    <div style="display:none">
        <asp:TextBox ID="txtClassID" runat="server" />
        <asp:TextBox ID="txtProductID" runat="server" />
    </div>
    </form>
</body>
</html>
