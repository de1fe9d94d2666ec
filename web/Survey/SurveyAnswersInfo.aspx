<%@ Page Language="C#" Inherits="Survey_SurveyAnswersInfo" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>参与调查</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblTheme" runat="server" /></h3>
    截止时间：<asp:Label ID="lblTime" runat="server" />
    <%-- AutoID: Mono's CheckBoxList reads the checked box's number from the posted name after the list's ClientID, so that id must match the name. --%>
    <asp:DataList ID="dataListOne" runat="server" ClientIDMode="AutoID" OnItemDataBound="dataListOne_ItemDataBound">
        <ItemTemplate>
            <%# Eval("number") %>. <asp:Label ID="lblName" runat="server" Text='<%# Eval("lblName") %>' />
            （<asp:Label ID="lblType" runat="server" Text='<%# Eval("lblType") %>' />）
            <asp:Label ID="lblId" runat="server" Text='<%# Eval("id") %>' Visible="false" />
            <asp:Panel ID="plText" runat="server"> </asp:Panel>
        </ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnti" runat="server" Text="提交" OnClick="btnti_Click" />
    <asp:Button ID="btnfan" runat="server" Text="返回" OnClick="btnfan_Click" />
    </form>
</body>
</html>
