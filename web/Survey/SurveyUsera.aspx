<%@ Page Language="C#" Inherits="Survey_SurveyUsera" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>调查结果</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblzhu" runat="server" /></h3>
    截止时间：<asp:Label ID="lblTime" runat="server" />
    <asp:DataList ID="dataListOne" runat="server" OnItemDataBound="dataListOne_ItemDataBound">
        <ItemTemplate>
            <asp:Label ID="lblID" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
            <%# Container.ItemIndex + 1 %>. <%# Eval("lblName") %>（<%# Eval("lblType") %>）<br />
            选项：<%# HttpUtility.HtmlEncode(Eval("lblCount")) %><br />
            <%# Eval("count") %>
            <asp:Chart ID="ChartCourseType" runat="server">
                <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
                <Legends><asp:Legend Name="Legend1" /></Legends>
            </asp:Chart>
        </ItemTemplate>
    </asp:DataList>
    <h4>参与调查的人员（共 <asp:Label ID="lblnum" runat="server" /> 人）</h4>
    <asp:DataList ID="gvAsan" runat="server" DataKeyField="userid" OnItemCommand="gvAsan_ItemCommand" RepeatColumns="5">
        <ItemTemplate>
            <asp:LinkButton ID="lbtnView" runat="server" CommandName="views" Text='<%# Eval("PublisherName1") %>' />
        </ItemTemplate>
    </asp:DataList>
    <div id="divt" runat="server">暂无人员参与调查</div>
    <asp:Button ID="btnfan" runat="server" Text="返回" OnClick="btnfan_Click" />
    </form>
</body>
</html>
