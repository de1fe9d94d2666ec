<%@ Page Language="C#" Inherits="SysManage_text" %>
<%@ Register Src="~/UserControls/ChooseUserAdvance.ascx" TagName="ChooseUserAdvance" TagPrefix="uc" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>员工对比</title>
    <style type="text/css">#LayerAll, #divNum, #divfo { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    对比人员：<asp:Label ID="lblusers" runat="server" Text="暂无" />
    <asp:Button ID="btnXuser" runat="server" Text="选择人员" OnClick="btnXuser_Click" /><br />
    对比项：<asp:CheckBoxList ID="cbltype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="1" Text="执照" />
        <asp:ListItem Value="2" Text="能力" />
        <asp:ListItem Value="3" Text="积分" />
    </asp:CheckBoxList>
    <asp:Button ID="btnDui" runat="server" Text="对比" OnClick="btnDui_Click" />
    <div id="divfo" runat="server">
        <asp:DataList ID="dlInfo" runat="server" RepeatColumns="3" RepeatDirection="Horizontal" OnItemDataBound="dlInfo_ItemDataBound">
            <ItemTemplate>
                <asp:Label ID="lblUserid" runat="server" Text='<%# Eval("Userid") %>' Visible="false" />
                <table>
                    <tr><td>姓名：</td><td><%# Eval("UserName") %></td></tr>
                    <tr><td>执照：</td><td><%# Eval("LicenseInfo") %>
                        <asp:DataList ID="dlMyLicense" runat="server" RepeatColumns="2"><ItemTemplate><%# Eval("Name") %></ItemTemplate></asp:DataList>
                        <asp:Panel ID="p1" runat="server" Visible="false">暂无执照</asp:Panel></td></tr>
                    <tr><td>能力：</td><td><%# Eval("AbilityInfo") %>
                        <asp:Chart ID="ChartAbility" runat="server">
                            <Series><asp:Series Name="Series1" /></Series>
                            <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
                        </asp:Chart></td></tr>
                    <tr><td>积分：</td><td><%# Eval("PointsInfo") %></td></tr>
                </table>
            </ItemTemplate>
        </asp:DataList>
    </div>
    <div id="LayerAll" runat="server"></div>
    <div id="divNum" runat="server">
        <uc:ChooseUserAdvance ID="ChooseUserAdvance1" runat="server" />
    </div>
    </form>
</body>
</html>
