<%@ Page Language="C#" Inherits="Survey_SurveyManagement" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>调研管理</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <h3>调研管理</h3>
    <asp:Button ID="btnSave" runat="server" Text="新增调查" OnClick="btnSave_Click" />
    <asp:GridView ID="gvSyrvey" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowCommand="gvSyrvey_RowCommand" OnRowDataBound="gvSyrvey_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Theme" HeaderText="调查主题" />
            <asp:BoundField DataField="Maturity" HeaderText="截止时间" />
            <asp:BoundField DataField="State" HeaderText="状态" />
            <asp:BoundField DataField="Published" HeaderText="发布时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="ibtnEnable" runat="server" CommandName="enable" Text="启用" />
                    <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="edits" Text="修改" />
                    <asp:LinkButton ID="ibtnInfo" runat="server" CommandName="views" Text="预览" />
                    <asp:LinkButton ID="ibtnview" runat="server" CommandName="selects" Text="调查结果" />
                    <asp:LinkButton ID="ibtnRevocation" runat="server" CommandName="revocation" Text="删除" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="10" OnPageChanging="AspNetPager1_PageChanging" />
    </form>
</body>
</html>
