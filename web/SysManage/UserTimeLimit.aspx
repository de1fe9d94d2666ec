<%@ Page Language="C#" Inherits="SysManage_UserTimeLimit" %>
<%@ Register Src="~/UserControls/ChooseUserAdvance.ascx" TagName="ChooseUserAdvance" TagPrefix="uc" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>不受登录时间限制的人员</title>
    <style type="text/css">#LayerAll, #LayerShow { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Button ID="btnUrge" runat="server" Text="添加人员" OnClick="btnUrge_Click" />
    <asp:GridView ID="gvUserTimeLimit" runat="server" AutoGenerateColumns="false" DataKeyNames="Id" AllowPaging="true" PageSize="10" PagerSettings-Visible="false"
        OnRowCommand="gvUserTimeLimit_RowCommand" OnRowDataBound="gvUserTimeLimit_RowDataBound">
        <Columns>
            <asp:BoundField DataField="UserCName" HeaderText="姓名" />
            <asp:BoundField DataField="ScholarshipTime" HeaderText="添加时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><asp:LinkButton ID="ibtnEdit" runat="server" CommandName="ed" Text="删除" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    <div id="LayerAll" runat="server"></div>
    <div id="LayerShow" runat="server">
        <uc:ChooseUserAdvance ID="ChooseUserAdvance1" runat="server" />
        已选人员：<asp:Label ID="lblUserid" runat="server" Text="暂无" />
        <asp:Button ID="btnt" runat="server" Text="确定添加" OnClick="btnt_Click" />
    </div>
    </form>
</body>
</html>
