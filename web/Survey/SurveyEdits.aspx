<%@ Page Language="C#" Inherits="Survey_SurveyEdits" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>我的回答</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblTheme" runat="server" /> <asp:Label ID="lbly" runat="server" /></h3>
    截止时间：<asp:Label ID="lblTime" runat="server" />
    <asp:DataList ID="dataListOne" runat="server" OnItemDataBound="dataListOne_ItemDataBound">
        <ItemTemplate>
            <%# Eval("number") %>. <%# Eval("lblName") %>（<%# Eval("lblType") %>）<br />
            <asp:Label ID="lbldan" runat="server" /><br />
            <asp:Label ID="lblXuan" runat="server" Visible="false" />
        </ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnfan" runat="server" Text="返回" OnClick="btnfan_Click" />
    </form>
</body>
</html>
