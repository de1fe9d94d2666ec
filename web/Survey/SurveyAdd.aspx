<%@ Page Language="C#" Inherits="Survey_SurveyAdd" %>
<%@ Register Assembly="LMS.Web" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>发布调查</title>
    <script type="text/javascript" src="/js/artDialog.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ImageButton ID="ibtzhu" runat="server" AlternateText="调查主题" OnClick="ibtzhu_Click" />
    <asp:ImageButton ID="ibtti" runat="server" AlternateText="调查问题" OnClick="ibtti_Click" />
    <div id="divzhu" runat="server">
        调查主题：<asp:TextBox ID="txtName" runat="server" /><br />
        截止时间：<input type="text" id="txtMatureTime" runat="server" />（如 2030-01-01 18:00）<br />
        <asp:Button ID="btnSeve" runat="server" Text="保存" OnClick="btnSeve_Click" />
        <asp:Image ID="ImgOne" runat="server" AlternateText="启用" />
        <asp:Button ID="btnOk" runat="server" Text="启用" OnClick="btnOk_Click" />
        <asp:Button ID="btnDel" runat="server" Text="返回" OnClick="btnDel_Click" />
    </div>
    <div id="divtwo" runat="server">
        <asp:Button ID="btnTian" runat="server" Text="添加问题" OnClick="btnTian_Click" />
        <asp:GridView ID="gvSyrveySubject" runat="server" AutoGenerateColumns="false" DataKeyNames="ID" OnRowCommand="gvSyrveySubject_RowCommand" OnRowDataBound="gvSyrveySubject_RowDataBound">
            <Columns>
                <asp:BoundField DataField="ID" HeaderText="编号" />
                <asp:BoundField DataField="Questions" HeaderText="问题" />
                <asp:BoundField DataField="InvestigationTypes" HeaderText="类型" />
                <asp:TemplateField HeaderText="操作">
                    <ItemTemplate>
                        <asp:LinkButton ID="ibtnEdit" runat="server" CommandName="edits" Text="修改" />
                        <asp:LinkButton ID="ibtnRevocation" runat="server" CommandName="revocation" Text="删除" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <webdiyer:AspNetPager ID="myAspNetPager" runat="server" PageSize="5" OnPageChanging="AspNetPager1_PageChanging" />
    </div>
    <div id="LayerAll" runat="server" style="display:none"></div>
    <div id="divNum" runat="server" style="display:none">
        问题：<asp:TextBox ID="txtTName" runat="server" Width="300" /><br />
        类型：<asp:DropDownList ID="ddltype" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddltype_SelectedIndexChanged">
            <asp:ListItem Value="-1" Text="请选择" />
            <asp:ListItem Value="0" Text="问答题" />
            <asp:ListItem Value="1" Text="单选题" />
            <asp:ListItem Value="2" Text="多选题" />
        </asp:DropDownList>
        <div id="numberId" runat="server" style="display:none">
            选项数量：<asp:DropDownList ID="ddlNumber" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlNumber_SelectedIndexChanged">
                <asp:ListItem Value="-1" Text="请选择" />
                <asp:ListItem Value="2" Text="2" />
                <asp:ListItem Value="3" Text="3" />
                <asp:ListItem Value="4" Text="4" />
                <asp:ListItem Value="5" Text="5" />
                <asp:ListItem Value="6" Text="6" />
                <asp:ListItem Value="7" Text="7" />
                <asp:ListItem Value="8" Text="8" />
                <asp:ListItem Value="9" Text="9" />
                <asp:ListItem Value="10" Text="10" />
            </asp:DropDownList>
        </div>
        <div id="numberOne" runat="server" style="display:none">
            <asp:DataList ID="dlistOne" runat="server">
                <ItemTemplate>
                    <asp:Label ID="lblNum" runat="server" Text='<%# Eval("Letters") %>' />：<asp:TextBox ID="txtoN" runat="server" Text='<%# Eval("txtinfo") %>' />
                </ItemTemplate>
            </asp:DataList>
        </div>
        <asp:Button ID="btnq" runat="server" Text="保存问题" OnClick="btnq_Click" />
        <asp:Button ID="btnd" runat="server" Text="取消" OnClick="btnd_Click" />
    </div>
    </form>
</body>
</html>
