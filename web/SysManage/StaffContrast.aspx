<%@ Page Language="C#" Inherits="SysManage_StaffContrast" %>
<%@ Register Src="~/UserControls/ChooseUserAdvance.ascx" TagName="ChooseUserAdvance" TagPrefix="uc" %>
<%@ Register Assembly="LMS.Web" Namespace="System.Web.UI.DataVisualization.Charting" TagPrefix="asp" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>员工对比</title>
    <style type="text/css">#LayerAll, #LayerShow, #divfo { display: none; }</style>
</head>
<body>
    <form id="form1" runat="server">
    对比人员：<asp:Label ID="lblusers" runat="server" Text="暂无" />
    <asp:Button ID="btnXuser" runat="server" Text="选择人员" OnClick="btnXuser_Click" /><br />
    对比项：<asp:CheckBoxList ID="cbltype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
        <asp:ListItem Value="1" Text="执照" />
        <asp:ListItem Value="2" Text="能力" />
        <asp:ListItem Value="3" Text="学时" />
        <asp:ListItem Value="4" Text="积分" />
    </asp:CheckBoxList>
    <asp:Button ID="btnDui" runat="server" Text="对比" OnClick="btnDui_Click" />
    <div id="divfo" runat="server">
        <asp:LinkButton ID="lbt" runat="server" Text="对齐执照列表" OnClick="lbt_Click" />
        <asp:DataList ID="dlInfo" runat="server" RepeatColumns="3" RepeatDirection="Horizontal" OnItemDataBound="dlInfo_ItemDataBound">
            <ItemTemplate>
                <asp:Label ID="lblUserid" runat="server" Text='<%# Eval("Userid") %>' Visible="false" />
                <table>
                    <tr><td>姓名：</td><td><%# Eval("UserName") %></td></tr>
                    <tr id="trLicense" runat="server"><td>执照（<asp:Label ID="lblnum" runat="server" />）：</td><td><%# Eval("LicenseInfo") %>
                        <asp:Panel ID="pls" runat="server" Visible="false">
                            <asp:DataList ID="dlMyLicense" runat="server" RepeatColumns="2"><ItemTemplate><%# Eval("Name") %></ItemTemplate></asp:DataList>
                        </asp:Panel></td></tr>
                    <tr id="trAbility" runat="server"><td>能力：</td><td><%# Eval("AbilityInfo") %>
                        <asp:Chart ID="ChartAbility" runat="server">
                            <Series><asp:Series Name="Series1" /></Series>
                            <ChartAreas><asp:ChartArea Name="ChartArea1" /></ChartAreas>
                        </asp:Chart>
                        <asp:Label ID="num" runat="server" /><asp:Label ID="lblnumOne" runat="server" Visible="false" /></td></tr>
                    <tr id="trTime" runat="server"><td>学时：</td><td><%# Eval("TimeStatistics") %></td></tr>
                    <tr id="trPoint" runat="server"><td>积分：</td><td><%# Eval("PointsInfo") %></td></tr>
                </table>
            </ItemTemplate>
        </asp:DataList>
    </div>
    <div id="LayerAll" runat="server"></div>
    <div id="LayerShow" runat="server">
        <uc:ChooseUserAdvance ID="ChooseUserAdvance1" runat="server" />
    </div>
    </form>
</body>
</html>
