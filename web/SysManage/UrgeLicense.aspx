<%@ Page Language="C#" Inherits="SysManage_UrgeLicense" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>督促领取执照</title>
    <script type="text/javascript" src="../js/CheckSelect.js"></script>
    <style type="text/css">#LayerAll, #LayerShow { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    执照：<asp:DropDownList ID="ddlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlist_SelectedIndexChanged" />
    <div id="yi" runat="server">
        <asp:Button ID="btnUrge" runat="server" Text="督促所选人员" OnClick="btnUrge_Click" />
        <asp:GridView ID="gvLicense" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" PagerSettings-Visible="false" OnRowCommand="gvLicense_RowCommand">
            <Columns>
                <asp:TemplateField HeaderText="选择">
                    <ItemTemplate><asp:CheckBox ID="chkSel" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="姓名">
                    <ItemTemplate><asp:Label ID="lblId" runat="server" Text='<%# Eval("userId") %>' Visible="false" /><%# Eval("userName") %></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate><asp:LinkButton ID="lbtnUrge" runat="server" CommandName="ed" Text="督促" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </div>
    <div id="LayerAll" runat="server"></div>
    <div id="LayerShow" runat="server">
        督促内容：<asp:TextBox ID="tbxMess" runat="server" TextMode="MultiLine" Rows="3" Columns="40" />
        <asp:Button ID="btnt" runat="server" Text="发送" OnClick="btnt_Click" />
        <asp:Button ID="btnReset" runat="server" Text="取消" OnClick="btnReset_Click" />
    </div>
    </form>
</body>
</html>
