<%@ Page Language="C#" Inherits="Survey_SurveyAnswers" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>问卷调查</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3>问卷调查</h3>
    <asp:GridView ID="gvSyrvey" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowCommand="gvSyrvey_RowCommand" OnRowDataBound="gvSyrvey_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Theme" HeaderText="调查主题" />
            <asp:BoundField DataField="PublisherName1" HeaderText="发布人" />
            <asp:BoundField DataField="Published" HeaderText="发布时间" />
            <asp:BoundField DataField="Maturity" HeaderText="截止时间" />
            <asp:BoundField DataField="State" HeaderText="状态" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="answers" Text="参与调查" />
                    <asp:LinkButton ID="ibtnView" runat="server" CommandName="views" Text="我的回答" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
