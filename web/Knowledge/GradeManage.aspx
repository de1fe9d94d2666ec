<%@ Page Language="C#" Inherits="Knowledge_GradeManage" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>职工等级设置</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblNav" runat="server" /></div>
    <asp:Panel ID="panelGrid" runat="server">
        <asp:Button ID="btnAdd" runat="server" Text="添加等级" OnClick="btnAdd_Click" />
        <asp:GridView ID="gvGrade" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowDataBound="gvGrade_RowDataBound" OnRowEditing="gvGrade_RowEditing" OnRowDeleting="gvGrade_RowDeleting">
            <Columns>
                <asp:TemplateField HeaderText="选择">
                    <ItemTemplate>
                        <asp:CheckBox ID="chkSel" runat="server" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField HeaderText="等级" DataField="Rank" />
                <asp:BoundField HeaderText="名称" DataField="Name" />
                <asp:BoundField HeaderText="积分下限" DataField="LowLimit" />
                <asp:BoundField HeaderText="积分上限" DataField="HighLimit" />
                <asp:CommandField HeaderText="操作" ShowEditButton="true" EditText="编辑" ShowDeleteButton="true" DeleteText="删除" />
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </asp:Panel>
    <asp:Panel ID="panelAdd_Edit" runat="server" Visible="false">
        等级：<asp:Label ID="lblRank" runat="server" /><br />
        名称：<asp:TextBox ID="txtName" runat="server" MaxLength="100" /><br />
        积分范围：<asp:Label ID="lblLowLimit" runat="server" /> 至 <asp:TextBox ID="txtHighLimit" runat="server" /><br />
        <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
        <asp:Button ID="btnAddGoOn" runat="server" Text="继续添加" OnClick="btnAddGoOn_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
    </asp:Panel>
    <div style="display:none">
        <asp:TextBox ID="txtClassID" runat="server" />
        <asp:TextBox ID="txtProductID" runat="server" />
    </div>
    </form>
</body>
</html>
