<%@ Control Language="C#" Inherits="UserControl_ChooseUserAdvance" %>
<asp:XmlDataSource ID="XmlDataSource1" runat="server" EnableCaching="false" />
<table>
    <tr>
        <td valign="top">
            组织机构<br />
            <asp:TreeView ID="tree" runat="server" DataSourceID="XmlDataSource1" OnSelectedNodeChanged="tree_SelectedNodeChanged">
                <DataBindings>
                    <asp:TreeNodeBinding DataMember="Root" TextField="OName" ValueField="OID" ToolTipField="OType" />
                    <asp:TreeNodeBinding DataMember="Item" TextField="OName" ValueField="OID" ToolTipField="OType" />
                </DataBindings>
            </asp:TreeView>
        </td>
        <td valign="top">
            待选人员<br />
            <asp:ListBox ID="lstLeftList" runat="server" SelectionMode="Multiple" Rows="12" Width="160px" />
        </td>
        <td valign="middle">
            <asp:Button ID="btnToRight" runat="server" Text="&gt;" ToolTip="选择" OnClick="btnToRight_Click" /><br />
            <asp:Button ID="btnToRightAll" runat="server" Text="&gt;&gt;" ToolTip="全部选择" OnClick="btnToRightAll_Click" /><br />
            <asp:Button ID="btnToLeft" runat="server" Text="&lt;" ToolTip="移除" OnClick="btnToLeft_Click" /><br />
            <asp:Button ID="btnToLeftAll" runat="server" Text="&lt;&lt;" ToolTip="全部移除" OnClick="btnToLeftAll_Click" />
        </td>
        <td valign="top">
            已选人员<br />
            <asp:ListBox ID="lstRightList" runat="server" SelectionMode="Multiple" Rows="12" Width="160px" />
        </td>
    </tr>
    <tr>
        <td colspan="4" align="center">
            <asp:Label ID="lblErr" runat="server" ForeColor="Red" />
            <asp:Button ID="btnSave" runat="server" Text="确定" OnClick="btnSave_Click" />
            <asp:Button ID="btnReturn" runat="server" Text="取消" OnClick="btnReturn_Click" />
        </td>
    </tr>
</table>
