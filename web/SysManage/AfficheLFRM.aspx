<%@ Page Language="C#" Inherits="SysManage_AfficheLFRM" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>公告管理</title>
    <script type="text/javascript" src="../js/artDialog.js"></script>
    <script type="text/javascript" src="../js/CheckSelect.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    公告标题：<input type="text" id="txtinfo" runat="server" />
    <asp:Button ID="btnOK" runat="server" Text="查询" OnClick="btnOK_Click" />
    <asp:Button ID="btnAdd" runat="server" Text="新增" OnClick="btnAdd_Click" />
    <asp:Button ID="btnDel" runat="server" Text="删除" OnClick="btnDel_Click" />
    <asp:GridView ID="gvAffiche" runat="server" AutoGenerateColumns="false" DataKeyNames="AfficheID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
        OnRowCommand="gvAffiche_RowCommand" OnRowDataBound="gvAffiche_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Title" HeaderText="标题" />
            <asp:BoundField DataField="Publisher" HeaderText="发布人" />
            <asp:BoundField DataField="PublishTime" HeaderText="发布时间" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="MatureTime" HeaderText="到期时间" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" Text="编辑" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
