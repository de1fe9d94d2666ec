<%@ Page Language="C#" Inherits="Survey_SurveyInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>调查预览</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblTheme" runat="server" /></h3>
    截止时间：<asp:Label ID="lbltime" runat="server" />
    <asp:DataList ID="dataListOne" runat="server">
        <ItemTemplate>
            <%# Container.ItemIndex + 1 %>. <%# Eval("lblName") %>（<%# Eval("lblType") %>）<br />
            选项：<%# HttpUtility.HtmlEncode(Eval("lblCount")) %>
        </ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnfan" runat="server" Text="返回" OnClick="btnfan_Click" />
    </form>
</body>
</html>
