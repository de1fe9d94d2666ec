<%@ Page Language="C#" Inherits="ASP.StudyNotesInfo" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的笔记</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <div><asp:Label ID="lblnum" runat="server" /></div>
    <table>
        <tr>
            <td>课程：<asp:DropDownList ID="ddlCourse" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlCourse_SelectedIndexChanged">
                    <asp:ListItem Text="--请选择--" Value="-1" />
                </asp:DropDownList>
                <asp:Button ID="btnCoalition" runat="server" Text="合并笔记" OnClick="btnCoalition_Click" />
                <asp:Button ID="btnConversion" runat="server" Text="转为知识" OnClick="btnConversion_Click" />
            </td>
        </tr>
        <tr><td id="numid" runat="server"><asp:Label ID="lbltext" runat="server" Text="选中笔记可合并或转为知识" /></td></tr>
    </table>
    <asp:Panel ID="p1" runat="server">暂无笔记</asp:Panel>
    <asp:DataList ID="dlOne" runat="server" DataKeyField="ID" OnItemCommand="dlOne_ItemCommand" OnItemDataBound="dlOne_ItemDataBound">
        <ItemTemplate>
            <div>
                <asp:CheckBox ID="cblist" runat="server" />
                <asp:Label ID="lblid" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
                <asp:Label ID="lblIDS" runat="server" Text='<%# Eval("CourseID") %>' Visible="false" />
                课程：<%# Eval("Name") %>　记录人：<%# Eval("UserName") %>　时间：<%# Eval("LastWriteTime") %>
                <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="ed" Text="修改" />
                <asp:LinkButton ID="ibtnDelete" runat="server" CommandName="de" Text="删除" />
            </div>
            <div><asp:Label ID="tbxContens" runat="server" Text='<%# Eval("Contents") %>' /></div>
        </ItemTemplate>
    </asp:DataList>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" OnPageChanging="AspNetPager1_PageChanging" />
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="LayerShow" runat="server" style="display:none">
        <div>修改笔记：</div>
        <asp:TextBox ID="tbxMess" runat="server" TextMode="MultiLine" Rows="6" Columns="50" />
        <div>
            <asp:Button ID="btnt" runat="server" Text="保存" OnClick="btnt_Click" />
            <asp:Button ID="btnReset" runat="server" Text="取消" OnClick="btnReset_Click" />
        </div>
    </div>
    </form>
</body>
</html>
