<%@ Page Language="C#" Inherits="Plan_AssignUser" %>
<%@ Register Src="~/UserControls/ChooseUserAdvance.ascx" TagName="ChooseUserAdvance" TagPrefix="uc" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>计划学习人员</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
    <style type="text/css">#LayerAll, #LayerShow { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server">
        <ContentTemplate>
            <div id="divMain" runat="server">
                <table>
                    <tr>
                        <td valign="top">
                            组织机构（勾选底层机构）<br />
                            <asp:TreeView ID="TreeView1" runat="server" ShowCheckBoxes="All" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged" OnTreeNodeCheckChanged="TreeView1_TreeNodeCheckChanged" />
                        </td>
                        <td valign="top">
                            白名单<br />
                            <asp:ListBox ID="lstWhiteList" runat="server" SelectionMode="Multiple" Rows="8" Width="180px" /><br />
                            <asp:Button ID="btnWhiteAdd" runat="server" Text="添加" OnClick="btnWhiteAdd_Click" />
                            <asp:Button ID="btnWhiteRemove" runat="server" Text="移除" OnClick="btnWhiteRemove_Click" />
                        </td>
                        <td valign="top">
                            黑名单<br />
                            <asp:ListBox ID="lstBlackList" runat="server" SelectionMode="Multiple" Rows="8" Width="180px" /><br />
                            <asp:Button ID="btnBlackAdd" runat="server" Text="添加" OnClick="btnBlackAdd_Click" />
                            <asp:Button ID="btnBlackRemove" runat="server" Text="移除" OnClick="btnBlackRemove_Click" />
                        </td>
                    </tr>
                </table>
                <asp:Button ID="btnShow" runat="server" Text="预览人员" OnClick="btnShow_Click" />
                <asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" />
                <asp:Button ID="btnReturn" runat="server" Text="返回" OnClick="btnReturn_Click" />
                <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false" OnRowCommand="gvUser_RowCommand">
                    <Columns>
                        <asp:BoundField DataField="UserCName" HeaderText="姓名" />
                        <asp:BoundField DataField="LoginName" HeaderText="登录名" />
                        <asp:TemplateField HeaderText="所在机构">
                            <ItemTemplate><%# GetUserPos(Eval("ID").ToString()) %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="操作">
                            <ItemTemplate><asp:LinkButton ID="lbtnRemove" runat="server" CommandName="Remove" Text="移入黑名单" /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
            </div>
            <div id="LayerAll" runat="server"></div>
            <div id="LayerShow" runat="server">
                <uc:ChooseUserAdvance ID="ChooseUserWhite" runat="server" />
                <uc:ChooseUserAdvance ID="ChooseUserBlack" runat="server" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    </form>
</body>
</html>
