<%@ Control Language="C#" Inherits="UserControl_ChooseUser" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<table>
    <tr>
        <td valign="top">
            组织机构<br />
            <asp:TreeView ID="TreeView1" runat="server" OnSelectedNodeChanged="TreeView1_SelectedNodeChanged" />
        </td>
        <td valign="top">
            姓名：<asp:TextBox ID="txtUserName" runat="server" Width="100px" />
            登录名：<asp:TextBox ID="txtLoginName" runat="server" Width="100px" />
            每页：<asp:TextBox ID="txtNum" runat="server" Text="10" Width="30px" />条
            <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
            <div id="DivGrid" runat="server" visible="false">
                <asp:GridView ID="gvUser" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" AllowPaging="true" PageSize="10" PagerSettings-Visible="false">
                    <Columns>
                        <asp:TemplateField HeaderText="选择">
                            <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="UserCName" HeaderText="姓名" />
                        <asp:BoundField DataField="LoginName" HeaderText="登录名" />
                    </Columns>
                </asp:GridView>
                <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
            </div>
            <asp:Button ID="btnAdd" runat="server" Text="添加选中人员" OnClick="btnAdd_Click" />
            <asp:Button ID="btnRemove" runat="server" Text="移除" OnClick="btnRemove_Click" /><br />
            已选人员<br />
            <asp:ListBox ID="lsSelectUser" runat="server" SelectionMode="Multiple" Rows="8" Width="200px" /><br />
            <asp:Label ID="lblErr" runat="server" ForeColor="Red" /><br />
            <asp:Button ID="btnSave" runat="server" Text="完成" OnClick="btnSave_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="取消" OnClick="btnReturn_Click" />
        </td>
    </tr>
</table>
