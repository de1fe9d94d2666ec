<%@ Page Language="C#" Inherits="SysManage_AfficheSelect" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>公告</title>
    <style type="text/css">#divt { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    公告标题：<input type="text" id="txtinfo" runat="server" />
    <asp:Button ID="btnOk" runat="server" Text="查询" OnClick="btnOk_Click" />
    <p>查询条件：<asp:Label ID="lblOne" runat="server" />，共 <asp:Label ID="lbltwo" runat="server" /> 条公告</p>
    <asp:DataList ID="dlone" runat="server" DataKeyField="AfficheID" OnItemCommand="dlone_ItemCommand">
        <ItemTemplate>
            <asp:LinkButton ID="lbtnLink" runat="server" CommandName="link" Text='<%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %>' />
            （<%# Eval("Publisher") %>，<%# Eval("PublishTime", "{0:yyyy-MM-dd}") %>）
        </ItemTemplate>
    </asp:DataList>
    <div id="divt" runat="server"><asp:Label ID="lbltext" runat="server" Text="暂无公告" /></div>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
